using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The document queue (SHDocumentQueue): sent documents move to its history, failed ones keep their error.</summary>
    public class CoSHDocumentQueuer
    {
        #region Queueing a document
        public int TypeID;
        public int DocumentID;
        public string Reference = "";
        public int ContactID;
        public byte DocSendMethodID;
        public string Address = "";
        public int CustomerID;
        public int BranchID;

        /// <summary>
        /// Puts the document into the queue (SHDocumentQueue) by the user, approved for sending when bApproved or when
        /// the default branch approves queued documents at once (AutoApproveQueue).
        /// </summary>
        public void QueueDocument(bool bApproved)
        {
            SQLString sql = new SQLString("INSERT INTO SHDocumentQueue (Approved, TypeID, Reference, DocumentID, ContactID, DocSendMethodID, Address, CustomerID, BranchID, Error, CreatorID, UpdatorID) " +
                "VALUES ([@Approved], [@TypeID], [@Reference], [@DocumentID], [@ContactID], [@Method], [@Address], [@CustomerID], [@BranchID], '', [@UserID], [@UserID])");
            sql.addBool("Approved", bApproved || CoConnection.Instance.GL.Branches.DefaultBranch_obj.AutoApproveQueue);
            sql.addInt("TypeID", TypeID);
            sql.addString("Reference", Reference ?? "", 100);
            sql.addID("DocumentID", DocumentID);
            sql.addID("ContactID", ContactID);
            sql.addInt("Method", DocSendMethodID);
            sql.addString("Address", Address ?? "", 255);
            sql.addID("CustomerID", CustomerID);
            sql.addID("BranchID", BranchID);
            sql.addString("UserID", DG.Environment.Common.AppUserName ?? "", 50);
            Connection.Execute(sql);
        }
        #endregion

        /// <summary>Copies the queue row into SHDocumentQueueHistory with the send date, then takes it off the queue.</summary>
        public void MoveToHistory(int iDocumentQueueID)
        {
            SQLString sql = new SQLString("INSERT INTO SHDocumentQueueHistory (DocumentQueueID, TypeID, Reference, DocumentID, ContactID, DocSendMethodID, Address, CustomerID, BranchID, CreatorID, DateSent) " +
                "SELECT DocumentQueueID, TypeID, Reference, DocumentID, ContactID, DocSendMethodID, Address, CustomerID, BranchID, CreatorID, NOW() FROM SHDocumentQueue WHERE DocumentQueueID = [@ID]");
            sql.addInt("ID", iDocumentQueueID);
            bool bStarted = false;
            Connection.BeginTrans("DocQHistory", ref bStarted);
            try
            {
                Connection.Execute(sql);
                SQLString del = new SQLString("DELETE FROM SHDocumentQueue WHERE DocumentQueueID = [@ID]");
                del.addInt("ID", iDocumentQueueID);
                Connection.Execute(del);
                Connection.CommitTrans("DocQHistory", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("DocQHistory", ref bStarted);
                throw;
            }
        }

        /// <summary>Leaves the row queued with the reason it could not be sent.</summary>
        public void PostError(int iDocumentQueueID, string sError)
        {
            SQLString sql = new SQLString("UPDATE SHDocumentQueue SET Error = [@Error] WHERE DocumentQueueID = [@ID]");
            sql.addString("Error", sError, 255);
            sql.addInt("ID", iDocumentQueueID);
            Connection.Execute(sql);
        }
    }
}
