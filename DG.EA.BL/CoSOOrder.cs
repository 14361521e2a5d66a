/*
 * Builds a sales order in memory and stores it once through Save. Save opens a transaction,
 * numbers the order when its number is "(Next)" or empty, inserts the SOOrders row and then each
 * line through CoSOOrderDetail.Insert with the new SOID. In PostedOrder mode the row also gets its
 * date and post periods, and each stocked line with a bin raises QtyCommitted on that bin's
 * warehouse through CommitQuantity. A failure rolls the transaction back and clears SOID, so a
 * later Save can try again.
 */
using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A sales order (SOOrders) with its lines. Save numbers a new order ("(Next)"), stores it with its lines and, for
    /// a posted order, posts it: the order is marked posted in the G/L post period of its date and each stocked line's
    /// quantity not back-ordered is committed on its warehouse (ICItemWarehouses.QtyCommitted).
    /// </summary>
    public class CoSOOrder
    {
        /// <summary>
        /// Prefixes the transaction names that Save hands to BeginTrans, CommitTrans and
        /// RollbackTrans.
        /// </summary>
        private const string ME_NAME = "CoSOOrder";

        public enum SOOrderModes
        {
            UnpostedOrder = 0,
            PostedOrder = 1
        }

        /// <summary>
        /// PostedOrder makes Save write Posted true, both periods and the committed quantities;
        /// UnpostedOrder writes Posted false and none of those.
        /// </summary>
        public SOOrderModes Mode = SOOrderModes.UnpostedOrder;
        /// <summary>
        /// Stays IDNull until Save inserts the order; any other value makes Save throw.
        /// </summary>
        public int SOID = DG.DB.Utils.Basic.IDNull;
        public string SONumber = "";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public int LocationID = DG.DB.Utils.Basic.IDNull;
        public string ShipToAttn = "";
        public string ShipToAddress = "";
        public string ShipToCity = "";
        public string ShipToState = "";
        public string ShipToZip = "";
        public string ShipToCountry = "";
        public string MailToAttn = "";
        public string MailToName = "";
        public string MailToAddress = "";
        public string MailToCity = "";
        public string MailToState = "";
        public string MailToZip = "";
        public string MailToCountry = "";
        public bool Taxable;
        public int GLID = DG.DB.Utils.Basic.IDNull;
        public int FreightGLID = DG.DB.Utils.Basic.IDNull;
        public int FreightDeptID = DG.DB.Utils.Basic.IDNull;
        public int DiscountGLID = DG.DB.Utils.Basic.IDNull;
        public int DiscountDeptID = DG.DB.Utils.Basic.IDNull;
        public DateTime TransDate = DG.DB.Utils.Basic.DateNull;
        public string Description = "";
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public int SalesRepID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int ARBranchID = DG.DB.Utils.Basic.IDNull;
        public int DeptID = DG.DB.Utils.Basic.IDNull;
        public int TermID = DG.DB.Utils.Basic.IDNull;
        public int StatusID = 1;
        public int OrderTypeID = DG.DB.Utils.Basic.IDNull;
        public int OrderedByContactID = DG.DB.Utils.Basic.IDNull;
        public int ApprovedByID = DG.DB.Utils.Basic.IDNull;
        public string Remarks = "";
        public string PONumber = "";
        /// <summary>
        /// Readonly, so lines are added to this collection rather than replacing it; Save inserts
        /// them in the collection's order.
        /// </summary>
        public readonly CoSOOrderDetails Details = new CoSOOrderDetails();

        /// <summary>Stores a new order with its lines (and posts it in PostedOrder mode) in one transaction.</summary>
        public void Save()
        {
            // Keeps the same order from being inserted twice: once Save succeeds, SOID holds the
            // new row's ID.
            if (SOID != DG.DB.Utils.Basic.IDNull)
                throw new InvalidOperationException("Sales order " + SONumber + " is already saved.");
            bool bStarted = false;
            // BeginTrans sets bStarted, and the same flag is handed back to CommitTrans or
            // RollbackTrans under the same name.
            Connection.BeginTrans(ME_NAME + ".Save", ref bStarted);
            try
            {
                // Any other SONumber is stored exactly as given.
                if (SONumber == "(Next)" || SONumber.Length == 0)
                    SONumber = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SALESORDERS, "NextSONumber");
                bool bPosted = Mode == SOOrderModes.PostedOrder;
                // DatePeriod is TransDate's period relative to the current G/L post period, and
                // PostPeriod is then made from both; the two are written only for a posted order.
                int iPostPeriod = CoConnection.Instance.GL.GetPostPeriod();
                int iDatePeriod = CoConnection.Instance.GL.MakeDatePeriod(iPostPeriod, TransDate);

                SQLStatement st = new SQLStatement("SOOrders");
                st.addString("SONumber", SONumber);
                st.addID("CustomerID", CustomerID);
                st.addID("BillToID", BillToID);
                st.addID("LocationID", LocationID);
                st.addString("ShipToAttn", ShipToAttn);
                st.addString("ShipToAddress", ShipToAddress);
                st.addString("ShipToCity", ShipToCity);
                st.addString("ShipToState", ShipToState);
                st.addString("ShipToZip", ShipToZip);
                st.addString("ShipToCountry", ShipToCountry);
                st.addString("MailToAttn", MailToAttn);
                st.addString("MailToName", MailToName);
                st.addString("MailToAddress", MailToAddress);
                st.addString("MailToCity", MailToCity);
                st.addString("MailToState", MailToState);
                st.addString("MailToZip", MailToZip);
                st.addString("MailToCountry", MailToCountry);
                st.addBool("Taxable", Taxable);
                st.addID("GLID", GLID);
                st.addID("FreightGLID", FreightGLID);
                st.addID("FreightDeptID", FreightDeptID);
                st.addID("DiscountGLID", DiscountGLID);
                st.addID("DiscountDeptID", DiscountDeptID);
                st.addDateTime("OrderDate", TransDate);
                st.addString("Description", Description);
                st.addID("TaxCodeID", TaxCodeID);
                st.addID("SalesRepID", SalesRepID);
                st.addID("BranchID", BranchID);
                st.addID("ARBranchID", ARBranchID);
                st.addID("DeptID", DeptID);
                st.addID("TermID", TermID);
                st.addInt("StatusID", StatusID);
                st.addID("OrderTypeID", OrderTypeID);
                // Every order stored by this method has base type Order.
                st.addInt("BaseTypeID", (int)CoSOOrders.BaseType.Order);
                st.addID("OrderedByContactID", OrderedByContactID);
                st.addID("ApprovedByID", ApprovedByID);
                st.addString("Remarks", Remarks);
                st.addString("PONumber", PONumber);
                st.addBool("Posted", bPosted);
                if (bPosted)
                {
                    st.addInt("DatePeriod", iDatePeriod);
                    st.addInt("PostPeriod", CoConnection.Instance.GL.MakePostPeriod(iPostPeriod, iDatePeriod));
                }
                // The insert returns the new row's ID, which each line needs as its SOID.
                SOID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);

                foreach (CoSOOrderDetail d in Details)
                {
                    d.Insert(SOID);
                    // Only the first bin is committed, and only for a posted, stocked line that
                    // has at least one bin. For example, Quantity 10 with BackOrderedQty 4 commits
                    // 6 on that bin's warehouse.
                    if (bPosted && d.Stocked && d.Bins.Count > 0)
                        CommitQuantity(d.ItemID, d.Bins[0].WarehouseID, d.Bins[0].Quantity - d.Bins[0].BackOrderedQty);
                }
                Connection.CommitTrans(ME_NAME + ".Save", ref bStarted);
            }
            catch
            {
                // Clearing SOID undoes the guard at the top, so the same object can be saved again
                // after the rollback.
                SOID = DG.DB.Utils.Basic.IDNull;
                Connection.RollbackTrans(ME_NAME + ".Save", bStarted);
                // The caller gets the original exception after the rollback.
                throw;
            }
        }

        /// <summary>
        /// Adds dQuantity to QtyCommitted for the item on the warehouse, and creates the
        /// ICItemWarehouses row when there is none yet.
        /// </summary>
        private static void CommitQuantity(int iItemID, int iWarehouseID, double dQuantity)
        {
            // Zero or no warehouse does nothing; a negative quantity is added as it is and lowers
            // QtyCommitted.
            if (dQuantity == 0 || iWarehouseID == DG.DB.Utils.Basic.IDNull) return;
            SQLString sql = new SQLString("UPDATE ICItemWarehouses SET QtyCommitted = QtyCommitted + [@Qty] WHERE ItemID = [@ItemID] AND WarehouseID = [@WarehouseID]");
            sql.addDouble("Qty", dQuantity);
            sql.addInt("ItemID", iItemID);
            sql.addInt("WarehouseID", iWarehouseID);
            // The result is taken as the number of rows updated: zero means the item has no row
            // for this warehouse yet, so one is inserted with QtyCommitted set to dQuantity.
            if (Connection.ExecuteSQLString(sql) == 0)
            {
                SQLStatement st = new SQLStatement("ICItemWarehouses");
                st.addInt("ItemID", iItemID);
                st.addInt("WarehouseID", iWarehouseID);
                st.addDouble("QtyCommitted", dQuantity);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, false);
            }
        }
    }
}
