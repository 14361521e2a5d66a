using System;
using System.Globalization;

namespace DG.Utils
{
    /// <summary>
    /// Date helpers in the manner of VB's date functions.
    /// </summary>
    public static class DateUtils
    {
        /// <summary>The part of a date to cut a date down to.</summary>
        public enum DatePart
        {
            Year,
            Month,
            Day,
            Hour,
            Minute,
            Second,
        }

        /// <summary>dt with everything below enmPart set to its start (Day gives midnight of that day).</summary>
        public static DateTime DateTruncate(DateTime dt, DatePart enmPart)
        {
            switch (enmPart)
            {
                case DatePart.Year: return new DateTime(dt.Year, 1, 1, 0, 0, 0, dt.Kind);
                case DatePart.Month: return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, dt.Kind);
                case DatePart.Day: return dt.Date;
                case DatePart.Hour: return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0, dt.Kind);
                case DatePart.Minute: return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, dt.Kind);
                default: return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Kind);
            }
        }

        /// <summary>The last day of dt's month, at dt's time of day.</summary>
        public static DateTime CalculateLastDayOfMonth(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month)) + dt.TimeOfDay;
        }

        /// <summary>
        /// dt moved by iNumber intervals, named as VB's DateAdd names them: "yyyy" years, "q"
        /// quarters, "m" months, "ww" weeks, "d" (or "y", "w") days, "h" hours, "n" minutes, "s"
        /// seconds; and "ldom": the last day of the month iNumber months on.
        /// </summary>
        public static DateTime DateAdd(string sInterval, int iNumber, DateTime dt)
        {
            switch ((sInterval ?? string.Empty).ToLowerInvariant())
            {
                case "yyyy": return dt.AddYears(iNumber);
                case "q": return dt.AddMonths(3 * iNumber);
                case "m": return dt.AddMonths(iNumber);
                case "ww": return dt.AddDays(7 * iNumber);
                case "d":
                case "y":
                case "w": return dt.AddDays(iNumber);
                case "h": return dt.AddHours(iNumber);
                case "n": return dt.AddMinutes(iNumber);
                case "s": return dt.AddSeconds(iNumber);
                case "ldom": return CalculateLastDayOfMonth(new DateTime(dt.Year, dt.Month, 1).AddMonths(iNumber) + dt.TimeOfDay);
                default: throw new ArgumentException("Unknown date interval '" + sInterval + "'.", "sInterval");
            }
        }

        /// <summary>Whether s reads as a date in the current culture.</summary>
        public static bool IsDate(string s)
        {
            DateTime dt;
            return !string.IsNullOrEmpty(s) && DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out dt);
        }
    }
}
