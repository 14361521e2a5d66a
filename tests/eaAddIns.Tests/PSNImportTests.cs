/*
 * Integration tests of the PSN import screen opened through MainForm. Each test seeds a vendor,
 * items and a purchase order under a random key and vendor ID, then drives frmPSNImportMain
 * through TestUtils.RunScreen with a list of steps: radio-button clicks and toolbar presses sent
 * straight to the form's private button handler. The first test writes ASN and invoice CSV files
 * to a temporary folder that the PSNPOExport module is pointed at, pulls them, and creates a
 * receipt and then a voucher; the other two insert ASN rows directly and only create receipts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG.DB;
using eaAddIns;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// PSN import (MainForm "PSNImport"): pull ASNs and invoices through the PSN module (stubs/PSNPOExport, reading the
    /// vendor's documents from a folder made here), then create the PO receipt and the AP voucher from them.
    /// </summary>
    public class PSNImportTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the connection and user are set before
        /// every test, while the AddInTests class constructor runs only once.
        /// </summary>
        public PSNImportTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
            // MainForm looks for add-ins beside the program that started it: AddInTests sets one up.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AddInTests).TypeHandle);
        }

        static double Num(string sSQL) { return Convert.ToDouble(Connection.GetSingleDBValue(sSQL)); }

        /// <summary>
        /// Shows the import screen through MainForm and runs the steps on it one by one. Dialogs that come up meanwhile are
        /// answered: the pull dialog gets the date range and OK, message boxes are noted and closed.
        /// </summary>
        static List<string> RunScreen(params Action<Form>[] steps)
        {
            // The callback returns true only for the pull-parameters dialog it answered; the
            // yesterday-to-tomorrow range brackets the ASN and invoice dates, which are all
            // today's date.
            return TestUtils.RunScreen("PSNImport", "frmPSNImportMain", top =>
            {
                if (top.GetType().Name != "frmPSNASNPullParams") return false;
                Find<DateTimePicker>(top, "dtpFromDate").Value = DateTime.Today.AddDays(-1);
                Find<DateTimePicker>(top, "dtpToDate").Value = DateTime.Today.AddDays(1);
                Find<Button>(top, "cmdOK").PerformClick();
                return true;
            }, steps);
        }

        /// <summary>A press of a toolbar button, as the toolbar reports it.</summary>
        static Action<Form> Press(string sButton)
        {
            // The handler is invoked by reflection with the same sender and ItemClicked arguments
            // the toolbar would pass; Items[sButton] finds the item by its Name.
            return f =>
            {
                var tb = Find<ToolStrip>(f, "tbEditControls");
                f.GetType().GetMethod("tbEditControls_ButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(f, new object[] { tb, new ToolStripItemClickedEventArgs(tb.Items[sButton]) });
            };
        }

        [Fact]
        public void ASNs_and_an_invoice_are_pulled_then_received_into_a_PO_receipt_and_vouchered()
        {
            // The eight-character key keeps the item, PO, ASN and invoice numbers of this run
            // apart from rows left by earlier runs.
            string sKey = Guid.NewGuid().ToString("N").Substring(0, 8);
            string sToday = DateTime.Today.ToString("yyyy-MM-dd");
            // Random.Next(99999) yields 0 to 99998, so vendor IDs range from 700000 to 799998.
            int iVendor = 700000 + new Random().Next(99999);
            Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (" + iVendor + ", 'V" + sKey + "', 'PSN Vendor " + sKey + "')");
            Connection.Execute("INSERT INTO SHExportModulePSNVendors (VendorID, VendorName) VALUES (" + iVendor + ", 'PSN Vendor " + sKey + "')");
            int iItem = Seed("INSERT INTO ICItems (Item) VALUES ('I" + sKey + "')");
            Connection.Execute("INSERT INTO ICItemVendors (ItemID, VendorID, VendorItemNumber) VALUES (" + iItem + ", " + iVendor + ", 'VIN" + sKey + "')");
            // On-hand starts at zero in warehouse 1, so the later check of 6 equals exactly the
            // quantity received.
            Connection.Execute("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, QtyOnHand) VALUES (" + iItem + ", 1, 0)");
            int iPO = Seed("INSERT INTO POOrders (PONumber, VendorID, BranchID) VALUES ('P" + sKey + "', " + iVendor + ", 1)");
            int iDetail = Seed("INSERT INTO POOrderDetails (POID, ItemID, Description, Quantity, Price, WarehouseID) VALUES (" + iPO + ", " + iItem + ", 'Toner', 10, 5, 1)");

            // What the vendor sends: 6 of the 10 shipped plus 2 of an item not on the order; an invoice for the 6 with freight.
            string sDir = Path.Combine(Path.GetTempPath(), "psn" + sKey);
            Directory.CreateDirectory(sDir);
            // The files are named after the vendor ID; ASN fields run in the order the other tests
            // insert ASN columns: ASN number, date, PO number, vendor item number and shipped
            // quantity.
            File.WriteAllLines(Path.Combine(sDir, iVendor + ".asn.csv"), new[] {
                "A" + sKey + "," + sToday + ",P" + sKey + ",VIN" + sKey + ",6",
                "A" + sKey + "," + sToday + ",P" + sKey + ",OTHER,2" });
            File.WriteAllLines(Path.Combine(sDir, iVendor + ".inv.csv"), new[] {
                "N" + sKey + "," + sToday + ",P" + sKey + ",VIN" + sKey + ",Toner,6,42.00,0,0",
                "N" + sKey + "," + sToday + ",P" + sKey + ",FRT,Freight,1,9.00,1,0" });
            // Points the PSNPOExport module at the temporary folder; addString passes the path as
            // a parameter rather than inside the SQL text.
            var cmd = new SQLString("UPDATE SHExportModules SET ConfigString = [@Dir] WHERE ModuleName = 'PSNPOExport'");
            cmd.addString("Dir", sDir);
            Connection.Execute(cmd);
            // {0} is the column to read and {1} the vendor item number.
            string sASNs = "SELECT {0} FROM SHExportModulePSNASNs WHERE VendorID = " + iVendor + " AND ItemNumber = '{1}'";
            try
            {
                // The first run only pulls, so both ASN lines, including the one for OTHER, are
                // stored before anything is received.
                RunScreen(Press("PullFromPSN"));
                Assert.Equal(6, Num(string.Format(sASNs, "ShippedQuantity", "VIN" + sKey)));
                Assert.Equal(2, Num(string.Format(sASNs, "ShippedQuantity", "OTHER")));

                // msgs holds the texts of message boxes noted by RunScreen and is shown as the
                // failure text when no receipt was created.
                var msgs = RunScreen(Press("CheckAll"), Press("Create"));
                int iReceipt = Connection.GetSingleDBValueInt("SELECT ReceiptID FROM POReceiptDetails WHERE POID = " + iPO);
                Assert.True(iReceipt > 0, string.Join("\n", msgs));
                Assert.Equal(6, Num("SELECT Quantity FROM POReceiptDetails WHERE POID = " + iPO));
                Assert.Equal(6, Num("SELECT QtyReceived FROM POOrderDetails WHERE DetailID = " + iDetail));
                Assert.Equal(6, Num("SELECT QtyOnHand FROM ICItemWarehouses WHERE ItemID = " + iItem));
                Assert.Equal(6, Num(string.Format(sASNs, "Received", "VIN" + sKey)));
                // The line that matched nothing on the PO is marked unreceivable and noted on the receipt.
                Assert.Equal(2, Num(string.Format(sASNs, "UnReceivable", "OTHER")));
                Assert.Contains("OTHER", Connection.GetSingleDBValueString("SELECT Note FROM POReceiptNotes WHERE ReceiptID = " + iReceipt));

                // Invoices: invoice cost, freight capitalised onto the received line.
                msgs = RunScreen(f => Find<RadioButton>(f, "optInvoices").PerformClick(), f => Find<RadioButton>(f, "optUseInvoiceCost").PerformClick(),
                    f => Find<RadioButton>(f, "optCapFreightWH").PerformClick(), Press("PullFromPSN"), Press("CheckAll"), Press("Create"));
                int iVoucher = Connection.GetSingleDBValueInt("SELECT VoucherID FROM APVouchers WHERE InvoiceNumber = 'N" + sKey + "'");
                Assert.True(iVoucher > 0, string.Join("\n", msgs));
                Assert.Equal(iVendor, Connection.GetSingleDBValueInt("SELECT VendorID FROM APVouchers WHERE VoucherID = " + iVoucher));
                // Worked numbers: the item line's 42.00 over 6 units gives a price of 7, the FRT
                // line's 9.00 lands as freight on that line, and the total is 42 + 9 = 51.
                Assert.Equal(7.0, Num("SELECT Price FROM APVoucherPODetails WHERE VoucherID = " + iVoucher));
                Assert.Equal(9.0, Num("SELECT Freight FROM APVoucherPODetails WHERE VoucherID = " + iVoucher));
                Assert.Equal(51.0, Num("SELECT Total FROM APVouchers WHERE VoucherID = " + iVoucher));
                // The voucher invoices all 6 units received on the earlier receipt.
                Assert.Equal(6, Num("SELECT QtyInvoiced FROM POReceiptDetails WHERE ReceiptID = " + iReceipt));
                Assert.Equal(1, Num("SELECT Invoiced FROM SHExportModulePSNInvoices WHERE VendorID = " + iVendor + " AND ItemNumber = 'FRT'"));
            }
            finally { Directory.Delete(sDir, true); }
        }
    
        [Fact]
        public void Two_ASN_lines_of_one_item_are_both_received_on_its_PO_line()
        {
            string sKey = Guid.NewGuid().ToString("N").Substring(0, 8);
            int iVendor = 700000 + new Random().Next(99999);
            Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (" + iVendor + ", 'V" + sKey + "', 'PSN Vendor')");
            int iItem = Seed("INSERT INTO ICItems (Item) VALUES ('I" + sKey + "')");
            Connection.Execute("INSERT INTO ICItemVendors (ItemID, VendorID, VendorItemNumber) VALUES (" + iItem + ", " + iVendor + ", 'VIN" + sKey + "')");
            int iPO = Seed("INSERT INTO POOrders (PONumber, VendorID) VALUES ('P" + sKey + "', " + iVendor + ")");
            Connection.Execute("INSERT INTO POOrderDetails (POID, ItemID, Quantity, Price, WarehouseID) VALUES (" + iPO + ", " + iItem + ", 10, 5, 1)");
            // No files or pull here: two ASNs, A with 4 and B with 3 of the same vendor item, are
            // inserted directly against the one PO line of 10.
            Connection.Execute("INSERT INTO SHExportModulePSNASNs (VendorID, ASNNumber, ASNDate, PONumber, ItemNumber, ShippedQuantity) VALUES (" +
                iVendor + ", 'A', NOW(), 'P" + sKey + "', 'VIN" + sKey + "', 4), (" + iVendor + ", 'B', NOW(), 'P" + sKey + "', 'VIN" + sKey + "', 3)");

            RunScreen(Press("CheckAll"), Press("Create"));
            // SUM is used because the receipt may hold one or two detail rows; either way 4 + 3 =
            // 7 must be received.
            Assert.Equal(7, Num("SELECT SUM(Quantity) FROM POReceiptDetails WHERE POID = " + iPO));
            Assert.Equal(7, Num("SELECT SUM(Received) FROM SHExportModulePSNASNs WHERE ItemNumber = 'VIN" + sKey + "'"));
        }

        [Fact]
        public void A_serialized_line_is_left_off_the_receipt_and_its_whole_shipment_marked_unreceivable()
        {
            string sKey = Guid.NewGuid().ToString("N").Substring(0, 8);
            int iVendor = 700000 + new Random().Next(99999);
            Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (" + iVendor + ", 'V" + sKey + "', 'PSN Vendor')");
            // Serialized = 1 marks the first item; both items ship on the same ASN A, 3 serialized
            // units and 4 plain ones.
            int iSer = Seed("INSERT INTO ICItems (Item, Serialized) VALUES ('S" + sKey + "', 1)");
            int iPlain = Seed("INSERT INTO ICItems (Item) VALUES ('I" + sKey + "')");
            Connection.Execute("INSERT INTO ICItemVendors (ItemID, VendorID, VendorItemNumber) VALUES (" + iSer + ", " + iVendor + ", 'SER" + sKey + "'), (" + iPlain + ", " + iVendor + ", 'VIN" + sKey + "')");
            int iPO = Seed("INSERT INTO POOrders (PONumber, VendorID) VALUES ('P" + sKey + "', " + iVendor + ")");
            Connection.Execute("INSERT INTO POOrderDetails (POID, ItemID, Quantity, Price, WarehouseID) VALUES (" + iPO + ", " + iSer + ", 3, 100, 1), (" + iPO + ", " + iPlain + ", 4, 5, 1)");
            Connection.Execute("INSERT INTO SHExportModulePSNASNs (VendorID, ASNNumber, ASNDate, PONumber, ItemNumber, ShippedQuantity) VALUES (" +
                iVendor + ", 'A', NOW(), 'P" + sKey + "', 'SER" + sKey + "', 3), (" + iVendor + ", 'A', NOW(), 'P" + sKey + "', 'VIN" + sKey + "', 4)");

            RunScreen(Press("CheckAll"), Press("Create"));
            // Only the plain item's line is received; the serialized line's 3 units are all
            // unreceivable and none received.
            Assert.Equal(1, Num("SELECT COUNT(*) FROM POReceiptDetails WHERE POID = " + iPO));
            Assert.Equal(iPlain, Connection.GetSingleDBValueInt("SELECT ItemID FROM POReceiptDetails WHERE POID = " + iPO));
            Assert.Equal(3, Num("SELECT UnReceivable FROM SHExportModulePSNASNs WHERE ItemNumber = 'SER" + sKey + "'"));
            Assert.Equal(0, Num("SELECT Received FROM SHExportModulePSNASNs WHERE ItemNumber = 'SER" + sKey + "'"));
            // The note is found through the receipt that holds this PO's detail row.
            Assert.Contains("serial numbers", Connection.GetSingleDBValueString("SELECT n.Note FROM POReceiptNotes n INNER JOIN POReceiptDetails d ON d.ReceiptID = n.ReceiptID WHERE d.POID = " + iPO));
        }
    }
}
