using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A vendor of an item, the number the vendor knows it by, and what it costs bought in the vendor's unit (ICItemVendors).</summary>
    public class CoICItemVendor
    {
        public int ItemVendorID = DG.DB.Utils.Basic.IDNull;
        public int VendorID;
        public string VendorItemNumber = "";
        public currency Cost;
        public string PurchaseUM = "";
        public double ConvFactor = 1;
        /// <summary>Days the vendor takes to deliver, and the least it takes an order for.</summary>
        public int LeadTime;
        public double MinOrder;

        /// <summary>Inserts the link for the item (a new one) or updates it.</summary>
        internal void Save(int iItemID)
        {
            SQLStatement st = new SQLStatement("ICItemVendors");
            st.addInt("ItemID", iItemID);
            st.addInt("VendorID", VendorID);
            st.addString("VendorItemNumber", VendorItemNumber);
            st.addCurrency("Cost", Cost);
            st.addString("PurchaseUM", PurchaseUM);
            st.addDouble("ConvFactor", ConvFactor);
            st.addInt("LeadTime", LeadTime);
            st.addDouble("MinOrder", MinOrder);
            if (ItemVendorID == DG.DB.Utils.Basic.IDNull)
            {
                ItemVendorID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            }
            else
            {
                st.Where = new SQLString("ItemVendorID = [@ItemVendorID]");
                st.Where.addInt("ItemVendorID", ItemVendorID);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.Update, false);
            }
        }
    }
}
