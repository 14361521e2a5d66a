using System;
using System.Runtime.ExceptionServices;

namespace DG.Exceptions
{
    /// <summary>
    /// Passing exceptions on from a catch block without losing what they are.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The exception to throw again from a catch block: the same exception, so callers further
        /// up still catch it by its own type (InformationalException, InvalidVersionException...).
        /// </summary>
        public static Exception ReissuedException(this Exception ex)
        {
            return ex;
        }

        /// <summary>
        /// Throws the exception again, keeping its original stack trace.
        /// </summary>
        public static void ReissueException(Exception ex)
        {
            ExceptionDispatchInfo.Capture(ex).Throw();
        }

        /// <summary>
        /// Throws a new exception whose message is sPrefix followed by the message of ex, with ex kept
        /// as the inner exception (for exceptions caught on another thread). Nothing happens when ex is null (the
        /// other thread ended without one).
        /// </summary>
        public static void ReissueException(Exception ex, string sPrefix)
        {
            if (ex == null)
                return;
            if (ex is InformationalException)
                throw new InformationalException(sPrefix + ex.Message, ex);
            throw new GeneralException(sPrefix + ex.Message, ex);
        }

        /// <summary>
        /// "TypeName: message", the exception's own type name before its message.
        /// </summary>
        public static string FormatMessageWithTypeName(Exception ex)
        {
            if (ex == null)
                return string.Empty;
            return ex.GetType().Name + ": " + ex.Message;
        }
    }
}
