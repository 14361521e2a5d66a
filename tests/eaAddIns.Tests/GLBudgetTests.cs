/*
 * Tests the G/L budget edit, detail and setup forms created by FormManager, and the CoGLBudget and
 * CoGLBudgetDetail rules behind them. Each test's constructor opens the default company database
 * as "tester", grants GLBudgets rights 15 and registers ShDialogs as a form factory. WhenShown
 * finds a form by its type name and runs act on it once, then closes any MessageBoxForm that
 * follows and stores its text in the static Messages list. Tests compare Messages counts taken
 * before and after a call. Click posts button presses so that act returns before the press runs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.EA.UI;
using DG.Utils.UI;
using eaAddIns;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// G/L budgets (MainForm "GLBudgets" is behind the licence check, which refuses here): the forms of the list
    /// dialogs, as ShDialogs makes them (100010, 100011), and the budget setup wizard.
    /// </summary>
    public class GLBudgetTests
    {
        public GLBudgetTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // The delete-rights test later lowers this grant to 7.
            Grant("tester", "GLBudgets", 15);
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
        }

        /// <summary>Runs show(); once a form of the named class is up, runs act on it (whose clicks are posted).
        /// Message boxes shown after that are answered with their first button; their texts are kept.</summary>
        internal static void WhenShown(string sForm, Action show, Action<Form> act)
        {
            Exception err = null;
            bool bDone = false;
            // Messages is shared by all calls and tests, so only growth past this count marks a
            // message of this call.
            int nMessages = Messages.Count;
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // Only visible forms count, so a form still being built is not acted on.
                var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                var frm = forms.FirstOrDefault(f => f.GetType().Name == sForm);
                if (!bDone && frm != null)
                {
                    // bDone is set before act runs, so act runs once. Every later tick only
                    // handles message boxes or closes the form.
                    bDone = true;
                    // If act throws, the form is closed so that show() returns and the error can
                    // be rethrown.
                    try { act(frm); } catch (Exception ex) { err = ex; frm.Close(); }
                    return;
                }
                var box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (bDone && box != null)
                {
                    // The text is read through reflection from the private msgbox_text field. If
                    // the field is missing, null is stored.
                    Messages.Add(box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box) as string);
                    box.Close();
                }
                // A form left open after an error or a message is closed (as Cancel would).
                else if (bDone && frm != null && (err != null || Messages.Count > nMessages)) frm.Close();
            };
            // An error the form reports fails the test rather than waiting in a message box.
            DG.Utils.ErrMod.DGErrorEventHandler onError = a => err = err ?? new Exception(a.Message);
            // err ?? keeps the first error, whether it came from act or from ErrMod.
            DG.Utils.ErrMod.Error += onError;
            t.Start();
            // The handler is removed in finally so it cannot catch errors raised by later tests.
            try { show(); } finally { t.Stop(); t.Dispose(); DG.Utils.ErrMod.Error -= onError; }
            if (err != null) throw new Exception("In the form: " + err.Message, err);
        }

        static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        /// <summary>
        /// BeginInvoke runs the press after the current tick handler returns, with bDone already
        /// set. Later ticks can then close message boxes the press brings up.
        /// </summary>
        internal static void Click(Form f, string sButton) { var b = Find<Button>(f, sButton); f.BeginInvoke((Action)(() => b.PerformClick())); }

        [Fact]
        public void A_budget_is_added_its_detail_line_entered_and_a_year_set_up_from_it()
        {
            // sKey is built into every number and name of this test, keeping its rows apart from
            // other rows.
            string sKey = Key();
            int iAcct = Seed("INSERT INTO GLAccounts (AccountNumber, AccountTypeID) VALUES ('R" + sKey + "', 9101)");
            // Account type 9101 is given the name Revenue, and the setup's revenue increase
            // applies to it.
            Connection.Execute("INSERT IGNORE INTO GLAccountTypes (AccountTypeID, AccountType) VALUES (9101, 'Revenue')");
            int iBranch = Seed("INSERT INTO GLBranches (BranchNumber) VALUES ('B" + sKey + "')");

            // The header, through form 100010 in add mode.
            var frmBudget = (DGFormEntity)FormManager.GetForm(100010);
            int iBudget = 0;
            // Add returns the new budget's ID, which the lambda stores for the queries below.
            WhenShown("frmGLBudgetEdit", () => iBudget = frmBudget.Add(null, false), f =>
            {
                Find<TextBox>(f, "txtBudget").Text = sKey;
                Find<TextBox>(f, "txtDescription").Text = "Plan " + sKey;
                Click(f, "cmdOK");
            });
            Assert.Equal("Plan " + sKey, Connection.GetSingleDBValueString("SELECT BudgetName FROM GLBudgets WHERE BudgetID = " + iBudget));

            // A detail line of 2025 through form 100011, its budget passed as the detail list passes it.
            var frmDetail = (DGFormEntity)FormManager.GetForm(100011);
            ((IFormEx)frmDetail).Ex.InitParams.Add("lkupBudget", 1, 1, iBudget, "", 0);
            WhenShown("frmGLBudgetDetailEdit", () => frmDetail.Add(null, false), f =>
            {
                Find<TextBox>(f, "txtAccount").Text = "R" + sKey;
                Find<TextBox>(f, "txtBranch").Text = "B" + sKey;
                Find<TextBox>(f, "txtFiscalYear").Text = "2025";
                Find<TextBox>(f, "txtPeriod01").Text = "100";
                Find<TextBox>(f, "txtPeriod12").Text = "250.50";
                Click(f, "cmdOK");
            });
            // A line is saved as 13 period rows even though only periods 01 and 12 were typed.
            Assert.Equal(13, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBudgetDetails WHERE BudgetID = " + iBudget + " AND GLID = " + iAcct + " AND BranchID = " + iBranch));
            // The amounts add up as 100 + 250.50 = 350.5; the other eleven rows contribute
            // nothing.
            Assert.Equal(350.5m, Convert.ToDecimal(Connection.GetSingleDBValue("SELECT SUM(Amount) FROM GLBudgetDetails WHERE BudgetID = " + iBudget)));

            // Editing one row of the line shows and saves all 13 periods of its year.
            int iRow = Connection.GetSingleDBValueInt("SELECT BudgetDetailID FROM GLBudgetDetails WHERE BudgetID = " + iBudget + " AND Period = 202512");
            frmDetail = (DGFormEntity)FormManager.GetForm(100011);
            WhenShown("frmGLBudgetDetailEdit", () => frmDetail.Edit(null, iRow), f =>
            {
                Assert.Equal("R" + sKey, Find<TextBox>(f, "txtAccount").Text);
                Assert.Equal("100.00", Find<TextBox>(f, "txtPeriod01").Text);
                Find<TextBox>(f, "txtPeriod13").Text = "9.5";
                Click(f, "cmdOK");
            });
            // Editing this one row reloads the whole year (period 01 shows 100.00), and adding 9.5
            // brings the total to 350.5 + 9.5 = 360.
            Assert.Equal(360m, Convert.ToDecimal(Connection.GetSingleDBValue("SELECT SUM(Amount) FROM GLBudgetDetails WHERE BudgetID = " + iBudget)));

            // Setup (a command of the budget list): 2026 from 2025 with revenue up 10%; the details list follows.
            frmBudget = (DGFormEntity)FormManager.GetForm(100010);
            // The inner WhenShown fills the setup form. The outer one waits for the details list
            // that opens after the setup form and closes it, so the outer call can return.
            WhenShown("frmListModalEz", () => WhenShown("frmGLBudgetSetup", () => frmBudget.OtherCommand(null, "BudgetSetup", iBudget), f =>
            {
                Find<DG.Controls.DGCalc>(f, "calcFiscalYearBase").NumericValue = 2025;
                Find<DG.Controls.DGCalc>(f, "calcFiscalYearCreate").NumericValue = 2026;
                // A revenue factor of 0.1 raises each revenue amount by 10%.
                Find<DG.Controls.DGCalc>(f, "calcRevenue").NumericValue = 0.1;
                Click(f, "cmdOK");
            }), f => f.BeginInvoke((Action)f.Close));
            // Period 01 of 2025 held 100, so its 2026 row holds 100 × 1.1 = 110.
            Assert.Equal(110m, Convert.ToDecimal(Connection.GetSingleDBValue("SELECT Amount FROM GLBudgetDetails WHERE BudgetID = " + iBudget + " AND Period = 202601")));
            // FLOOR(Period / 100) extracts the year, and all 13 periods of 2026 must exist.
            Assert.Equal(13, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBudgetDetails WHERE BudgetID = " + iBudget + " AND FLOOR(Period / 100) = 2026"));

            // Deleting the budget takes its details along.
            frmBudget = (DGFormEntity)FormManager.GetForm(100010);
            bool bDeleted = false;
            // The first form to appear is the delete confirmation. Its Yes button is pressed
            // through a posted click, after which Delete returns true.
            WhenShown("MessageBoxForm", () => bDeleted = frmBudget.Delete(null, iBudget), f => { var b = f.Controls.OfType<Button>().First(x => x.Text.Contains("Yes")); f.BeginInvoke((Action)(() => b.PerformClick())); });
            Assert.True(bDeleted);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBudgetDetails WHERE BudgetID = " + iBudget));
        }

        [Fact]
        public void The_budget_list_shows_its_definitions_title()
        {
            // MainForm's "GLBudgets" opens the list this way; no text in the resources holds its title.
            string sTitle = null;
            var frmList = new frmListModalEz();
            // Init is given the list definition "GL_BUDGETS", and the form's caption after showing
            // is taken as its title.
            WhenShown("frmListModalEz", () => { frmList.Init(null, "GL_BUDGETS", ""); frmList.ShowDialog(); }, f => { sTitle = f.Text; f.BeginInvoke((Action)f.Close); });
            Assert.Equal("G/L Budgets", sTitle);
        }

        [Fact]
        public void ShDialogs_passes_the_interface_mode_to_the_accessory_transfer_form()
        {
            // The list dialog asks for its form with the list's interface object mode.
            using (var frm = FormManager.GetForm(100018, 2))
                Assert.Equal(2, ((IFormEx)frm).Ex.InterfaceObjectMode);
        }

        [Fact]
        public void A_budget_number_in_use_is_refused_and_nothing_is_saved()
        {
            string sKey = Key();
            // Random.Next(99999) yields 0 to 99998, so this ID lies from 900000 to 999998.
            Connection.Execute("INSERT INTO GLBudgets (BudgetID, BudgetNumber, BudgetName, Active) VALUES (" + (900000 + new Random().Next(99999)) + ", '" + sKey + "', 'First', 1)");
            int nMessages = Messages.Count;
            var frmBudget = (DGFormEntity)FormManager.GetForm(100010);
            WhenShown("frmGLBudgetEdit", () => frmBudget.Add(null, false), f =>
            {
                Find<TextBox>(f, "txtBudget").Text = sKey;
                Find<TextBox>(f, "txtDescription").Text = "Second";
                Click(f, "cmdOK");
            });
            // Exactly one message box appears, the refusal, and it closes the form as Cancel
            // would.
            Assert.Equal(nMessages + 1, Messages.Count);
            // Only the first budget with this number exists, so the refused one was not saved.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBudgets WHERE BudgetNumber = '" + sKey + "'"));
        }

        [Fact]
        public void A_detail_line_with_no_branch_loads_by_its_ID_with_its_amount()
        {
            string sKey = Key();
            int iAcct = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('A" + sKey + "')");
            // BudgetID 1 and no BranchID are given; the row has period 03 of 2024.
            int iDetail = Seed("INSERT INTO GLBudgetDetails (BudgetID, Period, GLID, Amount) VALUES (1, 202403, " + iAcct + ", 75)");
            var lst = CoGLBudgetDetail.LoadDetails(iDetail);
            Assert.Equal(13, lst.Count);
            // The 13 entries are ordered by period, so index 2 is period 03, the stored row.
            Assert.Equal(iDetail, lst[2].BudgetDetailID);
            Assert.Equal(75m, (decimal)lst[2].Amount);
        }

        [Fact]
        public void A_user_without_delete_rights_cannot_delete_a_budget_or_its_detail_line()
        {
            string sKey = Key();
            int iBudget = 900000 + new Random().Next(99999);
            Connection.Execute("INSERT INTO GLBudgets (BudgetID, BudgetNumber, BudgetName, Active) VALUES (" + iBudget + ", '" + sKey + "', 'Kept', 1)");
            int iAcct = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('A" + sKey + "')");
            int iDetail = Seed("INSERT INTO GLBudgetDetails (BudgetID, Period, GLID, Amount) VALUES (" + iBudget + ", 202403, " + iAcct + ", 75)");
            // The grant drops to 7 after the rows are in place, so only the deletes meet it.
            Grant("tester", "GLBudgets", 7);
            Assert.Throws<DG.Exceptions.InformationalException>(() => new CoGLBudgetDetail().Delete(iDetail));
            Assert.Throws<DG.Exceptions.InformationalException>(() => new CoGLBudget().Delete(iBudget));
            // Both deletes threw before removing anything; both rows are still there.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBudgetDetails WHERE BudgetDetailID = " + iDetail));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM GLBudgets WHERE BudgetID = " + iBudget));
        }

        [Fact]
        public void A_detail_line_of_an_unknown_account_is_refused_and_a_known_one_gets_all_13_periods()
        {
            string sKey = Key();
            Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('A" + sKey + "')");
            Seed("INSERT INTO GLBranches (BranchNumber) VALUES ('B" + sKey + "')");
            // An account number that does not exist throws instead of returning an empty line.
            Assert.Throws<DG.Exceptions.InformationalException>(() => CoGLBudgetDetail.LoadDetails(1, "X" + sKey, "", "B" + sKey, "2024", 0));
            var lst = CoGLBudgetDetail.LoadDetails(1, "A" + sKey, "", "B" + sKey, "2024", 0);
            // A known account with year 2024 gives periods 202401 to 202413.
            Assert.Equal(Enumerable.Range(1, 13).Select(i => 202400 + i), lst.Select(d => d.Period));
            // No row is stored yet, so every entry has an ID of IDNull.
            Assert.All(lst, d => Assert.Equal(DG.DB.Utils.Basic.IDNull, d.BudgetDetailID));
        }
    }
}
