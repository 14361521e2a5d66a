using System;
using System.Collections.Generic;
using System.Globalization;

namespace DG.SSLib
{
    /// <summary>One data row of a sheet: its values by header name, the IDs its lookups found, and its outcome.</summary>
    public class SheetRow
    {
        public int Row;
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Columns the row writes (the sheet's own values, then IDs found by the lookups).</summary>
        public readonly Dictionary<string, object> Fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public string Error;
        /// <summary>A row the tool passes over (its result is left empty).</summary>
        public bool Skip;

        public bool Has(string sColumn)
        {
            return Text(sColumn).Length > 0;
        }

        public object Value(string sColumn)
        {
            object o;
            return Values.TryGetValue(sColumn, out o) ? o : null;
        }

        public string Text(string sColumn)
        {
            return Excel.Worksheet.ToText(Value(sColumn));
        }

        /// <summary>The value as a number; 0 for empty; NaN when it is not one.</summary>
        public double Number(string sColumn)
        {
            object o = Value(sColumn);
            if (o is double) return (double)o;
            string s = Text(sColumn);
            if (s.Length == 0) return 0;
            double d;
            return double.TryParse(s.Replace("$", "").Replace(",", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
        }

        /// <summary>The value as a date; null when empty or not one.</summary>
        public DateTime? Date(string sColumn)
        {
            object o = Value(sColumn);
            if (o is DateTime) return (DateTime)o;
            if (o is double) return DateTime.FromOADate((double)o);
            DateTime dt;
            string s = Text(sColumn);
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            if (DateTime.TryParse(s, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out dt)) return dt;
            return null;
        }

        public bool Bool(string sColumn)
        {
            string s = Text(sColumn).ToUpperInvariant();
            return s == "1" || s == "TRUE" || s == "Y" || s == "YES" || s == "X";
        }
    }
}
