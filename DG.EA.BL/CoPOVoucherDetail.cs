using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A received line (or a non-stock line) on a purchase voucher.</summary>
    public class CoPOVoucherDetail : CoItemDetailBase
    {
        public int ReceiptID = DG.DB.Utils.Basic.IDNull;
        public int ReceiptDetailID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The quantity received and not yet vouchered when the line was loaded.</summary>
        public double OrigQty;
        public currency Freight;
        public currency Cost;
        /// <summary>When set, saving records the line's price as the vendor's cost of the item.</summary>
        public bool UpdateVendorCost = true;
    }
}
