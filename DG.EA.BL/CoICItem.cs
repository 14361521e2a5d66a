using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>An inventory item (ICItems) with its vendors (ICItemVendors).</summary>
    public class CoICItem
    {
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public string Item = "";
        public bool Serialized;
        public readonly CoCollection<CoICItemVendor> Vendors = new CoCollection<CoICItemVendor>();

        public static CoICItem Load(int iItemID)
        {
            CoICItem o = new CoICItem { ItemID = iItemID };
            SQLString sql = new SQLString("SELECT Item, Serialized FROM ICItems WHERE ItemID = [@ID]");
            sql.addInt("ID", iItemID);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                {
                    o.Item = rs.NZFieldValueString("Item");
                    o.Serialized = rs.NZFieldValueBool("Serialized");
                }
            }
            finally { Connection.CloseResults(rs); }
            sql = new SQLString("SELECT VendorID, VendorItemNumber FROM ICItemVendors WHERE ItemID = [@ID] ORDER BY ItemVendorID");
            sql.addInt("ID", iItemID);
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        o.Vendors.Add(new CoICItemVendor { VendorID = rs.FieldValueInt("VendorID"), VendorItemNumber = rs.NZFieldValueString("VendorItemNumber") });
            }
            finally { Connection.CloseResults(rs); }
            return o;
        }
    }
}
