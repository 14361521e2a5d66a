using System;

namespace DG.Exceptions
{
    /// <summary>
    /// A field holds a value that is not allowed.
    /// </summary>
    [Serializable]
    public class ValidationFieldValueException : InformationalException
    {
        public ValidationFieldValueException() : base() { }
        public ValidationFieldValueException(string message) : base(message) { }
        public ValidationFieldValueException(string message, Exception innerException) : base(message, innerException) { }
    }
}
