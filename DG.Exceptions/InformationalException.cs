using System;

namespace DG.Exceptions
{
    /// <summary>
    /// A condition the user is told about (not a program fault): the message is shown as information.
    /// </summary>
    [Serializable]
    public class InformationalException : ApplicationException
    {
        public InformationalException() : base() { }
        public InformationalException(string message) : base(message) { }
        public InformationalException(string message, Exception innerException) : base(message, innerException) { }
    }
}
