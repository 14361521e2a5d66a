using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The program and the database (or the server) are at versions that cannot work together.
    /// </summary>
    [Serializable]
    public class InvalidVersionException : InformationalException
    {
        public InvalidVersionException() : base() { }
        public InvalidVersionException(string message) : base(message) { }
        public InvalidVersionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
