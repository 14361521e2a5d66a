/*
 * Drives the main client's start-up in process on an STA thread. RunUI runs the code under test,
 * which shows windows and pumps messages, while a 200 ms timer inspects the open forms, fills
 * controls, clicks buttons and closes windows. One test invokes the executable's entry point and
 * logs on against a loopback port nobody listens on, expecting a refusal. The others call
 * CoStartup.Main2 with a profile from Profile and read the main window, the report console or the
 * thrown exception. Results are caught in captured locals and asserted only after the UI thread
 * has ended.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DG.DB;
using DG.EA.UI;
using DG.Utils.Net;
using DG.Utils.UI.Logon;
using Xunit;

namespace DG.EA.UI.Tests
{
    /// <summary>The main client's start: Program.Main's logon, and CoStartup behind it.</summary>
    public class StartTests
    {
        /// <summary>Runs fnStep on the UI thread every 200 ms while fnRun runs there, until fnStep says done.</summary>
        private static void RunUI(Action fnRun, Func<bool> fnStep)
        {
            // Written on the UI thread and read after Join, so a failure there is rethrown on the
            // test thread.
            Exception oFault = null;
            Thread t = new Thread(() =>
            {
                // A Windows Forms timer ticks on the thread that created it, and only while that
                // thread pumps messages, so fnStep runs only while fnRun is inside a message loop.
                using (System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    tmr.Tick += (s, e) =>
                    {
                        // On a failed step every open form is closed so the message loop in fnRun
                        // can end and the thread finish, instead of waiting out the 90 s join.
                        try { if (fnStep()) tmr.Stop(); }
                        catch (Exception ex) { oFault = ex; tmr.Stop(); foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); }
                    };
                    tmr.Start();
                    // The ?? keeps a step failure ahead of any exception it then caused in fnRun.
                    try { fnRun(); } catch (Exception ex) { oFault = oFault ?? ex; }
                }
            });
            // Windows Forms expects its UI thread to be single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // If no window ever closes, Join gives up after 90 s and the test fails here while the
            // thread is left running.
            Assert.True(t.Join(TimeSpan.FromSeconds(90)), "the window did not close");
            if (oFault != null) throw new Exception("UI step failed", oFault);
        }

        /// <summary>
        /// Searches nested controls too; Single throws when the name is missing or appears twice,
        /// so a renamed control fails the test at once.
        /// </summary>
        private static T Find<T>(Form f, string sName) where T : Control
        {
            return (T)f.Controls.Find(sName, true).Single();
        }

        /// <summary>
        /// Port 0 lets the OS pick a free loopback port; once the listener stops nothing listens
        /// there, so connections to it are refused unless another process takes the port meanwhile.
        /// </summary>
        private static int ClosedPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int iPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return iPort;
        }

        [Fact]
        public void Logon_without_app_server_is_refused_and_the_instance_killed()
        {
            int iPort = ClosedPort();
            string sError = null, sCompany = null;
            bool bInstanceLeft = true, bMainShown = false;
            int iStep = 0;

            // Invokes the entry point of the assembly holding CoStartup with an empty argument
            // array, as a launch with no arguments.
            RunUI(() => typeof(CoStartup).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }), () =>
            {
                // Checked on every tick, before the logon form is looked for, so a main window
                // appearing at any moment is recorded.
                if (Application.OpenForms.OfType<frmMain>().Any()) bMainShown = true;
                frmLogonNew f = Application.OpenForms.OfType<frmLogonNew>().FirstOrDefault();
                if (f == null) return false;
                // The form is filled and submitted on the first tick that finds it; returning true
                // then stops the timer.
                if (iStep++ == 0)
                {
                    Find<ComboBox>(f, "cboProfile").Text = "StartTests";
                    Find<TextBox>(f, "txtSQLServer").Text = Connection.DefaultServer;
                    Find<TextBox>(f, "txtJalviVio").Text = "127.0.0.1";
                    Find<TextBox>(f, "txtJalviVioPort").Text = iPort.ToString();
                    Find<TextBox>(f, "txtUser").Text = "tester";
                    // Leaving the SQL server field lists the companies of its CoSystem database.
                    Find<TextBox>(f, "txtSQLServer").Focus();
                    // Moving focus on to txtUser is what makes txtSQLServer lose focus, so
                    // cboCompany is filled before a company is chosen.
                    Find<TextBox>(f, "txtUser").Focus();
                    Find<ComboBox>(f, "cboCompany").SelectedValue = Connection.DefaultCompanyDatabase;
                    // Read back so the final assertion can check that the listed companies held
                    // the default company database.
                    sCompany = Find<ComboBox>(f, "cboCompany").SelectedValue as string;
                    // PerformClick raises Click synchronously; lblError is read right after it.
                    Find<Button>(f, "btnOK").PerformClick();
                    sError = Find<Label>(f, "lblError").Text;
                    // Reaching Instance.Connection is expected to throw InvalidOperationException
                    // once the connection instance is gone; no exception means it survived the
                    // refused logon.
                    try { var c = DGClient.Instance.Connection; } catch (InvalidOperationException) { bInstanceLeft = false; }
                    // Cancel is expected to close the logon and let the entry point return, ending
                    // RunUI's thread.
                    Find<Button>(f, "btnCancel").PerformClick();
                    return true;
                }
                return false;
            });

            Assert.Equal(Connection.DefaultCompanyDatabase, sCompany, StringComparer.OrdinalIgnoreCase);
            // Appending "" turns a null label text into an empty string, so the check fails as a
            // plain mismatch.
            Assert.Contains("refused", sError + "");
            Assert.False(bInstanceLeft, "the connection instance was not killed");
            Assert.False(bMainShown, "the main window opened without a logon");
        }

        /// <summary>
        /// The values the logon form would hold; the application server port comes from ClosedPort,
        /// so nothing answers there, yet the main-window test still expects Main2 to open the main
        /// window.
        /// </summary>
        private static clsLogonProfile Profile(string sCompany)
        {
            clsLogonProfile p = new clsLogonProfile();
            p.ProfileName = "StartTests";
            p.SQLServer = Connection.DefaultServer;
            p.JalviVio = "127.0.0.1";
            p.JalviVioPort = ClosedPort();
            p.Company = sCompany;
            p.CurrentUser = "tester";
            p.CurrentApplicationID = 1;
            return p;
        }

        [Fact]
        public void CoStartup_opens_the_main_window_on_the_company_database()
        {
            string sTitle = null, sDatabase = null, sStatus = null;
            RunUI(() =>
            {
                // Opened on the UI thread before Main2; the last assertion expects the connection
                // closed once the main window is gone.
                Connection.OpenConnection();
                CoStartup.Main2(Profile(Connection.DefaultCompanyDatabase));
            }, () =>
            {
                frmMain f = Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                if (f == null) return false;
                sTitle = f.Text;
                sDatabase = Connection.DatabaseName;
                sStatus = Find<StatusStrip>(f, "stsMain").Items["stsDatabase"].Text;
                // Closing the main window is expected to end Main2's message loop and so the
                // thread.
                f.Close();
                return true;
            });

            Assert.Equal(Connection.DefaultCompanyDatabase, sDatabase, StringComparer.OrdinalIgnoreCase);
            Assert.Equal("Database: " + sDatabase, sStatus);
            Assert.Contains(DG.Environment.Common.CompanyName, sTitle);
            Assert.False(Connection.IsOpen(), "the connection outlived the main window");
        }

        [Fact]
        public void The_Reports_menu_opens_the_report_console_on_the_stored_reports()
        {
            Connection.OpenConnection();
            // Deleting first keeps a rerun from inserting a second copy of the row.
            Connection.Execute("DELETE FROM RPReports WHERE ReportName = 'StartTestsReport'");
            Connection.Execute("INSERT INTO RPReports (ReportName, DisplayName) VALUES ('StartTestsReport', 'Start tests report')");
            // Closed before start-up, so Main2 works with a connection it opens itself.
            Connection.CloseConnections();
            string[] aReports = null;
            RunUI(() => CoStartup.Main2(Profile(Connection.DefaultCompanyDatabase)), () =>
            {
                frmMain f = Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                if (f == null) return false;
                // The console is matched by its form Name.
                Form c = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Name == "frmReportConsole");
                if (c == null)
                {
                    ((ToolStripMenuItem)Find<MenuStrip>(f, "mnuMain").Items["mnuReports"]).PerformClick();
                    return false;
                }
                // The second column holds the report name that was inserted.
                aReports = Find<ListView>(c, "lstReports").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                f.Close();
                return true;
            });

            Assert.Contains("StartTestsReport", aReports);
        }

        [Fact]
        public void CoStartup_refuses_a_company_CoSystem_does_not_know()
        {
            Connection.OpenConnection();
            // Main2 must throw before any main window is created.
            Assert.Throws<DG.Exceptions.InvalidCompanyException>(() => CoStartup.Main2(Profile("NoSuchCompany")));
            Assert.Empty(Application.OpenForms.OfType<frmMain>());
        }
    }
}
