/*
 * Completion data for an asynchronous CheckServerStatus call, holding only the error, cancellation
 * flag and user state kept by AsyncCompletedEventArgs.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class CheckServerStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal CheckServerStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
