/*
 * Loads an item's selling units from ICItemUnits and writes them back. Save inserts units whose
 * ItemUnitID is IDNull and stores the new ID, and it updates the rest by ID. It never deletes, so
 * a unit dropped from the collection stays in the table.
 */
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The selling units of one item (ICItemUnits).</summary>
    public class CoICItemUnits : CoCollection<CoICItemUnit>
    {
        internal void Load(int iItemID)
        {
            SQLString sql = new SQLString("SELECT ItemUnitID, UMID, ConvFactor FROM ICItemUnits WHERE ItemID = [@ID] ORDER BY ItemUnitID");
            sql.addInt("ID", iItemID);
            Results rs = null;
            try
            {
                // Rows are appended, in ItemUnitID order, to whatever the collection already
                // holds.
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        Add(new CoICItemUnit { ItemUnitID = rs.FieldValueID("ItemUnitID"), UMID = rs.FieldValueID("UMID"), ConvFactor = rs.NZFieldValueDouble("ConvFactor") });
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>Inserts the new units of the item and updates the factor of the others.</summary>
        internal void Save(int iItemID)
        {
            foreach (CoICItemUnit u in this)
            {
                SQLStatement st = new SQLStatement("ICItemUnits");
                st.addInt("ItemID", iItemID);
                st.addInt("UMID", u.UMID);
                st.addDouble("ConvFactor", u.ConvFactor);
                // ItemUnitID is written back after an insert, so saving twice updates the same
                // row. On update, both UMID and ConvFactor are rewritten.
                if (u.ItemUnitID == DG.DB.Utils.Basic.IDNull)
                {
                    u.ItemUnitID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
                }
                else
                {
                    st.Where = new SQLString("ItemUnitID = [@ItemUnitID]");
                    st.Where.addInt("ItemUnitID", u.ItemUnitID);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Update, false);
                }
            }
        }
    }
}
