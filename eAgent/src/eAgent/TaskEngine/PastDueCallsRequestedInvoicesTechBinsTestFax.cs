/*
 * Four scheduled tasks run by the task engine. The first emails an HTML table of service calls
 * that are past their requested date by a configured number of minutes. The second renders each
 * document listed by a stored procedure to disk, emails it to the customer, records a print note,
 * and then emails a summary. The third creates inventory requests that refill technician warehouse
 * bins. The fourth sends queued test faxes through the configured fax application and reports the
 * outcome. Each constructor calls Localize, OnExecute reads task.Settings, and the settings hooks
 * convert form fields to and from the values OnExecute reads.
 */
using System;
using System.Text;
using DG.DB.Utils;
using DG.Resources;
using DG.Utils;
using DG.Utils.Logging;
using DG.EA.BL;
using DB = DG.DB;

namespace eAgent.TaskEngine {
    /// <summary>
    /// Task to email past due calls.
    /// </summary>
    public class PastDueServiceCallAlert : TaskBase {

        #region member variables
        /// <summary>
        /// Key passed to both Strings.StringGet lookups in Localize, so changing it changes which
        /// localized strings the task shows.
        /// </summary>
        const string ME_NAME = "PastDueServiceCallAlert";

        // overrides
        private string _sTaskTypeName = "[Past due service call alert]";
        /// <summary>
        /// This initial category is not the final value: Localize passes it to Strings.StringGet
        /// and stores whatever comes back.
        /// </summary>
        private string _sTaskCategoryName = "DecreasingCosts";
        #endregion
        #region constructors
        /// <summary>
        /// Localize runs here, so TaskTypeName and TaskCategoryName return the looked-up strings
        /// from first use.
        /// </summary>
        public PastDueServiceCallAlert() {
            Localize();
        }
        #endregion

        #region privates and overrides
        /// <summary>
        /// The type-name lookup passes ME_NAME as both arguments, so the bracketed initializer of
        /// _sTaskTypeName is replaced without being read. The category lookup passes the current
        /// category value.
        /// </summary>
        private void Localize() {
            _sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #region public properties
        /// <summary>
        /// Besides naming the task, this value becomes the heading of the emailed HTML page built
        /// in OnExecute.
        /// </summary>
        public override string TaskTypeName {
            get { return _sTaskTypeName; }
        }
        public override string TaskCategoryName {
            get { return _sTaskCategoryName; }
        }
        #endregion
        #region public functions

        //-----------------------------------------------------------------------------////
        public override void OnExecute(CoVWTask task) {
            // Builds one SELECT from four fragments using a minute threshold taken from the
            // settings. Each returned call becomes one table row, and an email is sent only when
            // at least one row came back.
            string sSQLSelect = string.Empty;
            string sSQLFromwJoins = string.Empty;
            string sSQLWhereClause = string.Empty;
            string sSQLOrderBy = string.Empty;

            string sResult = string.Empty;

            int iTimeOffset;

            // Filled through the out parameter of GetResults and closed once every row has been
            // turned into HTML.
            DB.Results rsResults = null;
            int iRow = 0;
            string strTable = string.Empty;

            //-- Verify user has created contact(s) --------------------------------////
            if (task.Settings.Count == 0) {
                // An empty settings collection ends the run here, logged with the task name,
                // before any setting is indexed.
                System.Diagnostics.Trace.WriteLine("The task '{0}' was requested to execute, but had no settings... no further execution occurred.", task.TaskName);
                return;
            }

            // An empty Email value makes the whole run a no-op: no query runs and nothing is sent.
            string Email = task.Settings["Email"].ParamValueString;
            if (Email.Length > 0) {
                // Two storage forms are accepted. One is the single TimeOffsetMinutes value
                // written by PreSaveParams. Without it, the separate fields are combined; for
                // example, 2 hours and 15 minutes give 15 + 2*60 = 135.
                if (task.Settings.ParamExists("TimeOffsetMinutes")) {
                    iTimeOffset = task.Settings["TimeOffsetMinutes"].ParamValueInt;
                }
                else {
                    iTimeOffset = task.Settings["TimeOffsetMins"].ParamValueInt
                                + (task.Settings["TimeOffsetHours"].ParamValueInt * 60);
                }

                // These column aliases are the names read back by FieldValueString below, so
                // renaming one needs the matching change there. MakeModel is '' when no make is
                // found, otherwise "make/model". With SQL Server's default null handling, any NULL
                // address part makes the concatenation NULL, and ISNULL then gives an empty
                // Location.
                sSQLSelect = "SELECT c.CallNumber, Status = cs.Description, cust.CustomerName, Territory = ISNULL(t.Description,''), Technician = a.PrefFullName, "
                    + "MakeModel = CASE WHEN ma.Description IS NULL THEN '' ELSE ma.Description + '/' + mo.Description END, "
                    + "Location = ISNULL(c.AddressStreet +' '+ c.AddressCity + ', ' + c.AddressState + ' ' + c.AddressZip,''), c.ReqDate, "
                    + "CallType = ct.Description, Priority = p.Description, CallDesc = c.Description ";
                // The inner joins leave out calls with no matching status, customer, technician,
                // call type or priority. Equipment, model, make and territory use left joins, so
                // calls without them still appear with blank values. The model comes from the
                // equipment, or from the call's own EquipModelID when the equipment has none.
                // Territory is reached only through equipment.
                sSQLFromwJoins = "FROM SCCalls c "
                    + "INNER JOIN SCCallStatusTypes cs ON c.Status = cs.Type "
                    + "INNER JOIN ARCustomers cust ON c.CustomerID = cust.CustomerID "
                    + "INNER JOIN SHAgents a ON c.TechnicianID = a.AgentID "
                    + "INNER JOIN SCCallTypes ct ON c.CallTypeID = ct.CallTypeID "
                    + "INNER JOIN SCPriorities p ON c.PriorityID = p.PriorityID "
                    + "LEFT JOIN SCEquipments e ON c.EquipmentID = e.EquipmentID "
                    + "LEFT JOIN ICModels mo ON ISNULL(e.ModelID,c.EquipModelID) = mo.ModelID "
                    + "LEFT JOIN ICMakes ma ON ma.MakeID = mo.MakeID "
                    + "LEFT JOIN SCTerritories t ON e.TerritoryID = t.TerritoryID ";
                // Keeps calls with status P, S or D whose age in minutes exceeds the offset. With
                // an offset of 135 and a ReqDate of 9:00, a run at 11:16 gives 136 and includes
                // the call, while 11:15 gives 135 and leaves it out.
                sSQLWhereClause = "WHERE c.Status IN ('P','S','D') AND DATEDIFF(mi, c.ReqDate, GETDATE()) > " + iTimeOffset + " ";
                // Oldest requested date first, so the longest-overdue calls head the table.
                sSQLOrderBy = "ORDER BY c.ReqDate ASC";

                if (DB.Connection.GetResults(sSQLSelect + sSQLFromwJoins + sSQLWhereClause + sSQLOrderBy, out rsResults)) {
                    // Starting at 1 gives the first data row BeginTRMod1, and later rows alternate
                    // between the two row styles.
                    iRow = 1;
                    while (rsResults.HasMoreRecords()) {
                        if (iRow % 2 == 1) {
                            strTable += TaskUtils.HTML.BeginTRMod1();
                        }
                        else {
                            strTable += TaskUtils.HTML.BeginTRMod2();
                        }

                        // The cell order must match the TH header order added below. ReqDate is
                        // shown in 12-hour form with AM/PM.
                        strTable += TaskUtils.HTML.TD(rsResults.FieldValueString("CallNumber"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("Status"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("CustomerName"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("Territory"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("Technician"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("MakeModel"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("Location"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueDateTime("ReqDate").ToString("MM/dd/yyyy hh:mm tt"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("CallType"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("Priority"))
                                    + TaskUtils.HTML.TD(rsResults.FieldValueString("CallDesc"))
                                    + TaskUtils.HTML.EndTR();

                        // Without MoveNext, HasMoreRecords would keep seeing the same row and the
                        // loop would not end.
                        rsResults.MoveNext();
                        iRow++;
                    }

                    // The recordset is released before the email is assembled, so the connection
                    // is not held during sending.
                    DB.Connection.CloseResults(rsResults);
                    rsResults = null;

                    // An empty string here means the query found no past-due calls, so no email is
                    // sent.
                    if (strTable.Length > 0) {
                        // The page wrapper and the header row are put around the collected rows
                        // only now, because whether any rows exist is known only after the loop.
                        // The order is: head titled with TaskTypeName, table wrapper, eleven
                        // headers closed by EndTR, the data rows, then the wrapper end.
                        strTable = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName)
                                    + TaskUtils.HTML.BeginWrapperDataTable()
                                    + TaskUtils.HTML.TH("Call Number")
                                    + TaskUtils.HTML.TH("Call Status")
                                    + TaskUtils.HTML.TH("Customer Name")
                                    + TaskUtils.HTML.TH("Territory")
                                    + TaskUtils.HTML.TH("Technician")
                                    + TaskUtils.HTML.TH("Make/Model")
                                    + TaskUtils.HTML.TH("Location")
                                    + TaskUtils.HTML.TH("Target Due Date")
                                    + TaskUtils.HTML.TH("Call Type")
                                    + TaskUtils.HTML.TH("Priority")
                                    + TaskUtils.HTML.TH("Description")
                                    + TaskUtils.HTML.EndTR() + strTable + TaskUtils.HTML.EndWrapperTable();
                        // Reads the Email setting again; it is the same value checked at the top
                        // of the method.
                        TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, strTable);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the stored total into the hours and minutes fields of the form. For example, 135
        /// becomes 2 hours and 15 minutes, and a negative total is clamped to 0, giving 0 and 0.
        /// Any exception is swallowed and the method still returns true.
        /// </summary>
        public override bool PostLoadParams(CoVWTask task) {       //--- put in our values in seperate hours/minutes text boxes
            try {
                if (task.Settings.ParamExists("TimeOffsetMinutes")) {        // if coming from task screen and we have minutes time offset... update text boxes for it
                    int iTotalOffsetMinutes = Math.Max(0, task.Settings["TimeOffsetMinutes"].ParamValueInt);       // just a quick calc back
                    task.Settings["TimeOffsetHours"].ParamValueInt = Math.Max(0, iTotalOffsetMinutes / 60);
                    // The minutes are the remainder after the hours value just written back, so
                    // the hours assignment must come first. For 135: 135 - 2*60 = 15.
                    task.Settings["TimeOffsetMins"].ParamValueInt = Math.Max(0, iTotalOffsetMinutes - (task.Settings["TimeOffsetHours"].ParamValueInt * 60));
                }
            }
            catch {
                // we tried...
            }
            // Returns true even when the conversion above failed.
            return true;
        }

        /// <summary>
        /// The reverse of PostLoadParams: hours*60 + minutes is stored as TimeOffsetMinutes, the
        /// value OnExecute uses first. For example, 1 hour and 30 minutes give 90. The values are
        /// combined as entered.
        /// </summary>
        public override bool PreSaveParams(CoVWTask task) {       //--- put in our 1 value from the hours/minutes text boxes
            int iTotalOffsetMinutes = (task.Settings["TimeOffsetHours"].ParamValueInt * 60) + task.Settings["TimeOffsetMins"].ParamValueInt;       // just a quick calc back
            // AddOrUpdateInt creates the entry on the first save. After that, OnExecute and
            // PostLoadParams both take their TimeOffsetMinutes path.
            task.Settings.AddOrUpdateInt("TimeOffsetMinutes", iTotalOffsetMinutes);
            return true;
        }

        #endregion
        #endregion

    }

    /// <summary>
    /// Summary description for SendInfoRequestedInvoices.
    /// </summary>
    public class clsSendeInfoRequestedInvoices : TaskBase, ICustomSchedule {

        #region member variables
        /// <summary>
        /// Key for the localized type and category names looked up in Localize.
        /// </summary>
        const string ME_NAME = "clsSendeInfoRequestedInvoices";

        // overrides
        private string _sTaskTypeName = "[Send e-info requested invoices]";
        private string _sTaskCategoryName = "DecreasingCosts";
        #endregion

        #region member variables
        /// <summary>
        /// These fields hold settings copied at the start of each OnExecute so that EmailReport can
        /// read them without extra parameters. As instance state, they keep their values between
        /// runs until overwritten.
        /// </summary>
        private string strNotificationEmail = String.Empty;
        private string strSubject = String.Empty;
        private string strMessage = String.Empty;
        private string strEmailFrom = String.Empty;
        private string strEmailBCCAddress = String.Empty;
        /// <summary>
        /// Passed to every SendEMail call of a run. PreSaveParams keeps it at 0, or at 1 and above.
        /// </summary>
        private int iEmailDelay = 0;
        #endregion
        #region constructors
        /// <summary>
        /// Localize runs here so the task names are resolved from first use.
        /// </summary>
        public clsSendeInfoRequestedInvoices() {
            Localize();
        }
        #endregion

        #region privates and overrides
        private void Localize() {
            _sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #region public properties
        public override string TaskTypeName {
            get { return _sTaskTypeName; }
        }
        public override string TaskCategoryName {
            get { return _sTaskCategoryName; }
        }
        #endregion
        #region public functions
        /// <summary>
        /// Loads the settings, starts the report service, and walks the stored procedure's rows.
        /// Each row is rendered and emailed through EmailReport and sorted into a success or error
        /// list by its result. It then emails one summary to the notification address when there is
        /// something to report.
        /// </summary>
        public override void OnExecute(CoVWTask task) {
            TaskUtils.CrystalRequire();
            
            DB.Results rsRequestedInvoices = null;
            // One report service instance serves every MakePDF call in this run. It must have
            // InitService called before the loop.
            RPF.CoReportRPF rptRPF = new RPF.CoReportRPF();

            try {

                StringBuilder sbSuccessList = new StringBuilder();
                int iSuccessCount = 0;
                string sErrorList = string.Empty;
                int iErrorCount = 0;

                if (strEmailFrom.Length == 0) {
                    strEmailFrom = DB.Utils.Core.GetRegValueEZString(DB.Utils.Core.REG_SUBKEY_ENUM.REG_SUBKEY_SMTP, "SenderAddress");
                }

                // The EmailCCAddress setting is kept in strEmailBCCAddress and passed with every
                // customer email.
                strNotificationEmail = task.Settings["Email"].ParamValueString;
                strSubject = task.Settings["Subject"].ParamValueString;
                strMessage = task.Settings["Message"].ParamValueString;
                strEmailFrom = task.Settings["EmailFromAddress"].ParamValueString;
                strEmailBCCAddress = task.Settings["EmailCCAddress"].ParamValueString;
                iEmailDelay = task.Settings["EmailDelay"].ParamValueInt;

                // Must run before MakePDF uses the SO, SC and AR report members of this instance.
                rptRPF.InitService();

                DB.SQLString sql = new DB.SQLString();
                // Supplies one row per requested document, with the TypeID, DocumentID,
                // Description, Address and CustomerName columns read below.
                sql.Append("EXEC agnt_SHeInfoRequestedInvoices");

                string sErrorMsg = String.Empty;
                // Separate flags let the success table and the error table each alternate their
                // shading from their own first row.
                bool bAltRowColor = false;
                bool bErrAltRowColor = false;
                // If the call fails, both lists stay empty, no counts rise, and no summary is
                // sent.
                if (DB.Connection.GetNestedResults(sql.getSQLString(), out rsRequestedInvoices)) {
                    while (rsRequestedInvoices.HasMoreRecords()) {
                        // Address is the customer's recipient address, and TypeID selects the
                        // report in MakePDF. An empty return means the document was sent; any
                        // other text is the error shown in the error table.
                        sErrorMsg = EmailReport(rptRPF, rsRequestedInvoices.FieldValueForceInt("TypeID"),
                                                rsRequestedInvoices.NZFieldValueInt("DocumentID"),
                                                rsRequestedInvoices.FieldValueString("Description"), rsRequestedInvoices.FieldValueString("Address"));
                        if (sErrorMsg == String.Empty) {
                            // The first success row is shaded #e9e9e9 and the next #DFDFDF,
                            // alternating after that.
                            sbSuccessList.Append("	<tr BGCOLOR=" + (bAltRowColor ? "#DFDFDF>\r\n" : "#e9e9e9>\r\n"));
                            sbSuccessList.Append("		<td>" + rsRequestedInvoices.FieldValueString("Description") + "</td>\r\n");
                            sbSuccessList.Append("		<td>" + rsRequestedInvoices.FieldValueString("CustomerName") + "</td>\r\n");
                            sbSuccessList.Append("		<td>" + rsRequestedInvoices.FieldValueString("Address") + "</td>\r\n");
                            sbSuccessList.Append("	</tr>\r\n");
                            iSuccessCount++;
                            bAltRowColor = !bAltRowColor;
                        }
                        else {
                            // Error rows carry a fourth cell holding the message returned by
                            // EmailReport.
                            sErrorList += "	<tr BGCOLOR=" + (bErrAltRowColor ? "#DFDFDF>\r\n" : "#e9e9e9>\r\n");
                            sErrorList += "		<td>" + rsRequestedInvoices.FieldValueString("Description") + "</td>\r\n";
                            sErrorList += "		<td>" + rsRequestedInvoices.FieldValueString("CustomerName") + "</td>\r\n";
                            sErrorList += "		<td>" + rsRequestedInvoices.FieldValueString("Address") + "</td>\r\n";
                            sErrorList += "		<td>" + sErrorMsg + "</td>\r\n";
                            sErrorList += "	</tr>\r\n";
                            iErrorCount++;
                            bErrAltRowColor = !bErrAltRowColor;
                        }
                        // The loop advances whatever the outcome, so one failing document does not
                        // stop the rest.
                        rsRequestedInvoices.MoveNext();
                    }
                }
                // The normal-path close. Setting the variable to null here means the finally
                // block's close call receives null after a successful run.
                DB.Connection.CloseResults(rsRequestedInvoices);
                rsRequestedInvoices = null;

                rptRPF = null;
                
                bool bSendMessage = false;
                bSendMessage = false;

                string strBody = String.Empty;
                strBody = "<html><body>\r\n";

                // The success table goes in only when "Notify on error only" is off and something
                // succeeded, while errors are always listed. For example, 3 successes and 0 errors
                // with that setting on send no summary at all.
                if ((task.Settings["Notify on error only"].ParamValueBool == false) && iSuccessCount > 0) {
                    // For a count of 1 the text reads "1 invoice has been…"; for 2 it reads "2
                    // invoices have been…".
                    strBody += "<b>The following " + iSuccessCount.ToString() + " invoice" + (iSuccessCount == 1 ? " has " : "s have ") + "been requested from e-info and emailed from e-agent:</b><br/><br/>\r\n";
                    strBody += "<table BORDER=1 CELLPADDING=3 CELLSPACING=0>\r\n";
                    strBody += "	<tr BGCOLOR=#7FAAC0>\r\n";
                    strBody += "		<td>Invoice</td>\r\n";
                    strBody += "		<td>Customer</td>\r\n";
                    strBody += "		<td>Email Address</td>\r\n";
                    strBody += "	</tr>\r\n";
                    strBody += sbSuccessList.ToString() + "\r\n";
                    strBody += "</table><br/><br/>\r\n";
                    bSendMessage = true;
                }
                if (iErrorCount > 0) {
                    // One error gives "1 invoice has been requested from e-info, however the email
                    // from e-agent failed to send". Two errors use "invoices have" and "emails".
                    strBody += "<b>The following " + iErrorCount.ToString() + " invoice" + (iErrorCount == 1 ? " has " : "s have ") + "been requested from e-info, however the email" + (iErrorCount == 1 ? "" : "s") + " from e-agent failed to send:</b><br/><br/>\r\n";
                    strBody += "<table BORDER=1 CELLPADDING=3 CELLSPACING=0>\r\n";
                    strBody += "	<tr BGCOLOR=#7FAAC0>\r\n";
                    strBody += "		<td>Invoice</td>\r\n";
                    strBody += "		<td>Customer</td>\r\n";
                    strBody += "		<td>Email Address</td>\r\n";
                    strBody += "		<td>Error</td>\r\n";
                    strBody += "	</tr>\r\n";
                    strBody += sErrorList + "\r\n";
                    strBody += "</table>\r\n";
                    bSendMessage = true;
                }
                // The closing tags are added only when a summary goes out. The summary is sent
                // with the true flag and the task's email delay.
                if (bSendMessage) {
                    strBody += "</body></html>\r\n";
                    TaskUtils.SendEMail(strNotificationEmail, task.TaskName, strBody, true, "", "", iEmailDelay);
                }
            }
            finally {
                // Runs on exceptions too, releasing the recordset and report service. Exceptions
                // are not caught in OnExecute, so they leave the method after this cleanup.
                DB.Connection.CloseResults(rsRequestedInvoices);
                rsRequestedInvoices = null;
                rptRPF = null;
            }
        }

        /// <summary>
        /// Renders the document, emails it to strEmail using the subject, message, BCC address,
        /// delay and sender held in the fields, and then records a print note with method 2. Any
        /// exception becomes "Error: " plus its message, and an empty return means success. A send
        /// that throws skips MarkAsSent.
        /// </summary>
        private string EmailReport(RPF.CoReportRPF rptRPF, int iDocType, int lID, string strDescription, string strEmail) {
            string sErrMsg = String.Empty;
            try {
                sErrMsg = "";
                string strFileName = string.Empty;
                strFileName = MakePDF(rptRPF, iDocType, lID);

                string strMessageBody = string.Empty;
                // For the message "Please see your invoice" and the description "INV 100", the
                // body is that text, a blank line, then "Attached: INV 100".
                strMessageBody = strMessage + "\r\n\r\nAttached: " + strDescription;
                // strFileName can hold several paths separated by ';' when MakePDF handles a
                // contract invoice or proposal.
                TaskUtils.SendEMail(strEmail, strSubject, strMessageBody, false, "", strEmailBCCAddress, iEmailDelay, strFileName, strEmailFrom);

                //--- mark the invoice as sent successfully ---//
                int iMethod = 2;
                // MarkAsSent catches its own exceptions, so a failed print note does not turn an
                // email that was already sent into an error row.
                MarkAsSent(iDocType, lID, iMethod, strEmail);
            }
            catch (Exception ex) {
                sErrMsg = "Error: " + ex.Message;
            }
            return sErrMsg;
        }

        /// <summary>
        /// Maps the document type to a report call that writes to disk, and returns the path the
        /// call set through its ref argument. A type with no matching case, such as 7, leaves the
        /// name as "".
        /// </summary>
        private string MakePDF(RPF.CoReportRPF rptRPF, int iDocType, int lID) {
            string strFileName = "";

            switch (iDocType) {
                case 2: {          //--- Sales Quote
                    rptRPF.SO.SalesQuote(null, lID, "", RPF.CoRPReportDirect.ReportDestination.Disk, ref strFileName);
                    break;
                }
                case 3: {          //--- Sales Order
                    rptRPF.SO.SalesOrder(null, lID, "", RPF.CoRPReportDirect.ReportDestination.Disk, ref strFileName);
                    break;
                }
                case 1: {          //--- Sales Invoice
                    rptRPF.SO.SalesInvoice(null, lID, "", "", RPF.CoRPReportDirect.ReportDestination.Disk, ref strFileName, "0", false);
                    break;
                }
                case 4: {          //--- Service Invoice
                    rptRPF.SC.ServiceInvoice(null, lID, "", RPF.CoRPReportDirect.ReportDestination.Disk, ref strFileName, false, true);
                    break;
                }
                case 5:
                // Type 5 filters by invoice and type 8 by proposal, with icontractprop set to 1.
                // The primary definition goes into strFileName, and each further definition is
                // appended after a ';'. For example, a primary "a.pdf" plus definitions producing
                // "b.xls" and "c.pdf" give "a.pdf;b.xls;c.pdf".
                case 8: {          //--- Contract Invoice / Contract Proposal
                    int icontractprop = 0;
                    string ssql = " WHERE a.InvoiceID = " + lID.ToString();
                    if (iDocType == 8) {
                        icontractprop = 1;
                        ssql = " WHERE q.ProposalID = " + lID.ToString();
                    }

                    var coArContract = new CoARInvoice();
                    // The second argument is true only for proposals (type 8), so definitions are
                    // loaded for the matching kind of document.
                    coArContract.LoadReportDefinitions(lID, iDocType == 8);
                    rptRPF.SC.ContractInvoiceDefinition(null, lID, coArContract.PrimaryReportDefinitionID, (Consts.ReportExportFormatType) Consts.CrystalExportFormatType.PDF, icontractprop, ssql, RPF.CoRPReportDirect.ReportDestination.Disk, ref strFileName, true, coArContract.PrimaryReportDefinitionUseCustomReportFolder, coArContract.PrimaryReportDefinitionIsSystem);

                    string strAttachment = string.Empty;
                    for (int i = 0; i < coArContract.ReportDefinitions.Count; i++) {
                        var exportFormat = Consts.ReportExportFormatType.PDF;
                        // Only Excel keeps its own format. Every other CrystalExportFormatID,
                        // including unknown ones, exports as PDF.
                        switch (coArContract.ReportDefinitions[i].CrystalExportFormatID) {
                            case (int)Consts.CrystalExportFormatType.Excel:
                                exportFormat = Consts.ReportExportFormatType.Excel;
                                break;
                            case (int)Consts.CrystalExportFormatType.PDF:
                            default:
                                exportFormat = Consts.ReportExportFormatType.PDF;
                                break;
                        }

                        rptRPF.SC.ContractInvoiceDefinition(null, lID, coArContract.ReportDefinitions[i].ReportDefinitionID, exportFormat, icontractprop, ssql, RPF.CoRPReportDirect.ReportDestination.Disk, ref strAttachment, true, coArContract.ReportDefinitions[i].UseCustomReportFolder, coArContract.ReportDefinitions[i].IsSystem);
                        // The separator is added only when a name is already present, so the
                        // result never starts with ';' when the primary report produced no file.
                        if (strFileName.Length > 0) {
                            strFileName += ";";
                        }
                        strFileName += strAttachment;
                        // Cleared so the next definition's ref call starts from an empty name
                        // instead of the previous path.
                        strAttachment = string.Empty;
                    }
                    
                    break;
                }
                case 6: {          //--- Misc Charge Invoice
                    rptRPF.AR.MiscChargeInvoice(null, lID, "", RPF.CoRPReportDirect.ReportDestination.Disk, ref strFileName);
                    break;
                }
            }

            return strFileName;
        }

        /// <summary>
        /// Writes a print note only for types 1, 4, 5 and 6 with a positive ID. Quotes (2), orders
        /// (3) and contract proposals (8) are emailed without a note. Every exception is swallowed,
        /// so the caller never sees a failure from here.
        /// </summary>
        private void MarkAsSent(int iDocType, int lInvoiceID, int iMethod, string sMethodValue) {
            DG.DB.Command commCreatePrintNote = null;
            try {
                switch (iDocType) {
                    case 1:     // Sales invoice
                    case 4:     // Service invoice
                    case 5:     // Contract invoice
                    case 6: {   // Misc charge invoice
                        if (lInvoiceID > 0) {
                            commCreatePrintNote = new DG.DB.Command();
                            // The stored procedure is set up with a count of 4, matching the four
                            // parameters added below.
                            commCreatePrintNote.SetProcedure("SHCreatePrintNote", 4);
                            commCreatePrintNote.AddID("@InvoiceID", lInvoiceID);
                            // The user name parameter is declared with size 8.
                            commCreatePrintNote.AddString("@UserID", DG.Environment.Common.AppUserName, 8);
                            commCreatePrintNote.AddInt("@Method", iMethod);       // 2: e-infoEmail
                            // The recipient is cut to 50 characters to fit the parameter size; a
                            // 60-character address keeps only its first 50.
                            commCreatePrintNote.AddString("@MethodValue", sMethodValue.Substring(0, Math.Min(sMethodValue.Length, 50)), 50);
                            DG.DB.Connection.ExecuteCommand(commCreatePrintNote);
                            commCreatePrintNote = null;
                        }
                        break;
                    }
                }
            }
            catch {
                if (commCreatePrintNote != null) commCreatePrintNote = null;
            }
        }

        /// <summary>
        /// With UseEmailDelay on, the delay is raised to at least 1, so 0 or a negative entry
        /// becomes 1. With it off, the delay is stored as 0.
        /// </summary>
        public override bool PreSaveParams(CoVWTask task) {
            if (task.Settings["UseEmailDelay"].ParamValueBool) {
                task.Settings.AddOrUpdateInt("EmailDelay", Math.Max(1, task.Settings["EmailDelay"].ParamValueInt));
            }
            else {
                task.Settings.AddOrUpdateInt("EmailDelay", 0);
            }
            return true;
        }
        #endregion

        #endregion

        #region ICustomSchedule member functions
        /// <summary>
        /// Always true, so OverrideSchedule is applied to every task of this type.
        /// </summary>
        public bool WillOverrideSchedule(CoVWTask task) {
            return true;
        }
        /// <summary>
        /// Sets the interval to one minute, with every other unit zero and LastDayOfMonth cleared.
        /// </summary>
        public void OverrideSchedule(CoVWTask task) {
            task.Months = 0;
            task.Weeks = 0;
            task.Days = 0;
            task.Hours = 0;
            task.Minutes = 1;
            task.Seconds = 0;
            task.LastDayOfMonth = 0;
        }
        #endregion
    }

    /// <summary>
    /// Creates one inventory request per technician, listing the items that technician's warehouse
    /// bin needs, as computed by a single SQL batch.
    /// </summary>
    public class TechBinRequest : TaskBase {
        #region member variables
        /// <summary>
        /// Key for the localized type and category names looked up in Localize.
        /// </summary>
        const string ME_NAME = "TechBinRequest";

        // overrides
        private string _sTaskTypeName = "[Technician bin request]";
        private string _sTaskCategoryName = "DecreasingCosts";
        #endregion
        #region constructors
        /// <summary>
        /// Localize runs here so the task names are resolved from first use.
        /// </summary>
        public TechBinRequest() {
            Localize();
        }
        #endregion
        #region privates and overrides
        private void Localize() {
            _sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #region public properties
        public override string TaskTypeName {
            get { return _sTaskTypeName; }
        }
        public override string TaskCategoryName {
            get { return _sTaskCategoryName; }
        }
        #endregion
        #region public functions
        public override void OnExecute(CoVWTask task) {
            DB.Results rs = null;
            string sSQL = string.Empty;

            // These defaults apply only when the task has no settings at all; DefaultsUsed ends up
            // true on both branches.
            int DaysTillDue = 0;
            string Description = string.Empty;
            string Remarks = string.Empty;
            bool DefaultsUsed = false;

            CoICRequest coRequest = null;
            CoICRequestDetail coRequestDetail = null;
            int tempTechnicianID = 0;

            // a task designer has defined these settings... 
            if (task.Settings.Count > 0) {
                // Description and Remarks are trimmed before being copied onto every request
                // created in this run.
                DaysTillDue = task.Settings["DaysTillDue"].ParamValueInt;
                Description = task.Settings["Description"].ParamValueString.Trim();
                Remarks = task.Settings["Remarks"].ParamValueString.Trim();
                DefaultsUsed = true;
            }
            else {
                // use defaults
                DaysTillDue = 1;
                Description = "";
                Remarks = "";
                DefaultsUsed = true;
            }

            // #TechBins keeps one row per warehouse from active technicians, using the lowest
            // TechnicianID there, and then adds that technician's BinID. #TechItemNeeds takes
            // positive needs for stocking-code-1 items whose available quantity (on hand -
            // allocated - transfer allocated + ordered + transfer ordered) is below StockMin, with
            // need = StockMax - available. Open request quantity already outstanding for that bin
            // is added as negative rows. The final SELECT sums these per technician and item and
            // keeps only positive totals.
            sSQL = ""
                + "SET NOCOUNT ON "
                + " "
                + "SELECT TechnicianID = MIN(TechnicianID), WarehouseID, BinID=CONVERT(INTEGER, NULL) INTO #TechBins FROM SCTechnicians WHERE Active = 1 GROUP BY WarehouseID "
                + " "
                + "UPDATE #TechBins SET BinID = (SELECT BinID FROM SCTechnicians t WHERE t.TechnicianID = #TechBins.TechnicianID) "
                + " "
                + "SELECT t.TechnicianID, iw.ItemID, Needed = iw.StockMax - (iw.OnHandQty - iw.Allocated - iw.TransferAllocated + iw.Ordered + iw.TransferOrdered) INTO #TechItemNeeds FROM #TechBins t INNER JOIN ICItemWarehouses iw ON t.WarehouseID = iw.WarehouseID WHERE iw.StockingCodeID = 1 AND (iw.OnHandQty - iw.Allocated - iw.TransferAllocated + iw.Ordered + iw.TransferOrdered) < iw.StockMin "
                + " "
                + "UNION ALL "
                + "SELECT t.TechnicianID, rd.ItemID, Needed = -SUM(rd.Quantity - rd.Transfered - rd.Canceled - rd.TransferOrdered - rd.PurchaseOrdered) FROM ICRequestDetails rd INNER JOIN #TechBins t ON rd.WarehouseID = t.WarehouseID AND rd.BinID = t.BinID GROUP BY t.TechnicianID, rd.ItemID HAVING SUM(rd.Quantity - rd.Transfered - rd.Canceled - rd.TransferOrdered - rd.PurchaseOrdered) > 0 "
                + " "
                + "SELECT t.TechnicianID, a.BranchID, t.ItemID, StandardUM = u.TextID, RequestQuantity = SUM(Needed), tech.WarehouseID, tech.BinID FROM #TechItemNeeds t INNER JOIN ICItems i ON t.ItemID = i.ItemID AND i.Active = 1 INNER JOIN ShAgents a ON a.AgentID = t.TechnicianID INNER JOIN #TechBins tech ON t.TechnicianID = tech.TechnicianID INNER JOIN ICUnits u ON i.UMID = u.ID GROUP BY t.TechnicianID, a.BranchID, t.ItemID, u.TextID, tech.WarehouseID, tech.BinID HAVING SUM(Needed) > 0 "
                + " "
                + "DROP TABLE #TechItemNeeds "
                + "DROP TABLE #TechBins "
                + "SET NOCOUNT OFF";

            // Worked case: StockMax 10, OnHand 3, Allocated 1 and all other quantities 0 give an
            // available quantity of 2. With StockMin 4, the need is 10 - 2 = 8. If 5 units are
            // still open on earlier requests for that bin, the row returns RequestQuantity 8 - 5 =
            // 3.
            if (DB.Connection.GetNestedResults(sSQL, out rs)) {
                while (rs.HasMoreRecords()) {
                    // get a coRequest        ***************************************/////
                    coRequest = CoConnection.Instance.IC.CreateRequest();
                    coRequest.RequestNumber = "(Next)";
                    // The request is assigned to the representative technician chosen in
                    // #TechBins, under the branch of that technician's agent record.
                    coRequest.AgentID = rs.FieldValueID("technicianid");
                    coRequest.BranchID = rs.FieldValueID("BranchID");

                    // Uses the server's date, not the local clock. A DaysTillDue of 1 puts ReqDate
                    // one day after TransDate.
                    coRequest.TransDate = DB.Utils.General.GetServerDate();

                    coRequest.Description = Description;
                    coRequest.ReqDate = coRequest.TransDate.AddDays(DaysTillDue);
                    coRequest.Remarks = Remarks;

                    // add all of the details for the coRequest... ***************************************/////                        
                    tempTechnicianID = rs.FieldValueInt("technicianid");
                    while (rs.HasMoreRecords()) {
                        // The loop breaks without MoveNext, so the next technician's first row is
                        // not skipped.
                        if (tempTechnicianID != rs.FieldValueInt("technicianid"))
                            break;  // we are now processing the next technician/agent.

                        coRequestDetail = coRequest.CreateRequestDetail();
                        coRequestDetail.ItemID = rs.FieldValueID("ItemID");
                        // RequestQuantity is the summed positive need from the batch, stored as a
                        // double.
                        coRequestDetail.Quantity = rs.FieldValueDouble("RequestQuantity");
                        coRequestDetail.UM = rs.FieldValueString("StandardUM");
                        coRequestDetail.WarehouseID = rs.FieldValueID("WarehouseID");
                        coRequestDetail.BinID = rs.FieldValueID("BinID");

                        coRequest.Details.Add(coRequestDetail);
                        coRequestDetail = null;         // done with this detail, onto the next one! :-)

                        rs.MoveNext();
                    }
                    // save the coRequest, its details, etc out to the database...
                    coRequest.Save();
                }
            }
            // Closed once, after both loops have consumed all rows.
            DB.Connection.CloseResults(rs);
            rs = null;

            // TASK COMPLETE! :-)
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Summary description for TestFax.
    /// </summary>
    public class clsTestFax : TaskBase, ICustomSchedule {

        #region member variables
        /// <summary>
        /// Key for the localized type and category names looked up in Localize.
        /// </summary>
        const string ME_NAME = "clsTestFax";

        // overrides
        private string _sTaskTypeName = "[Test fax]";
        private string _sTaskCategoryName = "DecreasingCosts";
        #endregion

        #region member variables
        /// <summary>
        /// These fields are filled from settings on each run and read by FaxReport and the GoldFax
        /// helpers instead of being passed as parameters. SetUpGoldFaxFiles may rewrite the three
        /// GoldFax path and file fields.
        /// </summary>
        private string strNotificationEmail = string.Empty;
        private string strCoverPage = string.Empty;
        private string strFaxApplication = string.Empty;
        private string strWinFaxPrinter = string.Empty;
        private string strVSIPath = string.Empty;
        private string strVSIBatFile = string.Empty;
        private string strGoldFaxPath = string.Empty;
        private string strGoldFaxFMPath = string.Empty;
        private string strGoldFaxFMFile = string.Empty;
        private string strGoldFaxFMExt = string.Empty;
        private string strFaxFileShort = string.Empty;
        private string strFaxFileLong = string.Empty;

        #endregion
        #region constructors
        /// <summary>
        /// Localize runs here so the task names are resolved from first use.
        /// </summary>
        public clsTestFax() {
            Localize();
        }
        #endregion

        #region privates and overrides
        private void Localize() {
            _sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #region public properties
        public override string TaskTypeName {
            get { return _sTaskTypeName; }
        }
        public override string TaskCategoryName {
            get { return _sTaskCategoryName; }
        }
        #endregion
        #region public functions
        /// <summary>
        /// Reads the fax settings and prepares application-specific files, then sends each fresh
        /// entry in VWTestFaxQueue. Afterwards it deletes sent and expired entries and emails a
        /// summary of what was sent and what failed.
        /// </summary>
        public override void OnExecute(CoVWTask task) {
            DB.Results rsFaxes = null;
            DB.SQLString oSQLCheck = null;
            try {
                string strResult = string.Empty;
                int iSent = 0;
                StringBuilder strErrors = new StringBuilder();
                strErrors.Append(string.Empty);
                int iErrors = 0;
                string sSuccessIDs = string.Empty;

                strNotificationEmail = task.Settings["Email"].ParamValueString;
                // The single FaxSettings entry holds several named values, each read with
                // ParamValueMultipleString.
                strCoverPage = task.Settings["FaxSettings"].ParamValueMultipleString("CoverPage");
                strFaxApplication = task.Settings["FaxSettings"].ParamValueMultipleString("FaxApplication");
                strWinFaxPrinter = task.Settings["FaxSettings"].ParamValueMultipleString("WinFax Printer");
                strVSIPath = task.Settings["FaxSettings"].ParamValueMultipleString("VSIPath");
                strGoldFaxPath = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxOutputPath");
                strGoldFaxFMPath = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxFMPath");
                strGoldFaxFMExt = task.Settings["FaxSettings"].ParamValueMultipleString("GolfFaxExtension");

                // Only VSIFax and GoldFax need preparation here. This must happen before the loop,
                // because FaxReport's VSIFax case uses the vsifax object created by SetUpVSIFiles.
                if (strFaxApplication == "VSIFax") {
                    SetUpVSIFiles();
                }
                if (strFaxApplication == "GoldFax") {
                    SetUpGoldFaxFiles();
                }

                oSQLCheck = new DB.SQLString();
                oSQLCheck.Append("SELECT * FROM VWTestFaxQueue");
                string sResponse = string.Empty;

                if (DB.Connection.ExecuteSQLStringWithRs(oSQLCheck, out rsFaxes)) {
                    while (rsFaxes.HasMoreRecords()) {
                        // Entries created more than an hour before the local clock's current time
                        // are reported as errors instead of being sent. An entry created at 9:00
                        // is reported if the run happens at 10:01 but is sent if it happens at
                        // 9:30.
                        if (rsFaxes.FieldValueDateTime("CreateDate").AddHours(1) < DateTime.Now) {
                            strErrors.Append("	<TR>\r\n		<TD>" + rsFaxes.FieldValueString("FaxNumber") + "</TD>\r\n		<TD>" + rsFaxes.FieldValueString("CreatorID") + "</TD>\r\n		<TD>The request for this fax was sent more than 1 hour ago.</TD>\r\n	</TR>\r\n");
                            iErrors++;
                        }
                        else {
                            // FaxType 1 sends the TestFaxFile document, and any other value sends
                            // TestFaxFileLong.
                            int iFaxType = rsFaxes.FieldValueInt("FaxType");
                            string strFaxNum = rsFaxes.FieldValueString("FaxNumber");
                            string strFax;
                            if (iFaxType == 1) {
                                strFax = task.Settings["TestFaxFile"].ParamValueFilePath;
                            }
                            else {
                                strFax = task.Settings["TestFaxFileLong"].ParamValueFilePath;
                            }
                            sResponse = FaxReport(strFax, strFaxNum);
                            // An empty response means the fax was sent. Its queue id is added to
                            // the list that drives the delete below.
                            if (sResponse == "") {
                                strResult = strResult + "	<TR>\r\n		<TD>" + rsFaxes.FieldValueString("FaxNumber") + "</TD>\r\n		<TD>" + rsFaxes.FieldValueString("CreatorID") + "</TD>\r\n	</TR>\r\n";
                                iSent++;
                                // The ids build up as, for example, "12, 15, " with a trailing
                                // separator.
                                sSuccessIDs += rsFaxes.FieldValueInt("FaxQueueID").ToString() + ", ";
                            }
                            else {
                                strErrors.Append("	<TR>\r\n		<TD>" + rsFaxes.FieldValueString("FaxNumber") + "</TD>\r\n		<TD>" + rsFaxes.FieldValueString("CreatorID") + "</TD>\r\n		<TD>" + sResponse + "</TD>\r\n	</TR>\r\n");
                                iErrors++;
                            }
                        }
                        rsFaxes.MoveNext();
                    }
                }
                DB.Connection.CloseResults(rsFaxes);
                rsFaxes = null;

                // Runs once after all faxes are queued, moving the GoldFax file into its FM
                // location.
                if (strFaxApplication == "GoldFax") {
                    MoveGoldFaxFileToFM();
                }

                string strSQLDelete = string.Empty;
                // Trims the trailing ", ", so "12, 15, " becomes "12, 15". Length above 2 means at
                // least one id was collected. Either form also removes every entry older than an
                // hour by the server clock, including those listed as errors above.
                if (sSuccessIDs.Length > 2) {
                    sSuccessIDs = sSuccessIDs.Substring(0, sSuccessIDs.Length - 2);
                    strSQLDelete = "DELETE FROM VWTestFaxQueue WHERE FaxQueueID IN (" + sSuccessIDs + ") OR DateAdd(hh, 1, CreateDate) < GETDATE()";
                }
                else {
                    strSQLDelete = "DELETE FROM VWTestFaxQueue WHERE DateAdd(hh, 1, CreateDate) < GETDATE()";
                }

                // The same SQLString object is reused for the delete after Reset clears the
                // SELECT.
                oSQLCheck.Reset();
                oSQLCheck.Append(strSQLDelete);
                DB.Connection.ExecuteSQLString(oSQLCheck);

                oSQLCheck = null;

                string strMessage = string.Empty;

                // Without a notification address no summary is sent, but the faxes were still sent
                // and the queue still cleaned.
                if (strNotificationEmail != "") {

                    if (iSent > 0 || iErrors > 0) {
                        if (iSent > 0) {
                            // The sent table is built without an error column. The wording becomes
                            // "1 test fax has" or "2 test faxes have".
                            strResult = getTableHeader(false) + strResult + "</TABLE>";
                            strMessage = "<b>" + iSent.ToString() + " test fax" + (iSent == 1 ? " has " : "es have ") + "been faxed</b><br/>\r\n";
                            strMessage += strResult + "<br/><br/>\r\n\r\n";
                        }
                        if (iErrors > 0) {
                            // The error rows already have three cells, so this table's header
                            // includes the Error column.
                            strErrors = new StringBuilder(getTableHeader(true) + strErrors.ToString() + "</TABLE>");
                            strMessage += "<b>" + iErrors.ToString() + " test fax" + (iErrors == 1 ? "" : "es") + " failed</b><br/>\r\n";
                            strMessage += strErrors.ToString() + "<br/>\r\n";
                        }

                        TaskUtils.SendEMail(strNotificationEmail, task.TaskName, "<html><body>\r\n" + strMessage + "</body></html>");
                    }
                }
            }
            finally {
                // Runs on exceptions too, releasing the recordset and dropping the SQL object.
                DB.Connection.CloseResults(rsFaxes);
                rsFaxes = null;
                oSQLCheck = null;
            }
        }

        /// <summary>
        /// Builds a header row with Fax number and Requested by, plus Error when asked. The caller
        /// appends the rows and the closing &lt;/TABLE&gt;.
        /// </summary>
        private string getTableHeader(bool bIncludeErrorColumn) {
            string strHeader = "<Table BORDER=1 CELLPADDING=3 CELLSPACING=0>\r\n"
                              + "	<TR BGCOLOR=#E9E9E9>\r\n"
                              + "		<TD>Fax number</TD>\r\n"
                              + "		<TD>Requested by</TD>\r\n";
            if (bIncludeErrorColumn)
                strHeader += "		<TD>Error</TD>\r\n";

            strHeader += "	</TR>\r\n";

            return strHeader;
        }

        /// <summary>
        /// Dispatches on strFaxApplication to the matching FaxUtils sender using the file path and
        /// number given. An empty return means success, otherwise the text describes the failure.
        /// </summary>
        private string FaxReport(string strFileName, string strFaxNumber) {
            string sResponse = string.Empty;

            try {
                switch (strFaxApplication) {
                    case "MSFax": {
                            FaxUtils.MSFax oFax = new FaxUtils.MSFax();
                            oFax.CoverPage = strCoverPage;
                            sResponse = oFax.SendMSFax(strFileName, "Test Fax", strFaxNumber, "");
                            oFax = null;
                            break;
                        }

                    case "WinFax": {
                            FaxUtils.WinFax oFax = new FaxUtils.WinFax();
                            oFax.CoverPage = strCoverPage;
                            oFax.Subject = "Test Fax";
                            oFax.Message = "Test Fax";
                            sResponse = oFax.SendWinFax(strFileName, strFaxNumber);
                            oFax = null;
                            break;
                        }

                    case "VSIFax": {
                            // Relies on vsifax having been created by SetUpVSIFiles earlier in
                            // OnExecute for this application.
                            sResponse = vsifax.SendVSIFax(strFileName, strFaxNumber);
                            break;
                        }

                    case "GoldFax": {
                            // Receives the GoldFax paths as possibly updated by SetUpGoldFaxFiles
                            // at the start of the run.
                            FaxUtils.GoldFax oFax = new FaxUtils.GoldFax();
                            oFax.GoldFaxFMExt = strGoldFaxFMExt;
                            oFax.GoldFaxFMFile = strGoldFaxFMFile;
                            oFax.GoldFaxFMPath = strGoldFaxFMPath;
                            oFax.GoldFaxPath = strGoldFaxPath;
                            sResponse = oFax.SendGoldFax(strFileName, strFaxNumber);
                            oFax = null;
                            break;
                        }
                }
            }
            catch (Exception ex) {
                // Turning exceptions into an "Error: " message lets OnExecute list the failing fax
                // and go on with the rest.
                sResponse = "Error: " + ex.Message;
            }
            return sResponse;
        }

        /// <summary>
        /// Created only by SetUpVSIFiles and used by FaxReport's VSIFax case.
        /// </summary>
        private FaxUtils.VSIFax vsifax;

        private void SetUpVSIFiles() {
            vsifax = new FaxUtils.VSIFax();
            vsifax.VSIPath = strVSIPath;
            vsifax.VSIBatFile = strVSIBatFile;
            vsifax.SetUpVSIFiles();
        }

        /// <summary>
        /// Passes the FM extension, file and path but not GoldFaxPath, then lets FaxUtils move the
        /// file.
        /// </summary>
        private void MoveGoldFaxFileToFM() {
            FaxUtils.GoldFax oFax = new FaxUtils.GoldFax();
            oFax.GoldFaxFMExt = strGoldFaxFMExt;
            oFax.GoldFaxFMFile = strGoldFaxFMFile;
            oFax.GoldFaxFMPath = strGoldFaxFMPath;
            oFax.MoveGoldFaxFileToFM();
            oFax = null;
        }

        /// <summary>
        /// After setup, the file, FM path and output path are copied back from the FaxUtils object,
        /// so later GoldFax objects in FaxReport and MoveGoldFaxFileToFM use the values setup
        /// settled on. The extension is not copied back.
        /// </summary>
        private void SetUpGoldFaxFiles() {
            FaxUtils.GoldFax oFax = new FaxUtils.GoldFax();
            oFax.GoldFaxFMExt = strGoldFaxFMExt;
            oFax.GoldFaxFMFile = strGoldFaxFMFile;
            oFax.GoldFaxFMPath = strGoldFaxFMPath;
            oFax.GoldFaxPath = strGoldFaxPath;

            oFax.SetUpGoldFaxFiles();

            strGoldFaxFMFile = oFax.GoldFaxFMFile;
            strGoldFaxFMPath = oFax.GoldFaxFMPath;
            strGoldFaxPath = oFax.GoldFaxPath;

            oFax = null;
        }

        #endregion
        #endregion

        #region ICustomSchedule member functions
        /// <summary>
        /// Always true, so OverrideSchedule is applied to every task of this type.
        /// </summary>
        public bool WillOverrideSchedule(CoVWTask task) {
            return true;
        }
        /// <summary>
        /// Sets the interval to one minute, with every other unit zero and LastDayOfMonth cleared.
        /// </summary>
        public void OverrideSchedule(CoVWTask task) {
            task.Months = 0;
            task.Weeks = 0;
            task.Days = 0;
            task.Hours = 0;
            task.Minutes = 1;
            task.Seconds = 0;
            task.LastDayOfMonth = 0;
        }
        #endregion
    }

}
