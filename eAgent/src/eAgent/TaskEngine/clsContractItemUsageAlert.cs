/*
 * Calls the SC_ContractItemUsageAlert stored procedure with the task's Quantity, Percent and
 * Direction settings, builds an HTML table from the rows it returns, and emails the table to the
 * address in the "Email" setting. Rows get alternating styles, and mail is sent only when at least
 * one row came back. PostLoadParams divides Percent by 100 after loading and PreSaveParams
 * multiplies it by 100 before saving, so the two must stay paired. The result set is closed in a
 * finally block whether the query succeeds, fails or throws.
 */
using System;
using DG.DB;
using DG.Environment;

namespace eAgent.TaskEngine
{
    public class clsContractItemUsageAlert : TaskBase
    {
        private const string ME_NAME = "clsContractItemUsageAlert";
        private string _sTaskTypeName = "[Contract item usage alert]";
        private string _sTaskCategoryName = "DecreasingCosts";

        public clsContractItemUsageAlert()
        {
            Localize();
        }

        /// <summary>
        /// Runs from the constructor, so both fields hold the resource lookups before either
        /// property can be read.
        /// </summary>
        private void Localize()
        {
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
            string sMsg = string.Empty;
            Results vwResults = null;
            int iRow = 0;
            string sRows = string.Empty;

            try {
                // With no settings at all, the task returns before any database work.
                if (task.Settings.Count == 0)
                    return;

                // The email is the only output, so without a recipient the query is skipped
                // entirely.
                if (task.Settings["Email"].ParamValueString.Length <= 0)
                    return;

                Command cmdContractUsage = new Command();
                cmdContractUsage.SetProcedure("SC_ContractItemUsageAlert", 3);
                // Quantity is kept as a double. Convert.ToInt32 rounds to the nearest integer and
                // sends halves to the even number, so 2.5 becomes 2 and 3.5 becomes 4.
                cmdContractUsage.AddInt("@vi_MinUsage", Convert.ToInt32(task.Settings["Quantity"].ParamValueDouble));
                // This is the fraction set by PostLoadParams, so a saved 80 arrives here as 0.8.
                cmdContractUsage.AddDouble("@vd_Percent", task.Settings["Percent"].ParamValueDouble);
                cmdContractUsage.AddBool("@vb_Direction", task.Settings["Direction"].ParamValueBool);
                // If the command fails, nothing is sent. vwResults may then still be null when the
                // finally block passes it to CloseResults.
                if (Connection.ExecuteCommandWithRs(cmdContractUsage, out vwResults)) {
                    // Counting from 1 gives the first row the Mod1 style, the second Mod2, and so
                    // on.
                    iRow = 1;
                    while (vwResults.HasMoreRecords()) {
                        if (iRow % 2 == 1) {
                            sRows += TaskUtils.HTML.BeginTRMod1();
                        } else {
                            sRows += TaskUtils.HTML.BeginTRMod2();
                        }
                        // Ten cells, in the same order as the ten TH headers below. The last cell
                        // holds the substitutes note only when IncludesSubs is above zero and is
                        // otherwise empty.
                        sRows += TaskUtils.HTML.TD(vwResults.FieldValueString("CustomerName"))
                                            + TaskUtils.HTML.TD(vwResults.FieldValueString("CustomerNumber"))
                                            + TaskUtils.HTML.TD(vwResults.FieldValueString("ContractNumber"))
                                            + TaskUtils.HTML.TD(vwResults.FieldValueString("Item"))
                                            + TaskUtils.HTML.TD(vwResults.FieldValueString("Description").ToString())
                            + TaskUtils.HTML.TD(vwResults.FieldValueDouble("QtyUsed").ToString())
                                            + TaskUtils.HTML.TD(vwResults.FieldValueDouble("ExpectedCopies").ToString())
                                            + TaskUtils.HTML.TD(vwResults.FieldValueDouble("ActualCopies").ToString())
                                            + TaskUtils.HTML.TD(DG.Utils.Obsolete.Format.Co_FormatPercent(vwResults.FieldValueDouble("PercentOfExpected"), 1))
                                            + TaskUtils.HTML.TD(vwResults.FieldValueDouble("IncludesSubs") > 0 ? "*Usage Count and Yield expectations include substitutes" : "")
                                            + TaskUtils.HTML.EndTR();

                        // The loop only advances here, so removing this call would make it spin
                        // forever on the first record.
                        vwResults.MoveNext();
                        iRow += 1;
                    }

                    // An empty result set leaves sRows empty, so no email is sent.
                    if (sRows.Length > 0) {

                        sMsg = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName)
                                + TaskUtils.HTML.BeginWrapperDataTable()
                            + TaskUtils.HTML.TH("Customer Name")
                                + TaskUtils.HTML.TH("Customer Number")
                                + TaskUtils.HTML.TH("Contract Number")
                                + TaskUtils.HTML.TH("Item")
                                + TaskUtils.HTML.TH("Description")
                                + TaskUtils.HTML.TH("Quantity Used")
                                + TaskUtils.HTML.TH("Expected Copies")
                                + TaskUtils.HTML.TH("Actual Copies")
                                + TaskUtils.HTML.TH("Percent of Expected")
                                + TaskUtils.HTML.TH("Notes")
                                + TaskUtils.HTML.EndTR()
                            + sRows
                            + TaskUtils.HTML.EndWrapperTable();

                        // The task's own name becomes the email subject.
                        TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, sMsg);
                    }
                }
            } finally {
                Connection.CloseResults(vwResults);
            }


        }

        public override bool PostLoadParams(CoVWTask task)
        {
            // Converts the stored percentage to a fraction after loading, so 80 becomes 0.8.
            task.Settings.AddOrUpdateDouble("Percent", task.Settings["Percent"].ParamValueDouble / 100);
            return true;
        }

        public override bool PreSaveParams(CoVWTask task)
        {
            // Reverses PostLoadParams before saving, so 0.8 becomes 80 again. Running this without
            // a prior load would store a value 100 times too large.
            task.Settings.AddOrUpdateDouble("Percent", task.Settings["Percent"].ParamValueDouble * 100);
            return true;
        }
    }
}
