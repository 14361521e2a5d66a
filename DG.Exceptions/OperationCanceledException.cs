/*
 * Signals a cancellation by the user as an InformationalException; inside namespace DG.Exceptions
 * the bare name means this class, not System.OperationCanceledException.
 */
using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The user cancelled the operation.
    /// </summary>
    [Serializable]
    public class OperationCanceledException : InformationalException
    {
        public OperationCanceledException() : base() { }
        public OperationCanceledException(string message) : base(message) { }
        public OperationCanceledException(string message, Exception innerException) : base(message, innerException) { }
    }
}
