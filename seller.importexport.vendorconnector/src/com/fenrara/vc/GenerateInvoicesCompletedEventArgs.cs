/*
 * Carries the outcome of an asynchronous GenerateInvoices call: its error, whether it was
 * cancelled, and the caller's state, with no result value.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class GenerateInvoicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal GenerateInvoicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
