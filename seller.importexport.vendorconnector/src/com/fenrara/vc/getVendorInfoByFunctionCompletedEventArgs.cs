/*
 * Completion arguments for getVendorInfoByFunction; only the error, cancellation flag and user
 * state reach the base class, and nothing else is kept.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorInfoByFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorInfoByFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
