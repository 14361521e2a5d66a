using DG.DB;

namespace DG.EA.BL
{
    /// <summary>An A/P vendor (APVendors).</summary>
    public class CoAPVendor
    {
        // The vendor's name and order-to address, as CoAP.Vendors reads them.
        public int VendorID = DG.DB.Utils.Basic.IDNull;
        public string VendorName = "";
        public string Address = "";
        public string City = "";
        public string State = "";
        public string Zip = "";
        public string Country = "";

        /// <summary>The ID of the vendor with this number; IDNull when there is none.</summary>
        public static int GetIDForNumber(string sVendorNumber)
        {
            SQLString sql = new SQLString("SELECT VendorID FROM APVendors WHERE VendorNumber = [@VendorNumber]");
            sql.addString("VendorNumber", sVendorNumber);
            return Connection.GetSingleDBValueInt(sql);
        }
    }
}
