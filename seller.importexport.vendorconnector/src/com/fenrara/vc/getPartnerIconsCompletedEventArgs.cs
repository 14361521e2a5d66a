/*
 * Completion data for an asynchronous getPartnerIcons call, carrying the inherited error,
 * cancellation flag and caller state but no reply.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getPartnerIconsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getPartnerIconsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
