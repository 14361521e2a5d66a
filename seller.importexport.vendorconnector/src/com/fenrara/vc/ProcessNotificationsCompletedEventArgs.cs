/*
 * Completion data for an asynchronous ProcessNotifications call; only members inherited from
 * AsyncCompletedEventArgs are available, so no reply is exposed.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class ProcessNotificationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal ProcessNotificationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
