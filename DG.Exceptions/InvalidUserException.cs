using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The user name or password is not valid.
    /// </summary>
    [Serializable]
    public class InvalidUserException : InformationalException
    {
        public InvalidUserException() : base() { }
        public InvalidUserException(string message) : base(message) { }
        public InvalidUserException(string message, Exception innerException) : base(message, innerException) { }
    }
}
