/*
 * Completion data for placeVendorOrder; it carries no OrderResult, only the error, cancellation
 * flag and user state from the base class.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class placeVendorOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal placeVendorOrderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
