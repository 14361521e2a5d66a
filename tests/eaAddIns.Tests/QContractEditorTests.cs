using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI;
using eaAddIns;
using Xunit;

namespace eaAddIns.Tests
{
    /// <summary>
    /// The quoted-contract editor (P08 screens): form 100001 opened on a contract as the list opens it, its
    /// equipment editor (100004), and the bulk import of quoted contracts from tab-delimited text files.
    /// Past the lease: the database and the environment are opened directly.
    /// </summary>
    public class QContractEditorTests : IDisposable
    {
        /// <summary>The errors the screens report (ErrMod) while a test runs; a test expects none.</summary>
        readonly System.Collections.Generic.List<string> _lstErrors = new System.Collections.Generic.List<string>();

        void OnError(DG.Utils.ErrMod.DGErrorEventArgs e) { _lstErrors.Add(e.Message + " " + e.Exception); }

        /// <summary>Closes the message boxes the screens put up, keeping their text as errors.</summary>
        readonly Timer _tmrMessages = new Timer { Interval = 200 };

        void OnMessageTick(object sender, EventArgs e)
        {
            foreach (Form frm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
            {
                _lstErrors.Add(frm.GetType().Name + ": " + frm.Text + " " + string.Join(" | ", frm.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Where(fi => fi.FieldType == typeof(string)).Select(fi => (string)fi.GetValue(frm))));
                frm.Close();
            }
        }

        public void Dispose()
        {
            _tmrMessages.Stop();
            _tmrMessages.Dispose();
            DG.Utils.ErrMod.Error -= OnError;
            DG.Utils.Net.DGClient.Instance.KillConnectionInstance(9997);
        }

        public QContractEditorTests()
        {
            DG.Utils.ErrMod.Error += OnError;
            _tmrMessages.Tick += OnMessageTick;
            _tmrMessages.Start();
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
            // The editor's list commands ask the application server for a sub-feature; this server does not
            // answer, so they are refused (the licence check stays in force).
            DG.Utils.Net.DGClient.Instance.CreateConnectionInstance(9997, "test", "127.0.0.1", 1, "127.0.0.1", "tester", "EATest");
            foreach (string sObject in new[] { "SCQContracts", "SCQContractStatuses", "SCContracts" })
            {
                Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT '" + sObject + "' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
                Connection.Execute("DELETE FROM CoUserPermissions WHERE UserID = 'tester' AND SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
                Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT 'tester', SecuredObjectID, 15 FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "'");
            }
            DG.DB.Utils.Core.Cache.Clear();
        }

        /// <summary>Runs show(); once a form of the named class is up, runs act on it, then closes it if still open.</summary>
        static void WhenShown(string sForm, Action show, Action<Form> act)
        {
            Exception err = null;
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var frm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == sForm);
                if (frm == null) return;
                t.Stop();
                try { act(frm); } catch (Exception ex) { err = ex; }
                if (!frm.IsDisposed && frm.Visible) frm.Close();
            };
            t.Start();
            try { show(); } finally { t.Stop(); t.Dispose(); }
            if (err != null) throw new Exception("In " + sForm + ": " + err.Message, err);
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }
        static C Find<C>(Form frm, string sName) where C : Control { return (C)frm.Controls.Find(sName, true).First(); }
        static int Seed(string sSQL) { Connection.Execute(sSQL); return Connection.GetSingleDBValueInt("SELECT LAST_INSERT_ID()"); }
        static string Key() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>A customer and a draft quoted contract of it, saved through CoSCQContract.</summary>
        static int NewContract(string sKey, out int iCustomer)
        {
            iCustomer = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Active) VALUES ('C" + sKey + "', 'Customer " + sKey + "', 1)");
            var oQContract = new CoSCQContract();
            oQContract.CustomerID = iCustomer;
            oQContract.ContractNumber = "Q" + sKey;
            oQContract.Description = "Quote " + sKey;
            oQContract.StartDate = new DateTime(2026, 1, 1);
            oQContract.QContractStatusID = 1;
            return oQContract.Save();
        }

        static DGFormEntity Editor() { return (DGFormEntity)FormManager.GetForm(100001); }

        [Fact]
        public void The_editor_opens_a_contract_and_OK_saves_the_edits()
        {
            string sKey = Key();
            int iCustomer;
            int iQContract = NewContract(sKey, out iCustomer);

            bool bSaved = false;
            WhenShown("frmSCQContractEdit", () => bSaved = Editor().Edit(null, iQContract), f =>
            {
                Assert.Equal("Q" + sKey, Find<TextBox>(f, "txtContractMajor").Text);
                Assert.Equal("Quote " + sKey, Find<TextBox>(f, "txtDescription").Text);
                Assert.Equal(iCustomer, Find<DG.Controls.DGLookup>(f, "lkupCustomer").ID);
                Find<TextBox>(f, "txtDescription").Text = "Edited " + sKey;
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.True(bSaved);
            Assert.Equal("Edited " + sKey, Connection.GetSingleDBValueString("SELECT Description FROM SCQContracts WHERE QContractID = " + iQContract));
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
                Find<ComboBox>(f, "cboBaseRatePeriodType").SelectedIndex = 1;
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.Equal("PO" + sKey, Connection.GetSingleDBValueString("SELECT PONumber FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal("Every month " + sKey, Connection.GetSingleDBValueString("SELECT Remarks FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal("Imported " + sKey, Connection.GetSingleDBValueString("SELECT Notes FROM SCQContracts WHERE QContractID = " + iQContract));
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT Bill FROM SCQContracts WHERE QContractID = " + iQContract));
            int iDays = (int)DG.EA.BL.CoSCContract.enumBaseRatePeriodType.Days;
            Assert.Equal(iDays, Connection.GetSingleDBValueInt("SELECT BaseRatePeriodType FROM SCQContracts WHERE QContractID = " + iQContract));

            // Opened again, the period type shows as stored and OK keeps it (it used to come back as the other entry).
            WhenShown("frmSCQContractEdit", () => Editor().Edit(null, iQContract), f =>
            {
                Assert.Equal(1, Find<ComboBox>(f, "cboBaseRatePeriodType").SelectedIndex);
                Find<Button>(f, "cmdOK").PerformClick();
            });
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
                Find<DG.Controls.DGTabControl>(f, "tabMain").SelectedIndex = 1;
                WhenShown("frmSCQContractDetailEdit", () => Find<Button>(f, "cmdEquipmentAdd").PerformClick(), d =>
                {
                    // The line's branch and division (the contract's) get a balance sheet group, which a company
                    // with several groups asks for.
                    int iBranch = Find<DG.Controls.DGLookup>(d, "lkupBranch").ID, iDivision = Find<DG.Controls.DGLookup>(d, "lkupDivision").ID;
                    if (iBranch > 0 && iDivision > 0)
                        Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) SELECT MIN(BalanceSheetGroupID), " + iBranch + ", " + iDivision +
                            " FROM GLBalanceSheetGroups HAVING COUNT(*) > 0 AND NOT EXISTS (SELECT 1 FROM GLBalanceSheetGroupDetails WHERE BranchID = " + iBranch + " AND DivisionID = " + iDivision + ")");
                    Find<CheckBox>(d, "chkCreateOnSave").Checked = false;
                    Find<TextBox>(d, "txtSerialNumber").Text = "SN" + sKey;
                    Find<TextBox>(d, "txtRemarks").Text = "Lobby " + sKey;
                    Find<Button>(d, "cmdOK").PerformClick();
                });
                Assert.Empty(_lstErrors);
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractDetails WHERE QContractID = " + iQContract + " AND SerialNumber = 'SN" + sKey + "'"));
        }
    }
}
