/*
 * Outcome of an asynchronous getVendorSingleItemPricing call: its error, cancellation flag and
 * user state, with no member added by this class.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorSingleItemPricingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorSingleItemPricingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
