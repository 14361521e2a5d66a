/*
 * Completion data for getVendorListByFunction; no response string is kept, only the error,
 * cancellation flag and user state from the base class.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorListByFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorListByFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
