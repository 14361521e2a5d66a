/*
 * Completion data for an asynchronous getShipMethodsForVendors call; it carries no ShippingCarrier
 * array, only the inherited error, cancellation and user state.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getShipMethodsForVendorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getShipMethodsForVendorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
