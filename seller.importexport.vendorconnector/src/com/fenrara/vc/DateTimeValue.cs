/*
 * Wraps one DateTime as an element of its own; POVoucher.Date uses it. Unset, Value is
 * DateTime.MinValue.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class DateTimeValue {
        public System.DateTime Value;
    }
}
