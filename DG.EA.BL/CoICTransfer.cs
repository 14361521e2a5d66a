using System;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// An inventory transfer (ICTransfers) with its lines (ICTransferDetails). Saving posts it: each line takes its
    /// quantity out of its source bins and puts it into its own warehouse and bin (ICItemBins, ICItemWarehouses),
    /// and a serialized unit moves with it (ICSerialNumbers).
    /// </summary>
    public class CoICTransfer
    {
        private const string ME_NAME = "CoICTransfer";

        public int TransferID = Basic.IDNull;
        /// <summary>"(Next)" takes the transfer's ID as its number when it is saved.</summary>
        public string TransferNumber = "(Next)";
        public DateTime TransDate = Basic.DateNull;
        public int DatePeriod;
        public int Period;
        public string Description = "";
        /// <summary>1 a stock transfer, 2 a fixed asset transfer (its lines carry the asset).</summary>
        public int TransferTypeID = 1;
        public int BranchID = Basic.IDNull;
        public readonly CoCollection<CoICTransferDetail> Details = new CoCollection<CoICTransferDetail>();

        /// <summary>Inserts the transfer and its lines and posts the quantities, all in one transaction.</summary>
        public int Save()
        {
            if (Details.Count == 0)
                throw new DG.Exceptions.ValidationFieldValueException("A transfer needs at least one item.");
            bool bStarted = false;
            Connection.BeginTrans(ME_NAME + ".Save", ref bStarted);
            try
            {
                SQLStatement st = new SQLStatement("ICTransfers");
                st.addString("TransferNumber", TransferNumber, 20);
                st.addDateTime("TransferDate", TransDate);
                st.addInt("DatePeriod", DatePeriod);
                st.addInt("Period", Period);
                st.addString("Description", Description, 255);
                st.addInt("TransferTypeID", TransferTypeID);
                st.addID("BranchID", BranchID);
                st.addString("CreatorID", DG.Environment.Common.AppUserName);
                st.addPreparedString("CreateDate", "GETDATE()");
                TransferID = Connection.ExecuteStatement(st, SQLStatement.StatementType.INSERT, true);
                if (TransferNumber == "(Next)")
                {
                    TransferNumber = TransferID.ToString();
                    SQLString sql = new SQLString("UPDATE ICTransfers SET TransferNumber = [@Number] WHERE TransferID = [@ID]");
                    sql.addString("Number", TransferNumber);
                    sql.addInt("ID", TransferID);
                    Connection.ExecuteSQLString(sql);
                }
                for (int i = 0; i < Details.Count; i++)
                    Details[i].Save(TransferID);
                Connection.CommitTrans(ME_NAME + ".Save", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans(ME_NAME + ".Save", ref bStarted);
                TransferID = Basic.IDNull;
                throw;
            }
            return TransferID;
        }
    }
}
