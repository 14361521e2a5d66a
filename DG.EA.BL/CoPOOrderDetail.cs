using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A line of a purchase order (POOrderDetails).</summary>
    public class CoPOOrderDetail : CoItemDetailBase
    {
        public int DetailID = DG.DB.Utils.Basic.IDNull;
        public string Remarks = "";
        public int UMID = DG.DB.Utils.Basic.IDNull;
        public int WarehouseID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public string VendorItemNumber = "";
        /// <summary>The price as shown in the vendor's unit.</summary>
        public currency DisplayPrice;

        /// <summary>
        /// Fills the line from the item and the vendor: description, unit, the vendor's item number and, with
        /// bSetPrice, the vendor's cost as the price; the quantity goes to the branch's warehouse.
        /// </summary>
        public void SetFromItem(int iItemID, int iVendorID, bool bSetPrice, double dQuantity, int iBranchID, int iWarehouseID)
        {
            ItemID = iItemID;
            CoICItem item = Item_obj;
            Description = item.Description;
            UMID = item.UMID;
            Quantity = dQuantity;
            BranchID = iBranchID;
            WarehouseID = iWarehouseID;
            foreach (CoICItemVendor v in item.Vendors)
            {
                if (v.VendorID != iVendorID) continue;
                VendorItemNumber = v.VendorItemNumber;
                if (bSetPrice) Price = v.Cost;
                break;
            }
            DisplayPrice = Price;
        }

        internal void Insert(int iPOID)
        {
            SQLStatement st = new SQLStatement("POOrderDetails");
            st.addInt("POID", iPOID);
            st.addID("ItemID", ItemID);
            st.addString("Description", Description);
            st.addString("Remarks", Remarks);
            st.addID("UMID", UMID);
            st.addDouble("Quantity", Quantity);
            st.addCurrency("Price", Price);
            st.addCurrency("DisplayPrice", DisplayPrice);
            st.addID("WarehouseID", WarehouseID);
            st.addString("VendorItemNumber", VendorItemNumber);
            DetailID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
        }
    }
}
