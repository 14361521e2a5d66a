using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// The A/P tax (tax of a vendor voucher) one line of a sales-tax payable voucher pays (APVoucherAPTaxDetails).
    /// </summary>
    public class CoAPVoucherAPTaxDetail
    {
        public int ApplicationReceivablePayableDistID = DG.DB.Utils.Basic.IDNull;
        public currency DistApplicationAmount;
        public currency DistTaxedAmount;
        public currency DistNonTaxedAmount;
        public currency Amount;
        public int VoucherTaxDetailID = DG.DB.Utils.Basic.IDNull;
    }
}
