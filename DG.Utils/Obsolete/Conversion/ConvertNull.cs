namespace DG.Utils.Obsolete.Conversion
{
    /// <summary>The old VB null conversions.</summary>
    public static class ConvertNull
    {
        /// <summary>The text, or a zero-length string for null.</summary>
        public static string Zns(string sValue)
        {
            return sValue ?? string.Empty;
        }
    }
}
