/*
 * Runs the SIF import screen end to end. Setup seeds a customer, a contact, a branch with its
 * warehouse, two vendors mapped to manufacturer codes and the item codes, and writes a .sif file
 * into a per-test export folder. RunScreen opens the screen and applies the steps in order while
 * answering the item-defaults and missing-vendor dialogs through the given handlers. Each test
 * then checks the resulting rows with direct queries, and Dispose deletes the whole temporary
 * folder tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// SIF import (MainForm "SIFImportTool" → frmSIFMain): a .sif file written here is imported into items, a quote, a
    /// posted sales order with the file attached, a work order with its call, one PO per vendor (with the OFUSA EDI
    /// file of each through 021's export) and a job.
    /// </summary>
    public class SifImportTests : IDisposable
    {
        /// <summary>
        /// All per-test export folders sit under this one temp folder, so Dispose can remove them
        /// together.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "sifimport_tests");

        // The key the hosts encrypt the SQL password with (006 CoAddIn, 022 launcher).
        private const string KEY = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

        public SifImportTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // What the add-in's logon sets behind the lease; the EDI export opens its own connection from them.
            DG.Environment.Common.SqlServerName = Connection.DefaultServer;
            DG.Environment.Common.CompanyDatabase = Connection.DefaultCompanyDatabase;
            DG.Environment.Common.SqlUserName = Connection.DefaultUser;
            // SqlPassword gets the default password encrypted with SimpleCrypt under the unmangled
            // key.
            DG.Environment.Common.SqlPassword = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(1, Connection.DefaultPassword, DG.Common.Utils.Encryption.Legacy.UnMangle(KEY), true);
            // Forces AddInTests' static constructor to run before these tests, without using any
            // of its members.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
        }

        public void Dispose()
        {
            // The recursive delete removes every Setup's export folder along with the .sif and EDI
            // files written in it.
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }

        static string Str(string sSQL) { return Convert.ToString(Connection.GetSingleDBValue(sSQL)); }
        static int Int(string sSQL) { return Connection.GetSingleDBValueInt(sSQL); }
        static double Num(string sSQL) { return Convert.ToDouble(Connection.GetSingleDBValue(sSQL)); }
        static void Check(Form frm, string sName, bool b) { Find<CheckBox>(frm, sName).Checked = b; }
        static void Pick(Form frm, string sName, int iID)
        {
            DGLookup lkup = Find<DGLookup>(frm, sName);
            lkup.ID = iID;
            // Reading the ID back makes a lookup that refuses the value fail here, at the control
            // that refused it.
            Assert.Equal(iID, lkup.ID);
        }

        /// <summary>What the import works with: a customer, a PO branch with its warehouse, two vendors and codes.</summary>
        class Setup
        {
            /// <summary>
            /// Six upper-case hex characters from a new GUID are used as a suffix on every seeded
            /// name, so tests don't collide.
            /// </summary>
            public string Tag = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            public int CustomerID, ContactID, BranchID, WarehouseID, VendorA, VendorB, UnitID, CategoryID, SalesCodeID, InvCodeID, TechID, PriorityID, CallTypeID, RepID;
            public string SifFile, ExportPath;

            public Setup()
            {
                Connection.Execute("INSERT INTO SHCompanyInfo (CompanyName, Address, City, State, Zip, Country) SELECT 'Our Company', '1 Main St', 'Springfield', 'IL', '62701', 'US' WHERE NOT EXISTS (SELECT 1 FROM SHCompanyInfo)");
                WarehouseID = Seed("INSERT INTO ICWarehouses (Warehouse, Description, Address, City, State, Zip, Country) VALUES ('W" + Tag + "', 'Main', '9 Dock Rd', 'Springfield', 'IL', '62702', 'US')");
                BranchID = Seed("INSERT INTO GLBranches (Branch, BranchNumber, BranchName, BranchNameExternal, Address, City, State, Zip, DefaultWarehouseID) VALUES ('B" + Tag + "', 'B" + Tag + "', 'Branch', 'Branch', '1 Main St', 'Springfield', 'IL', '62701', " + WarehouseID + ")");
                CustomerID = Seed("INSERT INTO ARCustomers (CustomerNumber, CustomerName, Attn, Address, City, State, Zip, Country, Taxable, BranchID, Active) VALUES ('C" + Tag + "', 'Acme Offices " + Tag + "', 'Pat', '5 Elm St', 'Shelbyville', 'IL', '62565', 'US', 1, " + BranchID + ", 1)");
                // A customer is its own bill-to; every customer has a price level.
                Connection.Execute("UPDATE ARCustomers SET BillToID = CustomerID, PriceLevelID = 1 WHERE CustomerID = " + CustomerID);
                ContactID = Seed("INSERT INTO CMContacts (CustomerID, Contact) VALUES (" + CustomerID + ", 'Pat " + Tag + "')");
                // Vendor IDs are assigned here as the current maximum plus one (1 on an empty
                // table), and the second vendor takes the next number.
                VendorA = Int("SELECT IFNULL(MAX(VendorID), 0) + 1 FROM APVendors");
                Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, Address, City, State, Zip, Country) VALUES (" + VendorA + ", 'VA" + Tag + "', 'Desk Maker', '2 Oak Rd', 'Peoria', 'IL', '61602', 'US')");
                VendorB = VendorA + 1;
                Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName, City) VALUES (" + VendorB + ", 'VB" + Tag + "', 'Lamp Maker', 'Joliet')");
                // Only the A and L codes plus the tag are mapped. The files in the missing-vendor
                // tests use N and X codes, which have no mapping.
                Connection.Execute("INSERT INTO SIFManufacturerMap (ManCode, VendorID) VALUES ('A" + Tag + "', " + VendorA + "), ('L" + Tag + "', " + VendorB + ")");
                // The unit's text ID takes only the first three tag characters.
                UnitID = Seed("INSERT INTO ICUnits (TextID) VALUES ('E" + Tag.Substring(0, 3) + "')");
                CategoryID = Seed("INSERT INTO ICCategories (Category) VALUES ('Furniture " + Tag + "')");
                SalesCodeID = Seed("INSERT INTO ICSalesCodes (SalesCode, SalesDeptID, SalesGLID) VALUES ('S" + Tag + "', 7, 4000)");
                InvCodeID = Seed("INSERT INTO ICInventoryCodes (InventoryCode, InventoryGLID) VALUES ('I" + Tag + "', 1300)");
                RepID = Seed("INSERT INTO SHAgents (AgentNumber, PrefFullName) VALUES ('R" + Tag + "', 'Robin Rep')");
                TechID = Seed("INSERT INTO SHAgents (AgentNumber, PrefFullName) VALUES ('T" + Tag + "', 'Terry Tech')");
                Connection.Execute("INSERT INTO SCTechnicians (TechnicianID, Active) VALUES (" + TechID + ", 1)");
                PriorityID = Seed("INSERT INTO SCPriorities (Description) VALUES ('High " + Tag + "')");
                CallTypeID = Seed("INSERT INTO SCCallTypes (Description) VALUES ('Install " + Tag + "')");
                ExportPath = Path.Combine(Root, Tag);
                Directory.CreateDirectory(ExportPath);
                // Every export module whose name matches is pointed at this test's folder, with
                // the rest of the config string fixed, and the EDI files are looked for there.
                Connection.Execute("UPDATE SHExportModules SET ConfigString = '" + ExportPath + ",EA123,0' WHERE Name LIKE 'OFUSA%'");
            }

            /// <summary>Writes the .sif file: PN opens an item, the tags after it fill it.</summary>
            public void WriteSif(params string[] aLines)
            {
                // The file lands in the test's export folder, so Dispose removes it too.
                SifFile = Path.Combine(ExportPath, "order_" + Tag + ".sif");
                // Every {T} in a line is replaced with the tag, so item numbers and manufacturer
                // codes match the seeded rows.
                File.WriteAllLines(SifFile, aLines.Select(s => s.Replace("{T}", Tag)).ToArray());
            }
        }

        /// <summary>
        /// Shows frmSIFMain through MainForm and runs the steps on it one at a time; the defaults dialog and the
        /// missing-vendor dialog are answered by the handlers, message boxes are noted and closed.
        /// </summary>
        static List<string> RunScreen(Action<Form> fnDefaults, Action<Form> fnMissingVendor, params Action<Form>[] steps)
        {
            // The handler returns true for the two dialogs it answers and false for any other
            // window, which is then left to the shared runner.
            return TestUtils.RunScreen("SIFImportTool", "frmSIFMain", top =>
            {
                string sName = top.GetType().Name;
                if (sName == "frmItemDefaults")
                {
                    fnDefaults(top);
                    // The defaults handler only fills the form and OK is clicked here, while the
                    // missing-vendor handler has to close its own dialog.
                    Find<Button>(top, "cmdOK").PerformClick();
                }
                else if (sName == "frmGetMissingVendor")
                {
                    fnMissingVendor(top);
                }
                else return false;
                return true;
            }, steps);
        }

        /// <summary>The main screen's part: the file, the customer and contact, then Defaults (answered by the handler).</summary>
        static Action<Form> FillMain(Setup o)
        {
            return f =>
            {
                Find<TextBox>(f, "txtSifFile").Text = o.SifFile;
                Pick(f, "lkupCustomers", o.CustomerID);
                Pick(f, "lkupContacts", o.ContactID);
                // Clicking Defaults opens the item defaults dialog, which RunScreen's handler
                // fills and confirms.
                Find<Button>(f, "cmdDefaults").PerformClick();
            };
        }

        static void Import(Form f) { Find<Button>(f, "cmdImport").PerformClick(); }

        static void ItemDefaults(Form f, Setup o)
        {
            Pick(f, "lkupUnit", o.UnitID);
            Pick(f, "lkupCategory", o.CategoryID);
            Pick(f, "lkupSalesCode", o.SalesCodeID);
            Pick(f, "lkupInventoryCode", o.InvCodeID);
            Pick(f, "lkupPOBranch", o.BranchID);
            Pick(f, "lkupSalesRep", o.RepID);
        }

        [Fact]
        public void Import_creates_the_quote_order_call_POs_per_vendor_job_and_EDI_files()
        {
            var o = new Setup();
            // The file holds three items. The desk has a list price of 500 with S-=10 and P%=40;
            // the chair has a list of 200, a sell price of 150 and a buy price of 90; the lamp has
            // a list of 40 with P%=50. The desk and the chair share manufacturer A, so that vendor
            // gets one PO with both.
            o.WriteSif("SF=ignored", "PN=DESK-{T}", "PD=Office desk", "MC=A{T}", "QT=2", "PL=500", "S-=10", "P%=40", "TG=Tag one", "ON=OPT1", "OD=Oak finish",
                "PN=CHAIR-{T}", "PD=Task chair", "MC=A{T}", "QT=4", "PL=200", "PS=150", "PB=90",
                "PN=LAMP-{T}", "PD=Desk lamp", "MC=L{T}", "QT=1", "PL=40", "P%=50");

            List<string> lstMessages = RunScreen(f =>
            {
                ItemDefaults(f, o);
                foreach (string s in new[] { "chkSOQuotes", "chkSOOrders", "chkServiceCalls", "chkPOOrders", "chkCreateJob", "chkMakePOSameAsSO", "chkCreateOFUAEDIFile",
                    "chkAssignJobTheSONubmer", "chkAssignJobToSO", "chkAssignJobToPO", "chkAssignJobToServiceCall", "chkCopyTagLinesToPORemarks", "chkCreateItemVendor", "chkAssignWONumAsSONum" })
                    Check(f, s, true);
                Pick(f, "lkupTechnician", o.TechID);
                Pick(f, "lkupPriority", o.PriorityID);
                Pick(f, "lkupCallType", o.CallTypeID);
                Find<TextBox>(f, "txtProblemDescription").Text = "Install the furniture";
                Check(f, "chkProbDescToServiceCallRemarks", true);
            }, f => { throw new Exception("every code is mapped"); }, FillMain(o), Import);

            Assert.True(lstMessages.Any(m => m.Contains("was imported")), string.Join("\n", lstMessages));
            // Items: made with the defaults, the vendor's cost from the file.
            int iDesk = Int("SELECT ItemID FROM ICItems WHERE Item = 'DESK-" + o.Tag + "'");
            Assert.Equal(o.SalesCodeID, Int("SELECT SalesCodeID FROM ICItems WHERE ItemID = " + iDesk));
            // The cost follows P%: 500 less 40 percent is 300.
            Assert.Equal(300, Num("SELECT Cost FROM ICItemVendors WHERE ItemID = " + iDesk + " AND VendorID = " + o.VendorA));

            // The quote: the file's sell prices (list less S-, or PS).
            int iQuote = Int("SELECT MAX(QuoteID) FROM SOQuotes WHERE CustomerID = " + o.CustomerID);
            // Sell prices by line: 500 less S-=10 percent gives 450, the chair's PS of 150 is
            // taken as is, and the lamp has no S- and keeps its list price of 40.
            Assert.Equal(new[] { 450.0, 150, 40 }, Enumerable.Range(1, 3).Select(i => Num("SELECT Price FROM SOQuoteDetails WHERE QuoteID = " + iQuote + " AND LineNumber = " + i)).ToArray());

            // The posted order, its lines without the "n:" prefix, and the file attached to it.
            int iSOID = Int("SELECT SOID FROM SOOrders WHERE CustomerID = " + o.CustomerID);
            string sSONumber = Str("SELECT SONumber FROM SOOrders WHERE SOID = " + iSOID);
            Assert.Equal(1, Int("SELECT Posted FROM SOOrders WHERE SOID = " + iSOID));
            Assert.Equal("Office desk", Str("SELECT Description FROM SOOrderDetails WHERE SOID = " + iSOID + " AND LineNumber = 1"));
            Assert.Equal(7, Int("SELECT DeptID FROM SOOrderDetails WHERE SOID = " + iSOID + " AND LineNumber = 1"));
            // The attached file's stored size must equal the .sif file's length.
            Assert.Equal(new FileInfo(o.SifFile).Length, Int("SELECT FileSize FROM SHDBFiles WHERE MasterTableID = 11 AND RecordID = " + iSOID));

            // The work order numbered as the order, with one preliminary call for the technician.
            int iWOID = Int("SELECT WorkOrderID FROM SCWorkOrders WHERE CustomerID = " + o.CustomerID);
            Assert.Equal(sSONumber, Str("SELECT WorkOrderNumber FROM SCWorkOrders WHERE WorkOrderID = " + iWOID));
            // Status, technician, description and caller contact are joined into one string, so a
            // single comparison checks the call.
            Assert.Equal("P|" + o.TechID + "|Install the furniture|" + o.ContactID, Str("SELECT CONCAT(Status, '|', TechnicianID, '|', Description, '|', CallerContactID) FROM SCCalls WHERE WorkOrderID = " + iWOID));

            // One PO per vendor, numbered from the order and linked to it; the desk maker's PO has both of its items.
            Assert.Equal(2, Int("SELECT COUNT(*) FROM POOrders WHERE SOID = " + iSOID));
            string sPOA = Str("SELECT PONumber FROM POOrders WHERE SOID = " + iSOID + " AND VendorID = " + o.VendorA);
            string sPOB = Str("SELECT PONumber FROM POOrders WHERE SOID = " + iSOID + " AND VendorID = " + o.VendorB);
            // The first vendor's PO takes the order number, and the second vendor's PO adds -1 to
            // it.
            Assert.Equal(new[] { sSONumber, sSONumber + "-1" }, new[] { sPOA, sPOB });
            int iPOA = Int("SELECT POID FROM POOrders WHERE PONumber = '" + sPOA + "'");
            // The desk's PO price is its cost of 300, and the chair's is its PB of 90.
            Assert.Equal(new[] { 300.0, 90 }, new[] { Num("SELECT Price FROM POOrderDetails WHERE POID = " + iPOA + " AND ItemID = " + iDesk), Num("SELECT MAX(Price) FROM POOrderDetails WHERE POID = " + iPOA + " AND ItemID <> " + iDesk) });
            // The tag line is copied to the start of the desk's PO line remarks.
            Assert.StartsWith("Tag one", Str("SELECT Remarks FROM POOrderDetails WHERE POID = " + iPOA + " AND ItemID = " + iDesk));

            // The job, numbered as the order, on the order, the POs and the call.
            int iJobID = Int("SELECT JobID FROM ICJobs WHERE JobNumber = '" + sSONumber + "'");
            Assert.NotEqual(0, iJobID);
            Assert.Equal(iJobID, Int("SELECT JobID FROM SOOrders WHERE SOID = " + iSOID));
            Assert.Equal(2, Int("SELECT COUNT(*) FROM POOrders WHERE SOID = " + iSOID + " AND JobID = " + iJobID));
            Assert.Equal(iJobID, Int("SELECT JobID FROM SCCalls WHERE WorkOrderID = " + iWOID));

            // The EDI file of each PO.
            foreach (string sPO in new[] { sPOA, sPOB })
                Assert.Contains("BEG*00*SA*" + sPO + "**", File.ReadAllText(Path.Combine(o.ExportPath, sPO + ".txt")));
        }

        [Fact]
        public void New_items_take_the_defaults_set_on_the_main_screen()
        {
            // Each item used to read a defaults form of its own, never shown: the item number options, unit,
            // category and active flag the user set were lost.
            var o = new Setup();
            o.WriteSif("PN=SHELF-{T}", "PD=Shelf", "MC=A{T}", "QT=1", "PL=80", "ON=WALNUT");
            // Orders and POs are turned off and quotes left on, so the import is not held up on a
            // vendor for the PO.
            RunScreen(f =>
            {
                ItemDefaults(f, o);
                Check(f, "chkSOOrders", false);
                Check(f, "chkPOOrders", false);
                Check(f, "chkSOQuotes", true);
                Check(f, "chkCopyAdditionalDataToItemNumberON", true);
                Check(f, "chkItemActive", false);
            }, f => { throw new Exception("every code is mapped"); }, FillMain(o), Import);

            // The ON option is appended to the item number after a space. The unit, category and
            // inactive flag come from the defaults form, and Active is cast to a number so the
            // concatenation yields 0.
            Assert.Equal(o.UnitID + "|" + o.CategoryID + "|0", Str("SELECT CONCAT(UMID, '|', CategoryID, '|', CAST(Active AS UNSIGNED)) FROM ICItems WHERE Item = 'SHELF-" + o.Tag + " WALNUT'"));
        }

        [Fact]
        public void A_manufacturer_code_without_vendor_is_mapped_in_the_import_and_its_PO_goes_to_that_vendor()
        {
            var o = new Setup();
            o.WriteSif("PN=BIN-{T}", "PD=Waste bin", "MC=N{T}", "QT=3", "PL=10", "P%=20");
            int iAsked = 0;
            List<string> lstM = RunScreen(f =>
            {
                ItemDefaults(f, o);
                Check(f, "chkSOOrders", false);
            }, f =>
            {
                // Counts how often the missing-vendor dialog opens; it has to open exactly once,
                // for the single unmapped code.
                iAsked++;
                Pick(f, "lkupVendor", o.VendorB);
                Find<Button>(f, "cmdOK").PerformClick();
            }, FillMain(o), Import);

            // On failure, the collected messages are shown.
            Assert.True(iAsked == 1, string.Join("\n", lstM));
            // The vendor picked in the dialog is stored as the mapping for the new code.
            Assert.Equal(o.VendorB, Int("SELECT VendorID FROM SIFManufacturerMap WHERE ManCode = 'N" + o.Tag + "'"));
            int iItem = Int("SELECT ItemID FROM ICItems WHERE Item = 'BIN-" + o.Tag + "'");
            // The PO price is the list price of 10 less P%=20 percent, which gives 8.
            Assert.Equal(8, Num("SELECT Price FROM POOrderDetails d INNER JOIN POOrders p ON p.POID = d.POID WHERE p.VendorID = " + o.VendorB + " AND d.ItemID = " + iItem));
        }

        [Fact]
        public void Cancelling_the_missing_vendor_stops_the_import_before_anything_is_made()
        {
            var o = new Setup();
            o.WriteSif("PN=MAT-{T}", "PD=Floor mat", "MC=X{T}", "QT=1", "PL=30");
            // Cancel in the missing-vendor dialog must leave no item, no mapping and no order for
            // this customer.
            List<string> lstMessages = RunScreen(f => ItemDefaults(f, o), f => Find<Button>(f, "cmdCancel").PerformClick(), FillMain(o), Import);

            Assert.DoesNotContain(lstMessages, m => m.Contains("was imported"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM ICItems WHERE Item = 'MAT-" + o.Tag + "'"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM SIFManufacturerMap WHERE ManCode = 'X" + o.Tag + "'"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM SOOrders WHERE CustomerID = " + o.CustomerID));
        }
    }
}
