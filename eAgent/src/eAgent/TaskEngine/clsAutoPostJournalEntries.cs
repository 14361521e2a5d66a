/*
 * Posts the recurring general ledger journal entries due as of the server date and emails a PDF
 * report of them to the task's notification address. OnExecute turns on auto-post mode, loads the
 * list, sends the report, then computes the posting period and posts, so the report is produced
 * before any entry is posted. Exceptions are not caught here and pass to the task engine.
 */
using System;
using System.Web;
using DG.EA.BL;
using DG.DB;
using DG.DB.Utils;
using RPF;

namespace eAgent.TaskEngine
{
    public class clsAutoPostJournalEntries : TaskBase
    {
        private const string ME_NAME = "clsAutoPostJournalEntries";
        #region Private Members

        /// <summary>
        /// Read from the task's Email setting during OnExecute and used as the report recipient.
        /// </summary>
        private string strNotificationEmail = string.Empty;

        #endregion

        #region Overloaded Members
        private string _sTaskTypeName = "[Auto post recurring journal entries]";
        private string _sTaskCategoryName = "DecreasingCosts";
        public clsAutoPostJournalEntries()
            : base()
        {
            this.Localize();
        }
        private void Localize()
        {
            this._sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            this._sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, this._sTaskCategoryName);
        }

        public override string TaskTypeName
        {
            get { return this._sTaskTypeName; }
        }

        public override string TaskCategoryName
        {
            get { return this._sTaskCategoryName; }
        }

        /// <summary>
        /// Overridden.  Performs the actual task execution.
        /// </summary>
        /// <param name="task"></param>
        public override void OnExecute(CoVWTask task)
        {
            TaskUtils.CrystalRequire();
            CoGLRecurringJournalEntries oRJE = new CoGLRecurringJournalEntries();

            try
            {
                int iCurPeriod = 0;
                int iDatePeriod = 0;

                oRJE.AutoPostMode = true; //Needs to be set to true, because we don't allow posting into previous periods by default

                // Loads entries due as of the server's date rather than the local clock.
                oRJE.RetrieveList(General.GetServerDate());

                this.strNotificationEmail = task.Settings["Email"].ParamValueString;

                this.SendReport(task.TaskName);

                var postDate = General.GetServerDate();
                // The server date's period is derived from the current post period and then
                // combined with it into the period passed to PostEntries.
                iDatePeriod = CoConnection.Instance.GL.MakeDatePeriod(CoConnection.Instance.GL.GetPostPeriod(), postDate);
                iCurPeriod = CoConnection.Instance.GL.MakePostPeriod(CoConnection.Instance.GL.GetPostPeriod(), iDatePeriod);

                oRJE.PostEntries(postDate, iCurPeriod);

                oRJE = null;
            }
            finally
            {
                oRJE = null;
            }
        }

        #endregion

        /// <summary>
        /// Renders the recurring entry report to disk, then mails it as an attachment with an
        /// HTML-flagged body naming the task and the server date.
        /// </summary>
        private void SendReport(string sTaskName)
        {
            //send report
            CoReportRPF rptrpf = new CoReportRPF();
            rptrpf.InitService();

            // The file name uses the local date as month-day-year without leading zeros, so runs
            // on the same day share one name.
            string sPath = "AutoPostJournalEntries " + System.DateTime.Now.ToString("M-d-yyyy") + ".pdf";
            // The path is passed by reference, and the attachment uses whatever value it holds
            // after the call.
            rptrpf.GL.PostRecurringEntryReport(null, true, CoRPReportDirect.ReportDestination.DestinationDisk, ref sPath);

            string sBody;
            sBody = "E-agent has run the task \"" + sTaskName + "\" to post recurring journal entries on " +
                General.GetServerDate().ToString("M/d/yyyy") +
                ".  The journal entry details are attached.";

            TaskUtils.SendEMail(this.strNotificationEmail, sTaskName, sBody, true, "", "", 0, sPath);
        }
    }
}
