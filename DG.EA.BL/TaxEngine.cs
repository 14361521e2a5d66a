using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>Works out a document's taxes from its tax code's rates and its taxable lines.</summary>
    public static class TaxEngine
    {
        /// <summary>
        /// Each tax of the fulfillment's code taxes what the lines bill whose tax flag has its bit; gives the
        /// fulfillment's tax (each tax keeps what it taxed and its amount).
        /// </summary>
        public static currency CalcTax(CoSOFulfill f)
        {
            currency cTotal = 0;
            if (f.TaxDetails == null) return cTotal;
            for (int t = 0; t < f.TaxDetails.Count; t++)
            {
                CoShTaxDetail oTax = f.TaxDetails[t];
                int iBit = CoDBUtilities.ClientRegistry.TaxFlagsCache.GetBitValue(oTax.TaxFlagID);
                oTax.Taxed = 0;
                for (int i = 0; i < f.Details.Count; i++)
                    if ((f.Details[i].TaxFlag & iBit) != 0) oTax.Taxed += f.Details[i].BillAmount;
                oTax.Amount = (currency)Math.Round((double)oTax.Taxed * oTax.Rate, 2);
                cTotal += oTax.Amount;
            }
            return cTotal;
        }

        /// <summary>
        /// Each tax of the voucher's code taxes the cost of the taxable lines whose tax flag has its bit (not the exempt
        /// ones); each line's share becomes a distribution. Gives the voucher's tax.
        /// </summary>
        public static currency CalcTax(CoAPVoucher v)
        {
            currency cTotal = 0;
            if (v.TaxDetails == null) return cTotal;
            for (int t = 0; t < v.TaxDetails.Count; t++)
            {
                CoShTaxDetail oTax = v.TaxDetails[t];
                oTax.Distributions.Clear();
                oTax.Taxed = 0;
                oTax.Amount = 0;
                int iBit = CoDBUtilities.ClientRegistry.TaxFlagsCache.GetBitValue(oTax.TaxFlagID);
                for (int i = 0; i < v.PODetails.Count; i++)
                {
                    CoPOVoucherDetail d = v.PODetails[i];
                    if (!d.Taxable || (d.TaxFlag & iBit) == 0 || d.TaxExemptCodeID != DG.DB.Utils.Basic.IDNull) continue;
                    CoShTaxDetail oDistn = oTax.CopyOf();
                    oDistn.LineIndex = i;
                    oDistn.Taxed = d.Cost;
                    oDistn.Amount = (currency)Math.Round((double)d.Cost * oTax.Rate, 2);
                    oTax.Distributions.Add(oDistn);
                    oTax.Taxed += oDistn.Taxed;
                    oTax.Amount += oDistn.Amount;
                }
                cTotal += oTax.Amount;
            }
            return cTotal;
        }
    }
}
