/*
 * Collects column values for one table plus a Where SQLString. It renders them either as a
 * parameterized DbCommand through CreateCommand, or as text with the values written in as literals
 * through getInsertStatement and getUpdateStatement. Columns keep the order in which they were
 * first added, and that order sets the INSERT column list and the UPDATE SET list. CreateCommand
 * starts from the Where clause's own command, so the Where parameters and the column parameters
 * end up on one DbCommand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DG.DB
{
    /// <summary>
    /// An INSERT, UPDATE or DELETE on one table: columns with values (sent as parameters) and a Where clause
    /// (an SQLString with its own placeholders).
    /// </summary>
    public class SQLStatement
    {
        /// <summary>The kind of statement; every spelling callers use, aliases sharing a value.</summary>
        public enum StatementType
        {
            /// <summary>
            /// Aliases share a value, so each spelling matches the Insert, Update or Delete case in
            /// CreateCommand.
            /// </summary>
            Insert = 1, INSERT = 1, SQL_INSERT = 1, coInsert = 1, kSTInsert = 1, stInsert = 1, cInsert = 1,
            Update = 2, UPDATE = 2, SQL_UPDATE = 2, coUpdate = 2, kSTUpdate = 2, stUpdate = 2, cUpdate = 2,
            Delete = 3, DELETE = 3, SQL_DELETE = 3, coDelete = 3, kSTDelete = 3, stDelete = 3, cDelete = 3
        }

        private string _table;
        /// <summary>
        /// Column name and value pairs, kept in first-added order.
        /// </summary>
        private readonly List<KeyValuePair<string, SQLString.Value>> _cols = new List<KeyValuePair<string, SQLString.Value>>();
        private SQLString _where = new SQLString();

        public SQLStatement() { }
        public SQLStatement(string sTable) { Reset(sTable); }

        /// <summary>
        /// Reset clears the columns and starts a new empty Where. The parameterless form keeps the
        /// table name.
        /// </summary>
        public void Reset(string sTable) { _table = sTable; _cols.Clear(); _where = new SQLString(); }
        public void Reset() { Reset(_table); }
        public string TableName { get { return _table; } set { _table = value; } }
        /// <summary>
        /// Assigning null gives an empty Where, which renders no WHERE part.
        /// </summary>
        public SQLString Where { get { return _where; } set { _where = value ?? new SQLString(); } }
        public int ColumnCount { get { return _cols.Count; } }

        #region Columns
        private void Set(string sCol, object oValue, DbType? type)
        {
            Put(sCol, new SQLString.Value { Data = oValue ?? DBNull.Value, Type = type });
        }

        private void Put(string sCol, SQLString.Value v)
        {
            // A column added twice (names compared without case) is replaced in place. For
            // example, addInt("Qty", 1), addString("Name", "a"), addInt("qty", 2) leaves that
            // column first, with value 2, spelled "qty" as in the last call.
            int i = _cols.FindIndex(kv => string.Equals(kv.Key, sCol, StringComparison.OrdinalIgnoreCase));
            var kvNew = new KeyValuePair<string, SQLString.Value>(sCol, v);
            if (i >= 0) _cols[i] = kvNew; else _cols.Add(kvNew);
        }

        public void addString(string sCol, string sValue) { Set(sCol, sValue ?? "", DbType.String); }
        public void addString(string sCol, string sValue, int iMaxLength) { Set(sCol, SQLString.Truncate(sValue, iMaxLength), DbType.String); }
        public void addInt(string sCol, int iValue) { Set(sCol, iValue, DbType.Int32); }
        public void addInt(string sCol, int? iValue) { Set(sCol, iValue.HasValue ? (object)iValue.Value : DBNull.Value, DbType.Int32); }
        /// <summary>
        /// addZNInt stores 0 as NULL, and addID does the same for Utils.Basic.IDNull.
        /// </summary>
        public void addZNInt(string sCol, int iValue) { Set(sCol, iValue == 0 ? (object)DBNull.Value : iValue, DbType.Int32); }
        public void addID(string sCol, int iValue) { Set(sCol, iValue == Utils.Basic.IDNull ? (object)DBNull.Value : iValue, DbType.Int32); }
        public void addBool(string sCol, bool bValue) { Set(sCol, bValue, DbType.Boolean); }
        public void addDouble(string sCol, double dValue) { Set(sCol, dValue, DbType.Double); }
        public void addCurrency(string sCol, currency cValue) { Set(sCol, (decimal)cValue, DbType.Decimal); }
        public void addCurrency(string sCol, decimal dValue) { Set(sCol, dValue, DbType.Decimal); }
        /// <summary>
        /// addDate drops the time part, while addZNDate and addZNDateTime go through addDateTime
        /// and keep it. A date for which Utils.Basic.IsDateNull is true is stored as NULL.
        /// </summary>
        public void addDate(string sCol, DateTime dtValue) { Set(sCol, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue.Date, DbType.DateTime); }
        public void addDateTime(string sCol, DateTime dtValue) { Set(sCol, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue, DbType.DateTime); }
        public void addZNDate(string sCol, DateTime dtValue) { addDateTime(sCol, dtValue); }
        public void addZNDateTime(string sCol, DateTime dtValue) { addDateTime(sCol, dtValue); }
        public void addBinary(string sCol, byte[] bValue) { Set(sCol, bValue, DbType.Binary); }
        /// <summary>A column set to SQL text as it stands (an expression such as GETDATE() or Col + 1).</summary>
        public void addPreparedString(string sCol, string sSQL) { Put(sCol, new SQLString.Value { Data = sSQL ?? "", Prepared = true }); }
        #endregion

        #region Text
        /// <summary>The INSERT with its values written in as literals (for scripts).</summary>
        public string getInsertStatement()
        {
            // SQLString.Literal writes the values in, and the Where clause takes no part here.
            return "INSERT INTO " + _table + " (" + string.Join(", ", _cols.Select(c => c.Key)) + ") VALUES ("
                + string.Join(", ", _cols.Select(c => SQLString.Literal(c.Value))) + ")";
        }

        /// <summary>The UPDATE with its values written in as literals (for scripts).</summary>
        public string getUpdateStatement()
        {
            string s = "UPDATE " + _table + " SET " + string.Join(", ", _cols.Select(c => c.Key + " = " + SQLString.Literal(c.Value)));
            if (!_where.IsEmpty) s += " WHERE " + _where.getSQLString();
            return s;
        }


        public override string ToString() { return getUpdateStatement(); }
        #endregion

        /// <summary>The statement as a command, column values and Where placeholders sent as parameters.</summary>
        internal DbCommand CreateCommand(Connection c, StatementType type)
        {
            // The Where placeholders become parameters first. A blank Where leaves sWhere empty,
            // so no WHERE is appended.
            DbCommand cmd = _where.CreateCommand(c);
            string sWhere = cmd.CommandText.Trim().Length > 0 ? " WHERE " + cmd.CommandText : "";
            var parts = new List<string>();
            int n = 0;
            foreach (var col in _cols)
            {
                if (col.Value.Prepared) { parts.Add((string)col.Value.Data); continue; }
                // Parameter numbers count only non-prepared columns: A (value), B (prepared
                // GETDATE()) and C (value) give @c__0, GETDATE(), @c__1. parts keeps one entry per
                // column in _cols order, which the UPDATE case relies on by index.
                string sName = "c__" + (n++);
                cmd.Parameters.Add(SQLString.Parameter(cmd, sName, col.Value));
                parts.Add("@" + sName);
            }
            switch (type)
            {
                case StatementType.Insert:
                    // INSERT ignores sWhere; only UPDATE and DELETE append it.
                    cmd.CommandText = "INSERT INTO " + _table + " (" + string.Join(", ", _cols.Select(x => x.Key)) + ") VALUES (" + string.Join(", ", parts) + ")";
                    break;
                case StatementType.Update:
                    cmd.CommandText = "UPDATE " + _table + " SET " + string.Join(", ", _cols.Select((x, i) => x.Key + " = " + parts[i])) + sWhere;
                    break;
                case StatementType.Delete:
                    // DELETE uses only the table and the Where text.
                    cmd.CommandText = "DELETE FROM " + _table + sWhere;
                    break;
            }
            return cmd;
        }
    }
}
