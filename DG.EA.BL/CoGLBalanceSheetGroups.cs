using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Balance sheet groups (GLBalanceSheetGroups), of CoConnection.Instance.GL.BalanceSheetGroups: each branch and
    /// division pair belongs to one group (GLBalanceSheetGroupDetails).
    /// </summary>
    public class CoGLBalanceSheetGroups
    {
        /// <summary>Whether the company keeps more than one balance sheet group.</summary>
        public bool ShowMultipleBalanceSheetGroups
        {
            get { return Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBalanceSheetGroups") > 1; }
        }

        /// <summary>The main balance sheet group (GLBalanceSheetGroups.MainGroup, else the first one).</summary>
        public int MainBalanceSheetGroupID
        {
            get { return Connection.GetSingleDBValueInt("SELECT BalanceSheetGroupID FROM GLBalanceSheetGroups ORDER BY MainGroup DESC, BalanceSheetGroupID LIMIT 1"); }
        }

        /// <summary>The group of the branch and division; IDNull, with the reason in sMessage, when the pair has none.</summary>
        public int GetBalanceSheetGroupID(int iBranchID, int iDivisionID, ref string sMessage)
        {
            SQLString sql = new SQLString("SELECT MIN(BalanceSheetGroupID) FROM GLBalanceSheetGroupDetails WHERE BranchID = [@BranchID] AND DivisionID = [@DivisionID]");
            sql.addInt("BranchID", iBranchID);
            sql.addInt("DivisionID", iDivisionID);
            int iGroupID = Connection.GetSingleDBValueInt(sql);
            if (iGroupID == DG.DB.Utils.Basic.IDNull)
                sMessage = "No balance sheet group for branch " + iBranchID + " and division " + iDivisionID;
            return iGroupID;
        }

        /// <summary>The group of the branch and division; throws, naming sSource, when the pair has none.</summary>
        public int GetBalanceSheetGroupIDOrThrow(int iBranchID, int iDivisionID, string sSource)
        {
            string sMessage = "";
            int iGroupID = GetBalanceSheetGroupID(iBranchID, iDivisionID, ref sMessage);
            if (iGroupID == DG.DB.Utils.Basic.IDNull)
                throw new DG.Exceptions.InformationalException(sSource + ": branch " + iBranchID + " and division " + iDivisionID + " belong to no balance sheet group.");
            return iGroupID;
        }
    }
}
