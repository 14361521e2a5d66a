/*
 * Runs a physical count as a round trip through the active sheet. ExportBatch snapshots every item
 * warehouse row's quantity into a new batch and writes it out with an empty Count column.
 * ImportBatch, through the nested CountRows import, stores each filled count on its batch detail.
 * ImportCount then posts the batch. The calls must come in that order, and posting is refused for
 * a batch already posted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// Physical count on the active sheet. ExportBatch opens a count batch (ICCountBatches) and lists every stocked
    /// item and warehouse with its quantity on hand (kept with the batch); ImportBatch takes the sheet's Count column
    /// into the batch; ImportCount posts the batch: each counted stock is corrected by the difference between the count
    /// and the quantity on hand when the sheet was made.
    /// </summary>
    public class InventoryToolCountSheet
    {
        public bool ExportBatch()
        {
            SQLString sqlBatch = new SQLString("INSERT INTO ICCountBatches (CreateDate) VALUES ([@Date])");
            sqlBatch.addDateTime("Date", DateTime.Now);
            Connection.ExecuteSQLString(sqlBatch);
            // The new batch's ID is read back as the highest CountBatchID after the insert.
            int iBatch = Connection.GetSingleDBValueInt("SELECT MAX(CountBatchID) FROM ICCountBatches");
            SQLString sql = new SQLString("INSERT INTO ICCountBatchDetails (CountBatchID, ItemID, WarehouseID, OnHand) " +
                "SELECT [@Batch], ItemID, WarehouseID, QtyOnHand FROM ICItemWarehouses");
            sql.addInt("Batch", iBatch);
            Connection.ExecuteSQLString(sql);
            sql = new SQLString("SELECT d.CountBatchID AS Batch, i.Item, w.Warehouse, d.OnHand, NULL AS Count FROM ICCountBatchDetails d " +
                "JOIN ICItems i ON i.ItemID = d.ItemID JOIN ICWarehouses w ON w.WarehouseID = d.WarehouseID WHERE d.CountBatchID = [@Batch] ORDER BY w.Warehouse, i.Item");
            sql.addInt("Batch", iBatch);
            DataTable dt = Common.GetDataTable(sql);
            Common.WriteTable(Excel.Application.ActiveSheet, dt, 1, 1);
            // False when no item warehouse rows were copied, so the sheet has nothing to count.
            return dt.Rows.Count > 0;
        }

        /// <summary>True when every row's count was taken.</summary>
        public bool ImportBatch()
        {
            CountRows oRows = new CountRows();
            oRows.Import();
            return oRows.AllGood;
        }

        public void ImportCount()
        {
            // The batch number is expected in row 2, column 1, the Batch column of the first
            // listed line. An empty cell gives 0.
            int iBatch = Convert.ToInt32(Excel.Application.ActiveSheet.GetValue(2, 1) ?? 0);
            SQLString sql = new SQLString("SELECT Posted FROM ICCountBatches WHERE CountBatchID = [@Batch]");
            sql.addInt("Batch", iBatch);
            object o = Connection.GetSingleDBValue(sql);
            // DBNull is taken to mean that no batch with that number exists.
            if (o is DBNull) throw new DG.Exceptions.InformationalException("The sheet holds no count batch.");
            if (Convert.ToBoolean(o)) throw new DG.Exceptions.InformationalException("Count batch " + iBatch + " is posted already.");
            bool bStarted = false;
            try
            {
                Connection.BeginTrans("CountPost", ref bStarted);
                const string DETAIL = "FROM ICCountBatchDetails d WHERE d.CountBatchID = [@Batch] AND d.Counted IS NOT NULL " +
                    "AND d.ItemID = ICItemWarehouses.ItemID AND d.WarehouseID = ICItemWarehouses.WarehouseID";
                // Only counted lines change stock, by Counted minus OnHand. With 10 on hand at
                // export, 3 issued since (7 now) and 8 counted, stock becomes 7 + (8 - 10) = 5, so
                // movements after the export are kept.
                sql = new SQLString("UPDATE ICItemWarehouses SET QtyOnHand = QtyOnHand + (SELECT d.Counted - d.OnHand " + DETAIL + ") " +
                    "WHERE EXISTS (SELECT 1 " + DETAIL + ")");
                sql.addInt("Batch", iBatch);
                Connection.ExecuteSQLString(sql);
                // Marking the batch posted in the same transaction keeps it from being applied
                // twice.
                sql = new SQLString("UPDATE ICCountBatches SET Posted = 1, PostDate = [@Date] WHERE CountBatchID = [@Batch]");
                sql.addDateTime("Date", DateTime.Now);
                sql.addInt("Batch", iBatch);
                Connection.ExecuteSQLString(sql);
                Connection.CommitTrans("CountPost", ref bStarted);
            }
            catch (Exception)
            {
                Connection.RollbackTrans("CountPost", ref bStarted);
                // The stock changes and the posted flag are undone together, and the error goes on
                // to the caller.
                throw;
            }
        }

        /// <summary>The sheet's counts (Batch, Item, Warehouse, Count) into the open batch.</summary>
        private class CountRows : SheetImportExportBase
        {
            /// <summary>
            /// Stays true only when ValidateRows finds no row in error.
            /// </summary>
            public bool AllGood = true;

            public CountRows() : base(string.Empty)
            {
                Required.Add("Batch");
                AddLookup("Item", "ItemID", "ICItems", "Item");
                AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            }

            protected override string ValidateRow(SheetRow row)
            {
                // A line left blank in Count is an error, so ImportBatch reports false until every
                // line has been counted.
                if (!row.Has("Count")) return "Not counted.";
                double dCount = row.Number("Count");
                if (double.IsNaN(dCount) || dCount < 0) return "Count must be a quantity.";
                // The detail must belong to an unposted batch. MIN gives a single ID, and 0 is
                // read as no match.
                SQLString sql = new SQLString("SELECT MIN(d.CountBatchDetailID) FROM ICCountBatchDetails d JOIN ICCountBatches b ON b.CountBatchID = d.CountBatchID " +
                    "WHERE b.Posted = 0 AND d.CountBatchID = [@Batch] AND d.ItemID = [@Item] AND d.WarehouseID = [@Wh]");
                sql.addInt("Batch", (int)row.Number("Batch"));
                sql.addInt("Item", (int)row.Fields["ItemID"]);
                sql.addInt("Wh", (int)row.Fields["WarehouseID"]);
                int iID = Connection.GetSingleDBValueInt(sql);
                if (iID == 0) return "The row is not in an open count batch.";
                row.Fields["CountBatchDetailID"] = iID;
                row.Fields["Counted"] = dCount;
                return null;
            }

            protected override void ValidateRows(List<SheetRow> lstRows)
            {
                AllGood = lstRows.All(r => r.Error == null);
            }

            protected override void ImportRow(SheetRow row)
            {
                // Keyed by CountBatchDetailID, with Counted as the only value passed.
                Upsert("ICCountBatchDetails", null, new[] { "CountBatchDetailID" }, new Dictionary<string, object>
                    { { "CountBatchDetailID", row.Fields["CountBatchDetailID"] }, { "Counted", row.Fields["Counted"] } });
            }
        }
    }
}
