/*
 * One item in the getVendorPricing reply: the vendor item number, unit, description, a list of
 * prices and a list of warehouse stock entries.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class PriceAndAvailabilityData {
        public ItemNumberData VendorItemNumber;
        public UnitOfMeasure UOM;
        public string ItemDescription;
        public ItemPriceData[] ItemPricing;
        public WarehouseData[] Warehouses;
    }
}
