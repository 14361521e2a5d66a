/*
 * Builds the maximized MDI main window with File, list-dialog groups, Reports and Help menus, and
 * a status bar showing company, database, user and server. Reports creates the shared report
 * object when it is null and reuses it afterward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DG.EA.UI
{
    /// <summary>The program's main window: the shell the screens open from, on the company database.</summary>
    public class frmMain : Form
    {
        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuFile, mnuFileExit, mnuReports, mnuHelp, mnuHelpAbout;
        private StatusStrip stsMain;
        private ToolStripStatusLabel stsCompany, stsDatabase, stsUser, stsServer;

        public frmMain()
        {
            // This must run first, because it creates the status labels that the next lines fill.
            InitializeComponent();
            Text = DG.Environment.Common.ExecutingAppName + " - " + DG.Environment.Common.CompanyName;
            stsCompany.Text = "Company: " + DG.Environment.Common.CompanyName;
            stsDatabase.Text = "Database: " + DG.DB.Connection.DatabaseName;
            stsUser.Text = "User: " + DG.Environment.Common.AppUserName;
            stsServer.Text = "Server: " + DG.Environment.Common.SqlServerName;
        }

        private void InitializeComponent()
        {
            mnuFileExit = new ToolStripMenuItem("E&xit") { Name = "mnuFileExit" };
            mnuFile = new ToolStripMenuItem("&File", null, mnuFileExit) { Name = "mnuFile" };
            mnuReports = new ToolStripMenuItem("&Reports") { Name = "mnuReports" };
            mnuHelpAbout = new ToolStripMenuItem("&About") { Name = "mnuHelpAbout" };
            mnuHelp = new ToolStripMenuItem("&Help", null, mnuHelpAbout) { Name = "mnuHelp" };
            mnuMain = new MenuStrip { Name = "mnuMain" };
            mnuMain.Items.AddRange(new ToolStripItem[] { mnuFile, CoListDialogGroupsMenu.CreateMenu(this), mnuReports, mnuHelp });

            stsCompany = new ToolStripStatusLabel { Name = "stsCompany" };
            stsDatabase = new ToolStripStatusLabel { Name = "stsDatabase" };
            stsUser = new ToolStripStatusLabel { Name = "stsUser" };
            stsServer = new ToolStripStatusLabel { Name = "stsServer" };
            stsMain = new StatusStrip { Name = "stsMain" };
            stsMain.Items.AddRange(new ToolStripItem[] { stsCompany, stsDatabase, stsUser, stsServer });

            Controls.Add(stsMain);
            Controls.Add(mnuMain);
            MainMenuStrip = mnuMain;
            IsMdiContainer = true;
            ClientSize = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            WindowState = FormWindowState.Maximized;
            Name = "frmMain";

            mnuFileExit.Click += (s, e) => Close();
            // The stored reports (RPF's report console), in this window.
            mnuReports.Click += (s, e) =>
            {
                if (RPF.CoMain.g_rptrpf == null)
                {
                    RPF.CoMain.g_rptrpf = new RPF.CoReportRPF();
                    RPF.CoMain.g_rptrpf.Init(this);
                }
                RPF.CoMain.g_rptrpf.OpenReportConsole(false, this);
            };
            mnuHelpAbout.Click += (s, e) =>
            {
                using (DG.Utils.UI.Logon.frmAbout oAbout = new DG.Utils.UI.Logon.frmAbout()) oAbout.ShowDialog(this);
            };
        }
    }
}
