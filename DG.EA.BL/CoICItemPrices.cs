/*
 * Keeps an item's price rows in memory and syncs them with ICItemPrices. Load appends the stored
 * rows in ID order. Remove records the database ID of a removed saved row in _lstRemovedIDs. Save
 * then deletes those rows, clears the list, and inserts or updates every row still present. New
 * IDs are written back, so a later Save updates those rows rather than inserting them again.
 */
using System.Collections.Generic;
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The prices of one item (ICItemPrices); prices removed from the list are deleted when the item is saved.</summary>
    public class CoICItemPrices : CoCollection<CoICItemPrice>
    {
        /// <summary>
        /// IDs of saved rows removed since the last Save. Rows never saved have IDNull and are not
        /// tracked, since there is nothing to delete.
        /// </summary>
        private readonly List<int> _lstRemovedIDs = new List<int>();

        public new void Remove(int i)
        {
            // The ID is read before RemoveAt, which would shift the next row into index i.
            if (this[i].ItemPriceID != DG.DB.Utils.Basic.IDNull)
                _lstRemovedIDs.Add(this[i].ItemPriceID);
            RemoveAt(i);
        }

        internal void Load(int iItemID)
        {
            // The LEFT JOIN takes the level's current name. IFNULL falls back to the text stored
            // on the price when no ARPriceLevels row matches.
            SQLString sql = new SQLString("SELECT p.ItemPriceID, p.PriceLevelID, IFNULL(l.PriceLevel, p.PriceLevel) AS PriceLevel, p.Method, p.Price " +
                "FROM ICItemPrices p LEFT JOIN ARPriceLevels l ON l.PriceLevelID = p.PriceLevelID WHERE p.ItemID = [@ID] ORDER BY p.ItemPriceID");
            sql.addInt("ID", iItemID);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        Add(new CoICItemPrice
                        {
                            ItemPriceID = rs.FieldValueID("ItemPriceID"),
                            PriceLevelID = rs.NZFieldValueID("PriceLevelID"),
                            PriceLevel = rs.NZFieldValueString("PriceLevel"),
                            Method = rs.NZFieldValueString("Method"),
                            Price = rs.NZFieldValueCurrency("Price")
                        });
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>Deletes the removed prices, inserts the new ones (with their level's code) and updates the rest.</summary>
        internal void Save(int iItemID)
        {
            foreach (int iID in _lstRemovedIDs)
            {
                SQLString del = new SQLString("DELETE FROM ICItemPrices WHERE ItemPriceID = [@ID]");
                del.addInt("ID", iID);
                Connection.Execute(del);
            }
            // Cleared so a second Save does not issue the same deletes again.
            _lstRemovedIDs.Clear();
            foreach (CoICItemPrice p in this)
            {
                // A price tied to a level gets that level's current name copied in before it is
                // written. Prices without a level keep their own text.
                if (p.PriceLevelID != DG.DB.Utils.Basic.IDNull)
                {
                    SQLString sql = new SQLString("SELECT PriceLevel FROM ARPriceLevels WHERE PriceLevelID = [@ID]");
                    sql.addInt("ID", p.PriceLevelID);
                    p.PriceLevel = Connection.GetSingleDBValueString(sql);
                }
                SQLStatement st = new SQLStatement("ICItemPrices");
                st.addInt("ItemID", iItemID);
                st.addID("PriceLevelID", p.PriceLevelID);
                st.addString("PriceLevel", p.PriceLevel);
                st.addString("Method", p.Method);
                st.addCurrency("Price", p.Price);
                if (p.ItemPriceID == DG.DB.Utils.Basic.IDNull)
                {
                    // The returned ID is kept, so the next Save takes the update branch for this
                    // row.
                    p.ItemPriceID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
                }
                else
                {
                    st.Where = new SQLString("ItemPriceID = [@ItemPriceID]");
                    st.Where.addInt("ItemPriceID", p.ItemPriceID);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Update, false);
                }
            }
        }
    }
}
