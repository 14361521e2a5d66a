/*
 * Reads the WHERE text in one left-to-right pass. Split cuts it into top-level tokens. With
 * bComplex, each bracket token becomes a row. Each condition token is parsed by _rxCondition into
 * column, operator and values. Each AND or OR is written into the logic element of the condition
 * row before it. FindColumn, Unquote and Relation turn the parsed pieces into the column key and
 * alias, the literal values and the relation name stored on the row. A token that cannot be parsed
 * or matched throws an ApplicationException out of the call, so no part-built document is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using DG.DB.Utils.ControlBL;

namespace DG.Controls.Filter
{
    /// <summary>
    /// Turns a filter kept in the old form, the text of a WHERE clause, into the filter state XML
    /// of the filter rows. Conditions "column op value" on the filter set's columns, joined by AND/OR;
    /// with bComplex, brackets become logic-only rows. A condition on no filter column is an error.
    /// </summary>
    public static class LegacyWhereConversion
    {
        /// <summary>
        /// The column is matched lazily, so the first operator after it ends the name.
        /// Two-character operators and the NOT forms come before their shorter prefixes, so "a
        /// &lt;= 5" reads as "&lt;=" with value "5", not "&lt;" with value "= 5". The BETWEEN
        /// branch is tried first and fills "to"; the other branch leaves "to" empty. Example: "Qty
        /// BETWEEN 1 AND 9" gives col "Qty", op "BETWEEN", from "1" and to "9".
        /// </summary>
        private static readonly Regex _rxCondition = new Regex(
            @"^\s*(?<col>.+?)\s*(?:(?<op>NOT\s+BETWEEN|BETWEEN)\s+(?<from>.+?)\s+AND\s+(?<to>.+?)|(?<op>NOT\s+LIKE|LIKE|<>|!=|>=|<=|=|>|<)\s*(?<from>.+?))\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public static XmlDocument GetFilterStateFromQuery(CoListDialogFilterSet oFilterSet, string sWhere, bool bComplex)
        {
            // A null sWhere is read as empty, which yields a filter element with no rows. A
            // leading "WHERE " is stripped in any letter case, but only when a space follows it.
            string s = (sWhere ?? "").Trim();
            if (s.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
                s = s.Substring(6);
            XmlDocument doc = new XmlDocument();
            XmlElement elFilter = doc.CreateElement("filter");
            doc.AppendChild(elFilter);
            XmlElement elLast = null;
            // Example: with bComplex, "A = 1 AND (B = 2 OR C = 3)" gives the rows A, "(", B, C,
            // ")" in that order. A's logic is AND, B's is OR and C's stays empty.
            foreach (string sPart in Split(s))
            {
                string sUpper = sPart.ToUpperInvariant();
                // AND and OR only relabel the previous condition row. After a bracket row, or at
                // the very start, elLast is null and the word is dropped.
                if (sUpper == "AND" || sUpper == "OR")
                {
                    if (elLast != null)
                        Logic(elLast).SetAttribute("value", sUpper);
                    continue;
                }
                // The row is appended before the token is inspected, so bracket rows and condition
                // rows share this element and keep their place in text order.
                XmlElement elRow = doc.CreateElement("row");
                elFilter.AppendChild(elRow);
                if (sPart == "(" || sPart == ")")
                {
                    // Without bComplex any bracket throws, even one around the whole clause.
                    if (!bComplex)
                        throw new ApplicationException("The filter text has groups: " + sWhere);
                    Logic(elRow).SetAttribute("value", sPart);
                    // Clearing elLast keeps a following AND/OR from landing on the condition
                    // written before the bracket.
                    elLast = null;
                    continue;
                }
                Match m = _rxCondition.Match(sPart);
                if (!m.Success)
                    throw new ApplicationException("Cannot read the filter condition: " + sPart);
                // FindColumn throws for a column not in the filter set, so only the set's columns
                // reach the result.
                CoListDialogFilterColumn col = FindColumn(oFilterSet, m.Groups["col"].Value.Trim());
                // Unquote runs before Relation so that LIKE patterns arrive without quotes, with
                // their % signs at the ends. For operators other than BETWEEN the "to" group is
                // empty, so sTo is "".
                string sFrom = Unquote(m.Groups["from"].Value), sTo = Unquote(m.Groups["to"].Value);
                CoListDialogFilterSet.enmRelationType enmRel = Relation(m.Groups["op"].Value, ref sFrom);
                // Each condition row holds field, relation, values and logic, in that order. The
                // relation is stored by enum name, with the column's data type beside it.
                XmlElement el = doc.CreateElement("field");
                el.SetAttribute("value", col.ColumnKey);
                el.SetAttribute("alias", col.SQLAlias);
                elRow.AppendChild(el);
                el = doc.CreateElement("relation");
                el.SetAttribute("value", enmRel.ToString());
                el.SetAttribute("datatype", col.enmDataType.ToString());
                elRow.AppendChild(el);
                el = doc.CreateElement("values");
                el.SetAttribute("from", sFrom);
                el.SetAttribute("to", sTo);
                elRow.AppendChild(el);
                // Logic starts empty and is overwritten only if an AND or OR follows, so the last
                // condition keeps the empty value.
                Logic(elRow).SetAttribute("value", "");
                elLast = elRow;
            }
            return doc;
        }

        /// <summary>
        /// Reuses an existing logic child, so an AND/OR arriving later overwrites the empty value
        /// instead of adding a second logic element.
        /// </summary>
        private static XmlElement Logic(XmlElement elRow)
        {
            XmlElement el = (XmlElement)elRow.SelectSingleNode("logic");
            if (el == null)
            {
                el = elRow.OwnerDocument.CreateElement("logic");
                elRow.AppendChild(el);
            }
            return el;
        }

        /// <summary>
        /// Square brackets are removed from the written name and from each alias before a
        /// case-insensitive compare; the name is also tried against ColumnKey. The first match in
        /// FilterColumns order wins. Example: "[Cust].[Name]" becomes "Cust.Name" and matches an
        /// alias written as either "[Cust].[Name]" or "Cust.Name".
        /// </summary>
        private static CoListDialogFilterColumn FindColumn(CoListDialogFilterSet oFilterSet, string sColumn)
        {
            string s = sColumn.Replace("[", "").Replace("]", "");
            foreach (CoListDialogFilterColumn col in oFilterSet.FilterColumns)
                if (string.Equals(col.SQLAlias.Replace("[", "").Replace("]", ""), s, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(col.ColumnKey, s, StringComparison.OrdinalIgnoreCase))
                    return col;
            throw new ApplicationException("Field " + sColumn + " not found in filter options.");
        }

        /// <summary>The relation of an operator; LIKE patterns become contains / begins / ends with and lose their %.</summary>
        private static CoListDialogFilterSet.enmRelationType Relation(string sOp, ref string sValue)
        {
            // Runs of whitespace become one space, so "NOT   LIKE" or a tab-separated "not
            // between" match the cases below.
            string op = Regex.Replace(sOp.ToUpperInvariant(), @"\s+", " ");
            switch (op)
            {
                case "=": return CoListDialogFilterSet.enmRelationType.EQUINT;
                case "<>": case "!=": return CoListDialogFilterSet.enmRelationType.NOTEQU;
                case ">": case ">=": return CoListDialogFilterSet.enmRelationType.GRTTHN;
                case "<": case "<=": return CoListDialogFilterSet.enmRelationType.LSSTHN;
                case "BETWEEN": return CoListDialogFilterSet.enmRelationType.INRNG;
                case "NOT BETWEEN": return CoListDialogFilterSet.enmRelationType.NOTINRNG;
            }
            // Only LIKE and NOT LIKE reach this point, since the regex accepts no operators beyond
            // those in the switch.
            bool bNot = op == "NOT LIKE";
            // The length test keeps a lone "%" from counting as both a leading and a trailing
            // wildcard. Example: "%abc%" gives CONTAI with "abc" (DOESNO for NOT LIKE), "abc%"
            // gives BEGWTH and "%abc" gives ENDWITH. Plain "abc" falls back to EQUINT or NOTEQU.
            bool bStart = sValue.StartsWith("%"), bEnd = sValue.EndsWith("%") && sValue.Length > 1;
            // Trim removes every leading and trailing %, so "%%a%%" becomes "a".
            sValue = sValue.Trim('%');
            if (bStart && bEnd)
                return bNot ? CoListDialogFilterSet.enmRelationType.DOESNO : CoListDialogFilterSet.enmRelationType.CONTAI;
            if (bEnd)
                return bNot ? CoListDialogFilterSet.enmRelationType.DBEGWTH : CoListDialogFilterSet.enmRelationType.BEGWTH;
            if (bStart)
                return bNot ? CoListDialogFilterSet.enmRelationType.DENDWTH : CoListDialogFilterSet.enmRelationType.ENDWTH;
            return bNot ? CoListDialogFilterSet.enmRelationType.NOTEQU : CoListDialogFilterSet.enmRelationType.EQUINT;
        }

        /// <summary>
        /// Strips an uppercase N prefix and one pair of enclosing single quotes, turning each
        /// doubled quote inside back into one. Unquoted values such as numbers come back only
        /// trimmed. Example: "N'it''s'" becomes "it's".
        /// </summary>
        private static string Unquote(string s)
        {
            s = s.Trim();
            if (s.StartsWith("N'")) s = s.Substring(1);
            if (s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'')
                s = s.Substring(1, s.Length - 2).Replace("''", "'");
            return s;
        }

        /// <summary>Conditions, AND/OR and brackets at the top level; BETWEEN's AND stays in its condition, quotes are skipped.</summary>
        private static List<string> Split(string s)
        {
            List<string> lst = new List<string>();
            StringBuilder sb = new StringBuilder();
            // bQuote flips on every apostrophe, so a doubled quote inside a literal flips it twice
            // and the literal stays open. bBetween marks that the next top-level AND belongs to a
            // BETWEEN.
            bool bQuote = false, bBetween = false;
            int i = 0;
            // flush adds the trimmed text gathered so far, skips text that is only whitespace, and
            // empties the buffer.
            Action flush = () => { if (sb.ToString().Trim().Length > 0) lst.Add(sb.ToString().Trim()); sb.Length = 0; };
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\'') { bQuote = !bQuote; sb.Append(c); i++; continue; }
                if (!bQuote && (c == '(' || c == ')'))
                {
                    flush();
                    lst.Add(c.ToString());
                    i++;
                    continue;
                }
                // Keywords count only at the start of the text or after whitespace. The lookahead
                // also needs whitespace, a bracket or the end after them, so names such as ORDER
                // or BRAND are not split.
                if (!bQuote && (i == 0 || char.IsWhiteSpace(s[i - 1])))
                {
                    Match m = Regex.Match(s.Substring(i), @"^(AND|OR|BETWEEN)(?=\s|\(|$)", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        string w = m.Value.ToUpperInvariant();
                        // BETWEEN and its matching AND fall through and are copied into the
                        // condition like ordinary text. Example: "a BETWEEN 1 AND 2 AND b = 3"
                        // splits into "a BETWEEN 1 AND 2", "AND" and "b = 3".
                        if (w == "BETWEEN") bBetween = true;
                        else if (w == "AND" && bBetween) bBetween = false;
                        else
                        {
                            flush();
                            lst.Add(w);
                            i += m.Length;
                            continue;
                        }
                    }
                }
                sb.Append(c);
                i++;
            }
            // The last condition has no keyword after it, so it is flushed here.
            flush();
            return lst;
        }
    }
}
