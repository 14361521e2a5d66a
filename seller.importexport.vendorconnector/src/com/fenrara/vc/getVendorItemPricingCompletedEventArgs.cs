/*
 * Completion arguments for getVendorItemPricing; the internal constructor passes error,
 * cancellation and user state to the base class only.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorItemPricingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorItemPricingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
