/*
 * Entry object for reporting: it opens Crystal report files, opens the report console and keeps
 * printer settings in shared CoMain fields. Init, or InitService without a parent, must run before
 * OpenReportConsole. Init registers per-user ODBC entries in the registry for the current server
 * and company database, and removes entries not used for over 30 days. Each ODBC name is a key,
 * then "_", then the server name with backslashes removed, cut to 32 characters. A last-used
 * timestamp stored per name drives the cleanup. OpenReport resolves a path through
 * clsReportHelper, loads the file and points its log-on at the current server and company
 * database.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.ViewerObjectModel;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

using Microsoft.Win32;
using System.Diagnostics;

using DG;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.UI;
using DG.Utils.Obsolete;
using DG.DB;
using DG.DB.Utils;
using DG.Exceptions;

namespace RPF
{
    public class CoReportRPF
    {
        /// <summary>
        /// Name of the ODBC.INI subkey that lists data sources; SeteaODBCEntry also compares strKey
        /// against it to choose its branch.
        /// </summary>
        private const string DS = "ODBC Data Sources";
        private Form _frmParent;
        /// <summary>
        /// Set only by Init and checked by OpenReportConsole.
        /// </summary>
        private bool _bInited;
        /// <summary>
        /// These public report fields are all created together with each CoReportRPF.
        /// </summary>
        public rptAP AP = new rptAP();
        public rptAR AR = new rptAR();
        public rptCB CB = new rptCB();
        public rptGL GL = new rptGL();
        public rptIC IC = new rptIC();
        public rptPO PO = new rptPO();
        public rptPS PS = new rptPS();
        public rptSC SC = new rptSC();
        public rptSO SO = new rptSO();
        public rptSH SH = new rptSH();
        
        public CoReportRPF()
        {
        }

        ~CoReportRPF()
		{
		}

        public void ClearCache()
        {
            CoMain.ClearCache();
        }

        public CoRPReportDirect OpenReport(string sReportFileName)
        {
            return OpenReport(sReportFileName, true);
        }

        public CoRPReportDirect OpenReport(string sReportFileName, bool bGetPath)
        {
            return this.OpenReport(sReportFileName, bGetPath, false);
        }

        /// <summary>
        /// The retry after a handled Crystal exception runs outside the try, so a second failure
        /// propagates to the caller.
        /// </summary>
        public CoRPReportDirect OpenReport(string sReportFileName, bool bGetPath, bool bCustom)
        {
            try
            {
                return this.OpenReportInternal(sReportFileName, bGetPath, bCustom);
            }
            catch (Exception e)
            {
                if (CrystalInstallHelper.HandleCrystalException(null, e))
                {
                    return this.OpenReportInternal(sReportFileName, bGetPath, bCustom);
                }
            }
            return null;
        }

        private CoRPReportDirect OpenReportInternal(string sReportFileName, bool bGetPath)
        {
            return this.OpenReportInternal(sReportFileName, bGetPath, false);
        }

        /// <summary>
        /// sMsg is filled only by GetPath, so with bGetPath false no message is shown and the name
        /// is used as given.
        /// </summary>
        private CoRPReportDirect OpenReportInternal(string sReportFileName, bool bGetPath, bool bCustom)
        {

            CoRPReportDirect objOpenReport = new CoRPReportDirect();
            string sMsg = string.Empty;
            clsReportHelper objLib = new clsReportHelper();

            if (bGetPath)
            {
                sReportFileName = objLib.GetPath(sReportFileName, bCustom, ref sMsg);
            }

            // A non-empty message from the path lookup is shown to the user and ends the open with
            // null.
            if (sMsg.Length > 0)
            {
                ErrMod.DisplayInfo(sMsg);
                return null;
            }
            objLib = null;

            objOpenReport.Init(string.Empty, sReportFileName);
            // Log-on details come from the current environment, so the report runs against the
            // active server and company database.
            RPFSystem.SetReportLogOnInfo(objOpenReport.CrystalRpt, DG.Environment.Common.SqlServerName, DG.Environment.Common.CompanyDatabase);
            return objOpenReport;
        }

        /// <summary>
        /// The install check runs first because Crystal types may fail before any exception can be
        /// caught and handled.
        /// </summary>
        public string GetExportFileExtension()
        {
            // Manually check for installation first, this is required because Crystal forms may not even be instantiated and can't be intercepted.
            if (!CrystalInstallHelper.TryCrystalInstall(null))
            {
                throw new InformationalException("This feature is not available because a required component is not properly installed on the system (Crystal Reports).");
            }
            return this.GetExportFileExtensionInternal();
        }

        /// <summary>
        /// The extension follows the preferred export format chosen by CoRPReportDirect.
        /// </summary>
        private string GetExportFileExtensionInternal()
        {
            CrystalDecisions.Shared.ExportFormatType objEFT;
            objEFT = CoRPReportDirect.GetPreferredReportExportFormatType();
            return CoRPReportDirect.GetReportExportExtension(objEFT);           
        }

        /// <summary>
        /// Updates the registry with the SQL server entry.  if the strDSN argument
        /// is empty, we will set a basic entry common to all companies.  If it is not
        /// empty, presume that the DSN name is the argument as is and use that.
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strDSN"></param>
        private static void SeteaODBCEntry(string strKey, string strDSN)
        {
            // Only the current user's registry hive is written.
            CoPlatformProvider objPP = new CoPlatformProvider();
            string strInt = "No";
            string strSvr = DG.Environment.Common.SqlServerName;
            string strDB = DG.Environment.Common.CompanyDatabase;
            string strDriver = "sqlsrv32.dll";
            string strDriverDescription = "SQL Server";
            string strDescription = "For use by " + objPP.AppName() + " reporting system";
            // With an empty strDSN, a DSN key is written under ODBC.INI holding database, driver,
            // server and Trusted_Connection "No". For example, key "Sales" on server "DB01\INST"
            // gives "Sales_DB01INST", which is short enough not to be cut. InitODBC passes the
            // company database as strKey here and as strDSN in the second call, so both calls
            // produce the same name.
            if (strDSN == "")
            {
                // Set up for new DSN.
                using (RegistryKey rkODBCREG = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ODBC\ODBC.INI\" + (strKey + "_" + strSvr.Replace("\\", "")).Substring(0, Math.Min((strKey + "_" + strSvr.Replace("\\", "")).Length, 32))))
                {
                    if (rkODBCREG != null)
                    {
                        rkODBCREG.SetValue("Database", strDB);
                        rkODBCREG.SetValue("Description", strDescription);
                        rkODBCREG.SetValue("Driver", strDriver);
                        rkODBCREG.SetValue("Server", strSvr);
                        rkODBCREG.SetValue("Trusted_Connection", strInt);
                        rkODBCREG.Close();
                    }
                }
            }
            else if (strKey == DS)
            {
                // Get the ODBC Data Sources string, and use that directly.
                using (RegistryKey rkODBCREG = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ODBC\ODBC.INI\" + DS))
                {
                    if (rkODBCREG != null)
                    {
                        // Lists the name in ODBC Data Sources, with the driver description as the
                        // value's data; the name is built and cut exactly as for the DSN key.
                        rkODBCREG.SetValue((strDSN + "_" + strSvr.Replace("\\", "")).Substring(0, Math.Min((strDSN + "_" + strSvr.Replace("\\", "")).Length, 32)), strDriverDescription);
                        rkODBCREG.Close();
                    }
                }
            }

            // Update the time the ODBC setting was last used.
            if (strKey == DS)
            {
                // Records when the name was last registered, as DateTime.Now.ToString();
                // ClearOldODBCEntries parses this value back.
                using (RegistryKey rkODBCREG = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\FenraRa Inc\NET\e-automate\ODBC Last Used"))
                {
                    if (rkODBCREG != null)
                    {
                        rkODBCREG.SetValue((strDSN + "_" + strSvr.Replace("\\", "")).Substring(0, Math.Min((strDSN + "_" + strSvr.Replace("\\", "")).Length, 32)), DateTime.Now.ToString());
                        rkODBCREG.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the registry with the basic SQL server entry common to all companies.
        /// </summary>
        /// <param name="strKey"></param>
        private static void SeteaODBCEntry(string strKey)
        {
            SeteaODBCEntry(strKey, "");
        }

        /// <summary>
        /// For each last-used timestamp older than 30 days, removes the DSN key, its Data Sources
        /// listing and the timestamp itself.
        /// </summary>
        private static void ClearOldODBCEntries()
        {
            DateTime dtODBC = Basic.DateNull;
            try
            {
                // --------------------------------------------------------------
                // Remove registered ODBC Data Sources if they have not been 
                // accessed within a 30 day timeframe.  This makes sure that 
                // our ODBC Data Sources listing does not become bloated.
                // --------------------------------------------------------------
                using (RegistryKey rkODBCREG = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\FenraRa Inc\NET\e-automate\ODBC Last Used", true))
                {
                    if (rkODBCREG != null)
                    {
                        string[] sKeyNames = rkODBCREG.GetValueNames();
                        if (sKeyNames != null)
                        {
                            foreach (string strValue in sKeyNames)
                            {
                                // A value that doesn't parse as a date falls back to
                                // Basic.DateNull before the age check.
                                string strDateTemp = rkODBCREG.GetValue(strValue).ToString();
                                if (DateUtils.IsDate(strDateTemp))
                                {
                                    dtODBC = Convert.ToDateTime(strDateTemp);
                                }
                                else
                                {
                                    dtODBC = Basic.DateNull;
                                }
                                // Whole days are compared after truncation: 30.9 days gives 30 and
                                // is kept, 31 days is removed.
                                if ((int)DateTime.Now.Subtract(dtODBC).TotalDays > 30)
                                {
                                    // Each deletion has its own empty catch, so a piece already
                                    // gone does not stop the other removals.
                                    try
                                    {
                                        Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\ODBC\ODBC.INI\" + strValue);
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        using (RegistryKey rkODBCSource = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources", true))
                                        {
                                            rkODBCSource.DeleteValue(strValue);
                                            rkODBCSource.Close();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        rkODBCREG.DeleteValue(strValue);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        rkODBCREG.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure is written to the event log as information and not rethrown,
                // so Init still completes.
                EventLog.WriteEntry(DG.Environment.Common.ExecutingAppName, "Could not clear old ODBC entries.\r\n" + e.Message, EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// Throws unless Init or InitService has run on this instance. When frmMDIFrame is null,
        /// the console is shown as a stand-alone form.
        /// </summary>
        public DGFormBase OpenReportConsole(bool bFilterByApplication, Form frmMDIFrame)
        {
            if (!(this._bInited))
            {
                // Can't open the console if we log in this way.
                throw new ApplicationException("You must init CoReportRPF first.");
            }
            else
            {
                frmReportConsole objConsole = new frmReportConsole();
                // If frmMDIFrame is specified from the host application and is not null, then parent to it.  Otherwise,
                // the form becomes a stand-alone single-document interface (SDI) form.
                objConsole.Init(bFilterByApplication, frmMDIFrame);
                if (frmMDIFrame != null)
                    objConsole.MdiParent = frmMDIFrame;
                objConsole.Show();
                return objConsole;
            }
        }

        /// <summary>
        /// Runs the same setup as Init, with no parent form.
        /// </summary>
        public void InitService()
        {
            this.Init(null);
        }

        public void Init(Form frmParent)
        {
            this._frmParent = frmParent;
            InitODBC();

            this._bInited = true;
        }
        /// <summary>
        /// Registration comes before cleanup, so the current database's timestamp is already fresh
        /// when old entries are pruned.
        /// </summary>
        public static void InitODBC()
        {
            SeteaODBCEntry(DG.Environment.Common.CompanyDatabase);
            // Register the company database in the ODBC Data Sources list.
            SeteaODBCEntry(DS, DG.Environment.Common.CompanyDatabase);

            // Clean out old ODBC entries.
            ClearOldODBCEntries();		
        }

        /// <summary>
        /// Printer settings live in static CoMain fields, so they are shared by every report in the
        /// process, not held per instance.
        /// </summary>
        public void SelectPrinter(string strPrinter)
        {
            CoMain.g_strPrinter = strPrinter;
        }
        
        /// <summary>
        /// Write-only; the value goes straight into the shared copies setting.
        /// </summary>
        public int Copies
        {
            set
            {
                CoMain.g_intCopies = value;
            }
        }
        /// <summary>
        /// Restores the defaults: empty driver, printer and port, one copy and a duplex value of 1.
        /// </summary>
        public void ResetPrinterSettings()
        {
            CoMain.g_strDriver = string.Empty;
            CoMain.g_strPrinter = string.Empty;
            CoMain.g_strPort = string.Empty;
            CoMain.g_intCopies = 1;
            CoMain.g_intDuplex = 1;
        }

    }
}
