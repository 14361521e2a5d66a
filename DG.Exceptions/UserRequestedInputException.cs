using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The control wants more input from the user (for example an ambiguous lookup) before it can go on.
    /// </summary>
    [Serializable]
    public class UserRequestedInputException : InformationalException
    {
        public UserRequestedInputException() : base() { }
        public UserRequestedInputException(string message) : base(message) { }
        public UserRequestedInputException(string message, Exception innerException) : base(message, innerException) { }
    }
}
