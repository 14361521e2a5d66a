using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DG.DB;
using DG.SSLib.Excel;

namespace DG.SSLib
{
    /// <summary>
    /// A sheet whose rows go into the company database. The first row holds the column names; every row below, up
    /// to the first empty one, is a record. Validate checks each row and writes the outcome into the sheet's
    /// "Result" column (added after the last header when the sheet lacks it); Import validates, then writes the good
    /// rows and marks them "Imported". Where a sheet maps onto one table (MapTable), the row's columns that the table
    /// has are inserted, or update the record with the same key columns; lookups turn a sheet's codes into IDs.
    /// </summary>
    public abstract class SheetImportExportBase : ISheetExport
    {
        public const string RESULT_COLUMN = "Result";
        public const string RESULT_OK = "OK";
        public const string RESULT_IMPORTED = "Imported";

        protected class Lookup
        {
            public string SheetColumn, IDColumn, Table, CodeColumn, SourceIDColumn;
            public bool Required;
        }

        private string _sTable;
        private string _sIDColumn;
        private string[] _asKeys = new string[0];
        protected readonly List<Lookup> Lookups = new List<Lookup>();
        /// <summary>Sheet columns every row must fill.</summary>
        protected readonly List<string> Required = new List<string>();

        protected SheetImportExportBase(string sSheetName)
        {
            SheetName = sSheetName ?? string.Empty;
        }

        public string SheetName { get; protected set; }

        protected string Table { get { return _sTable; } }

        /// <summary>Rows go into sTable; a record with the same asKeys values is updated instead of added.</summary>
        protected void MapTable(string sTable, params string[] asKeys)
        {
            _sTable = sTable;
            _asKeys = asKeys;
        }

        /// <summary>As MapTable; a new record takes the next sIDColumn number.</summary>
        protected void MapTableWithID(string sTable, string sIDColumn, params string[] asKeys)
        {
            MapTable(sTable, asKeys);
            _sIDColumn = sIDColumn;
        }

        /// <summary>The sheet's sSheetColumn (a code) is found in sTable.sCodeColumn; its sIDColumn is written.</summary>
        protected void AddLookup(string sSheetColumn, string sIDColumn, string sTable, string sCodeColumn, bool bRequired = true, string sSourceIDColumn = null)
        {
            Lookups.Add(new Lookup { SheetColumn = sSheetColumn, IDColumn = sIDColumn, Table = sTable, CodeColumn = sCodeColumn, Required = bRequired, SourceIDColumn = sSourceIDColumn ?? sIDColumn });
        }

        public virtual string GetExportQuery()
        {
            if (_sTable == null) throw new NotSupportedException("The sheet \"" + SheetName + "\" has nothing to export.");
            return "SELECT * FROM " + _sTable;
        }

        public virtual void Validate()
        {
            Run(false);
        }

        public virtual void Import()
        {
            Run(true);
        }

        /// <summary>What an imported row's Result says.</summary>
        protected virtual string ImportedText { get { return RESULT_IMPORTED; } }

        protected virtual void Run(bool bImport)
        {
            Worksheet ws = Application.GetSheet(SheetName);
            List<string> lstHeaders = ws.GetHeaders(1);
            int iResultCol = lstHeaders.FindIndex(s => string.Equals(s, RESULT_COLUMN, StringComparison.OrdinalIgnoreCase)) + 1;
            if (iResultCol == 0)
            {
                iResultCol = lstHeaders.Count + 1;
                ws.SetValue(1, iResultCol, RESULT_COLUMN);
            }
            int iLast = ws.LastRow(2, iResultCol - 1);
            List<SheetRow> lstRows = new List<SheetRow>();
            for (int r = 2; r <= iLast; r++)
            {
                SheetRow row = new SheetRow { Row = r };
                for (int c = 0; c < lstHeaders.Count; c++)
                    if (c + 1 != iResultCol) row.Values[lstHeaders[c]] = ws.GetValue(r, c + 1);
                lstRows.Add(row);
            }

            foreach (SheetRow row in lstRows)
                row.Error = CheckRow(row);
            ValidateRows(lstRows);

            if (bImport)
            {
                List<SheetRow> lstGood = lstRows.Where(r => r.Error == null && !r.Skip).ToList();
                ImportRows(lstGood);
            }
            foreach (SheetRow row in lstRows)
                ws.SetValue(row.Row, iResultCol, row.Skip && row.Error == null ? null : row.Error ?? (bImport ? ImportedText : RESULT_OK));
        }

        private string CheckRow(SheetRow row)
        {
            foreach (string s in Required)
                if (!row.Has(s)) return s + " is required.";
            foreach (KeyValuePair<string, object> kv in row.Values)
                if (!Lookups.Any(l => string.Equals(l.SheetColumn, kv.Key, StringComparison.OrdinalIgnoreCase)))
                    row.Fields[kv.Key] = kv.Value is string && ((string)kv.Value).Trim().Length == 0 ? null : kv.Value;
            foreach (Lookup l in Lookups)
            {
                if (!row.Has(l.SheetColumn))
                {
                    if (l.Required) return l.SheetColumn + " is required.";
                    continue;
                }
                int iID = FindID(l.Table, l.SourceIDColumn, l.CodeColumn, row.Text(l.SheetColumn));
                if (iID == 0) return l.SheetColumn + " \"" + row.Text(l.SheetColumn) + "\" does not exist.";
                row.Fields[l.IDColumn] = iID;
            }
            return ValidateRow(row);
        }

        /// <summary>A row's own rules; its error text, or null when it is good.</summary>
        protected virtual string ValidateRow(SheetRow row)
        {
            return null;
        }

        /// <summary>Rules across rows (set row.Error on the rows that break them).</summary>
        protected virtual void ValidateRows(List<SheetRow> lstRows)
        {
        }

        /// <summary>Writes the good rows, each on its own; a row that fails keeps the database's message.</summary>
        protected virtual void ImportRows(List<SheetRow> lstRows)
        {
            foreach (SheetRow row in lstRows)
            {
                try
                {
                    ImportRow(row);
                }
                catch (Exception ex)
                {
                    row.Error = ex.Message;
                }
            }
        }

        protected virtual void ImportRow(SheetRow row)
        {
            Upsert(_sTable, _sIDColumn, _asKeys, row.Fields);
        }

        #region Database helpers
        /// <summary>The ID of the record of sTable whose sCodeColumn is sCode; 0 for none.</summary>
        public static int FindID(string sTable, string sIDColumn, string sCodeColumn, string sCode)
        {
            SQLString sql = new SQLString("SELECT " + sIDColumn + " FROM " + sTable + " WHERE " + sCodeColumn + " = [@Code]");
            sql.addString("Code", sCode);
            object o = Connection.GetSingleDBValue(sql);
            return o is DBNull ? 0 : Convert.ToInt32(o);
        }

        private static readonly Dictionary<string, HashSet<string>> s_columns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The column names of a table.</summary>
        public static HashSet<string> TableColumns(string sTable)
        {
            lock (s_columns)
            {
                HashSet<string> set;
                if (!s_columns.TryGetValue(sTable, out set))
                {
                    Results rs;
                    Connection.GetResults("SELECT * FROM " + sTable + " WHERE 1 = 0", out rs);
                    set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < rs.ColumnCount(); i++) set.Add(rs.FieldName(i));
                    Connection.CloseResults(rs);
                    s_columns[sTable] = set;
                }
                return set;
            }
        }

        /// <summary>Binds a sheet value as a parameter of its own type.</summary>
        public static void AddValue(SQLString sql, string sName, object o)
        {
            if (o == null || o is DBNull) sql.addInt(sName, (int?)null);
            else if (o is int) sql.addInt(sName, (int)o);
            else if (o is double) sql.addDouble(sName, (double)o);
            else if (o is decimal) sql.addCurrency(sName, (decimal)o);
            else if (o is DateTime) sql.addDateTime(sName, (DateTime)o);
            else if (o is bool) sql.addBool(sName, (bool)o);
            else sql.addString(sName, Convert.ToString(o));
        }

        /// <summary>
        /// Updates the record of sTable whose asKeys equal those of dctFields, or adds one; only the fields the
        /// table has are written. Gives the rows written.
        /// </summary>
        public static int Upsert(string sTable, string sIDColumn, string[] asKeys, IDictionary<string, object> dctFields)
        {
            HashSet<string> setCols = TableColumns(sTable);
            List<string> lstFields = dctFields.Keys.Where(k => setCols.Contains(k)).ToList();
            List<string> lstKeys = asKeys.Where(k => dctFields.ContainsKey(k)).ToList();
            if (lstKeys.Count != asKeys.Length)
                throw new DG.Exceptions.InformationalException(string.Join(", ", asKeys) + " must be given.");
            int i = 0;
            Dictionary<string, string> dctParam = lstFields.ToDictionary(f => f, f => "p" + (i++), StringComparer.OrdinalIgnoreCase);
            string sWhere = string.Join(" AND ", lstKeys.Select(k => dctFields[k] == null
                ? "[" + k + "] IS NULL" : "[" + k + "] = [@" + dctParam[k] + "]"));

            SQLString sqlCount = new SQLString("SELECT COUNT(*) FROM " + sTable + " WHERE " + sWhere);
            foreach (string k in lstKeys) AddValue(sqlCount, dctParam[k], dctFields[k]);
            bool bExists = lstKeys.Count > 0 && Connection.GetSingleDBValueInt(sqlCount) > 0;

            SQLString sql;
            List<string> lstSet = bExists ? lstFields.Where(f => !lstKeys.Contains(f, StringComparer.OrdinalIgnoreCase)).ToList() : lstFields;
            if (bExists)
            {
                if (lstSet.Count == 0) return 0;
                sql = new SQLString("UPDATE " + sTable + " SET " + string.Join(", ", lstSet.Select(f => "[" + f + "] = [@" + dctParam[f] + "]")) + " WHERE " + sWhere);
                foreach (string k in lstKeys) AddValue(sql, dctParam[k], dctFields[k]);
            }
            else
            {
                bool bNewID = sIDColumn != null && !lstSet.Contains(sIDColumn, StringComparer.OrdinalIgnoreCase);
                sql = new SQLString("INSERT INTO " + sTable + " (" + (bNewID ? "[" + sIDColumn + "], " : "") + string.Join(", ", lstSet.Select(f => "[" + f + "]")) +
                    ") SELECT " + (bNewID ? "COALESCE(MAX([" + sIDColumn + "]), 0) + 1, " : "") +
                    string.Join(", ", lstSet.Select(f => "[@" + dctParam[f] + "]")) + " FROM " + sTable);
                if (!bNewID) sql = new SQLString("INSERT INTO " + sTable + " (" + string.Join(", ", lstSet.Select(f => "[" + f + "]")) + ") VALUES (" +
                    string.Join(", ", lstSet.Select(f => "[@" + dctParam[f] + "]")) + ")");
            }
            foreach (string f in lstSet) AddValue(sql, dctParam[f], dctFields[f]);
            return Connection.ExecuteSQLString(sql);
        }
        #endregion
    }
}
