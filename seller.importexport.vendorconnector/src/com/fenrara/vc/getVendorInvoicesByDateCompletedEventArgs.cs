/*
 * Completion data for getVendorInvoicesByDate; it holds no PurchaseReceiptAndVoucher array, only
 * the inherited error, cancellation flag and user state.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorInvoicesByDateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorInvoicesByDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
