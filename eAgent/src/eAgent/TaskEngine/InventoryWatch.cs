/*
 * Builds an inventory reorder alert. Each run queries active, stocked items in active warehouses
 * whose minimum stock is above a computed alert quantity, renders the matches as an HTML table and
 * emails it to the Email setting. The CalculationMethod setting picks the alert-quantity
 * expression, which is reused in the selected AlertQty column, the OrderQty column and the WHERE
 * filter, so all three use the same figure. Nothing is queried when the task has no settings or
 * the Email setting is blank, and nothing is sent when no rows match. After the task is first
 * inserted, PostSaveTask creates its history ID table.
 */
using DG.DB;
using DG.Resources;
using DG.Utils;

namespace eAgent.TaskEngine
{
    public class InventoryWatch : TaskBase
    {
        #region Private Constants
        /// <summary>
        /// Passed to CreateIDTable in PostSaveTask when the task is first inserted.
        /// </summary>
        private const string HISTORY_TABLE = "ItemID"; // name of the history table used for this task (will be automatically created when needed)
        private const string ME_NAME = "InventoryWatch";
        #endregion

        /// <summary>
        /// Bracketed default, replaced by Localize in the constructor.
        /// </summary>
        private string _sTaskTypeName = "[Item reorder alert]";
        private string _sTaskCategoryName = "DecreasingCosts";

        #region Constructors
        public InventoryWatch()
        {
            Localize();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs from the constructor, so both names are already localized before TaskTypeName or
        /// TaskCategoryName can be read.
        /// </summary>
        private void Localize()
        {
            _sTaskTypeName = Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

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
        public override void OnExecute(CoVWTask task)
        {
            string sSQL = string.Empty;

            string sSQLSelect = string.Empty;
            string sSQLFrom = string.Empty;
            string sSQLWhere = string.Empty;
            string sSQLQtyAlert = string.Empty;
            string sTableRows = string.Empty;
            string sTableRow = string.Empty;

            Results resItem = null;
            int iFlag = 0;
            int iCalculationMethod = 0;

            if (task.Settings.Count == 0)
            {
                //No params set. Do not Continue to run and result in error.
                return;
            }
            // With a blank recipient the whole query is skipped, because there would be nowhere to
            // send the result.
            if (task.Settings["Email"].ParamValueString.Length > 0)
            {
                // Any value other than 1, 2 or 3, including a missing value read as 0, leaves the
                // alert quantity as plain StandardQty.
                iCalculationMethod = task.Settings["CalculationMethod"].ParamValueInt;

                //Create the query
                sSQLSelect = "SELECT i.ItemID, i.Item, i.Description, WarehouseDesc = w.Description, iw.StandardQty, Ordered = iw.Ordered + iw.TransferOrdered, Allocated = iw.Allocated + iw.TransferAllocated, StockMin = iw.StockMin, StockMax = iw.StockMax, AlertQty = ";
                sSQLFrom = " FROM ICItems i INNER JOIN ICItemWarehouses iw ON i.ItemID = iw.ItemID INNER JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID ";
                sSQLWhere = " WHERE iw.StockingCodeID = 1 AND w.Active = 1 AND i.Active = 1 ";
                sSQLQtyAlert = "iw.StandardQty";

                // Example with StandardQty 50, Allocated 10, TransferAllocated 5, Ordered 20 and
                // TransferOrdered 0: method 1 gives 35, method 2 gives 70, method 3 gives 55, and
                // any other value gives 50.
                switch (iCalculationMethod)
                {
                    case 1:
                        sSQLQtyAlert += " - iw.Allocated - iw.TransferAllocated ";
                        break;
                    case 2:
                        sSQLQtyAlert += " + iw.Ordered + iw.TransferOrdered";
                        break;
                    case 3:
                        sSQLQtyAlert += " - iw.Allocated - iw.TransferAllocated + iw.Ordered + iw.TransferOrdered ";
                        break;
                }

                // The parentheses are needed because the expression contains minus signs. With
                // StockMax 100 and method 1 above, OrderQty is 100 - (50 - 10 - 5) = 65, whereas
                // without them it would be 100 - 50 - 10 - 5 = 35.
                sSQLSelect = sSQLSelect + sSQLQtyAlert + ", OrderQty = iw.StockMax - (" + sSQLQtyAlert + ") ";
                // Only rows where StockMin is strictly greater than the alert quantity are
                // returned. With StockMin 35 and an alert quantity of 35, the row is excluded.
                sSQLWhere += " AND iw.StockMin > " + sSQLQtyAlert;

                // Sorting by warehouse and then item keeps each warehouse's lines together in the
                // email.
                sSQL = sSQLSelect + sSQLFrom + sSQLWhere + " ORDER BY w.Description, i.Item ";
                
                try
                {
                    // When GetResults returns false, no email is sent, and the finally block still
                    // closes whatever resItem holds.
                    if (Connection.GetResults(sSQL, out resItem))
                    {
                        // Starting at 1 makes the first row use BeginTRMod1, and rows then
                        // alternate between the two row styles.
                        iFlag = 1;

                        while(resItem.HasMoreRecords())
                        {
                            if (iFlag % 2 == 1)
                            {
                                sTableRow += TaskUtils.HTML.BeginTRMod1();
                            }
                            else
                            {
                                sTableRow += TaskUtils.HTML.BeginTRMod2();
                            }

                            // The cell order must match the header cells built below. StandardQty
                            // is shown under the On Hand heading, and numeric columns go through
                            // ForceFieldValueStringFormatted while text columns do not.
                            sTableRow += TaskUtils.HTML.TD(resItem.FieldValueString("WarehouseDesc")) +
                                TaskUtils.HTML.TD(resItem.FieldValueString("Item")) +
                                TaskUtils.HTML.TD(resItem.FieldValueString("DESCRIPTION")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("StandardQty")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("Allocated")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("Ordered")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("AlertQty")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("StockMin")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("StockMax")) +
                                TaskUtils.HTML.TD(resItem.ForceFieldValueStringFormatted("OrderQty")) +
                                TaskUtils.HTML.EndTR();

                            iFlag++;
                            // Without this advance, HasMoreRecords would keep seeing the same
                            // record and the loop would not end.
                            resItem.MoveNext();

                        }

                        // An empty row string means no item matched, so no email is built or sent.
                        if (sTableRow.Length > 0)
                        {
                            // The header labels are padded with trailing spaces (27, 27 and 19) to
                            // widen the first three columns.
                            sTableRows = "<html>" + 
                                TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) + 
                                TaskUtils.HTML.BeginWrapperDataTable() +
                                TaskUtils.HTML.TH("Warehouse" + new string(' ', 27)) +
                                TaskUtils.HTML.TH("Item" + new string(' ', 27)) +
                                TaskUtils.HTML.TH("Description" + new string(' ', 19)) +
                                TaskUtils.HTML.TH("On Hand") +
                                TaskUtils.HTML.TH("Allocated") +
                                TaskUtils.HTML.TH("Ordered") +
                                TaskUtils.HTML.TH("Alert Qty") +
                                TaskUtils.HTML.TH("Min") +
                                TaskUtils.HTML.TH("Max") +
                                TaskUtils.HTML.TH("Order Qty") +
                                TaskUtils.HTML.EndTR() +

                                sTableRow + TaskUtils.HTML.EndWrapperTable() + "</body></html>";

                            // The task's own name is used as the subject, and the whole HTML
                            // document is the body.
                            TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, sTableRows);
                        }
                    }
                }
                finally
                {
                    // Runs even when the query or the send throws. There is no catch, so the
                    // exception still reaches the caller.
                    Connection.CloseResults(resItem); 
                    resItem = null;
                }                
            }

        }

        public override bool PostSaveTask(CoVWTask task, bool bWasInsert)
        {
            // Creates the table only on the first insert, not on later updates, and the method
            // returns true either way.
            if (bWasInsert)
            {
                // create a history table to record which records have already had alerts sent
                task.Settings.CreateIDTable(HISTORY_TABLE);
            }

            return true;
        }

        #endregion
    }
}
