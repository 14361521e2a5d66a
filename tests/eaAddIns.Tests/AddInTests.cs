/*
 * Tests the add-in host chain in two ways: through the launcher's static methods reached by
 * reflection, and by running the launcher under mono as a separate process. Private CoAddIn steps
 * are also called by reflection, and MainForm, the ShDialogs factory and the call procedures
 * select form are driven on screen. The static constructor builds a host program and a dynamic
 * add-in in the bin folder once for the class. Each test's constructor opens the default company
 * database as "tester" and clears the "TestDynamic" slot of AppDomain data. The dynamic add-in
 * writes "id|args" into that slot, so tests read it to learn what the add-in was opened with.
 * Modal forms are driven by WhenShown, a WinForms timer that polls Application.OpenForms while
 * show() blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI;
using eaAddIns;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// The add-in host chain: the launcher (022), CoAddIn, MainForm, ShDialogs and the call procedures screen (006).
    /// Everything past the lease starts behind it: the database and the environment are opened directly.
    /// </summary>
    public class AddInTests
    {
        /// <summary>
        /// Every file this class compiles or copies is written into this folder, beside the
        /// launcher and the add-in assemblies.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// LoadFrom loads the launcher into this AppDomain, so its static methods called through
        /// Call share static state such as Connection and DG.Environment.Common with the tests.
        /// </summary>
        static readonly Type Launcher = Assembly.LoadFrom(Path.Combine(Bin, "eaAddInLauncher.exe")).GetType("eaAddInLauncher.Program");
        /// <summary>
        /// Passed through Legacy.UnMangle to give the shared key. Tests encrypt passwords with it,
        /// and the launcher's ParseCommandLine must decrypt them back, as the "s3cret" assertion
        /// checks.
        /// </summary>
        const string KEY = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

        static AddInTests()
        {
            // MainForm looks for "*Addin.dll" beside the program that started it. Under the test runner there is no
            // such program, so a small one is made in the bin folder and run once, as the launcher would be,
            // together with a dynamic add-in whose factory notes what it was opened with.
            var cp = new Microsoft.CSharp.CSharpCodeProvider();
            // The host needs only an empty Main, since it is run once and does no work.
            var host = new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(Bin, "eaAddInsTestHost.exe") };
            // Asserts in a static constructor make the type initializer throw, so a compile error
            // fails every test of the class.
            Assert.False(cp.CompileAssemblyFromSource(host, "class H { static void Main() { } }").Errors.HasErrors);
            // References solvoFen.dll for IAddinFactory and IAddin. The output name
            // "eaAddInsTestAddin.dll" ends in "Addin.dll", so it matches the pattern MainForm
            // searches for.
            var addin = new System.CodeDom.Compiler.CompilerParameters(new[] { Path.Combine(Bin, "solvoFen.dll"), "System.Windows.Forms.dll" }, Path.Combine(Bin, "eaAddInsTestAddin.dll"));
            // Name "TestDynamic" is what MainForm lists and what ShowScreen is given. ShowDialog
            // stores Id and the comma-joined Args. For example, id 31 with args a,b gives
            // "31|a,b", and id 42 with null args gives "42|".
            Assert.False(cp.CompileAssemblyFromSource(addin, @"
public class F : solvoFen.IAddinFactory {
    public string Name { get { return ""TestDynamic""; } }
    public solvoFen.IAddin CreateAddin(int id, string[] args) { return new A { Id = id, Args = args }; }
}
public class A : solvoFen.IAddin {
    public int Id; public string[] Args;
    public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner) {
        System.AppDomain.CurrentDomain.SetData(""TestDynamic"", Id + ""|"" + string.Join("","", Args ?? new string[0]));
        return System.Windows.Forms.DialogResult.OK;
    }
}").Errors.HasErrors);
            // Main is empty and returns at once. The run matters only for its effect on this
            // domain.
            AppDomain.CurrentDomain.ExecuteAssembly(host.OutputAssembly);
            // Deletion waits for the domain to unload because tests later in the class load the
            // add-in from this file.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => { File.Delete(host.OutputAssembly); File.Delete(addin.OutputAssembly); };
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with the default company
        /// database open as "tester". Clearing "TestDynamic" ensures that a value found there was
        /// written by the current test.
        /// </summary>
        public AddInTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            AppDomain.CurrentDomain.SetData("TestDynamic", null);
        }

        /// <summary>
        /// Finds a public or non-public static launcher method by name and parameter count. Single
        /// throws if no overload or more than one has that count. Invoke writes out and ref results
        /// back into the args array, which the ParseCommandLine test reads.
        /// </summary>
        static object Call(string sMethod, params object[] args)
        {
            var m = Launcher.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .Single(x => x.Name == sMethod && x.GetParameters().Length == args.Length);
            // Unwrapping TargetInvocationException lets Assert.Throws see the launcher's own
            // exception type.
            try { return m.Invoke(null, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        /// <summary>Shows the modal form through show(), running act on it once it is up, then closes it.</summary>
        static void WhenShown<T>(Action show, Action<T> act) where T : Form
        {
            // An exception from act is kept here rather than thrown inside Tick, where it would
            // escape into the message loop instead of reaching the test.
            Exception err = null;
            // A WinForms timer ticks on the thread pumping messages, which includes the modal loop
            // that show() runs.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var frm = Application.OpenForms.OfType<T>().FirstOrDefault();
                // Keeps polling every 100 ms until a visible form of type T exists.
                if (frm == null || !frm.Visible) return;
                // Stopping before act ensures act runs only once, even if it pumps messages
                // itself.
                t.Stop();
                try { act(frm); } catch (Exception ex) { err = ex; }
                // Closes the form only if act left it open, so the modal show() returns either
                // way.
                if (!frm.IsDisposed && frm.Visible) frm.Close();
            };
            t.Start();
            // The timer is stopped and disposed even if show() throws, so it cannot fire into a
            // later test.
            try { show(); } finally { t.Stop(); t.Dispose(); }
            if (err != null) throw new Exception("In the form: " + err.Message, err);
        }

        /// <summary>
        /// Searches nested containers too. Single throws if no control, or more than one, has the
        /// name.
        /// </summary>
        static C Find<C>(Form frm, string sName) where C : Control { return (C)frm.Controls.Find(sName, true).Single(); }

        [Fact]
        public void Launcher_started_with_an_unquoted_ai_line_parses_it_and_stops_at_the_lease()
        {
            // No application server listens on this port, so no lease can be had: the probe reports the refusal.
            var psi = new ProcessStartInfo("mono", Path.Combine(Bin, "eaAddInLauncher.exe") +
                " --ai:JalviVioProbe --sqs:127.0.0.1 --dgs:127.0.0.1 --dgsp:1 --db:EATest --co:EATest --u:tester --p:pw --aiid:0 --it:0 --frm:0")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // Reading stderr starts before the wait, so the child cannot stall on a full pipe;
                // err.Result is read after it exits.
                var err = p.StandardError.ReadToEndAsync();
                bool bEnded = p.WaitForExit(60000);
                // Kills the process on timeout so it does not outlive the test.
                if (!bEnded) p.Kill();
                Assert.True(bEnded, "the launcher did not end (a message box of a misread command line?)");
                Assert.Contains("Failed to Init", err.Result);
                Assert.Contains("application server 127.0.0.1:1", err.Result);
            }
        }

        [Fact]
        public void Launcher_started_without_arguments_shows_the_logon()
        {
            // Mono's command line of a start without arguments is the program path alone. A program started so runs the
            // launcher's Main in its own process and names the first logon or message box that opens.
            string sHost = Path.Combine(Bin, "eaAddInsNoArgsHost.exe");
            // The host is compiled as its own executable referencing only System and
            // System.Windows.Forms. Its background thread polls 120 times at 500 ms, about 60 s,
            // and exits after printing the first logon or message-box form it sees. The
            // InvalidOperationException it catches arises when OpenForms changes during
            // enumeration.
            var pars = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll" }, sHost) { GenerateExecutable = true };
            Assert.False(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(pars, @"
class H {
    [System.STAThread]
    static void Main() {
        new System.Threading.Thread(() => {
            for (int i = 0; i < 120; i++) {
                System.Threading.Thread.Sleep(500);
                try {
                    foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
                        if (f.GetType().Name == ""frmLogonNew"" || f.GetType().Name.Contains(""MessageBox"")) { System.Console.WriteLine(f.GetType().Name); System.Environment.Exit(0); }
                } catch (System.InvalidOperationException) { }
            }
            System.Environment.Exit(0);
        }) { IsBackground = true }.Start();
        System.AppDomain.CurrentDomain.ExecuteAssembly(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, ""eaAddInLauncher.exe""));
    }
}").Errors.HasErrors);
            // The launcher runs inside the host process, so it reads its settings from the host's
            // own .config file, copied here under that name.
            File.Copy(Path.Combine(Bin, "eaAddInLauncher.exe.config"), sHost + ".config", true);
            try
            {
                var psi = new ProcessStartInfo("mono", sHost) { UseShellExecute = false, RedirectStandardOutput = true };
                using (var p = Process.Start(psi))
                {
                    var output = p.StandardOutput.ReadToEndAsync();
                    // The 90 s limit exceeds the host's own 60 s loop, so a timeout means the host
                    // hung rather than found nothing.
                    bool bEnded = p.WaitForExit(90000);
                    if (!bEnded) p.Kill();
                    Assert.True(bEnded, "the host did not end");
                    // Trim drops WriteLine's newline. Equality means the logon form appeared, not
                    // a message box.
                    Assert.Equal("frmLogonNew", output.Result.Trim());
                }
            }
            finally { File.Delete(sHost); File.Delete(sHost + ".config"); }
        }

        [Fact]
        public void Launcher_reads_the_tab_line_of_RunAddIn_the_space_line_and_the_ai_line()
        {
            // The line 003's CoListModalDialogTypes.RunAddIn passes: server, app server, port, company database,
            // user, the password encrypted with the shared key, add-in ID, item, form, add-in name, extra arguments.
            int iEnc = DG.Environment.Common.CurrentEncType;
            // Encrypts with the current encryption type and the unmangled KEY, matching what the
            // launcher decrypts with.
            string sCrypted = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(iEnc, "s3cret", DG.Common.Utils.Encryption.Legacy.UnMangle(KEY), true);
            // Thirteen tab-separated fields: the first ten are those the comment names, and the
            // trailing "5", "0", "9" are the extra arguments.
            var line = string.Join("\t", "127.0.0.1", "appsrv", "8080", "co1234", "tester", sCrypted, "7", "42", "100018", "SCCallProcedures", "5", "0", "9");
            // The array is kept so the out argument written into args[1] can be read after the
            // call.
            var args = new object[] { line, null };
            var d = (Dictionary<string, string>)Call("ParseCommandLine", args);
            Assert.Equal("s3cret", d["Password"]);
            // Company is derived from the database name: "co1234" gives "1234", while in the space
            // line "EATest" stays whole.
            Assert.Equal("1234", d["Company"]);
            Assert.Equal("co1234", d["Database"]);
            Assert.Equal(new[] { "7", "42", "100018", "SCCallProcedures" }, new[] { d["AddInID"], d["ItemID"], d["FormID"], d["AddInName"] });
            Assert.Equal(new[] { "5", "0", "9" }, (string[])args[1]);

            // The space line carries the password as given and only the add-in name.
            d = (Dictionary<string, string>)Call("ParseCommandLine", "127.0.0.1 appsrv 8080 EATest tester pw GLBudgets", null);
            Assert.Equal("pw", d["Password"]);
            Assert.Equal("EATest", d["Company"]);
            // Without an add-in ID in the line, AddInID is "0".
            Assert.Equal(new[] { "0", "GLBudgets" }, new[] { d["AddInID"], d["AddInName"] });

            // The "--ai:" line keeps a colon within a value.
            d = (Dictionary<string, string>)Call("ParseCommandLine", "--ai:GLBudgets --u:tester --p:pa:ss", null);
            // Only the first colon separates key from value, so "--p:pa:ss" keeps "pa:ss".
            Assert.Equal("pa:ss", d["Password"]);
        }

        [Fact]
        public void Launcher_client_dll_entries_refuse_Init_without_a_lease_and_show_screens_with_their_arguments()
        {
            // The six fields 003's RunAddIn passes to a DLL add-in's Init: no add-in, record or form.
            var line = string.Join("\t", "127.0.0.1", "127.0.0.1", "1", "EATest", "tester",
                DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, "pw", DG.Common.Utils.Encryption.Legacy.UnMangle(KEY), true));
            // Init is given only the six connection fields. Port 1 has no application server, so
            // the lease fails with an ApplicationException naming it.
            var ex = Assert.Throws<ApplicationException>(() => Call("Init", line));
            Assert.Contains("application server", ex.Message);

            // Past the lease (database opened above): the host opens an add-in by name with its extra arguments.
            Call("ShowScreen", 0, 0, "TestDynamic", 31, new[] { "a", "b" });
            Assert.Equal("31|a,b", AppDomain.CurrentDomain.GetData("TestDynamic"));

            // Disconnect closes the connection the constructor opened, which the next assertion
            // checks.
            Call("Disconnect");
            Assert.False(Connection.IsOpen());
        }

        /// <summary>
        /// Invokes a private static CoAddIn method by name and unwraps its exception, as Call does
        /// for the launcher.
        /// </summary>
        static object Step(string sMethod, params object[] args)
        {
            try { return typeof(CoAddIn).GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        [Fact]
        public void Init_steps_after_the_lease_run_on_the_loaded_database()
        {
            // Init past ConnectToJalviVio, which no lease passes: CoSystem opened directly, then Init's steps in its order.
            DG.DB.Utils.DGProtectedData.Instance.Set(DG.DB.Utils.DGProtectedDataValue.enmCategory.UserPass, "Admin", "pw");
            Connection.CloseConnection();
            // Init's steps begin on the system database, so the constructor's company connection
            // is replaced here.
            Connection.OpenConnection(null, DG.Environment.Common.SystemDatabaseName, null, null);
            DG.Environment.Common.AppUserName = "Admin";
            DG.Environment.Common.AppPassword = "pw";
            DG.Environment.Common.Company = Connection.DefaultCompanyDatabase;
            Step("GetCompanyInformation");
            // CompanyDatabase is read only after GetCompanyInformation has run, and the connection
            // moves to it before the version is read.
            Connection.ChangeDatabase(DG.Environment.Common.CompanyDatabase, true);
            // CheckCompatibility is judged against this version string, which is read from the
            // company database's Core registry values.
            DG.Environment.Common.DBVersionString = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.cCORE, "Version").Trim();
            Assert.True((bool)Step("CheckCompatibility"), "database version " + DG.Environment.Common.DBVersionString);
            Assert.True((bool)Step("ValidateUserLogin", "Admin", "pw", ""));
            DG.EA.BL.CoConnection.Instance.InitOpen();
            DG.DB.Utils.Core.InsertRegKey(DG.DB.Utils.Core.REG_KEY.HKLM, "Users\\Admin");
            new DG.EA.BL.CoSHTaxFlags().Load();
            CoAddIn.InitConnections();
            // After InitConnections the connection must be back on the default company database,
            // whatever the letter case.
            Assert.Equal(Connection.DefaultCompanyDatabase, Connection.DatabaseName, StringComparer.OrdinalIgnoreCase);
        }

        [Fact]
        public void MainForm_lists_the_addins_opens_the_chosen_one_and_remembers_it()
        {
            var frm = new MainForm();
            // InitAndShow(true) blocks while the form is up. The combo box lists the built-in
            // add-ins and TestDynamic, which was found from the compiled dll.
            WhenShown<MainForm>(() => frm.InitAndShow(true), f =>
            {
                var cbo = Find<ComboBox>(f, "cboAddIn");
                Assert.Contains("eaUserManagement", cbo.Items.Cast<string>());
                Assert.Contains("SCCallProcedures", cbo.Items.Cast<string>());
                Assert.Contains("TestDynamic", cbo.Items.Cast<string>());
                cbo.Text = "TestDynamic";
                Find<TextBox>(f, "txtRecordID").Text = "42";
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // Record ID 42 reaches the factory's id and no extra arguments are passed, hence
            // "42|".
            Assert.Equal("42|", AppDomain.CurrentDomain.GetData("TestDynamic"));

            // The choice made is offered again the next time.
            frm = new MainForm();
            WhenShown<MainForm>(() => frm.InitAndShow(true), f =>
            {
                // A fresh MainForm restores both the add-in and the record ID chosen before.
                Assert.Equal("TestDynamic", Find<ComboBox>(f, "cboAddIn").Text);
                Assert.Equal("42", Find<TextBox>(f, "txtRecordID").Text);
            });
        }

        [Fact]
        public void ShDialogs_makes_the_forms_of_its_ids()
        {
            // As CoAddIn.Init registers it.
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
            using (var frm = FormManager.GetForm(100018))
                Assert.IsType<frmAccTransferWarehouses>(frm);
            var caps = new CoOtherFormCaps();
            // Form 100018 reports fcCapOtherFormCaps and fills caps with exactly two commands,
            // CreateList and ShowList, in that order.
            Assert.Equal((int)DGFormBase.FormCaps.fcCapOtherFormCaps, FormManager.GetFormCaps(100018, 0, caps, CoOtherFormCaps.eOtherFormCapsSource.ofcList));
            Assert.Equal(new[] { "CreateList", "ShowList" }, Enumerable.Range(0, caps.Count).Select(i => caps[i].FormCap));
            // An ID ShDialogs does not know gives no form.
            Assert.Null(FormManager.GetForm(100099));
        }

        [Fact]
        public void Call_procedures_put_the_steps_of_the_chosen_procedure_into_the_calls_note()
        {
            // The guard inserts the secured object only when missing, so reruns on the same
            // database do not duplicate it.
            Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT 'SCCalls' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = 'SCCalls')");
            Grant("tester", "SCCalls", 1);
            // Seed's int result is used as the new row's ID in the inserts that follow.
            int iCust = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName) VALUES ('CP1', 'Procedure Customer')");
            int iModel = Seed("INSERT INTO ICModels (Model, Description) VALUES ('M-CP', 'Copier')");
            int iCall = Seed("INSERT INTO SCCalls (CustomerID, EquipModelID) VALUES (" + iCust + ", " + iModel + ")");
            int iProc = Seed("INSERT INTO SCCallProcedures (CallProcedure, CustomerID, ModelID) VALUES ('Jam', " + iCust + ", " + iModel + ")");
            // The two detail lines become the two "____"-prefixed lines the form and the note are
            // checked for.
            Connection.Execute("INSERT INTO SCCallProcedureDetails (CallProcedureID, Description) VALUES (" + iProc + ", 'Open tray'), (" + iProc + ", 'Remove paper')");

            var main = new MainForm();
            // ShowScreen is given the call ID, so the form takes its customer and model from that
            // call.
            WhenShown<SCCallProcedures.frmSCCallProceduresSelect>(() => main.ShowScreen("SCCallProcedures", 0, iCall, 0, ""), f =>
            {
                Assert.Contains("CP1 - Procedure Customer", Find<CheckBox>(f, "chkCustomer").Text);
                // SetIDFireLookupID selects the procedure and fires its lookup event, which fills
                // txtProcedureDetails with each step prefixed "____" and ended by CRLF.
                Find<DG.Controls.DGLookup>(f, "lkupProcedures").SetIDFireLookupID(iProc);
                Assert.Equal("____Open tray\r\n____Remove paper\r\n", Find<DG.Controls.DGTextbox>(f, "txtProcedureDetails").Text);
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // OK writes the same text into the note reached through the call's NoteID.
            Assert.Equal("____Open tray\r\n____Remove paper\r\n", Connection.GetSingleDBValueString(
                "SELECT n.Note FROM SCCalls c INNER JOIN SCCallNoteDetails n ON n.NoteID = c.NoteID WHERE c.CallID = " + iCall));

            // Without a call the customer and model come from the arguments (customer, equipment, model).
            using (var frm = new SCCallProcedures.frmSCCallProceduresSelect())
            {
                // With call ID 0, the customer and model IDs are passed as strings.
                frm.Init(0, iCust.ToString(), "0", iModel.ToString());
                Assert.Contains("CP1 - Procedure Customer", Find<CheckBox>(frm, "chkCustomer").Text);
                Assert.True(Find<Button>(frm, "cmdCopyToClipboard").Enabled);
            }
        }
    }
}
