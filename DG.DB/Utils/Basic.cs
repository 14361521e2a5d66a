using System;
using System.Globalization;

namespace DG.DB.Utils
{
    /// <summary>Null markers and SQL literal helpers.</summary>
    public static class Basic
    {
        /// <summary>The "no ID" value: 0 (IDs start at 1; 0 is what a new, unsaved record carries).</summary>
        public const int IDNull = 0;

        /// <summary>The "no date" value; NULL date columns read back as this.</summary>
        public static readonly DateTime DateNull = DateTime.MinValue;

        private static readonly DateTime s_oaZero = DateTime.FromOADate(0);

        /// <summary>True for DateNull and for the OLE zero date (30 Dec 1899) that older code stores as "no date".</summary>
        public static bool IsDateNull(DateTime dt) { return dt == DateNull || dt == s_oaZero; }

        /// <summary>Doubles the single quotes of a value to go between quotes in SQL text.</summary>
        public static string PrepareStringSQL(string s) { return (s ?? "").Replace("'", "''"); }

        /// <summary>A value as an SQL string literal: 'O''Brien'.</summary>
        public static string SQLQuotedString(string s) { return "'" + PrepareStringSQL(s) + "'"; }

        public static string GetSQLDateOnlyString(DateTime dt) { return dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
        public static string GetSQLDateString(DateTime dt) { return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
        public static string SQLQuotedDateOnlyString(DateTime dt) { return "'" + GetSQLDateOnlyString(dt) + "'"; }
        public static string GetSQLDecimalString(decimal d) { return d.ToString(CultureInfo.InvariantCulture); }
        public static string GetSQLDecimalString(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }
    }
}
