/*
 * Completion data for an asynchronous getVendorSingleInvoice call, limited to the members
 * AsyncCompletedEventArgs already provides.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    public partial class getVendorSingleInvoiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getVendorSingleInvoiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
