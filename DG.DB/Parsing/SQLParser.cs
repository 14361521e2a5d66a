/*
 * Parses a SELECT statement into the QueryPart held in oQuery. Parse finds SELECT, FROM and the
 * nearest clause keyword after FROM, peels DISTINCT, ALL and TOP criteria off the select list,
 * then splits the list on top-level commas and gives each item to ParseField. Every search goes
 * through Walk, which skips quoted, bracketed and parenthesised text, so keywords and commas in
 * literals or subqueries are ignored. Each Parse call replaces oQuery, so read it before parsing
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DG.DB.Parsing
{
    /// <summary>
    /// Splits a T-SQL SELECT statement into its select list and FROM clause. Brackets, quotes and
    /// parentheses are skipped while looking for the clause keywords and the commas of the list.
    /// </summary>
    public class SQLParser
    {
        /// <summary>
        /// Stays an empty QueryPart when the text is empty or has no top-level SELECT.
        /// </summary>
        public QueryPart oQuery = new QueryPart();

        public void Parse(string sSQL)
        {
            Parse(sSQL, false);
        }

        /// <summary>bSelectOnly: the text may be a select list alone ("SELECT a, b" with no FROM).</summary>
        public void Parse(string sSQL, bool bSelectOnly)
        {
            // Replaced first so nothing from an earlier parse survives an early return.
            oQuery = new QueryPart();
            if (string.IsNullOrEmpty(sSQL))
                return;
            int iSelect = FindKeyword(sSQL, "SELECT", 0);
            if (iSelect < 0)
                return;
            int iStart = iSelect + 6;
            int iFrom = FindKeyword(sSQL, "FROM", iStart);
            // With no top-level FROM the list runs to the end of the text and fromPart keeps its
            // zero offsets.
            int iListEnd = iFrom < 0 ? sSQL.Length : iFrom;
            if (iFrom >= 0)
            {
                int iEnd = sSQL.Length;
                // The clause ends at the nearest of these words; only the first word is matched,
                // so ORDER BY ends it at ORDER. Example: in "SELECT a FROM t WHERE x ORDER BY y"
                // WHERE comes first, so EndIndex is the index of WHERE.
                foreach (string sKey in new[] { "WHERE", "GROUP", "HAVING", "ORDER", "UNION" })
                {
                    // Adding 4 skips the FROM keyword itself.
                    int i = FindKeyword(sSQL, sKey, iFrom + 4);
                    if (i >= 0 && i < iEnd)
                        iEnd = i;
                }
                oQuery.fromPart.StartIndex = iFrom;
                oQuery.fromPart.EndIndex = iEnd;
            }

            string sList = sSQL.Substring(iStart, iListEnd - iStart);
            // Criteria: DISTINCT / ALL / TOP n [PERCENT] ahead of the first field.
            StringBuilder sbCriteria = new StringBuilder();
            // Loops because the words can be stacked: "DISTINCT TOP 10 a, b" gives the criteria
            // "DISTINCT TOP 10" and leaves " a, b" as the list.
            while (true)
            {
                string sTrim = sList.TrimStart();
                string sWord = FirstWord(sTrim).ToUpperInvariant();
                if (sWord == "DISTINCT" || sWord == "ALL")
                {
                    sbCriteria.Append(sWord).Append(' ');
                    sList = sTrim.Substring(sWord.Length);
                }
                else if (sWord == "TOP")
                {
                    string sRest = sTrim.Substring(3).TrimStart();
                    // A count in parentheses such as TOP (5) keeps its parentheses; otherwise it
                    // ends at whitespace, a comma or '('.
                    string sCount = sRest.StartsWith("(") ? sRest.Substring(0, sRest.IndexOf(')') + 1) : FirstWord(sRest);
                    sbCriteria.Append("TOP ").Append(sCount).Append(' ');
                    sList = sRest.Substring(sCount.Length);
                    if (FirstWord(sList.TrimStart()).ToUpperInvariant() == "PERCENT")
                    {
                        sbCriteria.Append("PERCENT ");
                        // 7 is the length of PERCENT.
                        sList = sList.TrimStart().Substring(7);
                    }
                }
                else
                    break;
            }
            // The criteria are rebuilt upper-cased and single-spaced rather than copied from the
            // source text.
            oQuery.selectPart.selectCriteria = sbCriteria.ToString().Trim();

            foreach (string sItem in SplitTopLevel(sList))
            {
                // Empty items, as after a trailing comma, are dropped.
                if (sItem.Trim().Length > 0)
                    oQuery.selectPart.selectFields.Add(ParseField(sItem.Trim()));
            }
        }

        /// <summary>
        /// Tries "alias = expr", then "expr AS alias", then "expr alias", and names the field by
        /// its alias or, for a plain column reference, by its last dotted part.
        /// </summary>
        private static SelectField ParseField(string sItem)
        {
            SelectField f = new SelectField();
            string sExpr = sItem, sAlias = null;
            // "alias = expr"
            int iEq = FindTopLevel(sItem, '=');
            // The left side must be one name, so "x.y = 1" is not read as an alias assignment.
            if (iEq > 0 && IsName(sItem.Substring(0, iEq).Trim()))
            {
                sAlias = sItem.Substring(0, iEq).Trim();
                sExpr = sItem.Substring(iEq + 1).Trim();
            }
            else
            {
                // AS must stand as a word outside parentheses, so "CAST(x AS int)" keeps its AS
                // inside the expression.
                int iAs = FindKeyword(sItem, "AS", 0);
                if (iAs > 0)
                {
                    sExpr = sItem.Substring(0, iAs).Trim();
                    sAlias = sItem.Substring(iAs + 2).Trim();
                }
                else
                {
                    // "expr alias": a trailing name after a complete expression
                    int iSpace = LastTopLevelSpace(sItem);
                    // The trailing word must be a name other than END, so "CASE ... END" is not
                    // split into an expression and an alias.
                    if (iSpace > 0 && IsName(sItem.Substring(iSpace + 1).Trim()) && !sItem.Substring(iSpace + 1).Trim().Equals("END", StringComparison.OrdinalIgnoreCase))
                    {
                        sExpr = sItem.Substring(0, iSpace).Trim();
                        sAlias = sItem.Substring(iSpace + 1).Trim();
                    }
                }
            }
            f.value = sExpr;
            f.TokenType = TokenTypeOf(sExpr);
            if (sAlias != null)
                f.name = Unquote(sAlias);
            else if (f.TokenType == "Identifier")
            {
                // Example: "[t].[Name]" is an Identifier and gets the name "Name" after unquoting.
                int iDot = sExpr.LastIndexOf('.');
                f.name = Unquote(iDot >= 0 ? sExpr.Substring(iDot + 1) : sExpr);
            }
            else
                f.name = "";
            return f;
        }

        private static string TokenTypeOf(string sExpr)
        {
            double d;
            // The only quote after the first must be the last character, so text with more quotes
            // is not taken as one literal here.
            if (sExpr.StartsWith("'") && sExpr.EndsWith("'") && sExpr.Length >= 2 && sExpr.IndexOf('\'', 1) == sExpr.Length - 1)
                return "StringLiteral";
            if (sExpr.StartsWith("N'") && sExpr.EndsWith("'"))
                return "StringLiteral";
            // Invariant culture keeps "1.5" numeric whatever the locale; the Float style also
            // accepts signs and exponents such as 1e3.
            if (double.TryParse(sExpr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                return "NumericLiteral";
            if (sExpr.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || sExpr.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
                return "BooleanLiteral";
            if (sExpr.Equals("NULL", StringComparison.OrdinalIgnoreCase))
                return "NullLiteral";
            // Each dot-separated part must be a name, so "a(1)" or "a + b" is an Expression.
            foreach (string sPart in sExpr.Split('.'))
                if (!IsName(sPart))
                    return "Expression";
            return "Identifier";
        }

        private static bool IsName(string s)
        {
            if (s.Length == 0) return false;
            // Text in brackets or quotes counts as one name whatever it contains.
            if ((s[0] == '[' && s[s.Length - 1] == ']') || (s[0] == '"' && s[s.Length - 1] == '"') || (s[0] == '\'' && s[s.Length - 1] == '\'' && s.Length > 1))
                return true;
            if (!(char.IsLetter(s[0]) || s[0] == '_' || s[0] == '@' || s[0] == '#')) return false;
            foreach (char c in s)
                if (!(char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$')) return false;
            return true;
        }

        private static string Unquote(string s)
        {
            if (s.Length >= 2 && ((s[0] == '[' && s[s.Length - 1] == ']') || (s[0] == '"' && s[s.Length - 1] == '"') || (s[0] == '\'' && s[s.Length - 1] == '\'')))
                return s.Substring(1, s.Length - 2);
            return s;
        }

        /// <summary>
        /// "TOP(5)" gives "TOP", since the word stops at '('.
        /// </summary>
        private static string FirstWord(string s)
        {
            int i = 0;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != ',' && s[i] != '(') i++;
            return s.Substring(0, i);
        }

        /// <summary>Walks the text at nesting depth 0 (outside brackets, quotes and parentheses), calling fn for each position.</summary>
        private static void Walk(string s, int iFrom, Func<int, bool> fn)
        {
            int iDepth = 0;
            char cQuote = '\0';
            for (int i = iFrom; i < s.Length; i++)
            {
                char c = s[i];
                // Inside a quote everything is skipped until its closer; a doubled '' closes and
                // reopens the quote, so its contents stay skipped.
                if (cQuote != '\0')
                {
                    if (c == cQuote) cQuote = '\0';
                    continue;
                }
                if (c == '\'' || c == '"') { cQuote = c; continue; }
                // A bracket is tracked like a quote that closes on ']'.
                if (c == '[') { cQuote = ']'; continue; }
                if (c == '(') { iDepth++; continue; }
                if (c == ')') { iDepth--; continue; }
                // Quotes, brackets and parentheses themselves never reach fn; a true result stops
                // the walk.
                if (iDepth == 0 && fn(i))
                    return;
            }
        }

        private static int FindKeyword(string s, string sKeyword, int iFrom)
        {
            int iFound = -1;
            Walk(s, iFrom, i =>
            {
                // Case-insensitive and whole-word only: the neighbouring characters must not be
                // word characters, so FROM is not found inside FROMDATE or t.FROM.
                if (string.Compare(s, i, sKeyword, 0, sKeyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                    && (i == 0 || !IsWordChar(s[i - 1]))
                    && (i + sKeyword.Length >= s.Length || !IsWordChar(s[i + sKeyword.Length])))
                {
                    iFound = i;
                    return true;
                }
                return false;
            });
            return iFound;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '.';
        }

        private static int FindTopLevel(string s, char ch)
        {
            int iFound = -1;
            Walk(s, 0, i => { if (s[i] == ch) { iFound = i; return true; } return false; });
            return iFound;
        }

        private static int LastTopLevelSpace(string s)
        {
            int iFound = -1;
            // Never stops early, so the last top-level whitespace wins.
            Walk(s, 0, i => { if (char.IsWhiteSpace(s[i])) iFound = i; return false; });
            return iFound;
        }

        private static List<string> SplitTopLevel(string s)
        {
            List<string> lst = new List<string>();
            int iLast = 0;
            Walk(s, 0, i =>
            {
                if (s[i] == ',')
                {
                    lst.Add(s.Substring(iLast, i - iLast));
                    iLast = i + 1;
                }
                return false;
            });
            // The text after the last comma is always added, so a list with no commas yields one
            // item.
            lst.Add(s.Substring(iLast));
            return lst;
        }
    }
}
