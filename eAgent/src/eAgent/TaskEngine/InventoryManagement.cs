/*
 * Runs the IC_Logistics_Auto stored procedure as a scheduled task, using filter and option
 * settings taken from the task, and reports what it changed. OnExecute builds the procedure call
 * from the settings, runs it inside a named transaction, reads back the batch key and commits. If
 * the first result set has rows, it may print picking or packing lists for that batch. It then
 * turns the second result set into an HTML e-mail with one table per transaction type. The
 * transaction flag and the results object are declared outside the try, so the catch can roll back
 * and the finally can close whatever is still open. When the first result set is empty, nothing is
 * printed and no e-mail is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DG.DB;
using DG.Resources;
using DG.Utils;
using eAgent.TaskEngine.net.autotask.webservices5;
using DG.Common.Utils;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using RPF;
using static eBusiness.IC.BL.CoItemWarehouse;
using static eBusiness.IC.BL.CoItem;
using DG.EA.BL;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// Task that runs the IC_Logistics_Auto replenishment procedure, optionally prints picking or
    /// packing lists for the batch it creates, and e-mails a summary of the affected transactions.
    /// </summary>
    public class InventoryManagement : TaskBase
    {
        #region Private Constants
        /// <summary>
        /// Serves as the lookup section for both localized strings and as the key for the task type
        /// name.
        /// </summary>
        private const string ME_NAME = "InventoryManagement";
        #endregion

        /// <summary>
        /// This default text is replaced at once by Localize in the constructor.
        /// </summary>
        private string _sTaskTypeName = "[Inventory management]";
        /// <summary>
        /// This value is also the key used to look up the localized category text, so it must be
        /// set before Localize runs.
        /// </summary>
        private string _sTaskCategoryName = "DecreasingCosts";

        #region Constructors
        /// <summary>
        /// Localizing in the constructor means TaskTypeName is ready before OnExecute uses it as
        /// the heading of the e-mail body.
        /// </summary>
        public InventoryManagement()
        {
            Localize();
        }
        #endregion

        #region Private Methods
        private void Localize()
        {
            // Both arguments are ME_NAME, so the type name is looked up under the class's own key.
            _sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        /// <summary>
        /// Read at the start of the e-mail body, so the localized name becomes the heading of the
        /// summary.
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

        #region Methods
        /// <summary>
        /// Returns quietly when the task has no settings or no e-mail address. Any exception rolls
        /// back an open transaction, closes the results and is then rethrown to the caller.
        /// </summary>
        public override void OnExecute(CoVWTask task)
        {
            // Called before any setting is read, so it runs even when the early return below ends
            // the task.
            TaskUtils.CrystalRequire();

            // Starts false, so an exception thrown before BeginTrans passes false to
            // RollbackTrans. BeginTrans and CommitTrans update it by reference.
            bool bInTransaction = false;
            // Declared outside the try so the finally block can close it. It is set to null after
            // the normal close, so the finally block does not close it a second time.
            Results resINVMgmt = null;

            try
            {
                // Stays empty unless the procedure returns a key. An empty key skips printing but
                // still lets the e-mail be sent.
                string sBatchKey = string.Empty;
                string sPrinterName = string.Empty;

                Command objCmd = null;
                objCmd = new Command();

                // With no settings, the task returns at once instead of failing on lookups of
                // missing settings.
                if (task.Settings.Count == 0)
                {
                    //No params set. Do not Continue to run and result in error.
                    return;
                }

                CoReportRPF svcReport = null;

                // The whole run, including the procedure, only happens when a notification address
                // is set.
                if (task.Settings["Email"].ParamValueString.Length > 0)
                {
                    // The second argument is passed alongside the procedure name.
                    objCmd.SetProcedure("IC_Logistics_Auto", 20);
                    // The user ID is a fixed value limited to 20 characters, so changes made by
                    // the procedure are recorded under the agent rather than a person.
                    objCmd.AddString("@vs_UserID", "e-Agent", 20);
                    // Each filter is turned into a WHERE fragment of up to 2000 characters and
                    // passed to the procedure.
                    objCmd.AddString("@vs_ItemWhere", task.Settings["ItemFilterState"].ParamValueXMLFilterStateToWhereWithDialogData, 2000);
                    objCmd.AddString("@vs_BinWhere", task.Settings["BinFilterState"].ParamValueXMLFilterStateToWhereWithDialogData, 2000);
                    objCmd.AddString("@vs_WarehouseWhere", task.Settings["WarehouseFilterState"].ParamValueXMLFilterStateToWhereWithDialogData, 2000);
                    objCmd.AddString("@vs_BranchWhere", task.Settings["BranchFilterState"].ParamValueXMLFilterStateToWhereWithDialogData, 2000);
                    objCmd.AddString("@vs_SOWhere", task.Settings["OrderFilterState"].ParamValueXMLFilterStateToWhereWithDialogData, 2000);
                    objCmd.AddString("@vs_SCCallWhere", task.Settings["ServiceCallFilterState"].ParamValueXMLFilterStateToWhereWithDialogData, 2000);
                    // Each Do flag is passed through from a boolean setting of the same name. The
                    // procedure decides which sources feed the replenishment.
                    objCmd.AddBool("@vb_DoSales", task.Settings["DoSales"].ParamValueBool);
                    objCmd.AddBool("@vb_DoService", task.Settings["DoService"].ParamValueBool);
                    objCmd.AddBool("@vb_DoRequests", task.Settings["DoRequests"].ParamValueBool);
                    objCmd.AddBool("@vb_DoStockLevels", task.Settings["DoStockLevels"].ParamValueBool);
                    objCmd.AddBool("@vb_SetPreferredVendor", task.Settings["SetPreferredVendor"].ParamValueBool);
                    objCmd.AddBool("@vb_SOFilterItems", task.Settings["SOFilterItems"].ParamValueBool);
                    objCmd.AddBool("@vb_SOIncludeDropship", task.Settings["SOIncludeDropship"].ParamValueBool);
                    objCmd.AddBool("@vb_SOIncludeSpecialOrder", task.Settings["SOIncludeSpecialOrder"].ParamValueBool);
                    objCmd.AddBool("@vb_SOIncludeBackOrderedQtys", task.Settings["SOIncludeBackOrderedQtys"].ParamValueBool);
                    objCmd.AddBool("@vb_SCCallFilterItems", task.Settings["SCCallFilterItems"].ParamValueBool);
                    objCmd.AddBool("@vb_SCIncludeSCCallNeeded", task.Settings["SCIncludeSCCallNeeded"].ParamValueBool);
                    // The same setting later picks the list type passed to InventoryPickingList,
                    // so the procedure and the printout stay consistent.
                    objCmd.AddBool("@vb_StopAtTransferOrder", task.Settings["StopAtTransferOrder"].ParamValueBool);
                    // The procedure returns the batch key it creates through this output
                    // parameter. The key is needed later to print the lists.
                    objCmd.AddString("@rs_BatchNumber", "", 64, Command.ParameterDirection.Output);

                    // The procedure runs inside a transaction. If anything throws before the
                    // commit, the catch at the end rolls it back.
                    Connection.BeginTrans("InvMgmt", ref bInTransaction);

                    // Returns the procedure's result sets through resINVMgmt. The first set
                    // controls whether anything is reported, and the second holds the transaction
                    // rows.
                    Connection.ExecuteCommandWithRs(objCmd, out resINVMgmt);

                    // Output parameters can only be read after the command has run, so this must
                    // follow the execute call.
                    sBatchKey = objCmd.ParameterString("@rs_BatchNumber");

                    // The commit comes before printing and sending e-mail, so a failure in the
                    // report or the e-mail leaves the stock changes in place. In that case the
                    // rollback receives a false flag.
                    Connection.CommitTrans("InvMgmt", ref bInTransaction);

                    // An empty printer name skips printing, but the e-mail is still built and
                    // sent.
                    sPrinterName = task.Settings["Printer"].ParamValueString;
                    //Print Picking/Pacing List
                    if (resINVMgmt.HasMoreRecords())
                    {
                        // A print failure is kept here and thrown only after the e-mail has gone
                        // out, so the summary is still sent.
                        Exception excRPT = null;

                        // Send a pick and/or packing list

                        if (sBatchKey.Length > 0 && sPrinterName.Length > 0)
                        {
                            // Both flags are passed to the one report call, so choosing both lists
                            // prints them together. Choosing neither skips the report service
                            // entirely.
                            if (task.Settings["PickingList"].ParamValueBool || task.Settings["PackingList"].ParamValueBool)
                            {
                                try
                                {
                                    // A new report service is created and initialized on each run,
                                    // before a printer is selected on it.
                                    svcReport = new CoReportRPF();
                                    svcReport.InitService();

                                    svcReport.SelectPrinter(sPrinterName);
                                    // The Copies setting is applied to every list printed in this
                                    // call.
                                    svcReport.Copies = task.Settings["Copies"].ParamValueInt;

                                    // Passed by reference to the report call; the returned value
                                    // is not used afterwards.
                                    string sRPTHash = "";

                                    // The list type depends on whether replenishment stops at the
                                    // transfer order.
                                    if (task.Settings["StopAtTransferOrder"].ParamValueBool)
                                    {
                                        // NeedsTransfer is chosen when replenishment stops at the
                                        // transfer order, so the lists cover stock still to be
                                        // transferred for this batch.
                                        svcReport.IC.InventoryPickingList(null, -1, (int)eBusiness.IC.BL.CoItem.PickingPackingListType.NeedsTransfer,
                                            task.Settings["PickingList"].ParamValueBool, task.Settings["PackingList"].ParamValueBool,
                                            sBatchKey, RPF.CoRPReportDirect.ReportDestination.rdPrint, ref sRPTHash, true, null, false);
                                            //Force the use of the standard/default report settings - needed so that e-Agent can be kept up to date
                                    }
                                    else
                                    {
                                        // ToAutoFly is chosen when replenishment goes past the
                                        // transfer order. All other arguments match the branch
                                        // above.
                                        svcReport.IC.InventoryPickingList(null, -1, (int)eBusiness.IC.BL.CoItem.PickingPackingListType.ToAutoFly,
                                            task.Settings["PickingList"].ParamValueBool, task.Settings["PackingList"].ParamValueBool,
                                            sBatchKey, RPF.CoRPReportDirect.ReportDestination.rdPrint, ref sRPTHash, true, null, false);
                                        //Force the use of the standard/default report settings - needed so that e-Agent can be kept up to date
                                    }
                                    // Clearing the reference after a successful print leaves
                                    // svcReport null only on the success path.
                                    svcReport = null;
                                }
                                catch (Exception exc)
                                {
                                    // Only the exception is kept, so the code continues to the
                                    // e-mail. The stock changes are already committed at this
                                    // point.
                                    excRPT = exc;
                                }
                            }
                        }

                        //Send email
                        StringBuilder sbTableRows = new StringBuilder();

                        sbTableRows.Append(TaskUtils.HTML.BeginBodyWithHead(TaskTypeName));
                        // This line is written even when printing failed, because the print error
                        // is only thrown after the e-mail has been sent.
                        sbTableRows.Append("<br/>The task has been run successfully.<br/><br/>");

                        // The first result set only decides whether there is anything to report.
                        // The transaction rows come from the second set.
                        resINVMgmt.NextResults();

                        // An empty second result set produces the "No transactions were affected"
                        // text instead of any tables.
                        if (resINVMgmt.HasMoreRecords())
                        {
                            // The empty start value makes the first row open a table. A row whose
                            // type reads as empty would match it and get no header.
                            string sType = "";
                            // Counts every row written, across all groups, for the alternating row
                            // style.
                            int iCount = 0;

                            while (resINVMgmt.HasMoreRecords())
                            {
                                // Rows are grouped by TransactionType, so they are expected to
                                // arrive sorted by type. A new table with its own headers starts
                                // each time the type changes.
                                if (sType != resINVMgmt.NZFieldValueString("TransactionType"))
                                {
                                    // Closes the previous type's table; the first group has none
                                    // to close.
                                    if (sType != "")
                                    {
                                        // Must come before the next group's header, so each type's
                                        // rows stay in their own table.
                                        sbTableRows.Append(TaskUtils.HTML.EndTable());
                                    }

                                    // Stored here so later rows of the same type skip the header
                                    // block.
                                    sType = resINVMgmt.NZFieldValueString("TransactionType");

                                    // The PO header has ten columns, in the same order as the
                                    // cells written for a PO row below.
                                    if (sType == "PO")
                                    {
                                        sbTableRows.Append(@"<br/>The following Purchase orders were affected:");
                                        sbTableRows.Append(TaskUtils.HTML.BeginTable("DataTable")); // PO
                                        sbTableRows.Append(TaskUtils.HTML.BeginTitleRow());
                                        sbTableRows.Append(TaskUtils.HTML.TH("Transaction"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Date"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Vendor"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Destination warehouse"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Ship to"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Item"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Quantity"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Cost"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Additional notes"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Linked transaction"));
                                    }
                                    else if (sType == "TO")
                                    {
                                        // The TO header has nine columns with no Cost column,
                                        // matching the TO row cells.
                                        sbTableRows.Append(@"<br/>The following Transfer orders were affected:");
                                        sbTableRows.Append(TaskUtils.HTML.BeginTable("DataTable")); // TO
                                        sbTableRows.Append(TaskUtils.HTML.BeginTitleRow());
                                        sbTableRows.Append(TaskUtils.HTML.TH("Transaction"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Date"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Source"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Destination warehouse"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Ship to"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Item"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Quantity"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Additional notes"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Linked transaction"));
                                    }
                                    else if (sType == "SO")
                                    {
                                        // The SO header has nine columns. The two warehouse
                                        // columns show where the order was and where it now is.
                                        sbTableRows.Append(@"<br/>The following sales orders were affected:");
                                        sbTableRows.Append(TaskUtils.HTML.BeginTable("DataTable")); // SO
                                        sbTableRows.Append(TaskUtils.HTML.BeginTitleRow());
                                        sbTableRows.Append(TaskUtils.HTML.TH("Transaction"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Date"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Original Warehouse"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("New Warehouse"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Ship to"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Item"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Quantity"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Additional notes"));
                                        sbTableRows.Append(TaskUtils.HTML.TH("Linked transaction"));
                                    }

                                    // Closes the header row opened by the branch above.
                                    sbTableRows.Append(TaskUtils.HTML.EndTR());

                                }

                                // The row style alternates using a count that runs across all
                                // groups, not from each table.
                                if (iCount % 2 == 0)
                                {
                                    // With the count running across groups, a table can start on
                                    // either style. For example, after three PO rows the first TO
                                    // row gets the second style.
                                    sbTableRows.Append(TaskUtils.HTML.BeginTRMod1());
                                }
                                else
                                {
                                    sbTableRows.Append(TaskUtils.HTML.BeginTRMod2());
                                }

                                // A type other than PO, TO or SO gets a table row with no cells
                                // and no header.
                                if (sType == "PO")
                                {
                                    // The cells must stay in the same order as the PO header
                                    // columns. Adding a column needs a change in both places.
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("TransactionNumber")));
                                    // The date is formatted through Format.ObjectToString, so the
                                    // e-mail shows the agent's standard date format.
                                    sbTableRows.Append(TaskUtils.HTML.TD(DG.Common.Utils.Format.ObjectToString(resINVMgmt.NZFieldValueDateTime("TransDate"))));
                                    // For a PO, the Source field fills the Vendor column.
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Source")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("DestinationWarehouse")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("ShipTo")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Item")));
                                    // The quantity is read as a double and formatted the same way
                                    // as the date.
                                    sbTableRows.Append(TaskUtils.HTML.TD(DG.Common.Utils.Format.ObjectToString(resINVMgmt.NZFieldValueDouble("Quantity"))));
                                    // The cost is read as a currency value and rendered with its
                                    // own ToString, not through Format.ObjectToString.
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueCurrency("Cost").ToString()));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Notes")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("LinkedTransactionNumber")));
                                    
                                }
                                else if(sType == "TO")
                                {
                                    // For a TO, Source fills the Source column, where a PO uses
                                    // the same field for Vendor.
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("TransactionNumber")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(DG.Common.Utils.Format.ObjectToString(resINVMgmt.NZFieldValueDateTime("TransDate"))));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Source")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("DestinationWarehouse")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("ShipTo")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Item")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(DG.Common.Utils.Format.ObjectToString(resINVMgmt.NZFieldValueDouble("Quantity"))));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Notes")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("LinkedTransactionNumber")));
                                }
                                else if(sType=="SO")
                                {
                                    // SO rows use OrigSource in addition to Source, so the
                                    // procedure must return that field for SO rows.
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("TransactionNumber")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(DG.Common.Utils.Format.ObjectToString(resINVMgmt.NZFieldValueDateTime("TransDate"))));
                                    // For an SO, OrigSource and Source fill the Original and New
                                    // Warehouse columns.
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("OrigSource")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Source")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("ShipTo")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Item")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(DG.Common.Utils.Format.ObjectToString(resINVMgmt.NZFieldValueDouble("Quantity"))));                                    
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("Notes")));
                                    sbTableRows.Append(TaskUtils.HTML.TD(resINVMgmt.NZFieldValueString("LinkedTransactionNumber")));
                                }

                                // Ends every data row, including a row with no cells.
                                sbTableRows.Append(TaskUtils.HTML.EndTR());

                                // MoveNext comes before the count increases. Both must run on each
                                // pass, or the loop never ends and the row styles stop
                                // alternating.
                                resINVMgmt.MoveNext();
                                iCount++;
                            }

                            
                            // Closes the last group's table, which the type-change check never
                            // reaches.
                            sbTableRows.Append(TaskUtils.HTML.EndTable());
                        }
                        else
                        {
                            sbTableRows.Append("<br/>No transactions were affected.");
                        }

                        // Ends the body whether tables or the no-transactions text were written.
                        sbTableRows.Append(TaskUtils.HTML.EndBody());
                        
                        // Closed before sending, so the database results are released during the
                        // e-mail. Setting the field to null stops the finally block from closing
                        // them again.
                        Connection.CloseResults(resINVMgmt);
                        resINVMgmt = null;

                        // The summary goes to the address in the Email setting, with the task's
                        // own name as the subject.
                        TaskUtils.SendEMail(task.Settings["Email"].ParamValueString,
                            task.TaskName,
                            sbTableRows.ToString());

                        // Throwing here sends the print error to the catch below. Since the commit
                        // has already happened, RollbackTrans receives a false flag and the
                        // committed changes remain.
                        if (excRPT != null)
                        {
                            throw excRPT;
                        }
                    }
                }
            }
            catch
            {
                // Receives whatever flag BeginTrans or CommitTrans last set. It is false both
                // before the transaction begins and after it commits.
                Connection.RollbackTrans("InvMgmt", bInTransaction);
                // The bare throw keeps the original exception and its stack for the task engine.
                throw;
            }
            finally
            {
                // Only non-null when an exception came after the execute call and before the
                // normal close.
                if (resINVMgmt != null)
                {
                    Connection.CloseResults(resINVMgmt);
                }
            }
        }

        #endregion
    }
}
