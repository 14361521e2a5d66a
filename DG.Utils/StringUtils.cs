using System.Text;

namespace DG.Utils
{
    /// <summary>
    /// VB-style string helpers: never throw on short or null text.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>The first iLength characters of s (all of s when shorter; "" for null).</summary>
        public static string Left(string s, int iLength)
        {
            if (string.IsNullOrEmpty(s) || iLength <= 0)
                return string.Empty;
            return s.Length <= iLength ? s : s.Substring(0, iLength);
        }

        /// <summary>The last iLength characters of s (all of s when shorter; "" for null).</summary>
        public static string Right(string s, int iLength)
        {
            if (string.IsNullOrEmpty(s) || iLength <= 0)
                return string.Empty;
            return s.Length <= iLength ? s : s.Substring(s.Length - iLength);
        }

        /// <summary>
        /// s brought to iLength characters by putting sPad in front of it as often as needed;
        /// text already that long is returned unchanged.
        /// </summary>
        public static string PadLeft(string s, int iLength, string sPad)
        {
            s = s ?? string.Empty;
            if (s.Length >= iLength || string.IsNullOrEmpty(sPad))
                return s;
            StringBuilder sb = new StringBuilder(s);
            while (sb.Length < iLength)
                sb.Insert(0, sPad);
            return Right(sb.ToString(), iLength);
        }
    }
}
