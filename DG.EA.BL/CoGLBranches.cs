using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The G/L branches (GLBranches) of CoConnection.Instance.GL.Branches.</summary>
    public class CoGLBranches
    {
        /// <summary>Whether the company uses branches (registry GL UseBranches).</summary>
        public bool ShowBranching
        {
            get { return DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cGL, "UseBranches"); }
        }

        /// <summary>Whether the screen's branch control is shown: when the company uses branches.</summary>
        public bool get_ShowBranching(string sFormName, string sControlName)
        {
            return ShowBranching;
        }

        /// <summary>The ID of the default branch (DefaultBranch_obj).</summary>
        public int DefaultBranchID
        {
            get { return DefaultBranch_obj.BranchID; }
        }

        /// <summary>The branch with its bill code (an empty branch when it does not exist).</summary>
        public CoGLBranch GetBranch(int iBranchID)
        {
            CoGLBranch o = new CoGLBranch();
            o.Load(iBranchID);
            return o;
        }

        /// <summary>The branch A/R documents of the branch post to (GLBranches.ARBranchID); the branch itself when it has none.</summary>
        public int GetARBranchID(int iBranchID)
        {
            SQLString sql = new SQLString("SELECT ARBranchID FROM GLBranches WHERE BranchID = [@ID]");
            sql.addInt("ID", iBranchID);
            int iAR = Connection.GetSingleDBValueInt(sql);
            return iAR == DG.DB.Utils.Basic.IDNull ? iBranchID : iAR;
        }

        /// <summary>
        /// The company's default branch: the one marked IsDefault, else the first. A company without branches gets an
        /// empty branch (nothing allowed).
        /// </summary>
        public CoGLBranch DefaultBranch_obj
        {
            get
            {
                CoGLBranch o = new CoGLBranch();
                Results rs = null;
                try
                {
                    if (Connection.GetResults("SELECT BranchID, AllowQueueing, SendZeroDollarInvoices, AutoApproveQueue FROM GLBranches ORDER BY IsDefault DESC, BranchID LIMIT 1", out rs))
                        o.Load(rs);
                }
                finally { Connection.CloseResults(rs); }
                return o;
            }
        }
    }
}
