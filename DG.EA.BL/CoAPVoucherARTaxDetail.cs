using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// The A/R sales tax one line of a sales-tax payable voucher pays (APVoucherARTaxDetails): the tax of one invoice
    /// tax detail (ARInvoiceTaxDetails) as applied to the receivable.
    /// </summary>
    public class CoAPVoucherARTaxDetail
    {
        public int ApplicationReceivablePayableDistID = DG.DB.Utils.Basic.IDNull;
        public currency DistApplicationAmount;
        public currency DistTaxedAmount;
        public currency DistNonTaxedAmount;
        public currency Amount;
        public int InvoiceTaxDetailID = DG.DB.Utils.Basic.IDNull;
    }
}
