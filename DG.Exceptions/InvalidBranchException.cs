using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The user has no rights to the branch chosen.
    /// </summary>
    [Serializable]
    public class InvalidBranchException : InformationalException
    {
        public InvalidBranchException() : base() { }
        public InvalidBranchException(string message) : base(message) { }
        public InvalidBranchException(string message, Exception innerException) : base(message, innerException) { }
    }
}
