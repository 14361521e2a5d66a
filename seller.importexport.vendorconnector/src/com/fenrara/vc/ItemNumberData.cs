/*
 * Item identification sent in getVendorPricing's Items and returned as VendorItemNumber: the
 * number, its ItemNumberType, unit of measure and whole-number quantity.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class ItemNumberData {
        public ItemNumberType ItemNumberType;
        public string ItemNumber;
        public string UnitOfMeasure;
        public int ItemQty;
    }
}
