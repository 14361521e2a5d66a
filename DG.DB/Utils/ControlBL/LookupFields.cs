using System;
using System.Collections.Generic;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>The data fields of a list or lookup query's select list ("SELECT a.X AS Y, ..."): the expressions, without aliases.</summary>
    internal static class LookupFields
    {
        public static string[] Of(string sSelect)
        {
            string s = (sSelect ?? "").Trim();
            if (s.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase)) s = s.Substring(7);
            var lst = new List<string>();
            int iDepth = 0, iStart = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                char c = i < s.Length ? s[i] : ',';
                if (c == '(') iDepth++;
                else if (c == ')') iDepth--;
                else if (c == ',' && iDepth == 0)
                {
                    string sField = s.Substring(iStart, i - iStart).Trim();
                    int iAs = sField.LastIndexOf(" AS ", StringComparison.OrdinalIgnoreCase);
                    lst.Add(iAs > 0 ? sField.Substring(0, iAs).Trim() : sField);
                    iStart = i + 1;
                }
            }
            return lst.ToArray();
        }

        /// <summary>The field at a position of the select list, or the field whose expression or alias is the name given.</summary>
        public static string ColumnDataField(string sSelect, string sIndex)
        {
            string[] fields = Of(sSelect);
            int i;
            if (int.TryParse(sIndex, out i) && i >= 0 && i < fields.Length) return fields[i];
            string s = (sSelect ?? "");
            foreach (string f in fields)
                if (string.Equals(f, sIndex, StringComparison.OrdinalIgnoreCase) || s.IndexOf(f + " AS " + sIndex, StringComparison.OrdinalIgnoreCase) >= 0
                    || s.IndexOf(f + " AS [" + sIndex + "]", StringComparison.OrdinalIgnoreCase) >= 0)
                    return f;
            throw new ArgumentException("Unknown list column: " + sIndex);
        }
    }
}
