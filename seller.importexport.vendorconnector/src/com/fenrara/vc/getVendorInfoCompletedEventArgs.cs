/*
 * Completion data for an asynchronous getVendorInfo call, exposing only the members inherited from
 * AsyncCompletedEventArgs.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
