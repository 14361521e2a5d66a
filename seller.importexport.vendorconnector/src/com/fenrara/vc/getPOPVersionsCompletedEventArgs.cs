/*
 * Completion arguments for getPOPVersions; the internal constructor hands the error, cancellation
 * and user state to the base class only.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getPOPVersionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getPOPVersionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
