// Part of the MariaDbAdapter stand-in for SQL Server: rewrites the T-SQL forms MariaDB lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MariaDbAdapter
{
    /// <summary>
    /// Rewrites T-SQL text into MariaDB's dialect, token by token (string literals and comments are left alone):
    /// TOP n → LIMIT n, ISNULL( → IFNULL(, GETDATE() → NOW(), LEN( → CHAR_LENGTH(, CHARINDEX( → LOCATE(, DATEADD/DATEDIFF →
    /// TIMESTAMPADD/TIMESTAMPDIFF, CONVERT(type, x) → CAST(x AS type) (and CAST to types MariaDB lacks: BIT, MONEY, ...),
    /// '+' beside a string literal → '||' (concatenation), DELETE t → DELETE FROM t, UPDATE a SET .. FROM t a JOIN .. →
    /// UPDATE t a JOIN .. SET .., table hints WITH (NOLOCK) dropped, ';' between statements written one after another, SCOPE_IDENTITY()/@@IDENTITY → LAST_INSERT_ID(),
    /// EXEC p args → CALL p(args) (PadCalls: the arguments left out as NULL), db..t / db.dbo.t → db.t, dbo.t → t, SELECT alias = expr → SELECT expr AS alias,
    /// a backslash in a string literal doubled (SQL Server takes it as it stands), a date literal 'mm/dd/yyyy' → 'yyyy-mm-dd',
    /// SET NOCOUNT dropped, IF @@ROWCOUNT > 0 RETURN at the end of a batch dropped, #temp tables as the session's temporary tables
    /// (SELECT ... INTO #t → CREATE TEMPORARY TABLE), and a batch with T-SQL's IF (IF ... BEGIN ... END ELSE ...) as a compound statement.
    /// </summary>
    public static class SqlRewriter
    {
        internal enum K { Ws, Comment, Str, Ident, Word, Num, Var, Punct }

        internal struct Tok
        {
            public K Kind; public string Text;
            public Tok(K k, string t) { Kind = k; Text = t; }
            public bool Is(string s) { return (Kind == K.Word || Kind == K.Punct) && string.Equals(Text, s, StringComparison.OrdinalIgnoreCase); }
            public bool IsName { get { return Kind == K.Word || Kind == K.Ident; } }
            public string Name { get { return Kind == K.Ident ? Text.Substring(1, Text.Length - 2) : Text; } }
            public override string ToString() { return Text; }
        }

        internal static List<Tok> Tokenize(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i]; int j = i + 1;
                if (char.IsWhiteSpace(c)) { while (j < n && char.IsWhiteSpace(s[j])) j++; r.Add(new Tok(K.Ws, s.Substring(i, j - i))); }
                else if (c == '-' && j < n && s[j] == '-') { while (j < n && s[j] != '\n') j++; r.Add(new Tok(K.Comment, s.Substring(i, j - i))); }
                else if (c == '/' && j < n && s[j] == '*') { int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal); j = e < 0 ? n : e + 2; r.Add(new Tok(K.Comment, s.Substring(i, j - i))); }
                else if (c == '\'' || ((c == 'N' || c == 'n') && j < n && s[j] == '\'' && (i == 0 || !char.IsLetterOrDigit(s[i - 1]))))
                {
                    int st = i; if (c != '\'') j++;
                    while (j < n) { if (s[j] == '\'') { if (j + 1 < n && s[j + 1] == '\'') j += 2; else { j++; break; } } else j++; }
                    string lit = s.Substring(st, j - st);
                    r.Add(new Tok(K.Str, c == '\'' ? lit : lit.Substring(1)));
                }
                else if (c == '[' || c == '"' || c == '`')
                {
                    char close = c == '[' ? ']' : c;
                    while (j < n && s[j] != close) j++;
                    j = Math.Min(n, j + 1); r.Add(new Tok(K.Ident, s.Substring(i, j - i)));
                }
                else if (c == '@') { while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '#' || s[j] == '$')) j++; r.Add(new Tok(K.Var, s.Substring(i, j - i))); }
                else if (char.IsDigit(c)) { while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '.')) j++; r.Add(new Tok(K.Num, s.Substring(i, j - i))); }
                else if (char.IsLetter(c) || c == '_' || c == '#') { while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '#' || s[j] == '$')) j++; r.Add(new Tok(K.Word, s.Substring(i, j - i))); }
                else
                {
                    string two = j < n ? s.Substring(i, 2) : "";
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "==") j++;
                    r.Add(new Tok(K.Punct, s.Substring(i, j - i)));
                }
                i = j;
            }
            return r;
        }

        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            // IF NOT EXISTS (SELECT * FROM syscolumns WHERE Name = 'c' AND object_id('t') = id) ALTER TABLE t ADD c ...
            // → ALTER TABLE t ADD COLUMN IF NOT EXISTS c ...
            sql = System.Text.RegularExpressions.Regex.Replace(sql,
                @"^\s*IF\s+NOT\s+EXISTS\s*\(\s*SELECT\s+\*\s+FROM\s+syscolumns\s+WHERE\s+Name\s*=\s*'(\w+)'\s+AND\s+object_id\s*\(\s*'[^']*'\s*\)\s*=\s*id\s*\)\s*ALTER\s+TABLE\s+(\S+)\s+ADD\s+\1\b",
                "ALTER TABLE $2 ADD COLUMN IF NOT EXISTS $1", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // IF [NOT] EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 't' AND COLUMN_NAME = 'c') ALTER TABLE t
            // ADD c ... / DROP COLUMN c → ALTER TABLE t ADD COLUMN IF NOT EXISTS c ... / DROP COLUMN IF EXISTS c (006's bulk import).
            const string sColumnExists = @"EXISTS\s*\(\s*SELECT\s+\*\s+FROM\s+INFORMATION_SCHEMA\.COLUMNS\s+WHERE\s+TABLE_NAME\s*=\s*'(\w+)'\s+AND\s+COLUMN_NAME\s*=\s*'(\w+)'\s*\)\s*ALTER\s+TABLE\s+(?:\[?dbo\]?\.)?\[?\1\]?\s+";
            sql = System.Text.RegularExpressions.Regex.Replace(sql, @"^\s*IF\s+NOT\s+" + sColumnExists + @"ADD\s+\2\b",
                "ALTER TABLE $1 ADD COLUMN IF NOT EXISTS $2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            sql = System.Text.RegularExpressions.Regex.Replace(sql, @"^\s*IF\s+" + sColumnExists + @"DROP\s+COLUMN\s+\2\b",
                "ALTER TABLE $1 DROP COLUMN IF EXISTS $2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // IF @@ROWCOUNT > 0 RETURN ending a batch has nothing after it to skip: dropped.
            sql = System.Text.RegularExpressions.Regex.Replace(sql, @";?\s*IF\s+@@ROWCOUNT\s*>\s*0\s+RETURN\s*;?\s*$", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            sql = TableDdl(sql);
            var t = Tokenize(sql);
            Names(t);
            TempTables(t);
            UnionOrderBy(t);
            return ControlFlow(t) ?? Emit(t, 0, t.Count);
        }

        /// <summary>
        /// CALL p(args) with fewer arguments than p has parameters (a T-SQL caller leaves out those with a default, which
        /// MariaDB's procedures lack): the rest are passed as NULL. fnParamCount(name, database or null) counts p's parameters.
        /// </summary>
        public static string PadCalls(string sql, Func<string, string, int> fnParamCount)
        {
            if (string.IsNullOrEmpty(sql) || sql.IndexOf("CALL", StringComparison.OrdinalIgnoreCase) < 0) return sql;
            var t = Tokenize(sql);
            bool bPadded = false;
            for (int i = t.Count - 1; i >= 0; i--)
            {
                int n = Next(t, i + 1, t.Count);
                if (!t[i].Is("CALL") || n >= t.Count || !t[n].IsName) continue;
                string sDb = null, sName = t[n].Name;
                if (n + 2 < t.Count && t[n + 1].Is(".") && t[n + 2].IsName) { sDb = sName; sName = t[n + 2].Name; n += 2; }
                int open = Next(t, n + 1, t.Count);
                if (open >= t.Count || !t[open].Is("(")) continue;
                int close = Close(t, open, t.Count);
                int iGiven = Next(t, open + 1, close) == close ? 0 : Args(t, open, close).Count;
                int iMissing = fnParamCount(sName, sDb) - iGiven;
                if (iMissing <= 0) continue;
                t.Insert(close, new Tok(K.Word, (iGiven > 0 ? ", " : "") + string.Join(", ", Enumerable.Repeat("NULL", iMissing))));
                bPadded = true;
            }
            return bPadded ? string.Concat(t.Select(x => x.Text)) : sql;
        }

        private static readonly HashSet<string> s_ddlIf = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "TABLE", "COLUMN", "PROCEDURE", "FUNCTION", "VIEW", "INDEX", "TRIGGER", "DATABASE", "SCHEMA", "EVENT", "SEQUENCE" };

        /// <summary>T-SQL's statement IF (IF cond statement), not MariaDB's IF() nor the IF [NOT] EXISTS of its DDL.</summary>
        private static bool StatementIf(List<Tok> t, int i)
        {
            if (!t[i].Is("IF")) return false;
            int n = Next(t, i + 1, t.Count), p = i - 1;
            while (p >= 0 && (t[p].Kind == K.Ws || t[p].Kind == K.Comment)) p--;
            return n < t.Count && !t[n].Is("(") && (p < 0 || !s_ddlIf.Contains(t[p].Text));
        }

        /// <summary>
        /// A batch of T-SQL with control of flow (a script's IF cond statement, IF cond BEGIN ... END ELSE BEGIN ... END):
        /// MariaDB's anonymous compound statement BEGIN NOT ATOMIC ... END, each statement ended by ';', IF cond THEN ...
        /// [ELSE ...] END IF. Null when the batch has no statement IF.
        /// </summary>
        private static string ControlFlow(List<Tok> t)
        {
            int d = 0, i = 0;
            for (; i < t.Count; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--;
                else if (d == 0 && StatementIf(t, i)) break;
            }
            if (i == t.Count) return null;
            var sb = new StringBuilder("BEGIN NOT ATOMIC\n");
            int k = 0;
            while (Next(t, k, t.Count) < t.Count) sb.Append(FlowStatement(t, ref k)).Append("\n");
            return sb.Append("END").ToString();
        }

        /// <summary>The statement, BEGIN ... END block or IF at k, in MariaDB's compound form; k moves past it.</summary>
        private static string FlowStatement(List<Tok> t, ref int k)
        {
            int s = Next(t, k, t.Count);
            k = s + 1;
            if (t[s].Is("BEGIN"))
            {
                var sb = new StringBuilder();
                for (int n = Next(t, k, t.Count); n < t.Count && !t[n].Is("END"); n = Next(t, k, t.Count))
                    sb.Append(FlowStatement(t, ref k)).Append(" ");
                k = Next(t, k, t.Count) + 1;
                return sb.ToString();
            }
            int j = StatementEnd(t, s);
            if (StatementIf(t, s))
            {
                string sIf = "IF " + Emit(t, s + 1, j).Trim() + " THEN ";
                k = j;
                sIf += FlowStatement(t, ref k);
                int e = Next(t, k, t.Count);
                if (e < t.Count && t[e].Is("ELSE")) { k = e + 1; sIf += " ELSE " + FlowStatement(t, ref k); }
                return sIf + " END IF;";
            }
            k = j < t.Count && t[j].Is(";") ? j + 1 : j;
            return Emit(t, s, j).Trim() + ";";
        }

        /// <summary>
        /// Where the statement (or an IF's condition) at s ends: at ';', END, ELSE or the start of the next statement at its
        /// level (a SELECT after UNION, after an INSERT's column list or within CASE ... END, and an UPDATE's SET do not start one).
        /// </summary>
        private static int StatementEnd(List<Tok> t, int s)
        {
            int d = 0, iCase = 0;
            bool bValues = false;
            for (int j = s + 1; j < t.Count; j++)
            {
                if (t[j].Is("(")) { d++; continue; }
                if (t[j].Is(")")) { d--; continue; }
                if (d != 0 || t[j].Kind != K.Word && !t[j].Is(";")) continue;
                if (t[j].Is("CASE")) { iCase++; continue; }
                if (t[j].Is("END") && iCase > 0) { iCase--; continue; }
                if (t[j].Is("VALUES")) bValues = true;
                if (iCase > 0) continue;
                int p = j - 1;
                while (p > s && (t[p].Kind == K.Ws || t[p].Kind == K.Comment)) p--;
                if (t[j].Is(";") || t[j].Is("END") || t[j].Is("ELSE") || t[j].Is("BEGIN") || StatementIf(t, j) || t[j].Is("INSERT") || t[j].Is("UPDATE")
                    || t[j].Is("DELETE") || t[j].Is("EXEC") || t[j].Is("EXECUTE") || t[j].Is("DECLARE")
                    || (t[j].Is("SET") && !t[s].Is("UPDATE"))
                    || (t[j].Is("SELECT") && !t[p].Is("UNION") && !t[p].Is("ALL") && !(t[s].Is("INSERT") && !bValues)))
                    return j;
            }
            return t.Count;
        }

        /// <summary>
        /// T-SQL table DDL (006 frmAccTransferWarehouses): IF dbo.ObjectExists('t', 'U') = 1 DROP TABLE t → DROP TABLE IF
        /// EXISTS t; and in CREATE TABLE text: IDENTITY(s, i) → AUTO_INCREMENT UNIQUE (MariaDB's needs a key), a named
        /// default CONSTRAINT [n] DEFAULT → DEFAULT, and ';' between CREATE TABLEs written one after another.
        /// </summary>
        private static string TableDdl(string sql)
        {
            const System.Text.RegularExpressions.RegexOptions ic = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            sql = System.Text.RegularExpressions.Regex.Replace(sql,
                @"\bIF\s+(?:dbo\s*\.\s*)?ObjectExists\s*\(\s*'[^']+'\s*,\s*'U'\s*\)\s*=\s*1\s+DROP\s+TABLE\s+((?:\[?dbo\]?\.)?\[?\w+\]?)", "DROP TABLE IF EXISTS $1;", ic);
            if (!System.Text.RegularExpressions.Regex.IsMatch(sql, @"^\s*CREATE\s+TABLE\b", ic)) return sql;
            sql = System.Text.RegularExpressions.Regex.Replace(sql, @"\bIDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "AUTO_INCREMENT UNIQUE", ic);
            sql = System.Text.RegularExpressions.Regex.Replace(sql, @"\bCONSTRAINT\s+(?:\[[^\]]*\]|\w+)\s+DEFAULT\b", "DEFAULT", ic);
            return System.Text.RegularExpressions.Regex.Replace(sql, @"\)(\s*)CREATE\s+TABLE\b", ");$1CREATE TABLE", ic);
        }

        /// <summary>db..t and db.dbo.t → db.t, dbo.t → t.</summary>
        private static void Names(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].IsName) continue;
                if (i + 3 < t.Count && t[i + 1].Is(".") && t[i + 2].Is(".") && t[i + 3].IsName) { t.RemoveAt(i + 1); continue; }
                if (i + 4 < t.Count && t[i + 1].Is(".") && t[i + 2].IsName && t[i + 2].Name.Equals("dbo", StringComparison.OrdinalIgnoreCase) && t[i + 3].Is(".") && t[i + 4].IsName)
                { t.RemoveRange(i + 1, 2); continue; }
                if (t[i].Name.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 2 < t.Count && t[i + 1].Is(".") && t[i + 2].IsName && (i == 0 || !t[i - 1].Is(".")))
                { t.RemoveRange(i, 2); }
            }
        }

        /// <summary>
        /// SET NOCOUNT ON/OFF: dropped (MariaDB counts nothing it would print). A local temporary table #name is the
        /// session's temporary table `#name` (MariaDB opens a temporary table twice in one statement, as a join or
        /// UNION of SQL Server's batches does); SELECT ... INTO #name FROM ... (the first SELECT of a UNION naming the
        /// table of the whole UNION) → CREATE TEMPORARY TABLE `#name` AS SELECT ... FROM ...
        /// </summary>
        private static void TempTables(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("SET"))
                {
                    int a = Next(t, i + 1, t.Count), b = Next(t, a + 1, t.Count);
                    if (b < t.Count && t[a].Is("NOCOUNT") && (t[b].Is("ON") || t[b].Is("OFF"))) { t.RemoveRange(i, b + 1 - i); i--; continue; }
                }
                if (t[i].Kind == K.Word && t[i].Text.StartsWith("#") && !t[i].Text.StartsWith("##") && t[i].Text.Length > 1)
                    t[i] = new Tok(K.Ident, "`" + t[i].Text + "`");
            }
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("SELECT")) continue;
                int d = 0;
                for (int k = i + 1; k < t.Count; k++)
                {
                    if (t[k].Is("(")) d++;
                    else if (t[k].Is(")")) { if (--d < 0) break; }
                    else if (d > 0) continue;
                    else if (t[k].Is("FROM") || t[k].Is(";") || t[k].Is("SELECT") || t[k].Is("UNION") || t[k].Is("INSERT") || t[k].Is("UPDATE")
                        || t[k].Is("DELETE") || t[k].Is("DROP") || t[k].Is("CREATE") || t[k].Is("SET") || t[k].Is("EXEC")) break;
                    else if (t[k].Is("INTO"))
                    {
                        int n = Next(t, k + 1, t.Count);
                        if (n < t.Count && t[n].Kind == K.Ident && t[n].Name.StartsWith("#"))
                        {
                            Tok name = t[n];
                            t.RemoveRange(k, n + 1 - k);
                            t.InsertRange(i, new[] { new Tok(K.Word, "CREATE"), new Tok(K.Ws, " "), new Tok(K.Word, "TEMPORARY"), new Tok(K.Ws, " "),
                                new Tok(K.Word, "TABLE"), new Tok(K.Ws, " "), name, new Tok(K.Ws, " "), new Tok(K.Word, "AS"), new Tok(K.Ws, " ") });
                            i += 10;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ORDER BY a.col after a top-level UNION (SQL Server takes it from the first SELECT; MariaDB refuses a table name
        /// there, and the bare column may be ambiguous): each such item becomes a column __obN added to every SELECT of
        /// the UNION (a.col AS __obN), and the ORDER BY names that column. Each statement of a batch is looked at alone
        /// (SQL Server's need no ';': a top-level SELECT not after UNION [ALL] starts one, as do the other statement words).
        /// </summary>
        private static void UnionOrderBy(List<Tok> t)
        {
            var segs = new List<int[]>();
            int d = 0, st = 0;
            for (int k = 0; k < t.Count; k++)
            {
                if (t[k].Is("(")) { d++; continue; }
                if (t[k].Is(")")) { d--; continue; }
                if (d != 0) continue;
                bool bStart = t[k].Is(";") || t[k].Is("INSERT") || t[k].Is("UPDATE") || t[k].Is("DELETE") || t[k].Is("DROP") || t[k].Is("CREATE")
                    || t[k].Is("SET") || t[k].Is("EXEC") || t[k].Is("CALL") || t[k].Is("DECLARE");
                if (!bStart && t[k].Is("SELECT"))
                {
                    int p = k - 1;
                    while (p >= 0 && (t[p].Kind == K.Ws || t[p].Kind == K.Comment)) p--;
                    bStart = p < 0 || !(t[p].Is("UNION") || t[p].Is("ALL") || t[p].Is("DISTINCT") || t[p].Is("AS"));
                }
                if (bStart && k > st) { segs.Add(new[] { st, k }); st = k; }
            }
            segs.Add(new[] { st, t.Count });
            for (int i = segs.Count - 1; i >= 0; i--)
                UnionOrderBy(t, segs[i][0], segs[i][1]);
        }

        private static void UnionOrderBy(List<Tok> t, int start, int stop)
        {
            int d = 0, iOrder = -1;
            bool bUnion = false;
            var froms = new List<int>();
            bool bInSelect = false;
            for (int k = start; k < stop; k++)
            {
                if (t[k].Is("(")) { d++; continue; }
                if (t[k].Is(")")) { d--; continue; }
                if (d != 0) continue;
                if (t[k].Is("UNION")) bUnion = true;
                else if (t[k].Is("SELECT")) bInSelect = true;
                else if (t[k].Is("FROM") && bInSelect) { froms.Add(k); bInSelect = false; }
                else if (t[k].Is("ORDER") && bUnion) { int b = Next(t, k + 1, stop); if (b < stop && t[b].Is("BY")) iOrder = b; }
            }
            if (iOrder < 0 || froms.Count < 2) return;
            int end = iOrder + 1;
            while (end < stop && !t[end].Is(";") && !t[end].Is("LIMIT")) end++;
            var items = Args(t, iOrder, end);
            var exprs = new List<string>();
            for (int a = items.Count - 1; a >= 0; a--)
            {
                int i0 = Next(t, items[a][0], items[a][1]);
                int i1 = Next(t, i0 + 1, items[a][1]);
                int i2 = Next(t, i1 + 1, items[a][1]);
                if (i2 >= items[a][1] || !t[i0].IsName || !t[i1].Is(".") || !t[i2].IsName) continue;
                string sAlias = "__ob" + (a + 1);
                exprs.Add(t[i0].Text + "." + t[i2].Text + " AS " + sAlias);
                t.RemoveRange(i0, i2 + 1 - i0);
                t.Insert(i0, new Tok(K.Word, sAlias));
            }
            if (exprs.Count == 0) return;
            exprs.Reverse();
            string sAdd = ", " + string.Join(", ", exprs) + " ";
            for (int f = froms.Count - 1; f >= 0; f--)
                t.Insert(froms[f], new Tok(K.Word, sAdd));
        }

        private static K Prev(List<Tok> t, int i, int start)
        {
            for (int k = i - 1; k >= start; k--)
                if (t[k].Kind != K.Ws && t[k].Kind != K.Comment) return t[k].Kind;
            return K.Ws;
        }

        private static int Next(List<Tok> t, int i, int end)
        {
            while (i < end && (t[i].Kind == K.Ws || t[i].Kind == K.Comment)) i++;
            return i;
        }

        /// <summary>Index of the ')' matching the '(' at i.</summary>
        private static int Close(List<Tok> t, int i, int end)
        {
            int d = 0;
            for (int k = i; k < end; k++)
            {
                if (t[k].Is("(")) d++;
                else if (t[k].Is(")") && --d == 0) return k;
            }
            return end;
        }

        /// <summary>The top-level arguments between the '(' at open and its ')' at close.</summary>
        private static List<int[]> Args(List<Tok> t, int open, int close)
        {
            var r = new List<int[]>(); int st = open + 1, d = 0;
            for (int k = open + 1; k < close; k++)
            {
                if (t[k].Is("(")) d++; else if (t[k].Is(")")) d--;
                else if (d == 0 && t[k].Is(",")) { r.Add(new[] { st, k }); st = k + 1; }
            }
            r.Add(new[] { st, close });
            return r;
        }

        private static string Raw(List<Tok> t, int a, int b) { var sb = new StringBuilder(); for (int k = a; k < b; k++) sb.Append(t[k].Text); return sb.ToString().Trim(); }

        private class Scope { public int Depth; public string Limit; public bool SelectList; public int ItemStart; public string Alias; public List<string> Into; }

        private static readonly Dictionary<string, string> s_units = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"year","YEAR"},{"yy","YEAR"},{"yyyy","YEAR"},{"quarter","QUARTER"},{"qq","QUARTER"},{"q","QUARTER"},
            {"month","MONTH"},{"mm","MONTH"},{"m","MONTH"},{"dayofyear","DAY"},{"dy","DAY"},{"y","DAY"},{"day","DAY"},{"dd","DAY"},{"d","DAY"},
            {"week","WEEK"},{"wk","WEEK"},{"ww","WEEK"},{"weekday","DAY"},{"dw","DAY"},{"hour","HOUR"},{"hh","HOUR"},
            {"minute","MINUTE"},{"mi","MINUTE"},{"n","MINUTE"},{"second","SECOND"},{"ss","SECOND"},{"s","SECOND"},{"millisecond","MICROSECOND"},{"ms","MICROSECOND"}
        };

        private static readonly HashSet<string> s_hints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "NOLOCK", "READPAST", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READUNCOMMITTED", "READCOMMITTED", "XLOCK", "TABLOCK", "TABLOCKX", "PAGLOCK", "NOWAIT", "SERIALIZABLE" };

        private static string CastType(string sType)
        {
            string s = sType.Trim(); string u = s.ToUpperInvariant();
            string baseName = u.Split('(')[0].Trim();
            switch (baseName)
            {
                case "VARCHAR": case "NVARCHAR": case "CHAR": case "NCHAR": case "TEXT": case "NTEXT":
                    return u.Contains("(") && !u.Contains("MAX") ? "CHAR" + u.Substring(u.IndexOf('(')) : "CHAR";
                case "INT": case "INTEGER": case "BIGINT": case "SMALLINT": case "TINYINT": return "SIGNED";
                case "BIT": return "UNSIGNED";
                case "MONEY": case "SMALLMONEY": return "DECIMAL(19,4)";
                case "FLOAT": case "REAL": return "DOUBLE";
                case "DATETIME": case "SMALLDATETIME": case "DATETIME2": return "DATETIME";
                case "NUMERIC": return "DECIMAL" + (u.Contains("(") ? u.Substring(u.IndexOf('(')) : "");
                default: return s;
            }
        }

        private static string DateStyle(string sStyle)
        {
            switch (sStyle.Trim())
            {
                case "1": return "%m/%d/%y";
                case "101": return "%m/%d/%Y";
                case "3": return "%d/%m/%y";
                case "103": return "%d/%m/%Y";
                case "108": return "%H:%i:%s";
                case "112": return "%Y%m%d";
                case "120": return "%Y-%m-%d %H:%i:%s";
                case "121": return "%Y-%m-%d %H:%i:%s.%f";
                default: return null;
            }
        }

        private static readonly System.Text.RegularExpressions.Regex s_usDate = new System.Text.RegularExpressions.Regex(
            @"^'(\d{1,2})/(\d{1,2})/(\d{4})((?: \d{1,2}:\d{2}(?::\d{2})?)?)'$");

        /// <summary>
        /// A date literal in SQL Server's default (us_english) form 'mm/dd/yyyy[ hh:mm[:ss]]' → 'yyyy-mm-dd[ hh:mm[:ss]]':
        /// SQL Server takes the first as a date wherever it meets one; MariaDB only the second.
        /// </summary>
        private static string UsDate(string sLiteral)
        {
            var m = s_usDate.Match(sLiteral);
            if (!m.Success) return sLiteral;
            int iMonth = int.Parse(m.Groups[1].Value), iDay = int.Parse(m.Groups[2].Value);
            if (iMonth < 1 || iMonth > 12 || iDay < 1 || iDay > 31) return sLiteral;
            return "'" + m.Groups[3].Value + "-" + iMonth.ToString("00") + "-" + iDay.ToString("00") + m.Groups[4].Value + "'";
        }

        private static string Emit(List<Tok> t, int start, int end)
        {
            var sb = new StringBuilder();
            var scopes = new Stack<Scope>();
            scopes.Push(new Scope { Depth = 0 });
            int depth = 0;
            bool stmtOpen = false;
            Action closeItem = () =>
            {
                Scope s = scopes.Peek();
                if (s.Alias == null) return;
                int k = sb.Length;
                while (k > 0 && char.IsWhiteSpace(sb[k - 1])) k--;
                sb.Insert(k, " AS " + s.Alias);
                s.Alias = null;
            };
            string stmtFirst = null;
            // SELECT @v = x (T-SQL's assignment, no result set) → SELECT x INTO @v.
            Action closeInto = () =>
            {
                Scope s = scopes.Peek();
                if (s.Into == null) return;
                int k = sb.Length;
                while (k > 0 && char.IsWhiteSpace(sb[k - 1])) k--;
                sb.Insert(k, " INTO " + string.Join(", ", s.Into));
                s.Into = null;
            };
            Action closeScope = () =>
            {
                Scope s = scopes.Peek();
                if (s.SelectList) { closeItem(); s.SelectList = false; closeInto(); }
                if (s.Limit != null) { sb.Append(" LIMIT ").Append(s.Limit); s.Limit = null; }
            };
            // Ends the open statement: its scope closed, ';' after its last text (before the blanks that follow it).
            Action endStatement = () =>
            {
                closeScope();
                int k = sb.Length;
                while (k > 0 && char.IsWhiteSpace(sb[k - 1])) k--;
                sb.Insert(k, ";");
            };
            for (int i = start; i < end; i++)
            {
                Tok tk = t[i];
                Scope sc = scopes.Peek();
                if (tk.Kind == K.Punct)
                {
                    if (tk.Text == "(") { depth++; sb.Append(tk.Text); scopes.Push(new Scope { Depth = depth }); continue; }
                    if (tk.Text == ")") { closeScope(); if (scopes.Count > 1) scopes.Pop(); depth--; sb.Append(tk.Text); continue; }
                    if (tk.Text == ";") { closeScope(); sb.Append(tk.Text); if (depth == 0) { stmtOpen = false; stmtFirst = null; } continue; }
                    if (tk.Text == "," && sc.SelectList) { closeItem(); sb.Append(tk.Text); SelectItem(t, ref i, end, sc, sb); continue; }
                    // String concatenation: '+' next to a string literal.
                    if (tk.Text == "+" && (Prev(t, i, start) == K.Str || (Next(t, i + 1, end) < end && t[Next(t, i + 1, end)].Kind == K.Str)))
                    { sb.Append("||"); continue; }
                    sb.Append(tk.Text); continue;
                }
                // SQL Server takes a backslash in a literal as it stands; MariaDB reads it as an escape.
                // MariaDB takes "--" as a comment only when a blank follows it; as /* */ nothing added after it is lost.
                if (tk.Kind == K.Comment && tk.Text.StartsWith("--")) { sb.Append("/*").Append(tk.Text.Substring(2).Replace("*/", "* /")).Append("*/"); continue; }
                if (tk.Kind == K.Str) { sb.Append(UsDate(tk.Text).Replace(@"\", @"\\")); continue; }
                if (tk.Kind == K.Var && tk.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) { sb.Append("LAST_INSERT_ID()"); continue; }
                if (tk.Kind == K.Var && tk.Text.Equals("@@SERVERNAME", StringComparison.OrdinalIgnoreCase)) { sb.Append("@@hostname"); continue; }
                if (tk.Kind != K.Word) { sb.Append(tk.Text); continue; }

                string w = tk.Text.ToUpperInvariant();
                int nx = Next(t, i + 1, end);
                bool call = nx < end && t[nx].Is("(");
                if ((w == "FROM" || w == "WHERE" || w == "GROUP" || w == "ORDER" || w == "HAVING" || w == "UNION") && sc.SelectList) { closeItem(); sc.SelectList = false; closeInto(); sb.Append(tk.Text); continue; }
                // T-SQL batches of SELECT / SET / DECLARE one after another: ';' between them.
                if (depth == 0 && (w == "SELECT" || w == "SET" || w == "DECLARE"))
                {
                    int p = i - 1; while (p >= start && (t[p].Kind == K.Ws || t[p].Kind == K.Comment)) p--;
                    bool union = p >= start && (t[p].Is("UNION") || t[p].Is("ALL"));
                    bool created = stmtFirst == "CREATE" && w == "SELECT" && !(p >= start && t[p].Is("AS"));
                    if (stmtOpen && !union && (stmtFirst == "SELECT" || stmtFirst == "SET" || stmtFirst == "DECLARE" || created))
                    {
                        endStatement();
                        stmtOpen = false;
                    }
                    if (!stmtOpen) { stmtFirst = w; stmtOpen = true; }
                }
                if (depth == 0 && (w == "CREATE" || w == "DROP") && nx < end && (t[nx].Is("TABLE") || t[nx].Is("TEMPORARY")))
                {
                    if (stmtOpen) endStatement();
                    stmtFirst = w; stmtOpen = true;
                }
                // DECLARE @a type, @b type(n) → SET @a = NULL, @b = NULL (a declared variable starts out NULL).
                if (w == "DECLARE" && nx < end && t[nx].Kind == K.Var)
                {
                    var vars = new List<string>();
                    int k = nx;
                    while (k < end && t[k].Kind == K.Var)
                    {
                        vars.Add(t[k].Text + " = NULL");
                        k = Next(t, k + 1, end);
                        if (k < end && t[k].Is("AS")) k = Next(t, k + 1, end);
                        if (k < end && t[k].IsName) k = Next(t, k + 1, end);
                        if (k < end && t[k].Is("(")) k = Next(t, Close(t, k, end) + 1, end);
                        if (k < end && t[k].Is(",")) k = Next(t, k + 1, end); else break;
                    }
                    sb.Append("SET ").Append(string.Join(", ", vars)).Append(" ");
                    i = k - 1; continue;
                }
                if (w == "SELECT")
                {
                    sb.Append(tk.Text);
                    // DISTINCT / TOP n / TOP (n) [PERCENT]
                    int k = nx;
                    if (k < end && t[k].Is("DISTINCT")) { sb.Append(" ").Append(t[k].Text); i = k; k = Next(t, k + 1, end); }
                    if (k < end && t[k].Is("TOP"))
                    {
                        int m = Next(t, k + 1, end); string n = null; int last = m;
                        if (m < end && t[m].Kind == K.Num) n = t[m].Text;
                        else if (m < end && t[m].Is("(")) { int c = Close(t, m, end); n = Emit(t, m + 1, c).Trim(); last = c; }
                        if (n != null)
                        {
                            int p = Next(t, last + 1, end);
                            if (p < end && t[p].Is("PERCENT")) last = p; else sc.Limit = n;
                            i = last;
                        }
                    }
                    sc.SelectList = true;
                    SelectItem(t, ref i, end, sc, sb);
                    continue;
                }
                // T-SQL runs statements written one after another; MariaDB wants ';' between them.
                if (depth == 0 && stmtOpen && (w == "DELETE" || w == "INSERT" || w == "UPDATE" || w == "EXEC" || w == "EXECUTE"))
                    endStatement();
                stmtOpen = depth == 0 || stmtOpen;
                // Table hints WITH (NOLOCK), WITH (READPAST), ...: dropped.
                if (w == "WITH" && call)
                {
                    int c = Close(t, nx, end);
                    bool hints = c > nx + 1;
                    for (int k = nx + 1; k < c; k++)
                        if (!(t[k].Kind == K.Ws || t[k].Is(",") || (t[k].Kind == K.Word && s_hints.Contains(t[k].Text)))) hints = false;
                    if (hints) { i = c; continue; }
                }
                // UPDATE a SET ... FROM t a JOIN ... WHERE ... → UPDATE t a JOIN ... SET ... WHERE ...
                if (w == "UPDATE")
                {
                    int set = -1, from = -1, stop = end, d = 0;
                    for (int k = i + 1; k < end && stop == end; k++)
                    {
                        if (t[k].Is("(")) d++;
                        else if (t[k].Is(")")) { if (--d < 0) stop = k; }
                        else if (d == 0 && t[k].Is(";")) stop = k;
                        else if (d == 0 && set < 0 && t[k].Is("SET")) set = k;
                        else if (d == 0 && set >= 0 && from < 0 && t[k].Is("FROM")) from = k;
                        else if (d == 0 && (t[k].Is("WHERE") || t[k].Is("DELETE") || t[k].Is("INSERT") || t[k].Is("UPDATE") || t[k].Is("EXEC")
                            || t[k].Is("SELECT") || t[k].Is("CREATE") || t[k].Is("DROP"))) stop = k;
                    }
                    if (set > 0 && from > set)
                    {
                        sb.Append("UPDATE ").Append(Emit(t, from + 1, stop).Trim()).Append(" SET ").Append(Emit(t, set + 1, from).Trim()).Append(" ");
                        i = stop - 1; continue;
                    }
                }
                // DELETE t WHERE ... → DELETE FROM t WHERE ... (T-SQL's FROM is optional).
                if (w == "DELETE" && nx < end && t[nx].IsName && !t[nx].Is("FROM"))
                {
                    int k = nx;
                    while (k + 2 < end && t[k + 1].Is(".") && t[k + 2].IsName) k += 2;
                    int after = Next(t, k + 1, end);
                    if (!(after < end && t[after].Is("FROM"))) { sb.Append(tk.Text).Append(" FROM"); continue; }
                }
                if ((w == "EXEC" || w == "EXECUTE") && nx < end && t[nx].IsName && !t[nx].Is("("))
                {
                    int k = nx; var name = new StringBuilder(t[k].Text);
                    while (k + 2 < end && t[k + 1].Is(".") && t[k + 2].IsName) { name.Append(".").Append(t[k + 2].Text); k += 2; }
                    // The call's arguments end at ';' or at the next EXEC of a batch.
                    int stop = k + 1; while (stop < end && !t[stop].Is(";") && !t[stop].Is("EXEC") && !t[stop].Is("EXECUTE")) stop++;
                    string args = Emit(t, k + 1, stop).Trim();
                    sb.Append("CALL ").Append(name).Append("(").Append(args).Append(")");
                    i = stop - 1; continue;
                }
                if (call)
                {
                    int c = Close(t, nx, end);
                    switch (w)
                    {
                        case "ISNULL": sb.Append("IFNULL"); i = nx - 1; continue;
                        case "LEN": sb.Append("CHAR_LENGTH"); i = nx - 1; continue;
                        case "CHARINDEX": sb.Append("LOCATE"); i = nx - 1; continue;
                        case "GETDATE": sb.Append("NOW()"); i = c; continue;
                        case "SCOPE_IDENTITY": sb.Append("LAST_INSERT_ID()"); i = c; continue;
                        case "SUBSTRING":
                        {
                            // SQL Server counts a start below 1 into the length: SUBSTRING(x, 0, n) is SUBSTRING(x, 1, n - 1).
                            var a = Args(t, nx, c);
                            int iLen;
                            if (a.Count == 3 && Raw(t, a[1][0], a[1][1]) == "0" && int.TryParse(Raw(t, a[2][0], a[2][1]), out iLen))
                            {
                                sb.Append("SUBSTRING(" + Emit(t, a[0][0], a[0][1]).Trim() + ", 1, " + (iLen - 1) + ")");
                                i = c; continue;
                            }
                            break;
                        }
                        case "DATEADD":
                        case "DATEDIFF":
                        {
                            var a = Args(t, nx, c);
                            string unit;
                            if (a.Count == 3 && s_units.TryGetValue(Raw(t, a[0][0], a[0][1]), out unit))
                            {
                                string x = Emit(t, a[1][0], a[1][1]).Trim(), y = Emit(t, a[2][0], a[2][1]).Trim();
                                if (w == "DATEADD") sb.Append("TIMESTAMPADD(" + unit + ", " + x + ", " + y + ")");
                                // DATEDIFF counts the boundaries crossed, not whole units.
                                else if (unit == "DAY") sb.Append("DATEDIFF(" + y + ", " + x + ")");
                                else if (unit == "MONTH") sb.Append("((YEAR(" + y + ")*12+MONTH(" + y + "))-(YEAR(" + x + ")*12+MONTH(" + x + ")))");
                                else if (unit == "YEAR") sb.Append("(YEAR(" + y + ")-YEAR(" + x + "))");
                                else sb.Append("TIMESTAMPDIFF(" + unit + ", " + x + ", " + y + ")");
                                i = c; continue;
                            }
                            break;
                        }
                        case "CAST":
                        {
                            int asAt = -1, d = 0;
                            for (int k = nx + 1; k < c; k++)
                            {
                                if (t[k].Is("(")) d++; else if (t[k].Is(")")) d--;
                                else if (d == 0 && t[k].Is("AS")) asAt = k;
                            }
                            if (asAt < 0) break;
                            sb.Append("CAST(" + Emit(t, nx + 1, asAt).Trim() + " AS " + CastType(Raw(t, asAt + 1, c)) + ")");
                            i = c; continue;
                        }
                        case "CONVERT":
                        {
                            var a = Args(t, nx, c);
                            if (a.Count >= 2)
                            {
                                string ty = Raw(t, a[0][0], a[0][1]), x = Emit(t, a[1][0], a[1][1]).Trim();
                                string fmt = a.Count == 3 ? DateStyle(Raw(t, a[2][0], a[2][1])) : null;
                                if (fmt != null) sb.Append("DATE_FORMAT(" + x + ", '" + fmt + "')");
                                // A date text in SQL Server's default (us_english) form mm/dd/yyyy converts too.
                                else if (ty.Trim().Equals("DATETIME", StringComparison.OrdinalIgnoreCase) || ty.Trim().Equals("DATE", StringComparison.OrdinalIgnoreCase))
                                    sb.Append("COALESCE(STR_TO_DATE(" + x + ", '%m/%d/%Y'), CAST(" + x + " AS " + CastType(ty) + "))");
                                else sb.Append("CAST(" + x + " AS " + CastType(ty) + ")");
                                i = c; continue;
                            }
                            break;
                        }
                    }
                }
                sb.Append(tk.Text);
            }
            while (scopes.Count > 1) scopes.Pop();
            closeScope();
            return sb.ToString();
        }

        /// <summary>At the start of a select item: "alias = expr" becomes "expr AS alias".</summary>
        private static void SelectItem(List<Tok> t, ref int i, int end, Scope sc, StringBuilder sb)
        {
            int k = Next(t, i + 1, end);
            if (k < end && t[k].IsName && !t[k].Is("CASE"))
            {
                int e = Next(t, k + 1, end);
                if (e < end && t[e].Kind == K.Punct && t[e].Text == "=")
                {
                    sc.Alias = t[k].Text;
                    sb.Append(" ");
                    i = e;
                }
            }
            else if (k < end && t[k].Kind == K.Var && !t[k].Text.StartsWith("@@"))
            {
                int e = Next(t, k + 1, end);
                if (e < end && t[e].Kind == K.Punct && t[e].Text == "=")
                {
                    (sc.Into ?? (sc.Into = new List<string>())).Add(t[k].Text);
                    sb.Append(" ");
                    i = e;
                }
            }
        }
    }
}
