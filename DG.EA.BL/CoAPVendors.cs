/*
 * Builds a vendor by ID: each read of the indexer queries APVendors, copies the name and address
 * into a new CoAPVendor and closes the results in a finally block.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The A/P vendors (APVendors) by ID.</summary>
    public class CoAPVendors
    {
        /// <summary>The vendor with this ID, its name and order-to address; an empty vendor when there is none.</summary>
        public CoAPVendor this[int iVendorID]
        {
            get
            {
                CoAPVendor o = new CoAPVendor();
                SQLString sql = new SQLString("SELECT * FROM APVendors WHERE VendorID = [@ID]");
                sql.addInt("ID", iVendorID);
                Results rs = null;
                try
                {
                    if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    {
                        // VendorID is set only when a row is found, so a vendor that stays at
                        // IDNull tells callers the ID did not exist.
                        o.VendorID = iVendorID;
                        o.VendorName = rs.NZFieldValueString("VendorName");
                        o.Address = rs.NZFieldValueString("Address");
                        o.City = rs.NZFieldValueString("City");
                        o.State = rs.NZFieldValueString("State");
                        o.Zip = rs.NZFieldValueString("Zip");
                        o.Country = rs.NZFieldValueString("Country");
                    }
                }
                finally { Connection.CloseResults(rs); }
                return o;
            }
        }
    }
}
