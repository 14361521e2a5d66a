/*
 * Seeds a warehouse with a busy and a slow item, their current minimums, and invoice lines dated
 * 10 and 200 days back. It then runs task 27 and checks the minimums written back to
 * ICItemWarehouses and the single mail carrying the UpdateItemMins attachment.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class WarehouseMinimumTests
    {
        private readonly EngineFixture f;
        public WarehouseMinimumTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void WarehouseMinimums_SetsMinimumsFromTheUsageInTheRange()
        {
            f.Exec("INSERT INTO ICWarehouses (WarehouseID, Warehouse, Description, Active) VALUES (8501, 'EA-WH8501', 'Mins WH', 1)");
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active) VALUES (8501, 'MIN-BUSY', 'Busy item', 1), (8502, 'MIN-SLOW', 'Slow item', 1)");
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StockMin) VALUES (8501, 8501, 4), (8502, 8501, 1)");
            f.Exec("INSERT INTO ARInvoices (InvoiceID, InvoiceNumber, BillToID, Date, DueDate, Total, Due) VALUES " +
                   "(8501, 'MIN-1', 1, DATE_SUB(NOW(), INTERVAL 10 DAY), NOW(), 0, 0), (8502, 'MIN-2', 1, DATE_SUB(NOW(), INTERVAL 200 DAY), NOW(), 0, 0)");
            // 140 used in 70 days is 2 a day, times 10 days on hand; the old invoice is outside the range.
            f.Exec("INSERT INTO ARInvoiceDetails (InvoiceID, ItemID, WarehouseID, Quantity) VALUES (8501, 8501, 8501, 140), (8501, 8502, 8501, 7), (8502, 8501, 8501, 1000)");
            f.UseReports();
            // After the task number and name, the arguments pair up as setting and value;
            // DaysOnHand and RangePeriod drive the arithmetic checked below.
            CoVWTask task = f.NewTask(27, "Mins", "Email", "stock@contoso.example", "TestMode", "0", "DaysOnHand", "10", "RangePeriod", "70", "WorkWeek", "7");

            Assert.Equal("", f.Run(task));

            Assert.Equal(20m, Convert.ToDecimal(f.Value("SELECT StockMin FROM ICItemWarehouses WHERE ItemID = 8501")));
            // The slow item's 7 in 70 days is 0.1 a day, and times 10 days that gives 1, the same
            // as its seeded minimum.
            Assert.Equal(1m, Convert.ToDecimal(f.Value("SELECT StockMin FROM ICItemWarehouses WHERE ItemID = 8502")));
            Assert.Contains("filename=\"UpdateItemMins", Assert.Single(f.Mails(task.TaskName)));
        }
    }
}
