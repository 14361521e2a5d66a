/*
 * Completion arguments for PlaceServiceRequest; the internal constructor passes the error,
 * cancellation and user state to the base class and keeps nothing else.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class PlaceServiceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal PlaceServiceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
