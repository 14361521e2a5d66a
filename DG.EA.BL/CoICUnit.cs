using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A unit of measure (ICUnits): its short code (TextID), description and type.</summary>
    public class CoICUnit
    {
        public int ID = DG.DB.Utils.Basic.IDNull;
        public string TextID = "";
        public string Description = "";
        public string UnitType = "";
        public bool Active = true;

        /// <summary>Inserts a new unit (ID then holds its ID) or updates this one.</summary>
        public void Save()
        {
            SQLStatement st = new SQLStatement("ICUnits");
            st.addString("TextID", TextID);
            st.addString("Description", Description);
            st.addString("UnitType", UnitType);
            st.addBool("Active", Active);
            if (ID == DG.DB.Utils.Basic.IDNull)
            {
                ID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            }
            else
            {
                st.Where = new SQLString("ID = [@ID]");
                st.Where.addInt("ID", ID);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.Update, false);
            }
        }
    }
}
