/*
 * xUnit tests that drive the quoted-contract screens through their real WinForms controls against
 * a live company database, then check the rows they leave behind. The constructor hooks the static
 * error event, starts a timer that answers message boxes, opens the database, registers the
 * add-in's dialogs and grants the test user its secured objects. Each test seeds rows named with a
 * fresh key and opens a screen through WhenShown. That method polls the open forms from a UI timer
 * while the blocking show call runs, acts on the form it finds, then returns so the test can
 * assert on the database and on the collected errors. Dispose undoes the setup, and xUnit calls it
 * after every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI;
using eaAddIns;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// The quoted-contract editor : form 100001 opened on a contract as the list opens it, its
    /// equipment editor (100004), the import from a sales order, the alternate bill-to, Create Contract, and the
    /// bulk import of quoted contracts from tab-delimited text files. Past the lease: the database and the
    /// environment are opened directly.
    /// </summary>
    public class QContractEditorTests : IDisposable
    {
        /// <summary>The errors the screens report (ErrMod) while a test runs; a test expects none.</summary>
        readonly System.Collections.Generic.List<string> _lstErrors = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Tests end with Assert.Empty(_lstErrors), so any error a screen raises through this
        /// static event fails the test; the entry joins the message with the exception's text so
        /// the failure shows both.
        /// </summary>
        void OnError(DG.Utils.ErrMod.DGErrorEventArgs e) { _lstErrors.Add(e.Message + " " + e.Exception); }

        /// <summary>Answers the message boxes the screens put up, keeping their text as errors.</summary>
        readonly Timer _tmrMessages = new Timer { Interval = 200 };

        /// <summary>
        /// Runs on the UI thread every 200 ms, so it also fires while a modal dialog pumps its own
        /// message loop; a message box raised deep inside a screen is answered without the test
        /// waiting on it.
        /// </summary>
        void OnMessageTick(object sender, EventArgs e)
        {
            // ToList takes a snapshot first; clicking a button closes the box, which changes
            // Application.OpenForms, and the lazy Where would otherwise be enumerating a
            // collection that changes under it.
            foreach (Form frm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
            {
                // Reads every private string field of the box by reflection to capture the message
                // body, not just the caption; the type name leads the entry, which is the prefix
                // BulkImport later filters on.
                _lstErrors.Add(frm.GetType().Name + ": " + frm.Text + " " + string.Join(" | ", frm.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Where(fi => fi.FieldType == typeof(string)).Select(fi => (string)fi.GetValue(frm))));
                // A question is answered Yes (a confirmation the job asks for), a notice OK.
                var btn = frm.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Contains("Yes")) ?? frm.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Contains("OK"));
                // A box with neither a Yes nor an OK button is closed so the modal loop still
                // ends.
                if (btn != null) btn.PerformClick(); else frm.Close();
            }
        }

        /// <summary>The screens the test showed; disposed at its end (children first), as the program unloads them.</summary>
        static readonly System.Collections.Generic.List<Form> _lstShown = new System.Collections.Generic.List<Form>();

        /// <summary>
        /// xUnit builds a new instance per test, but _lstShown is static, so clearing it here keeps
        /// one test's forms from being disposed again by the next. Detaching the static Error
        /// handler matters for the same reason: left attached, a later test's errors would also
        /// land in this finished instance.
        /// </summary>
        public void Dispose()
        {
            // Walks backwards, so a dialog opened from inside another is disposed before the
            // screen that opened it.
            for (int i = _lstShown.Count - 1; i >= 0; i--)
            {
                // A form may already be disposed by the screen that owned it; those are skipped.
                if (!_lstShown[i].IsDisposed) _lstShown[i].Dispose();
            }
            _lstShown.Clear();
            _tmrMessages.Stop();
            _tmrMessages.Dispose();
            DG.Utils.ErrMod.Error -= OnError;
            // Drops the app-server connection number 9997 that the constructor creates, so the
            // next test's constructor can make it again.
            DG.Utils.Net.DGClient.Instance.KillConnectionInstance(9997);
        }

        /// <summary>
        /// The order matters: the error handler and the message timer are live before any call that
        /// could raise an error or put up a box, and the connection is open before the grants below
        /// run SQL.
        /// </summary>
        public QContractEditorTests()
        {
            DG.Utils.ErrMod.Error += OnError;
            _tmrMessages.Tick += OnMessageTick;
            _tmrMessages.Start();
            // Forces AddInTests' static constructor to run now, before the connection opens, even
            // when this class runs alone; the runtime runs it at most once per app domain.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            // The user name is the one the grants below give rights to.
            DG.Environment.Common.AppUserName = "tester";
            // Looks up ShDialogs by name and creates it with nonPublic true, so its constructor
            // need not be public; FormManager then builds the add-in's screens through it.
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
            // The editor's list commands ask the application server for a sub-feature; this server does not
            // answer, so they are refused (the licence check stays in force).
            DG.Utils.Net.DGClient.Instance.CreateConnectionInstance(9997, "test", "127.0.0.1", 1, "127.0.0.1", "tester", "EATest");
            // The editor's three secured objects: the quoted contracts, their statuses and live
            // contracts.
            foreach (string sObject in new[] { "SCQContracts", "SCQContractStatuses", "SCContracts" })
            {
                // INSERT ... SELECT ... WHERE NOT EXISTS makes the row only when it is absent, so
                // running the constructor once per test, or over many runs, never duplicates it.
                Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT '" + sObject + "' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
                // Grant level 15 is passed as it stands for each object.
                Grant("tester", sObject, 15);
            }
        }

        /// <summary>Runs show(); once a form of the named class is up, runs act on it, then closes it if still open.</summary>
        static void WhenShown(string sForm, Action show, Action<Form> act)
        {
            // An exception thrown in the Tick handler would surface in the message loop rather
            // than in the test, so it is held here and rethrown once show() has returned.
            Exception err = null;
            // A WinForms timer ticks on the UI thread, so it keeps firing inside the modal loop
            // that show() starts.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Matches the exact type name and takes the last visible match, the most recently
                // opened one, so a nested call for a different screen does not pick up its parent.
                var frm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == sForm);
                if (frm == null) return;
                // Stopping before act runs keeps the handler from being re-entered while act opens
                // nested dialogs that pump messages of their own.
                t.Stop();
                // Recorded once, so Dispose can clean it up when the test ends.
                if (!_lstShown.Contains(frm)) _lstShown.Add(frm);
                try { act(frm); } catch (Exception ex) { err = ex; }
                // If act left the form open, for example because OK failed validation, it is
                // closed here so show() returns instead of blocking the test.
                if (!frm.IsDisposed && frm.Visible) frm.Close();
            };
            t.Start();
            // show() blocks until the form closes; the finally stops and disposes the timer even
            // when show() throws. If the form never appears, act is never run and nothing here
            // fails, so the later asserts are what catch it.
            try { show(); } finally { t.Stop(); t.Dispose(); }
            // The screen's name is prefixed so a failure inside a nested dialog shows which one
            // failed.
            if (err != null) throw new Exception("In " + sForm + ": " + err.Message, err);
        }

        /// <summary>A customer and a draft quoted contract of it, saved through CoSCQContract.</summary>
        static int NewContract(string sKey, out int iCustomer)
        {
            // The customer number is "C" plus the key, and the contract number "Q" plus the key;
            // the Create Contract test looks for the live contract as that Q number with "-01"
            // appended.
            iCustomer = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Active) VALUES ('C" + sKey + "', 'Customer " + sKey + "', 1)");
            var oQContract = new CoSCQContract();
            oQContract.CustomerID = iCustomer;
            oQContract.ContractNumber = "Q" + sKey;
            oQContract.Description = "Quote " + sKey;
            oQContract.StartDate = new DateTime(2026, 1, 1);
            oQContract.QContractStatusID = 1;
            // Goes through the business object rather than SQL, so the row holds whatever the
            // object's save writes, and the value Save returns is used as the QContractID.
            return oQContract.Save();
        }

        /// <summary>
        /// Edit(null, id) on this entity shows the edit screen modally and returns only when it
        /// closes; the first test expects true after OK.
        /// </summary>
        static DGFormEntity Editor() { return (DGFormEntity)FormManager.GetForm(100001); }

        [Fact]
        public void The_editor_opens_a_contract_and_OK_saves_the_edits()
        {
            string sKey = Key();
            int iCustomer;
            int iQContract = NewContract(sKey, out iCustomer);

            bool bSaved = false;
            // Edit blocks, so the assertions run from WhenShown's timer while the screen is up,
            // and bSaved is set only after it closes.
            WhenShown("frmSCQContractEdit", () => bSaved = Editor().Edit(null, iQContract), f =>
            {
                // txtContractMajor shows the contract number that NewContract saved.
                Assert.Equal("Q" + sKey, Find<TextBox>(f, "txtContractMajor").Text);
                Assert.Equal("Quote " + sKey, Find<TextBox>(f, "txtDescription").Text);
                Assert.Equal(iCustomer, Find<DG.Controls.DGLookup>(f, "lkupCustomer").ID);
                Find<TextBox>(f, "txtDescription").Text = "Edited " + sKey;
                // OK saves and closes the screen, which lets Edit return.
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.True(bSaved);
            Assert.Equal("Edited " + sKey, Connection.GetSingleDBValueString("SELECT Description FROM SCQContracts WHERE QContractID = " + iQContract));
            // The customer is checked too, to show that a save changing only the description
            // leaves the lookup's ID intact.
            Assert.Equal(iCustomer, Connection.GetSingleDBValueInt("SELECT CustomerID FROM SCQContracts WHERE QContractID = " + iQContract));
        }

        [Fact]
        public void Fields_edited_on_the_other_tabs_reach_the_saved_row()
        {
            string sKey = Key();
            int iCustomer;
            int iQContract = NewContract(sKey, out iCustomer);

            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                Find<TextBox>(f, "txtPONumber").Text = "PO" + sKey;
                Find<TextBox>(f, "txtRemarks").Text = "Every month " + sKey;
                Find<TextBox>(f, "txtNotes").Text = "Imported " + sKey;
                Find<CheckBox>(f, "chkBill").Checked = false;
                // Index 1 of the period combo is stored as enumBaseRatePeriodType.Days, as the
                // assertions below check.
                Find<ComboBox>(f, "cboBaseRatePeriodType").SelectedIndex = 1;
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.Equal("PO" + sKey, Connection.GetSingleDBValueString("SELECT PONumber FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal("Every month " + sKey, Connection.GetSingleDBValueString("SELECT Remarks FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal("Imported " + sKey, Connection.GetSingleDBValueString("SELECT Notes FROM SCQContracts WHERE QContractID = " + iQContract));
            // Unchecking chkBill is stored as 0.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT Bill FROM SCQContracts WHERE QContractID = " + iQContract));
            int iDays = (int)DG.EA.BL.CoSCContract.enumBaseRatePeriodType.Days;
            Assert.Equal(iDays, Connection.GetSingleDBValueInt("SELECT BaseRatePeriodType FROM SCQContracts WHERE QContractID = " + iQContract));

            // Opened again, the period type shows as stored and OK keeps it (it used to come back as the other entry).
            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                // Loading the stored Days value selects index 1 again, so the value goes into the
                // combo and back out.
                Assert.Equal(1, Find<ComboBox>(f, "cboBaseRatePeriodType").SelectedIndex);
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // A second OK with nothing changed keeps Days in the row.
            Assert.Equal(iDays, Connection.GetSingleDBValueInt("SELECT BaseRatePeriodType FROM SCQContracts WHERE QContractID = " + iQContract));
        }

        [Fact]
        public void An_equipment_line_is_added_through_the_equipment_editor()
        {
            string sKey = Key();
            int iCustomer;
            int iQContract = NewContract(sKey, out iCustomer);

            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                // The equipment controls, cmdEquipmentAdd among them, are on tab index 1.
                Find<DG.Controls.DGTabControl>(f, "tabMain").SelectedIndex = 1;
                // The detail editor opens modally from inside the outer act, so this nested
                // WhenShown's own timer finds it while the outer one is already stopped.
                WhenShown("frmSCQContractDetailEdit", () => Find<Button>(f, "cmdEquipmentAdd").PerformClick(), d =>
                {
                    // The line's branch and division (the contract's) get a balance sheet group, which a company
                    // with several groups asks for.
                    int iBranch = Find<DG.Controls.DGLookup>(d, "lkupBranch").ID, iDivision = Find<DG.Controls.DGLookup>(d, "lkupDivision").ID;
                    // The INSERT copies the lowest group ID only when some group exists (HAVING
                    // COUNT(*) > 0), and NOT EXISTS skips a branch and division that are already
                    // mapped, so running it again adds nothing.
                    if (iBranch > 0 && iDivision > 0)
                        Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) SELECT MIN(BalanceSheetGroupID), " + iBranch + ", " + iDivision +
                            " FROM GLBalanceSheetGroups HAVING COUNT(*) > 0 AND NOT EXISTS (SELECT 1 FROM GLBalanceSheetGroupDetails WHERE BranchID = " + iBranch + " AND DivisionID = " + iDivision + ")");
                    // Unchecked, so saving the line makes no equipment record; the Create Contract
                    // test checks it and then expects an EquipmentID on the line.
                    Find<CheckBox>(d, "chkCreateOnSave").Checked = false;
                    Find<TextBox>(d, "txtSerialNumber").Text = "SN" + sKey;
                    Find<TextBox>(d, "txtRemarks").Text = "Lobby " + sKey;
                    Find<Button>(d, "cmdOK").PerformClick();
                });
                // Checked before the contract's OK, so an error from the detail editor fails here,
                // next to its cause.
                Assert.Empty(_lstErrors);
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // Exactly one line must carry the serial number, so a second save of the same line
            // would also fail.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetails WHERE QContractID = " + iQContract + " AND SerialNumber = 'SN" + sKey + "'"));
        }
            /// <summary>
            /// The header names of the contracts sheet, in column order. The four sheets are linked
            /// by tags: each row names its ContractTag, and equipment, meter groups and meters
            /// refer to one another by EquipmentTag, MeterGroupTag and MeterTag.
            /// </summary>
            static readonly string[] ContractColumns = { "ContractTag", "ContractNumber", "CustomerNumber", "Description", "ContractType", "BillCode", "RenewalCycle", "Renewable",
            "BaseBillingCycle", "BaseRatePeriodType", "BaseArrears", "UseEquipmentBaseRates", "OverageBillingCycle", "AllowBulkMeterEstimation", "Bill", "GroupInvoices",
            "BillingGroup", "BranchNumber", "DivisionNumber", "BillToNumber", "ContactNumber", "Contact", "Phone", "FAX", "BlanketPO", "Taxable", "TaxCode", "TaxExemptCode",
            "UseEquipmentTaxCode", "Term", "SalesRepNumber", "ReportGroup", "ChargeMethod", "CardToBill", "UseAlternateOverageBillTo", "AlternateOverageBillToNumber",
            "AlternateOverageBillToTaxable", "AlternateOverageBillToTaxCode", "AlternateOverageBillToTaxExemptCode", "AlternateOverageBillToUseEquipmentTaxCodes",
            "AlternateOverageBillToTerm", "AlternateOverageBillToReportGroup", "AlternateOverageBillToChargeMethod", "AlternateOverageBillToCardToBill", "Job",
            "LeaseScheduleNumber", "MiscChargeCode", "MiscChargeDescription", "MiscChargeBillingEnabled", "MiscChargeBillAlways", "MiscChargeBillCycleFlag",
            "ContractAdjustmentCode", "ServiceHours", "UseEAgentContractItemUsageAlerts", "PoolItemUsage", "RecurringRemark", "OneTimeRemark", "ImportNotes", "StartDate",
            "ExpirationDate", "BaseStartBillingDate", "OverageStartBillingDate", "BaseRate", "MiscChargeQuantity", "MiscChargeRate", "BaseRatePeriod",
            "BasePreBillingNoDays", "BasePreBillingNoMonths" };
        /// <summary>
        /// Equipment sheet headers; ContractTag ties each line to a contract row.
        /// </summary>
        static readonly string[] EquipmentColumns = { "ContractTag", "EquipmentTag", "EquipmentNumber", "Item", "Make", "Model", "SerialNumber", "LocationNumber",
            "LocationRemarks", "IPAddress", "MACAddress", "BillCode", "ServiceHours", "BaseDistributionCode", "BranchNumber", "DivisionNumber", "Notes", "StartCoverageDate",
            "StartBaseBillingDate", "BaseRate" };
        /// <summary>
        /// Meter group sheet headers; MeterGroupTag is what a detail meter row points at.
        /// </summary>
        static readonly string[] MeterGroupColumns = { "ContractTag", "MeterGroupTag", "MeterGroup", "Description", "BillMeterGroupBaseAmount", "OverageMethod",
            "OverageBillingCycle", "OverageDistributionCode", "BaseDistributionCode", "OverageRate", "CreditRate", "RoundBaseAmountDigits" };
        /// <summary>
        /// Detail meter headers: one meter on one equipment line, placed in one meter group of the
        /// same contract.
        /// </summary>
        static readonly string[] DetailMeterColumns = { "ContractTag", "EquipmentTag", "MeterGroupTag", "MeterTag", "MeterType", "StartMeterReadingIsEstimate",
            "StartMeterReadingDate", "StartMeterReadingOverrideBillingDate", "StartMeterReadingDisplay", "ExpectedMonthlyVolume" };

        /// <summary>A tab-delimited import file: the header line, then one line per record (column -> value; the rest empty).</summary>
        static string WriteSheet(string sDir, string sName, string[] columns, params System.Collections.Generic.Dictionary<string, string>[] records)
        {
            // The file is named after sName, and BulkImport points the dialog at contracts.txt,
            // equipment.txt, metergroups.txt and detailmeters.txt, so the names passed must match
            // those.
            string sFile = Path.Combine(sDir, sName + ".txt");
            // Each record is laid out in header order, with an empty field where it has no key.
            // For example, columns {A, B, C} and a record {B: x} give the lines "A\tB\tC" and
            // "\tx\t". With no records only the header is written, which is how the tests make
            // empty sheets. An existing file is overwritten.
            File.WriteAllLines(sFile, new[] { string.Join("\t", columns) }.Concat(records.Select(r => string.Join("\t", columns.Select(c => r.ContainsKey(c) ? r[c] : "")))));
            return sFile;
        }

        static System.Collections.Generic.Dictionary<string, string> Rec(params string[] pairs)
        {
            var d = new System.Collections.Generic.Dictionary<string, string>();
            // Arguments alternate name and value: Rec("ContractTag", "K1", "Bill", "Yes") gives
            // {ContractTag: K1, Bill: Yes}. A repeated name keeps its last value, and an odd count
            // throws at pairs[i + 1].
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>Runs the bulk import dialog on the four text files (or on the workbook given); returns the issues file's text.</summary>
        string BulkImport(string sDir, bool bOnlyIfNoErrors, string sWorkbook = null)
        {
            // The dialog is made and initialised here, then shown through WhenShown, which finds
            // it by type name once ShowDialog puts it up.
            var frm = new frmSCQContractBulkImport();
            frm.Init(null);
            WhenShown("frmSCQContractBulkImport", () => frm.ShowDialog(), b =>
            {
                // The radio button picks the source; the four text paths are filled either way,
                // and the workbook path only when one is given.
                Find<RadioButton>(b, sWorkbook == null ? "optImportFromText" : "optImportFromExcel").Checked = true;
                if (sWorkbook != null) Find<TextBox>(b, "txtExcelFile").Text = sWorkbook;
                Find<TextBox>(b, "txtContractsFile").Text = Path.Combine(sDir, "contracts.txt");
                Find<TextBox>(b, "txtEquipmentFile").Text = Path.Combine(sDir, "equipment.txt");
                Find<TextBox>(b, "txtMeterGroupsFile").Text = Path.Combine(sDir, "metergroups.txt");
                Find<TextBox>(b, "txtDetailMetersFile").Text = Path.Combine(sDir, "detailmeters.txt");
                // The dialog writes its findings to this file, which is read back at the end.
                Find<TextBox>(b, "txtIssuesfile").Text = Path.Combine(sDir, "issues.txt");
                // True makes the import all-or-nothing: any issue leaves the database untouched.
                Find<CheckBox>(b, "chkImportOnlyIfNoErrors").Checked = bOnlyIfNoErrors;
                // OK runs the whole import inside ShowDialog, and the boxes it puts up are
                // answered by the message timer.
                Find<Button>(b, "cmdOK").PerformClick();
            });
            // The import's own message boxes are logged by the message timer; they are dropped
            // here so the callers' Assert.Empty sees only real errors.
            _lstErrors.RemoveAll(s => s.StartsWith("MessageBoxForm"));
            // The issues file must exist once the dialog closes, or ReadAllText throws.
            return File.ReadAllText(Path.Combine(sDir, "issues.txt"));
        }

        [Fact]
        public void A_bulk_import_from_text_files_adds_the_contract_with_its_equipment_meter_group_and_meter()
        {
            string sKey = Key();
            // A folder per key keeps each run's files apart from earlier runs.
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bulk" + sKey)).FullName;
            int iCustomer = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Active) VALUES ('C" + sKey + "', 'Customer " + sKey + "', 1)");
            // The meter type the detail meter row names by code.
            Seed("INSERT INTO MTMeterTypes (MeterType, Description, Active) VALUES ('T" + sKey + "', 'Total', 1)");
            // One contract tagged K1, whose customer is the one seeded above by number; the other
            // columns stay empty.
            WriteSheet(sDir, "contracts", ContractColumns, Rec("ContractTag", "K1", "ContractNumber", "B" + sKey, "CustomerNumber", "C" + sKey,
                "Description", "Bulk " + sKey, "StartDate", "2026-02-01", "Bill", "Yes", "BaseRate", "99.5"));
            // The equipment's location is given as the same customer number.
            WriteSheet(sDir, "equipment", EquipmentColumns, Rec("ContractTag", "K1", "EquipmentTag", "E1", "SerialNumber", "S" + sKey, "LocationNumber", "C" + sKey, "Notes", "Front office"));
            WriteSheet(sDir, "metergroups", MeterGroupColumns, Rec("ContractTag", "K1", "MeterGroupTag", "G1", "MeterGroup", "G" + sKey, "Description", "Total copies", "OverageRate", "0.01"));
            // The meter row ties K1's equipment E1 to meter group G1, with its start reading and
            // expected volume.
            WriteSheet(sDir, "detailmeters", DetailMeterColumns, Rec("ContractTag", "K1", "EquipmentTag", "E1", "MeterGroupTag", "G1", "MeterTag", "M1", "MeterType", "T" + sKey,
                "StartMeterReadingDate", "2026-02-01", "StartMeterReadingDisplay", "1200", "ExpectedMonthlyVolume", "3000"));

            // Passing true means a single issue would leave no contract, and sIssues is passed as
            // each assertion's message so a failure shows what the import reported.
            string sIssues = BulkImport(sDir, true);

            int iQContract = Connection.GetSingleDBValueInt("SELECT QContractID FROM SCQContracts WHERE ContractNumber = 'B" + sKey + "'");
            Assert.True(iQContract > 0, sIssues);
            Assert.Equal(iCustomer, Connection.GetSingleDBValueInt("SELECT CustomerID FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal("Bulk " + sKey, Connection.GetSingleDBValueString("SELECT Description FROM SCQContracts WHERE QContractID = " + iQContract));
            int iDetail = Connection.GetSingleDBValueInt("SELECT QContractDetailID FROM SCQContractDetails WHERE QContractID = " + iQContract + " AND SerialNumber = 'S" + sKey + "'");
            Assert.True(iDetail > 0, sIssues);
            int iGroup = Connection.GetSingleDBValueInt("SELECT QContractMeterGroupID FROM SCQContractMeterGroups WHERE QContractID = " + iQContract + " AND QContractMeterGroup = 'G" + sKey + "'");
            Assert.True(iGroup > 0, sIssues);
            // The start reading is looked up through both the equipment line and the meter group,
            // so the meter must land under both.
            Assert.Equal(1200, Connection.GetSingleDBValueInt("SELECT StartMeterReadingDisplay FROM SCQContractDetailMeters WHERE QContractDetailID = " + iDetail + " AND QContractMeterGroupID = " + iGroup));
            Assert.Empty(_lstErrors);
        }

        [Fact]
        public void A_bulk_import_with_a_contract_without_a_customer_adds_nothing_when_only_clean_imports_are_allowed_else_skips_it_with_its_equipment()
        {
            string sKey = Key();
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bulk" + sKey)).FullName;
            Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Active) VALUES ('C" + sKey + "', 'Customer " + sKey + "', 1)");
            // K2 has no CustomerNumber, the required field the issues file should name.
            WriteSheet(sDir, "contracts", ContractColumns,
                Rec("ContractTag", "K1", "ContractNumber", "B" + sKey, "CustomerNumber", "C" + sKey, "StartDate", "2026-02-01"),
                Rec("ContractTag", "K2", "ContractNumber", "X" + sKey, "StartDate", "2026-02-01"));
            // Each contract gets one equipment line, and the K2 line has to be skipped along with
            // its contract.
            WriteSheet(sDir, "equipment", EquipmentColumns, Rec("ContractTag", "K1", "EquipmentTag", "E1", "SerialNumber", "S" + sKey),
                Rec("ContractTag", "K2", "EquipmentTag", "E1", "SerialNumber", "T" + sKey));
            // Empty sheets with headers only: nothing to import, but the files still exist.
            WriteSheet(sDir, "metergroups", MeterGroupColumns);
            WriteSheet(sDir, "detailmeters", DetailMeterColumns);

            // First run, all-or-nothing: K2's missing customer blocks K1 as well.
            string sIssues = BulkImport(sDir, true);

            Assert.True(sIssues.Contains("is missing required [CustomerNumber]"), sIssues);
            // Neither number was saved. That matters, because the second run below imports the
            // same files and must not meet K1 as a duplicate.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContracts WHERE ContractNumber IN ('B" + sKey + "', 'X" + sKey + "')"));

            // The same files again, now importing what it can.
            sIssues = BulkImport(sDir, false);

            // The K2 equipment is the third line of equipment.txt, counting the header, which
            // matches the [3] the message carries.
            Assert.True(sIssues.Contains("Tag(K2) is missing required [CustomerNumber]") && sIssues.Contains("Equipment record [3] does not reference a valid contract tag!"), sIssues);
            int iQContract = Connection.GetSingleDBValueInt("SELECT QContractID FROM SCQContracts WHERE ContractNumber = 'B" + sKey + "'");
            // K1 and its equipment went in.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetails WHERE QContractID = " + iQContract + " AND SerialNumber = 'S" + sKey + "'"));
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContracts WHERE ContractNumber = 'X" + sKey + "'"));
            // K2's equipment was dropped with its contract.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetails WHERE SerialNumber = 'T" + sKey + "'"));
            Assert.Empty(_lstErrors);
        }

        [Fact]
        public void A_bulk_import_from_a_workbook_says_on_Mono_that_the_workbook_cannot_be_read()
        {
            // The folder is empty, so neither the workbook nor the text files exist.
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bulk" + Key())).FullName;

            // The workbook option is chosen, so the dialog reads the workbook and not the text
            // paths it is also given.
            string sIssues = BulkImport(sDir, true, Path.Combine(sDir, "contracts.xlsx"));
            // A connection left to the finalizer would end the process here.
            GC.Collect();
            // Waiting for pending finalizers makes any finalizer run now, inside this test.
            GC.WaitForPendingFinalizers();

            // The issues file carries the message about the workbook reader rather than the dialog
            // failing.
            Assert.True(sIssues.Contains("Mono has no OLE DB provider to read the workbook"), sIssues);
            Assert.Empty(_lstErrors);
        }

        [Fact]
        public void A_bulk_import_with_a_contract_tag_given_three_times_reports_the_duplicates()
        {
            string sKey = Key();
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bulk" + sKey)).FullName;
            Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Active) VALUES ('C" + sKey + "', 'Customer " + sKey + "', 1)");
            // All three rows share tag K1. The first counts as the original and the other two as
            // duplicates, so the message expects 2.
            WriteSheet(sDir, "contracts", ContractColumns,
                Rec("ContractTag", "K1", "ContractNumber", "A" + sKey, "CustomerNumber", "C" + sKey, "StartDate", "2026-02-01"),
                Rec("ContractTag", "K1", "ContractNumber", "B" + sKey, "CustomerNumber", "C" + sKey, "StartDate", "2026-02-01"),
                Rec("ContractTag", "K1", "ContractNumber", "D" + sKey, "CustomerNumber", "C" + sKey, "StartDate", "2026-02-01"));
            WriteSheet(sDir, "equipment", EquipmentColumns);
            WriteSheet(sDir, "metergroups", MeterGroupColumns);
            WriteSheet(sDir, "detailmeters", DetailMeterColumns);

            string sIssues = BulkImport(sDir, true);

            Assert.True(sIssues.Contains("Cannot process contract imports: 2 duplicates found!"), sIssues);
            // LIKE '_' plus the key matches any one-character prefix, so it covers the A, B and D
            // contract numbers at once.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContracts WHERE ContractNumber LIKE '_" + sKey + "'"));
            Assert.Empty(_lstErrors);
        }
        /// <summary>
        /// A progress indicator whose steps do nothing, for the bulk delete below, which takes one
        /// as an argument.
        /// </summary>
        class NoProgress : DG.Utils.ProgressIndicatorUtils.IProgressIndicator
        {
            public void AdvanceStep(string sMessage) { }
            public void AdvanceStep(string sMessage, int iStep) { }
        }

        [Fact]
        public void Delete_all_on_a_list_filtered_with_OR_keeps_the_completed_contracts()
        {
            string sKey = Key();
            // Seeded straight into the table with status 1, and the next row with status 2, with
            // no customer; the bulk delete works from IDs alone.
            int iDraft = Seed("INSERT INTO SCQContracts (ContractNumber, Description, QContractStatusID) VALUES ('A" + sKey + "', 'Draft', 1)");
            int iCompleted = Seed("INSERT INTO SCQContracts (ContractNumber, Description, QContractStatusID) VALUES ('B" + sKey + "', 'Completed', 2)");
            // The contract IDs of the list, as Delete All takes them from a list filtered on either number.
            string sList = "SELECT DISTINCT c.QContractID FROM SCQContracts c LEFT JOIN SCQContractStatuses s ON s.QContractStatusID = c.QContractStatusID" +
                " WHERE c.ContractNumber = 'B" + sKey + "' OR c.ContractNumber = 'A" + sKey + "'";

            // The form is created but never shown; PerformBulkDelete is non-public and is called
            // by reflection with the list SQL, false and the silent progress indicator.
            DGFormEntity frm = Editor();
            frm.GetType().GetMethod("PerformBulkDelete", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(frm, new object[] { sList, false, new NoProgress() });
            // Disposed here because it was never shown, so it is not in _lstShown.
            frm.Dispose();

            // The status-1 row matched by the OR is deleted.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContracts WHERE QContractID = " + iDraft));
            // The status-2 row, also matched by the OR, must survive, so the delete's own status
            // rule still applies to every branch of the filter.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContracts WHERE QContractID = " + iCompleted));
        }

        [Fact]
        public void Bulk_create_contracts_on_a_list_filtered_with_OR_takes_only_the_ready_drafts()
        {
            string sKey = Key();
            // Both rows get error status 16, which the filter below accepts; only status tells
            // them apart.
            Seed("INSERT INTO SCQContracts (ContractNumber, Description, QContractStatusID, QContractErrorStatusID) VALUES ('A" + sKey + "', 'Completed', 2, 16)");
            int iDraft = Seed("INSERT INTO SCQContracts (ContractNumber, Description, QContractStatusID, QContractErrorStatusID) VALUES ('B" + sKey + "', 'Draft', 1, 16)");
            string sList = "SELECT c.QContractID AS ID, c.ContractNumber AS Contract FROM SCQContracts c LEFT JOIN SCQContractStatuses s ON s.QContractStatusID = c.QContractStatusID" +
                " WHERE c.ContractNumber = 'A" + sKey + "' OR c.ContractNumber = 'B" + sKey + "' ORDER BY c.ContractNumber";

            DGFormEntity frm = Editor();
            // ReducedForBulkCreation, also non-public, takes the list SQL and an extra condition
            // and returns the rows left. The condition keeps status 1 with error status 16 or 32,
            // so the status-2 row must drop out even though the OR selects it.
            var rs = (Results)frm.GetType().GetMethod("ReducedForBulkCreation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(frm, new object[] { sList, " c.QContractStatusID=1 AND (c.QContractErrorStatusID=16 OR c.QContractErrorStatusID=32) " });
            frm.Dispose();

            Assert.Equal(1, rs.RecordCount());
            // Column 0 is the QContractID, selected first as ID.
            Assert.Equal(iDraft, rs.FieldValueInt(0));
        }

            /// <summary>An item of a new make and model (with one model meter), as imports and equipment lines need it.</summary>
        static int NewItem(string sKey, out int iModel)
        {
            // Builds the chain make, category, model, item; each row's new ID feeds the next
            // insert, and the model's ID is handed back through iModel.
            int iMake = Seed("INSERT INTO ICMakes (Description, Make, Active) VALUES ('Acme', 'A" + sKey + "', 1)");
            int iCategory = Seed("INSERT INTO ICModelCategories (ModelCategory) VALUES ('Copiers " + sKey + "')");
            iModel = Seed("INSERT INTO ICModels (Model, Description, MakeID, Active, ModelCategoryID) VALUES ('M" + sKey + "', 'Copier model', " + iMake + ", 1, " + iCategory + ")");
            // A serialized item.
            return Seed("INSERT INTO ICItems (Item, Description, ModelID, Active, Serialized) VALUES ('I" + sKey + "', 'Copier', " + iModel + ", 1, 1)");
        }

        /// <summary>While show() runs, picks the entry sKey of the right-click menu it puts up.</summary>
        static void WhenMenuShown(string sKey, Action show)
        {
            // Context menus are not forms, so Application.OpenForms never lists them; this timer
            // looks for them in the tool strip manager instead.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Mono keeps every tool strip made in ToolStripManager.toolstrips (weak references).
                var lst = (System.Collections.Generic.List<WeakReference>)typeof(ToolStripManager)
                    .GetField("toolstrips", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
                // A collected weak reference yields a null Target, which OfType drops; the menu
                // must be visible and hold an item with the key sKey.
                ContextMenuStrip mnu = lst.Select(w => w.Target).OfType<ContextMenuStrip>().FirstOrDefault(m => m.Visible && m.Items.ContainsKey(sKey));
                if (mnu == null) return;
                t.Stop();
                // OnItemClicked is invoked by reflection to raise the menu's ItemClicked for that
                // item, as a click would, before the menu is closed.
                typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(mnu, new object[] { new ToolStripItemClickedEventArgs(mnu.Items[sKey]) });
                mnu.Close();
            };
            t.Start();
            try { show(); } finally { t.Stop(); t.Dispose(); }
        }

        [Fact]
        public void Update_item_from_the_equipment_menu_relinks_the_lines_and_the_DQM_master_model()
        {
            string sKey = Key();
            int iCustomer, iOldModel, iNewModel;
            int iQContract = NewContract(sKey, out iCustomer);
            int iOldItem = NewItem(sKey, out iOldModel);
            // A second item under a different key, for the lines to be moved to.
            int iNewItem = NewItem(Key(), out iNewModel);
            var q = new CoSCQContract();
            q.Load(iQContract);
            // One line on the old item, saved through the business object so the editor loads it
            // like any other line.
            q.Details.Add(new CoSCQContractDetail { ItemID = iOldItem, Item = "I" + sKey, ModelID = iOldModel, Make = "Old make " + sKey, Model = "Old model " + sKey,
                LocationID = iCustomer, BranchID = 1, DivisionID = 1, Quantity = 1, EquipmentNumber = "(Next)", StartDate = DateTime.Today });
            q.Save();
            // A device item row holding the same make and model text as the line and pointing at
            // the old item; the test expects it moved to the new item too.
            int iDeviceItem = Seed("INSERT INTO SADeviceItems (Make, Model, Active, ItemID) VALUES ('Old make " + sKey + "', 'Old model " + sKey + "', 1, " + iOldItem + ")");

            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                Find<DG.Controls.DGTabControl>(f, "tabMain").SelectedIndex = 1;
                // The equipment list is a private field, reached by reflection.
                var lst = (DG.Controls.CustomLists.CustomList)f.GetType().GetField("lstEquipment", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f);
                // All lines are selected so Update Item applies to each.
                lst.SelectAll();
                // Right-click, Update Item, the new item, then OK on the master models offered.
                WhenShown("frmSADeviceItemBulkUpdate", () =>
                    WhenMenuShown("UpdateItem", () =>
                        WhenShown("frmCoLookupSelect", () =>
                            typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                                .Invoke(lst, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) }), l =>
                            {
                                // The lookup's ID is set directly to the new item.
                                Find<DG.Controls.DGLookup>(l, "lkupLookup").ID = iNewItem;
                                Find<Button>(l, "cmdOK").PerformClick();
                            })),
                    b => Find<Button>(b, "cmdOK").PerformClick());
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // The contract line now points at the new item.
            Assert.Equal(iNewItem, Connection.GetSingleDBValueInt("SELECT ItemID FROM SCQContractDetails WHERE QContractID = " + iQContract));
            // So does the device item row.
            Assert.Equal(iNewItem, Connection.GetSingleDBValueInt("SELECT ItemID FROM SADeviceItems WHERE DeviceItemID = " + iDeviceItem));
        }

        [Fact]
        public void The_equipment_of_a_sales_order_is_imported_into_the_contract()
        {
            string sKey = Key();
            int iCustomer, iModel;
            int iQContract = NewContract(sKey, out iCustomer);
            int iItem = NewItem(sKey, out iModel);
            // The customer is both customer and bill-to of the order, on branch 1, with status
            // 'O'.
            int iSO = Seed("INSERT INTO SOOrders (SONumber, CustomerID, BillToID, BranchID, OrderDate, Status) VALUES ('SO" + sKey + "', " + iCustomer + ", " + iCustomer + ", 1, NOW(), 'O')");
            int iLine = Seed("INSERT INTO SOOrderDetails (SOID, ItemID, Description, Quantity, Price) VALUES (" + iSO + ", " + iItem + ", 'Copier', 2, 150)");
            // Two bin rows, one serial each, under a line of quantity 2, so the import should
            // yield one contract line per serial.
            Connection.Execute("INSERT INTO SOOrderDetailBins (SODetailID, SerialNumber, Quantity) VALUES (" + iLine + ", 'A" + sKey + "', 1), (" + iLine + ", 'B" + sKey + "', 1)");

            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                Find<DG.Controls.DGTabControl>(f, "tabMain").SelectedIndex = 1;
                // The import dialog opens from cmdImport on the equipment tab.
                WhenShown("frmSCQContractImport", () => Find<Button>(f, "cmdImport").PerformClick(), i =>
                {
                    Find<RadioButton>(i, "optSalesOrder").Checked = true;
                    Find<TextBox>(i, "txtNumber").Text = "SO" + sKey;
                    Find<Button>(i, "cmdOK").PerformClick();
                    // Two lines imported, one for each bin serial.
                    Assert.Equal(2, ((frmSCQContractImport)i).ImportedCount);
                });
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // GROUP_CONCAT ordered by serial gives the A serial, a comma, then the B serial, so
            // both must be present and nothing else.
            Assert.Equal("A" + sKey + ",B" + sKey, Connection.GetSingleDBValueString("SELECT GROUP_CONCAT(SerialNumber ORDER BY SerialNumber) FROM SCQContractDetails WHERE QContractID = " + iQContract));
            Assert.Empty(_lstErrors);
        }

        [Fact]
        public void The_alternate_bill_to_of_the_overages_is_saved_with_the_contract()
        {
            string sKey = Key();
            int iCustomer;
            int iQContract = NewContract(sKey, out iCustomer);
            // A second customer with address fields; the city checked at the end is copied from
            // this row.
            int iAlt = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Address, City, State, Zip, Active) VALUES ('B" + sKey + "', 'Bill-to " + sKey + "', '9 Side St', 'Peoria', 'IL', '61602', 1)");
            int iGroup = Seed("INSERT INTO RPReportDefinitionGroups (ReportDefinitionGroup) VALUES ('R" + sKey + "')");

            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                // The alternate bill-to controls are on tab index 4.
                Find<DG.Controls.DGTabControl>(f, "tabMain").SelectedIndex = 4;
                // The box on the contract is set before the dialog opens, and the dialog's own box
                // is set again inside it.
                Find<CheckBox>(f, "chkUseAlternateBillTo").Checked = true;
                WhenShown("frmSCQContractEdit_AlternateBillTo", () => Find<Button>(f, "cmdAlternateBillTo").PerformClick(), a =>
                {
                    Find<CheckBox>(a, "chkUseAlternateBillTo").Checked = true;
                    // SetIDFireLookupID is used for the bill-to, while the report group below only
                    // gets its ID set.
                    Find<DG.Controls.DGLookup>(a, "lkupBillTo").SetIDFireLookupID(iAlt);
                    Find<DG.Controls.DGLookup>(a, "lkupReportGroup").ID = iGroup;
                    Find<Button>(a, "cmdOK").PerformClick();
                });
                // Once the dialog closes, the label on the contract shows the bill-to as its
                // number, a dash, then its name.
                Assert.Equal("B" + sKey + " - Bill-to " + sKey, Find<Control>(f, "lblAltBillToName").Text);
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // The dialog's fields are stored in the contract row's OvgBillTo columns.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT UseAlternateOvgBillTo FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal(iAlt, Connection.GetSingleDBValueInt("SELECT OvgBillToID FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal("Peoria", Connection.GetSingleDBValueString("SELECT OvgBillToCity FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal(iGroup, Connection.GetSingleDBValueInt("SELECT OvgBillToReportDefinitionGroupID FROM SCQContracts WHERE QContractID = " + iQContract));
        }

        [Fact]
        public void Create_contract_turns_the_ready_quote_into_a_live_contract()
        {
            string sKey = Key();
            int iCustomer, iModel;
            int iQContract = NewContract(sKey, out iCustomer);
            int iItem = NewItem(sKey, out iModel);
            // A meter type on the item's model, so equipment made from the line gets one meter, as
            // checked after the save.
            int iMeterType = Seed("INSERT INTO MTMeterTypes (MeterType, Active) VALUES ('T" + sKey + "', 1)");
            Connection.Execute("INSERT INTO MTModelMeters (ModelID, MeterTypeID) VALUES (" + iModel + ", " + iMeterType + ")");
            int iBillCode = Seed("INSERT INTO SCBillCodes (BillCode, Description, Active) VALUES ('B" + sKey + "', 'Service', 1)");
            // The ID is given explicitly as the current maximum plus one, or 1 on an empty table
            // through COALESCE; for example, a maximum of 7 gives 8.
            int iContractCode = Connection.GetSingleDBValueInt("SELECT COALESCE(MAX(ContractCodeID), 0) + 1 FROM SCContractCodes");
            Connection.Execute("INSERT INTO SCContractCodes (ContractCodeID, ContractCode, Description, Active) VALUES (" + iContractCode + ", 'K" + sKey + "', 'Full service', 1)");
            int iGroup = Seed("INSERT INTO RPReportDefinitionGroups (ReportDefinitionGroup) VALUES ('R" + sKey + "')");
            // Without branches (divisions) in use the screen shows the default branch (the main division), made here when there is none.
            var gl = DG.EA.BL.CoDBUtilities.cocn.GL;
            // A new branch when branching is shown or there is no default; otherwise the default
            // branch the screen would show.
            int iBranch = gl.Branches.ShowBranching || gl.Branches.DefaultBranchID == 0 ? Seed("INSERT INTO GLBranches (Branch, BranchName, BranchNumber) VALUES ('B" + sKey + "', 'Branch " + sKey + "', 'B" + sKey + "')")
                : gl.Branches.DefaultBranchID;
            // With divisions hidden and no main division, one flagged as main is made.
            if (!gl.Divisions.ShowDivisions && gl.Divisions.MainDivisionID == 0)
                Seed("INSERT INTO GLDivisions (Division, DivisionNumber, MainDivision) VALUES ('D" + sKey + "', 'D" + sKey + "', 1)");
            // A new division when divisions are shown; otherwise the main division's ID.
            int iDivision = gl.Divisions.ShowDivisions ? Seed("INSERT INTO GLDivisions (Division, DivisionNumber) VALUES ('D" + sKey + "', 'D" + sKey + "')")
                : gl.Divisions.MainDivisionID;
            // A company with several balance sheet groups needs the group of the contract's branch and division.
            Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) SELECT MIN(BalanceSheetGroupID), " + iBranch + ", " + iDivision +
                " FROM GLBalanceSheetGroups HAVING COUNT(*) > 0");

            // The quote gets its equipment (made on save) and what a live contract needs, and is saved.
            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                Find<DG.Controls.DGTabControl>(f, "tabMain").SelectedIndex = 1;
                WhenShown("frmSCQContractDetailEdit", () => Find<Button>(f, "cmdEquipmentAdd").PerformClick(), d =>
                {
                    int iB = Find<DG.Controls.DGLookup>(d, "lkupBranch").ID, iD = Find<DG.Controls.DGLookup>(d, "lkupDivision").ID;
                    if (iB > 0 && iD > 0)
                        Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) SELECT MIN(BalanceSheetGroupID), " + iB + ", " + iD +
                            " FROM GLBalanceSheetGroups HAVING COUNT(*) > 0 AND NOT EXISTS (SELECT 1 FROM GLBalanceSheetGroupDetails WHERE BranchID = " + iB + " AND DivisionID = " + iD + ")");
                    // Source index 0, with create-on-save checked, so saving the line makes an
                    // equipment record.
                    Find<ComboBox>(d, "cboEquipmentSource").SelectedIndex = 0;
                    Find<CheckBox>(d, "chkCreateOnSave").Checked = true;
                    // The item and the location are set with SetIDFireLookupID; the serial number
                    // is typed in.
                    Find<DG.Controls.DGLookup>(d, "lkupItem").SetIDFireLookupID(iItem);
                    Find<DG.Controls.DGLookup>(d, "lkupLocation").SetIDFireLookupID(iCustomer);
                    Find<TextBox>(d, "txtSerialNumber").Text = "S" + sKey;
                    Find<Button>(d, "cmdOK").PerformClick();
                });
                // The bill-to, contract code, bill code, branch, division and report group are
                // filled before OK.
                Find<DG.Controls.DGLookup>(f, "lkupBillTo").SetIDFireLookupID(iCustomer);
                Find<DG.Controls.DGLookup>(f, "lkupContractCode").SetIDFireLookupID(iContractCode);
                Find<DG.Controls.DGLookup>(f, "lkupBillCode").ID = iBillCode;
                Find<DG.Controls.DGLookup>(f, "lkupBranch").ID = iBranch;
                Find<DG.Controls.DGLookup>(f, "lkupDivision").ID = iDivision;
                Find<DG.Controls.DGLookup>(f, "lkupReportGroup").ID = iGroup;
                Find<Button>(f, "cmdOK").PerformClick();
            });
            int iEquipment = Connection.GetSingleDBValueInt("SELECT EquipmentID FROM SCQContractDetails WHERE QContractID = " + iQContract);
            Assert.True(iEquipment > 0);
            // The equipment made on save has the line's item, model, serial number and customer, and the model's meter.
            Assert.Equal(iItem + "|" + iModel + "|S" + sKey + "|" + iCustomer, Connection.GetSingleDBValueString("SELECT CONCAT(ItemID, '|', ModelID, '|', SerialNumber, '|', CustomerID) FROM SCEquipments WHERE EquipmentID = " + iEquipment));
            // The model meter seeded above gives exactly one meter.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM MTMeters WHERE EquipmentID = " + iEquipment));

            bool bCreated = false;
            // The screen is opened a second time, and the Create Contract button is pressed on the
            // saved quote.
            WhenShown("frmSCQContractEdit", () => bCreated = Editor().Edit(null, iQContract), f => Find<Button>(f, "cmdCreateContract").PerformClick());
            Assert.True(bCreated, string.Join("; ", _lstErrors));
            // The success notice comes as a message box, which the message timer logs into
            // _lstErrors; that is why this test looks for it there instead of asserting the list
            // is empty.
            Assert.Contains(_lstErrors, s => s.Contains("has been created"));
            // The live contract's number is the quote number with "-01" appended.
            int iContract = Connection.GetSingleDBValueInt("SELECT ContractID FROM SCContracts WHERE ContractNumber = 'Q" + sKey + "-01'");
            Assert.True(iContract > 0);
            // The quote row now holds the ID of the contract made from it.
            Assert.Equal(iContract, Connection.GetSingleDBValueInt("SELECT ContractID FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal(iCustomer, Connection.GetSingleDBValueInt("SELECT CustomerID FROM SCContracts WHERE ContractID = " + iContract));
            // The equipment's meter appears among the new contract's detail meters, joined through
            // MTMeters.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCContractDetailMeters cm INNER JOIN MTMeters m ON m.MeterID = cm.MeterID WHERE cm.ContractID = " + iContract + " AND m.EquipmentID = " + iEquipment));
        }
    }
}
