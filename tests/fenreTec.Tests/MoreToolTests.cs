/*
 * Runs the other spreadsheet tools, each fetched from its factory on wb.SSI, against the database
 * tables. Each test seeds its rows with the helpers below, builds a sheet with Workbook.Sheet,
 * runs the tool, then checks tables through V and the sheet through Workbook.Cell. Many tests give
 * one good and one bad row, and read the bad row's message from the column just after its data.
 * The helpers built on INSERT ... SELECT find nothing, and so insert nothing, unless Item,
 * Warehouse, Customer or Contract has already made the rows they look up.
 */
using System;
using Xunit;

namespace fenreTec.Tests
{
    /// <summary>The other tools, each from its SSI factory on a sheet made here.</summary>
    public class MoreToolTests
    {
        private static object V(string sSQL, params object[] a) { return Workbook.Value(sSQL, a); }
        /// <summary>
        /// Same as V, but through Workbook.Exec, with no result.
        /// </summary>
        private static void X(string sSQL, params object[] a) { Workbook.Exec(sSQL, a); }
        /// <summary>
        /// Turns a list of cells into one sheet row for Workbook.Sheet. The first row given is the
        /// header.
        /// </summary>
        private static object[] R(params object[] a) { return a; }

        /// <summary>
        /// Each seed helper deletes by its key before inserting, so a rerun starts from the same
        /// single row rather than adding another.
        /// </summary>
        private static void Item(string sItem) { X("DELETE FROM ICItems WHERE Item = [@p0]", sItem); X("INSERT INTO ICItems (Item, Description) VALUES ([@p0], 'test')", sItem); }
        private static void Warehouse(string sWh) { X("DELETE FROM ICWarehouses WHERE Warehouse = [@p0]", sWh); X("INSERT INTO ICWarehouses (Warehouse) VALUES ([@p0])", sWh); }
        private static void Customer(string sNo) { X("DELETE FROM ARCustomers WHERE CustomerNumber = [@p0]", sNo); X("INSERT INTO ARCustomers (CustomerNumber, CustomerName) VALUES ([@p0], [@p0])", sNo); }
        /// <summary>
        /// Links the new equipment to the customer by looking up CustomerID. If the customer number
        /// is unknown the SELECT yields no row and no equipment is made.
        /// </summary>
        private static void Equipment(string sNo, string sCustomer)
        {
            X("DELETE FROM SCEquipments WHERE EquipmentNumber = [@p0]", sNo);
            X("INSERT INTO SCEquipments (EquipmentNumber, CustomerID) SELECT [@p0], CustomerID FROM ARCustomers WHERE CustomerNumber = [@p1]", sNo, sCustomer);
        }
        /// <summary>
        /// Adds the stock row for one item in one warehouse, with quantity and unit cost. The cross
        /// join is narrowed to exactly that pair, so it inserts one row, or none if either name is
        /// missing. It does not delete first, unlike the other helpers.
        /// </summary>
        private static void Stock(string sItem, string sWh, double dQty, double dCost)
        {
            X("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, QtyOnHand, UnitCost) SELECT i.ItemID, w.WarehouseID, [@p2], [@p3] FROM ICItems i, ICWarehouses w " +
              "WHERE i.Item = [@p0] AND w.Warehouse = [@p1]", sItem, sWh, dQty, dCost);
        }
        /// <summary>
        /// Reads QtyOnHand for one item and warehouse by name. Callers compare it as a decimal.
        /// </summary>
        private static decimal OnHand(string sItem, string sWh)
        {
            return Convert.ToDecimal(V("SELECT iw.QtyOnHand FROM ICItemWarehouses iw JOIN ICItems i ON i.ItemID = iw.ItemID JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID " +
                "WHERE i.Item = [@p0] AND w.Warehouse = [@p1]", sItem, sWh));
        }
        /// <summary>
        /// Like Equipment, this takes CustomerID from the customer number, so Customer must run
        /// first.
        /// </summary>
        private static void Contract(string sNo, string sCustomer)
        {
            X("DELETE FROM SCContracts WHERE ContractNumber = [@p0]", sNo);
            X("INSERT INTO SCContracts (ContractNumber, CustomerID) SELECT [@p0], CustomerID FROM ARCustomers WHERE CustomerNumber = [@p1]", sNo, sCustomer);
        }
        /// <summary>
        /// Builds an invoice whose Total and Due both equal dDue, billed to the customer.
        /// </summary>
        private static void Invoice(string sNo, string sCustomer, string sContract, double dDue)
        {
            X("DELETE FROM ARInvoices WHERE InvoiceNumber = [@p0]", sNo);
            // InvoiceID is set by hand as the highest existing ID plus one, or 1 on an empty
            // table. A null contract becomes "", which matches no ContractNumber, so MIN yields
            // NULL and the invoice has no contract.
            X("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, ContractID, Total, Due) SELECT (SELECT COALESCE(MAX(InvoiceID), 0) + 1 FROM ARInvoices), [@p0], " +
              "c.CustomerID, (SELECT MIN(ContractID) FROM SCContracts WHERE ContractNumber = [@p2]), [@p3], [@p3] FROM ARCustomers c WHERE c.CustomerNumber = [@p1]",
              sNo, sCustomer, sContract ?? "", dDue);
        }

        [Fact]
        public void ItemContractRates_RateByContractType()
        {
            Item("FM-IT1");
            // Only "FM Gold" is created, so the "FM Silver" row must be refused.
            X("DELETE FROM SCContractTypes WHERE Description = 'FM Gold'");
            X("INSERT INTO SCContractTypes (Description) VALUES ('FM Gold')");
            Workbook wb = new Workbook();
            var ws = wb.Sheet(SSIItemContractRatesImport.IC_ITEM_RATE, R("Item", "ContractType", "Rate"), R("FM-IT1", "FM Gold", 0.012), R("FM-IT1", "FM Silver", 0.02));
            wb.SSI.GetItemContractRatesImportObj().Import(SSIItemContractRatesImport.IC_ITEM_RATE);
            // The good row's rate is stored. The bad row's message goes to column 4, the one after
            // its three data columns.
            Assert.Equal(0.012m, Convert.ToDecimal(V("SELECT r.Rate FROM ICItemContractRates r JOIN ICItems i ON i.ItemID = r.ItemID WHERE i.Item = 'FM-IT1'")));
            Assert.Equal("ContractType \"FM Silver\" does not exist.", Workbook.Cell(ws, 3, 4));
        }

        [Fact]
        public void VoidInvoices_VoidsContractBillingsOnly()
        {
            Customer("FM-C1");
            Contract("FM-K1", "FM-C1");
            Invoice("FM-I1", "FM-C1", "FM-K1", 80);
            // FM-I2 has no contract, so voiding it is refused while FM-I1 is voided.
            Invoice("FM-I2", "FM-C1", null, 20);
            Workbook wb = new Workbook();
            var ws = wb.Sheet(SSISCBillingsAndAccrualsUtil.SC_BILLINGS_VOID, R("InvoiceNumber", "Reason"), R("FM-I1", "Billed twice"), R("FM-I2", "Wrong"));
            wb.SSI.GetSCBillingsAndAccrualsUtilObj().Import(SSISCBillingsAndAccrualsUtil.SC_BILLINGS_VOID);
            Assert.True(Convert.ToBoolean(V("SELECT Voided FROM ARInvoices WHERE InvoiceNumber = 'FM-I1'")));
            Assert.Equal("Invoice FM-I2 is not a contract billing.", Workbook.Cell(ws, 3, 3));
        }

        [Fact]
        public void BillCodes_PartsServiceCodes_KeepCoverageType()
        {
            X("DELETE FROM SCBillCodes WHERE Description = 'FM-BC'");
            X("INSERT INTO SCBillCodes (Description) VALUES ('FM-BC')");
            Workbook wb = new Workbook();
            wb.Sheet(SSISCBillCodesUtil.PARTSCOVERAGECODES_SERVICECODES, R("BillCode", "ServiceCode", "Covered"), R("FM-BC", "PM", "Y"));
            // Importing the same sheet twice checks that it does not add a second row.
            wb.SSI.GetSCBillCodesUtilObj().Import(SSISCBillCodesUtil.PARTSCOVERAGECODES_SERVICECODES);
            wb.SSI.GetSCBillCodesUtilObj().Import(SSISCBillCodesUtil.PARTSCOVERAGECODES_SERVICECODES);
            // "P1" is the lowest CoverageType "P" joined with a count of 1. So "Covered" = "Y" is
            // stored as P, and the second import left a single row.
            Assert.Equal("P1", V("SELECT CONCAT(MIN(x.CoverageType), COUNT(*)) FROM SCBillCodeServiceCodes x JOIN SCBillCodes b ON b.BillCodeID = x.BillCodeID WHERE b.Description = 'FM-BC'"));
        }

        [Fact]
        public void Transfers_MoveStock_AndRefuseMoreThanOnHand()
        {
            Item("FM-IT2"); Warehouse("FM-W1"); Warehouse("FM-W2");
            // Starts with 5 on hand at FM-W1.
            Stock("FM-IT2", "FM-W1", 5, 10);
            Workbook wb = new Workbook();
            var ws = wb.Sheet("Transfers", R("Item", "FromWarehouse", "ToWarehouse", "Quantity"), R("FM-IT2", "FM-W1", "FM-W2", 3.0), R("FM-IT2", "FM-W1", "FM-W2", 3.0));
            // Process is given a transaction date. Rows are applied in order: the first moves 3,
            // leaving 2 at FM-W1 and 3 at FM-W2. The second also asks for 3 while only 2 remain,
            // so it is refused.
            wb.SSI.GetTransfersToolObj().Process(new DateTime(2026, 5, 1));
            Assert.Equal(2m, OnHand("FM-IT2", "FM-W1"));
            Assert.Equal(3m, OnHand("FM-IT2", "FM-W2"));
            Assert.StartsWith("Warehouse FM-W1 does not have 3", (string)Workbook.Cell(ws, 3, 5));
        }

        [Fact]
        public void CountSheet_ExportCountPost_CorrectsByTheDifference()
        {
            Item("FM-IT3"); Warehouse("FM-W3");
            Stock("FM-IT3", "FM-W3", 10, 1);
            // Marks every count batch already in the data as posted before the export.
            X("UPDATE ICCountBatches SET Posted = 1");
            Workbook wb = new Workbook();
            var ws = wb.Sheet("Count");
            ISSICountSheetTool tool = wb.SSI.GetCountSheetToolObj();
            Assert.True(tool.ExportBatch());
            // ExportBatch lists many items, so the row holding FM-IT3 in column 2 is searched for.
            int iRow = 2;
            while (!"FM-IT3".Equals(Workbook.Cell(ws, iRow, 2))) iRow++;
            // Fills the counted quantity in column 5 for every exported row, copying column 4 so
            // those rows show no difference. FM-IT3 alone gets 7 against its 10. The loop stops at
            // the first empty cell in column 1.
            for (int r = 2; Workbook.Cell(ws, r, 1) != null; r++) ws.Cells[r, 5].Value = r == iRow ? 7.0 : Convert.ToDouble(Workbook.Cell(ws, r, 4));
            // Raises on-hand from 10 to 11 after the export. If the import set the count outright
            // the result would be 7. Applying the difference gives 11 + (7 − 10) = 8, which is
            // what the test expects.
            X("UPDATE ICItemWarehouses SET QtyOnHand = QtyOnHand + 1 WHERE ItemID = (SELECT ItemID FROM ICItems WHERE Item = 'FM-IT3')");
            Assert.True(tool.ImportBatch());
            tool.ImportCount();
            Assert.Equal(8m, OnHand("FM-IT3", "FM-W3"));
            // Importing the same count a second time must throw.
            Assert.ThrowsAny<Exception>(() => tool.ImportCount());
        }

        [Fact]
        public void DataUpgrade55_MigrateThenAssignEquipmentContacts()
        {
            Customer("FM-C2");
            Equipment("FM-E2", "FM-C2");
            // Removes any existing contact of that name, so the migration has to create it from
            // the DecisionMaker text.
            X("DELETE FROM CMContacts WHERE Contact = 'Ann Lee'");
            X("UPDATE SCEquipments SET DecisionMaker = 'Ann Lee' WHERE EquipmentNumber = 'FM-E2'");
            Workbook wb = new Workbook();
            wb.Sheet("Migrate Contacts");
            wb.Sheet("Equipment Contacts");
            // Export then Import on "Migrate Contacts" creates the contacts. Importing "Equipment
            // Contacts" then sets the equipment's ContactID.
            ISSIDataUpgrade55 tool = wb.SSI.GetDataUpgrade55();
            tool.Export("Migrate Contacts");
            tool.Import("Migrate Contacts");
            tool.Import("Equipment Contacts");
            Assert.Equal("Ann Lee", V("SELECT k.Contact FROM SCEquipments e JOIN CMContacts k ON k.ContactID = e.ContactID WHERE e.EquipmentNumber = 'FM-E2'"));
            // Validate is given a sheet name that was never made. The test asserts nothing here,
            // so it passes as long as the call does not throw.
            tool.Validate("No such sheet");
        }

        [Fact]
        public void EquipmentHierarchy_RefusesACycle()
        {
            Customer("FM-C3");
            Equipment("FM-E3A", "FM-C3");
            Equipment("FM-E3B", "FM-C3");
            Workbook wb = new Workbook();
            var ws = wb.Sheet("SCEquipments", R("EquipmentNumber", "ParentEquipment"), R("FM-E3B", "FM-E3A"));
            ISSIEquipAndCustUtil tool = wb.SSI.GetEquipAndCustUtilObj();
            // The first import puts FM-E3B under FM-E3A.
            tool.Import("SCEquipments");
            // The row is rewritten to put FM-E3A under FM-E3B. That would close a loop, so the
            // second import refuses it and FM-E3B keeps FM-E3A as its parent.
            ws.Cells[2, 1].Value = "FM-E3A";
            ws.Cells[2, 2].Value = "FM-E3B";
            tool.Import("SCEquipments");
            Assert.Equal("FM-E3A cannot be placed under itself or under one of its own.", Workbook.Cell(ws, 2, 3));
            Assert.Equal("FM-E3A", V("SELECT p.EquipmentNumber FROM SCEquipments e JOIN SCEquipments p ON p.EquipmentID = e.ParentEquipmentID WHERE e.EquipmentNumber = 'FM-E3B'"));
        }

        [Fact]
        public void CustomerMerge_MovesReferencesAndDeletesTheOld()
        {
            Customer("FM-C4A"); Customer("FM-C4B");
            Equipment("FM-E4", "FM-C4A");
            Workbook wb = new Workbook();
            // Equipment FM-E4 belongs to FM-C4A. After the merge it must point at FM-C4B, and
            // FM-C4A must be gone.
            wb.Sheet("Merge", R("From", "To"), R("FM-C4A", "FM-C4B"));
            wb.SSI.GetARCustomerMergeObj().Merge();
            Assert.Equal("FM-C4B", V("SELECT c.CustomerNumber FROM SCEquipments e JOIN ARCustomers c ON c.CustomerID = e.CustomerID WHERE e.EquipmentNumber = 'FM-E4'"));
            Assert.Equal(0, Convert.ToInt32(V("SELECT COUNT(*) FROM ARCustomers WHERE CustomerNumber = 'FM-C4A'")));
        }

        [Fact]
        public void ItemMerge_RefusesAChain()
        {
            Item("FM-IT5A"); Item("FM-IT5B"); Item("FM-IT5C");
            Workbook wb = new Workbook();
            // Row 2 merges A into B while row 3 merges B away into C. Row 2 is flagged because its
            // target would not survive. Row 3 alone is fine, so Validate marks it "OK".
            var ws = wb.Sheet("Merge", R("From", "To"), R("FM-IT5A", "FM-IT5B"), R("FM-IT5B", "FM-IT5C"));
            wb.SSI.GetICItemMergeObj().Validate();
            Assert.Equal("FM-IT5B is itself merged away on this sheet.", Workbook.Cell(ws, 2, 3));
            Assert.Equal("OK", Workbook.Cell(ws, 3, 3));
        }

        [Fact]
        public void ContactMerge_RefusesContactsOfTwoCustomers()
        {
            Customer("FM-C6A"); Customer("FM-C6B");
            X("INSERT INTO CMContacts (CustomerID, Contact) SELECT CustomerID, 'Bo' FROM ARCustomers WHERE CustomerNumber IN ('FM-C6A', 'FM-C6B')");
            // Two contacts with the same name are made, one under each customer. MAX takes the
            // newest one for each.
            object[] aIDs = { V("SELECT MAX(k.ContactID) FROM CMContacts k JOIN ARCustomers c ON c.CustomerID = k.CustomerID WHERE c.CustomerNumber = 'FM-C6A'"),
                              V("SELECT MAX(k.ContactID) FROM CMContacts k JOIN ARCustomers c ON c.CustomerID = k.CustomerID WHERE c.CustomerNumber = 'FM-C6B'") };
            Workbook wb = new Workbook();
            // The IDs go onto the sheet as doubles, the numeric type the sheet cells are given in
            // this file.
            var ws = wb.Sheet("Merge", R("From", "To"), R(Convert.ToDouble(aIDs[0]), Convert.ToDouble(aIDs[1])));
            wb.SSI.GetCMContactMergeObj().Merge();
            Assert.Equal("The two contacts belong to different customers.", Workbook.Cell(ws, 2, 3));
        }

        [Fact]
        public void CustomProperties_RowsAndColumns_OnlyDefinedProperties()
        {
            Customer("FM-C7");
            X("DELETE FROM SHCustomProperties WHERE TableName = 'ARCustomers'");
            // Only Region and Rep are defined for ARCustomers, so the "Colour" row is refused in
            // column 4.
            X("INSERT INTO SHCustomProperties (TableName, PropertyName) VALUES ('ARCustomers', 'Region'), ('ARCustomers', 'Rep')");
            Workbook wb = new Workbook();
            var ws = wb.Sheet("ARCustomers", R("CustomerNumber", "Property", "Value"), R("FM-C7", "Region", "North"), R("FM-C7", "Colour", "Red"));
            wb.SSI.GetCustomPropertiesObj().Import("ARCustomers");
            Assert.Equal("Property \"Colour\" is not defined for ARCustomers.", Workbook.Cell(ws, 3, 4));

            Workbook wb2 = new Workbook();
            // In this second layout each defined property is a column. Import writes South and
            // Kim, and Export reads them back onto the sheet.
            var ws2 = wb2.Sheet("ARCustomers", R("CustomerNumber", "Region", "Rep"), R("FM-C7", "South", "Kim"));
            ISSICustomProps props = wb2.SSI.GetCustomPropsObj();
            props.Import("ARCustomers");
            props.Export("ARCustomers");
            // Export may list other customers, so FM-C7's row is searched for in column 1.
            int r = 2;
            while (!"FM-C7".Equals(Workbook.Cell(ws2, r, 1))) r++;
            Assert.Equal("South", Workbook.Cell(ws2, r, 2));
            Assert.Equal("Kim", Workbook.Cell(ws2, r, 3));
        }

        [Fact]
        public void ARPostPayments_OneCheckLowersWhatInvoicesOwe()
        {
            Customer("FM-C8");
            Invoice("FM-I8A", "FM-C8", null, 100);
            Invoice("FM-I8B", "FM-C8", null, 50);
            Workbook wb = new Workbook();
            var ws = wb.Sheet("Payments", R("Customer", "CheckNumber", "Date", "InvoiceNumber", "Amount"),
                R("FM-C8", "1001", "2026-05-02", "FM-I8A", 60.0), R("FM-C8", "1001", "2026-05-02", "FM-I8B", 70.0));
            wb.SSI.GetARPostPaymentsObj().PostPayments();
            Assert.Equal(40m, Convert.ToDecimal(V("SELECT Due FROM ARInvoices WHERE InvoiceNumber = 'FM-I8A'")));
            Assert.Equal("Invoice FM-I8B owes less than is paid on it.", Workbook.Cell(ws, 3, 6));
            // Only the accepted 60 is recorded as paid to the customer; the refused 70 is not.
            Assert.Equal(60m, Convert.ToDecimal(V("SELECT SUM(p.Amount) FROM ARPayments p JOIN ARCustomers c ON c.CustomerID = p.CustomerID WHERE c.CustomerNumber = 'FM-C8'")));
        }

        [Fact]
        public void MailFinanceRemit_PaysEachInvoicesOwnCustomer()
        {
            Customer("FM-C9A"); Customer("FM-C9B");
            Invoice("FM-I9A", "FM-C9A", null, 10);
            Invoice("FM-I9B", "FM-C9B", null, 20);
            Workbook wb = new Workbook();
            // The sheet has no customer column, and check 77 pays invoices of two customers. Two
            // payment rows are expected, one for each invoice's own customer.
            wb.Sheet("Remit", R("CheckNumber", "Date", "InvoiceNumber", "Amount"), R("77", "2026-05-03", "FM-I9A", 10.0), R("77", "2026-05-03", "FM-I9B", 20.0));
            wb.SSI.GetMailFinanceRemitObj().PostPayments();
            Assert.Equal(2, Convert.ToInt32(V("SELECT COUNT(*) FROM ARPayments p JOIN ARCustomers c ON c.CustomerID = p.CustomerID WHERE c.CustomerNumber LIKE 'FM-C9%' AND p.CheckNumber = '77'")));
        }

        [Fact]
        public void Devaluation_LowersCost_RefusesARaise()
        {
            Item("FM-IT10"); Warehouse("FM-W10");
            // Unit cost starts at 25.
            Stock("FM-IT10", "FM-W10", 4, 25);
            Workbook wb = new Workbook();
            // A new cost of 30 would raise the cost, so the row is refused.
            var ws = wb.Sheet("Devalue", R("Item", "Warehouse", "NewCost"), R("FM-IT10", "FM-W10", 30.0));
            ISSIInventoryDevaluation tool = wb.SSI.GetInventoryDevaluationObj();
            tool.DevalueInventory();
            Assert.StartsWith("NewCost is above", (string)Workbook.Cell(ws, 2, 4));
            // The same sheet row is lowered to 15 and run again. The cost becomes 15, and the
            // devaluation keeps the old 25.
            ws.Cells[2, 3].Value = 15.0;
            tool.DevalueInventory();
            Assert.Equal(15m, Convert.ToDecimal(V("SELECT iw.UnitCost FROM ICItemWarehouses iw JOIN ICItems i ON i.ItemID = iw.ItemID WHERE i.Item = 'FM-IT10'")));
            Assert.Equal(25m, Convert.ToDecimal(V("SELECT d.OldCost FROM ICDevaluations d JOIN ICItems i ON i.ItemID = d.ItemID WHERE i.Item = 'FM-IT10'")));
        }

        [Fact]
        public void EquipItemAndModelUpdate_SetTheirIDs()
        {
            Customer("FM-C11"); Equipment("FM-E11", "FM-C11"); Item("FM-IT11");
            X("DELETE FROM ICModels WHERE Model = 'FM-M11'");
            X("INSERT INTO ICModels (Model) VALUES ('FM-M11')");
            Workbook wb = new Workbook();
            wb.Sheet("Equip", R("EquipmentNumber", "Item"), R("FM-E11", "FM-IT11"));
            // First the equipment is linked to the item, then the item to the model. The final
            // query follows both links.
            wb.SSI.GetEquipItemUpdateObj().Update();
            wb.Sheet("Models", R("Item", "Model"), R("FM-IT11", "FM-M11"));
            wb.SSI.GetModelUpdateObj().Import();
            Assert.Equal("FM-M11", V("SELECT m.Model FROM SCEquipments e JOIN ICItems i ON i.ItemID = e.ItemID JOIN ICModels m ON m.ModelID = i.ModelID WHERE e.EquipmentNumber = 'FM-E11'"));
        }

        [Fact]
        public void POReceipt_ReceivesIntoStock_NoMoreThanOpen()
        {
            Item("FM-IT12"); Warehouse("FM-W12");
            X("DELETE FROM POOrders WHERE PONumber = 'FM-PO12'");
            X("INSERT INTO POOrders (PONumber) VALUES ('FM-PO12')");
            // The PO has a single line for 5 of the item.
            X("INSERT INTO POOrderDetails (POID, ItemID, Quantity) SELECT o.POID, i.ItemID, 5 FROM POOrders o, ICItems i WHERE o.PONumber = 'FM-PO12' AND i.Item = 'FM-IT12'");
            Workbook wb = new Workbook();
            var ws = wb.Sheet("Receipts", R("PONumber", "Item", "Warehouse", "Quantity"), R("FM-PO12", "FM-IT12", "FM-W12", 4.0));
            ISSIPOReceiptImport tool = wb.SSI.GetPOReceiptImportObj();
            // The same row is imported twice. The first receipt takes 4 of the 5 on order. The
            // second asks for 4 again with 1 open, so it is refused and on-hand stays 4.
            tool.Import("Receipts");
            tool.Import("Receipts");
            Assert.Equal(4m, OnHand("FM-IT12", "FM-W12"));
            Assert.Equal("Only 1 of the item is still open on the PO.", Workbook.Cell(ws, 2, 5));
        }

        [Fact]
        public void TransferSerializedItems_MovesTheUnitAndOneOfStock()
        {
            Item("FM-IT13"); Warehouse("FM-W13A"); Warehouse("FM-W13B");
            // The one unit on hand at FM-W13A matches the serial number placed there next.
            Stock("FM-IT13", "FM-W13A", 1, 100);
            X("DELETE FROM ICSerialNumbers WHERE SerialNumber = 'FM-SN13'");
            X("INSERT INTO ICSerialNumbers (SerialNumber, ItemID, WarehouseID) SELECT 'FM-SN13', i.ItemID, w.WarehouseID FROM ICItems i, ICWarehouses w WHERE i.Item = 'FM-IT13' AND w.Warehouse = 'FM-W13A'");
            Workbook wb = new Workbook();
            wb.Sheet("Serials", R("SerialNumber", "ToWarehouse"), R("FM-SN13", "FM-W13B"));
            // Moving the serial number must both re-home it and move one unit of stock to FM-W13B.
            wb.SSI.GetTransferSerializedItemsObj().Import();
            Assert.Equal(1m, OnHand("FM-IT13", "FM-W13B"));
            Assert.Equal("FM-W13B", V("SELECT w.Warehouse FROM ICSerialNumbers s JOIN ICWarehouses w ON w.WarehouseID = s.WarehouseID WHERE s.SerialNumber = 'FM-SN13'"));
        }

        [Fact]
        public void InventoryBinUpdate_OnlyStockedItems()
        {
            Item("FM-IT14"); Warehouse("FM-W14"); Warehouse("FM-W14X");
            // Only FM-W14 has a stock row for the item. FM-W14X exists as a warehouse but does not
            // stock it, so the bin for that row is refused.
            Stock("FM-IT14", "FM-W14", 1, 1);
            Workbook wb = new Workbook();
            var ws = wb.Sheet("Bins", R("Item", "Warehouse", "Bin"), R("FM-IT14", "FM-W14", "A-01"), R("FM-IT14", "FM-W14X", "B-02"));
            wb.SSI.GetInventoryBinUpdateObj().Update("Bins");
            Assert.Equal("A-01", V("SELECT iw.DefaultBin FROM ICItemWarehouses iw JOIN ICItems i ON i.ItemID = iw.ItemID WHERE i.Item = 'FM-IT14'"));
            Assert.Equal("Item FM-IT14 is not stocked in warehouse FM-W14X.", Workbook.Cell(ws, 3, 4));
        }

        [Fact]
        public void SCEquipmentAndContractLeases_FromTheActiveSheet()
        {
            Customer("FM-C15");
            Contract("FM-K15", "FM-C15");
            // The equipment is removed first, so the import has to create it.
            X("DELETE FROM SCEquipments WHERE EquipmentNumber = 'FM-E15'");
            Workbook wb = new Workbook();
            wb.Sheet("Equipment", R("EquipmentNumber", "Customer", "SerialNumber"), R("FM-E15", "FM-C15", "SN-15"));
            wb.SSI.GetSCEquipmentUtilObj().Import();
            var ws = wb.Sheet("Leases", R("Contract", "EquipmentNumber", "LeaseCompany", "StartDate", "EndDate", "Payment"),
                R("FM-K15", "FM-E15", "Leasing Co", "2026-01-01", "2028-12-31", 120.0), R("FM-K15", "FM-E15", "Leasing Co", "2026-01-01", "2025-12-31", 120.0));
            wb.SSI.GetSCContractLeasesImportObj().Import("Leases");
            Assert.Equal("EndDate is before StartDate.", Workbook.Cell(ws, 3, 7));
            // The lease is found through the serial number the import gave the equipment.
            Assert.Equal("Leasing Co", V("SELECT l.LeaseCompany FROM SCContractDetailLeases l JOIN SCEquipments e ON e.EquipmentID = l.EquipmentID WHERE e.SerialNumber = 'SN-15'"));
        }

        [Fact]
        public void OpeningBalancesAR_InvoiceAllDue()
        {
            Customer("FM-C16");
            X("DELETE FROM ARInvoices WHERE InvoiceNumber = 'FM-OB16'");
            Workbook wb = new Workbook();
            // The opening balance must become an invoice whose Due equals the full 250.
            wb.Sheet("OBAccountsReceivable", R("Customer", "InvoiceNumber", "Date", "Amount"), R("FM-C16", "FM-OB16", "2025-12-15", 250.0));
            wb.SSI.GetDataImportExportObj().Import("OBAccountsReceivable");
            Assert.Equal(250m, Convert.ToDecimal(V("SELECT i.Due FROM ARInvoices i JOIN ARCustomers c ON c.CustomerID = i.BillToID WHERE i.InvoiceNumber = 'FM-OB16' AND c.CustomerNumber = 'FM-C16'")));
        }

        [Fact]
        public void LeaseCoPayment_ListPayPost_KeepsTheOverpaymentUnapplied()
        {
            Customer("FM-C17");
            Contract("FM-K17", "FM-C17");
            Equipment("FM-E17", "FM-C17");
            X("DELETE FROM SCContractDetailLeases WHERE LeaseCompany = 'FM Lease'");
            // Both invoices sit under a contract whose detail has this lease company. That is how
            // PreConfig finds them for "FM Lease".
            X("INSERT INTO SCContractDetailLeases (ContractID, EquipmentID, LeaseCompany, LeaseNumber) SELECT k.ContractID, e.EquipmentID, 'FM Lease', 'L-17' " +
              "FROM SCContracts k, SCEquipments e WHERE k.ContractNumber = 'FM-K17' AND e.EquipmentNumber = 'FM-E17'");
            Invoice("FM-I17A", "FM-C17", "FM-K17", 100);
            Invoice("FM-I17B", "FM-C17", "FM-K17", 40);
            Workbook wb = new Workbook();
            var ws = wb.Sheet("Lease");
            ISSIPostLeaseCoPayment tool = wb.SSI.GetPostLeaseCoPaymentObj();
            // PreConfig returns the payment methods and fills the sheet with the lease company's
            // invoices, with FM-I17B in row 3.
            Assert.Equal(new[] { "Check", "ACH", "Wire" }, tool.PreConfig("FM Lease"));
            Assert.Equal("FM-I17B", Workbook.Cell(ws, 3, 1));
            // Pays 50 on FM-I17B and sets the sort keys in column 7 (1 for it, 2 for the other
            // row). RemittanceSort then moves it to row 2.
            ws.Cells[3, 6].Value = 50.0;
            ws.Cells[3, 7].Value = 1.0;
            ws.Cells[2, 7].Value = 2.0;
            tool.RemittanceSort();
            Assert.Equal("FM-I17B", Workbook.Cell(ws, 2, 1));
            // After the sort, CellFocus puts the active cell on row 3.
            tool.CellFocus();
            Assert.Equal(3, wb.Excel.ActiveCell.Row);
            // Only the row with a payment amount is posted. FM-I17B owed 40 and got 50, so it ends
            // owing 0 with 10 left unapplied, under method 2.
            tool.SetPaymentMethod(2);
            tool.ImportARReceipts(false, 0, "FM Lease");
            Assert.Equal("Posted", Workbook.Cell(ws, 2, 10));
            Assert.Null(Workbook.Cell(ws, 3, 10));
            Assert.Equal("0.0000 10.0000 2", V("SELECT CONCAT(i.Due, ' ', p.Unapplied, ' ', p.PaymentMethodID) FROM ARInvoices i JOIN ARPaymentDetails d ON d.InvoiceID = i.InvoiceID " +
                "JOIN ARPayments p ON p.PaymentID = d.PaymentID WHERE i.InvoiceNumber = 'FM-I17B'"));
            // Posting again for a different lease company must throw.
            Assert.ThrowsAny<Exception>(() => tool.ImportARReceipts(true, 1, "Other Lease"));
        }

        [Fact]
        public void CashOpModel_CreateSaveUpdate_KeepsUserLinesInTheNet()
        {
            X("DELETE FROM CashOpModelLines WHERE ModelID IN (SELECT ModelID FROM CashOpModels WHERE ModelName = 'FM Cash')");
            X("DELETE FROM CashOpModels WHERE ModelName = 'FM Cash'");
            Workbook wb = new Workbook();
            ISSICashOpModel tool = wb.SSI.GetCashOpModel();
            // Create makes a sheet named after the model, with "Net cash" in row 4 and values up
            // to column 14.
            tool.Create("FM Cash");
            var ws = wb.Excel.ActiveWorkbook.Worksheets["FM Cash"];
            Assert.Equal("Net cash", Workbook.Cell(ws, 4, 1));
            double dNet = Convert.ToDouble(Workbook.Cell(ws, 4, 2));
            // Moves the net row down to row 5 and puts a user line "Rent" of −500 in each of
            // columns 2 to 14 into row 4.
            for (int c = 1; c <= 14; c++) { ws.Cells[5, c].Value = Workbook.Cell(ws, 4, c); ws.Cells[4, c].Value = c == 1 ? (object)"Rent" : -500.0; }
            tool.Save("FM Cash");
            // Clearing the sheet means Update must rebuild everything from what Save stored. Rent
            // is back in row 4, and column 2 of the net row drops by the 500.
            ws.Cells.Clear();
            tool.Update("FM Cash");
            Assert.Equal("Rent", Workbook.Cell(ws, 4, 1));
            Assert.Equal(Math.Round(dNet - 500, 2), Convert.ToDouble(Workbook.Cell(ws, 5, 2)), 2);
            tool.Delete("FM Cash");
            // Once the model is deleted, Update on it throws the exception type asserted here.
            Assert.Throws<DG.Exceptions.InformationalException>(() => tool.Update("FM Cash"));
        }
    }
}
