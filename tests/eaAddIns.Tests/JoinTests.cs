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
            try { iProcessID = CoListModalDialogTypes.RunAddIn(oAddIn, 100001, 42, ref sMessage); }
            finally
            {
                System.Environment.SetEnvironmentVariable("MONO_TRACE_LISTENER", null);
                DG.Environment.Common.ExecutingAppPath = sAppPath;
            }

            Assert.Equal("", sMessage);
            using (var p = Process.GetProcessById(iProcessID))
            {
                bool bEnded = p.WaitForExit(60000);
                if (!bEnded) p.Kill();
                Assert.True(bEnded, "the launcher did not end (a message box of a misread command line?)");
            }
            Assert.Contains("Launch", File.ReadAllText(sTrace));
        }

        [Fact]
        public void MainForm_opens_the_security_console_for_a_user_with_view_rights_on_users()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "joinsview";
            Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT 'CoUsers' WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = 'CoUsers')");
            Connection.Execute("DELETE FROM CoUserPermissions WHERE UserID = 'joinsview'");
            Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT 'joinsview', SecuredObjectID, 1 FROM CoSecuredObjects WHERE ObjectName = 'CoUsers'");
            DG.DB.Utils.Core.Cache.Clear();

            bool bShown = false;
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var frm = Application.OpenForms.OfType<eadmin.frmSecurity>().FirstOrDefault();
                if (frm == null || !frm.Visible) return;
                t.Stop();
                bShown = ((CustomList)frm.Controls.Find("lstUsers", true).Single()).Rows.Any(r => r.Name == "Admin");
                frm.Close();
            };
            t.Start();
            try { new MainForm().ShowScreen("eaUserManagement", 0, 0, 0, ""); } finally { t.Stop(); t.Dispose(); }
            Assert.True(bShown);
        }
    }
}
