using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// An expense (G/L) line of an A/P voucher (APVoucherDetails). A line of a sales-tax payable voucher pays one tax
    /// authority's tax and carries the A/R and A/P tax details it pays.
    /// </summary>
    public class CoAPVoucherDetail
    {
        public int VoucherDetailID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public int GLID = DG.DB.Utils.Basic.IDNull;
        public int DeptID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int DivisionID = DG.DB.Utils.Basic.IDNull;
        public int BalanceSheetGroupID = DG.DB.Utils.Basic.IDNull;
        public int AssetID = DG.DB.Utils.Basic.IDNull;
        public string AssetNumber = "";
        public currency Amount;
        public bool ExcludeFromTermsDisc;
        public int TaxUtilityTaxAuthorityID = DG.DB.Utils.Basic.IDNull;
        public readonly CoCollection<CoAPVoucherARTaxDetail> TaxUtilityTaxDetailsAR = new CoCollection<CoAPVoucherARTaxDetail>();
        public readonly CoCollection<CoAPVoucherAPTaxDetail> TaxUtilityTaxDetailsAP = new CoCollection<CoAPVoucherAPTaxDetail>();
    }
}
