/*
 * Signals that a required field was left empty; the three constructors only pass their arguments
 * to InformationalException, so the class adds no fields.
 */
using System;

namespace DG.Exceptions
{
    /// <summary>
    /// A required field was left empty.
    /// </summary>
    [Serializable]
    public class ValidationFieldEmptyException : InformationalException
    {
        public ValidationFieldEmptyException() : base() { }
        public ValidationFieldEmptyException(string message) : base(message) { }
        public ValidationFieldEmptyException(string message, Exception innerException) : base(message, innerException) { }
    }
}
