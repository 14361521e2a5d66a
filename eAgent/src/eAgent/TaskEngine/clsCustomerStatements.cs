/*
 * Queues customer statements through the agnt_ARCustomerStatements stored procedure, then emails a
 * one-line count of what was queued. OnExecute maps the task's balance, days-past-due and
 * inclusion settings onto procedure parameters and turns the saved customer filter state into a
 * WHERE clause. It then executes the procedure and reads the number of queued documents from an
 * output parameter. PreSaveParams keeps MinDaysPastDue at zero or above before the settings are
 * stored.
 */
using System;
using System.Linq;
using DG.Environment;
using DG.DB;
using DG.Utils;
using DG.Utils.Validation;

namespace eAgent.TaskEngine
{
    public class clsCustomerStatements : TaskBase
    {
        private const string ME_NAME = "clsCustomerStatements";
        private string _sTaskTypeName = "[Auto queue customer statements]";
        private string _sTaskCategoryName = "DecreasingCosts";

        public clsCustomerStatements()
        {
            Localize();
        }

        private void Localize()
        {
            // Both fields are overwritten from string resources as soon as the object is built.
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        public override string TaskTypeName {
            get {
                return _sTaskTypeName;
            }
        }

        public override string TaskCategoryName {
            get {
                return _sTaskCategoryName;
            }
        }

        public override void OnExecute(CoVWTask task)
        {
            Command cmdCustomerStatements = new Command();
            int iDocsQueued = 0;

            // The 12 here equals the number of parameters added below.
            cmdCustomerStatements.SetProcedure("agnt_ARCustomerStatements", 12);
            cmdCustomerStatements.AddBool("@vb_AutoApprove", task.Settings["AutoApprove"].ParamValueBool);
            cmdCustomerStatements.AddBool("@vb_UseMinBalance", task.Settings["UseMinBalance"].ParamValueBool);
            // MinBalance and MinDaysPastDue are passed as strings, even though PreSaveParams
            // stores MinDaysPastDue as an int.
            cmdCustomerStatements.AddString("@vs_MinBalance", task.Settings["MinBalance"].ParamValueString);
            cmdCustomerStatements.AddBool("@vb_UseMinDaysPastDue", task.Settings["UseMinDaysPastDue"].ParamValueBool);
            cmdCustomerStatements.AddString("@vs_MinDaysPastDue", task.Settings["MinDaysPastDue"].ParamValueString);
            cmdCustomerStatements.AddBool("@vb_IncludeZeroBalance", task.Settings["IncZeroBalances"].ParamValueBool);
            cmdCustomerStatements.AddBool("@vb_IncludeDebitBalance", task.Settings["IncDebitBalances"].ParamValueBool);
            cmdCustomerStatements.AddBool("@vb_IncludeCreditBalance", task.Settings["IncCreditBalances"].ParamValueBool);
            cmdCustomerStatements.AddBool("@vb_IncludeNonStatementCustomers", task.Settings["IncNonStatementCustomers"].ParamValueBool);
            cmdCustomerStatements.AddString("@vs_UserID", Common.AppUserName, 10);
            // The 0 is only the starting value; the procedure writes the queued count into this
            // output parameter.
            cmdCustomerStatements.AddInt("@ri_DocsQueued", iDocsQueued, Command.ParameterDirection.Out);
            // The saved customer filter state is converted into a WHERE clause for the procedure,
            // which lets the filter narrow the set of customers.
            cmdCustomerStatements.AddString("@vs_CustomerWhere", task.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
            // There is no try/catch, so if the procedure throws, the error propagates and no email
            // is sent.
            Connection.ExecuteCommand(cmdCustomerStatements);

            // The output value is only available after execution, so it must be read here and not
            // earlier.
            iDocsQueued = cmdCustomerStatements.ParameterInt("@ri_DocsQueued");

            string sEmailTo = string.Empty;
            string sMsg = string.Empty;
            sEmailTo = task.Settings["Email"].ParamValueString;
            // Pluralizes by count: 1 gives "1 customer statement", while 0 or 3 give "0 customer
            // statements" and "3 customer statements".
            sMsg = "e-Agent has sent " + iDocsQueued.ToString() + " customer statement" + (iDocsQueued == 1 ? "" : "s") + " to the document queue.";

            // Sent on every run, including runs that queue zero statements.
            TaskUtils.SendEMail(sEmailTo, task.TaskName, sMsg, false);


        }

        public override bool PreSaveParams(CoVWTask task)
        {
            // Clamps negative input, so -5 is saved as 0 while 7 stays 7.
            task.Settings.AddOrUpdateInt("MinDaysPastDue", Math.Max(0, task.Settings["MinDaysPastDue"].ParamValueInt));
            return true;
        }

    }
}
