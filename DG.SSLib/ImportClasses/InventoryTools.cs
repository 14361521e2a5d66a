/*
 * Handles inventory movements driven from the active sheet, built on a static helper that finds an
 * item's stocking record, reads the on-hand quantity, adds or takes stock, and logs transfers.
 * Each sheet class resolves codes to IDs through lookups. It checks single rows in ValidateRow,
 * checks rows against each other in ValidateRows, and writes in ImportRow. Values found during
 * validation, such as stocking record or PO line IDs, are put in row.Fields for the import step to
 * reuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>Stock of an item in a warehouse (ICItemWarehouses) and the transfer log (ICTransfers).</summary>
    public static class Inventory
    {
        /// <summary>The ICItemWarehouses record of the row's ItemID and WarehouseID (or sWarehouseField); 0 for none.</summary>
        public static int ItemWarehouseID(SheetRow row, string sWarehouseField = "WarehouseID")
        {
            // Both fields must already hold resolved int IDs from the row's lookups. The warehouse
            // field can be renamed for sheets that use another field name.
            return ItemWarehouseID((int)row.Fields["ItemID"], (int)row.Fields[sWarehouseField]);
        }

        public static int ItemWarehouseID(int iItemID, int iWarehouseID)
        {
            // MIN picks the lowest ID when the pair has several records, and yields NULL, read as
            // 0, when it has none.
            SQLString sql = new SQLString("SELECT MIN(ItemWarehouseID) FROM ICItemWarehouses WHERE ItemID = [@Item] AND WarehouseID = [@Wh]");
            sql.addInt("Item", iItemID);
            sql.addInt("Wh", iWarehouseID);
            return Connection.GetSingleDBValueInt(sql);
        }

        public static double OnHand(int iItemID, int iWarehouseID)
        {
            // All records for the pair are summed. COALESCE gives 0 when there are none, so an
            // unstocked warehouse reads as having nothing.
            SQLString sql = new SQLString("SELECT COALESCE(SUM(QtyOnHand), 0) FROM ICItemWarehouses WHERE ItemID = [@Item] AND WarehouseID = [@Wh]");
            sql.addInt("Item", iItemID);
            sql.addInt("Wh", iWarehouseID);
            return Convert.ToDouble(Connection.GetSingleDBValue(sql));
        }

        /// <summary>Adds dQty (negative to take) to the item's stock in the warehouse, making its stocking record when it has none.</summary>
        public static void AddStock(int iItemID, int iWarehouseID, double dQty)
        {
            // The stocking record is first created with only its item and warehouse, so the update
            // below has a row to change.
            if (ItemWarehouseID(iItemID, iWarehouseID) == 0)
                SheetImportExportBase.Upsert("ICItemWarehouses", null, new[] { "ItemID", "WarehouseID" },
                    new Dictionary<string, object> { { "ItemID", iItemID }, { "WarehouseID", iWarehouseID } });
            SQLString sql = new SQLString("UPDATE ICItemWarehouses SET QtyOnHand = QtyOnHand + [@Qty] WHERE ItemID = [@Item] AND WarehouseID = [@Wh]");
            sql.addDouble("Qty", dQty);
            sql.addInt("Item", iItemID);
            sql.addInt("Wh", iWarehouseID);
            Connection.ExecuteSQLString(sql);
        }

        /// <summary>Moves dQty of the item between warehouses and logs the transfer.</summary>
        public static void Transfer(DateTime dtDate, int iItemID, int iFromID, int iToID, double dQty, string sSerialNumber)
        {
            // Stock leaves the source before it reaches the target. Whether the source has enough
            // is checked by the calling sheets during validation, not here.
            AddStock(iItemID, iFromID, -dQty);
            AddStock(iItemID, iToID, dQty);
            // The log keeps the positive quantity and both warehouses. The serial number is null
            // for plain item transfers.
            SQLString sql = new SQLString("INSERT INTO ICTransfers (TransferDate, ItemID, FromWarehouseID, ToWarehouseID, Quantity, SerialNumber) " +
                "VALUES ([@Date], [@Item], [@From], [@To], [@Qty], [@Serial])");
            sql.addDateTime("Date", dtDate);
            sql.addInt("Item", iItemID);
            sql.addInt("From", iFromID);
            sql.addInt("To", iToID);
            sql.addDouble("Qty", dQty);
            sql.addString("Serial", sSerialNumber);
            Connection.ExecuteSQLString(sql);
        }
    }

    /// <summary>
    /// Stock transfers (active sheet: Item, FromWarehouse, ToWarehouse, Quantity) on the given date; a warehouse cannot
    /// give more than it has on hand (counting the rows above on the sheet).
    /// </summary>
    public class InventoryToolTransfers : SheetImportExportBase
    {
        /// <summary>
        /// Transfer date used by ImportRow; it is today when Import is run without Process.
        /// </summary>
        private DateTime _dtDate = DateTime.Today;

        public InventoryToolTransfers() : base(string.Empty)
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            // Both warehouse columns resolve in ICWarehouses. The last argument names the table's
            // ID column because the row fields are FromWarehouseID and ToWarehouseID.
            AddLookup("FromWarehouse", "FromWarehouseID", "ICWarehouses", "Warehouse", true, "WarehouseID");
            AddLookup("ToWarehouse", "ToWarehouseID", "ICWarehouses", "Warehouse", true, "WarehouseID");
            Required.Add("Quantity");
        }

        public void Process(DateTime dt)
        {
            _dtDate = dt;
            Import();
        }

        protected override string ValidateRow(SheetRow row)
        {
            double dQty = row.Number("Quantity");
            if (double.IsNaN(dQty) || dQty <= 0) return "Quantity must be above zero.";
            return (int)row.Fields["FromWarehouseID"] == (int)row.Fields["ToWarehouseID"] ? "The two warehouses are the same." : null;
        }

        protected override void ValidateRows(List<SheetRow> lstRows)
        {
            // Only rows that passed ValidateRow are counted, grouped by item and source warehouse.
            // Rows keep their sheet order within a group.
            foreach (var grp in lstRows.Where(r => r.Error == null).GroupBy(r => new { Item = (int)r.Fields["ItemID"], From = (int)r.Fields["FromWarehouseID"] }))
            {
                double dLeft = Inventory.OnHand(grp.Key.Item, grp.Key.From);
                foreach (SheetRow r in grp)
                {
                    // Failed rows still subtract their quantity. With 10 on hand and rows of 4, 5
                    // and 3, the remainder runs 6, 1, -2 and only the third row fails; with rows
                    // of 12 then 3, both fail. Stock arriving from other rows is not added back.
                    dLeft -= r.Number("Quantity");
                    if (dLeft < 0) r.Error = "Warehouse " + r.Text("FromWarehouse") + " does not have " + r.Text("Quantity") + " of " + r.Text("Item") + ".";
                }
            }
        }

        protected override void ImportRow(SheetRow row)
        {
            // No serial number is passed, so quantity transfers are logged without one.
            Inventory.Transfer(_dtDate, (int)row.Fields["ItemID"], (int)row.Fields["FromWarehouseID"], (int)row.Fields["ToWarehouseID"], row.Number("Quantity"), null);
        }
    }

    /// <summary>
    /// Serialized items moved between warehouses (active sheet: SerialNumber, ToWarehouse): the unit (ICSerialNumbers)
    /// changes warehouse, one of its item moves with it, and the transfer is logged with its serial number.
    /// </summary>
    public class TransferSerializedItems : SheetImportExportBase
    {
        public TransferSerializedItems() : base(string.Empty)
        {
            // The unit is found by its serial number. Its item and current warehouse are read
            // during validation rather than taken from the sheet.
            AddLookup("SerialNumber", "SerialNumberID", "ICSerialNumbers", "SerialNumber");
            AddLookup("ToWarehouse", "ToWarehouseID", "ICWarehouses", "Warehouse", true, "WarehouseID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            SQLString sql = new SQLString("SELECT ItemID, WarehouseID FROM ICSerialNumbers WHERE SerialNumberID = [@ID]");
            sql.addInt("ID", (int)row.Fields["SerialNumberID"]);
            DataRow dr = Common.GetDataTable(sql).Rows[0];
            // Item and source warehouse are stored on the row for ImportRow, which does not query
            // them again.
            row.Fields["ItemID"] = Convert.ToInt32(dr["ItemID"]);
            // A unit with no warehouse reads as 0 and is reported as not in stock.
            row.Fields["FromWarehouseID"] = dr["WarehouseID"] is DBNull ? 0 : Convert.ToInt32(dr["WarehouseID"]);
            if ((int)row.Fields["FromWarehouseID"] == 0) return "Serial number " + row.Text("SerialNumber") + " is not in stock.";
            return (int)row.Fields["FromWarehouseID"] == (int)row.Fields["ToWarehouseID"] ? "Serial number " + row.Text("SerialNumber") + " is in that warehouse already." : null;
        }

        protected override void ValidateRows(List<SheetRow> lstRows)
        {
            // The first row for a serial number goes through; each later row for the same number
            // is marked as a duplicate.
            foreach (SheetRow r in lstRows.Where(r => r.Error == null).GroupBy(r => (int)r.Fields["SerialNumberID"]).SelectMany(g => g.Skip(1)))
                r.Error = "Serial number " + r.Text("SerialNumber") + " is on the sheet twice.";
        }

        protected override void ImportRow(SheetRow row)
        {
            // One unit is moved, dated now. The transfer uses the source warehouse captured during
            // validation, before the unit's own warehouse is changed below.
            Inventory.Transfer(DateTime.Now, (int)row.Fields["ItemID"], (int)row.Fields["FromWarehouseID"], (int)row.Fields["ToWarehouseID"], 1, row.Text("SerialNumber"));
            SQLString sql = new SQLString("UPDATE ICSerialNumbers SET WarehouseID = [@To] WHERE SerialNumberID = [@ID]");
            sql.addInt("To", (int)row.Fields["ToWarehouseID"]);
            sql.addInt("ID", (int)row.Fields["SerialNumberID"]);
            Connection.ExecuteSQLString(sql);
        }
    }

    /// <summary>
    /// Lowers the unit cost of stock (active sheet: Item, Warehouse, NewCost): ICItemWarehouses.UnitCost, each change
    /// logged in ICDevaluations with the quantity it touched. A new cost above the current one is refused.
    /// </summary>
    public class InventoryDevaluation : SheetImportExportBase
    {
        public InventoryDevaluation() : base(string.Empty)
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            Required.Add("NewCost");
        }

        public void Devalue()
        {
            Import();
        }

        protected override string ValidateRow(SheetRow row)
        {
            // The stocking record must already exist; nothing is created here.
            int iID = Inventory.ItemWarehouseID(row);
            if (iID == 0) return "Item " + row.Text("Item") + " is not stocked in warehouse " + row.Text("Warehouse") + ".";
            double dNew = row.Number("NewCost");
            if (double.IsNaN(dNew) || dNew < 0) return "NewCost must be an amount.";
            SQLString sql = new SQLString("SELECT UnitCost FROM ICItemWarehouses WHERE ItemWarehouseID = [@ID]");
            sql.addInt("ID", iID);
            double dOld = Convert.ToDouble(Connection.GetSingleDBValue(sql));
            // A cost equal to the current one passes. With a current cost of 12.5, a NewCost of 13
            // fails and the message shows 12.50. The format shows two to four decimals, so
            // 12.34567 shows as 12.3457.
            if (dNew > dOld) return "NewCost is above the current cost " + dOld.ToString("0.00##") + ".";
            // Kept for ImportRow, which updates the record by this ID.
            row.Fields["ItemWarehouseID"] = iID;
            row.Fields["OldCost"] = dOld;
            return null;
        }

        protected override void ImportRow(SheetRow row)
        {
            // The log row copies the quantity and old cost straight from the record at import
            // time. It must therefore be written before the update below changes UnitCost; if
            // written after, OldCost would equal NewCost.
            SQLString sql = new SQLString("INSERT INTO ICDevaluations (DevaluationDate, ItemID, WarehouseID, Quantity, OldCost, NewCost) " +
                "SELECT [@Date], ItemID, WarehouseID, QtyOnHand, UnitCost, [@New] FROM ICItemWarehouses WHERE ItemWarehouseID = [@ID]");
            sql.addDateTime("Date", DateTime.Now);
            sql.addDouble("New", row.Number("NewCost"));
            sql.addInt("ID", (int)row.Fields["ItemWarehouseID"]);
            Connection.ExecuteSQLString(sql);
            sql = new SQLString("UPDATE ICItemWarehouses SET UnitCost = [@New] WHERE ItemWarehouseID = [@ID]");
            sql.addDouble("New", row.Number("NewCost"));
            sql.addInt("ID", (int)row.Fields["ItemWarehouseID"]);
            Connection.ExecuteSQLString(sql);
        }
    }

    /// <summary>
    /// Received purchase order lines (active sheet: PONumber, Item, Warehouse, Quantity): the line's received quantity
    /// grows (POOrderDetails.QtyReceived), the receipt is kept (POReceipts) and the stock is added to the warehouse. No
    /// more than the quantity still open on the line is taken.
    /// </summary>
    public class POReceiptImport : SheetImportExportBase
    {
        public POReceiptImport() : base(string.Empty)
        {
            AddLookup("PONumber", "POID", "POOrders", "PONumber");
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            Required.Add("Quantity");
        }

        protected override string ValidateRow(SheetRow row)
        {
            double dQty = row.Number("Quantity");
            if (double.IsNaN(dQty) || dQty <= 0) return "Quantity must be above zero.";
            // Open quantity is summed over every line of the item on the PO, while the receipt
            // goes to the line with the lowest DetailID. With one line ordering 10 with 4 received
            // and another ordering 5 with none received, 11 is open, and all 11 may be received
            // onto the lower-numbered line.
            SQLString sql = new SQLString("SELECT MIN(DetailID) AS DetailID, SUM(Quantity - QtyReceived) AS OpenQty FROM POOrderDetails WHERE POID = [@PO] AND ItemID = [@Item]");
            sql.addInt("PO", (int)row.Fields["POID"]);
            sql.addInt("Item", (int)row.Fields["ItemID"]);
            DataRow dr = Common.GetDataTable(sql).Rows[0];
            // With no matching line both aggregates are NULL, so a DBNull DetailID means the item
            // is not on the PO.
            if (dr["DetailID"] is DBNull) return "Item " + row.Text("Item") + " is not on PO " + row.Text("PONumber") + ".";
            if (dQty > Convert.ToDouble(dr["OpenQty"])) return "Only " + Convert.ToDouble(dr["OpenQty"]) + " of the item is still open on the PO.";
            // Stored for ImportRow, which credits the receipt to this line.
            row.Fields["DetailID"] = Convert.ToInt32(dr["DetailID"]);
            return null;
        }

        protected override void ImportRow(SheetRow row)
        {
            bool bStarted = false;
            try
            {
                // The line update, the receipt record and the added stock all go in under one
                // transaction. The bStarted flag is handed to BeginTrans, CommitTrans and
                // RollbackTrans alike.
                Connection.BeginTrans("POReceipt", ref bStarted);
                SQLString sql = new SQLString("UPDATE POOrderDetails SET QtyReceived = QtyReceived + [@Qty] WHERE DetailID = [@ID]");
                sql.addDouble("Qty", row.Number("Quantity"));
                sql.addInt("ID", (int)row.Fields["DetailID"]);
                Connection.ExecuteSQLString(sql);
                sql = new SQLString("INSERT INTO POReceipts (DetailID, WarehouseID, Quantity, ReceiptDate) VALUES ([@ID], [@Wh], [@Qty], [@Date])");
                sql.addInt("ID", (int)row.Fields["DetailID"]);
                sql.addInt("Wh", (int)row.Fields["WarehouseID"]);
                sql.addDouble("Qty", row.Number("Quantity"));
                sql.addDateTime("Date", DateTime.Now);
                Connection.ExecuteSQLString(sql);
                Inventory.AddStock((int)row.Fields["ItemID"], (int)row.Fields["WarehouseID"], row.Number("Quantity"));
                Connection.CommitTrans("POReceipt", ref bStarted);
            }
            catch (Exception)
            {
                // After rolling back, the exception is rethrown so the row's failure reaches the
                // caller.
                Connection.RollbackTrans("POReceipt", ref bStarted);
                throw;
            }
        }

        /// <summary>The PO lines still open, to be received.</summary>
        public override string GetExportQuery()
        {
            // Lists each still-open line with its open quantity and a blank Warehouse to fill in.
            // The column names match this sheet's lookups, so the export can be filled in and
            // imported back.
            return "SELECT o.PONumber, i.Item, '' AS Warehouse, d.Quantity - d.QtyReceived AS Quantity FROM POOrderDetails d " +
                   "JOIN POOrders o ON o.POID = d.POID JOIN ICItems i ON i.ItemID = d.ItemID WHERE d.Quantity > d.QtyReceived ORDER BY o.PONumber, i.Item";
        }
    }
}
