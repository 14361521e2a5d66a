/*
 * Loads the G/L account ID of an inventory code, looked up by the code's ID.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>An inventory code (ICInventoryCodes): the G/L account stocked items of the code are held in.</summary>
    public class CoICInventoryCode
    {
        public int InventoryCodeID = DG.DB.Utils.Basic.IDNull;
        public int InventoryGLID = DG.DB.Utils.Basic.IDNull;

        public static CoICInventoryCode Load(int iInventoryCodeID)
        {
            CoICInventoryCode o = new CoICInventoryCode();
            SQLString sql = new SQLString("SELECT InventoryGLID FROM ICInventoryCodes WHERE InventoryCodeID = [@ID]");
            sql.addInt("ID", iInventoryCodeID);
            Results rs = null;
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    // InventoryCodeID is set only when the row is found. A missing code therefore
                    // comes back with both IDs still IDNull, which lets callers detect it.
                    o.InventoryCodeID = iInventoryCodeID;
                    o.InventoryGLID = rs.NZFieldValueID("InventoryGLID");
                }
            }
            finally { Connection.CloseResults(rs); }
            return o;
        }
    }
}
