/*
 * Posts recurring vendor invoices automatically and mails a report of them. OnExecute loads the
 * recurring entries for the server date in auto-post mode and emails the text from
 * ReportAutoPostedEntries. It then derives the GL posting period and posts the entries with the
 * server date. The report is built and sent before PostEntries runs.
 */
namespace eAgent.TaskEngine {
    using System;
    using System.ServiceModel;
    using DG.EA.BL;
    using DG.Exceptions;

    public class clsAutoPostAPRecurringVouchers : TaskBase {
        #region Internal template variables
        private const string ME_NAME = "clsAutoPostAPRecurringVouchers";
        /// <summary>
        /// Holds the Email setting; OnExecute sets it before SendReport reads it.
        /// </summary>
        string strNotificationEmail = string.Empty;
        private string _sTaskTypeName = "[Auto post recurring vendor invoices]";
        private string _sTaskCategoryName = "DecreasingCosts";
        #endregion

        #region constructor
        public clsAutoPostAPRecurringVouchers() {
            Localize();
        }
        #endregion

        #region Localize()
        private void Localize() {
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }
        #endregion

        #region TaskTypeName
        public override string TaskTypeName {
            get { return _sTaskTypeName; }
        }
        #endregion

        #region TaskCategoryName
        public override string TaskCategoryName {
            get { return _sTaskCategoryName; }
        }
        #endregion

        #region OnExecute()
        public override void OnExecute(CoVWTask task) {
            // CrystalRequire and InitOpen both run before any call on the recurring voucher
            // object.
            TaskUtils.CrystalRequire();
            CoConnection.Instance.InitOpen();
            CoAPVoucherRecurring oAPRecur = new CoAPVoucherRecurring();

            try {
                int iPeriod = 0;
                int iDatePeriod = 0;

                oAPRecur.AutoPostMode = true;

                oAPRecur.RetrieveList(DG.DB.Utils.General.GetServerDate());
                strNotificationEmail = task.Settings["Email"].ParamValueString;

                SendReport(task.TaskName, oAPRecur.ReportAutoPostedEntries());
                //PostRecurring invoices
                DateTime dtPostDate = DG.DB.Utils.General.GetServerDate();

                // The posting period is derived in two steps from the GL's current post period and
                // the same server date that is used for posting.
                iDatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.GL.GetPostPeriod(), dtPostDate);
                iPeriod = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.GL.GetPostPeriod(), iDatePeriod);

                oAPRecur.PostEntries(dtPostDate, iPeriod);
            }
            finally {
                // The finally block only clears the reference, so an exception from retrieving,
                // reporting or posting still reaches the caller.
                oAPRecur = null;
            }
        }

        private void SendReport(string sTaskName, string postedEntries) {
            // The body gives the task name and the server date in M/d/yyyy form, then a blank
            // line, then the report text.
            string sBody = "E-agent has run the task \"" + sTaskName + "\" to post recurring vendor invoices on " + DG.DB.Utils.General.GetServerDate().ToString("M/d/yyyy") + ".\n\n" + postedEntries;
            TaskUtils.SendEMail(strNotificationEmail, sTaskName, sBody, true, "", "", 0, "");
        }
        #endregion
    }
}
