/*
 * Runs a task that works through a queue of pending documents and prints, emails, faxes or exports
 * each one. OnExecute first copies the task settings into the instance fields, prepares any fax
 * helper files, then runs a stored procedure that returns the queued rows. Each row is sent by the
 * per-document helpers, which read those fields, so the fields must be loaded before the loop
 * starts. A row whose helper returns an empty string is moved to history, and any other row gets
 * its message posted as an error. A summary email follows the loop. PostLoadParams and
 * PreSaveParams convert the DocTypes bitmask to and from one boolean setting per document type,
 * and RenderCustomParam draws the send-method radio buttons and the script that switches the
 * settings tabs.
 */
using System;
using System.Text;
using DG.Environment;
using RPF;
using FaxUtils;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// Queue task whose run-time state lives in instance fields: OnExecute fills them from the
    /// settings, and PrintReport, EmailReport, FaxReport, MakePDF and the fax setup methods read
    /// them.
    /// </summary>
    public class clsDocumentQueue : TaskBaseCustom
    {
        /// <summary>
        /// Loaded from the eInfoUsersOnly setting, but the stored procedure is passed that setting
        /// directly, not this field.
        /// </summary>
        private bool bEInfoUsersOnly;
        private string strNotificationEmail    = string.Empty;
        private string strMethod               = string.Empty;
        private string strSubject              = string.Empty;
        private string strMessage              = string.Empty;
        /// <summary>
        /// When not empty, EmailReport adds this URL as a link to the body of each email sent to a
        /// row flagged as an eInfo user.
        /// </summary>
        private string streInfoURL             = string.Empty;
        private string strPrinter              = string.Empty;
        private string strEmailFrom            = string.Empty;
        private string strEmailBCCAddress      = string.Empty;
        /// <summary>
        /// Passed to every TaskUtils.SendEMail call, both for each document email and for the final
        /// summary.
        /// </summary>
        private int iEmailDelay                = 0;
        private int iPeriodLength              = 0;
        /// <summary>
        /// Read only when the base type is 1 and sent to statements as the ChkCreditLimit exception
        /// parameter, as 1 for true and 0 for false.
        /// </summary>
        private bool bShowCreditLimit          = false;
        private string strCoverPage            = string.Empty;
        private string strFaxApplication       = string.Empty;
        private string strWinFaxPrinter        = string.Empty;
        private string strVSIPath              = string.Empty;
        private string strVSIBatFile           = string.Empty;
        private string strGoldFaxPath          = string.Empty;
        private string strGoldFaxFMPath        = string.Empty;
        /// <summary>
        /// Not read from the settings; SetUpGoldFaxFiles fills it from the GoldFax helper, and
        /// FaxReport and MoveGoldFaxFileToFM use it afterwards.
        /// </summary>
        private string strGoldFaxFMFile        = string.Empty;
        private string strGoldFaxFMExt         = string.Empty;
        /// <summary>
        /// Created by SetUpVSIFiles before the loop and reused for every document when the fax
        /// application is "VSIFax". It stays null for every other fax application.
        /// </summary>
        private FaxUtils.VSIFax vsifax         = null;
        /// <summary>
        /// Selects which filter the stored procedure receives: 1 uses the customer filter and 2
        /// uses the vendor filter. A value of 0 is changed to 1 at the start of OnExecute. The
        /// value stays on the instance between runs.
        /// </summary>
        private int _iBaseType;
        /// <summary>
        /// Default text only; the constructor replaces both names with localized strings.
        /// </summary>
        private string _sTaskTypeName          = "[Auto send customer documents]";
        private string _sTaskCategoryName      = "DecreasingCosts";

        private const string ME_NAME           = "clsDocumentQueue";




        public clsDocumentQueue()
        {
        	// Localizes the type and category names once, so the two properties only return the
        	// stored strings.
        	Localize();
        }

        private void Localize()
        {
            // The type name is looked up using ME_NAME as its key. The category name is looked up
            // using its own default text as the key.
            _sTaskTypeName      = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName  = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        public  override string TaskTypeName
        {
            get
            {
                return _sTaskTypeName;
            }
        }

        public  override string TaskCategoryName
        {
            get
            {
                return _sTaskCategoryName;
            }            
        }

        /// <summary>
        /// Sets the base type that decides which filter is sent to the stored procedure, then runs
        /// the normal execution path. The value stays on the instance for later runs.
        /// </summary>
        public void OnExecuteByBaseType(CoVWTask task, int iBaseType)
        {
            _iBaseType = iBaseType;
            this.OnExecute(task);
        }

        /// <summary>
        /// Loads the settings, opens the queue results and sends each row, counting the successes
        /// and failures. A notification email with both lists is sent after the results are closed.
        /// The outer finally closes the results and drops the references even if loading or sending
        /// throws.
        /// </summary>
        public override void OnExecute(CoVWTask task)
        {
            TaskUtils.CrystalRequire(); // require crystal if this task gets run
            DG.DB.Results res = null;
        	DG.DB.SQLString sql = null;
        	RPF.CoReportRPF rptRPF = new RPF.CoReportRPF();
        	try
        	{
                // Collects the description and address of each document that was sent, for the
                // summary email.
                StringBuilder sbPrinted = new StringBuilder();
                sbPrinted.Append( string.Empty);
                int iPrinted = 0;
                string strNotPrintedDesc = string.Empty;
                int iNotPrinted = 0;
                bool bDetailedServiceInvoice = false;
                // Starts as IDNull and is set from each row only when the base type is 1. Under
                // any other base type, the statement reports receive IDNull.
                int lCustomerID = DG.DB.Utils.Basic.IDNull;

                if (_iBaseType == 0)
                {   // default to 1 to not break any functionality expected for older behavior of this task iself defaulting to 1
                    _iBaseType = 1;
                }

                if (this.strEmailFrom.Length == 0)
                {
                    this.strEmailFrom = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.eAgent, "SenderAddress");
                }
                // Each setting is read by name, so every key used here must exist on the task.
                this.strNotificationEmail  = task.Settings["Email"].ParamValueString;
                this.strMethod             = task.Settings["SendMethod"].ParamValueString;
                this.strSubject            = task.Settings["Subject"].ParamValueString;
                this.strMessage            = task.Settings["Message"].ParamValueString;
                this.streInfoURL           = task.Settings["eInfoURL"].ParamValueString;
                this.bEInfoUsersOnly       = task.Settings["eInfoUsersOnly"].ParamValueBool;
                this.strPrinter            = task.Settings["Printer"].ParamValueString;
                this.strEmailFrom          = task.Settings["EmailFromAddress"].ParamValueString;
                this.strEmailBCCAddress    = task.Settings["EmailCCAddress"].ParamValueString;
                
                // Fax options
                
                this.strCoverPage         = task.Settings["FaxSettings"].ParamValueMultipleString("CoverPage");
                // Each of these fax values is one named entry inside the single FaxSettings
                // parameter, not a setting of its own.
                this.strFaxApplication    = task.Settings["FaxSettings"].ParamValueMultipleString("FaxApplication");
                this.strWinFaxPrinter     = task.Settings["FaxSettings"].ParamValueMultipleString("WinFax Printer");      
                this.strVSIPath           = task.Settings["FaxSettings"].ParamValueMultipleString("VSIPath");
                this.iEmailDelay          = task.Settings["EmailDelay"].ParamValueInt;
                // The statement options matter only for customer documents. Other base types skip
                // reading them, and those settings may not be present for them.
                if (_iBaseType == 1)
                {
                    this.iPeriodLength         = task.Settings["PeriodLength"].ParamValueInt;
                    this.bShowCreditLimit      = task.Settings["ShowCreditLimit"].ParamValueBool;
                }
                this.strGoldFaxPath       = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxOutputPath");
                this.strGoldFaxFMPath     = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxFMPath");
                this.strGoldFaxFMExt      = task.Settings["FaxSettings"].ParamValueMultipleString("GolfFaxExtension");
                
                // The fax helper files are prepared once before the loop. FaxReport then reuses
                // the same VSIFax object or GoldFax paths for every row.
                if (this.strMethod == "Fax" && strFaxApplication == "VSIFax")
                {
                    this.SetUpVSIFiles();
                }
                if (this.strMethod == "Fax" && strFaxApplication == "GoldFax")
                {
                    this.SetUpGoldFaxFiles();
                }

                // The report service is started once, and this same rptRPF object renders every
                // document in the loop.
                rptRPF.InitService();                
                
                // Get documents and do whatever task wants 
                sql = new DG.DB.SQLString();
                // The procedure chooses the rows to send from the send method, the document-type
                // bitmask, the branch, customer and vendor filters, and the base type.
                sql.Append("EXEC agnt_SHDocQSend [@vs_SendMethod], [@vs_DocTypes], [@vs_BranchWhere], [@vs_EInfoURL], [@vb_EInfoUsersOnly], [@vs_CustomerWhere], [@vs_VendorWhere], [@BaseTypeID]");
                sql.addString("@vs_SendMethod",          task.Settings["SendMethod"].ParamValueString);
                sql.addString("@vs_DocTypes",            task.Settings["DocTypes"].ParamValueString);
                sql.addString("@vs_BranchWhere",         task.Settings["BranchFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
                sql.addString("@vs_EInfoURL",            task.Settings["eInfoURL"].ParamValueString);
                sql.addBool("@vb_EInfoUsersOnly",       task.Settings["eInfoUsersOnly"].ParamValueBool);
                // Only the filter for the current base type is filled in. For example, with base
                // type 2 the customer filter is an empty string and the vendor filter comes from
                // VendorFilterState.
                sql.addString("@vs_CustomerWhere",       (_iBaseType == 1 ? task.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData : ""));
                sql.addString("@vs_VendorWhere",         (_iBaseType == 2 ? task.Settings["VendorFilterState"].ParamValueXMLFilterStateToWhereWithDialogData : ""));
                sql.addInt("@BaseTypeID",               _iBaseType);

                string sMsg = string.Empty;
                DG.EA.BL.CoSHDocumentQueuer mSHDQueuer = null;
                try
                {
                    // If no result set is opened, the loop is skipped, but a summary email
                    // reporting 0 documents is still sent.
                    if (DG.DB.Connection.GetNestedResults( sql.getSQLString(), out res ))
                    {
                        // The queuer is created only when rows exist. It moves successful rows to
                        // history and records failures against their DocumentQueueID.
                        mSHDQueuer = new DG.EA.BL.CoSHDocumentQueuer();
                        // start loop through all pending processes
                        while (res.HasMoreRecords())
                        {
                            // Ok - This is the part the task will have to do when adding new queue types
                            if (_iBaseType == 1)
                            {
                                // The customer ID and the detailed-service-invoice flag are taken
                                // from each row only for customer documents.
                                lCustomerID = res.NZFieldValueInt("CustomerID");
                                bDetailedServiceInvoice = task.Settings["DetailedServiceInvoice"].ParamValueBool;
                            }

                            // Each helper returns an empty string on success, or an error message
                            // that routes the row to PostError.
                            switch (strMethod)  
                            {
                                case "Print":
                                    // Printing always asks for exactly one copy.
                                    sMsg = PrintReport(rptRPF, 1, res.FieldValueForceInt("TypeID"), res.NZFieldValueInt("DocumentID"), lCustomerID, bDetailedServiceInvoice);
                                    break;
                                case "Email":
                                    // The row's EInfoUser flag decides whether the eInfo link goes
                                    // into that recipient's email.
                                    sMsg = EmailReport(rptRPF, res.FieldValueForceInt("TypeID"), res.NZFieldValueInt("DocumentID"), lCustomerID, res.FieldValueString("Description"), res.FieldValueString("Address"), task.Settings["DetailedServiceInvoice"].ParamValueBool, res.NZFieldValueString("SubjectExt"), res.FieldValueBool("EInfoUser"));
                                    break;
                                case "Fax":
                                    sMsg = FaxReport(rptRPF, res.FieldValueForceInt("TypeID"), res.NZFieldValueInt("DocumentID"), lCustomerID, res.FieldValueString("Description"), res.FieldValueString("Address"), res.FieldValueString("ContactName"), task.Settings["DetailedServiceInvoice"].ParamValueBool);
                                    break;
                                case "Export":
                                    // Exports need only the document ID and its export module. The
                                    // customer and report settings are not used.
                                    sMsg = this.ExportOrder(res.NZFieldValueInt("DocumentID"), res.NZFieldValueInt("ExportModuleID"));
                                    break;
                            }
                                
                            // An empty message means the row was sent, so it leaves the queue for
                            // history and is listed as a success.
                            if (sMsg == "") 
                            {	//Document successfully ''printed'' or emailed or faxed						
                                mSHDQueuer.MoveToHistory(res.FieldValueInt("DocumentQueueID"));
                                sbPrinted.Append(res.FieldValueString("Description"));
                                if (res.FieldValueString("Address") != "")
                                {
                                    sbPrinted.Append(" : " + res.FieldValueString("Address") + "\r\n");
                                }
                                sbPrinted.Append("\r\n");
                                iPrinted++;                         
                            }
                            else 
                            {	//Error when printing or emailing or faxing
                                //Can&apos;t print a document
                                mSHDQueuer.PostError(res.FieldValueInt("DocumentQueueID"),sMsg);
                                // Each failure line ends with " : " and the error message, so the
                                // summary shows why each document failed.
                                strNotPrintedDesc += res.FieldValueString("Description");   
                                if (res.FieldValueString("Address") != "")
                                {
                                    strNotPrintedDesc += " : " + res.FieldValueString("Address") + "\r\n";
                                }
                                strNotPrintedDesc += " : " + sMsg + "\r\n";
                                iNotPrinted++;  
                            }
                            // Moves to the next row. Without this call the loop would process the
                            // same row again and never finish.
                            res.MoveNext();
                        }// end loop through all pending processes
                        sql = null;
                    }// loaded open pending items
                }
                finally
                {
                    // Closes the results even when sending throws, before the fax files are moved
                    // and the summary is sent.
                    DG.DB.Connection.CloseResults(res);
                }
                res = null;
                sql = null;
                rptRPF = null;
                // The GoldFax output is moved to its pickup location only after every document in
                // the queue has been written.
                if (this.strMethod == "Fax" && strFaxApplication == "GoldFax")
                {
                    this.MoveGoldFaxFileToFM();
                }

                //Send out notification email
                string strMailMessage = string.Empty;
                // The summary wording is built from the send method. For example, 3 successes sent
                // by "Email" give "3 documents have been emailed from the document queue:", and 1
                // success sent by "Print" gives "1 document has been printed …".
                strMailMessage = iPrinted.ToString() + " document" + (iPrinted == 1 ? " has " : "s have ") + "been " + strMethod.ToLower() + "ed from the document queue:";
                strMailMessage = strMailMessage + "\r\n\r\n" + sbPrinted.ToString() + "\r\n\r\n";
                if (iNotPrinted > 0)
                {
                    // The failure section is added only when at least one document failed. It is
                    // singular for one failure, such as "1 document failed to fax".
                    strMailMessage = strMailMessage + iNotPrinted.ToString() + " document" + (iNotPrinted == 1 ? "" : "s") + " failed to " + strMethod.ToLower() + " from the document queue:";
                    strMailMessage = strMailMessage + "\r\n\r\n" + strNotPrintedDesc + "\r\n";
                }
                // The summary goes to the notification address with the task name as its subject.
                // It is sent with no attachments and uses the configured delay.
                TaskUtils.SendEMail (strNotificationEmail, task.TaskName, strMailMessage, false , "", "", this.iEmailDelay, "", strEmailFrom);
            }
            finally
            {
                DG.DB.Connection.CloseResults( res );
                res = null;
                sql = null;
                rptRPF = null;
            }
        }

        /// <summary>
        /// Selects the printer, sets the copy count and prints the report for the document type
        /// using the printer destination. Any exception becomes "Error: " plus its message. A
        /// document type with no matching case prints nothing and returns an empty string.
        /// </summary>
        private string PrintReport(RPF.CoReportRPF rptRPF, int iCopies, int iDocType, int lID, int lCustomerID, bool bPrintDetails)
        {
            string strMsg = string.Empty;
            try
            {
                strMsg = string.Empty;
                string strOut = string.Empty;

                // The printer is selected again on every call, because each document can be
                // printed through the shared rptRPF object.
                this.SetPrinter(rptRPF, strPrinter);
                rptRPF.Copies = iCopies;

                switch (iDocType)  
                {
                    case (int)TaskConsts.DOCQ_TYPE.SalesQuote:
                        rptRPF.SO.SalesQuote(null, lID, "", CoRPReportDirect.ReportDestination.Printer, false);
                        break;
                    case (int)TaskConsts.DOCQ_TYPE.SalesOrder:
                        rptRPF.SO.SalesOrder(null, lID, "", CoRPReportDirect.ReportDestination.Printer, false);
                        break;
                    case (int)TaskConsts.DOCQ_TYPE.SalesInvoice:
                        rptRPF.SO.SalesInvoice(null, lID, "", "", CoRPReportDirect.ReportDestination.Printer, ref strOut, "0", false);
                        break;
                    case (int)TaskConsts.DOCQ_TYPE.ServiceInvoice:
                        rptRPF.SC.ServiceInvoice(null , lID, "", CoRPReportDirect.ReportDestination.Printer, ref strOut, false, false, bPrintDetails);
                        break;
                    case (int)TaskConsts.DOCQ_TYPE.ContractInvoice:
                    case (int)TaskConsts.DOCQ_TYPE.ContractProposal:
                        // A contract invoice and a contract proposal share one report call and
                        // differ only in the field value and the WHERE clause. For example,
                        // invoice 42 gives " WHERE a.InvoiceID = 42" with 0, and proposal 42 gives
                        // " WHERE q.ProposalID = 42" with 1.
                        int iFieldConsant = 0;
                        string strWhere = " WHERE a.InvoiceID = " + lID.ToString();

                        if (iDocType == (int)TaskConsts.DOCQ_TYPE.ContractProposal)
                        {
                            iFieldConsant = 1;
                            strWhere = " WHERE q.ProposalID = " + lID.ToString();
                        }

                        DG.EA.BL.CoARInvoice mARInvoice = new DG.EA.BL.CoARInvoice();
                        // Loads the report definitions for this invoice or proposal. Printing uses
                        // only the primary definition.
                        mARInvoice.LoadReportDefinitions(lID, iDocType == (int)TaskConsts.DOCQ_TYPE.ContractProposal);

                        rptRPF.SC.ContractInvoiceDefinition(null, lID, mARInvoice.PrimaryReportDefinitionID, DG.Utils.Consts.ReportExportFormatType.PDF, iFieldConsant, strWhere, CoRPReportDirect.ReportDestination.Printer, ref strOut, false, mARInvoice.PrimaryReportDefinitionUseCustomReportFolder, mARInvoice.PrimaryReportDefinitionIsSystem);

                        break;
                    case (int)TaskConsts.DOCQ_TYPE.MiscChargeInvoice:
                        rptRPF.AR.MiscChargeInvoice(null, lID, "", RPF.CoRPReportDirect.ReportDestination.Printer, ref strOut, false);
                        break;
                    case (int)TaskConsts.DOCQ_TYPE.CustomerStatement:
                        // The statement parameters are added just before the report runs and
                        // cleared in the finally. Without the clear, the next statement run on the
                        // shared rptRPF would collect a second copy of each parameter.
                        try
                        {
                            this.SetCustomerStatementParams(rptRPF);
                            rptRPF.AR.ARStatement(null, lCustomerID, "", RPF.CoRPReportDirect.ReportDestination.Printer,
                                ref strOut, null, false);
                        }
                        finally
                        {
                            rptRPF.AR.ExParams.Clear();
                        }
                        break;
                    case (int)TaskConsts.DOCQ_TYPE.PurchaseOrder:
                        rptRPF.PO.PurchaseOrder(null, lID , "", CoRPReportDirect.ReportDestination.Printer, ref strOut, false, false);
                        break;

                }
            }
            catch (System.Exception e)
            {
                strMsg = "Error: " + e.Message;
            }
            return strMsg;
        }
        
        /// <summary>
        /// Selects the printer by name on the shared report object before a print job.
        /// </summary>
        private void SetPrinter(CoReportRPF rptRPF, string strPrinter)
        {		
		    rptRPF.SelectPrinter(strPrinter);
	    }
        
        /// <summary>
        /// Adds two exception parameters to the AR report: the credit-limit flag as 1 or 0 and the
        /// period length. The caller must clear ExParams after the report runs.
        /// </summary>
        private void SetCustomerStatementParams(RPF.CoReportRPF rptRPF)
        {
            clsCoRPExceptionParam ep = new clsCoRPExceptionParam();
            ep.SetName = "ChkCreditLimit";
            ep.SetValue = this.bShowCreditLimit ? 1 : 0;
            rptRPF.AR.ExParams.Add(ep);
            ep = null;
            ep = new clsCoRPExceptionParam();
            ep.SetName = "@vi_PeriodLength";
            ep.SetValue = this.iPeriodLength;
            rptRPF.AR.ExParams.Add(ep);
        }
        
        /// <summary>
        /// Looks up the export module's name from its ID, starts the module with a database
        /// connection string and a comma-joined session string, and exports the order without a UI.
        /// It returns an empty string on success, the module's message when the export returns
        /// false, and the localized failure text plus the exception message when it throws.
        /// </summary>
        private string ExportOrder(int iID, int iExportModuleID)
        {
            string strMsg = "";
            string strStatus = ""; // need this var here for old way of getting export message back
            string strConnection = "user id=" + Common.SqlUserName + ";password=<<" + Common.SqlPassword + ">>;data source=" + Common.SqlServerName + ";persist security info=False;initial catalog=" + Common.CompanyDatabase;
            // The session string joins the company, user name, password and the running version as
            // Major.Minor.Build, separated by commas.
            string strUIStuff = Common.Company + "," + Common.AppUserName + "," + Common.AppPassword + "," + Common.ExecutingAppVersion.Major.ToString() + "." + Common.ExecutingAppVersion.Minor.ToString() + "." + Common.ExecutingAppVersion.Build.ToString();
            string strModuleName = DG.DB.Connection.GetSingleDBValueNZString("ModuleName", "SHExportModules", "SHExportModuleID=" + iExportModuleID.ToString());
            
            DG.Utils.LBI.IExportModExport oMod = DG.Utils.LBI.ExportMod.GetExportModExport(strModuleName);
            
            try
            {
                oMod.Init(strConnection, strUIStuff, iExportModuleID);                
                // A false return copies the module's message into the status, which the caller
                // posts as the row's error. Only a true return runs the PO export update.
                if (!oMod.ExportPONoUI(iID, ref strMsg)) 
                {
                    strStatus = strMsg;
                }
                else
                {
                    DG.EA.BL.CoConnection.Instance.PO.CreateOrder().RunPOExportUpdate(iExportModuleID, iID);
                }
            }
            catch ( System.Exception ex ) 
            {
                strStatus = DG.Resources.Strings.StringGet( ME_NAME, "POFailedToExportMessage" ) + " - " + ex.Message;
                strMsg = strStatus;
            }
            oMod = null;
            return strStatus;
        }        
        
        /// <summary>
        /// Renders the document to one or more files, builds an HTML body and sends it to the row's
        /// address with those files attached. The document is then marked as sent. Any exception
        /// becomes "Error: " plus its message.
        /// </summary>
        private string  EmailReport(RPF.CoReportRPF rptRPF, int iDocType, int lID, int lCustomerID, string strDescription, string strEmail, bool bPrintDetails, string sSubjectExt, bool bShowLink)
        {
            string strMsg = string.Empty;
            try
            {
                strMsg = string.Empty;

                string msgBody = string.Empty;
                string sLinkText = "";
                // For contract documents sent by email, this can hold several file paths separated
                // by ";".
                string attachments = this.MakePDF(rptRPF, iDocType, lID, lCustomerID, bPrintDetails);
                // The link is added only when the recipient is an eInfo user and a URL is
                // configured.
                if (bShowLink && this.streInfoURL.Length > 0)
                {
                    sLinkText = "<br /><a href=\"" + this.streInfoURL + "\">" + this.streInfoURL + "</a><br />";
                }
                // The message's CRLF line breaks become <br /> tags, so the text keeps its lines
                // in the HTML body.
                msgBody = "<html><body>" 
                        + strMessage.Replace("\r\n", "<br />") + sLinkText + "<br />"
                        + "Attached: " + strDescription
                        + "</body></html>";

                // The subject is trimmed so that an empty extension leaves no trailing space. For
                // example, "Invoice" plus "" gives "Invoice".
                TaskUtils.SendEMail(strEmail, (strSubject + " " + sSubjectExt).Trim(), msgBody, true, "", strEmailBCCAddress, this.iEmailDelay, attachments, this.strEmailFrom) ;
                this.MarkAsSent(iDocType, lID, (int)TaskConsts.DOCQ_SENT_METHOD.Email, strEmail);
            }
            catch (System.Exception e) 
            {
                strMsg = "Error: " + e.Message;
            }
            return strMsg;
        }

        /// <summary>
        /// Renders the document to a file, renames a .tmp file to .pdf and sends it with the
        /// configured fax application, then records the fax number as the sent method. Any
        /// exception becomes "Error:" plus its message.
        /// </summary>
        private string FaxReport(RPF.CoReportRPF rptRPF, int iDocType, int lID, int lCustomerID, string strDescription, string strFaxNumber, string strFaxToAttn, bool bPrintDetails)
        {
            string strMsg = string.Empty;
            try
            {
                strMsg = string.Empty;
                string attachment = this.MakePDF(rptRPF, iDocType, lID, lCustomerID, bPrintDetails);

                // having issues with the file not being readonly so I need to copy the file and make readonly
                //then delete the original file for vsifax, gold fax and win fax

                string strAttachment = attachment.Replace(".tmp", ".pdf");
                // Replace changes every ".tmp" in the path, so "rpt1.tmp" becomes "rpt1.pdf". A
                // path without ".tmp" is used as it is and is not copied.
                if (attachment != strAttachment)
                {
                    // File.Copy without the overwrite flag throws if the .pdf file already exists.
                    // That exception ends up as this row's error message.
                    System.IO.File.Copy(attachment, strAttachment);
                    System.IO.File.Delete(attachment);
                }
                // The fax application value chooses the sender. An unmatched value sends nothing
                // and leaves strMsg empty.
                switch (this.strFaxApplication)
                {
                    case "MSFax":
                        {
                            FaxUtils.MSFax objMSFax = new FaxUtils.MSFax();
                            objMSFax.CoverPage = this.strCoverPage;
                            objMSFax.Message = this.strMessage;
                            objMSFax.Subject = this.strSubject;
                            strMsg = objMSFax.SendMSFax(strAttachment, strDescription, strFaxNumber, strFaxToAttn);
                            break;
                        }
                    case "WinFax":
                        {
                            FaxUtils.WinFax objWinFax = new FaxUtils.WinFax();
                            objWinFax.Message = this.strMessage;
                            objWinFax.Subject = this.strSubject;
                            objWinFax.CoverPage = this.strCoverPage;
                            objWinFax.Attn = strFaxToAttn;
                            // This send returns no message, so this branch reports success unless
                            // it throws.
                            objWinFax.SendWinFax(strAttachment, strFaxNumber);
                            break;
                        }
                    case "VSIFax":
                        {
                            // Uses the VSIFax object that SetUpVSIFiles created before the loop.
                            strMsg = this.vsifax.SendVSIFax(strAttachment, strFaxNumber);
                            break;
                        }
                    case "GoldFax":
                        {
                            // Receives the FM file and paths that SetUpGoldFaxFiles stored in the
                            // fields.
                            FaxUtils.GoldFax objFax = new FaxUtils.GoldFax();
                            objFax.GoldFaxFMExt = this.strGoldFaxFMExt;
                            objFax.GoldFaxFMFile = this.strGoldFaxFMFile;
                            objFax.GoldFaxFMPath = this.strGoldFaxFMPath;
                            objFax.GoldFaxPath = this.strGoldFaxPath;
                            strMsg = objFax.SendGoldFax(strAttachment, strFaxNumber);
                            break;
                        }
                }

                this.MarkAsSent(iDocType, lID, (int)TaskConsts.DOCQ_SENT_METHOD.Fax, strFaxNumber);
            }
            catch (System.Exception ex)
            {
                strMsg = "Error:" + ex.Message;
            }
            return strMsg;
        }

        /// <summary>
        /// Renders the document to a file and returns its path, or an empty string for a document
        /// type with no matching case.
        /// </summary>
        private string MakePDF(CoReportRPF rptRPF, int iDocType, int lID, int lCustomerID, bool bPrintDetails)
        {
            string strOut = "";

            switch (iDocType)
            {
                case (int)TaskConsts.DOCQ_TYPE.SalesQuote:
                    rptRPF.SO.SalesQuote(null, lID, "", RPF.CoRPReportDirect.ReportDestination.File, ref strOut);
                    break;
                case (int)TaskConsts.DOCQ_TYPE.SalesOrder:
                    rptRPF.SO.SalesOrder(null, lID, "", RPF.CoRPReportDirect.ReportDestination.File, ref strOut);
                    break;
                case (int)TaskConsts.DOCQ_TYPE.SalesInvoice:
                    rptRPF.SO.SalesInvoice(null, lID, "", "", RPF.CoRPReportDirect.ReportDestination.File, ref strOut, 
                        "0", false);
                    break;
                case (int)TaskConsts.DOCQ_TYPE.ServiceInvoice:
                    rptRPF.SC.ServiceInvoice(null, lID, "", RPF.CoRPReportDirect.ReportDestination.File, ref strOut, true, false, bPrintDetails);
                    break;
                case (int)TaskConsts.DOCQ_TYPE.ContractInvoice:
                case (int)TaskConsts.DOCQ_TYPE.ContractProposal:
                    
                    int iFieldConsant = 0;
                    string strWhere = " WHERE a.InvoiceID = " + lID.ToString();
                    if (iDocType == (int)TaskConsts.DOCQ_TYPE.ContractProposal)
                    {
                        iFieldConsant = 1;
                        strWhere = " WHERE q.ProposalID = " + lID.ToString();
                    }

                    DG.EA.BL.CoARInvoice mARInvoice = new DG.EA.BL.CoARInvoice();
                    mARInvoice.LoadReportDefinitions(lID, iDocType == (int)TaskConsts.DOCQ_TYPE.ContractProposal);

                    // For contract documents the primary definition is always rendered as PDF
                    // first.
                    rptRPF.SC.ContractInvoiceDefinition(null, lID, mARInvoice.PrimaryReportDefinitionID, DG.Utils.Consts.ReportExportFormatType.PDF, 
                        iFieldConsant, strWhere, RPF.CoRPReportDirect.ReportDestination.File, ref strOut, true, mARInvoice.PrimaryReportDefinitionUseCustomReportFolder, mARInvoice.PrimaryReportDefinitionIsSystem);

                    // Email also gets one file for each report definition. A CrystalExportFormatID
                    // of 2 renders as plain text, and every other ID renders as PDF. For example,
                    // a primary file A and definitions B and C give "A;B;C".
                    if (strMethod == "Email")
                    {
                        string tempOut = string.Empty;
                        for (int i = 0; i < mARInvoice.ReportDefinitions.Count; i++)
                        {
                            DG.Utils.Consts.ReportExportFormatType putFormatType = DG.Utils.Consts.ReportExportFormatType.PDF;
                            switch (mARInvoice.ReportDefinitions[i].CrystalExportFormatID)
                            {
                                case 2:
                                    putFormatType = DG.Utils.Consts.ReportExportFormatType.PlainTextP; 
                                    break;
                                default:
                                    putFormatType = DG.Utils.Consts.ReportExportFormatType.PDF; 
                                    break;
                            }
                            rptRPF.SC.ContractInvoiceDefinition(null, lID, mARInvoice.ReportDefinitions[i].ReportDefinitionID, putFormatType, 
                                iFieldConsant, strWhere, RPF.CoRPReportDirect.ReportDestination.File, ref tempOut, true, mARInvoice.ReportDefinitions[i].UseCustomReportFolder, mARInvoice.ReportDefinitions[i].IsSystem);
                            // The separator is added only after an existing path, so the list
                            // never starts with ";".
                            if (strOut.Length > 0)
                                strOut += ";";
                            strOut += tempOut;
                            // Clears the output path so the next definition's render starts with
                            // an empty string.
                            tempOut = string.Empty;
                        }
                    }
                    break;
                case (int)TaskConsts.DOCQ_TYPE.MiscChargeInvoice:
                    rptRPF.AR.MiscChargeInvoice(null, lID, "", RPF.CoRPReportDirect.ReportDestination.File, ref strOut);
                    break;
                case (int)TaskConsts.DOCQ_TYPE.CustomerStatement:
                    // As in PrintReport, the statement parameters are cleared in the finally so
                    // the shared report object starts clean next time.
                    try
                    {
                        this.SetCustomerStatementParams(rptRPF);
                    rptRPF.AR.ARStatement(null, lCustomerID, "", RPF.CoRPReportDirect.ReportDestination.File, 
                        ref strOut, null, false);
                    }
                    finally
                    {
                        rptRPF.AR.ExParams.Clear();
                    }
                    break;
                case (int)TaskConsts.DOCQ_TYPE.PurchaseOrder:
                    rptRPF.PO.PurchaseOrder(null, lID, "", CoRPReportDirect.ReportDestination.File, ref strOut, false, false);
                    break;

            }
            return strOut;
        }
						
	    //VSIFax
	    private void SetUpVSIFiles()
	    {
		    // Creates the VSIFax object that FaxReport reuses for every document, gives it the
		    // configured path and prepares its files.
		    this.vsifax = new FaxUtils.VSIFax();
		    this.vsifax.VSIPath = this.strVSIPath;
		    this.vsifax.VSIBatFile = this.strVSIBatFile;
		    this.vsifax.SetUpVSIFiles();
	    }
	    
	    //GoldFax
	    private void MoveGoldFaxFileToFM()
	    {
		    // Runs after the loop with the FM file and path that SetUpGoldFaxFiles stored earlier.
		    FaxUtils.GoldFax objFax = new FaxUtils.GoldFax();
		    objFax.GoldFaxFMExt = strGoldFaxFMExt;
		    objFax.GoldFaxFMFile = strGoldFaxFMFile;
		    objFax.GoldFaxFMPath = strGoldFaxFMPath;
		    objFax.MoveGoldFaxFileToFM();
	    }

	    private void SetUpGoldFaxFiles()
	    {
		    // Passes the configured GoldFax values to a helper, has it prepare the files, and
		    // copies back the file and path values it leaves. FaxReport and MoveGoldFaxFileToFM
		    // then use these returned values.
		    FaxUtils.GoldFax objFax = new FaxUtils.GoldFax();
		    objFax.GoldFaxFMExt = this.strGoldFaxFMExt;                        
		    objFax.GoldFaxFMFile = this.strGoldFaxFMFile;
            objFax.GoldFaxFMPath = this.strGoldFaxFMPath;
		    objFax.GoldFaxPath = this.strGoldFaxPath;
		    objFax.SetUpGoldFaxFiles();
            this.strGoldFaxFMFile = objFax.GoldFaxFMFile;
            this.strGoldFaxFMPath = objFax.GoldFaxFMPath;
		    this.strGoldFaxPath = objFax.GoldFaxPath;
		    objFax = null;
	    }
	    /// <summary>
	    /// Records a print note only for invoice-type documents with a positive ID, by calling
	    /// SHCreatePrintNote with the current user, the method code and the address or number used.
	    /// Quotes, orders, statements and purchase orders record nothing.
	    /// </summary>
	    private void MarkAsSent(int iDocType, int lInvoiceID, int iMethod, string sMethodValue)
	    {
		    try
		    {
			    switch (iDocType) 
			    {
				    case (int)TaskConsts.DOCQ_TYPE.SalesInvoice:
                    case (int)TaskConsts.DOCQ_TYPE.ServiceInvoice:
				    case (int)TaskConsts.DOCQ_TYPE.ContractInvoice:
				    case (int)TaskConsts.DOCQ_TYPE.MiscChargeInvoice:
                    {
                        if (lInvoiceID > 0)
                        {
						    DG.DB.Command cmd = new DG.DB.Command();
						    cmd.SetProcedure("SHCreatePrintNote", 4);
						    cmd.AddID("@InvoiceID", lInvoiceID);
						    cmd.AddString("@UserID", Common.AppUserName, 8);
						    cmd.AddInt("@Method", iMethod);
						    // The address or number is cut to at most 50 characters. For example,
						    // a 60-character address keeps only its first 50.
						    cmd.AddString("@MethodValue", sMethodValue.Substring(0, Math.Min(sMethodValue.Length, 50)), 50);
						    DG.DB.Connection.ExecuteCommand(cmd);
                        }
					    break;
				    }
			    }
		    }
		    finally
		    { }
	    }

        /// <summary>
        /// Expands the saved DocTypes bitmask into one boolean setting per document type. For
        /// example, 73 = 64 + 8 + 1 sets SalesInvoice, ServiceInvoice and CustomerStatement. Bit
        /// 128 is not mapped back to a setting. Exceptions are ignored, and the method always
        /// returns true.
        /// </summary>
        public override bool PostLoadParams(CoVWTask task)
        {
            try 
            { 
                if (task.Settings.ParamExists( "DocTypes" ))
                {
                    int iDocType = (task.Settings["DocTypes"].ParamValueInt) ;
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.SalesInvoice.ToString()].ParamValueBool       = ((iDocType & 1) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.SalesQuote.ToString()].ParamValueBool         = ((iDocType & 2) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.SalesOrder.ToString()].ParamValueBool         = ((iDocType & 4) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.ServiceInvoice.ToString()].ParamValueBool     = ((iDocType & 8) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.ContractInvoice.ToString()].ParamValueBool    = ((iDocType & 16) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.MiscChargeInvoice.ToString()].ParamValueBool  = ((iDocType & 32) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.CustomerStatement.ToString()].ParamValueBool  = ((iDocType & 64) > 0);
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.PurchaseOrder.ToString()].ParamValueBool      = ((iDocType & 256) > 0);
                }
            }
            catch
            {}

            return true;
        }

        /// <summary>
        /// Rebuilds DocTypes from the per-type booleans, then checks the email delay, the statement
        /// period and the printer. It throws ValidationFieldValueException for a value it rejects.
        /// </summary>
        public override bool PreSaveParams(CoVWTask task)
        {
            try 
            { 
                int iDocType = 0;
                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.SalesInvoice.ToString()].ParamValueBool)
                {
                    iDocType |= 1;
                }

                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.SalesQuote.ToString()].ParamValueBool)
                {
                    iDocType |= 2;
                }

                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.SalesOrder.ToString()].ParamValueBool)
                {
                    iDocType |= 4;
                }
                
                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.ServiceInvoice.ToString()].ParamValueBool)
                {
                    iDocType |= 8;
                }

                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.ContractInvoice.ToString()].ParamValueBool)
                {
                    // One contract-invoice checkbox sets two bits, 16 and 128. For example,
                    // contract invoice plus purchase order saves 16 | 128 | 256 = 400.
                    iDocType |= 16;
                    iDocType |= 128;
                }

                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.MiscChargeInvoice.ToString()].ParamValueBool)
                {
                    iDocType |= 32;
                }

                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.CustomerStatement.ToString()].ParamValueBool)
                {
                    iDocType |= 64;
                }

                if (task.Settings[TaskConsts.DOCQ_TYPE_BF.PurchaseOrder.ToString()].ParamValueBool)
                {
                    iDocType |= 256;
                }
                task.Settings.AddOrUpdateInt("DocTypes", iDocType);
            }
            catch
            {}

            // A delay below 1 second with the delay switched on is rejected only for email. For
            // print or fax, the delay is switched off and reset to 0.
            if (task.Settings["UseEmailDelay"].ParamValueBool && task.Settings["EmailDelay"].ParamValueInt < 1)
            {
                if (task.Settings["SendMethod"].ParamValueString == "Email")
                {
                    throw new DG.Exceptions.ValidationFieldValueException("The email delay is invalid.  Enter the number of seconds to delay between sending email as a postive value.");
                }
                else
                {
                    task.Settings["UseEmailDelay"].ParamValueBool = false;
                    task.Settings["EmailDelay"].ParamValueInt     = 0;
                }
            }
            
            // Checks the DocTypes value stored above. If building the bitmask threw, the value
            // saved earlier is checked instead.
            if ((task.Settings["DocTypes"].ParamValueInt & 64) > 0 
                && task.Settings["PeriodLength"].ParamValueInt < 1)
            {
                throw new DG.Exceptions.ValidationFieldValueException("The period length for customer statements must be greater than zero.");
            }

            // A printer is required only when the send method is Print.
            if (task.Settings["SendMethod"].ParamValueString == "Print" && string.IsNullOrEmpty(task.Settings["Printer"].ParamValueString))
            {
                throw new DG.Exceptions.ValidationFieldValueException("The printer cannot be blank.");
            }

            return true;
        }

        /// <summary>
        /// Writes one labelled radio button for each send method and appends a script that shows
        /// only the matching settings tab and enables or disables the email fields. The script
        /// placeholders are filled after it is appended to sbScript.
        /// </summary>
        public override int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HtmlUtils.HTMLFragment fragHTML, StringBuilder sbScript)
        {            
            fragHTML.Append("<label id='[@LblID]' class='dg-label' >").AppendElementValue(param.Display).Append("</label>");
            
            string[] sSendMethodValues = new string[] {   "Print=Print"
                                                        , "Email=Email"
                                                        , "Fax=Fax"
                                                        };

            string sName                            = helper.GetParamKey(param);
            string strGrpName                       = sName;
            System.Collections.Generic.Dictionary<string, string> dockeyIds = new System.Collections.Generic.Dictionary<string, string>();

            foreach (string sKeys in sSendMethodValues)
            {
                // Splits each entry at "=": for "Email=Email", the part before is the label key
                // and ID suffix, and the part after is the value that is posted and compared.
                string[] sCur = sKeys.Split('=');

                // The button whose value equals the saved send method is rendered as checked, so a
                // saved "Fax" checks the Fax button.
                string checkedAttr = (param.ParamValueString == sCur[1] ? "checked" : "");

                // Every button in the group shares the parameter key as its name, and each gets
                // its own ID such as key_Print.
                string sClientID    = sName + "_" + sCur[0];
                string sClientLblID = "lbl_" + sClientID;
                string sText        = task.TaskObject.Localize( sCur[0] , DG.Resources.Ops.LBLTEXT);

                // Maps each method to its button ID so the script's [@optPrint], [@optEmail] and
                // [@optFax] placeholders can be replaced later.
                dockeyIds.Add(sCur[0], sClientID);
                // Var order   1     2    
                // Control    >ID   =txt  >
                HtmlUtils.HTMLFragment txtCntl = new HtmlUtils.HTMLFragment("<input type='radio' name='[@NAME]' id='[@ID]' value='[@Value]' class='SendMethod dg-radio [@DependsClass]' [@DependsOn] [@DependsInverse] [@Checked] />")
                                                            .SetAttributeValue("[@Checked]"       , checkedAttr)
                                                            .SetAttributeValue("[@NAME]"          , strGrpName)
                                                            .SetAttributeValue("[@ID]"            , sClientID)
                                                            .SetAttributeValue("[@Value]"         , sCur[1]);

                // Generate the label for the control
                // Var order   1     2         3
                // Label     >ID   >class     =LblText    >
                HtmlUtils.HTMLFragment txtLbl = new HtmlUtils.HTMLFragment("<label for='[@ID]' id='[@LblID]' class='dg-label dg-label-checkbox'>[@CTRL] [@Label]</label>")
                                                .SetAttributeValue("[@ID]",         sClientID)
                                                .SetAttributeValue("[@LBLID]",      sClientLblID)
                                                .SetElementValue("[@Label]",        sText)
                                                .SetElementHtml("[@CTRL]", txtCntl);

                fragHTML.Append( txtLbl.ToString() );
            } // end foreach (string sKeys in sSendMethodValues)
            // Collects the client keys of the subject, message and eInfo fields so the script can
            // enable or disable them.
            System.Collections.Generic.Dictionary<string, string> varKeys = new System.Collections.Generic.Dictionary<string, string>();

            varKeys.Add("Subject"               , helper.GetParamKey(task.Settings["Subject"]));
            varKeys.Add("Message"               , helper.GetParamKey(task.Settings["Message"]));
            varKeys.Add("eInfoURL"              , helper.GetParamKey(task.Settings["eInfoURL"]));
            varKeys.Add("eInfoUsersOnly"        , helper.GetParamKey(task.Settings["eInfoUsersOnly"]));

            // Print hides the email and fax tabs and disables all four fields. Email shows its tab
            // and enables all four. Fax shows its tab and enables only the subject and message.
            // The function runs once after the page starts and again on each click of a
            // send-method button.
            sbScript.Append(@"
function _setSendMethodState(){
    var bSelected = false;
    if( $('#[@optPrint]').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), true, bSelected);

        $('#[@Subject]').prop('disabled', true);
        $('#[@Message]').prop('disabled', true);
        $('#[@eInfoURL]').prop('disabled', true);
        $('#[@eInfoUsersOnly]').prop('disabled', true);

    } else if( $('#[@optEmail]').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), true, bSelected);

        $('#[@Subject]').prop('disabled', false);
        $('#[@Message]').prop('disabled', false);
        $('#[@eInfoURL]').prop('disabled', false);
        $('#[@eInfoUsersOnly]').prop('disabled', false);

    } else if( $('#[@optFax]').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), true, bSelected);

        $('#[@Subject]').prop('disabled', false);
        $('#[@Message]').prop('disabled', false);
        $('#[@eInfoURL]').prop('disabled', true);
        $('#[@eInfoUsersOnly]').prop('disabled', true);
    }    
}
DG.page.registerPostInitFunction('PostInitSendMethod', function(){
    $('.SendMethod').on('click', function(){
        _setSendMethodState();
    });
    _setSendMethodState();
});
");
            // Replace works on the whole sbScript builder, so any placeholder with these names
            // anywhere in it is replaced.
            sbScript.Replace("[@optPrint]", dockeyIds["Print"])
                    .Replace("[@optEmail]", dockeyIds["Email"])
                    .Replace("[@optFax]", dockeyIds["Fax"]);

            // The localized tab titles are filtered for a single-quoted JavaScript string, because
            // the script passes them inside single quotes to tabFindByTitle.
            sbScript.Replace("[@TextPrintTab]", HtmlUtils.FilterJavascriptValue( task.TaskObject.Localize( "PrintSettings" , DG.Resources.Ops.LBLTEXT ) , "'")  )
                    .Replace("[@TextEmailTab]", HtmlUtils.FilterJavascriptValue( task.TaskObject.Localize( "EmailSettings" , DG.Resources.Ops.LBLTEXT ) , "'")  )
                    .Replace("[@TextFaxTab]", HtmlUtils.FilterJavascriptValue(   task.TaskObject.Localize( "FaxSettings" , DG.Resources.Ops.LBLTEXT ) , "'")  );

            sbScript.Replace("[@Subject]", varKeys["Subject"])
                    .Replace("[@Message]", varKeys["Message"])
                    .Replace("[@eInfoURL]", varKeys["eInfoURL"])
                    .Replace("[@eInfoUsersOnly]", varKeys["eInfoUsersOnly"]);

            return 20;
        }


        /// <summary>
        /// The radio buttons share the parameter key as their name, so the posted form value under
        /// that key is the chosen method, such as "Email".
        /// </summary>
        public override void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, System.Collections.Specialized.NameValueCollection Form)
        {
            param.ParamValueString = helper.ParamValueParseString(Form[helper.GetParamKey(param)]);
        }
        
    }


}
