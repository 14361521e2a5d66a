/*
 * Imports invoices from the Autotask web service. Each run copies the task settings into static
 * fields, resolves the account's zone URL and passes the web service client, LastRequestDate, a
 * customer filter clause and a StringBuilder to LoadByDate. It then emails an HTML summary built
 * from the returned count and the builder's contents. In test mode the email describes what would
 * have been imported, and LastRequestDate is left unchanged. Otherwise LastRequestDate is set to
 * the run's start time and the task is saved. The Autotask password setting is run through
 * SimpleCrypt on load and again before save.
 */
using System;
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

namespace eAgent.TaskEngine
{
    public class clsImportAutotaskInvoices : TaskBase
    {
        #region Private Constants
        private const string ME_NAME = "clsImportAutotaskInvoices";
        #endregion

        #region Private (class) Variables

        /// <summary>
        /// Null until AutoTaskZoneInfo succeeds. Because the field is static, a URL found once is
        /// kept for later runs and for other instances.
        /// </summary>
        private static string _autoTaskURL = null;

        private static int _iCustomerID = 0;

        /// <summary>
        /// These static values are overwritten from task settings at the start of each OnExecute,
        /// so they are shared by every instance of the class.
        /// </summary>
        private static int _iCallTypeID = 0;
        private static int _iBillCodeID = 0;
        private static int _iOnHoldCodeID = 0;

        private static bool _bInTestMode = false;

        private static string _sUserName = string.Empty;
        private static string _sUserPassword = string.Empty;

        public static int CustomerID
        {
            get { return _iCustomerID; }
            set { _iCustomerID = value; }
        }
        public static int CallTypeID
        {
            get { return _iCallTypeID; }
            set { _iCallTypeID = value; }
        }
        public static int BillCodeID
        {
            get { return _iBillCodeID; }
            set { _iBillCodeID = value; }
        }
        public static int OnHoldCodeID
        {
            get { return _iOnHoldCodeID; }
            set { _iOnHoldCodeID = value; }
        }
        public static bool InTestMode
        {
            get { return _bInTestMode; }
            set { _bInTestMode = value; }
        }
        private string strNotificationEmail = string.Empty;

        private string _sTaskTypeName = "[Import Autotask Invoices]";
        private string _sTaskCategoryName = "DecreasingCosts";

        #endregion

        #region Constructors
        public clsImportAutotaskInvoices()
        {
            Localize();
        }
        #endregion

        #region Private Methods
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

        /// <summary>
        /// Builds a new client on each call from the static user name and password, so OnExecute
        /// must set those first. The client's default URL is kept unless a zone URL has been
        /// stored.
        /// </summary>
        public static ATWS atWebService()
        {
            System.Net.NetworkCredential nc = new System.Net.NetworkCredential(_sUserName, _sUserPassword);

            ATWS stub = new ATWS();
            stub.Credentials = nc;

            if (!String.IsNullOrEmpty(_autoTaskURL))
                stub.Url = _autoTaskURL;

            return stub;
        }

        /// <summary>
        /// Queries the zone with the current user name through a client that may still use the
        /// default URL. Any exception is swallowed, leaving _autoTaskURL at its previous value,
        /// which is null on a first run.
        /// </summary>
        private static void AutoTaskZoneInfo()
        {
            ATWS webService = atWebService();
            String username = _sUserName;
            ZoneInfo zoneInfo;
            try
            {
                zoneInfo = webService.getZoneInfo(username);
                _autoTaskURL = zoneInfo.URL;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Methods
        public override void OnExecute(CoVWTask task)
        {
            // Captured before the import so the next run's window begins at this run's start time
            // rather than its end.
            DateTime now = DateTime.Now;
            AutotaskDataSet.CoSCAutoTaskInvoice invoices = new AutotaskDataSet.CoSCAutoTaskInvoice();
            DateTime dtLastRequestDate = task.Settings["LastRequestDate"].ParamValueDateTime;

            CallTypeID = task.Settings["CallTypeID"].ParamValueInt;
            BillCodeID = task.Settings["BillCodeID"].ParamValueInt;
            OnHoldCodeID = task.Settings["OnHoldCodeID"].ParamValueInt;
            
            InTestMode = task.Settings["TestMode"].ParamValueBool;

            _sUserName = task.Settings["AutotaskUserName"].ParamValueString;
            // PostLoadParams has already decrypted the stored password when the task was loaded.
            _sUserPassword = task.Settings["AutotaskPassword"].ParamValueString;

            string sCustWhereState = string.Empty;

            DG.EA.BL.CoConnection.Instance.InitOpen();

            // Converts the stored customer filter into a WHERE clause for LoadByDate.
            sCustWhereState = task.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;

            StringBuilder psbResult = new StringBuilder();

            psbResult.Append(string.Empty);

            // Must come after the user name is set and before the next line's atWebService call,
            // so the client it builds picks up the zone URL.
            AutoTaskZoneInfo();

            int iCount = invoices.LoadByDate(atWebService(), dtLastRequestDate, sCustWhereState, psbResult);

            // The count chooses the wording: 1 gives "invoice ... was" and 3 gives "invoices ...
            // were". Test mode uses the "would have been imported" text and adds a suffix to the
            // subject.
            if (iCount > 0)
            {
                if (InTestMode)
                {
                    TaskUtils.SendEMail(task.Settings["Email"].ParamValueString,
                        task.TaskName + " (IN TEST MODE)",
                        TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) +
                        "The following " + (iCount > 1 ? "invoices" : "invoice") + ", dated between " + dtLastRequestDate.ToString() + " and today, would have been imported from Autotask: " +
                        TaskUtils.HTML.BeginWrapperTable() +
                        TaskUtils.HTML.TH("Potential New Work Orders") +
                        (psbResult.Length > 0 ? psbResult.ToString() : "") +
                        TaskUtils.HTML.EndWrapperTable() +
                        TaskUtils.HTML.EndBody());
                }
                else
                {
                    TaskUtils.SendEMail(task.Settings["Email"].ParamValueString,
                        task.TaskName,
                        TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) +
                        "The following " + (iCount > 1 ? "invoices, dated between " + dtLastRequestDate.ToString() + " and today, were" : "invoice, dated between " + dtLastRequestDate.ToString() + " and today, was") + " imported from Autotask: " +
                        TaskUtils.HTML.BeginWrapperTable() +
                        TaskUtils.HTML.TH("New Work Orders") +
                        (psbResult.Length > 0 ? psbResult.ToString() : "") +
                        TaskUtils.HTML.EndWrapperTable() +
                        TaskUtils.HTML.EndBody());
                }
            }
            else
            {
                // A count of 0 or less still sends an email, so the recipient hears about every
                // run, marked with the test-mode suffix when applicable.
                TaskUtils.SendEMail(task.Settings["Email"].ParamValueString,
                        task.TaskName + (InTestMode ? " (IN TEST MODE)" : ""),
                        TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) +
                        "No invoices were found to process dated between " + dtLastRequestDate.ToString() + " and today." +
                        (psbResult.Length > 0 ? psbResult.ToString() : "") + TaskUtils.HTML.EndBody());
            }
            // In test mode LastRequestDate is not advanced, so the next run covers the same dates
            // again.
            if (!InTestMode)
            {
                task.Settings.AddOrUpdateDateTime("LastRequestDate", now);
                task.Save();
            }
        }

        private void SendNotification(CoVWTask task)
        {
        }

        public override bool PostLoadParams(CoVWTask task)
        {
            // PostLoadParams and PreSaveParams call SimpleCrypt with the same encryption type and
            // key and differ only in the last flag (false here, true on save), so the setting is
            // converted one way after loading and back before saving.
            task.Settings.AddOrUpdateString("AutotaskPassword", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, task.Settings["AutotaskPassword"].ParamValueString, "ENCRYPTION_KEY_PLACEHOLDER", false));
            return true;
        }
        public override bool PreSaveParams(CoVWTask task)
        {
            task.Settings.AddOrUpdateString("AutotaskPassword", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, task.Settings["AutotaskPassword"].ParamValueString, "ENCRYPTION_KEY_PLACEHOLDER", true));
            return true;
        }
        #endregion
    }
}
