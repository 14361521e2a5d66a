/*
 * Completion data for getVendorShippingReceiptsByDate, holding just the inherited error,
 * cancellation flag and user state rather than the receipts themselves.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorShippingReceiptsByDateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorShippingReceiptsByDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
