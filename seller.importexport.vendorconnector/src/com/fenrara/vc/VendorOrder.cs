/*
 * Purchase order sent to placeVendorOrder, serialized field by field as XML elements: order
 * header, ship-to and bill-to addresses, vendor and warehouse, and the line items in Details.
 */
namespace seller.importexport.vendorconnector.com.fenrara.vc {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vc.fenrara.com/vendorconnector/")]
    public partial class VendorOrder {
        public string PONumber;
        public string EndUserPONumber;
        public string EndUserEmail;
        public string Remarks;
        /// <summary>
        /// DateTime fields are value types, so an unset Date or ReqDate is still sent, as
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime Date;
        public System.DateTime ReqDate;
        public string Term;
        public string ShipMethod;
        public string ShipToName;
        public string ShipToATTN;
        public string ShipToInstructions;
        public string ShipToStreet;
        public string ShipToStreet2;
        public string ShipToCity;
        public string ShipToState;
        public string ShipToZip;
        public string ShipToCountry;
        public string BillToName;
        public string BillToATTN;
        public string BillToStreet;
        public string BillToStreet2;
        public string BillToCity;
        public string BillToState;
        public string BillToZip;
        public string BillToCountry;
        public string Vendor;
        public string Warehouse;
        public string POFields;
        /// <summary>
        /// Both flags are always serialized; left unset they are sent as false.
        /// </summary>
        public bool DropShip;
        public bool DropShipSet;
        public string FromOrderType;
        public string SONumber;
        /// <summary>
        /// Each VendorOrderDetail becomes a nested element; a null array is left out of the
        /// request.
        /// </summary>
        public VendorOrderDetail[] Details;
        public string OrderObject;
    }
}
