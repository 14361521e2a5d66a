/*
 * Outcome of an asynchronous PushDocuments call, reduced to the error, cancellation flag and user
 * state that AsyncCompletedEventArgs holds.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class PushDocumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal PushDocumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
