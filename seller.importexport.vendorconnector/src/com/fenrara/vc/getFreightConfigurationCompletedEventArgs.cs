/*
 * Outcome of an asynchronous getFreightConfiguration call, limited to the error, cancellation flag
 * and user state held by AsyncCompletedEventArgs.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getFreightConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getFreightConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
