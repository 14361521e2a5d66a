/*
 * Sends queued notification emails. Each run reads unsent SHNotifications rows with fewer than
 * three failed attempts and mails each one. A successful send marks the row Sent; a failure
 * increments SendFailedCount and stores the error text. The sender, a copy address and the delay
 * come from task settings, and the sender falls back to a registry value when blank. PreSaveParams
 * normalizes EmailDelay, and the ICustomSchedule members force the task to run every minute
 * whatever schedule was entered.
 */
using System;
using System.Linq;

using DG.DB;
using DG.Resources;
using DG.Utils;

namespace eAgent.TaskEngine
{
    public class clsEmailNotifications : TaskBase, ICustomSchedule
    {
        private const string ME_NAME = "clsEmailNotifications";

        /// <summary>
        /// Refreshed from the EmailDelay setting at the start of each run and passed to every send
        /// in that run. PreSaveParams keeps it at 0 or at least 1.
        /// </summary>
        private int iEmailDelay; 

        private string strNotificationEmail = string.Empty;
        private string strSubject = string.Empty;
        private string strMessage = string.Empty;
        private string strEmailFrom = string.Empty;
        /// <summary>
        /// Read from the EmailCCAddress setting and passed to every message alongside the row's own
        /// SendCC value.
        /// </summary>
        private string strEmailBCCAddress = string.Empty;

        private string _sTaskTypeName = "[Email Notifications]";
        private string _sTaskCategoryName = "DecreasingCosts";

        #region Constructors
        public clsEmailNotifications()
        {
            Localize();
        }
        #endregion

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

        #region Methods
        public override void OnExecute(CoVWTask task)
        {
            Results results = null;

            try
            {
                strEmailFrom = task.Settings["EmailFromAddress"].ParamValueString;
                strEmailBCCAddress = task.Settings["EmailCCAddress"].ParamValueString;

                iEmailDelay = task.Settings["EmailDelay"].ParamValueInt;

                if (strEmailFrom.Length == 0)
                {
                    // A blank sender falls back to the SenderAddress value under the eAgent
                    // registry subkey.
                    strEmailFrom = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_E_AGENT, "SenderAddress");
                }

                // build sql to get records to send email to customer
                SQLString sql = new SQLString();

                // READPAST makes SQL Server skip rows locked by other transactions instead of
                // waiting, so a locked row is picked up on a later run. Rows whose failure count
                // has reached 3 are never selected again.
                sql.Append("SELECT * FROM SHNotifications WITH (READPAST) WHERE Sent = 0  AND SendFailedCount < " + 3.ToString());

                // get records into results
                if (Connection.GetNestedResults(sql.getSQLString(), out results))
                {
                    while (results.HasMoreRecords())
                    {
                        // The per-row try keeps one failing message from stopping the rest of the
                        // batch.
                        try
                        {
                            {
                                TaskUtils.SendEMail(
                                    results.FieldValueString("SendTo"),
                                    results.FieldValueString("Subject"),
                                    results.FieldValueString("Message"),
                                    results.FieldValueBool("IsHTML"),
                                    results.FieldValueString("SendCC"),
                                    strEmailBCCAddress,
                                    iEmailDelay,
                                    "",
                                    strEmailFrom);

                                // Sent is set only after SendEMail returns without throwing. If
                                // this UPDATE itself throws, the catch below counts a failure even
                                // though the mail was sent.
                                Connection.Execute("UPDATE SHNotifications SET Sent = 1 WHERE NotificationID = " + results.FieldValueInt("NotificationID").ToString());
                            }
                        }
                        catch (Exception exSendMail)
                        {
                            try
                            {
                                SQLStatement sqlUpdate = new SQLStatement("SHNotifications");

                                // Passed as an expression so the database increments the stored
                                // count in place. A row at 2 moves to 3 and then drops out of the
                                // query on the next run.
                                sqlUpdate.addPreparedString("SendFailedCount", "SendFailedCount + 1");
                                // The message is cut to its first 255 characters.
                                sqlUpdate.addString("SendError", StringUtils.Left(exSendMail.Message, 255));

                                sqlUpdate.Where.Append("NotificationID = [@NotificationID]");
                                sqlUpdate.Where.addInt("@NotificationID", results.FieldValueInt("NotificationID"));

                                Connection.ExecuteStatement(sqlUpdate);
                            }
                            catch
                            {
                                // couldn't update - ignore
                            }
                        }
                        finally
                        {
                            // Advancing in finally moves the loop on whether the send succeeded or
                            // failed, so a failing row cannot repeat within one run.
                            results.MoveNext();
                        }
                    }
                }
            }
            finally
            {
                // Also runs when reading the settings throws, in which case results is still null.
                Connection.CloseResults(results);
                results = null;
            }
        }

        public override bool PreSaveParams(CoVWTask task)
        {
            // Example: with UseEmailDelay on, a stored delay of 0 is saved as 1 and 5 stays 5.
            // With it off, the delay is saved as 0 whatever was entered.
            if (task.Settings["UseEmailDelay"].ParamValueBool == true)
            {
                task.Settings.AddOrUpdateInt("EmailDelay", Math.Max(1, task.Settings["EmailDelay"].ParamValueInt));
            }
            else
            {
                task.Settings.AddOrUpdateInt("EmailDelay", 0);
            }
            return true;
        }
        #endregion

        #region ICustomSchedule Members

        public bool WillOverrideSchedule(CoVWTask task)
        {
            return true;    // this can never be done through the interface, so always override
        }

        /// <summary>
        /// Sets a one-minute interval with every other interval field and LastDayOfMonth at 0.
        /// WillOverrideSchedule returning true makes this apply to every task of this type.
        /// </summary>
        public void OverrideSchedule(CoVWTask task)
        {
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
