/*
 * Completion arguments for testVendorConnection; the internal constructor keeps only what
 * AsyncCompletedEventArgs stores: error, cancellation and user state.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class testVendorConnectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal testVendorConnectionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
