/*
 * One voucher line: item and order-detail references, description, quantity, cost and freight,
 * each wrapped so it serializes as its own nested element.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class POVoucherDetail {
        public CodeReference optItem;
        public IntValue PODetailID;
        public StringValue optDescription;
        public DecimalValue Quantity;
        public DecimalValue optCost;
        public DecimalValue optFreight;
        public CodeReference POVoucherNumber;
    }
}
