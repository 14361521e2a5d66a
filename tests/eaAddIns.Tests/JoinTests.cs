/*
 * Two integration tests of the add-in host. The first points the shared DG.Environment.Common
 * settings at the test binaries and a loopback address, starts an executable add-in through
 * CoListModalDialogTypes.RunAddIn, waits for the returned process to end and reads the trace file
 * it wrote. The second grants one user a view right on CoUsers and, through Open, shows
 * eaUserManagement from MainForm as that user and as one without rights, recording which modal
 * form appeared each time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG.Controls.CustomLists;
using DG.DB;
using DG.EA.UI;
using Xunit;

namespace eaAddIns.Tests
{
    /// <summary>Where the add-in host meets other parts: 003's RunAddIn starting the launcher (022), and MainForm opening 020's security console.</summary>
    public class JoinTests
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void RunAddIn_starts_the_launcher_which_reads_the_tab_line_and_stops_at_the_lease()
        {
            // The probe add-in name makes the launcher report the refused lease and end; a misread line would name
            // another add-in and leave the launcher's error message box open.
            string sTrace = Path.GetTempFileName(), sAppPath = DG.Environment.Common.ExecutingAppPath;
            // Set in this process before the launch so the started launcher inherits it; Mono
            // sends Trace output to the named file, which the last assertion reads.
            System.Environment.SetEnvironmentVariable("MONO_TRACE_LISTENER", sTrace);
            DG.Environment.Common.ExecutingAppPath = Bin;
            DG.Environment.Common.SqlServerName = DG.Environment.Common.JalviVio = "127.0.0.1";
            DG.Environment.Common.JalviVioPort = 1;
            DG.Environment.Common.CompanyDatabase = "EATest";
            DG.Environment.Common.AppUserName = "tester";
            DG.Environment.Common.AppPassword = "pw";
            var oAddIn = new DG.DB.Utils.ControlBL.CoAddIn { AddInID = 3, AddInName = "JalviVioProbe", DisplayName = "Probe", AddInFileName = "eaAddInLauncher.exe", AddInFileType = DG.DB.Utils.ControlBL.CoAddIn.enmTypeID.Executable };
            string sMessage = "";
            int iProcessID;
            // RunAddIn returns the ID of the started process and leaves any error text in
            // sMessage; the finally block restores the settings even when it throws.
            try { iProcessID = CoListModalDialogTypes.RunAddIn(oAddIn, 100001, 42, ref sMessage); }
            finally
            {
                System.Environment.SetEnvironmentVariable("MONO_TRACE_LISTENER", null);
                DG.Environment.Common.ExecutingAppPath = sAppPath;
            }

            Assert.Equal("", sMessage);
            using (var p = Process.GetProcessById(iProcessID))
            {
                // Kill comes before the assertion because a failed Assert throws, and a launcher
                // stuck behind a message box would otherwise outlive the test.
                bool bEnded = p.WaitForExit(60000);
                if (!bEnded) p.Kill();
                Assert.True(bEnded, "the launcher did not end (a message box of a misread command line?)");
            }
            string sTraced = File.ReadAllText(sTrace);
            File.Delete(sTrace);
            Assert.Contains("Launch", sTraced);
        }

        /// <summary>
        /// RunClassConstructor runs AddInTests' static set-up even when none of that class's tests
        /// has run yet, and at most once per application domain.
        /// </summary>
        [Fact]
        public void MainForm_opens_the_security_console_only_for_a_user_with_view_rights_on_users()
        {
            // MainForm looks for add-ins beside the entry program that AddInTests' set-up starts.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.CompanyDatabase = Connection.DefaultCompanyDatabase;
            // Execute returns the affected row count, so bAdded is true only when this test
            // created the CoUsers object, and only then does the cleanup delete it.
            bool bAdded = Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT 'CoUsers' WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = 'CoUsers')") > 0;
            // Only joinsview gets Rights 1; joinsnone has no row and so serves as the user without
            // the right.
            Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT 'joinsview', SecuredObjectID, 1 FROM CoSecuredObjects WHERE ObjectName = 'CoUsers'");
            DG.DB.Utils.Core.Cache.Clear();
            try
            {
                Assert.Equal("frmSecurity, users listed", Open("joinsview"));
                // Without the right the message box comes instead of the console.
                Assert.Equal("MessageBoxForm", Open("joinsnone"));
            }
            finally
            {
                Connection.Execute("DELETE FROM CoUserPermissions WHERE UserID = 'joinsview'");
                if (bAdded) Connection.Execute("DELETE FROM CoSecuredObjects WHERE ObjectName = 'CoUsers'");
                DG.DB.Utils.Core.Cache.Clear();
            }
        }

        /// <summary>Opens eaUserManagement through MainForm as the user; notes the modal form that came up, then closes it.</summary>
        static string Open(string sUser)
        {
            DG.Environment.Common.AppUserName = sUser;
            string sShown = null;
            // A WinForms timer ticks on the UI thread through the message loop, so it keeps firing
            // while ShowScreen blocks inside a modal dialog.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var frm = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !(x is MainForm));
                if (frm == null) return;
                t.Stop();
                var sec = frm as eadmin.frmSecurity;
                // Single throws unless exactly one lstUsers control exists; the suffix is added
                // only when a row named Admin is listed.
                sShown = sec == null ? frm.GetType().Name
                    : "frmSecurity" + (((CustomList)sec.Controls.Find("lstUsers", true).Single()).Rows.Any(r => r.Name == "Admin") ? ", users listed" : "");
                // Closing the modal form lets ShowScreen return; sShown stays null if no form ever
                // appeared.
                frm.Close();
            };
            t.Start();
            var frmMain = new MainForm();
            try { frmMain.ShowScreen("eaUserManagement", 0, 0, 0, ""); } finally { t.Stop(); t.Dispose(); frmMain.Dispose(); }
            return sShown;
        }
    }
}
