/*
 * Runs an automatic contract billing job for the current application user. It selects contracts
 * through the task's customer and contract filters and checks each one out. It then queues
 * billings for them, refreshes and validates meters, and can insert meter estimates and validate
 * again. Validated rows move to the ready queue, and are then either posted to invoices in a new
 * batch (optionally queued as documents) or left in the ready queue. Every step reads or fills the
 * shared per-run lists of checked-out IDs and per-contract result records. Checked-out contracts
 * are checked in afterwards, and the records become an emailed HTML report.
 */
using System;
using System.Collections.Generic;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using System.Diagnostics;
using System.Data;
using System.Xml.Xsl;
using DG.Utils;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// Task plugin run by the task engine through OnExecute; the list fields and the estimate flag
    /// are reset at the start of each run, so they carry state only between the steps of one run.
    /// </summary>
    public class clsAutoInvoiceContracts : TaskBase
    {
        /// <summary>
        /// Used both as the resource section for every localized string here and as the initial
        /// task type name.
        /// </summary>
        private const string ME_NAME = "AutoInvoiceContracts";

        #region Fields

        /// <summary>
        /// Set at the start of OnExecute; later steps read their settings (filters, EstimateMeters,
        /// IgnoreWarnings, MoveToReady, SendToDocQueue, Email) from it.
        /// </summary>
        private CoVWTask _oTask = null;
        private string _sTaskTypeName = ME_NAME;
        private string _sTaskCategoryName = "DecreasingCosts";
        /// <summary>
        /// IDs of the contracts actually checked out; exactly these are inserted into the billing
        /// queue and later checked back in.
        /// </summary>
        private List<int> _colContractsToBill = null;
        /// <summary>
        /// One record per row returned by the selection procedure, including contracts that could
        /// not be checked out; these records become the rows of the email report.
        /// </summary>
        private List<ContractsToBillProperties> _colContractsToBillPropertiesList = null;
        /// <summary>
        /// Set only when EstimateMeters reports inserted estimates, which adds the bulk-estimation
        /// note to the email.
        /// </summary>
        private bool _bMeterEstimatesDone = false;

        #endregion

        #region ContractsToBillProperties
        /// <summary>
        /// Result record for one contract; DoProcess is true only after a successful check-out, and
        /// every later lookup ignores records where it is false.
        /// </summary>
        private class ContractsToBillProperties
        {
            public ContractsToBillProperties()
            {
            }
            public ContractsToBillProperties(int iContractID)
            {
                this.ContractID = iContractID;
            }
            public int ContractID = 0;
            public string InvoiceNumber = string.Empty;
            public string ContractNumber = string.Empty;
            public string CustomerName = string.Empty;
            /// <summary>
            /// Filled either by a check-out failure message or by the queue's StatusMsg when the
            /// queue status is blank.
            /// </summary>
            public string BillErrors = string.Empty;
            public string BillWarning = string.Empty;
            public string BillMessages = string.Empty;
            public bool MeterWasEstimated = false;
            public string SendErrors = string.Empty;
            public bool WasSent = false;
            public bool DoProcess = false;
            public string ContactName = string.Empty;
            /// <summary>
            /// Holds the invoice's DocSendMethodID; EmailResults compares it against
            /// CoBL.SCDeliverMethod values to choose the label.
            /// </summary>
            public int SendMethod = 0;
            public string SendTo = string.Empty;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Localizes the display names once so the TaskTypeName and TaskCategoryName properties
        /// return translated text.
        /// </summary>
        public clsAutoInvoiceContracts()
		{
            Localize();
		}

        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces both display names with resource lookups in the ME_NAME section, passing the
        /// initial English values to the lookup.
        /// </summary>
        private void Localize()
        {
            this._sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskTypeName);
            this._sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #endregion

        #region Properties
        public override string TaskTypeName
        {
            get { return this._sTaskTypeName; }
        }

        public override string TaskCategoryName
        {
            get { return this._sTaskCategoryName; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The order of steps matters: the queue must exist before meters are refreshed, validation
        /// must precede the status read and the move to ready, and posting works only on ready
        /// rows.
        /// </summary>
        public override void OnExecute(CoVWTask task)
        {
            this._oTask = task;

            // With an offset of 0 the billing date is today; truncating to the day turns a run at
            // 14:35 into midnight of the same date, and that one date feeds the queue insert, the
            // move to ready, the batch number and the posting periods.
            int iDayOffset = 0;
            DateTime dtBillingDate = DG.Utils.DateUtils.DateTruncate(System.DateTime.Now.AddDays(iDayOffset), 
                DG.Utils.DateUtils.DatePart.Day);
            // The branch for the queued billings comes from the global registry value ARGLID.
            int iBranchID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_GLOBAL, "ARGLID");

            // Fresh lists on every run, so results from an earlier execution of the same instance
            // never leak into this run's queue, check-in or report.
            _colContractsToBill = new System.Collections.Generic.List<int>();
            _colContractsToBillPropertiesList = new System.Collections.Generic.List<ContractsToBillProperties>();
            _bMeterEstimatesDone = false;
            // The finally block checks contracts back in even when a step throws; the exception
            // still propagates, so the email below is skipped in that case.
            try
            {
            // Must run first: it fills _colContractsToBill, which the queue insert below uses, and
            // the result records that every later step updates.
            GetContractsToBill();

            // Insert records into the queue
            CoConnection.Instance.SC.InsertAutoQBillings(dtBillingDate, iBranchID, _colContractsToBill);

            // Refresh Meter information for the queued data
            RefreshMeters();

            // Update Status and Status Msg using Validation Logic
            ValidateQueue();

            // Estimate meters, only done if the task settings ask for it
            if (_oTask.Settings["EstimateMeters"].ParamValueBool)
            {
                // Meters are refreshed and validated again only when estimates were actually
                // inserted, so the validation sees the estimated readings.
                if (EstimateMeters())
                {
                    _bMeterEstimatesDone = true;
                    RefreshMeters();
                    ValidateQueue();
                }
            }

            // Runs before warnings are overridden and rows move to ready, because its query skips
            // rows already in status 'R' and would otherwise miss the validation results.
            GetStatusMessages();

            // Check Settings, if IgnoreWarnings then force warnings to go to ready
            OverrideWarnings();

            // Move Validated Invoices to Ready
            MoveValidatedToReady(dtBillingDate);

            // Create and queue invoices
            if (_oTask.Settings["MoveToReady"].ParamValueBool == false)
            {
                // Posting comes before the cleanup, so the ready rows ('R') and the remaining
                // queued rows ('Q') of this user are deleted only after their invoices exist.
                CreateInvoices(dtBillingDate);

                // Clean Up Queued Data
                DeleteQueue("R", "R");
                DeleteQueue("Q", "Q");
            }
            else
            {
                // With MoveToReady set, the ready rows stay in the queue and the report just notes
                // which contracts reached it.
                GetReadyInfo();
            }


            }
            finally
            {
                // Checkin contracts used, so others may use them
                CheckInContracts();
            }

            // Reached only when the billing steps finish without an exception; an email failure is
            // written to the event log instead of failing the task.
            try
            {
                EmailResults(task.TaskName);
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("eAgent", DG.Resources.Strings.MessageStringGet(ME_NAME, "TaskFinishedEmailFailed", new object[] { task.TaskName, ex.Message }), EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Calls the selection procedure with WHERE text built from the two filter settings and
        /// turns each returned row into a result record, checking the contract out when it is free
        /// or already in process by the current application user.
        /// </summary>
        private void GetContractsToBill()
        {
            Results rs = null;
            try
            {
                int iContractID = 0;
                ContractsToBillProperties oContractToBill = null;
                Command cmd = new Command();
                cmd.SetProcedure("agnt_AutoInvoiceContracts");
                cmd.AddString("@vs_CustomerWhere", _oTask.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
                cmd.AddString("@vs_ContractWhere", _oTask.Settings["ContractFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

                string sUserNameCheckOut = string.Empty;
                // Passed by ref to CheckOut, and both values are written into the in-use message
                // when the check-out fails.
                DateTime dtCheckOutDate = DateTime.FromOADate(0);
                if (Connection.ExecuteCommandWithRs(cmd, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        iContractID = rs.FieldValueInt("ContractID");
                        oContractToBill = new ContractsToBillProperties(iContractID);
                        oContractToBill.CustomerName = rs.FieldValueString("CustomerName");
                        oContractToBill.ContractNumber = rs.FieldValueString("ContractNumber");

                        // A row marked InProcess is still taken when its trimmed UserID equals the
                        // current application user; a row in process by anyone else gets the
                        // already-in-process error and is never checked out.
                        if (rs.FieldValueBool("InProcess") == false || rs.NZFieldValueString("UserID").Trim() == DG.Environment.Common.AppUserName)
                        {
                            if (Core.CheckOut(Core.CHECKEDOUT_ENUM.CONTRACTS, iContractID, ref sUserNameCheckOut, ref dtCheckOutDate))
                            {
                                _colContractsToBill.Add(iContractID);
                                oContractToBill.DoProcess = true;
                            }
                            else
                                oContractToBill.BillErrors = "This contract is currently in use.\r\n\tUser: " + sUserNameCheckOut + "\r\n\tSince: " + dtCheckOutDate.ToString();
                        }
                        else
                            oContractToBill.BillErrors = "This contract is already in process.\r\n\tUser: " + rs.NZFieldValueString("UserID");

                        // Every returned contract is added, processed or not, so the report also
                        // lists the ones skipped with their error.
                        _colContractsToBillPropertiesList.Add(oContractToBill);
                        oContractToBill = null;
                        rs.MoveNext();
                    }
                }
            }
            finally
            {
                // Closes the result set even if reading a field throws.
                Connection.CloseResults(rs);
                rs = null;
            }
        }

        /// <summary>
        /// Refreshes meters for every queued billing created by the current application user,
        /// passing Basic.IDNull as the ID and the user's FROM/WHERE clause instead.
        /// </summary>
        private void RefreshMeters()
        {
            string sFrom = @"FROM SCQBillings q INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID ";
            string sWhere = " WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " ) ";

            CoConnection.Instance.SC.RefreshMeters(Basic.IDNull, sFrom, sWhere);
        }

        /// <summary>
        /// Runs the queue validation over the same user-scoped rows, which sets the Status and
        /// StatusMsg that GetStatusMessages reads later.
        /// </summary>
        private void ValidateQueue()
        {
            string sFrom = @"FROM SCQBillings q INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID ";
            string sWhere = " WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " ) ";

            CoConnection.Instance.SC.ValidateBillingQueue(Basic.IDNull, sFrom, sWhere);
        }

        /// <summary>
        /// Returns false without doing anything when meter estimates are disabled in the registry;
        /// otherwise it reads the estimate limits from the registry and returns true only when the
        /// insert reports more than zero estimates.
        /// </summary>
        private bool EstimateMeters()
        {
            if (DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES, "MeterEstimatesEnabled") == false)
                return false;

            // Only the WHERE text is passed, with alias q, so the called routine supplies the
            // matching FROM.
            string sWhere = " WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " ) ";

            int iNoOfSequentialEstimates = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES, "MeterEstimatesNoOfSequentialEstimates");
            double dMinDaysOfHistory = DG.DB.Utils.Core.GetRegValueEZDouble(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES, "MeterEstimatesMinDaysOfHistory");
            double dPrefDaysOfHistory = DG.DB.Utils.Core.GetRegValueEZDouble(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES, "MeterEstimatesPrefDaysOfHistory");
            double dMaxDaysOfHistory = DG.DB.Utils.Core.GetRegValueEZDouble(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES, "MeterEstimatesMaxDaysOfHistory");
            int iMaxDaysBillingDateAndLastReading = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_METER_ESTIMATES, "MeterEstimatesMaxDaysBillingDateAndLastReading");

            return (CoConnection.Instance.SC.BillingQueueInsertMeterEstimates((Int32)DG.EA.BL.CoBL.EstimateMethods.AverageCycleLengths
                , iNoOfSequentialEstimates, dMinDaysOfHistory, dPrefDaysOfHistory, dMaxDaysOfHistory, iMaxDaysBillingDateAndLastReading, sWhere) > 0);
        }

        /// <summary>
        /// Copies validation results into the result records: a blank status sets BillErrors, 'W'
        /// sets BillWarning, and any other status leaves both alone; the queue message and estimate
        /// flag are copied either way.
        /// </summary>
        private void GetStatusMessages()
        {
            Results rs = null;
            SQLString sql = new SQLString();
            // The derived table counts estimated end readings per billing and contract detail; a
            // contract detail with three meters, one estimated, gives EstimateCount 1 and so
            // MeterWasEstimated true, while a detail with no meter rows gives NULL and the flag
            // stays false.
            sql.Append(@"
SELECT StatusMsg, ISNULL(Status, '') [Status], qc.Message, der.EstimateCount, ContractID
FROM SCQBillingContracts qc
LEFT JOIN (SELECT be.BillingID, be.ContractDetailID, SUM(CASE WHEN bm.EndMeterReadingIsEstimate = 1 THEN 1 ELSE 0 END) [EstimateCount]
           FROM SCQBillingEquipments be
           INNER JOIN SCQBillingMeters bm ON bm.BillingEquipmentID = be.BillingEquipmentID
           GROUP BY  be.BillingID, be.ContractDetailID) der ON der.BillingID = qc.BillingID AND der.ContractDetailID = qc.ContractDetailID
WHERE ISNULL(qc.Status,'') <> 'R' AND qc.CreatorID = [@CreatorID]");

            sql.addString("@CreatorID", DG.Environment.Common.AppUserName);

            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    // A contract with several queue rows is visited once per row, so the values
                    // from its last row win.
                    ContractsToBillProperties oContract = this._colContractsToBillPropertiesList.Find(delegate (ContractsToBillProperties t) { return t.ContractID == rs.FieldValueInt("ContractID"); });
                    if (oContract != null && oContract.DoProcess)
                    {
                        if (rs.FieldValueString("Status").Trim() == string.Empty)
                            oContract.BillErrors = rs.FieldValueString("StatusMsg");
                        else if (rs.FieldValueString("Status") == "W")
                            oContract.BillWarning = rs.FieldValueString("StatusMsg");

                        oContract.BillMessages = rs.FieldValueString("Message");
                        oContract.MeterWasEstimated = rs.NZFieldValueInt("EstimateCount") > 0;
                    }
                    rs.MoveNext();
                }
            }
        }

        /// <summary>
        /// Looks up the invoice number posted for each contract in the given batch and stores it on
        /// its result record.
        /// </summary>
        private void GetInvoiceInfo(string sBatch)
        {
            Results rs = null;
            SQLString sql = new SQLString();
            sql.Append(@"
SELECT i.InvoiceNumber, bc.ContractID
FROM SCBillings b
INNER JOIN SCBillingContracts bc on b.InvoiceID = bc.InvoiceID
INNER JOIN arinvoices i on b.InvoiceID = i.InvoiceID
WHERE b.Batch = [@Batch]");

            sql.addString("@Batch", sBatch);

            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    ContractsToBillProperties oContract = _colContractsToBillPropertiesList.Find(delegate (ContractsToBillProperties t) { return t.ContractID == rs.FieldValueInt("ContractID"); });
                    if (oContract != null && oContract.DoProcess)
                    {
                        oContract.InvoiceNumber = rs.FieldValueString("InvoiceNumber");
                    }
                    rs.MoveNext();
                }
            }
        }

        /// <summary>
        /// Prefixes the message of each contract left in the ready queue, for example an empty
        /// message becomes "Moved to Ready queue." and an existing one gets that text plus a line
        /// break in front.
        /// </summary>
        private void GetReadyInfo()
        {
            Results rs = null;
            SQLString sql = new SQLString();
            sql.Append(@"
SELECT ContractID
FROM SCQBillingContracts qc
WHERE ISNULL(qc.Status,'') = 'R' AND qc.CreatorID = [@CreatorID]");

            sql.addString("@CreatorID", DG.Environment.Common.AppUserName);

            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    ContractsToBillProperties oContract = this._colContractsToBillPropertiesList.Find(delegate (ContractsToBillProperties t) { return t.ContractID == rs.FieldValueInt("ContractID"); });
                    if (oContract != null && oContract.DoProcess)
                    {
                        if (oContract.BillMessages.Length > 0)
                            oContract.BillMessages = "Moved to Ready queue. \r\n" + oContract.BillMessages;
                        else
                            oContract.BillMessages = "Moved to Ready queue.";
                    }
                    rs.MoveNext();
                }
            }
        }

        /// <summary>
        /// Only with the IgnoreWarnings setting does this let the user's warning rows count as
        /// validated, so the following move to ready also takes them.
        /// </summary>
        private void OverrideWarnings()
        {
            if (_oTask.Settings["IgnoreWarnings"].ParamValueBool)
            {
                string sFrom = @" FROM SCQBillings q INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID ";
                string sWhere = " WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " ) ";

                CoConnection.Instance.SC.OverrideWarningsInBillingQueue(sFrom, sWhere);
            }
        }

        /// <summary>
        /// Moves the user's validated queue rows to ready status for the given billing date.
        /// </summary>
        private void MoveValidatedToReady(DateTime dtBillingDate)
        {
            string sFrom = @" FROM SCQBillings q INNER JOIN SCQBillingContracts qc ON qc.BillingID = q.BillingID ";
            string sWhere = " WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " ) ";

            CoConnection.Instance.SC.MoveValidatedToReady(sFrom, sWhere, dtBillingDate);
        }

        /// <summary>
        /// Passes the queue source, the two statuses and the WHERE text straight to the
        /// service-contract layer.
        /// </summary>
        private void ChangeQueueStatus(string strQueueSource, string strFromStatus, string strToStatus, string strWhere)
        {
            CoConnection.Instance.SC.ChangeQueueStatus(strQueueSource, strFromStatus, strToStatus, strWhere);
        }

        /// <summary>
        /// Posts the user's ready rows into a new invoice batch, then fills invoice numbers and,
        /// when settings and branch allow it, queues the invoices as documents and records how they
        /// are sent.
        /// </summary>
        private void CreateInvoices(DateTime dtBillingDate)
        {
            int iDatePeriod = 0;
            int iPostPeriod = 0;
            // The batch number is reserved before posting because both posting and the later
            // lookups key on it.
            string strBatchNo = GetNextBatchNumber(dtBillingDate);

            //Determine the post period for this date
            iDatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.AR.GetPostPeriod(), dtBillingDate);
            // The date period comes from the AR post period and the billing date, and the post
            // period is derived from both in turn.
            iPostPeriod = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.AR.GetPostPeriod(), iDatePeriod);

            // Only ready rows without a ProposalID are posted, and the WHERE also excludes
            // ContractStatusID 3.
            string sFrom = @"FROM SCQBillings q INNER JOIN SCQBillingContracts qc ON q.BillingID = qc.BillingID AND qc.Status = 'R' AND q.ProposalID IS NULL  ";
            string sWhere = @" WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " )  " +
                @"AND qc.ContractStatusID NOT IN (3)";

            try
            {
                // A result of -1 from posting ends the method before invoice numbers are read or
                // documents queued.
                if (CoConnection.Instance.SC.PostQBillingsToBillings(dtBillingDate, iDatePeriod, iPostPeriod, strBatchNo, sFrom, sWhere, -1, false) == -1)
                    return;
            }
            catch(Exception)
            {
                throw;
            }

            GetInvoiceInfo(strBatchNo);
            
            // Documents are queued only if at least one SCBillings row carries this batch, so an
            // empty posting queues nothing.
            if (DG.DB.Connection.GetSingleDBValueString("Batch", "SCBillings", " Batch = " + DG.DB.Utils.Basic.SQLQuotedString(strBatchNo)).Length > 0)
            {
                if(_oTask.Settings["SendToDocQueue"].ParamValueBool)
                {
                    // Bitwise test: true only when the default branch's AllowQueueing flags
                    // include Billings.
                    if ((CoConnection.Instance.GL.Branches.DefaultBranch_obj.AllowQueueing & DG.EA.BL.CoBL.AllowQueueingEnum.Billings) == DG.EA.BL.CoBL.AllowQueueingEnum.Billings)
                    {
                        SendInvoices(strBatchNo);
                        GetSendMessages(strBatchNo);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one document-queue row for each invoice in the batch; the address is the
        /// contact's email for send method 2, the fax number for 3, and empty otherwise, with
        /// missing contacts giving empty strings.
        /// </summary>
        private void SendInvoices(string strBatch)
        {
            SQLString cmd = new SQLString();
            cmd.Reset();

            cmd.Append(@"
INSERT INTO SHDocumentQueue (Approved, TypeID, Reference, DocumentID, ContactID, DocSendMethodID, Address, CustomerID, BranchID, Error, CreatorID, UpdatorID)
SELECT
Approved = [@Approved],
TypeID = [@TypeID],
Reference = i.InvoiceNumber,
DocumentID = i.InvoiceID,
ContactID = i.SendContactID,
DocSendMethodID = i.SendMethodID,
Address = CASE i.SendMethodID
            WHEN 2 THEN ISNULL(con.Email,'')
            WHEN 3 THEN ISNULL(con.Fax,'') 
            ELSE '' END,
CustomerID = i.CustomerID,
BranchID = i.BranchID,
Error = '',
CreatorID = [@UserID],
UpdatorID = [@UserID]
FROM SCBillings b
INNER JOIN ARInvoices i ON b.InvoiceID = i.InvoiceID
LEFT JOIN CMContacts con ON i.SendContactID = con.ContactID
WHERE b.Batch = [@Batch] ");
            //Don't queue fully-discounted-to-zero invoices with no content
            if (!CoConnection.Instance.GL.Branches.DefaultBranch_obj.SendZeroDollarInvoices)
            {
                // Appended before the parameters are bound, so it narrows the same INSERT…SELECT.
                cmd.Append(" AND i.Total <> 0 ");
            }
            // Queued documents are approved or not according to the default branch's
            // AutoApproveQueue flag.
            cmd.addBool("@Approved", CoConnection.Instance.GL.Branches.DefaultBranch_obj.AutoApproveQueue);
            cmd.addInt("@TypeID", 5);
            cmd.addString("@UserID", DG.Environment.Common.AppUserName, 0);
            cmd.addString("@Batch", strBatch, 0);

            DG.DB.Connection.ExecuteSQLString(cmd);

            cmd= null;
            
        }

        /// <summary>
        /// Marks every processed contract whose invoice is in the batch as sent and stores the send
        /// method, contact name and address used by the email report.
        /// </summary>
        private void GetSendMessages(string sBatch)
        {
            Results rs = null;
            SQLString sql = new SQLString();
            sql.Append(@"
SELECT bc.ContractID, sm.DocSendMethodID, sm.DocSendMethod, PrefFullName = ISNULL(con.PrefFullName, ''),
Address = CASE i.SendMethodID
            WHEN 2 THEN ISNULL(con.Email,'')
            WHEN 3 THEN ISNULL(con.Fax,'') 
            ELSE '' END
FROM SCBillings b
INNER JOIN SCBillingContracts bc on b.InvoiceID = bc.InvoiceID
INNER JOIN ARInvoices i ON b.InvoiceID = i.InvoiceID
LEFT JOIN CMContacts con ON i.SendContactID = con.ContactID
LEFT JOIN SHDocSendMethods sm ON i.SendMethodID = sm.DocSendMethodID
WHERE b.Batch = [@Batch]");

            sql.addString("@Batch", sBatch);

            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                while (rs.HasMoreRecords())
                {
                    ContractsToBillProperties oContract = this._colContractsToBillPropertiesList.Find(delegate (ContractsToBillProperties t) { return t.ContractID == rs.FieldValueInt("ContractID"); });
                    if (oContract != null && oContract.DoProcess)
                    {
                        oContract.WasSent = true;
                        // FieldValueForceInt is used here because the LEFT JOIN can leave
                        // DocSendMethodID without a value.
                        oContract.SendMethod = rs.FieldValueForceInt("DocSendMethodID");
                        oContract.ContactName = rs.FieldValueString("PrefFullName");
                        oContract.SendTo = rs.FieldValueString("Address");
                    }
                    rs.MoveNext();
                }
            }
        }

        /// <summary>
        /// Tries the billing date as yyyyMMdd followed by "-1", "-2" and so on until no SCBillings
        /// row has that batch; if suffixes 1 and 2 exist, the result ends in "-3".
        /// </summary>
        public string GetNextBatchNumber(DateTime dtmDate)
        {
            int iSufix = 1;

            string sLastBatch = string.Empty;
            do
            {
                sLastBatch = dtmDate.ToString("yyyyMMdd") + "-" + iSufix.ToString();
                iSufix = iSufix + 1;
            } while (!IsBatchUnique(sLastBatch, "InvoiceID", "SCBillings"));

            return sLastBatch;
        }

        /// <summary>
        /// Compares against the trimmed stored batch, so a value saved with spaces still counts as
        /// taken.
        /// </summary>
        private bool IsBatchUnique(string strBatch, string strField, string strTable)
        {
            return DG.DB.Utils.General.ValidateUnique(strField, strTable, "LTRIM(RTRIM(Batch)) = " + Basic.SQLQuotedString(strBatch), 0);
        }

        /// <summary>
        /// Deletes this user's queue rows of the given source and status through the stored
        /// procedure; the WHERE text is passed as an appended string parameter.
        /// </summary>
        private void DeleteQueue(string strQueueSource, string strFromStatus)
        {
            try
            {
                DG.DB.Command cmd = new DG.DB.Command();
                cmd.SetProcedure("SC_BillingDeleteQueue", DG.DB.TransactionMode.MinimalLock);
                cmd.AddString("@vs_QueueSource", strQueueSource, DG.DB.StringParamLengths.Exact_Nullable);
                cmd.AddString("@vs_FromStatus", strFromStatus, DG.DB.StringParamLengths.Exact_Nullable);
                cmd.AddString("@vs_Where", " WHERE ( q.CreatorID = " + Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + " ) ", DG.DB.StringParamLengths.Append);
                Connection.ExecuteCommand(cmd);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks in only the IDs checked out in GetContractsToBill, never contracts that were
        /// refused.
        /// </summary>
        private void CheckInContracts()
        {
            for (int i = 0; i < _colContractsToBill.Count; i++)
            {
                Core.CheckIn(Core.CHECKEDOUT_ENUM.CONTRACTS, _colContractsToBill[i]);
            }
        }

        /// <summary>
        /// Returns without sending when the Email setting is empty or no contract was selected;
        /// otherwise it builds one table row per result record, renders it with the embedded
        /// AutoInvoiceContracts.xslt and mails the HTML.
        /// </summary>
        private void EmailResults(string sTaskName)
        {
            string sEmail = _oTask.Settings["Email"].ParamValueString;
            if (sEmail == "" || _colContractsToBillPropertiesList.Count == 0)
                return;

            ContractsToBillProperties oContract = null;
            string sContact = "";


            DataSet ds = new DataSet();
            DataTable dtDataTable = new DataTable("Table");
            ds.Tables.Add(dtDataTable);
            // The column order must match the order of the values in Rows.Add below, since rows
            // are added by position.
            dtDataTable.Columns.Add("InvoiceNumber");
            dtDataTable.Columns.Add("ContractNumber");
            dtDataTable.Columns.Add("CustomerName");
            dtDataTable.Columns.Add("BillErrors");
            dtDataTable.Columns.Add("BillWarning");
            dtDataTable.Columns.Add("BillMessages");
            dtDataTable.Columns.Add("MeterWasEstimated");
            dtDataTable.Columns.Add("SendErrors");
            dtDataTable.Columns.Add("WasSent");
            dtDataTable.Columns.Add("ContactName");
            dtDataTable.Columns.Add("SendMethod");
            dtDataTable.Columns.Add("SendTo");
            dtDataTable.Columns.Add("bIsError");
            dtDataTable.Columns.Add("strContact");

            string Title = DG.Resources.Strings.MessageStringGet(ME_NAME, "TheEAgentTaskCompleted", _oTask.TaskName, DG.Utils.Obsolete.Format.Co_FormatDateTime(DG.DB.Utils.General.GetServerDate()));
            string Title2 = DG.Resources.Strings.FormatString(DG.Resources.Strings.MessageStringGet(ME_NAME, "PleaseReviewTheFollowingInfo"), DG.Resources.Ops.FormatMsgBoxLineBreak);

            // Empty unless this run inserted meter estimates, so the XSLT gets the note only then.
            string MeterEstimatesDone = _bMeterEstimatesDone ? DG.Resources.Strings.MessageStringGet(ME_NAME, "BulkMeterEstimationWasPerformed") : "";

            // Passed to the transform as the Style2 parameter alongside the shared task
            // stylesheet.
            string cssoverride = @"
.ERRA
{
  background-color: #FABBBB;
  padding: 3px;
}
.ERRB
{
  background-color: #FFFFBF;
  padding: 3px;
}
.ERRC
{
  background-color: #ABE9AC;
  padding: 3px;
}
";
            for (int i = 0; i < _colContractsToBillPropertiesList.Count; i++)
            {
                oContract = this._colContractsToBillPropertiesList[i];
                // Contracts never marked as sent get the localized "NotQueued" text instead of
                // contact details.
                if (oContract.WasSent == false)
                    sContact = DG.Resources.Strings.StringGet(ME_NAME, "NotQueued");
                else
                {
                    // For an email send with a contact, this yields the localized "Email: " label,
                    // then the contact name and " - ", then the address; without a contact name
                    // only the label and address remain, and other methods show only the "Print"
                    // text.
                    sContact = (oContract.ContactName != "" ? oContract.ContactName + " - " : "");
                    switch (oContract.SendMethod)
                    {
                        case (int)CoBL.SCDeliverMethod.Email:
                            sContact = DG.Resources.Strings.StringGet(ME_NAME, "Email", DG.Resources.Ops.AppendColonSpace) + sContact + oContract.SendTo;
                            break;
                        case (int)CoBL.SCDeliverMethod.Fax:
                            sContact = DG.Resources.Strings.StringGet(ME_NAME, "Fax", DG.Resources.Ops.AppendColonSpace) + sContact + oContract.SendTo;
                            break;
                        default:
                            sContact = DG.Resources.Strings.StringGet(ME_NAME, "Print", DG.Resources.Ops.Default);
                            break;
                    }
                }
                // Any bill error, warning, message, send error or estimated meter flags the row,
                // so a contract whose only message is "Moved to Ready queue." is flagged too.
                bool bIsError = oContract.BillErrors != "" || oContract.BillWarning != "" || oContract.BillMessages != "" || oContract.SendErrors != "" || oContract.MeterWasEstimated == true;
                dtDataTable.Rows.Add(new object[] { oContract.InvoiceNumber, oContract.ContractNumber, oContract.CustomerName,
                    oContract.BillErrors, oContract.BillWarning, oContract.BillMessages, oContract.MeterWasEstimated == true ? DG.Resources.Strings.MessageStringGet(ME_NAME, "MeterReadingsWereEstimated") : "",
                    oContract.SendErrors, oContract.WasSent, oContract.ContactName, oContract.SendMethod, oContract.SendTo, bIsError, sContact });
            }

            // The XSLTUtils instance is registered under urn:dg so the stylesheet can call its
            // methods, and the titles, styles and estimate note go in as parameters with empty
            // namespaces.
            XsltArgumentList argsTT = new XsltArgumentList();
            XSLUtils xslUtils = new XSLUtils();

            argsTT.AddExtensionObject("urn:dg", xslUtils);
            argsTT.AddParam("Style", "", TaskUtils.HTML.StyleCSS());
            argsTT.AddParam("Style2", "", cssoverride);
            argsTT.AddParam("Title", "", Title);
            argsTT.AddParam("Title2", "", Title2);
            argsTT.AddParam("MeterEstimatesDone", "", MeterEstimatesDone);

            string sHTML = xslUtils.TransformDsFromResource(ds, "AutoInvoiceContracts.xslt", argsTT);

            TaskUtils.SendEMail(sEmail, sTaskName, sHTML, true);
        }

        #endregion
    }
}
