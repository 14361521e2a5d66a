/*
 * Completion arguments for getVendorShippingInformation; the error, cancellation flag and user
 * state go to AsyncCompletedEventArgs, and the results array is not stored.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorShippingInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorShippingInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
