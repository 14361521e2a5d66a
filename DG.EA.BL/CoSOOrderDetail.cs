/*
 * Holds one sales order line and prepares what CoSOOrder.Save stores. SetDefaultBin puts the
 * line's quantity, in stock units, into a single warehouse bin. CalcOutCosts fills each bin's out
 * cost and the line's extended cost. Insert then writes the SOOrderDetails row, taking the
 * warehouse, back-ordered quantity and out cost from the first bin only.
 */
using System;
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>A line of a sales order (SOOrderDetails): item, price, the warehouse bin it ships from, cost and G/L accounts.</summary>
    public class CoSOOrderDetail : CoItemDetailBase
    {
        public int SODetailID = DG.DB.Utils.Basic.IDNull;
        public int LineNumber;
        public string Remarks = "";
        public int UMID = DG.DB.Utils.Basic.IDNull;
        public bool Stocked;
        public double BackOrdered;
        public double ConvFactor = 1;
        public int DeptID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlag;
        public currency OutCostExtended;
        public int GLID = DG.DB.Utils.Basic.IDNull;
        public int UnearnedRevenueGLID = DG.DB.Utils.Basic.IDNull;
        public int CostGLID = DG.DB.Utils.Basic.IDNull;
        public int CostDeptID = DG.DB.Utils.Basic.IDNull;
        public int CostAppliedGLID = DG.DB.Utils.Basic.IDNull;
        public int CostAppliedDeptID = DG.DB.Utils.Basic.IDNull;
        public bool BSABillForServices;
        /// <summary>
        /// Built in the constructor with a callback that writes the line's Price, so a price the
        /// manager sets lands on this line.
        /// </summary>
        public readonly CoPriceManager PriceManager;
        /// <summary>
        /// Only Bins[0] is written by Insert and committed by CoSOOrder.Save.
        /// </summary>
        public readonly CoCollection<CoICDetailBin> Bins = new CoCollection<CoICDetailBin>();

        public CoSOOrderDetail()
        {
            PriceManager = new CoPriceManager(c => Price = c);
        }

        /// <summary>Puts the whole line in one bin: the branch's warehouse.</summary>
        public void SetDefaultBin(int iItemID, int iBinCount, double dQuantity, double dConvFactor, int iWarehouseID, int iBranchID)
        {
            CoICDetailBin bin = new CoICDetailBin();
            bin.WarehouseID = iWarehouseID;
            // Converts the quantity to stock units, with a zero factor counting as 1: 5 ordered at
            // factor 12 gives 60.
            bin.Quantity = dQuantity * (dConvFactor == 0 ? 1 : dConvFactor);
            bin.OrigQuantity = bin.Quantity;
            // The bin is appended to Bins, which is not cleared first.
            Bins.Add(bin);
        }

        /// <summary>The out cost of each bin that is not overridden: the item's cost, else its first vendor's; and the line's extended cost.</summary>
        public void CalcOutCosts(int iSalesRepID, DateTime dtDate, bool bRecalc)
        {
            // Falls back to the first vendor's cost only when the item's own cost is zero and the
            // item has at least one vendor.
            currency cUnit = Item_obj.Cost;
            if (cUnit == 0 && Item_obj.Vendors.Count > 0)
                cUnit = Item_obj.Vendors[0].Cost;
            currency cExtended = 0;
            foreach (CoICDetailBin bin in Bins)
            {
                // Bins with OverrideOutCost keep their own OutCost but still count toward the
                // total.
                if (!bin.OverrideOutCost)
                    bin.OutCost = cUnit;
                // Each bin is rounded to cents before summing: 4 at 2.50 and 3 at 1.333 give 10.00
                // + 4.00 = 14.00.
                cExtended += (currency)Math.Round((double)bin.OutCost * bin.Quantity, 2);
            }
            OutCostExtended = cExtended;
        }

        internal void Insert(int iSOID)
        {
            // With no bins, a new CoICDetailBin supplies the warehouse, back-ordered and cost
            // columns.
            CoICDetailBin bin = Bins.Count > 0 ? Bins[0] : new CoICDetailBin();
            SQLStatement st = new SQLStatement("SOOrderDetails");
            st.addInt("SOID", iSOID);
            st.addInt("LineNumber", LineNumber);
            st.addID("ItemID", ItemID);
            st.addString("Description", Description);
            st.addString("Remarks", Remarks);
            st.addID("UMID", UMID);
            st.addBool("Stocked", Stocked);
            // This is the line's own quantity, not the bin's converted one.
            st.addDouble("Quantity", Quantity);
            st.addDouble("BackOrdered", BackOrdered);
            st.addDouble("ConvFactor", ConvFactor);
            st.addCurrency("Price", Price);
            st.addID("DeptID", DeptID);
            st.addID("TaxFlagID", TaxFlagID);
            st.addInt("TaxFlag", TaxFlag);
            st.addID("WarehouseID", bin.WarehouseID);
            st.addDouble("BackOrderedQty", bin.BackOrderedQty);
            st.addBool("OverrideOutCost", bin.OverrideOutCost);
            st.addCurrency("OutCost", bin.OutCost);
            st.addCurrency("OutCostExtended", OutCostExtended);
            st.addID("GLID", GLID);
            st.addID("UnearnedRevenueGLID", UnearnedRevenueGLID);
            st.addID("CostGLID", CostGLID);
            st.addID("CostDeptID", CostDeptID);
            st.addID("CostAppliedGLID", CostAppliedGLID);
            st.addID("CostAppliedDeptID", CostAppliedDeptID);
            st.addBool("BSABillForServices", BSABillForServices);
            // SODetailID gets the new row's ID.
            SODetailID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
        }
    }
}
