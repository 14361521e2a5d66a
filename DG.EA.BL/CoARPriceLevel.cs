using DG.DB;

namespace DG.EA.BL
{
    /// <summary>An A/R price level (ARPriceLevels): its code, description and whether it is the default price.</summary>
    public class CoARPriceLevel
    {
        public int ID = DG.DB.Utils.Basic.IDNull;
        public string PriceLevel = "";
        public string Description = "";
        public bool DefPrice;
        public string Remarks = "";

        /// <summary>Inserts a new level (ID then holds its ID) or updates this one.</summary>
        public void Save()
        {
            SQLStatement st = new SQLStatement("ARPriceLevels");
            st.addString("PriceLevel", PriceLevel);
            st.addString("Description", Description);
            st.addBool("DefPrice", DefPrice);
            st.addString("Remarks", Remarks);
            if (ID == DG.DB.Utils.Basic.IDNull)
            {
                ID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            }
            else
            {
                st.Where = new SQLString("PriceLevelID = [@ID]");
                st.Where.addInt("ID", ID);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.Update, false);
            }
        }
    }
}
