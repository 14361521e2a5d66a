using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A sales order line as fulfilled: what is left of it, what is fulfilled now and what that bills.</summary>
    public class CoSOFulfillDetail
    {
        public int SODetailID = DG.DB.Utils.Basic.IDNull;
        public int ItemID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public byte GroupTypeID;
        public double Quantity;
        public double QtyFulfilled;
        public currency Price;
        public int TaxFlag;
        public bool FulfillNow;
        public double FulfillQuantity;
        public currency BillAmount;
        public currency Freight;

        /// <summary>The quantity not fulfilled yet.</summary>
        public double Remaining { get { return Quantity - QtyFulfilled; } }

        /// <summary>A line fulfilled now fulfills all that is left of it, at its price; a line not fulfilled bills nothing.</summary>
        public void SetBillAmount()
        {
            FulfillQuantity = FulfillNow ? System.Math.Max(0, Remaining) : 0;
            BillAmount = (currency)System.Math.Round(FulfillQuantity * (double)Price, 2);
        }

        internal CoSOFulfillDetail CopyOf()
        {
            return (CoSOFulfillDetail)MemberwiseClone();
        }
    }
}
