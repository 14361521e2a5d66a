/*
 * Exercises the quoted-contract status list and the DQM master models through the add-in's screens
 * and business objects, then checks the database. The constructor builds shared state for every
 * test: it opens the company database as "tester", registers the add-in's dialog factory, creates
 * a client connection and gives tester rights 15 on both secured objects. UI tests go through
 * WhenShown, which polls for a form while a blocking show call runs and answers it from a timer
 * tick. The rights tests lower tester's rights, clear the cache and expect an
 * InformationalException with nothing written.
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
    /// Quoted contracts: the status list of MainForm "SCQContractStatuses" with its form 100007, and the DQM
    /// master models of form 100009. Past the lease: the database and the environment are opened directly.
    /// </summary>
    public class QContractTests
    {
        public QContractTests()
        {
            // MainForm scans the folder of the entry program, which AddInTests sets up under the test runner.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // ShDialogs is created through Activator with nonPublic set to true, so a non-public
            // constructor is accepted; it is registered before any FormManager.GetForm call below.
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
            // The quoted-contract list asks the application server for sub-feature 515 (bulk commands); the
            // add-in's connection points at a server that does not answer, so the sub-feature is refused.
            DG.Utils.Net.DGClient.Instance.CreateConnectionInstance(9998, "test", "127.0.0.1", 1, "127.0.0.1", "tester", "EATest");
            // For each object, the insert runs only when the object is missing, and the delete
            // then the insert leave exactly one permission row with rights 15, however often the
            // tests are run.
            foreach (string sObject in new[] { "SCQContractStatuses", "SADeviceItems" })
            {
                Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) SELECT '" + sObject + "' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
                Connection.Execute("DELETE FROM CoUserPermissions WHERE UserID = 'tester' AND SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
                Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT 'tester', SecuredObjectID, 15 FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "'");
            }
            // Drops cached data so the permission rows just written are the ones read.
            DG.DB.Utils.Core.Cache.Clear();
        }

        /// <summary>Runs show(); once a form of the named class is up, runs act on it, then closes it.</summary>
        static void WhenShown(string sForm, Action show, Action<Form> act)
        {
            // The tick handler runs inside the message loop of show(), so an exception there is
            // kept here and rethrown once show() returns.
            Exception err = null;
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                var frm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == sForm);
                if (frm == null) return;
                // Stopping first lets act run once, even when act opens dialogs of its own or
                // leaves the form open.
                t.Stop();
                try { act(frm); } catch (Exception ex) { err = ex; }
                // cmdOK or a Yes button may already have closed the form; only a form still
                // showing is closed here, which lets show() return.
                if (!frm.IsDisposed && frm.Visible) frm.Close();
            };
            t.Start();
            try { show(); } finally { t.Stop(); t.Dispose(); }
            if (err != null) throw new Exception("In the form: " + err.Message, err);
        }

        [Fact]
        public void A_status_is_listed_added_edited_and_deleted()
        {
            string sKey = Key();
            int iRows = 0;
            // The list's VirtualListSize is its row count, compared next with a count over the
            // whole table.
            WhenShown("frmListModalEz", () => new MainForm().ShowScreen("SCQContractStatuses", 0, 0, 0, ""), f => iRows = ((frmListModalEz)f).EntityList.VirtualListSize);
            Assert.Equal(Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractStatuses"), iRows);

            var frm = (DGFormEntity)FormManager.GetForm(100007);
            int iID = 0;
            // Add blocks until the edit dialog closes and returns the new status ID, which the
            // later steps use.
            WhenShown("frmSCQContractStatusEdit", () => iID = frm.Add(null, false), f =>
            {
                Find<TextBox>(f, "txtStatus").Text = "S" + sKey;
                Find<TextBox>(f, "txtDescription").Text = "Waiting " + sKey;
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.Equal("Waiting " + sKey, Connection.GetSingleDBValueString("SELECT Description FROM SCQContractStatuses WHERE QContractStatus = 'S" + sKey + "' AND QContractStatusID = " + iID));

            // Each step fetches form 100007 again before calling Edit or Delete on it.
            frm = (DGFormEntity)FormManager.GetForm(100007);
            WhenShown("frmSCQContractStatusEdit", () => frm.Edit(null, iID), f =>
            {
                Assert.Equal("S" + sKey, Find<TextBox>(f, "txtStatus").Text);
                Find<CheckBox>(f, "chkActive").Checked = false;
                Find<Button>(f, "cmdOK").PerformClick();
            });
            // With Active unchecked, the row is kept but no longer active: the two counts are 0
            // and 1.
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractStatuses WHERE Active = 1 AND QContractStatusID = " + iID));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractStatuses WHERE QContractStatusID = " + iID));

            frm = (DGFormEntity)FormManager.GetForm(100007);
            // Delete asks for confirmation in a MessageBoxForm; its Yes button is clicked, and the
            // row must then be gone.
            WhenShown("MessageBoxForm", () => frm.Delete(null, iID), f => f.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick());
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractStatuses WHERE QContractStatusID = " + iID));
        }

        [Fact]
        public void The_quoted_contract_list_shows_the_drafts()
        {
            string sKey = Key();
            // The seeded quote makes the list non-empty, which the final assert relies on along
            // with a positive new ID.
            int iQContract = Seed("INSERT INTO SCQContracts (ContractNumber, Description, QContractStatusID) VALUES ('Q" + sKey + "', 'Quote " + sKey + "', 1)");
            int iRows = 0;
            WhenShown("frmListModalEz", () => new MainForm().ShowScreen("SCQContracts", 0, 0, 0, ""), f => iRows = ((frmListModalEz)f).EntityList.VirtualListSize);
            Assert.Equal(Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContracts"), iRows);
            Assert.True(iRows > 0 && iQContract > 0);
        }

        [Fact]
        public void A_status_is_not_saved_without_create_rights()
        {
            // Rights drop from 15 to 5 on the status list; the cache is cleared so Save reads the
            // new value.
            Connection.Execute("UPDATE CoUserPermissions SET Rights = 5 WHERE UserID = 'tester' AND SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = 'SCQContractStatuses')");
            DG.DB.Utils.Core.Cache.Clear();
            string sKey = Key();
            var oStatus = new CoSCQContractStatus { QContractStatus = "N" + sKey };
            Assert.Throws<DG.Exceptions.InformationalException>(() => oStatus.Save());
            // The failed Save leaves the ID at 0 and no row with the status.
            Assert.Equal(0, oStatus.QContractStatusID);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SCQContractStatuses WHERE QContractStatus = 'N" + sKey + "'"));
        }

        [Fact]
        public void A_DQM_master_model_gets_its_linked_item()
        {
            string sKey = Key();
            int iItem = Seed("INSERT INTO ICItems (Item, Description, Active) VALUES ('I" + sKey + "', 'Copier " + sKey + "', 1)");
            int iModel = Seed("INSERT INTO SADeviceItems (Model, Make) VALUES ('M" + sKey + "', 'Acme')");

            var frm = (DGFormEntity)FormManager.GetForm(100009);
            WhenShown("frmSADeviceItemEdit", () => frm.Edit(null, iModel), f =>
            {
                Assert.Equal("M" + sKey, Find<TextBox>(f, "txtDeviceItem").Text);
                // Make cannot be edited on this form; the later check shows it keeps "Acme" after
                // saving.
                Assert.False(Find<TextBox>(f, "txtMake").Enabled);
                // Sets the linked item through the lookup as a pick would, so cmdOK saves ItemID.
                Find<DG.Controls.DGLookup>(f, "lkupItem").SetIDFireLookupID(iItem);
                Find<Button>(f, "cmdOK").PerformClick();
            });
            Assert.Equal(iItem, Connection.GetSingleDBValueInt("SELECT ItemID FROM SADeviceItems WHERE DeviceItemID = " + iModel));
            Assert.Equal("Acme", Connection.GetSingleDBValueString("SELECT Make FROM SADeviceItems WHERE DeviceItemID = " + iModel));
        }

        [Fact]
        public void A_DQM_master_model_saves_its_model_make_and_active_flag_when_added_and_changed()
        {
            string sKey = Key();
            var oModel = new CoSADeviceItem { DeviceItem = "M" + sKey, Make = "Acme", Active = false };
            oModel.Save();
            // Active + 0 turns the flag into a number for CONCAT, giving for example
            // "M12345|Acme|0" after the first save and "M12345|Apex|1" after the second.
            Assert.Equal("M" + sKey + "|Acme|0", Connection.GetSingleDBValueString("SELECT CONCAT(Model, '|', Make, '|', Active + 0) FROM SADeviceItems WHERE DeviceItemID = " + oModel.DeviceItemID));

            oModel.Make = "Apex";
            oModel.Active = true;
            oModel.Save();
            Assert.Equal("M" + sKey + "|Apex|1", Connection.GetSingleDBValueString("SELECT CONCAT(Model, '|', Make, '|', Active + 0) FROM SADeviceItems WHERE DeviceItemID = " + oModel.DeviceItemID));
        }

        [Fact]
        public void A_user_without_delete_rights_cannot_delete_a_DQM_master_model()
        {
            int iModel = Seed("INSERT INTO SADeviceItems (Model, Make) VALUES ('M" + Key() + "', 'Acme')");
            // With rights 7 instead of 15 the Delete throws, and the count of 1 shows the model
            // was kept.
            Grant("tester", "SADeviceItems", 7);
            Assert.Throws<DG.Exceptions.InformationalException>(() => new CoSADeviceItem().Delete(iModel));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM SADeviceItems WHERE DeviceItemID = " + iModel));
        }
    }
}
