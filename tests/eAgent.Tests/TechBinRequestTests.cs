/*
 * Checks the technician bin request task for a warehouse that two technicians share. It creates
 * one new request under the lower technician id, sized as each item's maximum less on-hand less
 * quantities already requested. Items above their minimum are skipped, and no request goes to the
 * other technician.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class TechBinRequestTests
    {
        private readonly EngineFixture f;
        public TechBinRequestTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void TechBinRequest_RequestsWhatTheBinNeedsLessOpenRequests()
        {
            // Two technicians share warehouse 13001 (bin 131): the lower id stands for it.
            f.Exec("INSERT INTO ICUnits (ID, TextID) VALUES (13001, 'EA-13')");
            // Each agent's BranchID is what its request is expected to carry, so 13001's branch
            // appears on the new one.
            f.Exec("INSERT INTO SHAgents (AgentID, AgentNumber, BranchID) VALUES (13001, 'TB1', 13001), (13002, 'TB2', 13002)");
            f.Exec("INSERT INTO SCTechnicians (TechnicianID, WarehouseID, BinID, Active) VALUES (13001, 13001, 131, 1), (13002, 13001, 132, 1)");
            // Both items use unit 13001, whose text id 'EA-13' is expected on the request line.
            f.Exec("INSERT INTO ICItems (ItemID, Item, Description, Active, UMID) VALUES (13001, 'TB-TONER', 'Toner', 1, 13001), (13002, 'TB-DRUM', 'Drum', 1, 13001)");
            // Toner: 2 in stock, below the minimum of 5; max 10, 3 on hand gives 7, less 4 already requested: 3. Drum: above its minimum.
            f.Exec("INSERT INTO ICItemWarehouses (ItemID, WarehouseID, StockingCodeID, StandardQty, OnHandQty, StockMin, StockMax) VALUES " +
                   "(13001, 13001, 1, 2, 3, 5, 10), (13002, 13001, 1, 8, 8, 5, 10)");
            f.Exec("INSERT INTO ICRequests (RequestID, RequestNumber, AgentID, BranchID) VALUES (13001, 'OPEN-13', 13001, 13001)");
            f.Exec("INSERT INTO ICRequestDetails (RequestID, ItemID, Quantity, WarehouseID, BinID) VALUES (13001, 13001, 4, 13001, 131)");
            CoVWTask task = f.NewTask(3, "TechBin", "DaysTillDue", "2", "Description", "Bin refill", "Remarks", "");

            Assert.Equal("", f.Run(task));

            // The highest request id for the agent is the one the run added; it must differ from
            // the open request inserted above.
            int iRequestID = Convert.ToInt32(f.Value("SELECT MAX(RequestID) FROM ICRequests WHERE AgentID = 13001"));
            Assert.NotEqual(13001, iRequestID);
            Assert.Equal(13001, Convert.ToInt32(f.Value("SELECT BranchID FROM ICRequests WHERE RequestID = " + iRequestID)));
            Assert.Equal("Bin refill", f.Value("SELECT Description FROM ICRequests WHERE RequestID = " + iRequestID));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM ICRequestDetails WHERE RequestID = " + iRequestID)));
            // 3 is the toner figure worked out above; the filter also pins the warehouse, bin 131
            // and the unit text.
            Assert.Equal(3m, Convert.ToDecimal(f.Value("SELECT Quantity FROM ICRequestDetails WHERE RequestID = " + iRequestID + " AND ItemID = 13001 AND WarehouseID = 13001 AND BinID = 131 AND UM = 'EA-13'")));
            // No request goes to technician 13002, even though its bin 132 is in the same
            // warehouse.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM ICRequests WHERE AgentID = 13002")));
        }
    }
}
