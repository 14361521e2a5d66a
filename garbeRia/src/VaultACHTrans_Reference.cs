/*
 * Defines eight completion argument types, one for each asynchronous check operation, and each
 * carries the outcome of a finished call to its handler. Each type keeps the raw array of reply
 * values given to its internal constructor. It hands the exception, cancellation flag and caller
 * token to AsyncCompletedEventArgs. Reading Result first has the base class throw if the call
 * failed or was cancelled, and only then casts the first reply value to a DataSet. The types share
 * no state; each instance holds only its own array.
 */
namespace garbeRia.SageVaultACHTrans {
    /// <summary>
    /// Carries the reply of one PPD sale call; the seven types below repeat this shape exactly,
    /// differing only in name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_PPD_SALECompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Reply values in the order they were handed over; only index 0 is ever read, so any
        /// further entries are ignored.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only code in this assembly can build one; exception, cancelled and
        /// userState go to the base class, which exposes them as Error, Cancelled and UserState.
        /// </summary>
        internal VIRTUAL_CHECK_PPD_SALECompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // The array reference is stored as is, not copied, so later changes made through
            // another reference to it show through Result.
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                // Throws before touching the array when the call failed or was cancelled, so a
                // handler must check Error or Cancelled first or be ready to catch.
                this.RaiseExceptionIfNecessary();
                // A null element gives a null DataSet, an element of another type makes the cast
                // throw InvalidCastException, and a null or empty array makes the indexing throw.
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape as the PPD sale type, for the PPD credit reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_PPD_CREDITCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        /// <summary>
        /// userState passes through untouched, so a handler shared by several calls can use it to
        /// tell them apart.
        /// </summary>
        internal VIRTUAL_CHECK_PPD_CREDITCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                // A cancelled call throws here even when results already holds a value, because
                // the guard runs before the read.
                this.RaiseExceptionIfNecessary();
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape again, for the CCD sale reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_CCD_SALECompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Each instance keeps its own array; nothing is shared between instances or between these
        /// types.
        /// </summary>
        private object[] results;
        
        internal VIRTUAL_CHECK_CCD_SALECompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Example: with results = { ds } and no error or cancellation, Result returns ds
                // itself, the same object and not a copy.
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape, for the CCD credit reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_CCD_CREDITCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal VIRTUAL_CHECK_CCD_CREDITCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Reading Result twice returns the same object both times, since nothing here replaces the
        /// array or its first element.
        /// </summary>
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape, for the WEB sale reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_WEB_SALECompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        /// <summary>
        /// Arguments arrive in the same order as in every constructor here: reply array first, then
        /// error, cancelled flag and token.
        /// </summary>
        internal VIRTUAL_CHECK_WEB_SALECompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape, for the RCK sale reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_RCK_SALECompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal VIRTUAL_CHECK_RCK_SALECompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape, for the ARC sale reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_ARC_SALECompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal VIRTUAL_CHECK_ARC_SALECompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape, for the TEL sale reply.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_TEL_SALECompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal VIRTUAL_CHECK_TEL_SALECompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Same shape, for the PPD sale with authentication; its Result has the same DataSet type as
    /// the plain PPD sale.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VIRTUAL_CHECK_PPD_SALE_WITH_AUTHENTICATIONCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal VIRTUAL_CHECK_PPD_SALE_WITH_AUTHENTICATIONCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public global::System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same cast as in every type here, so code reading these results can treat all
                // eight operations alike once the guard has passed.
                return ((global::System.Data.DataSet)(this.results[0]));
            }
        }
    }
}
