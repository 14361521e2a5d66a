/*
 * One line of a VendorOrder: item, description, unit, free-text fields, and a whole-number
 * Quantity with a decimal Price.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class VendorOrderDetail {
        public int DetailID;
        public string LineNumber;
        public string ItemNumber;
        public string Description;
        /// <summary>
        /// Quantity is an int, so fractional amounts cannot be expressed on an order line.
        /// </summary>
        public int Quantity;
        public string UnitOfMeasure;
        public decimal Price;
        public string Remarks;
        public string SerialNumber;
        public string EquipmentNumber;
        public string BinLocation;
        public string Data;
    }
}
