/*
 * Turns a list dialog's saved filter state into the condition text of an SQL WHERE clause.
 * CreateWhereStatementFromXML walks the row elements in order. Each row's from and to values pass
 * through ResolveMacro, which swaps a macro such as [@TODAY] for a date or the user name.
 * Condition and Value then build the comparison, and the row's logic attribute decides whether AND
 * or OR goes before the next row. The condition comes from the XML alone: FilterColumns, filled by
 * Load, is not read while building it. FilterMacros belongs to each instance and serves FindMacro,
 * ResolveMacro and GetCompatibleMacros.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace DG.DB.Utils.ControlBL
{
    /// <summary>
    /// The filter set of a list dialog (ListDialogTypes row): turns a saved filter state
    /// (&lt;filter&gt;&lt;row&gt;&lt;field value|alias/&gt;&lt;relation value datatype/&gt;&lt;values from to/&gt;&lt;logic value/&gt;&lt;/row&gt;...)
    /// into the condition of a WHERE clause.
    /// </summary>
    public class CoListDialogFilterSet
    {
        public string DialogType = "";

        /// <summary>The types of filter column values (the datatype of a saved filter row).</summary>
        public enum enmColumnType
        {
            /// <summary>
            /// Load parses the stored DataType by these names, ignoring case, and Value switches on
            /// the names as text, so stored data must match the names rather than the numbers.
            /// </summary>
            TEXT = 0,
            INTEGER = 1,
            MONEY = 2,
            PERCENT = 3,
            DATETIME = 4,
            BOOLEAN = 5,
        }

        /// <summary>The relations of a filter row; the range relations (two values) are numbered above 100.</summary>
        public enum enmRelationType
        {
            /// <summary>
            /// Condition matches the saved relation attribute against these names as text.
            /// </summary>
            LOGONL = 0,
            CONTAI = 1,
            DOESNO = 2,
            BEGWTH = 3,
            ENDWTH = 4,
            DBEGWTH = 5,
            DENDWTH = 6,
            EQUINT = 7,
            NOTEQU = 8,
            GRTTHN = 9,
            LSSTHN = 10,
            INRNG = 101,
            NOTINRNG = 102,
        }

        /// <summary>Which value of a range a macro stands for.</summary>
        public enum enmRangeEnd
        {
            LOWEND = 0,
            HIGHEND = 1,
        }

        /// <summary>A value that is worked out when the filter runs (a date relative to today, the current user).</summary>
        public class FilterMacroType
        {
            public string Key;
            public string DisplayKey;
            /// <summary>How the macro stands in a saved filter value, e.g. [@TODAY].</summary>
            public string SyntaxKey;
            public enmColumnType TypeCode;

            public FilterMacroType(string sKey, string sDisplayKey, enmColumnType enmType)
            {
                Key = sKey;
                DisplayKey = sDisplayKey;
                SyntaxKey = "[@" + sKey + "]";
                TypeCode = enmType;
            }
        }

        public System.Collections.Generic.List<CoListDialogFilterColumn> FilterColumns = new System.Collections.Generic.List<CoListDialogFilterColumn>();
        /// <summary>
        /// Each instance gets its own case-insensitive dictionary from NewMacros, so changing one
        /// filter set's macros does not affect another.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, FilterMacroType> FilterMacros = NewMacros();

        private static System.Collections.Generic.Dictionary<string, FilterMacroType> NewMacros()
        {
            var d = new System.Collections.Generic.Dictionary<string, FilterMacroType>(StringComparer.OrdinalIgnoreCase);
            // Dictionary.Add throws on a repeated key, and keys compare without case, so a new
            // macro needs a key that is unique ignoring case.
            foreach (FilterMacroType m in new[] {
                new FilterMacroType("TODAY", "Today", enmColumnType.DATETIME),
                new FilterMacroType("YESTERDAY", "Yesterday", enmColumnType.DATETIME),
                new FilterMacroType("TOMORROW", "Tomorrow", enmColumnType.DATETIME),
                new FilterMacroType("THISWEEK", "This week", enmColumnType.DATETIME),
                new FilterMacroType("THISMONTH", "This month", enmColumnType.DATETIME),
                new FilterMacroType("LASTMONTH", "Last month", enmColumnType.DATETIME),
                new FilterMacroType("THISYEAR", "This year", enmColumnType.DATETIME),
                new FilterMacroType("CURRENTUSER", "Current user", enmColumnType.TEXT) })
                d.Add(m.Key, m);
            return d;
        }

        /// <summary>Reads the dialog's filter columns (ListDialogFilterColumns, in SortOrder).</summary>
        public void Load(string sDialogType)
        {
            DialogType = sDialogType;
            // Cleared first so that a second Load replaces the columns instead of appending to
            // them.
            FilterColumns.Clear();
            SQLString sql = new SQLString("SELECT ColumnKey, DisplayName, SQLAlias, DataType, UseExtendedFrom FROM ListDialogFilterColumns WHERE DialogType = [@DialogType] ORDER BY SortOrder, DisplayName");
            sql.addString("@DialogType", sDialogType);
            Results rs;
            Connection.ExecuteSQLStringWithRs(sql, out rs);
            while (rs.HasMoreRecords())
            {
                CoListDialogFilterColumn col = new CoListDialogFilterColumn();
                col.ColumnKey = rs.FieldValueString("ColumnKey");
                col.DisplayName = rs.FieldValueString("DisplayName");
                col.SQLAlias = rs.FieldValueString("SQLAlias");
                // Enum.Parse with ignoreCase true accepts a stored "money" as MONEY; a name
                // outside enmColumnType throws ArgumentException.
                col.enmDataType = (enmColumnType)Enum.Parse(typeof(enmColumnType), rs.FieldValueString("DataType"), true);
                col.UseExtendedFrom = rs.FieldValueBool("UseExtendedFrom");
                FilterColumns.Add(col);
                rs.MoveNext();
            }
            Connection.CloseResults(rs);
        }

        public bool IsMacro(string sValue)
        {
            return FindMacro(sValue) != null;
        }

        /// <summary>The macro a saved value (its syntax key) stands for; null for a plain value.</summary>
        public FilterMacroType FindMacro(string sValue)
        {
            // The value is trimmed and compared with each SyntaxKey without case, so " [@today] "
            // finds TODAY; null is treated as "" and matches no macro.
            foreach (FilterMacroType m in FilterMacros.Values)
                if (string.Equals(m.SyntaxKey, (sValue ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                    return m;
            return null;
        }

        /// <summary>The macros a value of the type can take in the relation (none for logic-only rows).</summary>
        public System.Collections.Generic.List<FilterMacroType> GetCompatibleMacros(enmColumnType enmType, enmRelationType enmRelation)
        {
            var lst = new System.Collections.Generic.List<FilterMacroType>();
            // Logic-only rows carry no value, so they get no macros; otherwise a macro is offered
            // only when its TypeCode equals the column type, e.g. the date macros for DATETIME and
            // CURRENTUSER for TEXT.
            if (enmRelation != enmRelationType.LOGONL)
                foreach (FilterMacroType m in FilterMacros.Values)
                    if (m.TypeCode == enmType)
                        lst.Add(m);
            return lst;
        }

        /// <summary>
        /// Puts the macro's value in place of sValue: a date (yyyy-MM-dd) for the date macros, the
        /// first day of the period for the low end of a range and its last day for the high end; the
        /// user ID for the current user. A plain value is left as it is.
        /// </summary>
        public void ResolveMacro(ref string sValue, enmRangeEnd enmEnd)
        {
            FilterMacroType m = FindMacro(sValue);
            // Only an exact match counts, so a value that merely contains a syntax key among other
            // text stays as it is.
            if (m == null)
                return;
            DateTime dtToday = DateTime.Today, dtLow, dtHigh;
            switch (m.Key.ToUpperInvariant())
            {
                case "CURRENTUSER":
                    // Either end of a range gets DG.Environment.Common.AppUserName, with no date
                    // formatting after it.
                    sValue = DG.Environment.Common.AppUserName;
                    return;
                case "YESTERDAY": dtLow = dtHigh = dtToday.AddDays(-1); break;
                case "TOMORROW": dtLow = dtHigh = dtToday.AddDays(1); break;
                case "THISWEEK":
                    // DayOfWeek counts Sunday as 0, so the week runs Sunday to Saturday: on a
                    // Wednesday (3) the low end is three days back and the high end is six days
                    // after that.
                    dtLow = dtToday.AddDays(-(int)dtToday.DayOfWeek);
                    dtHigh = dtLow.AddDays(6);
                    break;
                case "THISMONTH":
                    dtLow = new DateTime(dtToday.Year, dtToday.Month, 1);
                    // Day 1 of the next month less one day gives this month's last day, whether
                    // that is 28, 29, 30 or 31.
                    dtHigh = dtLow.AddMonths(1).AddDays(-1);
                    break;
                case "LASTMONTH":
                    // AddMonths(-1) from day 1 crosses the year, so in January this yields
                    // December of the year before.
                    dtLow = new DateTime(dtToday.Year, dtToday.Month, 1).AddMonths(-1);
                    dtHigh = dtLow.AddMonths(1).AddDays(-1);
                    break;
                case "THISYEAR":
                    dtLow = new DateTime(dtToday.Year, 1, 1);
                    dtHigh = new DateTime(dtToday.Year, 12, 31);
                    break;
                // TODAY lands here, with the same day for both ends.
                default: dtLow = dtHigh = dtToday; break;
            }
            // Single-value relations read only the from value, which resolves as the low end, so a
            // THISMONTH macro in a GRTTHN row compares with day 1; a range with THISMONTH in both
            // values covers the whole month.
            sValue = (enmEnd == enmRangeEnd.HIGHEND ? dtHigh : dtLow).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The condition (without WHERE) of the filter's rows; "" for none. bNeedFromEx is set when a
        /// field of the filter is marked as coming from the dialog's extended FROM (attribute ex="1").</summary>
        public string CreateWhereStatementFromXML(string sXML, out bool bNeedFromEx)
        {
            bNeedFromEx = false;
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException on malformed text.
            doc.LoadXml(sXML);
            StringBuilder sb = new StringBuilder();
            // Holds the connector owed to the next condition: "" (later read as AND), "AND" or
            // "OR" from the previous row's logic, or "(" right after an opening parenthesis so the
            // next condition follows it directly.
            string sPendingLogic = string.Empty;
            foreach (XmlElement elRow in doc.DocumentElement.SelectNodes("row"))
            {
                XmlElement elField = (XmlElement)elRow.SelectSingleNode("field");
                XmlElement elRelation = (XmlElement)elRow.SelectSingleNode("relation");
                XmlElement elValues = (XmlElement)elRow.SelectSingleNode("values");
                XmlElement elLogic = (XmlElement)elRow.SelectSingleNode("logic");
                string sLogic = elLogic == null ? string.Empty : elLogic.GetAttribute("value").Trim();
                // A row without field or relation only contributes a parenthesis; any other logic
                // on such a row is ignored.
                if (elField == null || elRelation == null)
                {
                    if (sLogic == "(" || sLogic == ")")
                    {
                        // Example: row A with logic OR, then "(", B, C, ")" gives A OR (B AND C).
                        // The "(" row takes A's OR before it, B follows "(" with no connector, and
                        // C joins B by AND.
                        if (sLogic == "(" && sb.Length > 0) sb.Append(" " + (sPendingLogic == "" ? "AND" : sPendingLogic) + " ");
                        sb.Append(sLogic);
                        // After ")" the connector resets to "", which becomes AND, so the logic of
                        // the row just before the close is dropped.
                        sPendingLogic = sLogic == ")" ? "" : "(";
                    }
                    continue;
                }
                // A single row marked ex="1" sets the flag for the whole filter, which makes
                // GetFilteredQuery use SQLFromEx.
                if (elField.GetAttribute("ex") == "1") bNeedFromEx = true;
                string sColumn = elField.GetAttribute("alias");
                // A non-empty alias takes precedence over the field value as the column
                // expression.
                if (sColumn == "") sColumn = elField.GetAttribute("value");
                string sFrom = elValues == null ? "" : elValues.GetAttribute("from");
                string sTo = elValues == null ? "" : elValues.GetAttribute("to");
                ResolveMacro(ref sFrom, enmRangeEnd.LOWEND);
                ResolveMacro(ref sTo, enmRangeEnd.HIGHEND);
                string sCondition = Condition(sColumn, elRelation.GetAttribute("value"), elRelation.GetAttribute("datatype"), sFrom, sTo);
                // No connector goes before the first condition or straight after "(".
                if (sb.Length > 0 && sPendingLogic != "(") sb.Append(" " + (sPendingLogic == "" ? "AND" : sPendingLogic) + " ");
                sb.Append(sCondition);
                // This row's logic joins it to the next row; anything other than OR, blank
                // included, means AND.
                sPendingLogic = sLogic.ToUpperInvariant() == "OR" ? "OR" : "AND";
            }
            return sb.ToString();
        }

        private static string Value(string sValue, string sDataType)
        {
            // The comparison ignores case, and a missing datatype attribute arrives as "". That,
            // TEXT and DATETIME all fall to the quoted default.
            switch (sDataType.ToUpperInvariant())
            {
                case "INTEGER":
                case "MONEY":
                case "PERCENT":
                    // Numbers are parsed and rewritten in invariant form, so "1.50" becomes 1.5,
                    // and text that is not a number throws FormatException.
                    return double.Parse(sValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case "BOOLEAN":
                    // Only "1" or "true" in any case gives 1; any other text, empty included,
                    // gives 0.
                    return sValue == "1" || sValue.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
                default:
                    // Quotes are doubled, e.g. O'Brien becomes 'O''Brien'; a resolved date macro
                    // arrives as yyyy-MM-dd and is quoted the same way.
                    return Basic.SQLQuotedString(sValue);
            }
        }

        private static string Condition(string sColumn, string sRelation, string sDataType, string sFrom, string sTo)
        {
            switch (sRelation.ToUpperInvariant())
            {
                // The wildcards are added before quoting, so CONTAI with O'B on column Name gives
                // Name LIKE '%O''B%'.
                case "CONTAI": return sColumn + " LIKE " + Basic.SQLQuotedString("%" + sFrom + "%");
                case "DOESNO": return sColumn + " NOT LIKE " + Basic.SQLQuotedString("%" + sFrom + "%");
                case "BEGWTH": return sColumn + " LIKE " + Basic.SQLQuotedString(sFrom + "%");
                case "ENDWTH": return sColumn + " LIKE " + Basic.SQLQuotedString("%" + sFrom);
                case "DBEGWTH": return sColumn + " NOT LIKE " + Basic.SQLQuotedString(sFrom + "%");
                case "DENDWTH": return sColumn + " NOT LIKE " + Basic.SQLQuotedString("%" + sFrom);
                case "GRTTHN": return sColumn + " > " + Value(sFrom, sDataType);
                case "LSSTHN": return sColumn + " < " + Value(sFrom, sDataType);
                case "NOTEQU": return sColumn + " <> " + Value(sFrom, sDataType);
                // Only the two range relations read sTo, and BETWEEN includes both ends.
                case "INRNG": return sColumn + " BETWEEN " + Value(sFrom, sDataType) + " AND " + Value(sTo, sDataType);
                case "NOTINRNG": return sColumn + " NOT BETWEEN " + Value(sFrom, sDataType) + " AND " + Value(sTo, sDataType);
                // EQUINT, LOGONL and any unrecognised relation end here as plain equality.
                default: return sColumn + " = " + Value(sFrom, sDataType);
            }
        }
    }
}
