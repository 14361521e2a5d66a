/*
 * Runs a scheduled task that turns selected service calls into invoices and delivers them.
 * OnExecute makes three passes over one list of work orders. First it reads candidate calls from a
 * stored procedure, locks each work order and flags its calls. Next it validates each locked work
 * order, decides whether to send, saves and bills it, then releases the lock. Last it sends each
 * billed invoice by email, fax or the document queue and mails an HTML summary of every work
 * order. LoadSendSettings fills the fields once per run for the send helpers, and VSIFax or
 * GoldFax setup must run before any fax.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Collections.Specialized;
using static System.Math;
using DG;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.Environment;
using DG.EA.BL;
using FaxUtils;
using System.IO;
using static eAgent.TaskEngine.HtmlUtils;
using DG.Resources;
using RPF;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// Per-run settings live in instance fields, so every OnExecute call reloads them from the task
    /// before they are used.
    /// </summary>
    public class clsAutoInvoiceServiceCalls : TaskBaseCustom, ICustomSchedule
    {
        #region Private Members

        /// <summary>
        /// Delay passed to every invoice email; PreSaveParams stores it as at least 1 when
        /// UseEmailDelay is on and as 0 otherwise.
        /// </summary>
        private int iEmailDelay;

        /// <summary>
        /// Destination of the summary mail; when it is empty SendNotification returns without
        /// sending anything.
        /// </summary>
        private string strNotificationEmail = string.Empty;
        private string strEmailFrom = string.Empty;
        /// <summary>
        /// Passed as the BCC of each invoice email, though LoadSendSettings reads it from the
        /// EmailCCAddress setting.
        /// </summary>
        private string strEmailBCCAddress = string.Empty;
        /// <summary>
        /// Cover page handed to MSFax and WinFax sends.
        /// </summary>
        private string strCoverPage = string.Empty;
        /// <summary>
        /// Chooses both the one-time setup in OnExecute and the branch in FaxReport, matched
        /// against exact strings such as "VSIFax" and "GoldFax".
        /// </summary>
        private string strFaxApplication = string.Empty;
        private string strWinFaxPrinter = string.Empty;

        /// <summary>
        /// Handed to the VSIFax object as its batch file during SetUpVSIFiles.
        /// </summary>
        private string strVSIBatFile = string.Empty;
        private string strVSIPath = string.Empty;

        /// <summary>
        /// SetUpGoldFaxFiles may replace these path and file values with the ones GoldFax setup
        /// produces, and later sends and the final move read the updated values.
        /// </summary>
        private string strGoldFaxPath = string.Empty;
        private string strGoldFaxFMPath = string.Empty;
        private string strGoldFaxFMFile = string.Empty;
        private string strGoldFaxFMExt = string.Empty;

        // Document Types
        private const int DOC_TYPE_WORKORDER = 3;

        // Document queue types
        private const int DOCQ_ESTIMATE = 1;
        /// <summary>
        /// Queue type stamped on every invoice, used both when queuing in SendReportToDocQ and when
        /// recording a print note in MarkAsSent.
        /// </summary>
        private const int DOCQ_INVOICE = 4;
        private const int DOCQ_TRANSFER_INVOICE = 5;
        private const int DOCQ_CREDIT_MEMO = 6;

        // Send to document queue
        private const int SEND_TO_DOCQ = 1;

        ////Methods
        private const int METHOD_EMAIL = 2;
        /// <summary>
        /// Send method codes; SendNotification labels 1 (SEND_TO_DOCQ), 2 and 3 as Queued, email
        /// and fax.
        /// </summary>
        private const int METHOD_FAX = 3;

        /// <summary>
        /// Created once per run by SetUpVSIFiles and reused by every VSIFax send in FaxReport.
        /// </summary>
        private VSIFax vsifax = null;

        // Request to Tech types
        private const int RT_NOT_REQUESTED = 0;
        /// <summary>
        /// Values ClearRTRequest writes to SCCalls.SendInvoiceToTech: 3 after a successful email or
        /// fax, 2 when sending failed or was skipped in tech-request mode.
        /// </summary>
        private const int RT_REQUEST_PENDING = 1;
        private const int RT_REQUEST_FAIL = 2;
        private const int RT_REQUEST_SUCCESS = 3;

        /// <summary>
        /// Resource name under which localized names and messages are looked up.
        /// </summary>
        private const string ME_NAME = "clsAutoInvoiceServiceCalls";

        #endregion

        #region Overloaded Members

        /// <summary>
        /// Bracketed defaults shown until the constructor's Localize call replaces them.
        /// </summary>
        private string _sTaskTypeName = "[Auto invoice service calls]";
        private string _sTaskCategoryName = "DecreasingCosts";

        public clsAutoInvoiceServiceCalls()
            : base()
        {
            this.Localize();
        }

        private void Localize()
        {
            // The type name is looked up under ME_NAME, while the category lookup uses its current
            // default text as the key.
            this._sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            this._sTaskCategoryName = Strings.StringGet(ME_NAME, this._sTaskCategoryName);
        }

        public override string TaskTypeName
        {
            get { return this._sTaskTypeName; }
        }

        public override string TaskCategoryName
        {
            get { return this._sTaskCategoryName; }
        }

        /// <summary>
        /// Overridden.  Performs the actual task execution.
        /// </summary>
        /// <param name="task"></param>
        public override void OnExecute(CoVWTask task)
        {
            // check for Crystal Reports instance
            TaskUtils.CrystalRequire();

            // Declared outside the try so the catch can check in every work order gathered before
            // a failure.
            clsAutoInvoiceProperties cAiProp = null;
            CoCollection<clsAutoInvoiceProperties> cWOs = null;

            try
            {
                Command cmd = null;
                Results rs = null;
                CoSCWorkOrder oWo = null;

                cAiProp = null;
                cWOs = null;

                int lWorkOrderID = Basic.IDNull;
                string sMsg = string.Empty;
                string sLocks = string.Empty;
                // Core.CheckOut fills this and sLocks with the holder and time of an existing lock
                // when checkout fails.
                DateTime dtLockedAt = DateTime.FromOADate(0);

                cWOs = new CoCollection<clsAutoInvoiceProperties>();
                cmd = new Command();

                // load send settings
                this.LoadSendSettings(task);

                // special handling for VSIFax processing - since most of the VSI setup is for each call
                // we can move this here so we do it once per Task(period)
                if (this.strFaxApplication == "VSIFax")
                {
                    // Prepared once per run so each fax send can reuse the same VSIFax object.
                    this.SetUpVSIFiles();
                }

                // special handling for GoldFax processing - since most of the GoldFax setup is for each call
                // we can move this here so we do it once per Task(period)
                if (this.strFaxApplication == "GoldFax")
                {
                    // Must run before the first FaxReport, because it may update the GoldFax path
                    // fields every send reads.
                    this.SetUpGoldFaxFiles();
                }

                // load all non-closed calls associated with the Work Order
                cmd.SetProcedure("agnt_SCAutoInvoiceCallList");
                // The same ProcessOnlyRT flag later makes every flagged call sendable and takes
                // the destination from the work order instead of the customer.
                cmd.AddBool("@vb_ProcessRTOnly", task.Settings["ProcessOnlyRT"].ParamValueBool);

                cmd.AddString("@vs_IncludeZeroDollar", task.Settings["IncludeZero"].ParamValueString);
                cmd.AddString("@vs_IncludeNonZeroDollar", task.Settings["IncludeNonZero"].ParamValueString);

                // Each filter setting is converted to a WHERE fragment and passed to the procedure
                // as text.
                cmd.AddString("@vs_BillCodeWhere", task.Settings["BillCodeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

                cmd.AddString("@vs_CallTypeWhere", task.Settings["CallTypeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

                cmd.AddString("@vs_CustomerWhere", task.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

                // create and store a list of objects containing the work order IDs
                // which were selected for processing
                try
                {
                    // Each row is one call; rows of one work order must arrive together, because a
                    // new properties object and a new checkout start whenever WorkOrderID differs
                    // from the previous row.
                    if (Connection.ExecuteNestedCommandWithRs(cmd, out rs))
                    {
                        while (rs.HasMoreRecords())
                        {
                            if (lWorkOrderID != rs.FieldValueInt("WorkOrderID"))
                            {

                                lWorkOrderID = rs.FieldValueInt("WorkOrderID");

                                // store the WorkOrderID and the WorkOrder number, and call type
                                cAiProp = new clsAutoInvoiceProperties();

                                // Lockout the WO for AutoInvoice processing
                                if (Core.CheckOut(DOC_TYPE_WORKORDER, lWorkOrderID, ref sLocks, ref dtLockedAt))
                                {
                                    // Only a locked work order is loaded; an unlocked one keeps a
                                    // null WorkOrder, so the validation pass skips it, yet it
                                    // still appears in the summary with its lock message.
                                    cAiProp.WorkOrder = CoConnection.Instance.SC.WorkOrders.Item(lWorkOrderID);
                                    // fill in the WO number
                                    cAiProp.WONumber = cAiProp.WorkOrder.WorkOrderNumber;
                                }
                                else
                                {
                                    cAiProp.BillErrors = "Work Order is currently in use.\r\n" +
                                        "\tUser: " + sLocks + "\r\n" +
                                        "\tSince: " + dtLockedAt.ToString();
                                    // No invoice is created for this entry and it must not be
                                    // sent.
                                    cAiProp.Send = false;
                                }

                                cAiProp.WorkOrderID = lWorkOrderID;
                                cWOs.Add(cAiProp);
                            }

                            // Flags this call so the send decision considers it; RecalcTotals
                            // inside SetCallValidateMe runs again for each row of the same work
                            // order.
                            if (!(cAiProp.WorkOrder is null))
                            {
                                this.SetCallValidateMe(cAiProp.WorkOrder, rs.FieldValueInt("CallID"));
                            }

                            // Builds a comma list of call IDs, e.g. rows for calls 101 and 102
                            // give "101,102", which ClearRTRequest later parses.
                            if (cAiProp.CallIDString == "")
                            {
                                cAiProp.CallIDString = rs.FieldValueInt("CallID").ToString();
                            }
                            else
                            {
                                cAiProp.CallIDString = cAiProp.CallIDString + "," + rs.FieldValueInt("CallID").ToString();
                            }

                            rs.MoveNext();
                        }
                    }
                }
                finally
                {
                    Connection.CloseResults(rs);
                }

                rs = null;

                cmd = null;

                // Holds the message of the most recent invoicing exception.
                string sCreateInvoiceHRESULT = String.Empty;

                for (int i = 0; i < cWOs.Count; i++)
                {
                    cAiProp = (clsAutoInvoiceProperties)cWOs[i];

                    if (!(cAiProp.WorkOrder is null))
                    {
                        oWo = cAiProp.WorkOrder;

                        // Validate both the work order and also the billing info.
                        // Do this here rather than in each call to reduce multiple validations
                        oWo.Validate(false, true, !task.Settings["StopOnWarning"].ParamValueBool, task.Settings["IgnoreCustomerContractWarning"].ParamValueBool);

                        // need to determine if the total call cost is zero; if it is AND IncludeZero is not set, don't mark this one to send
                        // this is buried in the WO object, so we have to go through it
                        cAiProp.Send = false;
                        // Send becomes true if any flagged call qualifies. In tech-request mode
                        // every flagged call does; otherwise the seven report amounts are summed,
                        // e.g. labor 100 plus tax 8 gives 108, checked against SendIncludeNonZero,
                        // while a sum of 0 is checked against SendIncludeZero.
                        for (int j = 0; j < oWo.Calls.Count; j++)
                        {
                            if (oWo.Calls[j].ValidateMe)
                            {
                                if (task.Settings["ProcessOnlyRT"].ParamValueBool)
                                {
                                    cAiProp.Send = true;
                                }
                                else if ((oWo.Calls[j].Report.TravelBase + oWo.Calls[j].Report.TravelAmount + oWo.Calls[j].Report.MiscAmount +
                                    oWo.Calls[j].Report.LaborAmount + oWo.Calls[j].Report.MaterialAmount + oWo.Calls[j].Report.TaxAmount +
                                    oWo.Calls[j].Report.MileageAmount) == 0)
                                {
                                    if (task.Settings["SendIncludeZero"].ParamValueBool)
                                    {
                                        cAiProp.Send = true;
                                    }
                                }
                                else
                                {
                                    if (task.Settings["SendIncludeNonZero"].ParamValueBool)
                                    {
                                        cAiProp.Send = true;
                                    }

                                    // When only zero-dollar calls are included, a nonzero call is
                                    // dropped from billing here, so WOHasAtLeastOneCallToBill may
                                    // later find nothing to bill.
                                    if (task.Settings["IncludeZero"].ParamValueBool && !task.Settings["IncludeNonZero"].ParamValueBool)
                                    {
                                        oWo.Calls[j].BillMe = false;
                                    }
                                }
                            }
                        }

                        //check for Errors & warnings at the Invoice level
                        for (int l = 0; l < oWo.ValidateMessage.Count; l++)
                        {
                            // A message Value of -1 marks an error; every other value is collected
                            // as a warning.
                            if (oWo.ValidateMessage[l].Value == -1)
                            {
                                cAiProp.BillErrors = cAiProp.BillErrors + "\r\n" + oWo.ValidateMessage[l].Message;
                            }
                            else
                            {
                                cAiProp.BillWarning = cAiProp.BillWarning + "\r\n" + oWo.ValidateMessage[l].Message;
                            }
                        }

                        // add errors and warnings to error/warning strings in properties object from all the calls
                        for (int j = 0; j < oWo.Calls.Count; j++)
                        {
                            for (int k = 0; k < oWo.Calls[j].ValidateMessage.Count; k++)
                            {
                                // Call-level messages go into the same two strings as the
                                // work-order messages, each preceded by a line break.
                                if (oWo.Calls[j].ValidateMessage[k].Value == -1)
                                {
                                    cAiProp.BillErrors = cAiProp.BillErrors + "\r\n" + oWo.Calls[j].ValidateMessage[k].Message;
                                }
                                else
                                {
                                    cAiProp.BillWarning = cAiProp.BillWarning + "\r\n" + oWo.Calls[j].ValidateMessage[k].Message;
                                }
                            }
                        }

                        sMsg = "";
                        // Records whether billing was reached, so the customer name can be looked
                        // up another way when it was not.
                        var invoiceWasAttempted = false;

                        // Check for Errors & Warnings at the call level
                        if (!oWo.ValidateMessage.ContainsError())
                        {
                            // Warnings block invoicing only when StopOnWarning is set; errors
                            // always block it.
                            if (!oWo.ValidateMessage.ContainsWarning() || !task.Settings["StopOnWarning"].ParamValueBool)
                            {
                                // only save WOs that have at least one call to bill (where BillMe == true)
                                // required to handle smart billing WOs correctly
                                if (this.WOHasAtLeastOneCallToBill(oWo)) //only save WOs that have at least on call to bill
                                {
                                    invoiceWasAttempted = true;
                                    // Runs while WorkOrder is still attached, since it reads the
                                    // bill-to customer and writes the consolidation fields onto
                                    // the work order before it is saved.
                                    this.SetConsolidatedBilling(cAiProp); //also sets ConsolidateBill

                                    try
                                    {
                                        // CalcCallTaxes
                                        bool bSaveThisWorkOrder = true;
                                        // Taxes are recalculated first; SaveAndBill then returns
                                        // the report bill group ID that the third pass requires
                                        // before sending.
                                        oWo.CalcTaxes(bSaveThisWorkOrder, true);
                                        cAiProp.ReportBillGroupID = oWo.SaveAndBill(null, System.DateTime.Now, ref bSaveThisWorkOrder);

                                        cAiProp.SetInvoiceInfo();
                                        // A non-empty SendErrors keeps the third pass from
                                        // sending, so a consolidated invoice is billed now but
                                        // only reported.
                                        if (oWo.ConsolidateBill && cAiProp.Send)
                                        {
                                            cAiProp.SendErrors = "This invoice is set for consolidated billing.  The invoice will not be sent at this time.";
                                        }
                                    }
                                    catch (Exception invoiceException)
                                    {
                                        // The failure is recorded in BillErrors and the loop
                                        // carries on with the next work order.
                                        sCreateInvoiceHRESULT = invoiceException.Message;
                                        cAiProp.BillErrors += @$"

Work order {oWo.WorkOrderNumber} could not be invoiced.
Error: {sCreateInvoiceHRESULT}";
                                    }
                                }
                            }
                        }

                        if (!invoiceWasAttempted)
                        {
                            // With no invoice attempt the customer name comes from the work
                            // order's customer ID, so the summary still shows it.
                            cAiProp.SetCustomerName(oWo.CustomerID);
                        }
                        

                        // make sure the contact has a phone & method
                        if (task.Settings["ProcessOnlyRT"].ParamValueBool)
                        {
                            // A missing address or a method below 1 is recorded in SendErrors,
                            // which stops the send in the third pass.
                            if (oWo.InvoiceTo.Length == 0)
                                cAiProp.SendErrors = "Email address or fax number is missing.";
                            else if (oWo.InvoiceMethod < 1)
                                cAiProp.SendErrors = "Send method was not specified";
                            else
                            {
                                cAiProp.SendTo = oWo.InvoiceTo;
                                cAiProp.SendMethod = oWo.InvoiceMethod;
                            }
                        }

                        // un-do work order save lock
                        Core.CheckIn(DOC_TYPE_WORKORDER, cAiProp.WorkOrderID, false);
                        // References are dropped after check-in; the later passes rely only on
                        // values copied into the properties object.
                        oWo = null;
                        cAiProp.WorkOrder = null;
                    }
                }

                // One report service instance is shared by every PDF created in the send loop.
                CoReportRPF oRptRPF = new CoReportRPF();
                // before the loop, we need to instantiate the rpf service component
                oRptRPF.InitService();

                for (int i = 0; i < cWOs.Count; i++)
                {
                    cAiProp = cWOs[i];

                    // Sends only when billing produced a report bill group, Send is set and no
                    // send error was recorded.
                    if ((cAiProp.ReportBillGroupID != Basic.IDNull) && cAiProp.Send && cAiProp.SendErrors == "")
                    {
                        sMsg = this.SendReport(task, cAiProp, oRptRPF);
                        if (sMsg != "")
                        {
                            // Send failures are appended to SendErrors so they appear in the
                            // summary mail.
                            cAiProp.SendErrors += "\r\nInvoice could not be sent.  " + sMsg;
                        }
                    }
                    else if (task.Settings["ProcessOnlyRT"].ParamValueBool)
                    {
                        // In tech-request mode, calls of an invoice that was not sent are marked
                        // as failed requests.
                        this.ClearRTRequest(cAiProp, RT_REQUEST_FAIL);
                    }
                }

                oRptRPF = null;

                if (this.strFaxApplication == "GoldFax")
                {
                    // Runs after all sends so the GoldFax file built during the loop is moved
                    // once.
                    this.MoveGoldFaxFileToFM();
                }

                // Email notification
                this.SendNotification(task, cWOs);

                cAiProp = null;
                cWOs.Clear();
            }
            catch (Exception e)
            {
                // On any failure CheckIn is called for every collected entry and each work order
                // reference is released before the exception is rethrown through the reissue
                // helper.
                cAiProp = null;

                if (!(cWOs is null))
                {
                    for (int i = 0; i < cWOs.Count; i++)
                    {
                        cWOs[i].WorkOrder = null;
                        Core.CheckIn(DOC_TYPE_WORKORDER, cWOs[i].WorkOrderID, false);
                    }

                    cWOs.Clear();
                }

                throw DG.Exceptions.Utils.ReissuedException(e);
            }
        }

        /// <summary>
        /// Checks to see if the work order has at least one call
        /// to be billed where call's BillMe = true
        /// </summary>
        /// <param name="oWo">SCWorkOrder object</param>
        /// <returns>True/False</returns>
        private bool WOHasAtLeastOneCallToBill(CoSCWorkOrder oWo)
        {
            // Scans every call without stopping early; a work order with no calls returns false.
            bool bHasAtleastOneCalltobill = false;

            for (int i = 0; i < oWo.Calls.Count; i++)
            {
                if (oWo.Calls[i].BillMe)
                    bHasAtleastOneCalltobill = true;
            }

            return bHasAtleastOneCalltobill;
        }

        /// <summary>
        /// Copies the bill-to customer's consolidated billing settings onto the work order and
        /// decides ConsolidateBill, but only when the customer has consolidation enabled.
        /// </summary>
        private void SetConsolidatedBilling(clsAutoInvoiceProperties oAutoInvoiceProps)
        {
            CoSCWorkOrder cWO = null;
            Results rs = null;

            var sql = new SQLString();
            sql.Append("SELECT ConsolidatedBillingEnabled, ConsolidatedBillingMinBillingAmount, " +
                "ConsolidatedBillingFlag, ConsolidatedBillingDefaultMin, ConsolidatedBillingCycleID, " +
                "ConsolidatedBillingNextBillingDate FROM ARCustomers WHERE CustomerID = [@CustomerID] ");
            sql.addInt("@CustomerID", oAutoInvoiceProps.WorkOrder.BillToID);

            try
            {
                // No row for the customer leaves the work order unchanged.
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    if (rs.FieldValueBool("ConsolidatedBillingEnabled"))
                    {
                        cWO = oAutoInvoiceProps.WorkOrder;

                        cWO.ConsolidatedBillingEnabled = true;
                        // Bit 8 of the flag means consolidation by default, e.g. a flag of 9 gives
                        // 9 & 8 = 8 so true, and a flag of 4 gives 0 so false.
                        cWO.ConsolidateBillingDefault = ((rs.FieldValueInt("ConsolidatedBillingFlag") & 8) == 8);
                        cWO.ConsolidatedBillingNextBillingDate = rs.NZFieldValueDateTime("ConsolidatedBillingNextBillingDate");

                        // The minimum is read as an integer and converted to currency.
                        cWO.ConsolidatedBillingDefaultMin = (currency)rs.FieldValueInt("ConsolidatedBillingDefaultMin");

                        // If you can consolidate and don't care about a minimum, set ConsolidateBill
                        if ((cWO.ConsolidateBillingDefault == true) && (cWO.ConsolidatedBillingDefaultMin == 0))
                        {
                            cWO.ConsolidateBill = true;

                        }
                        else if ((cWO.ConsolidateBillingDefault == true) && ((double)cWO.ConsolidatedBillingDefaultMin > 0))
                        {
                            // With a positive minimum the invoice is held only when the amount is
                            // below it, e.g. 40 against a minimum of 50 consolidates and 60 does
                            // not; when consolidation by default is off ConsolidateBill is not
                            // assigned here.
                            cWO.ConsolidateBill = (double)oAutoInvoiceProps.WOAmount < (double)cWO.ConsolidatedBillingDefaultMin;
                        }

                        cWO = null;
                    }
                }
            }
            finally
            {
                Connection.CloseResults(rs);
            }
        }

        /// <summary>
        /// Recalculates totals before flagging so the amounts OnExecute sums are current; every
        /// call whose ID matches is flagged, and an unknown ID flags none.
        /// </summary>
        private void SetCallValidateMe(CoSCWorkOrder oWo, int lCallID)
        {
            // recalc the call's service & labor totals
            oWo.RecalcTotals(false, false);

            // find the call indicated and set it's validateme flag
            for (int i = 0; i < oWo.Calls.Count; i++)
            {
                if (oWo.Calls[i].ID == lCallID)
                {
                    oWo.Calls[i].ValidateMe = true;
                }
            }
        }

        /// <summary>
        /// Email and fax results update the calls' tech-request status, success when the helper
        /// returned an empty message; any other SendMethod goes to the document queue, which leaves
        /// that status untouched.
        /// </summary>
        private string SendReport(CoVWTask task, clsAutoInvoiceProperties oAutoInvoiceProps, CoReportRPF rptRPF)
        {
            var sMsg = "";

            switch (oAutoInvoiceProps.SendMethod)
            {
                case METHOD_EMAIL:
                    sMsg = this.EmailReport(rptRPF, oAutoInvoiceProps, task.Settings["DetailedServiceInvoice"].ParamValueBool);
                    this.ClearRTRequest(oAutoInvoiceProps, sMsg == "" ? RT_REQUEST_SUCCESS : RT_REQUEST_FAIL);
                    break;

                case METHOD_FAX:
                    sMsg = this.FaxReport(rptRPF, oAutoInvoiceProps, task.Settings["DetailedServiceInvoice"].ParamValueBool);
                    this.ClearRTRequest(oAutoInvoiceProps, sMsg == "" ? RT_REQUEST_SUCCESS : RT_REQUEST_FAIL);
                    break;

                default:
                    sMsg = this.SendReportToDocQ(oAutoInvoiceProps);
                    break;
            }
            return sMsg;
        }

        /// <summary>
        /// Looks up the invoice behind the report bill group with the customer's invoice method and
        /// the AR contact's fax and email, then queues the invoice. Every exception becomes the
        /// returned message, and an empty string means success.
        /// </summary>
        private string SendReportToDocQ(clsAutoInvoiceProperties oAutoInvoiceProps)
        {
            string sMsg = "";
            try
            {
                Results rs = null;
                SQLString sql = new SQLString();
                sql.Append("SELECT i.InvoiceID, i.InvoiceNumber, i.BranchID, c.InvoiceMethod, cm.ContactID, " +
                            "cm.Fax, cm.Email, cm.PrefFullName, c.CustomerID, c.CustomerName " +
                            "FROM SCReportBillGroups r INNER JOIN ARInvoices i ON i.InvoiceID = r.PostID " +
                            "INNER JOIN ARCustomers c ON i.BillToID = c.CustomerID " +
                            "LEFT JOIN CMContacts cm ON c.ARContactID = cm.ContactID " +
                            "WHERE ReportBillGroupID = [@ReportBillGroupID] ");
                sql.addInt("@ReportBillGroupID", oAutoInvoiceProps.ReportBillGroupID);
                try
                {
                    // get the invoice ID for this report bill group
                    if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    {
                        // determine if email or fax address is valid. If it is not, try using document queuer
                        if (((rs.FieldValueForceInt("InvoiceMethod") == METHOD_EMAIL) && (rs.NZFieldValueString("Email") == "")) ||
                            ((rs.FieldValueForceInt("InvoiceMethod") == METHOD_FAX) && (rs.NZFieldValueString("Fax") == "")))
                        {
                            // set the SendMethod flag to none; this will post to the DocQ rather than doing a send 
                            oAutoInvoiceProps.SendMethod = SEND_TO_DOCQ;
                        }
                        else
                        {
                            // Otherwise the customer's own method is used and the matching email
                            // or fax becomes the address; a method other than 2 or 3 gets an empty
                            // address.
                            oAutoInvoiceProps.SendMethod = rs.FieldValueForceInt("InvoiceMethod");
                            switch (oAutoInvoiceProps.SendMethod)
                            {
                                case METHOD_EMAIL:
                                    oAutoInvoiceProps.SendTo = rs.NZFieldValueString("Email");
                                    break;
                                case METHOD_FAX:
                                    oAutoInvoiceProps.SendTo = rs.NZFieldValueString("Fax");
                                    break;
                                default:
                                    oAutoInvoiceProps.SendTo = "";
                                    break;
                            }
                        }

                        // fill in the rest of the properties
                        oAutoInvoiceProps.ContactName = rs.NZFieldValueString("PrefFullName");
                        // These values feed the summary mail built by SendNotification.
                        oAutoInvoiceProps.CustomerName = rs.FieldValueString("CustomerName");
                        oAutoInvoiceProps.InvoiceNumber = rs.FieldValueString("InvoiceNumber");

                        // Send the report to the DocQ
                        new DG.EA.BL.CoSHDocumentQueuer()
                        {
                            // NZ readers are used for columns that can be null, such as the
                            // contact coming from the left join.
                            TypeID = DOCQ_INVOICE,
                            DocumentID = rs.FieldValueInt("InvoiceID"),
                            Reference = rs.FieldValueString("InvoiceNumber"),
                            ContactID = rs.NZFieldValueInt("ContactID"),
                            DocSendMethodID = (byte)oAutoInvoiceProps.SendMethod,
                            Address = oAutoInvoiceProps.SendTo,
                            CustomerID = rs.NZFieldValueInt("CustomerID"),
                            BranchID = rs.NZFieldValueInt("BranchID")
                        }.QueueDocument(false);
                    }
                    else
                    {
                        // A missing bill group row is reported as a message rather than thrown.
                        sMsg = "Could not find record of this invoice.";
                    }
                }
                finally
                {
                    Connection.CloseResults(rs);
                }

                rs = null;
                sql = null;
            }
            catch (Exception e)
            {
                sMsg = e.Message;
            }
            return sMsg;
        }

        /// <summary>
        /// Renders the invoice PDF, emails it with the subject "Service Invoice" plus the invoice
        /// number, and records a print note; any exception is returned as "Error: " plus its
        /// message, and then no print note is written.
        /// </summary>
        private string EmailReport(CoReportRPF rptRPF, clsAutoInvoiceProperties oAutoInvoiceProps, bool bPrintDetails)
        {
            string sMsg = "";

            try
            {
                string sInvoicePath = string.Empty;

                sInvoicePath = this.MakePDF(rptRPF, oAutoInvoiceProps.InvoiceID, bPrintDetails);

                string emailSubject = string.Empty;
                emailSubject = $"Service Invoice {oAutoInvoiceProps.InvoiceNumber}";

                // The PDF path is the attachment, the configured BCC address and iEmailDelay are
                // passed through, and the sender is the configured from address.
                TaskUtils.SendEMail(oAutoInvoiceProps.SendTo, emailSubject, $"{emailSubject} is attached.",
                    false, "",
                    this.strEmailBCCAddress,
                    iEmailDelay, sInvoicePath, this.strEmailFrom);

                this.MarkAsSent(DOCQ_INVOICE, oAutoInvoiceProps.InvoiceID,
                    METHOD_EMAIL, oAutoInvoiceProps.SendTo);
            }
            catch (Exception e)
            {
                sMsg = "Error: " + e.Message;
            }

            return sMsg;
        }

        /// <summary>
        /// Renders the PDF, sends it through the fax program named in strFaxApplication and records
        /// a print note with the fax number; any exception is returned as "Error: " plus its
        /// message.
        /// </summary>
        private string FaxReport(CoReportRPF rptRPF, clsAutoInvoiceProperties oAutoInvoiceProps, bool bPrintDetails)
        {
            string sMsg = "";

            string sInvoicePath = string.Empty;

            try
            {
                sInvoicePath = this.MakePDF(rptRPF, oAutoInvoiceProps.InvoiceID, bPrintDetails);

                // A path containing .tmp is copied to the name with .pdf and the original deleted,
                // e.g. report.tmp becomes report.pdf; a path without .tmp is used unchanged.
                string sFaxablePath = sInvoicePath.Replace(".tmp", ".pdf");
                if (sInvoicePath != sFaxablePath)
                {
                    System.IO.File.Copy(sInvoicePath, sFaxablePath);
                    System.IO.File.Delete(sInvoicePath);
                }

                switch (this.strFaxApplication)
                {
                    case "MSFax":
                        MSFax mf = new MSFax();
                        mf.CoverPage = this.strCoverPage;

                        string subject = $"Service Invoice {oAutoInvoiceProps.InvoiceNumber}";
                        sMsg = mf.SendMSFax(sFaxablePath, subject, oAutoInvoiceProps.SendTo, "");
                        break;

                    case "WinFax":
                        WinFax wf = new WinFax();
                        wf.Subject = $"Service Invoice {oAutoInvoiceProps.InvoiceNumber}";
                        wf.Message = $"Service Invoice {oAutoInvoiceProps.InvoiceNumber}";
                        wf.CoverPage = this.strCoverPage;

                        wf.SendWinFax(sFaxablePath, oAutoInvoiceProps.SendTo);
                        break;

                    case "VSIFax":
                        // Reuses the object prepared once in SetUpVSIFiles.
                        sMsg = this.vsifax.SendVSIFax(sFaxablePath, oAutoInvoiceProps.SendTo);
                        break;

                    case "GoldFax":
                        GoldFax gff = new GoldFax();

                        // Receives the path values that SetUpGoldFaxFiles may have updated at the
                        // start of the run.
                        gff.GoldFaxFMExt = this.strGoldFaxFMExt;
                        gff.GoldFaxFMFile = this.strGoldFaxFMFile;
                        gff.GoldFaxFMPath = this.strGoldFaxFMPath;
                        gff.GoldFaxPath = this.strGoldFaxPath;

                        sMsg = gff.SendGoldFax(sInvoicePath, oAutoInvoiceProps.SendTo);
                        break;
                }

                this.MarkAsSent(DOCQ_INVOICE, oAutoInvoiceProps.InvoiceID,
                    METHOD_FAX, oAutoInvoiceProps.SendTo);
            }
            catch (Exception e)
            {
                sMsg = "Error: " + e.Message;
            }

            return sMsg;
        }

        /// <summary>
        /// Sets SendInvoiceToTech on every call listed in CallIDString. Entries that do not parse
        /// as integers are dropped, e.g. "12,x,15" yields CallID IN (12,15), so only numbers reach
        /// the SQL text.
        /// </summary>
        private void ClearRTRequest(clsAutoInvoiceProperties oAutoInvoiceProps, int iRequestStatus)
        {
            var callIDs = (oAutoInvoiceProps.CallIDString ?? "").Split(',')
                .Select(s => { int id; return int.TryParse(s, out id) ? id.ToString() : null; })
                .Where(s => s != null);

            SQLStatement sqlCalls = new SQLStatement();
            sqlCalls.Reset("SCCalls");
            sqlCalls.addInt("SendInvoiceToTech", iRequestStatus);
            sqlCalls.Where.Append("CallID IN (" + string.Join(",", callIDs) + ")");

            Connection.ExecuteStatement(sqlCalls, SQLStatement.StatementType.Update);
        }

        /// <summary>
        /// Mails one HTML table row per work order, with invoice, work order, customer, destination
        /// and any errors; nothing is sent without a notification address or when the list is
        /// empty.
        /// </summary>
        private void SendNotification(CoVWTask task, CoCollection<clsAutoInvoiceProperties> cWOs)
        {
            if (this.strNotificationEmail == "" || cWOs.Count == 0)
            {
                return;
            }

            clsAutoInvoiceProperties props = null;
            StringBuilder sb = new StringBuilder();
            string sErrors = string.Empty;
            string sBody = string.Empty;

            sBody = @"<html>
<style>
BODY {background-color: #FFFFFF; font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 10pt} 
TD {font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 8pt} 
.BlackBold {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 8pt; font-weight: Bold} 
</style> 
<body> 
<Font Size = 3><b> 
E-agent has run the task """ + task.TaskName + @"""<br/><br/> 
</b></Font> 
The following work orders have been processed:<br/> 
<TABLE BORDER=1 RULES=ROWS CELLPADDING=5 CELLSPACING=0> 
    <TR BGCOLOR=#a0c0dd> 
        <TD CLASS=""BlackBold"">Invoice</TD> 
        <TD CLASS=""BlackBold"">Work Order</TD> 
        <TD CLASS=""BlackBold"">Customer</TD> 
        <TD CLASS=""BlackBold"">Sent to</TD> 
        <TD CLASS=""BlackBold"" WIDTH=300>Errors/Warnings</TD> 
    </TR> 
";

            for (int i = 0; i < cWOs.Count; i++)
            {
                props = cWOs[i];

                // SetWONumber is called for entries that have no number, such as those whose lock
                // failed during loading.
                if (props.WONumber == "")
                {
                    props.SetWONumber();
                }

                // The destination cell starts with the contact name and a dash when a contact name
                // is present.
                sb = new StringBuilder((props.ContactName != "") ? props.ContactName + " - " : "");

                switch (props.SendMethod)
                {
                    case 1:
                        sb.Append("Queued");
                        break;
                    case 2:
                        sb.Append("email: " + props.SendTo);
                        break;
                    case 3:
                        sb.Append("fax: " + props.SendTo);
                        break;
                }

                // An empty cell gets a non-breaking space; otherwise a nested table shows bill
                // errors, warnings and send errors in separately colored rows, with line breaks
                // turned into <br/>.
                if (props.BillErrors == "" && props.BillWarning == "" && props.SendErrors == "")
                {
                    sErrors = "&nbsp;";
                }
                else
                {
                    sErrors = "\r\n            <TABLE BORDER=1 BORDERCOLOR=#000000 CELLPADDING=3>\r\n";
                    if (props.BillErrors != "")
                    {
                        sErrors = sErrors + "                <TR BGCOLOR=#FABBBB><TD WIDTH=300>" + props.BillErrors.Replace("\r\n", "<br/>") + "</TD></TR>\r\n";
                    }

                    if (props.BillWarning != "")
                    {
                        sErrors = sErrors + "                <TR BGCOLOR=#FFFFBF><TD WIDTH=300>" + props.BillWarning.Replace("\r\n", "<br/>") + "</TD></TR>\r\n";
                    }

                    if (props.SendErrors != "")
                    {
                        sErrors = sErrors + "                <TR BGCOLOR=#ABE9AC><TD WIDTH=300>" + props.SendErrors.Replace("\r\n", "<br/>") + "</TD></TR>\r\n";
                    }

                    sErrors = sErrors + "            </TABLE>\r\n";
                }

                // Row shading alternates between two greys by the parity of the list index.
                sBody = sBody +
                    "    <tr bgcolor=#" + ((i % 2 == 0) ? "dfdfdf" : "e9e9e9") + ">\r\n" +
                    "        <td>" + props.InvoiceNumber + "</td>\r\n" +
                    "        <td>" + props.WONumber + "</td>\r\n" +
                    "        <td>" + props.CustomerName + "</td>\r\n" +
                    "        <td>" + sb.ToString() + "</td>\r\n" +
                    "        <td Width=300>" + sErrors + "        </td>\r\n" + @"    </tr>
";

            }

            sBody += "</TABLE></body></HMTL>";

            // Sent as HTML with the task name as subject, no delay and no attachment.
            TaskUtils.SendEMail(this.strNotificationEmail, task.TaskName, sBody, true, "", "", 0, "", this.strEmailFrom);
        }

        private string MakePDF(CoReportRPF rptRPF, int lID, bool bPrintDetails)
        {
            string sPath = "";
            // use the old FX routines to create the .RPT and .PDF files
            rptRPF.SC.ServiceInvoice(null, lID, "", CoRPReportDirect.ReportDestination.DestinationDisk, ref sPath, false, false, bPrintDetails);

            return sPath;
        }

        /// <summary>
        /// Writes a print note through SHCreatePrintNote for the four invoice-like document types
        /// when the ID is positive; every other type or ID does nothing.
        /// </summary>
        private void MarkAsSent(int iDocType, int lInvoiceID, int iMethod, string sMethodValue)
        {
            Command cmd = null;

            try
            {
                switch (iDocType)
                {
                    case DOCQ_ESTIMATE:
                    case DOCQ_INVOICE:
                    case DOCQ_TRANSFER_INVOICE:
                    case DOCQ_CREDIT_MEMO:

                        if (lInvoiceID > 0)
                        {
                            cmd = new Command();
                            cmd.SetProcedure("SHCreatePrintNote", 4);
                            cmd.AddID("@InvoiceID", lInvoiceID);
                            cmd.AddString("@UserID", Common.AppUserName, 8);
                            cmd.AddInt("@Method", iMethod);
                            // The address is cut to 50 characters, e.g. a 60-character address
                            // keeps its first 50; shorter values pass unchanged.
                            cmd.AddString("@MethodValue", sMethodValue.Substring(0, Min(sMethodValue.Length, 50)), 50);

                            Connection.ExecuteCommand(cmd);
                        }

                        break;
                }
            }
            finally
            {
                if (!(cmd is null))
                {
                    cmd = null;
                }
            }
        }

        /// <summary>
        /// Loads all the send setttings from the task (and the configuration) into the local class
        /// </summary>
        /// <param name="task"></param>
        private void LoadSendSettings(CoVWTask task)
        {
            // load send settings
            this.strNotificationEmail = task.Settings["Email"].ParamValueString;
            this.strEmailFrom = task.Settings["EmailFromAddress"].ParamValueString;
            this.strEmailBCCAddress = task.Settings["EmailCCAddress"].ParamValueString;

            // Fax options are named values inside the single FaxSettings setting.
            this.strCoverPage = task.Settings["FaxSettings"].ParamValueMultipleString("CoverPage");
            this.strFaxApplication = task.Settings["FaxSettings"].ParamValueMultipleString("FaxApplication");
            this.strWinFaxPrinter = task.Settings["FaxSettings"].ParamValueMultipleString("WinFax Printer");

            this.strVSIPath = task.Settings["FaxSettings"].ParamValueMultipleString("VSIPath");

            this.strGoldFaxPath = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxOutputPath");
            this.strGoldFaxFMPath = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxFMPath");
            this.strGoldFaxFMExt = task.Settings["FaxSettings"].ParamValueMultipleString("GolfFaxExtension");

            this.iEmailDelay = task.Settings["EmailDelay"].ParamValueInt;
        }

        private void SetUpVSIFiles()
        {
            vsifax = new VSIFax();
            vsifax.VSIPath = this.strVSIPath;
            vsifax.VSIBatFile = this.strVSIBatFile;
            vsifax.SetUpVSIFiles();
        }

        private void MoveGoldFaxFileToFM()
        {
            // A fresh GoldFax object is configured from the fields, so the move depends only on
            // values kept in this class.
            GoldFax gf = new GoldFax();

            gf.GoldFaxFMExt = this.strGoldFaxFMExt;
            gf.GoldFaxFMFile = this.strGoldFaxFMFile;
            gf.GoldFaxFMPath = this.strGoldFaxFMPath;

            gf.MoveGoldFaxFileToFM();
        }

        private void SetUpGoldFaxFiles()
        {
            GoldFax gf = new GoldFax();

            gf.GoldFaxFMExt = this.strGoldFaxFMExt;
            gf.GoldFaxFMFile = this.strGoldFaxFMFile;
            gf.GoldFaxFMPath = this.strGoldFaxFMPath;
            gf.GoldFaxPath = this.strGoldFaxPath;

            gf.SetUpGoldFaxFiles();

            // Copies back the values the setup may have changed so later sends and the final move
            // use them.
            this.strGoldFaxFMFile = gf.GoldFaxFMFile;
            this.strGoldFaxFMPath = gf.GoldFaxFMPath;
            this.strGoldFaxPath = gf.GoldFaxPath;
            gf = null;
        }

        #endregion

        #region ICustomSchedule implementation

        /// <summary>
        /// Adds page script that disables the schedule tab and shows a localized warning when the
        /// ProcessOnlyRT checkbox is ticked; shortly after page init the tab state is also set from
        /// the checkbox's current value.
        /// </summary>
        public override int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HTMLFragment fragHTML, StringBuilder sbScript)
        {
            var paramKey = helper.GetParamKey(task.Settings["ProcessOnlyRT"]);

            sbScript.Append(@"
DG.page.registerPostInitFunction('PostInitScheduleTab-AutoInvoiceServiceCalls', function(){
    var $chk = $('#[@chkProcessOnlyRTID]');
    $chk.on('click', function(){
        _disableScheduleTab(this.checked);
        if( this.checked )
        {
            DG.page.message('[@RTTaskScheduleWarning]');
        }
    });
    setTimeout(function(){_disableScheduleTab($chk.prop('checked'))}, 200);
});
");
            // Placeholders are replaced across the whole builder, and the warning text passes
            // through FilterJavascriptValue before it lands inside the quoted script string.
            sbScript.Replace("[@chkProcessOnlyRTID]", paramKey);
            sbScript.Replace("[@RTTaskScheduleWarning]", HtmlUtils.FilterJavascriptValue(Strings.MessageStringGet(ME_NAME, "RTTaskScheduleWarning")));

            return 0;
        }

        /// <summary>
        /// No custom values are captured from the form.
        /// </summary>
        public override void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, NameValueCollection Form)
        {
            ;
        }

        public override bool PreSaveParams(CoVWTask task)
        {
            // EmailDelay is normalized on save: at least 1 when UseEmailDelay is set, e.g. 0
            // becomes 1 and 5 stays 5, and 0 when it is not.
            if (task.Settings["UseEmailDelay"].ParamValueBool)
            {
                // make sure delay is set to at least 1 second
                task.Settings.AddOrUpdateInt("EmailDelay", Max(1, task.Settings["EmailDelay"].ParamValueInt));
            }
            else
            {
                task.Settings.AddOrUpdateInt("EmailDelay", 0);
            }
            return true;
        }

        /// <summary>
        /// True makes OverrideSchedule replace the task's interval.
        /// </summary>
        public bool WillOverrideSchedule(CoVWTask task)
        {
            // this function will allow RTs to be run on demand more quickly
            return task.Settings["ProcessOnlyRT"].ParamValueBool;
        }

        public void OverrideSchedule(CoVWTask task)
        {
            if (WillOverrideSchedule(task))
            {
                // Every interval part is reset so the task repeats once a minute.
                task.Months = 0;
                task.Weeks = 0;
                task.Days = 0;
                task.Hours = 0;
                task.Minutes = 1;
                task.Seconds = 0;
                task.LastDayOfMonth = 0;
            }
        }

        #endregion
    }
}
