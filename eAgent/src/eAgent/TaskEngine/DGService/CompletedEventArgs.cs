// Event arguments of the Autotask web service client's asynchronous calls (the delegates in Reference.cs),
// as the web reference generator writes them: each completed call carries its results.
namespace eAgent.TaskEngine.net.autotask.webservices5 {
    using System;
    using System.ComponentModel;

    public partial class createCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// This is the result array of the asynchronous call, kept as given. As with the
        /// synchronous Invoke, index 0 holds the operation's return value.
        /// </summary>
        private object[] results;
        /// <summary>
        /// The constructor is internal, so only this assembly builds these objects. exception,
        /// cancelled and userState go to AsyncCompletedEventArgs as Error, Cancelled and UserState.
        /// A handler checks Error and Cancelled before using the results, because a failed or
        /// cancelled call has no usable return value.
        /// </summary>
        internal createCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class queryCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// For query, index 0 holds the ATWSResponse, as it does in the synchronous call.
        /// </summary>
        private object[] results;
        internal queryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class updateCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal updateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class deleteCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal deleteCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class getEntityInfoCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// The results array has the same shape as in every class here; only the operation whose
        /// completion it reports differs.
        /// </summary>
        private object[] results;
        internal getEntityInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class getUDFInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getUDFInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class getZoneInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        /// <summary>
        /// For getZoneInfo, index 0 holds the ZoneInfo, as it does in the synchronous call.
        /// </summary>
        internal getZoneInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class getThresholdAndUsageInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal getThresholdAndUsageInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class GetAttachmentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        /// <summary>
        /// Attachment results arrive the same way: the constructor stores them, and Error and
        /// Cancelled tell whether they are usable.
        /// </summary>
        internal GetAttachmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class CreateAttachmentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal CreateAttachmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class DeleteAttachmentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal DeleteAttachmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
    public partial class GetFieldInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        /// <summary>
        /// The field keeps the same array reference the caller passed, with no copy made, so a
        /// later change to that array by the caller shows here too.
        /// </summary>
        internal GetFieldInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }
}
