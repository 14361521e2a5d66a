/*
 * Runs the inventory management task, type 26, with different parts switched on: stock levels,
 * sales orders, service calls and requests. Each test seeds warehouses, items, vendors and
 * ICItemWarehouses rows and runs the task once or twice. It then checks the purchase orders,
 * transfer orders and stock counters the run leaves, along with the mailed summary and any printed
 * lists.
 */
using System;
using System.Linq;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class InventoryManagementTests
    {
        private readonly EngineFixture f;
        public InventoryManagementTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void InventoryManagement_OrdersStockBelowMinimumFromTheItemsVendor()
        {
            f.Exec("INSERT INTO ICWarehouses (WarehouseID, Warehouse, Description, Active) VALUES (8401, 'EA-WH8401', 'Logistics WH', 1)");
            f.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (8401, 'V-8401', 'Paper Mill')");
            // IM-LOW has a vendor and runs short, IM-NOVENDOR runs short with no vendor, and IM-OK
            // has a vendor and plenty of stock, so only the first is expected on an order.
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (8401, 'IM-LOW', 'Low paper', 1), (8402, 'IM-NOVENDOR', 'No vendor', 1), (8403, 'IM-OK', 'Enough', 1)");
            f.Exec("INSERT INTO ICItemVendors (ItemID, VendorID, Cost) VALUES (8401, 8401, 3.5), (8403, 8401, 1)");
            // Available 5 - 2 + 1 = 4 is below the minimum of 6: ordered up to the maximum of 30.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StandardQty, Allocated, Ordered, StockMin, StockMax) VALUES " +
                   "(8401, 8401, 5, 2, 1, 6, 30), (8402, 8401, 0, 0, 0, 6, 30), (8403, 8401, 50, 0, 0, 6, 30)");
            CoVWTask task = f.NewTask(26, "Logistics", "Email", "buyer@contoso.example", "DoStockLevels", "1");

            Assert.Equal("", f.Run(task));

            // The item is ordered up to the maximum: 30 less the 4 available is 26.
            Assert.Equal(26m, Convert.ToDecimal(f.Value("SELECT d.Quantity FROM POOrderDetails d INNER JOIN POOrders p ON p.POID = d.POID WHERE p.VendorID = 8401 AND d.ItemID = 8401")));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM POOrderDetails WHERE ItemID IN (8402, 8403)")));
            // The warehouse's Ordered grows by the new line: 1 + 26 = 27.
            Assert.Equal(27m, Convert.ToDecimal(f.Value("SELECT Ordered FROM ICItemWarehouses WHERE ItemID = 8401")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("The following Purchase orders were affected:", mail);
            Assert.Contains("IM-LOW", mail);
            // IM-NOVENDOR has 0 on hand against a minimum of 6 but gets no order and no mention,
            // because no ICItemVendors row names a vendor for it.
            Assert.DoesNotContain("IM-NOVENDOR", mail);
        }

        [Fact]
        public void InventoryManagement_SalesOrdersOnAndOff_TransferAndPurchaseWhatTheSelectedOrdersNeed()
        {
            f.Exec("INSERT INTO ICWarehouses (WarehouseID, Warehouse, Description, Active) VALUES (8411, 'EA-WH8411', 'Sales WH', 1), (8412, 'EA-WH8412', 'Spare WH', 1)");
            f.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (8411, 'V-8411', 'Toner Mill')");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (8411, 'IM-SOLD', 'Sold toner', 1)");
            f.Exec("INSERT INTO ICItemVendors (ItemID, VendorID, Cost) VALUES (8411, 8411, 2)");
            // The sales warehouse has 2 free; the spare warehouse 5, of which 4 above its minimum.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StandardQty, StockMin, StockMax) VALUES (8411, 8411, 2, 0, 0), (8411, 8412, 5, 1, 5)");
            f.Exec("INSERT INTO SOOrders (SOID, SONumber, Status) VALUES (8411, 'SO-8411', 'O'), (8412, 'SO-8412', 'O')");
            // SO-8411 needs 10 and SO-8412 needs 50 from the sales warehouse; the filter below
            // selects only SO-8411.
            f.Exec("INSERT INTO SOOrderDetails (SOID, ItemID, WarehouseID, Quantity, QtyFulfilled) VALUES (8411, 8411, 8411, 10, 0), (8412, 8411, 8411, 50, 0)");
            // The saved filter state is one row matching SONumber equal to SO-8411.
            string sOrder = "<filter><row><field value=\"SONumber\"/><relation value=\"EQU\" datatype=\"TEXT\"/><values from=\"SO-8411\"/></row></filter>";

            // With DoSales 0 and stock levels off, the same filter leads to no purchase order and
            // a mail saying nothing was affected.
            CoVWTask off = f.NewTask(26, "Logistics sales off", "Email", "buyer@contoso.example", "DoStockLevels", "0", "DoSales", "0", "OrderFilterState", sOrder);
            Assert.Equal("", f.Run(off));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM POOrderDetails WHERE ItemID = 8411")));
            Assert.Contains("No transactions were affected.", f.Mail(off.TaskName));

            // SO-8411 needs 8 more than the sales warehouse has: 4 are transfer-ordered from the spare warehouse, 4 purchased.
            string sPrinter = "IMLists" + Guid.NewGuid().ToString("N").Substring(0, 6);
            f.UseReports();
            // StopAtTransferOrder 1 leaves the transfer as an order only, so the next check
            // expects Transfered to still be 0.
            CoVWTask on = f.NewTask(26, "Logistics sales on", "Email", "buyer@contoso.example", "DoStockLevels", "0", "DoSales", "1", "OrderFilterState", sOrder,
                "StopAtTransferOrder", "1", "Printer", sPrinter, "PickingList", "1", "PackingList", "1");
            Assert.Equal("", f.Run(on));
            // CONCAT gives from>to, then quantity, then transferred: 4 ordered from 8412 to 8411,
            // none moved yet.
            Assert.Equal("8412>8411 4.0000 0.0000", f.Value("SELECT CONCAT(FromWarehouseID, '>', ToWarehouseID, ' ', Quantity, ' ', Transfered) FROM ICTransferOrders WHERE ItemID = 8411"));
            // The receiving warehouse counts 4 coming in by transfer and 4 on purchase order; the
            // sending warehouse holds its 4 as transfer-allocated.
            Assert.Equal("4.0000 4.0000", f.Value("SELECT CONCAT(TransferOrdered, ' ', Ordered) FROM ICItemWarehouses WHERE ItemID = 8411 AND WarehouseID = 8411"));
            Assert.Equal(4m, Convert.ToDecimal(f.Value("SELECT TransferAllocated FROM ICItemWarehouses WHERE ItemID = 8411 AND WarehouseID = 8412")));
            Assert.Equal(4m, Convert.ToDecimal(f.Value("SELECT d.Quantity FROM POOrderDetails d INNER JOIN POOrders p ON p.POID = d.POID WHERE p.VendorID = 8411 AND d.ItemID = 8411")));
            string mail = f.Mail(on.TaskName);
            Assert.Contains("The following Transfer orders were affected:", mail);
            Assert.Contains("<td>SO-8411</td>", mail);
            Assert.DoesNotContain("SO-8412", mail);
            // The picking and packing lists of the batch hold its transfer.
            string[] lists = f.Printed(sPrinter).OrderBy(t => t).ToArray();
            Assert.Equal(2, lists.Length);
            Assert.StartsWith("Report: ICPackingList", lists[0]);
            Assert.Contains("\tSpare WH\tSales WH\tIM-SOLD\tSold toner\t4.0000", lists[0]);
            Assert.StartsWith("Report: ICPickingList", lists[1]);
            // The picking list line has one more quantity column than the packing list line.
            Assert.Contains("\tSpare WH\tSales WH\tIM-SOLD\tSold toner\t4.0000\t4.0000", lists[1]);
        }

        [Fact]
        public void InventoryManagement_CallsAndRequests_TransfersAtOnceAndPurchasesWithoutAVendorWhenAsked()
        {
            f.Exec("INSERT INTO ICWarehouses (WarehouseID, Warehouse, Description, Active) VALUES (8421, 'EA-WH8421', 'Van 8421', 1), (8422, 'EA-WH8422', 'Main WH', 1)");
            f.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (8421, 'V-8421', 'Parts Co')");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (8421, 'IM-PART', 'Fuser', 1), (8422, 'IM-REQ', 'Roller', 1)");
            // Only the rollers have a vendor, so the fusers can come only from the main warehouse.
            f.Exec("INSERT INTO ICItemVendors (ItemID, VendorID, Cost) VALUES (8422, 8421, 7)");
            // The main warehouse holds 10 fusers with a minimum of 2, so 8 can move; the van holds
            // none of either item.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StandardQty, StockMin) VALUES (8421, 8421, 0, 0), (8421, 8422, 10, 2), (8422, 8421, 0, 0)");
            // A call of the van's technician needs 3 fusers; a request asks 6 rollers for the van.
            f.Exec("INSERT INTO SCTechnicians (TechnicianID, WarehouseID, Active) VALUES (8421, 8421, 1)");
            f.Exec("INSERT INTO SCCalls (CallID, CallNumber, Status, TechnicianID) VALUES (8421, 'C-8421', 'D', 8421)");
            f.Exec("INSERT INTO SCCallParts (CallID, ItemID, Quantity, AddSub) VALUES (8421, 8421, 3, 'A')");
            f.Exec("INSERT INTO ICRequests (RequestID, RequestNumber) VALUES (8421, 'R-8421')");
            f.Exec("INSERT INTO ICRequestDetails (RequestID, ItemID, Quantity, WarehouseID) VALUES (8421, 8422, 6, 8421)");
            // With SetPreferredVendor 0, the rollers are bought on a purchase order that names no
            // vendor, even though a vendor is listed for them.
            CoVWTask task = f.NewTask(26, "Logistics calls", "Email", "buyer@contoso.example", "DoStockLevels", "0", "DoService", "1", "DoRequests", "1",
                "SetPreferredVendor", "0");

            Assert.Equal("", f.Run(task));

            // The fusers are moved from the main warehouse at once; the rollers are on a purchase order without a vendor.
            Assert.Equal("3.0000 7.0000", f.Value("SELECT CONCAT(v.StandardQty, ' ', m.StandardQty) FROM ICItemWarehouses v, ICItemWarehouses m " +
                "WHERE v.ItemID = 8421 AND v.WarehouseID = 8421 AND m.ItemID = 8421 AND m.WarehouseID = 8422"));
            // The transfer order is fully transferred, and an ICTransfers row records the 3 moved.
            Assert.Equal(3m, Convert.ToDecimal(f.Value("SELECT Transfered FROM ICTransferOrders WHERE ItemID = 8421 AND FromWarehouseID = 8422 AND ToWarehouseID = 8421")));
            Assert.Equal(3m, Convert.ToDecimal(f.Value("SELECT Quantity FROM ICTransfers WHERE ItemID = 8421 AND FromWarehouseID = 8422 AND ToWarehouseID = 8421")));
            // IFNULL turns the missing VendorID into an empty string, which is why the quantity is
            // followed by a trailing space.
            Assert.Equal("6.0000 ", f.Value("SELECT CONCAT(d.Quantity, ' ', IFNULL(p.VendorID, '')) FROM POOrderDetails d INNER JOIN POOrders p ON p.POID = d.POID WHERE d.ItemID = 8422"));
            // The request line records the 6 put on the purchase order.
            Assert.Equal(6m, Convert.ToDecimal(f.Value("SELECT PurchaseOrdered FROM ICRequestDetails WHERE RequestID = 8421")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("<td>C-8421</td>", mail);
            Assert.Contains("<td>R-8421</td>", mail);
        }
    }
}
