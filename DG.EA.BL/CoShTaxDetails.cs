using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The taxes of a document (or the distributions of one tax).</summary>
    public class CoShTaxDetails : CoCollection<CoShTaxDetail>
    {
        /// <summary>A copy of each tax, without distributions.</summary>
        public CoShTaxDetails CopyOf()
        {
            CoShTaxDetails o = new CoShTaxDetails();
            for (int i = 0; i < Count; i++) o.Add(this[i].CopyOf());
            return o;
        }
    }
}
