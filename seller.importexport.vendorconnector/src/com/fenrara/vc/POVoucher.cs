/*
 * Voucher in a purchase receipt: vendor invoice number, date, order and voucher references, and
 * its detail lines, each field wrapped in a value class.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class POVoucher {
        public StringValue VendorInvoiceNumber;
        public DateTimeValue Date;
        public CodeReference PONumber;
        public CodeReference POVoucherNumber;
        public POVoucherDetail[] Details;
    }
}
