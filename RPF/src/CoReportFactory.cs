/*
 * Looks up a report in RPReports by name, builds a CoRPReport from it, and either wraps it for
 * opening or hands it to frmReportEdit to create, edit or copy it; it can also script or delete
 * the report. Every public entry point calls Init first. Init stores the report ID and the loaded
 * report in fields that the rest of the method reads, so one instance works on one report at a
 * time. OpenReport catches failures and retries once when the Crystal install helper says it
 * handled the exception.
 */
using System;
using System.Windows.Forms;
using DG;
using DG.Exceptions;
using DG.DB.Utils;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.UI;
using DG.Utils.Obsolete;
using DG.DB;

namespace RPF
{
    public class CoReportFactory: ICoReportFactory
    {
        /// <summary>
        /// Set by Init from RPReports; Basic.IDNull when an empty report name was given.
        /// </summary>
        private int _lReportID;
        private CoRPReport _objReport;
        /// <summary>
        /// Taken from OpenReport's file name argument; Init swaps a non-empty value for the file
        /// name stored with the report.
        /// </summary>
        private string _strFilename = string.Empty;

        public ICoReport OpenReport(string strReportID, string RptFileName, CoRPRunSettings oRPRunSettings)
		{
            return OpenReportInternal(strReportID, RptFileName, oRPRunSettings, false);
		}

        /// <summary>
        /// bRecursive limits the retry to one attempt. Exceptions thrown by Init, such as a report
        /// that isn't found, are caught here and give null unless the helper handles them.
        /// </summary>
        private ICoReport OpenReportInternal(string strReportID, string RptFileName, CoRPRunSettings oRPRunSettings, bool bRecursive)
        {
            try
			{
                ICoReport objReport = null;
                CoRPReportDirect objDirectOpenReport = new CoRPReportDirect();
                _strFilename = RptFileName;

                if (this.Init(strReportID, oRPRunSettings))
                {
                    objDirectOpenReport.Init(_objReport.ReportName, _strFilename, _objReport);
                    objReport = objDirectOpenReport;
                }
                return objReport;
            }
            catch (Exception e)
            {
                // Only the first failure is passed to the helper; if it returns true, the whole
                // open runs again with bRecursive set, and a second failure returns null.
                if (!bRecursive && CrystalInstallHelper.HandleCrystalException(null, e))
                {
                    return OpenReportInternal(strReportID, RptFileName, oRPRunSettings, true);
                }
            }

            return null;
        }

        public ICoReport OpenReport(string strReportID, string RptFileName)
        {
            return this.OpenReport(strReportID, RptFileName, null);
        }

        /// <summary>
        /// An empty file name makes Init skip the file name lookup, so _strFilename stays empty.
        /// </summary>
        public ICoReport OpenReport(string strReportID)
        {
            return this.OpenReport(strReportID, "");
        }

        /// <summary>
        /// An empty strReportID gives a blank report through Load(null). The report name is read
        /// after the dialog closes, whether or not it was canceled.
        /// </summary>
        public string CreateNewReport(Form frmParent, string strReportID, bool DGIUser)
        {
            frmReportEdit frmEdit = new frmReportEdit();
            CoMain.DGIUserType(DGIUser);
            this.Init(strReportID);
            frmEdit.Init(this._objReport, DialogOpenMode.InsertMode);
            frmEdit.ShowDialog(frmParent);
            return _objReport.ReportName;
        }

        /// <summary>
        /// Returns true only when the dialog was not canceled; the form is unloaded on both paths.
        /// </summary>
        public bool EditReport(Form frmParent, string strReportID, bool DGIUser)
        {
            frmReportEdit frmEdit = new frmReportEdit();
            CoMain.DGIUserType(DGIUser);
            this.Init(strReportID);
            frmEdit.Init(this._objReport, DialogOpenMode.UpdateMode);
            frmEdit.ShowDialog(frmParent);
            if (! FormManager.FormIsCanceled(frmEdit))
            {
                FormManager.FormUnload(frmEdit);
                return true;
            }
            FormManager.FormUnload(frmEdit);
            return false;
        }

        /// <summary>
        /// The new file name and the custom flag are passed on to the edit form in copy mode; the
        /// dialog's result is not checked.
        /// </summary>
        public string CopyReport(Form frmParent, string strReportID, bool DGIUser, string strNewFileName, bool bCustom)
        {
            frmReportEdit frmEdit = new frmReportEdit();
            CoMain.DGIUserType(DGIUser);
            this.Init(strReportID);
            frmEdit.Init(this._objReport, DialogOpenMode.CopyMode, strNewFileName, bCustom);
            frmEdit.ShowDialog(frmParent);
            return _objReport.ReportName;
        }

        public string CopyReport(Form frmParent, string strReportID, bool DGIUser, string strNewFileName)
        {
            return CopyReport(frmParent, strReportID, DGIUser, strNewFileName, false);
        }

        public string CopyReport(Form frmParent, string strReportID, bool DGIUser)
        {
            return CopyReport(frmParent, strReportID, DGIUser, "", false);
        }

        public string CreateScript(string strReportID)
        {
            this.Init(strReportID);
            return _objReport.CreateScript();
        }

        /// <summary>
        /// Runs the delete procedure with the ID Init resolved. It clears the cached report, so any
        /// later call needs Init again. It always returns an empty string.
        /// </summary>
        public string DeleteReport(string strReportID)
        {
            this.Init(strReportID);
            Connection.Execute("EXEC RP_DeleteReport " + _lReportID);
            _objReport = null;
            return string.Empty;
        }

        /// <summary>
        /// Rows are matched on ReportName. Both name filters are given the same value, because the
        /// suffix variable is a copy of strReportID.
        /// </summary>
        private bool Init(string strReportID, CoRPRunSettings oRPRunSettings)
        {
            string strReportIDSuffix = String.Empty;
            strReportIDSuffix = strReportID;

            // A file name given to OpenReport is replaced by the one stored for the report.
            if (_strFilename.Length > 0)
            {
                _strFilename = Connection.GetSingleDBValueNZString("ReportFileName", "RPReports",
                    "ReportName = " + Basic.SQLQuotedString(strReportID) + " OR (Reportname = " + Basic.SQLQuotedString(strReportIDSuffix) + " AND Custom = 1)");
                // An empty stored file name is treated as a missing report row and reported to the
                // user as an informational error.
                if (_strFilename.Length == 0)
                {
                    throw new InformationalException("Report information not found in the database.  You may need to run a script file on this company's database.");
                }
            }

            CoRPReport objReport = new CoRPReport();

            if (strReportID.Length > 0)
            {
                _lReportID = Connection.GetSingleDBValueNZInt("ReportID", "RPReports", 
                    "ReportName = " + Basic.SQLQuotedString(strReportID) + " OR (Reportname = " + Basic.SQLQuotedString(strReportIDSuffix) + " AND Custom = 1)");
                // Basic.IDNull here means no row matched the name.
                if (_lReportID != Basic.IDNull)
                {
                    // The run settings may be null when Init is reached through the one-argument
                    // overload.
                    objReport.InitData(_lReportID, DG.Environment.Common.AppUserName, oRPRunSettings);
                }
                else
                {
                    throw new ApplicationException("Report " + strReportID + " is not found in RPReports...report can't be shown.  This is probably a system error, please contact FenraRa with the error report.");
                }
            }
            else
            {
                _lReportID = Basic.IDNull;
                objReport.Load(null);
            }

            // Replaces any previously cached report, so the edit, copy and script methods always
            // work on the last report initialised.
            _objReport = objReport;

            // Always true; every failure surfaces as an exception instead.
            return true;
        }

        private bool Init(string strReportID)
        {
            return this.Init(strReportID, null);
        }
    
    }
}
