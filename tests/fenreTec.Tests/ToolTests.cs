/*
 * Exercises the spreadsheet tools that fenreTec.SSI exposes. Each test first resets its own
 * FT-prefixed rows in the shared database, then builds a Workbook sheet, runs one tool and checks
 * both the cells the tool writes back and the database rows it leaves. Status text goes in the
 * column just right of a sheet's last header, so that column's index changes with the header
 * count. Tests that repeat an import check that the second run is refused without adding rows. The
 * last test checks that an unknown sheet name is rejected.
 */
using System;
using System.Linq;
using Xunit;

namespace fenreTec.Tests
{
    public class ToolTests
    {
        [Fact]
        public void ExcelRefresh_WritesTheRowsOfTheSheetsQuery()
        {
            // Deleting the FT- customers first keeps the test's rows at exactly these two, however
            // often it runs.
            Workbook.Exec("DELETE FROM ARCustomers WHERE CustomerNumber LIKE 'FT-%'");
            Workbook.Exec("INSERT INTO ARCustomers (CustomerNumber, CustomerName) VALUES ('FT-1', 'Fen Cafe'), ('FT-2', 'Tec Bakery')");
            Workbook wb = new Workbook();
            ExcelStandIn.Worksheet ws = wb.Excel.ActiveSheet;
            ws.CustomProperties.Add("Query", "SELECT CustomerNumber, CustomerName FROM ARCustomers");
            // AdditionalWhere narrows the query to the two FT- customers, so the sheet ends after
            // row 3: row 1 holds the column names, rows 2 and 3 the customers, and row 4 stays
            // empty.
            ws.CustomProperties.Add("AdditionalWhere", "CustomerNumber LIKE 'FT-%'");
            ws.CustomProperties.Add("Title", "Customers");

            wb.SSI.ExcelRefresh(wb.Excel, ws);

            // The Title property is expected to become the sheet's name.
            Assert.Equal("Customers", ws.Name);
            Assert.Equal("CustomerNumber", Workbook.Cell(ws, 1, 1));
            Assert.Equal("Tec Bakery", Workbook.Cell(ws, 3, 2));
            Assert.Null(Workbook.Cell(ws, 4, 1));
        }

        [Fact]
        public void GLImport_WritesBalancedEntries_AndMarksAnUnbalancedOne()
        {
            Workbook.Exec("DELETE FROM GLAccounts WHERE Account IN ('FT-1000', 'FT-4000')");
            Workbook.Exec("INSERT INTO GLAccounts (Account, Description) VALUES ('FT-1000', 'Cash'), ('FT-4000', 'Sales')");
            // Earlier FTJ entries are removed so that the count of one below sees only this run's
            // import.
            Workbook.Exec("DELETE FROM GLJournalEntries WHERE Reference LIKE 'FTJ%'");
            Workbook wb = new Workbook();
            // FTJ1 gives its dates as DateTime values and FTJ2 as text, so the import is fed both
            // forms. FTJ1 debits and credits 100 each, while FTJ2 debits 50 but credits only 40.
            ExcelStandIn.Worksheet ws = wb.Sheet("GL Import",
                new object[] { "Date", "Reference", "Account", "Description", "Debit", "Credit" },
                new object[] { new DateTime(2026, 3, 1), "FTJ1", "FT-1000", "Cash sale", 100.0, null },
                new object[] { new DateTime(2026, 3, 1), "FTJ1", "FT-4000", "Cash sale", null, 100.0 },
                new object[] { "2026-03-02", "FTJ2", "FT-1000", "Short", 50.0, null },
                new object[] { "2026-03-02", "FTJ2", "FT-4000", "Short", null, 40.0 });

            wb.SSI.GetGLImportObj().Import();

            // Column 7 is the status column, one past the six headers; row 2 is FTJ1's first line
            // and row 4 is FTJ2's first line.
            Assert.Equal("Imported", Workbook.Cell(ws, 2, 7));
            Assert.StartsWith("Entry FTJ2 does not balance", (string)Workbook.Cell(ws, 4, 7));
            // Only FTJ1 is written: the unbalanced FTJ2 adds no entry.
            Assert.Equal(1, Convert.ToInt32(Workbook.Value("SELECT COUNT(*) FROM GLJournalEntries WHERE Reference LIKE 'FTJ%'")));
            Assert.Equal(100m, Convert.ToDecimal(Workbook.Value("SELECT SUM(d.Credit) FROM GLJournalEntryDetails d JOIN GLJournalEntries e ON e.JournalEntryID = d.JournalEntryID WHERE e.Reference = 'FTJ1'")));

            // Running the same sheet again must not post FTJ1 twice; its status becomes the
            // already-entered message instead.
            wb.SSI.GetGLImportObj().Import();
            Assert.Equal("Entry FTJ1 is already entered.", Workbook.Cell(ws, 2, 7));
        }

        [Fact]
        public void APImport_MakesOneVoucherPerInvoice_AndRefusesARepeat()
        {
            Workbook.Exec("DELETE FROM APVendors WHERE VendorNumber = 'FT-V1'");
            // The vendor ID is given explicitly as one more than the current highest, starting at
            // 1 on an empty table.
            Workbook.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) SELECT COALESCE(MAX(VendorID), 0) + 1, 'FT-V1', 'Paper Co' FROM APVendors");
            Workbook.Exec("DELETE FROM GLAccounts WHERE Account = 'FT-6000'");
            Workbook.Exec("INSERT INTO GLAccounts (Account, Description) VALUES ('FT-6000', 'Supplies')");
            int iVendor = Convert.ToInt32(Workbook.Value("SELECT VendorID FROM APVendors WHERE VendorNumber = 'FT-V1'"));
            // [@p0] is the placeholder that Workbook.Exec fills from its first extra argument.
            Workbook.Exec("DELETE FROM APVouchers WHERE VendorID = [@p0]", iVendor);
            object[] aHeader = { "Vendor", "Invoice", "Date", "Account", "Amount", "Description" };
            // Both lines share vendor and invoice, so they are expected to make one voucher
            // totalling 30 + 12.5 = 42.5.
            object[] aLine1 = { "FT-V1", "INV-7", "2026-04-01", "FT-6000", 30.0, "Paper" };
            object[] aLine2 = { "FT-V1", "INV-7", "2026-04-01", "FT-6000", 12.5, "Toner" };

            Workbook wb = new Workbook();
            wb.Sheet("AP Import", aHeader, aLine1, aLine2);
            wb.SSI.GetAPImportObj().Import();
            Assert.Equal(42.5m, Convert.ToDecimal(Workbook.Value("SELECT Total FROM APVouchers WHERE VendorID = [@p0] AND InvoiceNumber = 'INV-7'", iVendor)));

            // A fresh workbook repeats one line of the same invoice. The refusal lands in status
            // column 7, after six headers, and the voucher count stays at one.
            Workbook wb2 = new Workbook();
            ExcelStandIn.Worksheet ws = wb2.Sheet("AP Import", aHeader, aLine1);
            wb2.SSI.GetAPImportObj().Import();
            Assert.Equal("Invoice INV-7 of this vendor is already entered.", Workbook.Cell(ws, 2, 7));
            Assert.Equal(1, Convert.ToInt32(Workbook.Value("SELECT COUNT(*) FROM APVouchers WHERE VendorID = [@p0]", iVendor)));
        }

        [Fact]
        public void MeterImport_AddsReadings_AndRefusesOneBelowTheLast()
        {
            Workbook.Exec("DELETE FROM SCEquipments WHERE EquipmentNumber = 'FT-EQ1'");
            Workbook.Exec("INSERT INTO SCEquipments (EquipmentNumber) VALUES ('FT-EQ1')");
            Workbook.Exec("DELETE FROM MTMeterTypes WHERE MeterType = 'FT-Black'");
            Workbook.Exec("INSERT INTO MTMeterTypes (MeterType) VALUES ('FT-Black')");
            // This meter is the equipment and meter type pair that the sheet's EquipmentNumber and
            // MeterType columns name.
            Workbook.Exec("INSERT INTO MTMeters (EquipmentID, MeterTypeID) SELECT e.EquipmentID, t.MeterTypeID FROM SCEquipments e, MTMeterTypes t " +
                          "WHERE e.EquipmentNumber = 'FT-EQ1' AND t.MeterType = 'FT-Black'");
            Workbook wb = new Workbook();
            ExcelStandIn.Worksheet ws = wb.Sheet("March reads",
                new object[] { "EquipmentNumber", "MeterType", "Reading", "Date" },
                new object[] { "FT-EQ1", "FT-Black", 1500.0, "2026-03-31" });
            ISSIMeterImport tool = wb.SSI.GetMeterImportObj();
            // GetSourcesList is expected to offer only the sheet just added.
            Assert.Equal(new[] { "March reads" }, tool.GetSourcesList());
            tool.Import("March reads");
            // Status lands in column 5, one past the four headers.
            Assert.Equal("Imported", Workbook.Cell(ws, 2, 5));

            // Lowering the reading below the stored 1500 makes the next import refuse it, so the
            // stored maximum stays at 1500.
            ws.Cells[2, 3].Value = 1200.0;
            tool.ImportList("March reads");
            Assert.StartsWith("Reading 1200 is below", (string)Workbook.Cell(ws, 2, 5));
            Assert.Equal(1500m, Convert.ToDecimal(Workbook.Value("SELECT MAX(r.Display) FROM MTMeterReadings r JOIN MTMeters m ON m.MeterID = r.MeterID " +
                "JOIN SCEquipments e ON e.EquipmentID = m.EquipmentID WHERE e.EquipmentNumber = 'FT-EQ1'")));
        }

        [Fact]
        public void ItemImport_ItemsThenVendors_UpdatesByKey_AndExportsBack()
        {
            Workbook.Exec("DELETE FROM ICItems WHERE Item LIKE 'FT-IT%'");
            Workbook.Exec("DELETE FROM APVendors WHERE VendorNumber = 'FT-V2'");
            Workbook.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) SELECT COALESCE(MAX(VendorID), 0) + 1, 'FT-V2', 'Parts Inc' FROM APVendors");
            Workbook wb = new Workbook();
            // FT-IT1 appears twice, and the second row is expected to update the first by key
            // rather than add an item; the description and count checks below confirm this.
            ExcelStandIn.Worksheet wsItems = wb.Sheet(SSIItemImport.IC_ITEMS,
                new object[] { "Item", "Description" },
                new object[] { "FT-IT1", "Drum" },
                new object[] { "FT-IT1", "Drum unit" });
            // FT-IT9 is never created, so its vendor row must be refused.
            ExcelStandIn.Worksheet wsVendors = wb.Sheet(SSIItemImport.IC_ITEM_VENDORS,
                new object[] { "Item", "Vendor", "mfgNumber" },
                new object[] { "FT-IT1", "FT-V2", "MFG-9" },
                new object[] { "FT-IT9", "FT-V2", "MFG-0" });
            ISSIItemImport tool = wb.SSI.GetItemImportObj();

            // Items are imported before vendors, so FT-IT1 exists when its vendor row is read.
            tool.Import(SSIItemImport.IC_ITEMS);
            tool.Import(SSIItemImport.IC_ITEM_VENDORS);

            Assert.Equal("Drum unit", Workbook.Value("SELECT Description FROM ICItems WHERE Item = 'FT-IT1'"));
            Assert.Equal(1, Convert.ToInt32(Workbook.Value("SELECT COUNT(*) FROM ICItems WHERE Item = 'FT-IT1'")));
            // Column 4 is the status column, after the three vendor headers.
            Assert.Equal("Item \"FT-IT9\" does not exist.", Workbook.Cell(wsVendors, 3, 4));
            Assert.Equal("MFG-9", Workbook.Value("SELECT iv.mfgNumber FROM ICItemVendors iv JOIN ICItems i ON i.ItemID = iv.ItemID WHERE i.Item = 'FT-IT1'"));

            // Clear empties the data rows. Export then writes the headers back and one row per
            // ICItemVendors record, so rows 2 through iRows + 1 are searched for the vendor.
            tool.Clear(SSIItemImport.IC_ITEM_VENDORS);
            Assert.Null(Workbook.Cell(wsVendors, 2, 1));
            tool.Export(SSIItemImport.IC_ITEM_VENDORS);
            Assert.Equal("Vendor", Workbook.Cell(wsVendors, 1, 2));
            int iRows = Convert.ToInt32(Workbook.Value("SELECT COUNT(*) FROM ICItemVendors"));
            Assert.Contains("FT-V2", Enumerable.Range(2, iRows).Select(r => Workbook.Cell(wsVendors, r, 2)));
        }

        [Fact]
        public void DataImportExport_AddsVendorsWithNewIDs_AndIgnoresAnUnknownSheet()
        {
            Workbook.Exec("DELETE FROM APVendors WHERE VendorNumber IN ('FT-V3', 'FT-V4')");
            Workbook wb = new Workbook();
            // The third row has no VendorNumber and must be refused, while the other two are added
            // with distinct VendorIDs.
            ExcelStandIn.Worksheet ws = wb.Sheet("APVendors",
                new object[] { "VendorNumber", "VendorName" },
                new object[] { "FT-V3", "Ink Ltd" },
                new object[] { "FT-V4", "Toner Ltd" },
                new object[] { null, "No number" });
            ISSIDataImportExport tool = wb.SSI.GetDataImportExportObj();

            tool.Import("APVendors");
            // An unknown sheet passes without an exception; the test would fail if Import threw
            // here.
            tool.Import("No such sheet");

            // Column 3 holds status, after the two headers.
            Assert.Equal("VendorNumber is required.", Workbook.Cell(ws, 4, 3));
            Assert.Equal(2, Convert.ToInt32(Workbook.Value("SELECT COUNT(DISTINCT VendorID) FROM APVendors WHERE VendorNumber IN ('FT-V3', 'FT-V4')")));
        }

        [Fact]
        public void ClearOfAnUnknownSheet_IsRefusedWithItsName()
        {
            Workbook wb = new Workbook();
            // Clear, unlike Import above, throws for a missing sheet and names it in the message.
            Exception ex = Assert.ThrowsAny<Exception>(() => wb.SSI.GetItemImportObj().Clear("Missing"));
            Assert.Contains("no sheet named \"Missing\"", ex.Message);
        }
    }
}
