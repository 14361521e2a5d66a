/*
 * Completion data for checkPOPVersions; it exposes the inherited error, cancellation flag and user
 * state and defines no members of its own.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class checkPOPVersionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal checkPOPVersionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
