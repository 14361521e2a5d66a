using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// One tax of a document's tax code: the amount taxed and the tax, and (Distributions) the same per document line.
    /// </summary>
    public class CoShTaxDetail
    {
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        public string TaxFlagCode = "";
        public double Rate;
        public currency Taxed;
        public currency Amount;
        public bool SaveMe = true;
        /// <summary>The line this distribution is for (its index on the document).</summary>
        public int LineIndex = -1;
        public readonly CoShTaxDetails Distributions = new CoShTaxDetails();

        /// <summary>A copy of the tax without its distributions.</summary>
        public CoShTaxDetail CopyOf()
        {
            return new CoShTaxDetail { TaxCodeID = TaxCodeID, TaxFlagID = TaxFlagID, TaxFlagCode = TaxFlagCode, Rate = Rate, Taxed = Taxed, Amount = Amount, SaveMe = SaveMe, LineIndex = LineIndex };
        }
    }
}
