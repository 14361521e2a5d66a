using System;

namespace DG.Exceptions
{
    /// <summary>
    /// Something the code takes for granted does not hold.
    /// </summary>
    [Serializable]
    public class AssertionFailedException : GeneralException
    {
        public AssertionFailedException() : base() { }
        public AssertionFailedException(string message) : base(message) { }
        public AssertionFailedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
