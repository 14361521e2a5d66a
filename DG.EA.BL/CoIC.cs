using DG.DB;

namespace DG.EA.BL
{
    /// <summary>Inventory: its items, sales codes and jobs.</summary>
    public class CoIC
    {
        /// <summary>The items by ID (CoConnection.Instance.IC.Items).</summary>
        public CoICItems Items { get { return CoConnection.Instance.IC.Items; } }

        public CoICSalesCode RetrieveSalesCode(int iSalesCodeID)
        {
            return CoICSalesCode.Load(iSalesCodeID);
        }

        /// <summary>Stores a new job (ICJobs) and gives its ID, which job.JobID then holds too.</summary>
        public int InsertJob(CoICJob job)
        {
            SQLStatement st = new SQLStatement("ICJobs");
            st.addString("JobNumber", job.JobNumber);
            st.addID("CompanyID", job.CompanyID);
            st.addID("BillToID", job.BillToID);
            st.addString("Description", job.Description);
            st.addString("PONumber", job.PONumber);
            st.addDateTime("ReqDate", job.ReqDate);
            st.addDateTime("EstOpenDate", job.EstOpenDate);
            st.addDateTime("EstCloseDate", job.EstCloseDate);
            st.addDateTime("OpenDate", job.OpenDate);
            st.addDateTime("CloseDate", job.CloseDate);
            st.addBool("Active", job.Active);
            job.JobID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            return job.JobID;
        }
    }
}
