/*
 * Carries one item's result from a module's price check, in one of two shapes. The first
 * constructor fills a full result and sets ErrorMessage to an empty string. The second makes an
 * error entry: Facilities is an empty array, Cost and Quantity stay zero and UnitOfMeasure stays
 * null. An empty ErrorMessage therefore marks a full result.
 */
namespace DG.Utils.LBI
{
    /// <summary>
    /// One item's price and availability as a module reports it, or an error entry that carries
    /// only the message.
    /// </summary>
    public class StockPriceCheckInfo
    {
        /// <summary>Stock held at one of the vendor's facilities.</summary>
        public class FacilityInfo
        {
            public string Facility { get; set; }
            public int Quantity { get; set; }
        }

        public int ItemID { get; private set; }
        public string ItemNumber { get; private set; }
        public string VendorItemNumber { get; private set; }
        public string UnitOfMeasure { get; private set; }
        public decimal Cost { get; private set; }
        public int Quantity { get; private set; }
        public FacilityInfo[] Facilities { get; private set; }
        /// <summary>
        /// Always "" from the first constructor, so a full result never carries null here.
        /// </summary>
        public string ErrorMessage { get; private set; }

        public StockPriceCheckInfo(int iItemID, string sItemNumber, string sVendorItemNumber, string sUnitOfMeasure, decimal dCost, int iQuantity, FacilityInfo[] aFacilities)
        {
            ItemID = iItemID;
            ItemNumber = sItemNumber;
            VendorItemNumber = sVendorItemNumber;
            UnitOfMeasure = sUnitOfMeasure;
            Cost = dCost;
            Quantity = iQuantity;
            Facilities = aFacilities;
            // Empty rather than null, so an error test can compare with "" without a null check.
            ErrorMessage = "";
        }

        public StockPriceCheckInfo(int iItemID, string sItemNumber, string sVendorItemNumber, string sErrorMessage)
        {
            ItemID = iItemID;
            ItemNumber = sItemNumber;
            VendorItemNumber = sVendorItemNumber;
            // An empty array rather than null, so code that loops over Facilities also works on
            // error entries.
            Facilities = new FacilityInfo[0];
            ErrorMessage = sErrorMessage;
        }
    }
}
