using System;

namespace DG.Utils
{
    /// <summary>
    /// Rounding of amounts. In namespace DG.Utils, where callers name it; it lives in this assembly
    /// because it works on DG.DB's currency type.
    /// </summary>
    public static class Numeric
    {
        /// <summary>An amount rounded to whole cents (two decimals, halves away from zero).</summary>
        public static DG.DB.currency RoundCurrency(DG.DB.currency curValue)
        {
            return new DG.DB.currency(Math.Round(curValue.Value, 2, MidpointRounding.AwayFromZero));
        }
    }
}
