using System;
using System.Globalization;

namespace DG.Utils.Conversion
{
    /// <summary>
    /// Conversions between the forms values take in lists, the database and the old VB code.
    /// </summary>
    public static class General
    {
        /// <summary>The prefix that makes an ID a key: keys of list rows must not be plain numbers.</summary>
        public const string KEY_PREFIX = "K";

        /// <summary>What a list shows for a value that is not there (a zero count, an empty date).</summary>
        public const string Dashes = "--";

        /// <summary>US English, for values written and read in one fixed format whatever the host's culture.</summary>
        public static readonly CultureInfo enUSCulture = new CultureInfo("en-US");

        /// <summary>The list-row key of an ID ("K123").</summary>
        public static string IDToKey(int lID)
        {
            return KEY_PREFIX + lID.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The ID back from a list-row key made by IDToKey. A key that holds no number throws
        /// FormatException.
        /// </summary>
        public static int KeyToID(string sKey)
        {
            if (sKey == null)
                throw new ArgumentNullException("sKey");
            string s = sKey.StartsWith(KEY_PREFIX, StringComparison.OrdinalIgnoreCase) ? sKey.Substring(KEY_PREFIX.Length) : sKey;
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>A bool as VB stores it: True is -1, False is 0.</summary>
        public static int BoolToVBInt(bool b)
        {
            return b ? -1 : 0;
        }

        /// <summary>
        /// Text to bool: "true", "yes", "y", "on" (any case) and any non-zero number are true;
        /// anything else (blank included) is false.
        /// </summary>
        public static bool ConvertStringToBool(string sValue)
        {
            if (string.IsNullOrEmpty(sValue))
                return false;
            string s = sValue.Trim().ToLowerInvariant();
            switch (s)
            {
                case "true":
                case "yes":
                case "y":
                case "on":
                    return true;
            }
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return d != 0;
            return false;
        }

        /// <summary>The same as ConvertStringToBool.</summary>
        public static bool ConvertToBool(string sValue)
        {
            return ConvertStringToBool(sValue);
        }

        /// <summary>
        /// A date as short text, or "--" for an empty date (the minimum date, or 1/1/1900 and
        /// before); bIncludeTime adds the time.
        /// </summary>
        public static string ZeroToDashes(DateTime dtValue, bool bIncludeTime)
        {
            if (dtValue <= new DateTime(1900, 1, 1))
                return Dashes;
            return bIncludeTime ? dtValue.ToShortDateString() + " " + dtValue.ToShortTimeString() : dtValue.ToShortDateString();
        }

        /// <summary>A date and time in the ISO 8601 form "2026-03-14T14:05:00" (see DG.Common.Utils.Format).</summary>
        public static string DateToStringRFC8601(DateTime dtValue)
        {
            return DG.Common.Utils.Format.DateToStringRFC8601(dtValue);
        }
    }
}
