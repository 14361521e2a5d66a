/*
 * E-mails a table of open invoices whose amount due is at least a set amount and whose due date
 * falls within the next few days. OnExecute builds the query and walks the rows, skipping any
 * InvoiceID found in the task's history table through FindID. It then calls ClearIDTable and saves
 * every ID from this run with SaveIDs. PostSaveTask creates that history table when the task is
 * first inserted, and the history calls in OnExecute rely on it.
 */
using System;
using System.Net.Mail;

namespace eAgent.TaskEngine
{
    public class InvCollectionsReminder : TaskBase
    {
        #region Constants
        private const string HISTORY_TABLE = "InvoiceID";
        private const string ME_NAME = "InvCollectionsReminder";
        #endregion
        #region Members
        private string _sTaskTypeName = "[Large invoice collections reminder]";
		private string _sTaskCategoryName = "ManagingCash"; // L10n key in [CategoryName], i.e. "Holding"
        #endregion
        #region Constructors

        public InvCollectionsReminder() : base()
        {
            Localize();
        }

		private void Localize()
		{

            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
			_sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
		}

        #endregion

        #region ITask
        public override string TaskTypeName
        {
            get
            {
                return this._sTaskTypeName;
            }
        }

        public override string TaskCategoryName
        {
            get
            {
                return this._sTaskCategoryName;
            }
        }
        #endregion

        #region ITaskBase


        public override void OnExecute(CoVWTask task)
        {
            string sql, sqlSelect, sqlFrom, sqlOrderBy, sqlWhere;
            string sBody = string.Empty;
            int rowNum = 0;
            DG.DB.Results rs = null;

            DG.Utils.CoLongs ids = null;

            if (task.Settings.Count <= 0) return;

            // Without an e-mail address nothing is queried and the history is left as it was.
            if (task.Settings["Email"].ParamValueString.Length > 0)
            {
                //Get ready here
                DateTime Now = DG.DB.Utils.General.GetServerDate();

                sqlSelect = "SELECT i.InvoiceID, c.CustomerName, c.Phone1, c.CustomerNumber, i.InvoiceNumber, i.Date, Terms =  t.Description, tt.TransactionType , i.DueDate, i.Total, i.Due ";
                sqlFrom = "FROM ARInvoices i INNER JOIN ShTransactionTypes tt ON tt.TransactionTypeID = i.TransactionTypeID INNER JOIN ARCustomers c ON i.BillToID = c.CustomerID LEFT JOIN SHTerms t ON i.TermID = t.TermID  ";
                // Example: with a TimeOffsetDays of 7 and a server date of day D, invoices due
                // from D through D+7 qualify, because BETWEEN includes both ends.
                sqlWhere = "WHERE i.Type  = [@Type] AND i.Due >= [@AmountDue] AND i.DueDate BETWEEN [@Now] AND DATEADD(d, [@OffsetDays], [@Now]) ";
                
                sqlOrderBy = "ORDER BY i.Due DESC";

                var sqlParams = new DG.DB.SQLString();
                sqlParams.Append(sqlWhere);
                sqlParams.addString("@Type", "I");
                sqlParams.addCurrency("@AmountDue", task.Settings["Amount"].ParamValueCurrency);
                sqlParams.addDate("@Now", Now);
                sqlParams.addInt("@OffsetDays", task.Settings["TimeOffsetDays"].ParamValueInt);
                
                // The placeholders in sqlWhere are filled from the values added to sqlParams. The
                // result replaces sqlWhere before the full statement is assembled.
                sqlWhere = sqlParams.getSQLString();         

                sql = sqlSelect + sqlFrom + sqlWhere + sqlOrderBy;

                // Collects every InvoiceID in this result, whether reported or not, to be saved as
                // history after the loop.
                ids = new DG.Utils.CoLongs();
                if (DG.DB.Connection.GetNestedResults(sql, out rs))
                {
                    rowNum = 1;
                    while (rs.HasMoreRecords())
                    {
                        ids.Add(rs.FieldValueID(HISTORY_TABLE));
                        // Only invoices whose ID is not in the saved history get a table row.
                        if (task.Settings.FindID(HISTORY_TABLE, rs.FieldValueID(HISTORY_TABLE)) == false)
                        {
                            // rowNum counts every result row, including skipped ones, so shading
                            // follows query order rather than the rows actually shown.
                            if (rowNum % 2 == 1) sBody += TaskUtils.HTML.BeginTRMod1();
                            else sBody += TaskUtils.HTML.BeginTRMod2();

                            // Amounts use "$#.00"; for example, 1234.5 becomes "$1234.50" and 0.5
                            // becomes "$.50".
                            sBody +=
                                TaskUtils.HTML.TD(rs.FieldValueString("CustomerName")) +
                                TaskUtils.HTML.TD(rs.FieldValueString("Phone1")) +
                                TaskUtils.HTML.TD(rs.FieldValueString("CustomerNumber")) +
                                TaskUtils.HTML.TD(rs.FieldValueString("InvoiceNumber")) +
                                TaskUtils.HTML.TD(rs.ForceFieldValueStringFormatted("Date")) +
                                TaskUtils.HTML.TD(rs.NZFieldValueString("Terms")) +
                                TaskUtils.HTML.TD(rs.FieldValueString("TransactionType")) +							
                                TaskUtils.HTML.TD(rs.ForceFieldValueStringFormatted("DueDate")) +
                                TaskUtils.HTML.TD(rs.FieldValueCurrency("Total").ToString("$#.00")) +
                                TaskUtils.HTML.TD(rs.FieldValueCurrency("Due").ToString("$#.00")) +
                                TaskUtils.HTML.EndTR();
                        }
                        rs.MoveNext();
                        rowNum++;
                    }
                    DG.DB.Connection.CloseResults(rs);
                    rs = null;

                    // The history calls run only when the query succeeded; otherwise the saved IDs
                    // are not touched.
                    task.Settings.ClearIDTable(HISTORY_TABLE);
                    task.Settings.SaveIDs(HISTORY_TABLE, ids);

                    // The header and table wrapper are added only when at least one new invoice
                    // was found, so no mail goes out otherwise.
                    if (sBody.Length > 0)
                    {
                        sBody = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) + TaskUtils.HTML.BeginWrapperDataTable() + TaskUtils.HTML.TH("Customer Name") + TaskUtils.HTML.TH("Phone") + TaskUtils.HTML.TH("Customer Number") + TaskUtils.HTML.TH("Invoice Number") + TaskUtils.HTML.TH("Date") + TaskUtils.HTML.TH("Terms") + TaskUtils.HTML.TH("Invoice Type") + TaskUtils.HTML.TH("Due Date") + TaskUtils.HTML.TH("Total") + TaskUtils.HTML.TH("Due") + TaskUtils.HTML.EndTR() + sBody + TaskUtils.HTML.EndWrapperTable();

                        TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, sBody);
                    }
                }

            }

        }
		public override bool PostSaveTask(CoVWTask task, bool bWasInsert)
		{
			// Only a newly inserted task gets its history table; an update leaves it as it is.
			if (bWasInsert)
			{
				task.Settings.CreateIDTable(HISTORY_TABLE); 
			}
			return true;
		}
     
        #endregion
    }
}
