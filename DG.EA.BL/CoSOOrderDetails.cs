using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The lines of a sales order.</summary>
    public class CoSOOrderDetails : CoCollection<CoSOOrderDetail>
    {
        /// <summary>A new line; the caller adds it.</summary>
        public CoSOOrderDetail Create()
        {
            return new CoSOOrderDetail();
        }

        /// <summary>Numbers the lines 1, 2, ... in their order (the arguments name a subset; null for all).</summary>
        public void AssignLineNumbers(object oParent, string sGroup)
        {
            int iLine = 0;
            foreach (CoSOOrderDetail d in this)
                d.LineNumber = ++iLine;
        }
    }
}
