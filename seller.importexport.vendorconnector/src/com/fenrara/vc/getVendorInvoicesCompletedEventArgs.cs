/*
 * Outcome of an asynchronous getVendorInvoices call: the error, whether it was cancelled, and the
 * caller's state, without a result value.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorInvoicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorInvoicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
