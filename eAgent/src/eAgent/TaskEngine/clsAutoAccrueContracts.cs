/*
 * Runs one automatic accrual pass over service contracts. OnExecute fixes the billing date at
 * today's midnight and reads test mode from the task settings. GetContractsToAccrue then selects
 * contracts using a query whose filter joins and WHERE clause come from GetWhere, checking out
 * each one that is fully billed. Those IDs are queued in a temporary accrual table, an audit PDF
 * is rendered from it, and outside test mode the queue is posted under a fresh batch number from
 * GetNextBatchNumber. Check-in runs in a finally block, and the email is sent last. The helpers
 * read _oTask, _dtBillingDate and _bTestMode, so they only work after OnExecute has set those
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.DB;
using Xsl = System.Xml.Xsl;
using System.Data;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// Auto Accrue Contract for the eAgent
    /// </summary>
    public class clsAutoAccrueContracts : TaskBase
    {
        /// ********************************************************************
        /// <summary>
        ///     Data
        /// </summary>
        /// ********************************************************************
        #region Data
        private CoVWTask _oTask;
        /// <summary>
        /// Name of the audit PDF; the report call may rename it through its ref argument, and it is
        /// set to empty when the report fails. EmailResults passes it to SendEMail as the
        /// attachment.
        /// </summary>
        private string _strAuditReport = string.Empty;

        /// <summary>
        /// Used as the resource section for every localized string in this class, and as the lookup
        /// key for the task type name.
        /// </summary>
        private const string ME_NAME = "AutoAccrueContracts"; //localization
#pragma warning disable 414
        /// <summary>
        /// Holds the TestMode setting for the current run; when true, no contract is checked out,
        /// nothing is posted and nothing is checked in.
        /// </summary>
        private bool _bTestMode;
        /// <summary>
        /// Starts as the null date and is set at the top of OnExecute; GetWhere,
        /// InsertAutoQAccruals and CreateAccruals all read it.
        /// </summary>
        private DateTime _dtBillingDate = DG.DB.Utils.Basic.DateNull;
        /// <summary>
        /// Default values that Localize replaces as soon as the task is constructed.
        /// </summary>
        private string _sTaskTypeName = ME_NAME;
        private string _sTaskCategoryName = "DecreasingCosts";
#pragma warning restore 414
        #endregion

        /// ********************************************************************
        /// <summary>
        ///     Constructors
        /// </summary>
        /// ********************************************************************
        #region Constructors
        /// <summary>
        /// Creates the task and localizes its names
        /// </summary>
        public clsAutoAccrueContracts()
        {
            // Runs here so that TaskTypeName and TaskCategoryName already return localized text
            // when the admin console lists the task.
            Localize();
        }
        #endregion

        ///* ******************************************************************
        private class ContractsToAccrueProperties
        {
            private int ContractID;


            /// <summary>
            /// One entry per queried contract, used only to build the email. Every field starts as
            /// an empty string, so EmailResults' != "" checks treat any field that was never set as
            /// carrying no problem.
            /// </summary>
            public string ContractNumber = string.Empty;
            public string CustomerName = string.Empty;
            /// <summary>
            /// Set by GetContractsToAccrue when the query reports a message or when the checkout
            /// fails.
            /// </summary>
            public string AccrueErrors = string.Empty;
            public string AccrueWarning = string.Empty;
            public string AccrueMessages = string.Empty;

            public ContractsToAccrueProperties() 
            {
            }

            public ContractsToAccrueProperties(int iContractID) 
            {
                ContractID = iContractID;
            }
        }
        #region Localization
        /// ********************************************************************
        /// <summary>
        ///  Localize
        /// </summary>
        /// ********************************************************************
        private void Localize()
        {
            // The type name is looked up under the ME_NAME key. The category is looked up using
            // its current default value as the key.
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);

        }
        #endregion

        #region Interface
        /// ********************************************************************
        /// <summary>
        /// Shown in the Select Task screen of the eAgent Admin Console
        /// </summary>
        /// ********************************************************************
        override public string TaskTypeName
        {
            get
            {
                return _sTaskTypeName;
            }
        }

        /// ********************************************************************
        /// <summary>
        /// Shown in the Select Task screen of the eAgent Admin Console
        /// </summary>
        /// ********************************************************************
        override public string TaskCategoryName
        {
            get
            {
                return _sTaskCategoryName;
            }
        }

        /// ********************************************************************
        /// <summary>
        ///     Executes the task based upon the parameters set by the user
        /// </summary>
        /// <param name="task">Parameters of current task</param>
        /// ********************************************************************
        override public void OnExecute(CoVWTask task)
        {

            TaskUtils.CrystalRequire();

            // Holds only the IDs that will be accrued and later checked in. The properties list
            // gets every row the query returns, rejected ones included, so the email can show why
            // a contract was skipped.
            List<int> colContractsToAccrue = new List<int>();
            List<ContractsToAccrueProperties> colContractsToAccruePropertiesList = new List<ContractsToAccrueProperties>();
            // Kept in a field because GetWhere, GetContractsToAccrue and EmailResults read the
            // task settings from it.
            _oTask = task;


            // Truncating to the day drops the time part: a run at 14:35 uses midnight of the same
            // day. AddDays(0) leaves the value unchanged.
            _dtBillingDate = DG.Utils.DateUtils.DateTruncate(DateTime.Now.AddDays(0), DG.Utils.DateUtils.DatePart.Day);


            _bTestMode = _oTask.Settings["TestMode"].ParamValueBool;

            // The finally below checks the contracts back in even if the query, the queue insert
            // or the posting throws.
            try
            {
            //fills in colContractsToAccrue, colContractsToAccruePropertiesList; checks out contracts to accrue
            GetContractsToAccrue(ref colContractsToAccrue, ref colContractsToAccruePropertiesList);

            //delete anything in the temp table
            DG.EA.BL.CoConnection.Instance.SC.DeleteAllQAccruals();

            #region GET AUDIT REPORT
            // The queue is emptied just before this call, so it holds only this run's contract
            // IDs. Both the audit report and PostQAccrualsToAccruals read from it.
            DG.EA.BL.CoConnection.Instance.SC.InsertAutoQAccruals(_dtBillingDate, colContractsToAccrue);
            try
            {
                RPF.CoReportRPF oReportRPF = new RPF.CoReportRPF();
                // Default output name; ContractPrebillAudit may replace it through the ref
                // argument.
                _strAuditReport = "AccrualAuditReportEagent.pdf";
                oReportRPF.InitService();
                oReportRPF.SC.ContractPrebillAudit(null, RPF.CoRPReportDirect.ReportDestination.File, ref _strAuditReport); //rename _strAuditReport at same time
            }
            catch (Exception)
            {
                // A report failure does not stop the task: the accruals are still posted, and the
                // email goes out with an empty attachment name.
                _strAuditReport = "";
            }
            #endregion

            ////creates the accruals in the accrual table
            if (!_bTestMode)
            {
                // Posting happens before check-in so the contracts stay locked until their
                // accruals are written. If posting throws, the contracts are still checked in.
                CreateAccruals();
            }
            }
            finally
            {
                ////check the contracts back in
                if (!_bTestMode)
                    CheckInContracts(colContractsToAccrue);
            }


            ////email the results
            try
            {
                // Runs after check-in, so a mail failure can no longer leave contracts locked.
                EmailResults(task.TaskName, colContractsToAccruePropertiesList);
            }
            catch (Exception ex)
            {
                // The error is written to the Windows event log under the "eAgent" source and is
                // not rethrown, so the task itself does not fail because of the email.
                EventLog.WriteEntry("eAgent", DG.Resources.Strings.MessageStringGet(ME_NAME, "TaskFinishedEmailFailed", new object[]{task.TaskName, ex.Message}), EventLogEntryType.Error);
            }

        }
        #endregion

        /// ********************************************************************
        /// <summary>
        ///     Returns all contracts eligible to be accrued
        /// </summary>
        /// <param name="colContractsToAccrue">List of contracts to be accrued (passed back)</param>
        /// <param name="colContractsToAccruePropertiesList">List of contracts to be accrued with properties (passed back)</param>
        /// <remarks>Also checks out the contracts</remarks>
        /// ********************************************************************
        private void GetContractsToAccrue(ref List<int> colContractsToAccrue, ref List<ContractsToAccrueProperties> colContractsToAccruePropertiesList)
        {
            // Declared outside the try so the finally can close it, even if the query fails
            // partway through.
            DG.DB.Results oRs = null;
            try
            {
                int iContractID = 0;
                ContractsToAccrueProperties cTAProp = null;

                SQLString sSQL = new SQLString();

                // The Message column is non-empty, meaning the contract is not fully billed, when
                // all of these hold: the contract is not terminated, its expiry (a far-future date
                // if none is set) falls after the next accrual date, billed-through plus one day
                // (or the last billing date if billed-through is null) falls before the next
                // accrual date, and it is not billed in arrears. Example: billed through day 14
                // with the next accrual on day 16 gives 15 < 16, so a message is set; billed
                // through day 15 gives 16, which is not less, so there is no message. The
                // CORegValues join matches on name only, so without an AccrueOnLastDayOfCycle row
                // no contracts are returned at all.
                sSQL.Append("\r\n" +
                    "SELECT c.ContractID,\r\n" +
                    "    Message = CASE WHEN c.Terminated IS NULL AND \r\n\t\t\t\tISNULL(c.ExpDate,'12/31/2999') > c.BaseNextAccrualDate AND  \r\n\t\t\t\tISNULL(DATEADD(dd,1,c.BaseBilledThruDate),c.BaseLastBillingDate) < c.BaseNextAccrualDate  \r\n\t\t\t\tAND c.BaseArrears = 0  \r\n\t\t\t\tTHEN 'The accrual period has not been fully billed.' ELSE '' END ,  \r\n    cu.CustomerName, \r\n    c.ContractNumber, \r\n    CASE WHEN v.Value = 1 THEN DATEADD(d,-1,c.BaseNextAccrualDate) ELSE c.BaseNextAccrualDate END [AccruedThru],  \r\n    bc.description, \r\n    c.unearnedbalance  \r\nFROM SCContracts c  \r\n    INNER join ARCustomers cu on c.Customerid = cu.Customerid  \r\n    INNER JOIN SCContractcodes cc on cc.ContractCodeID = c.ContractCodeID  \r\n    LEFT JOIN SCBillingcycles bc on c.BaseAccrualCycleID = bc.billingcycleid  \r\n    INNER JOIN SCBillcodes cbc on c.billcodeid = cbc.billcodeid  \r\n    LEFT JOIN ARCustomertypes ct on cu.customertypeid=ct.customertypeid  \r\n    INNER JOIN GLBranches b ON b.BranchID = c.BranchID \r\n    JOIN CORegValues v ON v.Name = 'AccrueOnLastDayOfCycle' \r\n" +
                    "[@Where] ");

                // Replaces the [@Where] placeholder with the filter joins and WHERE text built by
                // GetWhere.
                sSQL.addPreparedString("@Where", GetWhere());

                string sCheckedOutBy  = string.Empty;
                // Placeholder values; CheckOut fills them through its ref arguments, and they are
                // only read when a checkout fails.
                DateTime dtCheckOutDate = DateTime.FromOADate(0d);




                // If the query does not succeed, both lists stay empty. Nothing is then checked
                // out, and EmailResults returns without sending anything.
                if (Connection.ExecuteSQLStringWithRs(sSQL, out oRs))
                {
                    while (oRs.HasMoreRecords())
                    {
                        iContractID = oRs.FieldValueInt("ContractID");
                        cTAProp = new ContractsToAccrueProperties(iContractID);

                        // An empty Message means the accrual period is fully billed, so the
                        // contract may be accrued.
                        if (oRs.FieldValueString("Message").Length == 0)
                        {
                            if (!_bTestMode)//if in testmode, don't even bother checking it out
                            {
                                // The checkout locks the contract for the duration of the run. On
                                // failure, sCheckedOutBy and dtCheckOutDate describe the current
                                // holder, and they are used in the error text below.
                                if (DG.DB.Utils.Core.CheckOut(4, iContractID, ref sCheckedOutBy, ref dtCheckOutDate))
                                {
                                    //if the contract could be checked out, then add it
                                    //to the list
                                    colContractsToAccrue.Add(iContractID);
                                }
                                else
                                {
                                    // The contract is left out of the accrual list but stays in
                                    // the properties list, so the email reports it.
                                    cTAProp.AccrueErrors = "This contract is currently in use." +
                                        "\r\n\tUser: " + sCheckedOutBy + "\r\n\tSince: " + dtCheckOutDate.ToString();
                                }
                            }
                            else
                            {
                                // In test mode the contract is queued without a lock, which
                                // matches OnExecute skipping the check-in in test mode.
                                colContractsToAccrue.Add(iContractID);
                            }
                        }
                        else
                        {
                            cTAProp.AccrueErrors = "This contract has a message ." + "\r\n\tUser: " + oRs.NZFieldValueString("Message");
                        }
                        cTAProp.ContractNumber = oRs.FieldValueString("ContractNumber");
                        cTAProp.CustomerName = oRs.FieldValueString("CustomerName");
                        // Every returned row is added, whether it was accepted or rejected.
                        colContractsToAccruePropertiesList.Add(cTAProp);
                        cTAProp = null;

                        oRs.MoveNext();
                    }
                }
            }
            finally
            {
                // The results are closed even when reading throws. Contracts already checked out
                // by then are checked in by the caller.
                DG.DB.Connection.CloseResults(oRs);
                oRs = null;
            }
        }

        /// ********************************************************************
        /// <summary>
        ///     Builds the "where" clause for determining which contracts to accrue
        /// </summary>
        /// <returns>Query to be run against the database</returns>
        /// ********************************************************************
        private string GetWhere()
        {

            string strContractType         = string.Empty;
            string strDefault              = string.Empty;
            string strContractStateTable   = string.Empty;
            string strCustomerStateTable   = string.Empty;


            if (_oTask.Settings["ContractFilterState"].ParamValueString.Length > 0)
            {
                // A non-empty contract filter adds an inner join to a table built from the filter
                // XML. It is aliased ccf and restricts which contracts can be selected.
                strContractStateTable = " INNER JOIN " + _oTask.Settings["ContractFilterState"].ParamValueXMLFilterStateToTable + " ccf ON ccf.ContractID = c.ContractID ";
            }

            if (_oTask.Settings["CustomerFilterState"].ParamValueString.Length > 0)
            {
                // The customer filter works the same way, joined on customer ID under the alias
                // cf.
                strCustomerStateTable = " INNER JOIN " + _oTask.Settings["CustomerFilterState"].ParamValueXMLFilterStateToTable + " cf ON cf.CustomerID = cu.CustomerID ";
            }
            // The joins must come before WHERE because they follow the query's FROM list. With no
            // filters, the result is just blank padding, then WHERE, then the accruable criteria
            // for the billing date.
            return strCustomerStateTable + " " + strContractStateTable + " WHERE " + DG.EA.BL.CoConnection.Instance.SC.Contracts.AccruableCriteria(_dtBillingDate);

        }

        #region Create Accruals
        /// ********************************************************************
        /// <summary>
        ///     Creates the accruals through the database
        /// </summary>
        /// ********************************************************************
        private void CreateAccruals()
        {
            int iDatePeriod = 0;
            int iPostPeriod = 0;
            // Chosen once, before posting, so that every accrual row from this run shares one
            // batch.
            string sBatchNumber = GetNextBatchNumber(_dtBillingDate);
            
            // Combines the AR post period with the billing date; the resulting date period and
            // post period are both passed to the posting call.
            iDatePeriod = DG.EA.BL.CoConnection.Instance.GL.MakeDatePeriod(DG.EA.BL.CoConnection.Instance.AR.GetPostPeriod(), _dtBillingDate);
            
            ////convert to the post period - this value is what is used when inserting the records into the accrual table
            iPostPeriod = DG.EA.BL.CoConnection.Instance.GL.MakePostPeriod(DG.EA.BL.CoConnection.Instance.AR.GetPostPeriod(), iDatePeriod);
            // Moves the queued rows into the accrual table. In OnExecute this call happens inside
            // the try, so check-in still follows if it throws.
            DG.EA.BL.CoConnection.Instance.SC.PostQAccrualsToAccruals(_dtBillingDate, iDatePeriod, iPostPeriod, sBatchNumber);
            
        }

        /// ********************************************************************
        /// <summary>
        ///     Gets the next batch number
        /// </summary>
        /// <param name="dtmDate">Date the batch number is based on</param>
        /// <returns>yyyyMMdd-x</returns>
        /// ********************************************************************
        public string GetNextBatchNumber(DateTime dtmDate)
        {
            int iBatchNumber = 1;
            string strNextBatchNo = string.Empty;

            do
            {
                // Tries suffixes 1, 2, 3 and so on for the given day. If batches -1 and -2 already
                // exist for that day, the loop returns -3.
                strNextBatchNo = dtmDate.ToString("yyyyMMdd") + "-" + iBatchNumber;
                // The counter is incremented after the candidate string is built, so the value
                // returned is the last candidate tested, not the incremented counter.
                iBatchNumber = iBatchNumber + 1;
            } while (!IsBatchUnique(strNextBatchNo, "AccrualID", "SCAccruals"));

            return strNextBatchNo;
        }

        /// ********************************************************************
        /// <summary>
        ///     Determines if the passed in string is unique for the given field and table
        /// </summary>
        /// <param name="strBatch"></param>
        /// <param name="strField"></param>
        /// <param name="strTable"></param>
        /// <returns></returns>
        /// ********************************************************************
        private bool IsBatchUnique(string strBatch, string strField, string strTable)
        {
            // Batch values are compared after trimming spaces on both sides, and strBatch is
            // quoted before being placed in the SQL condition. A true result is taken to mean the
            // batch is unused, which ends the loop.
            return DG.DB.Utils.General.ValidateUnique(strField, strTable, "LTRIM(RTRIM(Batch)) = " + DG.DB.Utils.Basic.SQLQuotedString(strBatch), 0);
        }
        #endregion

        /// ********************************************************************
        /// <summary>
        /// Check in contracts
        /// </summary>
        /// <param name="colContractsToAccrue">The contracts to check back in</param>
        /// ********************************************************************
        private void CheckInContracts(List<int> colContractsToAccrue)
        {
            for (int i = 0; i < colContractsToAccrue.Count; i++)
            {
                // Outside test mode, the list holds only IDs whose checkout succeeded, so each
                // lock taken in GetContractsToAccrue is released here.
                DG.DB.Utils.Core.CheckIn(4, colContractsToAccrue[i]);
            }
        }

        /// ********************************************************************
        /// <summary>
        /// Send email of results
        /// </summary>
        /// <param name="sTaskName">TaskName for eAgent Admin Console tasks (email clarification)</param>
        /// <param name="colContractsToAccruePropertiesList">all contracts that were accrued and their
        /// properties that need to be emailed</param>
        /// ********************************************************************
        private void EmailResults(string sTaskName, List<ContractsToAccrueProperties> colContractsToAccruePropertiesList)
        {
            string strEMailAddresses = _oTask.Settings["Email"].ParamValueString;

            // With no address or no queried contracts, the method returns without sending
            // anything, and the audit report is not mailed either.
            if ((strEMailAddresses == "") || colContractsToAccruePropertiesList.Count == 0)
            {
                return;
            }
            
            ContractsToAccrueProperties oContractsToAccrueProperties = null;
            string strTestMode = "";

            //---==CONSTRUCT DATA==---
            DataSet _ds = new DataSet();
            DataTable _dt = new DataTable("Table");
            _ds.Tables.Add(_dt);
            _dt.Columns.Add("ContractNumber");
            _dt.Columns.Add("CustomerName");
            _dt.Columns.Add("AccrueErrors");
            _dt.Columns.Add("AccrueWarning");
            _dt.Columns.Add("AccrueMessages");
            // A flag column for each row, derived from the message fields in the loop below.
            _dt.Columns.Add("bIsError");

            // The title carries the task name and the database server's current time, not the
            // local machine's time.
            string strTitle = DG.Resources.Strings.MessageStringGet(ME_NAME, "TheEAgentTaskCompleted", new object[] { _oTask.TaskName, DG.Utils.Obsolete.Format.Co_FormatDateTime(DG.DB.Utils.General.GetServerDate()) });

            //"Please review the following information for all data that was accrued on "
            string strTitle2 = DG.Resources.Strings.FormatString(DG.Resources.Strings.MessageStringGet(ME_NAME, "PleaseReviewTheFollowingInfo"), DG.Resources.Ops.BE);
            
            // The ERRA, ERRB and ERRC classes are passed to the stylesheet as Style2, alongside
            // the shared CSS passed as Style.
            string strStyle2 = "\r\n" +
                             ".ERRA\r\n" +
                             "{\r\n" +
                             "  background-color: #FABBBB;\r\n" +
                             "  padding: 3px;\r\n" +
                             "}\r\n" +
                             ".ERRB\r\n" +
                             "{\r\n" +
                             "  background-color: #FFFFBF;\r\n" +
                             "  padding: 3px;\r\n" +
                             "}\r\n" +
                             ".ERRC\r\n" +
                             "{\r\n" +
                             "  background-color: #ABE9AC;\r\n" +
                             "  padding: 3px;\r\n" +
                             "}\r\n" +
                             "";

            if (_bTestMode)
            {
                // The label is left empty outside test mode.
                strTestMode = DG.Resources.Strings.StringGet(ME_NAME, "TestMode", DG.Resources.Ops.Upper).ToUpper();
            }
            
            for (int i = 0; i < colContractsToAccruePropertiesList.Count; i++)
            {
                oContractsToAccrueProperties = colContractsToAccruePropertiesList[i];
                // True when any of the three message fields is non-empty. In the code shown, only
                // AccrueErrors is ever set.
                bool bIsError = (oContractsToAccrueProperties.AccrueErrors != "" || oContractsToAccrueProperties.AccrueWarning != "" || oContractsToAccrueProperties.AccrueMessages != "" );
                _dt.Rows.Add(new object[] { 
                    oContractsToAccrueProperties.ContractNumber, 
                    oContractsToAccrueProperties.CustomerName, 
                    oContractsToAccrueProperties.AccrueErrors, 
                    oContractsToAccrueProperties.AccrueWarning, 
                    oContractsToAccrueProperties.AccrueMessages, 
                    bIsError 
                });
            }

            Xsl.XsltArgumentList xslArgs = new Xsl.XsltArgumentList();
            XSLUtils objXSLUtils = new XSLUtils();

            xslArgs.AddExtensionObject("urn:dg", objXSLUtils);
            xslArgs.AddParam("Style", "", TaskUtils.HTML.StyleCSS());
            xslArgs.AddParam("Style2", "", strStyle2);
            xslArgs.AddParam("TestMode", "", strTestMode);
            xslArgs.AddParam("Title", "", strTitle);
            xslArgs.AddParam("Title2", "", strTitle2);

            // The table built above is rendered through the embedded AutoAccrueContracts.xslt,
            // using the parameters and the urn:dg extension object added above.
            string sHTMLMessage = objXSLUtils.TransformDsFromResource(_ds, "AutoAccrueContracts.xslt", xslArgs);

            // The final argument attaches the audit report named in _strAuditReport.
            TaskUtils.SendEMail(strEMailAddresses, sTaskName, sHTMLMessage, true, "", "", 0, _strAuditReport);


        }


    }
}
