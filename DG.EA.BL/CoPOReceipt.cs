/*
 * Receives purchase order lines into stock. LoadFromPO reads the lines still open on one order,
 * sets each to receive its whole open quantity into a single bin of its warehouse, and the caller
 * may then change quantities. Validate checks the vendor and the quantities; Save does not call
 * it, so the caller must. Save, in one transaction, gives all lines one new ReceiptID, writes one
 * POReceiptDetails row per line with a quantity, raises the order line's QtyReceived and adds each
 * bin's quantity to that warehouse's stock on hand.
 */
using System;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// A receipt of purchase order lines: one POReceiptDetails row per line received (the receipt's ID and number on each),
    /// the order lines' received quantity (POOrderDetails.QtyReceived) and the stock on hand of each bin's warehouse grow.
    /// </summary>
    public class CoPOReceipt
    {
        public int ReceiptID = Basic.IDNull;
        public string ReceiptNumber = "(Next)";
        public int POID = Basic.IDNull;
        public int VendorID = Basic.IDNull;
        public int JobID = Basic.IDNull;
        public int POBranchID = Basic.IDNull;
        public DateTime TransDate = Basic.DateNull;
        public int DatePeriod;
        public int Period;
        public string Description = "";
        public string Remarks = "";
        public readonly CoCollection<CoPOReceiptDetail> Details = new CoCollection<CoPOReceiptDetail>();

        /// <summary>Loads the order's lines still open (ordered less canceled less received), each to be received in full into its warehouse.</summary>
        public void LoadFromPO(int iPOID, int iType, int iStatus)
        {
            // POID is set even when the order has no open lines and Details ends up empty.
            POID = iPOID;
            Details.Clear();
            SQLString sql = new SQLString("SELECT d.DetailID, d.ItemID, d.Description, d.Quantity, d.QtyCanceled, d.QtyReceived, d.Price, d.WarehouseID, o.VendorID, o.PONumber " +
                "FROM POOrderDetails d INNER JOIN POOrders o ON o.POID = d.POID WHERE d.POID = [@POID] AND d.Quantity - d.QtyCanceled - d.QtyReceived > 0 ORDER BY d.DetailID");
            sql.addInt("POID", iPOID);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                    {
                        // Every row carries the one order's vendor; with no rows VendorID keeps
                        // its earlier value.
                        VendorID = rs.FieldValueInt("VendorID");
                        CoPOReceiptDetail d = new CoPOReceiptDetail
                        {
                            POID = iPOID, PODetailID = rs.FieldValueInt("DetailID"), ItemID = rs.FieldValueInt("ItemID"),
                            Description = rs.NZFieldValueString("Description"), Ordered = rs.NZFieldValueDouble("Quantity"),
                            Canceled = rs.NZFieldValueDouble("QtyCanceled"), Received = rs.NZFieldValueDouble("QtyReceived"),
                            Price = (currency)rs.NZFieldValueDouble("Price")
                        };
                        // The line receives all that is open (10 - 2 - 3 = 5) by default;
                        // OrigQuantity keeps that 5 as the most it may take.
                        d.Quantity = d.Ordered - d.Canceled - d.Received;
                        d.OrigQuantity = d.Quantity;
                        d.PONumber = rs.NZFieldValueString("PONumber");
                        // The single bin takes the whole open quantity into the line's warehouse;
                        // its OrigQuantity is the ordered amount, not the open one.
                        d.Bins.Add(new CoICDetailBin { WarehouseID = rs.NZFieldValueInt("WarehouseID"), OrigQuantity = d.Ordered, CanceledQty = d.Canceled, ReceivedQty = d.Received, Quantity = d.Quantity });
                        Details.Add(d);
                    }
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>A receipt needs a vendor and something to receive, and no line may take more than is open on it.</summary>
        public bool Validate(ref string sError, ref string sWarning)
        {
            string sPO = "PO " + POID + ": ";
            // A vendor ID of 0 counts as no vendor, the same as IDNull.
            if (VendorID == Basic.IDNull || VendorID == 0)
            {
                sError += "\n" + sPO + "the receipt has no vendor.";
                return false;
            }
            double dTotal = 0;
            for (int i = 0; i < Details.Count; i++)
            {
                CoPOReceiptDetail d = Details[i];
                // Stops at the first bad line: with 5 open, a quantity of 6 or -1 fails, reported
                // with the line's 1-based position.
                if (d.Quantity < 0 || d.Quantity > d.Ordered - d.Canceled - d.Received)
                {
                    sError += "\n" + sPO + "line " + (i + 1) + " receives " + d.Quantity + " but only " + (d.Ordered - d.Canceled - d.Received) + " is open.";
                    return false;
                }
                dTotal += d.Quantity;
            }
            // Lines of zero are allowed, but at least one line must receive something: all zeros
            // fail here.
            if (dTotal <= 0)
            {
                sError += "\n" + sPO + "nothing to receive.";
                return false;
            }
            return true;
        }

        /// <summary>Saves the lines with a quantity; gives the receipt's ID.</summary>
        public int Save()
        {
            bool bStarted = false;
            Connection.BeginTrans("POReceipt", ref bStarted);
            try
            {
                // Runs inside the transaction: one more than the highest ReceiptID, or 1 on an
                // empty table; every line of this receipt shares it.
                ReceiptID = Convert.ToInt32(Connection.GetSingleDBValue("SELECT COALESCE(MAX(ReceiptID), 0) + 1 FROM POReceiptDetails"));
                // Only "(Next)" is replaced, by the ID as text; any other number is kept as given.
                if (ReceiptNumber == "(Next)")
                    ReceiptNumber = ReceiptID.ToString();
                for (int i = 0; i < Details.Count; i++)
                {
                    CoPOReceiptDetail d = Details[i];
                    // A zero line gets no receipt row, no QtyReceived change and no stock change.
                    if (d.Quantity == 0) continue;
                    SQLString sql = new SQLString("INSERT INTO POReceiptDetails (ReceiptID, ReceiptNumber, POID, PODetailID, ItemID, Quantity, Cost, VendorID, JobID, BranchID, TransDate, DatePeriod, Period, Description, Remarks) " +
                        "VALUES ([@ReceiptID], [@Number], [@POID], [@DetailID], [@ItemID], [@Qty], [@Cost], [@VendorID], [@JobID], [@BranchID], [@Date], [@DatePeriod], [@Period], [@Desc], [@Remarks])");
                    sql.addInt("ReceiptID", ReceiptID);
                    sql.addString("Number", ReceiptNumber);
                    sql.addInt("POID", d.POID);
                    sql.addInt("DetailID", d.PODetailID);
                    sql.addInt("ItemID", d.ItemID);
                    sql.addDouble("Qty", d.Quantity);
                    // The line's price is stored as the cost of the received quantity.
                    sql.addCurrency("Cost", d.Price);
                    sql.addInt("VendorID", VendorID);
                    sql.addID("JobID", JobID);
                    // POBranchID is not set by LoadFromPO; left as IDNull it goes through addID
                    // like JobID.
                    sql.addID("BranchID", POBranchID);
                    sql.addDate("Date", TransDate);
                    sql.addInt("DatePeriod", DatePeriod);
                    sql.addInt("Period", Period);
                    sql.addString("Desc", Description);
                    sql.addString("Remarks", Remarks);
                    Connection.Execute(sql);
                    // Raising QtyReceived shrinks the open quantity, so a later LoadFromPO offers
                    // only the rest.
                    sql = new SQLString("UPDATE POOrderDetails SET QtyReceived = QtyReceived + [@Qty] WHERE DetailID = [@ID]");
                    sql.addDouble("Qty", d.Quantity);
                    sql.addInt("ID", d.PODetailID);
                    Connection.Execute(sql);
                    // Stock follows the bins, not the line quantity; bins with zero are skipped.
                    for (int b = 0; b < d.Bins.Count; b++)
                    {
                        if (d.Bins[b].Quantity == 0) continue;
                        // When the item has no row for that warehouse the UPDATE matches nothing
                        // and the stock is not changed.
                        sql = new SQLString("UPDATE ICItemWarehouses SET QtyOnHand = QtyOnHand + [@Qty] WHERE ItemID = [@Item] AND WarehouseID = [@Wh]");
                        sql.addDouble("Qty", d.Bins[b].Quantity);
                        sql.addInt("Item", d.ItemID);
                        sql.addInt("Wh", d.Bins[b].WarehouseID);
                        Connection.Execute(sql);
                    }
                }
                Connection.CommitTrans("POReceipt", ref bStarted);
            }
            catch
            {
                // Rollback undoes every row written for the receipt before the exception goes back
                // to the caller.
                Connection.RollbackTrans("POReceipt", ref bStarted);
                throw;
            }
            return ReceiptID;
        }
    }
}
