/*
 * Runs the module's unattended export, price-check and import jobs against the company database
 * and a local vendor server, then checks the results in both places: rows in the database and
 * orders written to the server's XML store file. The static constructor starts the server once for
 * the class. The instance constructor, which xUnit runs before every test, rewrites the company
 * rows so each test starts from the same vendors, items and mappings. Each job object is obtained
 * by the module name, and the export object needs Init before ExportPONoUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DG.Utils.LBI;
using Xunit;

namespace VendorConnector.Tests
{
    /// <summary>The module's unattended jobs, loaded by module name as the hosts load them.</summary>
    public class ExportImportTests
    {
        /// <summary>
        /// Runs once for this class; StartVendorConnector ignores repeat calls, so all tests share
        /// one server and one store file.
        /// </summary>
        static ExportImportTests()
        {
            Host.StartVendorConnector();
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so company data is reset before each one;
        /// this also undoes the mfgNumber change the refusal test makes.
        /// </summary>
        public ExportImportTests()
        {
            Host.MakeCompanyData();
        }

        /// <summary>
        /// Returns the namespaced Order payload the server stored for that PO number, or null when
        /// none was stored. LastOrDefault takes the latest entry, since the store file lives for
        /// the whole run and can hold several orders with one PO number.
        /// </summary>
        private static XElement PlacedOrder(string sPONumber)
        {
            XNamespace ns = "http://vc.fenrara.com/vendorconnector/";
            var order = XDocument.Load(Host.StoreFile).Root.Elements("Order").LastOrDefault(o => (string)o.Attribute("PONumber") == sPONumber);
            return order == null ? null : order.Element(ns + "Order");
        }

        [Fact]
        public void ExportPONoUI_places_the_order_with_the_vendor_and_records_its_number()
        {
            // PO 2301 with lines (item 2301, qty 2) and (item 2302, qty 5); MakePO numbers these
            // details 23011 and 23012.
            Host.MakePO(2301, "PO-2301", 2301, 2, 2302, 5);
            IExportModExport oMod = ExportMod.GetExportModExport(Host.MODULE);
            string sResult = "";

            // Init gets the encoded connection string the hosts pass, not the plain one the
            // helpers use.
            oMod.Init(Host.ConnectString, "EATest,admin,secret,1.0.0", Host.ModuleID);
            Assert.True(oMod.ExportPONoUI(2301, ref sResult), sResult);

            XNamespace ns = "http://vc.fenrara.com/vendorconnector/";
            XElement order = PlacedOrder("PO-2301");
            Assert.NotNull(order);
            // Each expected value traces back to the seeded data: CustomerPONumber becomes
            // EndUserPONumber, ship method 2301 maps to UPSG, and vendor 2301's account number
            // DLR-7788 is sent as Vendor.
            Assert.Equal("CUST-PO-42", (string)order.Element(ns + "EndUserPONumber"));
            Assert.Equal("SO-777", (string)order.Element(ns + "SONumber"));
            Assert.Equal("UPSG", (string)order.Element(ns + "ShipMethod"));
            Assert.Equal("DLR-7788", (string)order.Element(ns + "Vendor"));
            // Assert.Equal on arrays is order-sensitive, so the detail lines must carry the vendor
            // item numbers from ICItemVendors in PO line order.
            Assert.Equal(new[] { "AC-100", "AC-200" }, order.Element(ns + "Details").Elements().Select(d => (string)d.Element(ns + "ItemNumber")).ToArray());
            // The number the server gave the order in its store must be the one saved as the PO's
            // ConfirmationNumber.
            string sNumber = (string)XDocument.Load(Host.StoreFile).Root.Elements("Order").Last(o => (string)o.Attribute("PONumber") == "PO-2301").Attribute("OrderNumber");
            Assert.Equal(sNumber, Convert.ToString(Host.Value("SELECT ConfirmationNumber FROM POOrders WHERE POID = 2301")));
            // After a successful export the PO's CommunicationStateID must read 2; the refusal
            // test expects 3.
            Assert.Equal(2, Convert.ToInt32(Host.Value("SELECT CommunicationStateID FROM POOrders WHERE POID = 2301")));
        }

        [Fact]
        public void ExportPONoUI_marks_the_PO_failed_when_the_vendor_refuses_the_order()
        {
            // Item 2302 goes out under a number ACME does not sell.
            Host.Exec("UPDATE ICItemVendors SET mfgNumber = 'PAPER-X' WHERE ItemID = 2302");
            Host.MakePO(2302, "PO-2302", 2302, 1);
            IExportModExport oMod = ExportMod.GetExportModExport(Host.MODULE);
            string sResult = "";

            oMod.Init(Host.ConnectString, "EATest,admin,secret,1.0.0", Host.ModuleID);
            // The refusal surfaces as an exception from ExportPONoUI rather than a false return,
            // and its message must name the rejected item number.
            Exception ex = Assert.ThrowsAny<Exception>(() => oMod.ExportPONoUI(2302, ref sResult));

            Assert.Contains("PAPER-X", ex.Message);
            Assert.Equal(3, Convert.ToInt32(Host.Value("SELECT CommunicationStateID FROM POOrders WHERE POID = 2302")));
            // ExecuteScalar gives null when no row matches and DBNull for a NULL column; the ??
            // folds both into DBNull, so the assert checks that no confirmation number was stored.
            Assert.Equal(DBNull.Value, Host.Value("SELECT ConfirmationNumber FROM POOrders WHERE POID = 2302") ?? DBNull.Value);
        }

        [Fact]
        public void ExportPONoUI_before_Init_asks_for_Init()
        {
            string sResult = "";
            // Init is never called here, so ExportPONoUI must throw ApplicationException with
            // exactly this message.
            var ex = Assert.Throws<ApplicationException>(() => ExportMod.GetExportModExport(Host.MODULE).ExportPONoUI(2301, ref sResult));
            Assert.Equal("Init must be called before exporting", ex.Message);
        }

        [Fact]
        public void CheckPricesForVendor_prices_the_vendors_items_under_the_company_item()
        {
            // The export object must also implement IStockPriceCheck, or the cast throws. This job
            // takes the connection string and module ID directly, so no Init is needed.
            var oCheck = (IStockPriceCheck)ExportMod.GetExportModExport(Host.MODULE);

            // Vendor 2301 has a seller mapping, so its two items come back priced from the store's
            // Price entries.
            StockPriceCheckInfo[] aInfo = oCheck.CheckPricesForVendor(Host.ConnectString, Host.ModuleID, 2301);

            Assert.Equal(2, aInfo.Length);
            StockPriceCheckInfo toner = aInfo.Single(x => x.VendorItemNumber == "AC-100");
            // ItemID and ItemNumber come from the company's item tables, while UnitOfMeasure, Cost
            // and Quantity come from the vendor's price for AC-100.
            Assert.Equal(2301, toner.ItemID);
            Assert.Equal("TONER-23", toner.ItemNumber);
            Assert.Equal("EA", toner.UnitOfMeasure);
            Assert.Equal(41.25m, toner.Cost);
            Assert.Equal(12, toner.Quantity);
            Assert.Equal("BX", aInfo.Single(x => x.VendorItemNumber == "AC-200").UnitOfMeasure);
        }

        [Fact]
        public void CheckPricesForVendor_of_an_unmapped_vendor_gives_one_error_entry()
        {
            var oCheck = (IStockPriceCheck)ExportMod.GetExportModExport(Host.MODULE);

            // Vendor 2302 has no row in mapping_vendorseller, so the job returns a single entry
            // carrying the error instead of throwing.
            StockPriceCheckInfo[] aInfo = oCheck.CheckPricesForVendor(Host.ConnectString, Host.ModuleID, 2302);

            Assert.Equal("Vendor has not been mapped to VendorConnector vendor", aInfo.Single().ErrorMessage);
        }

        [Fact]
        public void ImportASNs_stages_the_vendors_receipts_of_the_period()
        {
            // Staged rows are cleared first, so the counts and single-row queries below see only
            // this import. Items go before their parent receipts, the order a foreign key between
            // them would require.
            Host.Exec("DELETE FROM vendorexport.StagedShippingReceiptItems");
            Host.Exec("DELETE FROM vendorexport.StagedShippingReceipts");
            IASNImport oImport = ASNImport.GetASNImportMod(Host.MODULE);
            int iRetrieved = 0, iAdded = 0;

            // The store holds two receipts for this seller, but only R-5001 falls inside the
            // requested period, so one is retrieved.
            Assert.True(oImport.ImportASNs(Host.ConnectString, Host.ModuleID, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), 2301, ref iRetrieved, ref iAdded));

            Assert.Equal(1, iRetrieved);
            Assert.Equal(2, iAdded);
            Assert.Equal("R-5001", Host.Value("SELECT Number FROM vendorexport.StagedShippingReceipts WHERE SellerId = 'ACME' AND PoNumber = 'PO-2301'"));
            // The staged quantity 5 for AC-200 is the value on that receipt's second line in the
            // store.
            Assert.Equal(5, Convert.ToInt32(Host.Value("SELECT i.Quantity FROM vendorexport.StagedShippingReceiptItems i WHERE i.ItemNumber = 'AC-200'")));
        }

        [Fact]
        public void ImportInvoices_stages_the_vendors_invoices_with_their_taxes()
        {
            // Child item and tax rows are cleared before their parent invoices so the single-row
            // queries below see only this import.
            Host.Exec("DELETE FROM vendorexport.stagedinvoiceitems");
            Host.Exec("DELETE FROM vendorexport.stagedinvoicetaxdetails");
            Host.Exec("DELETE FROM vendorexport.stagedinvoices");
            IInvoiceImport oImport = InvoiceImport.GetInvoiceImportMod(Host.MODULE);
            int iRetrieved = 0, iAdded = 0;

            Assert.True(oImport.ImportInvoices(Host.ConnectString, Host.ModuleID, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), 2301, ref iRetrieved, ref iAdded));

            Assert.Equal(1, iRetrieved);
            Assert.Equal(1, iAdded);
            Assert.Equal("INV-9001", Host.Value("SELECT Number FROM vendorexport.stagedinvoices WHERE SellerId = 'ACME'"));
            // The store's Taxes attribute holds code;amount pairs separated by '|', and each pair
            // must become its own tax detail row.
            Assert.Equal(3.30m, Convert.ToDecimal(Host.Value("SELECT Amount FROM vendorexport.stagedinvoicetaxdetails WHERE TaxCode = 'ST'")));
            Assert.Equal(0.75m, Convert.ToDecimal(Host.Value("SELECT Amount FROM vendorexport.stagedinvoicetaxdetails WHERE TaxCode = 'LT'")));
            // CONCAT_WS renders the decimal columns with their stored scale, so the store's 41.25
            // and 4.00 appear as 41.2500 and 4.0000.
            Assert.Equal("PO-2301|AC-100|2|41.2500|4.0000|ST", Host.Value(
                "SELECT CONCAT_WS('|', PoNumber, ItemNumber, Quantity, UnitCost, Freight, TaxCode) FROM vendorexport.stagedinvoiceitems"));
        }

        [Fact]
        public void ImportInvoices_reads_the_tax_amounts_under_a_comma_decimal_culture()
        {
            Host.Exec("DELETE FROM vendorexport.stagedinvoiceitems");
            Host.Exec("DELETE FROM vendorexport.stagedinvoicetaxdetails");
            Host.Exec("DELETE FROM vendorexport.stagedinvoices");
            IInvoiceImport oImport = InvoiceImport.GetInvoiceImportMod(Host.MODULE);
            int iRetrieved = 0, iAdded = 0;
            // Saved so the finally block can restore it; otherwise de-DE would carry over into
            // later tests run on this thread.
            var oCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // In de-DE the dot is the group separator, so a culture-dependent parse of the store's
            // 3.30 would yield 330 instead.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.True(oImport.ImportInvoices(Host.ConnectString, Host.ModuleID, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), 2301, ref iRetrieved, ref iAdded));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = oCulture;
            }

            // Read after the culture is restored, so only the import itself ran under de-DE.
            Assert.Equal(3.30m, Convert.ToDecimal(Host.Value("SELECT Amount FROM vendorexport.stagedinvoicetaxdetails WHERE TaxCode = 'ST'")));
        }
    }
}
