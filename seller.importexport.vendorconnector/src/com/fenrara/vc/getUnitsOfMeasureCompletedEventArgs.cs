/*
 * Outcome of an asynchronous getUnitsOfMeasure call, reduced to its error, cancellation flag and
 * the caller's state object.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getUnitsOfMeasureCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getUnitsOfMeasureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
