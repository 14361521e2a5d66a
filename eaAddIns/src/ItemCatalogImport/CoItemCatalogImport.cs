/*
 * Formats the time between two moments as a bracketed string of hours, minutes and seconds, with
 * the unit words read from string resources and lowercased.
 */
using System;
using System.Text;

namespace eaAddIns.ItemCatalogImport
{
    public class CoItemCatalogImport
    {
        private const string ME_NAME = "CoItemCatalogImport";

        public CoItemCatalogImport()
        {
        }

        public static string ElapsedTime(DateTime since)
        {
            return ElapsedTime(since, DateTime.Now);
        }

        public static string ElapsedTime(DateTime since, DateTime until)
        {
            StringBuilder lbAppendTo = new StringBuilder();
            TimeSpan loTimeDiff;
            loTimeDiff = until - since;
            lbAppendTo.Append(" [");
            // Hours is only the hours part of the span, so whole days are dropped: a span of 26 h
            // 3 min 4 s shows 2 hours, 3 minutes and 4 seconds.
            if (loTimeDiff.Hours > 0)
            {
                lbAppendTo.Append(loTimeDiff.Hours.ToString() + " " + DG.Resources.Strings.StringGet("", "Hours").ToLower() + " ");
            }
            if (loTimeDiff.Minutes > 0)
            {
                lbAppendTo.Append(loTimeDiff.Minutes.ToString() + " " + DG.Resources.Strings.StringGet("", "minutes").ToLower() + " ");
            }
            // Seconds are appended even when zero.
            lbAppendTo.Append(loTimeDiff.Seconds.ToString() + " " + DG.Resources.Strings.StringGet("", "Seconds").ToLower());
            lbAppendTo.Append("]");
            return lbAppendTo.ToString();
        }
    }

}
