using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using DG.EA.UI;
using DG.Utils.UI;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// Accessory transfer (MainForm "AccessoryTransfer" is behind the licence check, which refuses here): the warehouse
    /// list's form 100018 runs CreateList, the accessory list it opens runs Transfer (form 100019) from its toolbar.
    /// </summary>
    public class AccessoryTransferTests
    {
        public AccessoryTransferTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            FormManager.AddAlternateFormFactory((IFormFactory)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.ShDialogs"), true));
        }

        static readonly List<string> Messages = new List<string>();

        /// <summary>Runs show(); each form that comes up is given to the first step not yet used whose test it passes.</summary>
        static void Steps(Action show, params KeyValuePair<Func<Form, bool>, Action<Form>>[] steps)
        {
            var used = new HashSet<int>();
            var seen = new HashSet<Form>();
            Exception err = null;
            DateTime dtGiveUp = DateTime.Now.AddMinutes(1);
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // After an error (or a minute without the job ending) the open forms are closed, so the job ends instead of waiting.
                if (err == null && DateTime.Now > dtGiveUp) err = new TimeoutException("The job did not end.");
                if (err != null) { foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToList()) f.Close(); return; }
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible && !seen.Contains(x)).ToList())
                    for (int i = 0; i < steps.Length; i++)
                        if (!used.Contains(i) && steps[i].Key(f))
                        {
                            used.Add(i); seen.Add(f);
                            try { steps[i].Value(f); } catch (Exception ex) { err = err ?? ex; f.Close(); }
                            break;
                        }
            };
            DG.Utils.ErrMod.DGErrorEventHandler onError = a => err = err ?? a.Exception ?? new Exception(a.Message);
            DG.Utils.ErrMod.Error += onError;
            t.Start();
            try { show(); } finally { t.Stop(); t.Dispose(); DG.Utils.ErrMod.Error -= onError; }
            if (err != null) throw new Exception("In the form: " + err.Message, err);
        }

        static KeyValuePair<Func<Form, bool>, Action<Form>> Step(string sForm, Action<Form> act)
        {
            return new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == sForm, act);
        }

        static string BoxText(Form box)
        {
            return box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box) as string;
        }

        /// <summary>A warehouse with an available bin and an assembled bin, its branch in a balance sheet group of the main division.</summary>
        static void SeedWarehouse(string sKey, out int iWh, out int iAvail, out int iAssembled, out int iBranch)
        {
            iBranch = Seed("INSERT INTO GLBranches (BranchNumber) VALUES ('B" + sKey + "')");
            iWh = Seed("INSERT INTO ICWarehouses (Warehouse, Description, Active, WarehouseTypeID, BranchID) VALUES ('W" + sKey + "', 'Stock', 1, 1, " + iBranch + ")");
            iAvail = Seed("INSERT INTO ICBins (WarehouseID, Bin, StockTypeID) VALUES (" + iWh + ", 'AV" + sKey + "', 1)");
            iAssembled = Seed("INSERT INTO ICBins (WarehouseID, Bin, StockTypeID) VALUES (" + iWh + ", 'AS" + sKey + "', 2)");
            Connection.Execute("INSERT INTO GLDivisions (MainDivision) SELECT 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM GLDivisions WHERE MainDivision = 1)");
            int iDivision = Connection.GetSingleDBValueInt("SELECT MIN(DivisionID) FROM GLDivisions WHERE MainDivision = 1");
            int iGroup = Seed("INSERT INTO GLBalanceSheetGroups (BalanceSheetGroup) VALUES ('G" + sKey + "')");
            Connection.Execute("INSERT INTO GLBalanceSheetGroupDetails (BalanceSheetGroupID, BranchID, DivisionID) VALUES (" + iGroup + ", " + iBranch + ", " + iDivision + ")");
        }

        /// <summary>An accessory of the host: its item, and qty of it in the bin (a serialized one's unit there too).</summary>
        static int SeedAccessory(int iHost, int iWh, int iBin, string sSerial, decimal dBinQty, int iGLID)
        {
            int iItem = Seed("INSERT INTO ICItems (Item, Serialized, InventoryGLID) VALUES ('A" + Key() + "', " + (sSerial == "" ? 0 : 1) + ", " + iGLID + ")");
            Seed("INSERT INTO SCEquipments (EquipmentNumber, ItemID, SerialNumber, ParentEquipmentID, Active) VALUES ('AE', " + iItem + ", '" + sSerial + "', " + iHost + ", 1)");
            if (sSerial != "")
                Seed("INSERT INTO ICSerialNumbers (SerialNumber, ItemID, WarehouseID, BinID) VALUES ('" + sSerial + "', " + iItem + ", " + iWh + ", " + iBin + ")");
            Connection.Execute("INSERT INTO ICItemBins (ItemID, WarehouseID, BinID, QtyOnHand) VALUES (" + iItem + ", " + iWh + ", " + iBin + ", " + dBinQty + ")");
            Connection.Execute("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, QtyOnHand) VALUES (" + iItem + ", " + iWh + ", " + dBinQty + ")");
            return iItem;
        }

        /// <summary>A click on a list's toolbar button (Mono's PerformClick does not reach the tool strip's ItemClicked).</summary>
        static void ClickToolbar(Form f, string sKey)
        {
            var tb = Find<ToolStrip>(f, "tbEditControls");
            var onClicked = typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            f.BeginInvoke((Action)(() => onClicked.Invoke(tb, new object[] { new ToolStripItemClickedEventArgs(tb.Items[sKey]) })));
        }

        /// <summary>The job as MainForm "AccessoryTransfer" opens it: the warehouse list (narrowed to the warehouse) runs
        /// Create List (confirmed), the accessory list it opens gets every row checked and runs Transfer
        /// with the description; the summary message is kept.</summary>
        static void RunJob(int iWh, string sDescription)
        {
            var lstWarehouses = new frmListModalEz();
            lstWarehouses.RefreshListOnLoad = true;
            lstWarehouses.ShowExtendedFormCaps = true;
            lstWarehouses.Init(null, "IC_WAREHOUSES_ACCTRAN", "", "w.WarehouseID = " + iWh);
            Form frmList = null;
            Steps(() => lstWarehouses.ShowDialog(),
                new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f == lstWarehouses, f => ClickToolbar(f, "CreateList")),
                Step("MessageBoxForm", box => { var b = box.Controls.OfType<Button>().First(x => x.Text.Contains("Yes")); box.BeginInvoke((Action)(() => b.PerformClick())); }),
                new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is frmListModalEz && f != lstWarehouses, f =>
                {
                    frmList = f;
                    // A click on the check box of every row of the list.
                    f.Refresh();
                    DG.Controls.CustomLists.DBCustomVList lst = ((frmListModalEz)f).EntityList;
                    var onMouseDown = typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    for (int y = 0; y < lst.Height; y++)
                    {
                        DG.Controls.CustomLists.ListRow oRow = lst.GetRowAt(y);
                        if (oRow != null && !oRow.Checked)
                            onMouseDown.Invoke(lst, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 3, y, 0) });
                    }
                    Assert.Equal(Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICAccessoryTransfer"), lst.CheckedRows.Count);
                    ClickToolbar(f, "Transfer");
                }),
                Step("frmTransferAccessories", f =>
                {
                    Find<TextBox>(f, "txtDescription").Text = sDescription;
                    Find<DateTimePicker>(f, "dtpTransDate").Value = new DateTime(2026, 3, 15);
                    GLBudgetTests.Click(f, "cmdOK");
                }),
                Step("MessageBoxForm", box =>
                {
                    Messages.Add(BoxText(box));
                    box.Close();
                    // The lists are closed once the command has returned (the list refreshes itself first).
                    var tClose = new Timer { Interval = 500 };
                    tClose.Tick += (s, e) => { tClose.Stop(); tClose.Dispose(); frmList.Close(); lstWarehouses.BeginInvoke((Action)lstWarehouses.Close); };
                    tClose.Start();
                }));
            FormManager.FormUnload(lstWarehouses);
        }

        [Fact]
        public void The_accessories_of_each_host_go_into_its_bin_one_transfer_per_host()
        {
            string sKey = Key();
            int iWh, iAvail, iAssembled, iBranch;
            SeedWarehouse(sKey, out iWh, out iAvail, out iAssembled, out iBranch);
            int iInvGL = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('INV" + sKey + "')");
            int iAssetGL = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('FA" + sKey + "')");
            int iAsset = Seed("INSERT INTO GLAssets (Asset, GLAccountID) VALUES ('FA" + sKey + "', " + iAssetGL + ")");
            int iHost1 = Seed("INSERT INTO SCEquipments (EquipmentNumber, SerialNumber, WarehouseID, BinID, Active) VALUES ('EQ1" + sKey + "', 'H1', " + iWh + ", " + iAssembled + ", 1)");
            int iHost2 = Seed("INSERT INTO SCEquipments (EquipmentNumber, SerialNumber, WarehouseID, BinID, AssetID, Active) VALUES ('EQ2" + sKey + "', 'H2', " + iWh + ", " + iAssembled + ", " + iAsset + ", 1)");
            int iFinisher = SeedAccessory(iHost1, iWh, iAvail, "F" + sKey, 1, iInvGL);
            int iTray = SeedAccessory(iHost1, iWh, iAvail, "", 5, iInvGL);
            int iStand = SeedAccessory(iHost2, iWh, iAvail, "S" + sKey, 1, iInvGL);

            RunJob(iWh, "Assembled");

            Assert.Equal(3, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICAccessoryTransfer WHERE HostWarehouseID = " + iWh + " AND Status = 'Transferred' AND DoTransfer = 0"));
            Assert.Equal("Accessory transfers completed: 2 transferred, 0 failed.", Messages.Last());
            // One transfer per host, its description led by the host.
            int iT1 = Connection.GetSingleDBValueInt("SELECT TransferID FROM ICTransfers WHERE Description = 'EQ1" + sKey + ": H1: Assembled'");
            int iT2 = Connection.GetSingleDBValueInt("SELECT TransferID FROM ICTransfers WHERE Description = 'EQ2" + sKey + ": H2: Assembled'");
            Assert.Equal("1|" + iBranch + "|2026-03-15|202603", Connection.GetSingleDBValueString("SELECT CONCAT(TransferTypeID, '|', BranchID, '|', DATE(TransferDate), '|', DatePeriod) FROM ICTransfers WHERE TransferID = " + iT1));
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICTransferDetails WHERE TransferID = " + iT1 + " AND BinID = " + iAssembled + " AND StockTypeID = 2 AND SourceStockTypeID = 1 AND GLID = " + iInvGL));
            // The fixed asset host's transfer carries its asset, on the asset's account.
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT TransferTypeID FROM ICTransfers WHERE TransferID = " + iT2));
            Assert.Equal(iAsset + "|" + iAssetGL, Connection.GetSingleDBValueString("SELECT CONCAT(AssetID, '|', GLID) FROM ICTransferDetails WHERE TransferID = " + iT2));
            // Posted: one of each accessory moved from the available bin to the host's bin; the serial units moved along.
            Assert.Equal(4m, Dec("SELECT QtyOnHand FROM ICItemBins WHERE ItemID = " + iTray + " AND BinID = " + iAvail));
            Assert.Equal(1m, Dec("SELECT QtyOnHand FROM ICItemBins WHERE ItemID = " + iTray + " AND BinID = " + iAssembled));
            Assert.Equal(0m, Dec("SELECT QtyOnHand FROM ICItemBins WHERE ItemID = " + iFinisher + " AND BinID = " + iAvail));
            Assert.Equal(5m, Dec("SELECT QtyOnHand FROM ICItemWarehouses WHERE ItemID = " + iTray + " AND WarehouseID = " + iWh));
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICSerialNumbers WHERE ItemID IN (" + iFinisher + ", " + iStand + ") AND BinID = " + iAssembled));

            // Created again, the list holds only what is not yet with its host: the tray (not serialized, untracked).
            RunJob(iWh, "Again");
            Assert.Equal(iTray.ToString(), Connection.GetSingleDBValueString("SELECT GROUP_CONCAT(AccItemID) FROM ICAccessoryTransfer WHERE HostWarehouseID = " + iWh));
        }

        [Fact]
        public void A_host_whose_accessory_is_not_in_stock_fails_alone_and_nothing_of_its_transfer_stays()
        {
            string sKey = Key();
            int iWh, iAvail, iAssembled, iBranch;
            SeedWarehouse(sKey, out iWh, out iAvail, out iAssembled, out iBranch);
            int iGood = Seed("INSERT INTO SCEquipments (EquipmentNumber, SerialNumber, WarehouseID, BinID, Active) VALUES ('OK" + sKey + "', 'H1', " + iWh + ", " + iAssembled + ", 1)");
            int iBad = Seed("INSERT INTO SCEquipments (EquipmentNumber, SerialNumber, WarehouseID, BinID, Active) VALUES ('NO" + sKey + "', 'H2', " + iWh + ", " + iAssembled + ", 1)");
            SeedAccessory(iGood, iWh, iAvail, "G" + sKey, 1, 0);
            // The bad host has two accessories: one in stock, one whose unit is listed in the bin but the bin's count is 0.
            int iInStock = SeedAccessory(iBad, iWh, iAvail, "I" + sKey, 1, 0);
            SeedAccessory(iBad, iWh, iAvail, "Z" + sKey, 0, 0);

            RunJob(iWh, "Try");

            Assert.Equal("Accessory transfers completed: 1 transferred, 1 failed.", Messages.Last());
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICTransfers WHERE Description LIKE 'OK" + sKey + "%'"));
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICTransfers WHERE Description LIKE 'NO" + sKey + "%'"));
            // Both rows of the failed host carry the reason and stay marked; its accessory in stock did not move.
            Assert.Equal(2, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM ICAccessoryTransfer WHERE HostEquipmentID = " + iBad + " AND DoTransfer = 1 AND Status LIKE 'Transfer failed: Bin AV" + sKey + " holds 0%'"));
            Assert.Equal(1m, Dec("SELECT QtyOnHand FROM ICItemBins WHERE ItemID = " + iInStock + " AND BinID = " + iAvail));
            Assert.Equal(iAvail, Connection.GetSingleDBValueInt("SELECT BinID FROM ICSerialNumbers WHERE ItemID = " + iInStock));
            Assert.Equal("Transferred", Connection.GetSingleDBValueString("SELECT Status FROM ICAccessoryTransfer WHERE HostEquipmentID = " + iGood));
        }
    }
}
