using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A G/L branch (GLBranches): what its billing runs may queue and how.</summary>
    public class CoGLBranch
    {
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The bill code new equipment of the branch's customers gets (GetBranch).</summary>
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The documents billing runs may put into the document queue (CoBL.AllowQueueingEnum flags).</summary>
        public CoBL.AllowQueueingEnum AllowQueueing;
        /// <summary>Invoices of zero are queued too.</summary>
        public bool SendZeroDollarInvoices;
        /// <summary>Documents queued by billing runs are approved for sending at once.</summary>
        public bool AutoApproveQueue;

        /// <summary>The warehouse POs of the branch ship to, the customer it is (when it is one), and the branch POs are remitted from.</summary>
        public int DefaultWarehouseID = DG.DB.Utils.Basic.IDNull;
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int DefaultPORemitBranchID = DG.DB.Utils.Basic.IDNull;

        /// <summary>Reads the branch by ID; an unknown ID leaves the branch empty.</summary>
        public void Load(int iBranchID)
        {
            SQLString sql = new SQLString("SELECT * FROM GLBranches WHERE BranchID = [@ID]");
            sql.addInt("ID", iBranchID);
            Results rs = null;
            try
            {
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    Load(rs);
                    BillCodeID = rs.NZFieldValueInt("BillCodeID");
                    DefaultWarehouseID = rs.NZFieldValueID("DefaultWarehouseID");
                    CustomerID = rs.NZFieldValueID("CustomerID");
                    // A branch with no remit branch of its own remits POs itself.
                    DefaultPORemitBranchID = rs.FieldValueIsNull("DefaultPORemitBranchID") ? BranchID : rs.FieldValueID("DefaultPORemitBranchID");
                }
            }
            finally { Connection.CloseResults(rs); }
        }

        internal void Load(Results rs)
        {
            BranchID = rs.FieldValueInt("BranchID");
            AllowQueueing = (CoBL.AllowQueueingEnum)rs.NZFieldValueInt("AllowQueueing");
            SendZeroDollarInvoices = rs.NZFieldValueBool("SendZeroDollarInvoices");
            AutoApproveQueue = rs.NZFieldValueBool("AutoApproveQueue");
        }
    }
}
