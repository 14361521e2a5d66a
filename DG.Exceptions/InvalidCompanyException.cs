/*
 * Signals that the chosen company cannot be opened; it derives from InformationalException, so
 * handlers that catch that base type also catch it.
 */
using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The company chosen cannot be opened.
    /// </summary>
    [Serializable]
    public class InvalidCompanyException : InformationalException
    {
        public InvalidCompanyException() : base() { }
        public InvalidCompanyException(string message) : base(message) { }
        public InvalidCompanyException(string message, Exception innerException) : base(message, innerException) { }
    }
}
