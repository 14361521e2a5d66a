using System;

namespace DG.Exceptions
{
    /// <summary>
    /// A failure of the program itself, reported to the user as an error.
    /// </summary>
    [Serializable]
    public class GeneralException : ApplicationException
    {
        public GeneralException() : base() { }
        public GeneralException(string message) : base(message) { }
        public GeneralException(string message, Exception innerException) : base(message, innerException) { }
    }
}
