/*
 * Tests the vendor connector import screen end to end, against the company database. The static
 * constructor builds a tiny host program so that MainForm can find add-ins, writes a vendor store
 * file and starts a local server on the configured URL. The instance constructor runs before each
 * test and resets the rows of vendor 2701, its PO, its items and the staging tables. A test either
 * stages rows directly or pulls them through the screen, then opens the screen through MainForm.
 * Drive runs the test's steps from a UI timer while the modal form blocks, and the test then
 * checks the database. Parallel runs are off because every test rewrites the same rows and shares
 * the one static server.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DG.DB;
using eaAddIns;
using VendorConnectorImportAddin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VendorConnectorImportAddin.Tests
{
    /// <summary>
    /// The vendor connector import screen (027) as 006's MainForm finds and opens it, behind the lease (the company
    /// database is opened directly). Vendor ACME (company vendor ACME27 on 023's module) sells items AC-100 and AC-200
    /// ordered on PO-2701; the VendorConnector stand-in (stubs/VendorConnectorService) has one receipt and one invoice.
    /// </summary>
    public class VendorConnectorImportTests
    {
        /// <summary>
        /// The test output folder; the host program is written here, so the add-in scan looks
        /// beside the tests.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Not used as it stands: the constructor passes it through UnMangle and uses the result as
        /// the key that SimpleCrypt encrypts the SQL password with.
        /// </summary>
        const string KEY = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";
        /// <summary>
        /// Read from App.config; the full URL goes into vendorexport.configuration for the import
        /// module, and only its authority part decides where the server listens.
        /// </summary>
        static readonly string VcUrl = ConfigurationManager.AppSettings["VendorConnectorUrl"];
        /// <summary>
        /// One server for all tests, set up once per domain and disposed when the domain unloads.
        /// </summary>
        static readonly VendorConnectorService.VendorConnectorServer Server;

        static VendorConnectorImportTests()
        {
            // MainForm scans for *Addin.dll beside the entry program; under the test runner a small one is made and run.
            var cp = new Microsoft.CSharp.CSharpCodeProvider();
            var host = new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(Bin, "VCImportTestHost.exe") };
            // A compile error fails the type initializer, and with it every test in the class.
            Assert.False(cp.CompileAssemblyFromSource(host, "class H { static void Main() { } }").Errors.HasErrors);
            // Running Main makes the host the domain's entry assembly, so the add-in scan starts
            // from Bin.
            AppDomain.CurrentDomain.ExecuteAssembly(host.OutputAssembly);

            // A fresh name per run, so store files of separate runs never share a path.
            string sStore = Path.Combine(Path.GetTempPath(), "vc27_" + Guid.NewGuid().ToString("N") + ".xml");
            new XElement("VendorConnector",
                new XElement("Dealer", new XAttribute("AuthToken", "DEALER-27"), new XAttribute("PassKey", "KEY-27")),
                new XElement("Vendor", new XAttribute("Name", "ACME"), new XAttribute("Functions", "ShippingReceipt_GetByDate,Invoice_GetByDate")),
                new XElement("Receipt", new XAttribute("Vendor", "ACME"), new XAttribute("Number", "R-2701"), new XAttribute("Date", "2026-04-10T00:00:00"), new XAttribute("PONumber", "PO-2701"),
                    new XElement("Line", new XAttribute("PODetailID", "27011"), new XAttribute("Item", "AC-100"), new XAttribute("Description", "Toner"), new XAttribute("Quantity", "3"))),
                new XElement("Invoice", new XAttribute("Vendor", "ACME"), new XAttribute("Number", "INV-2701"), new XAttribute("Date", "2026-04-12T00:00:00"), new XAttribute("PONumber", "PO-2701"),
                    new XAttribute("Taxes", "ST;9.99"),
                    new XElement("Line", new XAttribute("PODetailID", "27011"), new XAttribute("Item", "AC-100"), new XAttribute("Description", "Toner"), new XAttribute("Quantity", "3"),
                        new XAttribute("Cost", "41.00"), new XAttribute("Freight", "1.50"), new XAttribute("TaxCode", "ST")))
            ).Save(sStore);
            // GetLeftPart(UriPartial.Authority) keeps scheme, host and port only, so the server
            // answers at the root whatever path the configured URL has.
            Server = new VendorConnectorService.VendorConnectorServer(new Uri(VcUrl).GetLeftPart(UriPartial.Authority) + "/", sStore);
            // Cleanup waits for domain unload because the server and the files outlive any single
            // test.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => { Server.Dispose(); File.Delete(sStore); File.Delete(host.OutputAssembly); };
        }

        /// <summary>
        /// xUnit makes a new instance per test, so this reset runs before each one.
        /// </summary>
        public VendorConnectorImportTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            // What the logon leaves in the environment; the add-in hands the import module the password encrypted.
            DG.Environment.Common.AppUserName = "tester";
            DG.Environment.Common.SqlUserName = Connection.DefaultUser;
            // The add-in hands this encrypted value on to the import module, which needs the SQL
            // password to connect.
            DG.Environment.Common.SqlPassword = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(1, Connection.DefaultPassword, DG.Common.Utils.Encryption.Legacy.UnMangle(KEY), true);
            DG.Environment.Common.SqlServerName = Connection.DefaultServer;
            DG.Environment.Common.CompanyDatabase = Connection.DefaultCompanyDatabase;

            // Looks up the export module's ID; it links the vendor and the configuration row
            // below.
            int iModule = Connection.GetSingleDBValueInt("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = 'seller.importexport.ExportMod'");
            // Detaches every other vendor from the module, so vendor 2701 is the only one the
            // screen can work with.
            Exec("UPDATE APVendors SET ExportModuleId = NULL WHERE ExportModuleId = " + iModule);
            Exec("DELETE FROM APVendors WHERE VendorID = 2701");
            Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, ExportModuleId) VALUES (2701, 'ACME27', 'Acme 27', " + iModule + ")");
            // Maps vendor 2701 to seller ID ACME, the name the store and the staged rows use.
            Exec("DELETE FROM vendorexport.mapping_vendorseller WHERE VendorID = 2701 OR SellerId = 'ACME'");
            Exec("INSERT INTO vendorexport.mapping_vendorseller (VendorID, SellerId) VALUES (2701, 'ACME')");
            Exec("DELETE FROM vendorexport.configuration WHERE ExportModuleId = " + iModule);
            // The URL is bound as a parameter; the other values are literals matching the store's
            // dealer.
            var sql = new SQLString("INSERT INTO vendorexport.configuration (ExportModuleId, VendorConnectorUrl, DealerAuthToken, DealerPassKey, DefaultFreightItem, DefaultMiscItem) " +
                "VALUES ([@Module], [@Url], 'DEALER-27', 'KEY-27', 'FREIGHT', 'MISC')");
            sql.addInt("Module", iModule);
            sql.addString("Url", VcUrl);
            Connection.Execute(sql);
            Exec("DELETE FROM ICItems WHERE ItemID IN (2701, 2702)");
            // Company items TONER-27 and PAPER-27; the ICItemVendors rows below map vendor numbers
            // AC-100 and AC-200 to them, and an unmapped number such as ZZ-999 has no item.
            Exec("INSERT INTO ICItems (ItemID, Item) VALUES (2701, 'TONER-27'), (2702, 'PAPER-27')");
            Exec("DELETE FROM ICItemVendors WHERE ItemID IN (2701, 2702)");
            Exec("INSERT INTO ICItemVendors (ItemID, VendorID, VendorItemNumber, MfgNumber) VALUES (2701, 2701, 'AC-100', 'AC-100'), (2702, 2701, 'AC-200', 'AC-200')");
            Exec("DELETE FROM POOrderDetails WHERE POID = 2701");
            Exec("DELETE FROM POOrders WHERE POID = 2701");
            Exec("INSERT INTO POOrders (POID, PONumber, VendorID, POMajor, PORevision) VALUES (2701, 'PO-2701', 2701, 2701, 0)");
            Exec("INSERT INTO POOrderDetails (DetailID, POID, ItemID, Description, Quantity, Price, WarehouseID) VALUES (27011, 2701, 2701, 'Toner', 4, 40, 1), (27012, 2701, 2702, 'Paper', 10, 8, 1)");
            // Every staging table is emptied, not only the ACME rows, so list row counts see just
            // what this test stages.
            foreach (string t in new[] { "StagedShippingReceiptItems", "StagedShippingReceipts", "stagedinvoiceitems", "stagedinvoicetaxdetails", "stagedinvoices" })
                Exec("DELETE FROM vendorexport." + t);
            // Receipts and vouchers of earlier runs are removed, so the quantity and total checks
            // see only this run's.
            Exec("DELETE FROM POReceiptNotes WHERE ReceiptID IN (SELECT ReceiptID FROM POReceiptDetails WHERE POID = 2701)");
            Exec("DELETE FROM POReceiptDetails WHERE POID = 2701");
            Exec("DELETE FROM APVoucherPODetails WHERE VoucherID IN (SELECT VoucherID FROM APVouchers WHERE VendorID = 2701)");
            Exec("DELETE FROM APVouchers WHERE VendorID = 2701");
        }

        static void Exec(string sSQL) { Connection.Execute(sSQL); }
        /// <summary>
        /// Convert.ToInt32 throws if the query returns no row, so a missing result fails the test.
        /// </summary>
        static int Int(string sSQL) { return Convert.ToInt32(Connection.GetSingleDBValue(sSQL)); }

        /// <summary>
        /// aLines alternates item number and quantity: ("AC-100", 3, "AC-200", 10) stages one
        /// receipt with two lines; an odd count throws on the last i + 1. Returns the new receipt's
        /// ID.
        /// </summary>
        static int StageReceipt(string sNumber, params object[] aLines)
        {
            Exec("INSERT INTO vendorexport.StagedShippingReceipts (SellerId, Number, Date, PoNumber) VALUES ('ACME', '" + sNumber + "', '2026-04-10', 'PO-2701')");
            // MAX(Id) is taken as the row just inserted, which holds because tests run one at a
            // time.
            int iID = Int("SELECT MAX(Id) FROM vendorexport.StagedShippingReceipts");
            for (int i = 0; i < aLines.Length; i += 2)
                Exec("INSERT INTO vendorexport.StagedShippingReceiptItems (ShippingReceiptId, ItemNumber, Quantity) VALUES (" + iID + ", '" + aLines[i] + "', " + aLines[i + 1] + ")");
            return iID;
        }

        /// <summary>
        /// Shows a modal form through show(); a timer on the UI thread answers message boxes (counted) and runs the
        /// steps in turn, each until it returns true, for a minute in all at most.
        /// </summary>
        static int Drive(Action show, params Func<bool>[] steps)
        {
            // iBoxes counts message boxes answered; iStep is the index of the next step to run.
            int iBoxes = 0, iStep = 0;
            // A tick that arrives while another is still inside a step returns at once instead of
            // running a step twice.
            bool bBusy = false;
            Exception err = null;
            var sw = System.Diagnostics.Stopwatch.StartNew();
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
            // loop that show() starts.
            var t = new Timer { Interval = 150 };
            t.Tick += (s, e) =>
            {
                if (bBusy) return;
                bBusy = true;
                try
                {
                    // Message boxes are found by type name and handled before any step, so a step
                    // never advances while a box is open.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                    if (box != null)
                    {
                        iBoxes++;
                        Button b = box.Controls.OfType<Button>().FirstOrDefault();
                        // The click is queued rather than made here, so the box closes after the
                        // handler returns; a box without buttons is closed.
                        box.BeginInvoke((Action)(() => { if (b != null) b.PerformClick(); else box.Close(); }));
                    }
                    else if (iStep < steps.Length && steps[iStep]()) iStep++;
                    else if (sw.Elapsed.TotalSeconds > 60)
                    {
                        // A step still waiting after a minute fails the test (below) instead of hanging it.
                        t.Stop();
                        // Newest forms close first, so nested modal loops unwind and show()
                        // returns; the step count check below then fails the test.
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) f.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Kept and rethrown once show() has returned, so the test sees it on its own
                    // thread of control.
                    err = ex;
                    t.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) f.Close();
                }
                finally { bBusy = false; }
            };
            t.Start();
            // show() blocks until its modal form closes; the timer is stopped and disposed even if
            // show() throws.
            try { show(); } finally { t.Stop(); t.Dispose(); }
            if (err != null) throw new Exception("In the form: " + err.Message, err);
            // Each step must have returned true once; a timeout or a step left waiting fails here.
            Assert.Equal(steps.Length, iStep);
            // The pull test expects exactly one box here.
            return iBoxes;
        }

        /// <summary>
        /// Null until the form is shown, which is how steps wait for a form to appear.
        /// </summary>
        static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible); }
        /// <summary>
        /// Searches child controls too; Single throws if the name matches no control or more than
        /// one.
        /// </summary>
        static C Find<C>(Form f, string sName) where C : Control { return (C)f.Controls.Find(sName, true).Single(); }
        static DG.EA.UI.CustomFilteredList List(Form f) { return Find<DG.EA.UI.CustomFilteredList>(f, "lstImport"); }
        /// <summary>
        /// Queued so that a click opening a modal dialog runs after the tick, rather than blocking
        /// the tick handler with bBusy set and stopping the timer from driving the dialog.
        /// </summary>
        static void Later(Form f, Action a) { f.BeginInvoke(a); }
        /// <summary>Clicks a toolbar button as the toolbar reports it (Mono's PerformClick does not raise ItemClicked).</summary>
        static void Button(frmVendorConnectorImportMain f, string sName)
        {
            // OnItemClicked is protected, so it is reached by reflection; Items[sName] looks the
            // button up by item name.
            var onClicked = typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Later(f, () => onClicked.Invoke(f.tbEditControls, new object[] { new ToolStripItemClickedEventArgs(f.tbEditControls.Items[sName]) }));
        }

        /// <summary>
        /// Unchecks receipts before checking invoices, switching the screen's list to staged
        /// invoices.
        /// </summary>
        static void InvoiceMode(frmVendorConnectorImportMain f)
        {
            Find<DG.Controls.DGRadioButton>(f, "optShippingReceipt").Checked = false;
            Find<DG.Controls.DGRadioButton>(f, "optInvoices").Checked = true;
        }

        /// <summary>Opens the screen through MainForm by its add-in name, runs steps on it, then closes it.</summary>
        static int OnScreen(params Func<frmVendorConnectorImportMain, bool>[] steps)
        {
            Form screen = null;
            // Each step first waits for the screen to be visible; a last step closes it and keeps
            // it so it can be disposed afterwards.
            var all = steps.Select(st => (Func<bool>)(() => { var f = Open<frmVendorConnectorImportMain>(); return f != null && st(f); }))
                .Concat(new Func<bool>[] { () => { screen = Open<frmVendorConnectorImportMain>(); if (screen != null) screen.Close(); return true; } }).ToArray();
            // The screen is opened by its add-in name with zero record IDs and an empty string
            // argument.
            using (var main = new MainForm())
                try { return Drive(() => main.ShowScreen("VendorConnectorImport", 0, 0, 0, ""), all); }
                finally { if (screen != null) screen.Dispose(); }
        }

        [Fact]
        public void MainForm_lists_the_import_screen_and_opens_it_on_the_staged_receipts()
        {
            StageReceipt("R-1", "AC-100", 3);
            // Shown through InitAndShow rather than ShowScreen, so the add-in has to be picked
            // from the combo box like a user would.
            var main = new MainForm();
            Form screen = null;
            int iRows = -1;
            Drive(() => main.InitAndShow(true),
                () =>
                {
                    var f = Open<MainForm>();
                    if (f == null) return false;
                    var cbo = Find<ComboBox>(f, "cboAddIn");
                    Assert.Contains("VendorConnectorImport", cbo.Items.Cast<string>());
                    cbo.Text = "VendorConnectorImport";
                    Find<TextBox>(f, "txtRecordID").Text = "0";
                    // Queued because the OK click opens the screen modally.
                    Later(f, () => Find<Button>(f, "cmdOK").PerformClick());
                    return true;
                },
                () =>
                {
                    var f = Open<frmVendorConnectorImportMain>();
                    if (f == null) return false;
                    // One receipt was staged, so one row is expected.
                    iRows = List(f).List.Rows.Count;
                    screen = f;
                    f.Close();
                    return true;
                },
                () => { var f = Open<MainForm>(); if (f != null) f.Close(); return true; });
            // Disposed here, after Drive has returned and the forms are closed.
            screen.Dispose();
            main.Dispose();
            Assert.Equal(1, iRows);
        }

        [Fact]
        public void Pull_receipts_stages_the_vendors_receipts_through_the_import_module()
        {
            bool bPulled = false;
            // The buttons open a parameters dialog; its date range covers the store's receipt
            // date, and the last step waits until the dialog is gone and the pulled receipt is
            // listed.
            int iBoxes = OnScreen(
                f => { Button(f, "PullFromVendorConnector"); return true; },
                f =>
                {
                    var p = Open<frmVendorConnectorShippingReceiptPullParams>();
                    if (p == null) return false;
                    p.dtpFromDate.Value = new DateTime(2026, 4, 1);
                    p.dtpToDate.Value = new DateTime(2026, 4, 30);
                    Later(p, () => p.cmdOK.PerformClick());
                    return true;
                },
                f => { if (Open<frmVendorConnectorShippingReceiptPullParams>() != null) return false; bPulled = List(f).List.Rows.Count == 1; return bPulled; });
            Assert.True(bPulled);
            // The pull reports its result in a single message box.
            Assert.Equal(1, iBoxes);
            // The 3 on the store's receipt line arrives in staging unchanged.
            Assert.Equal(3, Int("SELECT i.Quantity FROM vendorexport.StagedShippingReceipts r INNER JOIN vendorexport.StagedShippingReceiptItems i ON i.ShippingReceiptId = r.Id WHERE r.Number = 'R-2701' AND i.ItemNumber = 'AC-100'"));
        }

        [Fact]
        public void Pull_invoices_stages_the_vendors_invoices_with_their_taxes()
        {
            // Invoice mode is set before the pull, and the same parameters dialog class asks for
            // the dates.
            OnScreen(
                f => { InvoiceMode(f); Button(f, "PullFromVendorConnector"); return true; },
                f =>
                {
                    var p = Open<frmVendorConnectorShippingReceiptPullParams>();
                    if (p == null) return false;
                    p.dtpFromDate.Value = new DateTime(2026, 4, 1);
                    p.dtpToDate.Value = new DateTime(2026, 4, 30);
                    Later(p, () => p.cmdOK.PerformClick());
                    return true;
                },
                f => Open<frmVendorConnectorShippingReceiptPullParams>() == null && List(f).List.Rows.Count == 1);
            Assert.Equal(3, Int("SELECT Quantity FROM vendorexport.stagedinvoiceitems WHERE PoNumber = 'PO-2701' AND ItemNumber = 'AC-100'"));
            // The store's Taxes attribute "ST;9.99" becomes one tax detail row of 9.99 for code
            // ST.
            Assert.Equal(9.99m, Convert.ToDecimal(Connection.GetSingleDBValue("SELECT Amount FROM vendorexport.stagedinvoicetaxdetails WHERE TaxCode = 'ST'")));
        }

        [Fact]
        public void Create_receipts_receives_the_checked_staged_receipts_and_a_bad_one_fails_alone()
        {
            // R-GOOD covers both PO lines; R-BAD's ZZ-999 has no vendor item mapping, so it cannot
            // be received.
            int iGood = StageReceipt("R-GOOD", "AC-100", 3, "AC-200", 10);
            int iBad = StageReceipt("R-BAD", "ZZ-999", 1);
            // Waits for both staged rows, checks all and creates; it is done when only the failed
            // receipt is still listed.
            OnScreen(
                f => { if (List(f).List.Rows.Count < 2) return false; Button(f, "CheckAll"); Button(f, "Create"); return true; },
                f => List(f).List.Rows.Count == 1);

            Assert.Equal(3, Int("SELECT Quantity FROM POReceiptDetails WHERE POID = 2701 AND PODetailID = 27011"));
            Assert.Equal(10, Int("SELECT Quantity FROM POReceiptDetails WHERE POID = 2701 AND PODetailID = 27012"));
            Assert.Equal(3, Int("SELECT QtyReceived FROM POOrderDetails WHERE DetailID = 27011"));
            // 3 + 10 = 13 received on the good receipt; the bad one received nothing.
            Assert.Equal(13, Int("SELECT SUM(QtyReceived) FROM vendorexport.StagedShippingReceiptItems WHERE ShippingReceiptId = " + iGood));
            Assert.Equal(0, Int("SELECT QtyReceived FROM vendorexport.StagedShippingReceiptItems WHERE ShippingReceiptId = " + iBad));
        }

        [Fact]
        public void Create_receipts_adds_to_what_earlier_runs_received_of_a_staged_line()
        {
            int iID = StageReceipt("R-PART", "AC-100", 5);
            // 2 of the 5 count as already received, so only 3 are left to receive.
            Exec("UPDATE vendorexport.StagedShippingReceiptItems SET QtyReceived = 2 WHERE ShippingReceiptId = " + iID);
            OnScreen(
                f => { if (List(f).List.Rows.Count < 1) return false; Button(f, "CheckAll"); Button(f, "Create"); return true; },
                f => List(f).List.Rows.Count == 0);

            // 5 - 2 = 3 is received, and QtyReceived rises to the full 5, so the row leaves the
            // list.
            Assert.Equal(3, Int("SELECT Quantity FROM POReceiptDetails WHERE POID = 2701 AND PODetailID = 27011"));
            Assert.Equal(5, Int("SELECT QtyReceived FROM vendorexport.StagedShippingReceiptItems WHERE ShippingReceiptId = " + iID));
        }

        [Fact]
        public void Create_receipts_receives_two_staged_lines_of_one_item_on_its_PO_line()
        {
            int iID = StageReceipt("R-TWO", "AC-100", 2, "AC-100", 1);
            OnScreen(
                f => { if (List(f).List.Rows.Count < 1) return false; Button(f, "CheckAll"); Button(f, "Create"); return true; },
                f => List(f).List.Rows.Count == 0);

            // 2 + 1 = 3 is received on the one PO line.
            Assert.Equal(3, Int("SELECT Quantity FROM POReceiptDetails WHERE POID = 2701 AND PODetailID = 27011"));
            Assert.Equal(3, Int("SELECT SUM(QtyReceived) FROM vendorexport.StagedShippingReceiptItems WHERE ShippingReceiptId = " + iID));
        }

        /// <summary>
        /// Stages invoice INV-27 of 3 x AC-100 with the vendor's 9.99 of tax ST, received on R27; the vendor has tax code 27
        /// (ST at 8 %). Gives the staged invoice's ID.
        /// </summary>
        static int StageTaxedInvoice()
        {
            // Adds flag ST only if it is absent; MIN picks one if the flag already exists more
            // than once.
            Exec("INSERT INTO SHTaxFlags (TaxFlag) SELECT 'ST' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM SHTaxFlags WHERE TaxFlag = 'ST')");
            int iFlag = Int("SELECT MIN(TaxFlagID) FROM SHTaxFlags WHERE TaxFlag = 'ST'");
            Exec("DELETE FROM SHTaxCodeDetails WHERE TaxCodeID = 27");
            // Tax code 27 charges 8 % under flag ST.
            Exec("INSERT INTO SHTaxCodeDetails (TaxCodeID, TaxFlagID, Rate) VALUES (27, " + iFlag + ", 0.08)");
            Exec("UPDATE APVendors SET TaxCodeId = 27 WHERE VendorID = 2701");
            // Reloads the cached tax flags so a newly inserted ST is seen.
            DG.EA.BL.CoDBUtilities.ClientRegistry.TaxFlagsCache.Load();
            // Receipt R27 takes in both PO lines at PO cost; the invoice below covers only the
            // toner line.
            Exec("INSERT INTO POReceiptDetails (ReceiptID, ReceiptNumber, POID, PODetailID, ItemID, Quantity, Cost, VendorID) VALUES (27001, 'R27', 2701, 27011, 2701, 3, 40, 2701), (27001, 'R27', 2701, 27012, 2702, 10, 8, 2701)");
            Exec("INSERT INTO vendorexport.stagedinvoices (SellerId, Number, Date) VALUES ('ACME', 'INV-27', '2026-04-12')");
            int iInv = Int("SELECT MAX(Id) FROM vendorexport.stagedinvoices");
            Exec("INSERT INTO vendorexport.stagedinvoicetaxdetails (InvoiceId, TaxCode, Amount) VALUES (" + iInv + ", 'ST', 9.99)");
            // Unit cost 41 differs from the PO's 40, and the voucher check expects the PO cost.
            Exec("INSERT INTO vendorexport.stagedinvoiceitems (InvoiceId, PoNumber, LineNumber, ItemNumber, Quantity, UnitCost, Freight, TaxCode) VALUES (" + iInv + ", 'PO-2701', 1, 'AC-100', 3, 41, 1.5, 'ST')");
            return iInv;
        }

        static void CreateVouchers()
        {
            // Invoice mode first; then it waits for the staged invoice, checks all and creates,
            // and is done when the list is empty.
            OnScreen(
                f => { InvoiceMode(f); return true; },
                f => { if (List(f).List.Rows.Count < 1) return false; Button(f, "CheckAll"); Button(f, "Create"); return true; },
                f => List(f).List.Rows.Count == 0);
        }

        [Fact]
        public void Create_vouchers_vouchers_the_received_lines_at_PO_cost_with_the_imported_tax()
        {
            int iInv = StageTaxedInvoice();
            CreateVouchers();

            // 3 x 40 (PO cost) + 1.50 freight, and the vendor's 9.99 tax in place of the engine's 9.72.
            Assert.Equal(131.49m, Convert.ToDecimal(Connection.GetSingleDBValue("SELECT Total FROM APVouchers WHERE VendorID = 2701 AND InvoiceNumber = 'INV-27'")));
            // The engine's 9.72 is 8 % of 121.50. Only the toner line is vouchered; the received
            // paper line is not on the invoice.
            Assert.Equal(1, Int("SELECT COUNT(*) FROM APVoucherPODetails d INNER JOIN APVouchers v ON v.VoucherID = d.VoucherID WHERE v.VendorID = 2701"));
            Assert.Equal(3, Int("SELECT QtyInvoiced FROM POReceiptDetails WHERE ReceiptID = 27001 AND PODetailID = 27011"));
            // The staged line records its 3 as invoiced, just as the receipt line does.
            Assert.Equal(3, Int("SELECT QtyInvoiced FROM vendorexport.stagedinvoiceitems WHERE InvoiceId = " + iInv));
        }

        [Fact]
        public void Create_vouchers_takes_the_imported_tax_when_the_vendor_is_exempt_from_its_tax_code()
        {
            // The exempt lines give tax ST nothing taxed, so the vendor's 9.99 has no line to go to.
            StageTaxedInvoice();
            // Exemption code 1 is put on the vendor; the total must still carry the 9.99 and reach
            // 131.49.
            Exec("UPDATE APVendors SET TaxExemptCodeId = 1 WHERE VendorID = 2701");
            CreateVouchers();

            Assert.Equal(131.49m, Convert.ToDecimal(Connection.GetSingleDBValue("SELECT Total FROM APVouchers WHERE VendorID = 2701 AND InvoiceNumber = 'INV-27'")));
        }
    }
}
