using System;
using System.Globalization;

namespace DG.Utils.Obsolete
{
    /// <summary>
    /// The old VB formatting functions, in the current culture.
    /// </summary>
    public static class Format
    {
        /// <summary>The short date ("3/14/2026").</summary>
        public static string Co_FormatDate(DateTime dtValue)
        {
            return dtValue.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>The short date and time ("3/14/2026 2:05 PM").</summary>
        public static string Co_FormatDateTime(DateTime dtValue)
        {
            return dtValue.ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>A fraction as a percentage with iDecimals decimals, as VB's FormatPercent: 0.853 gives "85.3 %" (culture's pattern).</summary>
        public static string Co_FormatPercent(double dValue, int iDecimals)
        {
            return dValue.ToString("P" + Math.Max(0, iDecimals), CultureInfo.CurrentCulture);
        }
    }
}
