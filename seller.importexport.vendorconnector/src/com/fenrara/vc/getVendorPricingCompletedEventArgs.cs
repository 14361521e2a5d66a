/*
 * Outcome of an asynchronous getVendorPricing call; it exposes no pricing array, only the error,
 * cancellation flag and caller state.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorPricingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorPricingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
