/*
 * Sets up the surroundings the module's jobs expect and gives the tests ways to inspect them. For
 * the company database it provides two connection strings: a plain one for the parameterised Exec
 * and Value helpers, and an encoded one that is handed to the module. For the vendor side it
 * starts a server once, backed by an XML store file in the temp folder that tests read back. It
 * also writes per-test company rows and purchase orders and drives WinForms windows on an STA
 * thread. StartVendorConnector must run before anything reads StoreFile. MakeCompanyData relies on
 * the module's row in SHExportModules already existing.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DG.Common.Utils.Encryption;
using DG.DB.SqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VendorConnector.Tests
{
    /// <summary>
    /// What the hosts do around the module (the connection string they hand over, a UI thread), the
    /// company data the jobs run on, and the VendorConnector stand-in with the vendors' side of it.
    /// </summary>
    internal static class Host
    {
        // The key the hosts encrypt the SQL password with (001 eAgent, 006, 027).
        private const string KEY = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";
        /// <summary>
        /// Used both to look up ModuleID and to load the module's jobs by name.
        /// </summary>
        internal const string MODULE = "seller.importexport.ExportMod";

        /// <summary>
        /// Built from the DG.DB.Connection defaults with the password in the clear; Exec, Value and
        /// ModuleID go through this form.
        /// </summary>
        internal static string PlainConnectString
        {
            get { return "Data Source=" + DG.DB.Connection.DefaultServer + ";Initial Catalog=" + DG.DB.Connection.DefaultCompanyDatabase + ";User ID=" + DG.DB.Connection.DefaultUser + ";password=" + DG.DB.Connection.DefaultPassword + ";"; }
        }

        /// <summary>As 001's document queue builds it: the password encrypted between &lt;&lt; &gt;&gt;.</summary>
        internal static string ConnectString
        {
            // Only the module is handed this form; the helpers' own queries never use it.
            get
            {
                return "user id=" + DG.DB.Connection.DefaultUser + ";password=<<" + Legacy.SimpleCrypt(1, DG.DB.Connection.DefaultPassword, Legacy.UnMangle(KEY), true) +
                    ">>;data source=" + DG.DB.Connection.DefaultServer + ";persist security info=False;initial catalog=" + DG.DB.Connection.DefaultCompanyDatabase;
            }
        }

        /// <summary>
        /// Queried again on every access. Convert.ToInt32 turns a null scalar into 0, so a missing
        /// module row silently gives ID 0.
        /// </summary>
        internal static int ModuleID
        {
            get { return Convert.ToInt32(Value("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = @p0", MODULE)); }
        }

        internal static void Exec(string sSQL, params object[] aValues)
        {
            using (SqlConnection cn = new SqlConnection(PlainConnectString))
            {
                SqlCommand cmd = new SqlCommand(sSQL, cn);
                for (int i = 0; i < aValues.Length; i++) cmd.Parameters.AddWithValue("@p" + i, aValues[i]);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, null when no row matches, or DBNull when that
        /// column is NULL.
        /// </summary>
        internal static object Value(string sSQL, params object[] aValues)
        {
            using (SqlConnection cn = new SqlConnection(PlainConnectString))
            {
                SqlCommand cmd = new SqlCommand(sSQL, cn);
                for (int i = 0; i < aValues.Length; i++) cmd.Parameters.AddWithValue("@p" + i, aValues[i]);
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        // Read before any SOAP call: on Mono System.Web's first use hides the program's appSettings.
        internal static readonly string VendorConnectorUrl = ConfigurationManager.AppSettings["VendorConnectorUrl"];

        /// <summary>
        /// Null until StartVendorConnector runs; after that it stays fixed for the process.
        /// </summary>
        internal static string StoreFile { get; private set; }
        /// <summary>
        /// Non-null once the server is started, which makes later StartVendorConnector calls
        /// no-ops.
        /// </summary>
        private static VendorConnectorService.VendorConnectorServer s_server;

        /// <summary>The vendors' side: dealer DEALER-23, vendor ACME (takes orders, prices, receipts,
        /// invoices) and GLOBEX (prices only), their ship methods, prices, one receipt and one invoice.</summary>
        internal static void StartVendorConnector()
        {
            if (s_server != null) return;
            // A GUID in the name keeps concurrent test processes from sharing a store file.
            StoreFile = Path.Combine(Path.GetTempPath(), "vcstore_" + Guid.NewGuid().ToString("N") + ".xml");
            // Seeds the server: a dealer token and pass key matching the configuration row
            // MakeCompanyData writes, two sellers with the functions each supports, ship methods,
            // prices for AC-100 and AC-200, two receipts and one invoice. The receipt lines'
            // PODetailIDs 23011 and 23012 equal the detail IDs MakePO gives POID 2301. The second
            // receipt is dated outside the tests' import period.
            new XElement("VendorConnector",
                new XElement("Dealer", new XAttribute("AuthToken", "DEALER-23"), new XAttribute("PassKey", "KEY-23")),
                new XElement("Vendor", new XAttribute("Name", "ACME"), new XAttribute("Functions", "Order,Price,ShippingReceipt_GetByDate,Invoice_GetByDate")),
                new XElement("Vendor", new XAttribute("Name", "GLOBEX"), new XAttribute("Functions", "Price")),
                new XElement("ShipMethod", new XAttribute("Vendor", "ACME"), new XAttribute("ShipViaCode", "UPSG"), new XAttribute("Carrier", "UPS Ground")),
                new XElement("ShipMethod", new XAttribute("Vendor", "ACME"), new XAttribute("ShipViaCode", "FDX2"), new XAttribute("Carrier", "FedEx 2Day")),
                new XElement("ShipMethod", new XAttribute("Vendor", "GLOBEX"), new XAttribute("ShipViaCode", "OWN"), new XAttribute("Carrier", "Own truck")),
                new XElement("Price", new XAttribute("Vendor", "ACME"), new XAttribute("ItemNumber", "AC-100"), new XAttribute("UOM", "EA"),
                    new XAttribute("Description", "Toner cartridge"), new XAttribute("Cost", "41.25"), new XAttribute("Quantity", "12")),
                new XElement("Price", new XAttribute("Vendor", "ACME"), new XAttribute("ItemNumber", "AC-200"), new XAttribute("UOM", "BX"),
                    new XAttribute("Description", "Copy paper"), new XAttribute("Cost", "8.10"), new XAttribute("Quantity", "300")),
                new XElement("Receipt", new XAttribute("Vendor", "ACME"), new XAttribute("Number", "R-5001"), new XAttribute("Date", "2026-03-10T00:00:00"), new XAttribute("PONumber", "PO-2301"),
                    new XElement("Line", new XAttribute("PODetailID", "23011"), new XAttribute("Item", "AC-100"), new XAttribute("Description", "Toner cartridge"), new XAttribute("Quantity", "2")),
                    new XElement("Line", new XAttribute("PODetailID", "23012"), new XAttribute("Item", "AC-200"), new XAttribute("Description", "Copy paper"), new XAttribute("Quantity", "5"))),
                new XElement("Receipt", new XAttribute("Vendor", "ACME"), new XAttribute("Number", "R-4000"), new XAttribute("Date", "2026-01-02T00:00:00"), new XAttribute("PONumber", "PO-2200"),
                    new XElement("Line", new XAttribute("PODetailID", "1"), new XAttribute("Item", "AC-100"), new XAttribute("Description", "Toner cartridge"), new XAttribute("Quantity", "1"))),
                new XElement("Invoice", new XAttribute("Vendor", "ACME"), new XAttribute("Number", "INV-9001"), new XAttribute("Date", "2026-03-12T00:00:00"), new XAttribute("PONumber", "PO-2301"),
                    new XAttribute("Taxes", "ST;3.30|LT;0.75"),
                    new XElement("Line", new XAttribute("PODetailID", "23011"), new XAttribute("Item", "AC-100"), new XAttribute("Description", "Toner cartridge"), new XAttribute("Quantity", "2"),
                        new XAttribute("Cost", "41.25"), new XAttribute("Freight", "4.00"), new XAttribute("TaxCode", "ST")))
            ).Save(StoreFile);
            // Throws if the VendorConnectorUrl setting is missing; only scheme, host and port are
            // kept, plus a trailing slash, so any path in the setting is dropped for the listener.
            Uri url = new Uri(VendorConnectorUrl);
            s_server = new VendorConnectorService.VendorConnectorServer(url.GetLeftPart(UriPartial.Authority) + "/", StoreFile);
            // Both handlers delete the file; File.Delete does not throw for a missing file, so
            // running both is harmless.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => File.Delete(StoreFile);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(StoreFile);
        }

        /// <summary>
        /// The company side: vendors ACME23 (mapped to ACME) and GLOBX23 (not mapped) on this module,
        /// two items bought from ACME23, a branch, a purchaser, ship method UPS-G mapped to ACME's
        /// UPSG, and the module's VendorConnector settings.
        /// </summary>
        internal static void MakeCompanyData()
        {
            // Read once and reused as @p0 in the vendor and configuration inserts below.
            int iModule = ModuleID;
            // Each table is first cleared of the test IDs, so repeated runs insert the same rows
            // without key clashes.
            Exec("DELETE FROM APVendors WHERE VendorID IN (2301, 2302)");
            // Both vendors are attached to this module; 2301's account number DLR-7788 is what the
            // export sends as Vendor, while 2302 has an empty one.
            Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, VendorAccountNumber, ExportModuleId) VALUES (2301, 'ACME23', 'Acme Office Supply', 'DLR-7788', @p0), (2302, 'GLOBX23', 'Globex', '', @p0)", iModule);
            Exec("DELETE FROM ICItems WHERE ItemID IN (2301, 2302)");
            Exec("INSERT INTO ICItems (ItemID, Item) VALUES (2301, 'TONER-23'), (2302, 'PAPER-23')");
            Exec("DELETE FROM ICItemVendors WHERE ItemID IN (2301, 2302)");
            // Both items are bought from vendor 2301 under AC-100 and AC-200, the item numbers the
            // store's prices, receipts and invoice use.
            Exec("INSERT INTO ICItemVendors (ItemID, VendorID, mfgNumber) VALUES (2301, 2301, 'AC-100'), (2302, 2301, 'AC-200')");
            Exec("DELETE FROM GLBranches WHERE BranchID = 2301");
            Exec("INSERT INTO GLBranches (BranchID, BranchNameExternal, Address, City, State, Zip) VALUES (2301, 'Main Office', '1 Main St', 'Springfield', 'IL', '62701')");
            Exec("DELETE FROM SHAgents WHERE AgentID = 2301");
            Exec("INSERT INTO SHAgents (AgentID, WorkPhone, Email) VALUES (2301, '555-0100', 'buyer@dealer.test')");
            Exec("DELETE FROM SHShipMethods WHERE ShipMethodID IN (2301, 2302)");
            Exec("INSERT INTO SHShipMethods (ShipMethodID, ShipMethod, Description) VALUES (2301, 'UPS-G', 'UPS Ground'), (2302, 'PICKUP', 'Customer pickup')");
            // The mapping and configuration tables are emptied entirely, not just of test rows, so
            // their contents are exactly what follows.
            Exec("DELETE FROM vendorexport.mapping_vendorseller");
            // Only vendor 2301 gets a seller mapping; 2302 stays unmapped for the error-entry
            // test.
            Exec("INSERT INTO vendorexport.mapping_vendorseller (VendorID, SellerId) VALUES (2301, 'ACME')");
            Exec("DELETE FROM vendorexport.mapping_shipmethod");
            // Only ship method 2301 is mapped, to UPSG; PICKUP has no mapping.
            Exec("INSERT INTO vendorexport.mapping_shipmethod (ShipMethodID, Vendor, Carrier, ShipVia) VALUES (2301, 'ACME', 'UPS Ground', 'UPSG')");
            Exec("DELETE FROM vendorexport.configuration");
            Exec("INSERT INTO vendorexport.configuration (ExportModuleId, VendorConnectorUrl, DealerAuthToken, DealerPassKey, DefaultFreightItem, DefaultMiscItem) VALUES (@p0, @p1, 'DEALER-23', 'KEY-23', 'FREIGHT', 'MISC')",
                 iModule, VendorConnectorUrl);
        }

        /// <summary>A purchase order to ACME23 for a drop shipment, with one line per (item, quantity) pair.</summary>
        internal static void MakePO(int iPOID, string sPONumber, params object[] aLines)
        {
            // Details are removed before their order so the header can be deleted and re-inserted
            // under the same POID.
            Exec("DELETE FROM POOrderDetails WHERE POID = @p0", iPOID);
            Exec("DELETE FROM POOrders WHERE POID = @p0", iPOID);
            // Every PO goes to vendor 2301 with branch, ship method and purchaser 2301, the
            // drop-ship flag set, and fixed dates and ship-to data.
            Exec("INSERT INTO POOrders (POID, PONumber, Date, ReqDate, RemitBranchID, VendorID, ShipMethodID, PurchaserID, Remarks, SONumber, CustomerPONumber, DropShip, " +
                 "ShipToName, ShipToAttn, ShipToAddress, ShipToCity, ShipToState, ShipToZip, ShipToCountry, ShipToPhone, ShipToEmail) " +
                 "VALUES (@p0, @p1, @p2, @p3, 2301, 2301, 2301, 2301, 'Call before delivery', 'SO-777', 'CUST-PO-42', 1, " +
                 "'Initech', 'Bill L.', '9 Elm Rd', 'Austin', 'TX', '73301', 'US', '555-0199', 'ap@initech.test')",
                 iPOID, sPONumber, new DateTime(2026, 3, 5), new DateTime(2026, 3, 9));
            // aLines must hold (item, quantity) pairs; an odd count makes aLines[i + 1] throw.
            // DetailID is iPOID * 10 + pair index + 1, so POID 2301 gets 23011 and 23012.
            for (int i = 0; i < aLines.Length; i += 2)
                Exec("INSERT INTO POOrderDetails (DetailID, POID, ItemID, Quantity, Price, Description, Remarks) VALUES (@p0, @p1, @p2, @p3, 40, 'line', '')",
                     iPOID * 10 + i / 2 + 1, iPOID, aLines[i], aLines[i + 1]);
        }

        /// <summary>
        /// Runs fnRun on an STA thread; every 200 ms fnStep runs there too (until it returns true) and
        /// any message box is answered with its first button (its buttons and caption are collected in lstBoxes).
        /// </summary>
        internal static void RunUI(Action fnRun, Func<bool> fnStep, System.Collections.Generic.List<string> lstBoxes)
        {
            // Shared by the timer handler and fnRun on the UI thread; it is read on the test
            // thread only after Join.
            Exception oFault = null;
            Thread t = new Thread(() =>
            {
                // A WinForms timer ticks only while its thread pumps messages, so the handler runs
                // while fnRun shows a modal window or runs a message loop.
                using (System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    bool bDone = false;
                    tmr.Tick += (s, e) =>
                    {
                        try
                        {
                            // ToArray snapshots the matching forms before any of them is clicked
                            // or closed.
                            foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name.Contains("MessageBox")).ToArray())
                            {
                                // Joins every child control's text, then appends the caption, as
                                // one entry per box.
                                lstBoxes.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)) + f.Text);
                                // The leftmost button counts as the first; a box with no buttons
                                // is closed instead.
                                Button b = f.Controls.OfType<Button>().OrderBy(x => x.Left).FirstOrDefault();
                                // BeginInvoke defers the click until this tick returns, so the
                                // box's own loop ends it rather than the handler.
                                f.BeginInvoke((Action)(() => { if (b != null) b.PerformClick(); else f.Close(); }));
                                // Only one box is handled per tick, and fnStep is skipped while a
                                // box is open.
                                return;
                            }
                            // fnStep keeps running every tick until it first returns true, and
                            // never after.
                            if (!bDone && fnStep()) bDone = true;
                        }
                        catch (Exception ex) { oFault = ex; tmr.Stop(); }
                    };
                    tmr.Start();
                    // A timer fault takes precedence; fnRun's own exception is kept only if no
                    // fault was recorded first.
                    try { fnRun(); } catch (Exception ex) { oFault = oFault ?? ex; }
                }
            });
            // WinForms windows and common dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Fails if fnRun has not returned within 90 seconds, for example when a window stays
            // open.
            Assert.True(t.Join(TimeSpan.FromSeconds(90)), "the window did not close");
            if (oFault != null) throw new Exception("UI step failed", oFault);
        }

        /// <summary>The visible open form of that name (the module's forms are its own types).</summary>
        internal static Form OpenForm(string sName)
        {
            // Matches Form.Name, not the type name; hidden forms are skipped and null is returned
            // when none matches.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Name == sName);
        }

        internal static T Control<T>(Form f, string sName) where T : Control
        {
            // Searches all nested child controls; Single throws unless exactly one control has
            // that name, and the cast throws for a different control type.
            return (T)f.Controls.Find(sName, true).Single();
        }

        /// <summary>Selects the combo entry whose text starts with sText.</summary>
        internal static void Choose(Form f, string sCombo, string sText)
        {
            ComboBox cmb = Control<ComboBox>(f, sCombo);
            // First throws when no entry matches; StartsWith here is culture-sensitive.
            cmb.SelectedItem = cmb.Items.Cast<object>().First(x => x.ToString().StartsWith(sText));
        }

        /// <summary>Clicks a button after the current timer tick, so a dialog it opens runs its own loop.</summary>
        internal static void Click(Form f, string sButton)
        {
            Button b = Control<Button>(f, sButton);
            // Deferred with BeginInvoke so the handler that calls this returns before the click
            // runs.
            f.BeginInvoke((Action)(() => b.PerformClick()));
        }
    }
}
