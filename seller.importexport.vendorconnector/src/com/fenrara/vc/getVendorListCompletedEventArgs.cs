/*
 * Completion data for an asynchronous getVendorList call, carrying the inherited error,
 * cancellation flag and user state but not the list string.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
