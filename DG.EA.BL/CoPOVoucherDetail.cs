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
        /// <summary>The item's code.</summary>
        public string Item { get { return Item_obj.Item; } }
        public bool Taxable;
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public int TaxExemptCodeID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The bit of the line's tax flag (CoSHTaxFlags.GetBitValue): the taxes of the code with that bit apply.</summary>
        public int TaxFlag;
    }
}
