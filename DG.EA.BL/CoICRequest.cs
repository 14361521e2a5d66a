/*
 * Collects a request header and its detail lines and writes them in one Save. Save rejects an
 * empty Details list before any database work. It takes the next RequestID from the ICRequests
 * counter, inserts the header with that ID, then inserts one ICRequestDetails row per line under
 * it. It commits only after all rows are in; any failure rolls the transaction back and rethrows.
 */
using System;
using System.Collections.Generic;
using DG.DB;
using DG.DB.Utils;

namespace DG.EA.BL
{
    /// <summary>An inventory request (ICRequests) with its lines (ICRequestDetails): items an agent asks to be stocked.</summary>
    public class CoICRequest
    {
        public int RequestID;
        /// <summary>"(Next)" takes the next number when the request is saved.</summary>
        public string RequestNumber = "(Next)";
        public int AgentID;
        public int BranchID;
        public DateTime TransDate;
        public DateTime ReqDate;
        public string Description = "";
        public string Remarks = "";
        public List<CoICRequestDetail> Details = new List<CoICRequestDetail>();

        /// <summary>
        /// Returns a detached line; the caller must add it to Details for Save to write it.
        /// </summary>
        public CoICRequestDetail CreateRequestDetail()
        {
            return new CoICRequestDetail();
        }

        /// <summary>Inserts the request and its lines in one transaction; a request needs at least one line.</summary>
        public void Save()
        {
            if (Details.Count == 0)
                throw new DG.Exceptions.ValidationFieldValueException("A request needs at least one item.");
            bool bStarted = false;
            Connection.BeginTrans("CoICRequest.Save", ref bStarted);
            try
            {
                // The ID comes from the counter, not from the insert. The header is inserted with
                // it explicitly so its lines can reference it.
                RequestID = Core.GetCounter("ICRequests", "RequestID");
                // For example, a counter value of 1057 turns "(Next)" into "1057"; any other
                // number the caller set is kept.
                if (RequestNumber == "(Next)") RequestNumber = RequestID.ToString();
                SQLStatement st = new SQLStatement("ICRequests");
                st.addInt("RequestID", RequestID);
                st.addString("RequestNumber", RequestNumber);
                st.addInt("AgentID", AgentID);
                st.addInt("BranchID", BranchID);
                st.addDateTime("TransDate", TransDate);
                st.addDateTime("ReqDate", ReqDate);
                st.addString("Description", Description);
                st.addString("Remarks", Remarks);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.INSERT, false);
                // Every line gets the header's RequestID. Line fields are copied as they are, with
                // no checks.
                foreach (CoICRequestDetail d in Details)
                {
                    SQLStatement sd = new SQLStatement("ICRequestDetails");
                    sd.addInt("RequestID", RequestID);
                    sd.addInt("ItemID", d.ItemID);
                    sd.addDouble("Quantity", d.Quantity);
                    sd.addString("UM", d.UM);
                    sd.addInt("WarehouseID", d.WarehouseID);
                    sd.addInt("BinID", d.BinID);
                    Connection.ExecuteStatement(sd, SQLStatement.StatementType.INSERT, false);
                }
                Connection.CommitTrans("CoICRequest.Save", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("CoICRequest.Save", bStarted);
                throw;
            }
        }
    }
}
