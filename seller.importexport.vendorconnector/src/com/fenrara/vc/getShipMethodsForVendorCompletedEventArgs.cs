/*
 * Completion data for getShipMethodsForVendor, the single-vendor name; it holds just the error,
 * cancellation flag and user state of AsyncCompletedEventArgs.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getShipMethodsForVendorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getShipMethodsForVendorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
