/*
 * Holds SQL text in a StringBuilder, beside a name-to-value map for placeholders written as
 * [@name] in that text. Text is built with Append and values are bound with the add* methods in
 * any order; nothing is matched until rendering. getSQLString writes each bound value in as a
 * literal, while CreateCommand swaps each bound placeholder for @name and adds one DbParameter per
 * name. Placeholders with no bound value stay as typed in both renderings. SQLStatement uses
 * Literal, Parameter, Truncate and CreateCommand from here for its own columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace DG.DB
{
    /// <summary>
    /// SQL text built in pieces. Values are bound to "[@name]" placeholders with the add* methods and are sent as
    /// command parameters; addPreparedString puts SQL text (already SQL) in a placeholder's place.
    /// </summary>
    public class SQLString
    {
        /// <summary>
        /// A Type of null leaves the parameter's DbType unset. Prepared marks Data as SQL text to
        /// insert unquoted.
        /// </summary>
        internal class Value
        {
            public object Data;      // DBNull.Value for NULL
            public DbType? Type;
            public bool Prepared;    // Data is SQL text
        }

        private readonly StringBuilder _sb = new StringBuilder();
        internal readonly Dictionary<string, Value> _values = new Dictionary<string, Value>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Group 1 is the name inside [@...], made of letters, digits, _, # and $.
        /// </summary>
        private static readonly Regex s_placeholder = new Regex(@"\[@([A-Za-z0-9_#$]+)\]");

        public SQLString() { }
        public SQLString(string sSQL) { Append(sSQL); }

        #region Text
        /// <summary>Appends a fragment, keeping a space between it and the text before.</summary>
        public SQLString Append(string sSQL)
        {
            if (string.IsNullOrEmpty(sSQL)) return this;
            // A space is added only when neither side has whitespace at the join: "SELECT *" then
            // "FROM T" gives "SELECT * FROM T". Null or empty text is ignored.
            if (_sb.Length > 0 && !char.IsWhiteSpace(_sb[_sb.Length - 1]) && !char.IsWhiteSpace(sSQL[0])) _sb.Append(' ');
            _sb.Append(sSQL);
            return this;
        }

        public SQLString Append(SQLString sql)
        {
            if (sql == null) return this;
            Append(sql._sb.ToString());
            // The appended object's values are copied in and replace values of the same name
            // already here.
            foreach (var kv in sql._values) _values[kv.Key] = kv.Value;
            return this;
        }

        /// <summary>True when the text holds the placeholder [@name].</summary>
        /// <summary>Forgets the bound values, keeping the text.</summary>
        public void ResetParams() { _values.Clear(); }
        public void Reset() { _sb.Length = 0; _values.Clear(); }
        public SQLString Append(System.Text.StringBuilder sb) { return Append(sb.ToString()); }
        /// <summary>True when the text has the placeholder [@Name] or a value is bound to it.</summary>
        public bool ContainsParam(string sName) { string k = Key(sName); return _values.ContainsKey(k) || _sb.ToString().IndexOf("[@" + k + "]", StringComparison.OrdinalIgnoreCase) >= 0; }
        public void Reset(string sSQL) { Reset(); Append(sSQL); }
        /// <summary>
        /// Whitespace-only text counts as empty, which SQLStatement checks before adding WHERE.
        /// </summary>
        public bool IsEmpty { get { return _sb.ToString().Trim().Length == 0; } }
        public string Text { get { return _sb.ToString(); } }
        #endregion

        #region Values
        internal static string Key(string sName) { return (sName ?? "").Trim().TrimStart('[').TrimEnd(']').TrimStart('@'); }

        /// <summary>
        /// Null becomes DBNull.Value, and binding a name again replaces its value.
        /// </summary>
        internal void Set(string sName, object oValue, DbType? type) { _values[Key(sName)] = new Value { Data = oValue ?? DBNull.Value, Type = type }; }

        public void addString(string sName, string sValue) { Set(sName, sValue ?? "", DbType.String); }
        public void addString(string sName, string sValue, int iMaxLength) { Set(sName, Truncate(sValue, iMaxLength), DbType.String); }
        public void addInt(string sName, int iValue) { Set(sName, iValue, DbType.Int32); }
        public void addInt(string sName, int? iValue) { Set(sName, iValue.HasValue ? (object)iValue.Value : DBNull.Value, DbType.Int32); }
        public void addZNInt(string sName, int iValue) { Set(sName, iValue == 0 ? (object)DBNull.Value : iValue, DbType.Int32); }
        /// <summary>An ID: Basic.IDNull (0) is stored as NULL.</summary>
        public void addID(string sName, int iValue) { Set(sName, iValue == Utils.Basic.IDNull ? (object)DBNull.Value : iValue, DbType.Int32); }
        public void addBool(string sName, bool bValue) { Set(sName, bValue, DbType.Boolean); }
        public void addDouble(string sName, double dValue) { Set(sName, dValue, DbType.Double); }
        public void addCurrency(string sName, currency cValue) { Set(sName, (decimal)cValue, DbType.Decimal); }
        public void addCurrency(string sName, decimal dValue) { Set(sName, dValue, DbType.Decimal); }
        public void addDate(string sName, DateTime dtValue) { Set(sName, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue.Date, DbType.DateTime); }
        public void addDateTime(string sName, DateTime dtValue) { Set(sName, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue, DbType.DateTime); }
        public void addZNDate(string sName, DateTime dtValue) { addDateTime(sName, dtValue); }
        public void addBinary(string sName, byte[] bValue) { Set(sName, bValue, DbType.Binary); }
        internal void addNull(string sName) { Set(sName, DBNull.Value, null); }
        /// <summary>Puts SQL text in the placeholder's place as it stands.</summary>
        public void addPreparedString(string sName, string sSQL) { _values[Key(sName)] = new Value { Data = sSQL ?? "", Prepared = true }; }

        /// <summary>
        /// An iMax of 0 or less means no limit, and null becomes "". "abcdef" with 3 gives "abc".
        /// </summary>
        internal static string Truncate(string s, int iMax)
        {
            s = s ?? "";
            return (iMax > 0 && s.Length > iMax) ? s.Substring(0, iMax) : s;
        }
        #endregion

        #region Rendering
        /// <summary>The SQL with the values written in as literals (for callers that need text).</summary>
        public string getSQLString()
        {
            // An unbound placeholder is left in the text as [@name].
            return s_placeholder.Replace(_sb.ToString(), m =>
            {
                Value v;
                return _values.TryGetValue(m.Groups[1].Value, out v) ? Literal(v) : m.Value;
            });
        }

        public override string ToString() { return getSQLString(); }

        /// <summary>
        /// Strings get single quotes with inner quotes doubled, so O'Brien gives 'O''Brien'. Bools
        /// give 1 or 0, and dates give ISO text to the second, dropping fractions. Bytes give 0x
        /// hex. Other values use the invariant culture, so 1.5 stays 1.5 whatever the current
        /// culture.
        /// </summary>
        internal static string Literal(Value v)
        {
            if (v.Prepared) return (string)v.Data;
            object o = v.Data;
            if (o == null || o is DBNull) return "NULL";
            if (o is string) return "'" + ((string)o).Replace("'", "''") + "'";
            if (o is bool) return (bool)o ? "1" : "0";
            if (o is DateTime) return "'" + ((DateTime)o).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
            if (o is byte[]) return "0x" + BitConverter.ToString((byte[])o).Replace("-", "");
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// DbType is set only when the value has a Type. A null Data is sent as DBNull.Value.
        /// </summary>
        internal static DbParameter Parameter(DbCommand cmd, string sName, Value v)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = "@" + sName;
            if (v.Type.HasValue) p.DbType = v.Type.Value;
            p.Value = v.Data ?? DBNull.Value;
            return p;
        }

        /// <summary>A command with each bound placeholder sent as a parameter.</summary>
        internal DbCommand CreateCommand(Connection c)
        {
            DbCommand cmd = c.NewCommand("");
            // added gives a placeholder used several times a single parameter, with every use
            // pointing at the same @name.
            var added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            cmd.CommandText = s_placeholder.Replace(_sb.ToString(), m =>
            {
                string k = m.Groups[1].Value;
                Value v;
                if (!_values.TryGetValue(k, out v)) return m.Value;
                // A prepared value goes in as text and adds no parameter.
                if (v.Prepared) return (string)v.Data;
                if (added.Add(k)) cmd.Parameters.Add(Parameter(cmd, k, v));
                return "@" + k;
            });
            return cmd;
        }
        #endregion

        /// <summary>
        /// Lets a plain string stand where an SQLString is expected, for example when assigned to
        /// SQLStatement.Where.
        /// </summary>
        public static implicit operator SQLString(string s) { return new SQLString(s); }
    }
}
