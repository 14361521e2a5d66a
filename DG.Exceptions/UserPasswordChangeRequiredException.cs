using System;

namespace DG.Exceptions
{
    /// <summary>
    /// The user must change the password before going on.
    /// </summary>
    [Serializable]
    public class UserPasswordChangeRequiredException : InformationalException
    {
        public UserPasswordChangeRequiredException() : base() { }
        public UserPasswordChangeRequiredException(string message) : base(message) { }
        public UserPasswordChangeRequiredException(string message, Exception innerException) : base(message, innerException) { }
    }
}
