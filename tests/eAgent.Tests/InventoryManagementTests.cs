using System;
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
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (8401, 'IM-LOW', 'Low paper', 1), (8402, 'IM-NOVENDOR', 'No vendor', 1), (8403, 'IM-OK', 'Enough', 1)");
            f.Exec("INSERT INTO ICItemVendors (ItemID, VendorID, Cost) VALUES (8401, 8401, 3.5), (8403, 8401, 1)");
            // Available 5 - 2 + 1 = 4 is below the minimum of 6: ordered up to the maximum of 30.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StandardQty, Allocated, Ordered, StockMin, StockMax) VALUES " +
                   "(8401, 8401, 5, 2, 1, 6, 30), (8402, 8401, 0, 0, 0, 6, 30), (8403, 8401, 50, 0, 0, 6, 30)");
            CoVWTask task = f.NewTask(26, "Logistics", "Email", "buyer@contoso.example", "DoStockLevels", "1");

            Assert.Equal("", f.Run(task));

            Assert.Equal(26m, Convert.ToDecimal(f.Value("SELECT d.Quantity FROM POOrderDetails d INNER JOIN POOrders p ON p.POID = d.POID WHERE p.VendorID = 8401 AND d.ItemID = 8401")));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM POOrderDetails WHERE ItemID IN (8402, 8403)")));
            Assert.Equal(27m, Convert.ToDecimal(f.Value("SELECT Ordered FROM ICItemWarehouses WHERE ItemID = 8401")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("The following Purchase orders were affected:", mail);
            Assert.Contains("IM-LOW", mail);
            Assert.DoesNotContain("IM-NOVENDOR", mail);
        }
    }
}
