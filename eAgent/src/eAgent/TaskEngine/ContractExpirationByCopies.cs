/*
 * Final-bills the contracts returned by the agnt_SCContractExpByCopies procedure, renews them when
 * enabled, then emails an HTML report. OnExecute reads the task settings and walks the result set
 * one contract at a time. It sorts each row into one of three HTML row buffers: contracts whose
 * validation failed, renewable contracts that were not renewed because GMPass was false, and
 * contracts that succeeded. GetFirstTableColumns and GetFirstTableHeaders supply the six shared
 * columns, so the row cells line up with the headers. PreSaveParams stores -1 as the minimum
 * profit percentage when that option is off, and the report prints that value as "---".
 */
using System;
using System.Text;
using DG.DB.Utils;
using DG.EA.BL;
using DB = DG.DB;

namespace eAgent.TaskEngine
{
	/// <summary>
	/// Summary description for ThisContractExpirationByCopies.
	/// </summary>
	public class ContractExpirationByCopies : TaskBase
	{
        CoVWTask _oTask;
        const String ME_NAME = "ContractExpirationByCopies"; 
        String _sTaskTypeName = "[Contract expiration by copies]";
        String _sTaskCategoryName = "IncreasingSales";

        public ContractExpirationByCopies():base()
        {
            Localize();
        }
        private void Localize()
        {
            // Both names are looked up through the resource strings under ME_NAME; the category
            // lookup passes the field's current value as its second argument.
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #region Task Definition
        /// <summary>
        /// Does nothing unless the task has settings and a non-empty Email setting. Each row of the
        /// result set is one contract. Its Renewable and GMPass columns drive the renewal decision,
        /// and ContractNumber, Customer, ExpCopies, AccumCopies, ExpDate and GMPercent fill the
        /// report cells. No email is sent when no row reaches any table.
        /// </summary>
        public override void OnExecute(CoVWTask task) 
        {
            String strMessage = String.Empty;
            int iValidateAndSetResult = 0;
            Boolean bLogEvents = false;
            Boolean bKeepsgoing = false;
            DB.Results rsInvContr = null;
            String sContractFilterState = String.Empty;
            CoSCContract oContract = null;
            double dMinimumProfitPercentage = 0.0;
            // Only a starting value; it is replaced with the current time before any contract is
            // validated.
            DateTime dBillingCalculationDate = DateTime.FromOADate(0.0);
            int iContractId = 0;
            String strTableSuccess = String.Empty;
            String strTableMinGMPercent = String.Empty;

            StringBuilder strTableFail = new StringBuilder();
            strTableFail.Append(String.Empty);

            // Flag items that should be recorded to the failed or success report
            bool bDoSuccess = false;

            // Each of the three report tables has its own counter, which both counts rows and
            // picks the row style: after the increment, odd counts get BeginTRMod1 and even counts
            // get BeginTRMod2.
            int iSuccessResults = 0;
            int iFailedResults = 0;
            int iFailedCases = 0;
            
            _oTask = task;

            // A task with no settings at all is skipped before any setting is read by name.
            if (task.Settings.Count == 0)
            {
                return;
            }
            // Without a recipient address nothing is queried, billed or renewed; the whole run
            // depends on this check.
            if (task.Settings["Email"].ParamValueString.Length > 0)
            {
                // One timestamp is taken per run and passed to every contract's validation, so all
                // contracts in a run share the same billing calculation date.
                dBillingCalculationDate = DateTime.Now;

                Boolean bAutoRenew = task.Settings["AutoRenew"].ParamValueBool;

                // When UseMinimumProfitPercentage is off, PreSaveParams has stored -1 here, and
                // that -1 is also what the procedure receives as @vd_MinProfPercent.
                dMinimumProfitPercentage = task.Settings["MinimumProfitPercentage"].ParamValueDouble;

                DB.Command cContracts = new DB.Command();
                cContracts.SetProcedure("agnt_SCContractExpByCopies", 2);
                
                // Turns the saved contract filter into a where-clause string, which is passed to
                // the procedure in a parameter sized 3000.
                sContractFilterState = task.Settings["ContractFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;

                cContracts.AddString("@vs_Contract_Where", sContractFilterState, 3000);

                cContracts.AddDouble("@vd_MinProfPercent", dMinimumProfitPercentage);

                // If the command fails, the loop is skipped, every counter stays zero and no email
                // is sent; CloseResults is still called below.
                if (DB.Connection.ExecuteNestedCommandWithRs(cContracts, out rsInvContr))
                {
                    while (rsInvContr.HasMoreRecords())
                    {
                        // Both flags are reset for each contract so that the previous row's
                        // outcome cannot route this row into the wrong table.
                        bKeepsgoing = false;
                        bDoSuccess = false;

                        try
                        {
                            iContractId = rsInvContr.FieldValueInt("ContractID");


                            // The row supplies only the ID; the contract object itself comes from
                            // the SC contracts collection on the shared connection instance.
                            oContract = CoConnection.Instance.SC.Contracts[iContractId];


                            // Validates in final-billing mode using the run's date. The call fills
                            // strMessage, iValidateAndSetResult and bLogEvents by reference, and
                            // strMessage is what the failed table shows in its Message column.
                            if (oContract.ValidateAndSetForFinalBillingAndOrRenewal(CoSCContract.enumValidateAndSetForFinalBillingAndOrRenewalMode.enumFinalBilling, false, dBillingCalculationDate, ref strMessage, ref iValidateAndSetResult, ref bLogEvents))
                            {
                                // The contract is saved only when validation reports events to
                                // log; a passing contract without them still counts as a success,
                                // with no save here.
                                if (bLogEvents)
                                {
                                    oContract.Save();
                                }
                                bDoSuccess = true; 

                                if (bAutoRenew == true)
                                {
                                    // Renewal needs both the Renewable and GMPass columns to be
                                    // true; a renewable row with GMPass false ends up in the
                                    // minimum GM table below.
                                    if (rsInvContr.FieldValueBool("Renewable") && rsInvContr.FieldValueBool("GMPass"))
                                    {
                                        oContract.Renew();
                                        // Renew changes the contract and SaveRenewal stores it
                                        // under the same contract ID; bKeepsgoing then marks the
                                        // row as renewed for the report.
                                        oContract.SaveRenewal(iContractId);
                                        bKeepsgoing = true;
                                    }
                                }
                            }
                            // Only contracts whose validation returned false reach the failed
                            // table; these rows build their cells inline rather than through
                            // GetFirstTableColumns, so their GM percent cell has no % sign.
                            if (!bDoSuccess)  {  // Add rows ot the Failed report

                                iFailedCases = iFailedCases + 1;
                                if (iFailedCases % 2 == 1)
                                {
                                    strTableFail.Append(TaskUtils.HTML.BeginTRMod1());
                                }
                                else
                                {
                                    strTableFail.Append(TaskUtils.HTML.BeginTRMod2());
                                }
                                // The ExpDate cell shows ---- when Basic.IsDateNull reports no
                                // date.
                                strTableFail.Append( TaskUtils.HTML.TD(rsInvContr.FieldValueString("ContractNumber"))
						            +  TaskUtils.HTML.TD(rsInvContr.FieldValueString("Customer"))
						            +  TaskUtils.HTML.TD(rsInvContr.FieldValueDouble("ExpCopies").ToString())
						            +  TaskUtils.HTML.TD(rsInvContr.FieldValueDouble("AccumCopies").ToString())
						            +  TaskUtils.HTML.TD(Basic.IsDateNull(rsInvContr.NZFieldValueDateTime("ExpDate")) ? "----" : rsInvContr.NZFieldValueDateTime("ExpDate").ToShortDateString())
						            +  TaskUtils.HTML.TD(rsInvContr.FieldValueDouble("GMPercent").ToString())
						            +  TaskUtils.HTML.TD(strMessage)
                                    +  TaskUtils.HTML.EndTR());
                            }
                            else 
                            {

                                // With auto-renew on and a renewable row, the table depends on
                                // whether renewal ran: renewed rows go to the success table, and
                                // the rest, whose GMPass was false, go to the minimum GM table.
                                if (bAutoRenew && rsInvContr.FieldValueBool("Renewable"))
                                {
                                    if (bKeepsgoing == true)
                                    {
                                        // Shares iSuccessResults with the non-renewal success
                                        // branch, so the row striping continues across both kinds
                                        // of success row.
                                        iSuccessResults = iSuccessResults + 1;

                                        //Add the print to the end of the report
                                        if (iSuccessResults % 2 == 1)
                                        {
                                            strTableSuccess += TaskUtils.HTML.BeginTRMod1();
                                        }
                                        else
                                        {
                                            strTableSuccess += TaskUtils.HTML.BeginTRMod2();
                                        }
                                        strTableSuccess = strTableSuccess
                                                + GetFirstTableColumns(rsInvContr)
                                                + TaskUtils.HTML.TD("Ending meter readings set and renewed")
                                                + TaskUtils.HTML.EndTR();

                                    }
                                    else
                                    {

                                        iFailedResults = iFailedResults + 1;
                                        if (iFailedResults % 2 == 1)
                                        {
                                            strTableMinGMPercent += TaskUtils.HTML.BeginTRMod1();
                                        }
                                        else
                                        {
                                            strTableMinGMPercent += TaskUtils.HTML.BeginTRMod2();
                                        }
                                        // The last column shows the setting scaled to a
                                        // percentage, so 0.25 becomes 25%, or --- when the setting
                                        // holds the -1 stored by PreSaveParams.
                                        strTableMinGMPercent = strTableMinGMPercent
                                                + GetFirstTableColumns(rsInvContr)
                                                + TaskUtils.HTML.TD((dMinimumProfitPercentage == -1 ? "---" : (dMinimumProfitPercentage*100).ToString() + "%"))
                                                + TaskUtils.HTML.EndTR();

                                    }
                                }
                                else
                                {
                                    // Reached when auto-renew is off or the row is not renewable;
                                    // the row is reported as "Ending meter readings set" and no
                                    // renewal is attempted.
                                    iSuccessResults = iSuccessResults + 1;

                                    //Add the print to the end of the report
                                    if (iSuccessResults % 2 == 1)
                                    {
                                        strTableSuccess += TaskUtils.HTML.BeginTRMod1();
                                    }
                                    else
                                    {
                                        strTableSuccess += TaskUtils.HTML.BeginTRMod2();
                                    }
                                    strTableSuccess = strTableSuccess
                                            + GetFirstTableColumns(rsInvContr)
                                            + TaskUtils.HTML.TD("Ending meter readings set")
                                            + TaskUtils.HTML.EndTR();
                                }
                            }
                        }
                        finally
                        {
                            // This only drops the reference. An exception from validation or
                            // renewal still leaves the loop and OnExecute, skipping MoveNext and
                            // the report.
                            oContract = null;
                        }
                        // The cursor advances after the try block, so the current row's columns
                        // are still readable while its report cells are built.
                        rsInvContr.MoveNext();
                    }
                }

                DB.Connection.CloseResults(rsInvContr);
                // The email goes out only if at least one row landed in a table. Each table is
                // added only when its own counter is non-zero, in the order failed, minimum GM,
                // succeeded.
                if (iFailedCases > 0  || iFailedResults > 0 || iSuccessResults > 0)
                {
                    // Overall header
                    strMessage = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName);

                    // First table - Failed results
                    if (iFailedCases > 0)
                    {
                        strMessage += "Contracts that failed";
                            strMessage += TaskUtils.HTML.BeginWrapperDataTable()
                            + GetFirstTableHeaders()
								+ TaskUtils.HTML.TH("Message")
                            + TaskUtils.HTML.EndTR()
							+ strTableFail.ToString()
                            + TaskUtils.HTML.EndWrapperTable();
                    }
                    // Second table - minimum GM percent messages
                    if (iFailedResults > 0)
                    {
                        strMessage += "Contracts that did not meet the minumim profit margin";
                            strMessage += TaskUtils.HTML.BeginWrapperDataTable()
                                + GetFirstTableHeaders()
								+ TaskUtils.HTML.TH("Minimum GM Percent")
							+ TaskUtils.HTML.EndTR()
							+ strTableMinGMPercent
						    + TaskUtils.HTML.EndWrapperTable();
                    }

                    // Third table - success messages
                    if (iSuccessResults > 0)
                    {
                        
                        strMessage += "Contracts that succeeded";

                        strMessage += TaskUtils.HTML.BeginWrapperDataTable()
							+ GetFirstTableHeaders()
								+ TaskUtils.HTML.TH("Message")
                            + TaskUtils.HTML.EndTR()
							+ strTableSuccess
						    + TaskUtils.HTML.EndWrapperTable();
                    }
                    // Sends the assembled HTML to the Email setting, with the task name as the
                    // second argument.
                    TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, strMessage);
                }
            }
}

        /// <summary>
        /// Put the common Table 1 Columns into a string
        /// </summary>
        private string GetFirstTableColumns(DB.Results rs)
        {
            // Returns one result row's six cells in the same order as GetFirstTableHeaders;
            // callers append a final message cell and EndTR.
            String strMessage = TaskUtils.HTML.TD(rs.FieldValueString("ContractNumber"))
                        + TaskUtils.HTML.TD(rs.FieldValueString("Customer"))
                        + TaskUtils.HTML.TD(rs.FieldValueDouble("ExpCopies").ToString())
                        + TaskUtils.HTML.TD(rs.FieldValueDouble("AccumCopies").ToString());
            if (Basic.IsDateNull(rs.NZFieldValueDateTime("ExpDate")))
            {
                strMessage += TaskUtils.HTML.TD("----");
            }
            else
            {
                strMessage += TaskUtils.HTML.TD(rs.NZFieldValueDateTime("ExpDate").ToShortDateString());
            }
            // Appends % to the GMPercent value without multiplying it by 100.
            strMessage += TaskUtils.HTML.TD(rs.FieldValueDouble("GMPercent").ToString() + "%");
            return strMessage;
        }

        /// <summary>
        /// Put the common header columns into a string.
        /// </summary>
        private string GetFirstTableHeaders()
        {
            // The header order must stay in step with GetFirstTableColumns, since both feed the
            // same three tables.
            return TaskUtils.HTML.TH("Contract Number")
							+ TaskUtils.HTML.TH("Customer")
							+ TaskUtils.HTML.TH("Exp. Copies")
							+ TaskUtils.HTML.TH("Accum. Copies")
							+ TaskUtils.HTML.TH("Exp. Date")
							+ TaskUtils.HTML.TH("GM Percent");
        }

        /// <summary>
        /// Override the PreSaveParams settings to make modifications to the task settings before the task is changed or inserted.
        /// </summary>
        /// <param name="task"></param>
        public override bool PreSaveParams(CoVWTask task)
        {
            // So we don't have to keep the "enabled state" column in the database
            if (!task.Settings["UseMinimumProfitPercentage"].ParamValueBool)
            {
                // Stores -1 rather than removing the value; OnExecute prints --- for -1 and sends
                // it to the procedure unchanged.
                task.Settings.AddOrUpdateDouble("MinimumProfitPercentage", -1);
            }
            // Always lets the save continue.
            return true;
        }

        #endregion
        #region Readonly Properties
        
        /// <summary>
        /// Returns the localized name set in the constructor; OnExecute also uses it as the report
        /// heading.
        /// </summary>
        public override string TaskTypeName
		{
			get { return _sTaskTypeName; }
		}

        public override string TaskCategoryName
		{
			get { return _sTaskCategoryName; }
		}

		#endregion
	}
	
}
