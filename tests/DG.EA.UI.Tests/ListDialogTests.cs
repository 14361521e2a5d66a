/*
 * Drives the list dialog screens end to end on one shared WinForms thread and checks their results
 * against the database. FormsUI starts that thread once and posts each test's form-showing action
 * to it. It then steps the open form with a 200 ms timer while the test thread waits up to 90
 * seconds, and afterwards rethrows a step's exception or any errors collected from ErrMod and
 * thread exceptions. frmTestGroupEdit and TestFormFactory give the list dialog an entity form
 * under ID 990001, which types a preset name and saves itself when shown. The tests seed rows with
 * fixed names, delete them before and after, and assert on values copied inside the steps before
 * the form is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils.ControlBL;
using DG.EA.UI;
using DG.Utils.UI;
using Xunit;
using static DG.Utils.Consts;

namespace DG.EA.UI.Tests
{
    /// <summary>Runs a form on the tests' UI thread and steps through it with a timer.</summary>
    internal static class FormsUI
    {
        // Errors the screens report (ErrMod) fail the test instead of waiting in a message box.
        private static readonly System.Collections.Generic.List<Exception> s_colErrors = new System.Collections.Generic.List<Exception>();

        // Without a handler Mono ends every form on an error in a window procedure. libgdiplus under
        // Xvfb now and then fails to paint a background when forms of several test threads come and go;
        // such paint errors are left out, any other error fails the test.
        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Returning here drops the exception entirely, so a paint failure never reaches
            // s_colErrors and never fails a test; the match is on message text only.
            if (e.Exception.Message.Contains("GDI+ status")) return;
            // The lock is needed because this runs on the UI thread while Run copies and clears
            // the list on the test thread.
            lock (s_colErrors) s_colErrors.Add(e.Exception);
        }

        /// <summary>
        /// Runs before the first use of FormsUI, so the ErrMod subscription exists before any form
        /// is shown; it is never removed, so errors from any later screen in the process are
        /// collected.
        /// </summary>
        static FormsUI()
        {
            // A report without an exception is wrapped from its message so every report becomes an
            // entry; the handler may run on any thread, hence the lock.
            DG.Utils.ErrMod.Error += args => { lock (s_colErrors) s_colErrors.Add(args.Exception ?? new Exception(args.Message)); };
        }

        // One UI thread serves every test (Mono's WinForms does not take forms of many threads well).
        private static Thread s_thread;
        /// <summary>
        /// Created on the UI thread, so its BeginInvoke posts work to that thread's message loop;
        /// Run reaches the thread only through this control.
        /// </summary>
        private static Control s_ctlInvoke;

        /// <summary>
        /// Starts the UI thread on first use, or again if it has died, and returns the control
        /// whose handle belongs to it.
        /// </summary>
        private static Control UIThread()
        {
            if (s_thread == null || !s_thread.IsAlive)
            {
                // The caller blocks on this until the control's handle exists, since BeginInvoke
                // on a control without a handle cannot post.
                ManualResetEvent evtReady = new ManualResetEvent(false);
                s_thread = new Thread(() =>
                {
                    // Registered on the UI thread itself, before Application.Run, so errors in
                    // that thread's window procedures go to OnThreadException instead of ending
                    // the forms.
                    Application.ThreadException += OnThreadException;
                    s_ctlInvoke = new Control();
                    // CreateControl forces the window handle now, on this thread, which ties the
                    // control to this thread.
                    s_ctlInvoke.CreateControl();
                    evtReady.Set();
                    // Run without a form keeps the message loop alive after each test's form
                    // closes, so the next test reuses the same loop.
                    Application.Run();
                });
                // A background thread lets the process end while the idle loop is still running.
                s_thread.IsBackground = true;
                // WinForms needs a single-threaded apartment, and the state must be set before
                // Start.
                s_thread.SetApartmentState(ApartmentState.STA);
                s_thread.Start();
                evtReady.WaitOne();
            }
            return s_ctlInvoke;
        }

        /// <summary>fnRun shows the form; fnStep(n) runs every 200 ms until it returns true.</summary>
        public static void Run(Action fnRun, Func<int, bool> fnStep)
        {
            // Written on the UI thread and read on the test thread only after evtDone is signaled,
            // which orders the read after the writes.
            Exception oFault = null;
            ManualResetEvent evtDone = new ManualResetEvent(false);
            // Everything inside runs on the UI thread while the test thread only waits;
            // BeginInvoke rather than Invoke lets the timeout below fire even if the UI thread
            // hangs.
            UIThread().BeginInvoke((Action)(() =>
            {
                int iStep = 0;
                // Blocks re-entry: a step that pumps messages, through a modal dialog or DoEvents,
                // could let the timer tick again and start step n+1 before step n returns.
                bool bInStep = false;
                using (System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    tmr.Tick += (s, e) =>
                    {
                        if (bInStep) return;
                        bInStep = true;
                        // iStep counts started steps from 0, so the first tick passes 0 and the
                        // next 1. True stops the timer, which ends the wait loop below. A throw
                        // keeps the fault, stops the timer and closes every open form so that a
                        // modal fnRun returns.
                        try { if (fnStep(iStep++)) tmr.Stop(); }
                        catch (Exception ex) { oFault = ex; tmr.Stop(); foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); }
                        finally { bInStep = false; }
                    };
                    // The timer starts before fnRun so that, if fnRun shows a modal dialog and
                    // blocks, the steps still tick inside that dialog's message loop.
                    tmr.Start();
                    // The ?? keeps a fault a step already recorded, since fnRun may fail only
                    // because the step closed its forms.
                    try { fnRun(); } catch (Exception ex) { oFault = oFault ?? ex; }
                    // A form shown modeless: its steps run here.
                    while (tmr.Enabled) { Application.DoEvents(); Thread.Sleep(20); }
                }
                // Signaled after the timer is disposed, so no step runs once the test thread
                // resumes.
                evtDone.Set();
            }));
            // 90 seconds bounds a step that never returns true; on timeout the UI thread is left
            // as it is and the assertion fails.
            Assert.True(evtDone.WaitOne(TimeSpan.FromSeconds(90)), "the form did not close");
            // A step's exception is thrown as the inner exception, ahead of any collected screen
            // errors.
            if (oFault != null) throw new Exception("UI step failed", oFault);
            lock (s_colErrors)
            {
                // Copied and cleared under one lock so each error is reported once; an error
                // raised between two tests surfaces in the next Run.
                Exception[] aErrors = s_colErrors.ToArray();
                s_colErrors.Clear();
                if (aErrors.Length > 0) throw new AggregateException("the screen reported errors", aErrors);
            }
        }

        /// <summary>Clicks a toolbar button as the mouse does (the toolbar reports the click).</summary>
        public static void Click(ToolStrip ts, string sButton)
        {
            // Invokes the protected OnItemClicked by reflection, which raises ItemClicked with the
            // named item as a mouse click would; Items[sButton] looks the item up by its Name.
            typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(ts, new object[] { new ToolStripItemClickedEventArgs(ts.Items[sButton]) });
        }

        /// <summary>
        /// Used for counts and IDs read by scalar queries.
        /// </summary>
        public static int Int(string sSQL)
        {
            return Convert.ToInt32(Connection.GetSingleDBValue(sSQL));
        }
    }

    /// <summary>An entity form of the tests: renames a list-dialog group (form ID 990001).</summary>
    internal class frmTestGroupEdit : DGFormEntity
    {
        /// <summary>
        /// Static, so a test sets it before opening the dialog and every instance the factory
        /// creates reads the same value.
        /// </summary>
        public static string NewName = "";
        /// <summary>
        /// The number of extra saves with ScreenValidateAndSave(true) before the final OK save; 0
        /// means only the OK save.
        /// </summary>
        public static int Applies;
        public static string SecuredObject = "ListDialogGroups";
        public TextBox txtName = new TextBox { Name = "txtName" };
        /// <summary>
        /// Holds the name between load, screen and save; empty for a new row.
        /// </summary>
        private string _sName = "";

        public frmTestGroupEdit() { Controls.Add(txtName); }

        protected override string[] SecuredObjectGet() { return new[] { SecuredObject }; }

        protected override void ObjectLoad()
        {
            // IDNull marks a new row, which starts with an empty name; otherwise the name is read
            // by _iID.
            _sName = _iID == DG.DB.Utils.Basic.IDNull ? "" : Convert.ToString(Connection.GetSingleDBValue("SELECT GroupName FROM ListDialogGroups WHERE GroupID = " + _iID));
        }

        protected override void ObjectToScreen() { txtName.Text = _sName; }

        protected override bool ScreenToObject()
        {
            _sName = txtName.Text;
            // An empty name fails validation, so nothing is saved.
            return _sName != "";
        }

        protected override bool ObjectSave()
        {
            // IDNull picks INSERT and any other ID an UPDATE of that row; the bracketed
            // placeholders are filled by the add calls below.
            SQLString sql = new SQLString(_iID == DG.DB.Utils.Basic.IDNull
                ? "INSERT INTO ListDialogGroups (GroupName) VALUES ([@Name])"
                : "UPDATE ListDialogGroups SET GroupName = [@Name] WHERE GroupID = [@ID]");
            sql.addString("@Name", _sName);
            // Added on insert too, where the statement has no @ID placeholder.
            sql.addInt("@ID", _iID);
            Connection.ExecuteSQLString(sql);
            return true;
        }

        protected override void ObjectPostSave()
        {
            // Finds the row by name and takes the largest ID when names repeat; it also runs after
            // updates, where it yields the edited row if its name is unique.
            _iIDLastAdded = FormsUI.Int("SELECT MAX(GroupID) FROM ListDialogGroups WHERE GroupName = '" + _sName + "'");
        }

        // The test's user: each time the dialog opens, types the new name and presses OK (Apply first, if asked).
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // BeginInvoke defers the typing until showing has finished and the message loop runs
            // again, so the form is loaded before the text is set.
            if (Visible) BeginInvoke((Action)TypeAndPressOK);
        }

        private void TypeAndPressOK()
        {
            // With Applies = 2 and NewName "X", this saves "X-0", then "X-1", and the OK save
            // below stores "X".
            for (int i = 0; i < Applies; i++)
            {
                txtName.Text = NewName + "-" + i;
                ScreenValidateAndSave(true);
            }
            txtName.Text = NewName;
            // Hides with OK only if the last save succeeds; otherwise the form stays open.
            if (ScreenValidateAndSave(false))
                FormManager.FormHide(this, DialogResult.OK);
        }
    }

    internal class TestFormFactory : IFormFactory
    {
        public DGFormBase GetFormFromFormID(int iFormID, int iInterfaceObjectMode)
        {
            // Any other form ID gets null.
            return iFormID == 990001 ? new frmTestGroupEdit() : null;
        }

        // Edit (2) and View (32).
        public int GetFormCapsFromFormID(int iFormID, int iInterfaceObjectMode, CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource enumSource)
        {
            // 34 is 2 + 32, so both capabilities; every other form ID gets 0.
            return iFormID == 990001 ? 34 : 0;
        }

        public int[] FormsListGet() { return new[] { 990001 }; }
    }

    /// <summary>The list dialog (frmListModalEz) over list definitions, its actions, the dialog groups and add-in launch.</summary>
    public class ListDialogTests
    {
        static ListDialogTests()
        {
            // Registers the factory once for the class, before any test shows a dialog, so the
            // dialog can resolve form 990001.
            FormManager.AddAlternateFormFactory(new TestFormFactory());
        }

        // Other tests may leave the connection on another database.
        public ListDialogTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            // This user name is what RunAddIn passes as the fifth launcher argument.
            DG.Environment.Common.AppUserName = "tester";
        }

        private static string[] Buttons(frmListModalEz f)
        {
            // Only ToolStripButton items are kept, in toolbar order and by Name, so separators and
            // other items never appear in the button lists asserted below.
            return f.tbEditControls.Items.OfType<ToolStripButton>().Select(b => b.Name).ToArray();
        }

        [Fact]
        public void ListDialog_lists_its_definitions_rows_and_Refresh_queries_again()
        {
            // Removes a leftover row from an earlier run so the count below matches what the
            // dialog loads.
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupName = 'LDT refresh'");
            int iGroups = FormsUI.Int("SELECT COUNT(*) FROM ListDialogGroups");
            int iShown = -1, iAfter = -1;
            string[] asButtons = null;
            string sTitle = null;
            string[] asGroups = null;
            FormsUI.Run(() =>
            {
                frmListModalEz f = new frmListModalEz();
                f.Init(null, "CO_LISTDIALOGGROUPS", "");
                f.Show();
            }, iStep =>
            {
                // Single throws if no dialog or several are open, which the step's catch turns
                // into a failure with all forms closed.
                frmListModalEz f = Application.OpenForms.OfType<frmListModalEz>().Single();
                if (iStep == 0)
                {
                    // The list is virtual, so its size is the number of rows it loaded.
                    iShown = f.EntityList.VirtualListSize;
                    asGroups = Enumerable.Range(0, iShown).Select(i => f.EntityList.GetFieldText(i, 0)).ToArray();
                    asButtons = Buttons(f);
                    sTitle = f.Text;
                    // Inserted after the counts are read, so only Refresh can bring the row in;
                    // the next step expects iGroups + 1.
                    Connection.Execute("INSERT INTO ListDialogGroups (GroupName) VALUES ('LDT refresh')");
                    FormsUI.Click(f.tbEditControls, "Refresh");
                    // False keeps the timer running; the next tick, 200 ms later, reads the count
                    // after Refresh.
                    return false;
                }
                iAfter = f.EntityList.VirtualListSize;
                FormsUI.Click(f.tbEditControls, "Close");
                // Disposed inside the step so the next test's Single finds only its own dialog.
                f.Dispose();
                return true;
            });
            // This cleanup runs only if Run returned without throwing.
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupName = 'LDT refresh'");

            Assert.Equal("List Dialog Groups", sTitle);
            Assert.Equal(iGroups, iShown);
            Assert.Contains("Lists", asGroups);
            Assert.Equal(iGroups + 1, iAfter);
            // A list without an entity form offers only export, refresh and close.
            Assert.Equal(new[] { "Export", "Refresh", "Close" }, asButtons);
        }

        [Fact]
        public void ListDialog_Edit_opens_the_entity_form_from_the_form_factory_and_shows_the_saved_row()
        {
            Connection.Execute("DELETE FROM ListDialogTypes WHERE DialogType = 'LDT_GROUPS_EDIT'");
            // Copies the groups list definition under a new type with InterfaceObjectID 990001, so
            // its Edit button opens frmTestGroupEdit through TestFormFactory.
            Connection.Execute("INSERT INTO ListDialogTypes (DialogType, DialogTitle, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) " +
                "SELECT 'LDT_GROUPS_EDIT', 'Groups', SQLSelect, SQLFrom, ColumnString, 990001 FROM ListDialogTypes WHERE DialogType = 'CO_LISTDIALOGGROUPS'");
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupName IN ('LDT before', 'LDT after')");
            Connection.Execute("INSERT INTO ListDialogGroups (GroupName) VALUES ('LDT before')");
            // MAX picks the newest row if the name repeats.
            int iID = FormsUI.Int("SELECT MAX(GroupID) FROM ListDialogGroups WHERE GroupName = 'LDT before'");
            frmTestGroupEdit.NewName = "LDT after";
            frmTestGroupEdit.Applies = 0;
            string[] asButtons = null;
            string sShown = null;
            FormsUI.Run(() =>
            {
                frmListModalEz f = new frmListModalEz();
                f.Init(null, "LDT_GROUPS_EDIT", "");
                f.Show();
            }, iStep =>
            {
                frmListModalEz f = Application.OpenForms.OfType<frmListModalEz>().Single();
                asButtons = Buttons(f);
                f.EntityList.SelectRowByID(iID);
                // The click opens the entity form, which types "LDT after" and saves; the row text
                // is read right after, so the list is expected to show the saved name by the time
                // Click returns.
                FormsUI.Click(f.tbEditControls, "Edit");
                sShown = f.EntityList.GetSelectedColumnText(0);
                FormsUI.Click(f.tbEditControls, "Close");
                f.Dispose();
                return true;
            });
            // Read from the database so the test checks the stored value as well as the shown one.
            string sSaved = Convert.ToString(Connection.GetSingleDBValue("SELECT GroupName FROM ListDialogGroups WHERE GroupID = " + iID));
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupID = " + iID);

            Assert.Equal(new[] { "Edit", "View", "Export", "Refresh", "Close" }, asButtons);
            Assert.Equal("LDT after", sSaved);
            Assert.Equal("LDT after", sShown);
        }

        [Fact]
        public void Export_writes_the_lists_rows_under_its_headers_to_the_workbook()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "ldt_export_" + Guid.NewGuid().ToString("N"));
            // Nothing here creates the folder; the export is expected to write exactly one file
            // into it, which GetFiles then finds.
            System.Environment.SetEnvironmentVariable("EXCEL_STANDIN_FOLDER", sFolder);
            FormsUI.Run(() =>
            {
                frmListModalEz f = new frmListModalEz();
                // The fourth argument is an additional where that limits the vendor list to one
                // row.
                f.Init(null, "AP_VENDORS", "", "v.VendorID = 2");
                f.Show();
            }, iStep =>
            {
                frmListModalEz f = Application.OpenForms.OfType<frmListModalEz>().Single();
                FormsUI.Click(f.tbEditControls, "Export");
                FormsUI.Click(f.tbEditControls, "Close");
                f.Dispose();
                return true;
            });

            string sFile = Directory.GetFiles(sFolder).Single();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(sFile);
            System.Xml.XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            // Each ss:Row becomes an array of its cells' data texts in order; with the one-vendor
            // filter there is one header row and one data row.
            string[][] aRows = doc.SelectNodes("//ss:Row", ns).Cast<System.Xml.XmlNode>()
                .Select(r => r.SelectNodes("ss:Cell/ss:Data", ns).Cast<System.Xml.XmlNode>().Select(d => d.InnerText).ToArray()).ToArray();
            // The additional where limits the export as it limits the list; every column the list shows is there under
            // its header, whatever the query names it.
            Assert.Equal(2, aRows.Length);
            Assert.Equal(new[] { "ID", "Number", "Name", "City" }, aRows[0]);
            Assert.Equal(new[] { "2", "V0002", "Bravo Toner Co", "Shelbyville" }, aRows[1]);
        }

        [Fact]
        public void Search_dialog_gives_the_condition_of_the_filter_rows_for_a_procedure()
        {
            Connection.Execute("DELETE FROM ListDialogFilterColumns WHERE DialogType = 'CO_LISTDIALOGGROUPS'");
            Connection.Execute("INSERT INTO ListDialogFilterColumns (DialogType, ColumnKey, DisplayName, SQLAlias, DataType, SortOrder) VALUES " +
                "('CO_LISTDIALOGGROUPS', 'GroupName', 'Group', 'g.GroupName', 'TEXT', 1)");
            // One filter row: GroupName begins with "Lis", with no upper value and no logic
            // joining a next row.
            string sState = "<filter><row><field value=\"GroupName\" alias=\"g.GroupName\" /><relation value=\"BEGWTH\" datatype=\"TEXT\" />" +
                "<values from=\"Lis\" to=\"\" /><logic value=\"\" /></row></filter>";
            string sWhere = null, sStateBack = null;
            bool bCanceled = true;
            FormsUI.Run(() =>
            {
                frmListSearchCreate f = new frmListSearchCreate();
                // DIALOG_SEARCH with the saved state preloads the filter row, so OK builds a
                // condition from it.
                f.Init(null, "CO_LISTDIALOGGROUPS", sState, DialogOpenMode.DIALOG_SEARCH);
                f.Show();
            }, iStep =>
            {
                frmListSearchCreate f = Application.OpenForms.OfType<frmListSearchCreate>().Single();
                ((Button)f.Controls.Find("cmdOK", true).Single()).PerformClick();
                // Read after the click while the form still exists, since it is disposed below.
                bCanceled = FormManager.FormIsCanceled(f);
                sWhere = f.FilterWhereForProc;
                sStateBack = f.FilterStateXML;
                f.Dispose();
                return true;
            });

            Assert.False(bCanceled);
            Assert.Equal("g.GroupName LIKE 'Lis%'", sWhere);
            Assert.Contains("BEGWTH", sStateBack);
            // Runs the condition against the table under alias g, as the filter column's SQLAlias
            // names it; the count of 1 needs exactly one group name starting with "Lis".
            Assert.Equal(1, FormsUI.Int("SELECT COUNT(*) FROM ListDialogGroups g WHERE " + sWhere));
        }

        [Fact]
        public void Dialog_groups_hold_the_dialogs_the_user_may_read_ordered_by_title()
        {
            Connection.Execute("DELETE FROM ListDialogGroupDetails WHERE GroupID IN (SELECT GroupID FROM ListDialogGroups WHERE GroupName = 'LDT group')");
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupName = 'LDT group'");
            Connection.Execute("INSERT INTO ListDialogGroups (GroupName) VALUES ('LDT group')");
            int iGroup = FormsUI.Int("SELECT GroupID FROM ListDialogGroups WHERE GroupName = 'LDT group'");
            Connection.Execute("DELETE FROM CoSecuredObjects WHERE ObjectName = 'LDTSecured'");
            Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) VALUES ('LDTSecured')");
            // Two details with no secured object: one with a description and an additional where,
            // one with an empty description.
            Connection.Execute("INSERT INTO ListDialogGroupDetails (GroupID, DialogType, Description, AdditionalWhere) VALUES " +
                "(" + iGroup + ", 'CO_LISTDIALOGGROUPS', 'Zeta groups', 'g.GroupID > 0'), " +
                "(" + iGroup + ", 'CO_LISTDIALOGTYPES', '', '')");
            // A detail tied to a secured object; the test expects it left out of the loaded group,
            // so the count is 2.
            Connection.Execute("INSERT INTO ListDialogGroupDetails (GroupID, DialogType, Description, SecuredObjectID) VALUES " +
                "(" + iGroup + ", 'CO_LISTDIALOGTYPES', 'Secured', 'LDTSecured')");

            CoListModalDialogTypes col = new CoListModalDialogTypes();
            col.load("LDT group");
            // Read before cleanup, since the group is deleted next.
            bool bListed = CoListDialogGroupsMenu.GetGroupNames().Contains("LDT group");
            Connection.Execute("DELETE FROM ListDialogGroupDetails WHERE GroupID = " + iGroup);
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupID = " + iGroup);
            Connection.Execute("DELETE FROM CoSecuredObjects WHERE ObjectName = 'LDTSecured'");

            Assert.Equal(2, col.Count);
            // The detail with an empty description shows the dialog type's own title, and "List
            // Dialogs" sorts before "Zeta groups".
            Assert.Equal("List Dialogs", col[0].DialogTitle);
            Assert.Equal("Zeta groups", col[1].DialogTitle);
            Assert.Equal("g.GroupID > 0", col[1].AdditionalWhere);
            Assert.True(bListed);
        }

        [Fact]
        public void RunAddIn_starts_the_launcher_with_the_tab_separated_logon_line_and_returns_its_process()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "ldt_addin_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sOut = Path.Combine(sDir, "args.txt");
            string sLauncher = Path.Combine(sDir, "launcher.exe");
            // A shell script named launcher.exe that writes each argument on its own line; it
            // writes a .tmp file and renames it so the test never reads a half-written file.
            File.WriteAllText(sLauncher, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + sOut + ".tmp' && mv '" + sOut + ".tmp' '" + sOut + "'\n");
            // Marks the script executable so it can be started as a process.
            System.Diagnostics.Process.Start("chmod", "+x " + sLauncher).WaitForExit();
            // Saved to be restored after RunAddIn, since other tests share these static settings.
            string sAppPath = DG.Environment.Common.ExecutingAppPath, sServer = DG.Environment.Common.SqlServerName;
            DG.Environment.Common.ExecutingAppPath = sDir;
            DG.Environment.Common.SqlServerName = "sqlhost";
            DG.Environment.Common.JalviVio = "apphost";
            DG.Environment.Common.JalviVioPort = 8123;
            DG.Environment.Common.CompanyDatabase = "co7";
            DG.Environment.Common.AppPassword = "s3cret";
            CoAddIn oAddIn = new CoAddIn { AddInID = 12, AddInName = "SCQContracts", DisplayName = "Quoted contracts", AddInFileName = "launcher.exe", AddInFileType = CoAddIn.enmTypeID.Executable };
            string sMessage = "";

            // The launcher is expected to get five logon values, the encrypted password, then
            // AddInID 12, then 42, then 100001 and the add-in name.
            int iProcessID = CoListModalDialogTypes.RunAddIn(oAddIn, 100001, 42, ref sMessage);
            DG.Environment.Common.ExecutingAppPath = sAppPath;
            DG.Environment.Common.SqlServerName = sServer;

            // The process runs on its own, so this polls up to 100 times at 100 ms, about 10
            // seconds, for the output file.
            for (int i = 0; i < 100 && !File.Exists(sOut); i++) Thread.Sleep(100);
            string[] asArgs = File.ReadAllLines(sOut);
            Assert.Equal("", sMessage);
            // IDNull is the failure value, as the next test shows.
            Assert.NotEqual(DG.DB.Utils.Basic.IDNull, iProcessID);
            Assert.Equal(new[] { "sqlhost", "apphost", "8123", "co7", "tester" }, asArgs.Take(5).ToArray());
            // Index 5 holds the encrypted password, which is checked separately below.
            Assert.Equal(new[] { "12", "42", "100001", "SCQContracts" }, asArgs.Skip(6).ToArray());
            // The launcher decrypts the password with the same key.
            Assert.Equal("s3cret", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, asArgs[5],
                DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ."), false));
        }

        [Fact]
        public void RunAddIn_reports_a_launcher_that_is_missing()
        {
            // A fresh GUID in the file name makes sure no such launcher exists.
            CoAddIn oAddIn = new CoAddIn { AddInID = 12, AddInName = "X", DisplayName = "Missing add-in", AddInFileName = "nosuch_" + Guid.NewGuid().ToString("N") + ".exe" };
            string sMessage = "";

            int iProcessID = CoListModalDialogTypes.RunAddIn(oAddIn, 1, 1, ref sMessage);

            Assert.Equal(DG.DB.Utils.Basic.IDNull, iProcessID);
            // Only the start of the message is checked, and it names the DisplayName.
            Assert.StartsWith("The Missing add-in failed to load.", sMessage);
        }
    }
}
