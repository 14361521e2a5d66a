namespace DG.DB.Utils
{
    /// <summary>SQL text for the scripts the program writes (report definitions exported as SQL).</summary>
    public static class AuSQL
    {
        /// <summary>A value as an SQL string literal ('O''Brien'); NULL for null.</summary>
        public static string Au_ExpString(string s)
        {
            return s == null ? "NULL" : Basic.SQLQuotedString(s);
        }
    }
}
