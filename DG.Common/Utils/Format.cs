using System;
using System.Globalization;

namespace DG.Common.Utils
{
    /// <summary>Display formatting of values (lists, calculator and date fields) in the current culture.</summary>
    public static class Format
    {
        /// <summary>Hints a list/lookup column carries about how its values are shown and searched.</summary>
        [Flags]
        public enum DataFormatHint
        {
            None = 0,
            Checkbox = 1,
            DoNotDisplay = 2,
            QuickSearchExcluded = 4
        }

        public enum enmNumberSymbolType
        {
            mNOSymbol = 0,
            mCurrencySymbol = 1,
            mPercentSymbol = 2
        }

        public static string ObjectToString(object o)
        {
            return ObjectToString(o, DataFormatHint.None);
        }

        /// <summary>Dates without a time part show as short dates, other dates as short date and time; numbers and the rest in the current culture.</summary>
        public static string ObjectToString(object o, DataFormatHint hint)
        {
            if (o == null || o is DBNull)
                return "";
            if (o is DateTime)
            {
                DateTime dt = (DateTime)o;
                return dt.TimeOfDay == TimeSpan.Zero ? dt.ToString("d", CultureInfo.CurrentCulture) : dt.ToString("g", CultureInfo.CurrentCulture);
            }
            if (o is bool)
                return (bool)o ? "Yes" : "No";
            return Convert.ToString(o, CultureInfo.CurrentCulture);
        }

        /// <summary>The culture's pattern behind a standard date/time format specifier ('d', 'D', 'g', 'T', ...).</summary>
        public static string DateFormatStringFromSpecifier(char cSpecifier)
        {
            DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (cSpecifier)
            {
                case 'd': return dtfi.ShortDatePattern;
                case 'D': return dtfi.LongDatePattern;
                case 't': return dtfi.ShortTimePattern;
                case 'T': return dtfi.LongTimePattern;
                case 'f': return dtfi.LongDatePattern + " " + dtfi.ShortTimePattern;
                case 'F': return dtfi.FullDateTimePattern;
                case 'g': return dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern;
                case 'G': return dtfi.ShortDatePattern + " " + dtfi.LongTimePattern;
                case 'm': case 'M': return dtfi.MonthDayPattern;
                case 'y': case 'Y': return dtfi.YearMonthPattern;
                case 's': return dtfi.SortableDateTimePattern;
                default: return dtfi.ShortDatePattern;
            }
        }

        /// <summary>A custom numeric format with grouping and a fixed number of decimals, with the currency or percent symbol placed as the culture places it.</summary>
        public static string DecimalFormatString(int iDecimals, enmNumberSymbolType enmSymbol)
        {
            return DecimalFormatStringDynamic(0, enmSymbol, iDecimals, iDecimals);
        }

        /// <summary>
        /// Like DecimalFormatString, but shows as many decimals as the value has, between
        /// iMinDecimals and iMaxDecimals.
        /// </summary>
        public static string DecimalFormatStringDynamic(double dblValue, enmNumberSymbolType enmSymbol, int iMinDecimals, int iMaxDecimals)
        {
            if (iMaxDecimals < iMinDecimals)
                iMaxDecimals = iMinDecimals;
            string sNumber = "#,##0";
            if (iMaxDecimals > 0)
                sNumber += "." + new string('0', iMinDecimals) + new string('#', iMaxDecimals - iMinDecimals);
            NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;
            switch (enmSymbol)
            {
                case enmNumberSymbolType.mCurrencySymbol:
                    string sSym = "\"" + nfi.CurrencySymbol + "\"";
                    string sPos = nfi.CurrencyPositivePattern == 0 ? sSym + sNumber : nfi.CurrencyPositivePattern == 1 ? sNumber + sSym
                        : nfi.CurrencyPositivePattern == 2 ? sSym + " " + sNumber : sNumber + " " + sSym;
                    return sPos + ";-" + sPos;
                case enmNumberSymbolType.mPercentSymbol:
                    // "%" shows the value multiplied by 100 (callers pass the fraction)
                    return sNumber + "%";
                default:
                    return sNumber;
            }
        }

        /// <summary>A number with digit grouping and iDecimals decimals ("1,234" for 1234.4 and 0).</summary>
        public static string DoubleToString(double dValue, int iDecimals)
        {
            return dValue.ToString("N" + Math.Max(0, iDecimals), CultureInfo.CurrentCulture);
        }

        /// <summary>A date and time in the ISO 8601 form "2026-03-14T14:05:00" (what browsers read as local time).</summary>
        public static string DateToStringRFC8601(DateTime dtValue)
        {
            return dtValue.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
