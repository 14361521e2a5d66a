/*
 * Reads every result set of a data reader into memory, then serves the rows through a cursor, so
 * values stay readable after the reader has finished. Read builds one ResultSet per reader result
 * that has columns, turning BIT columns into bool and 64-bit or unsigned integer values into int
 * where they fit. The cursor is the pair _set and _row. Navigation methods move it, and each
 * FieldValue* call reads the current row of the current set through Row and Index. The static
 * helpers then convert that raw value, so the typed readers map a null to 0, "", false or
 * Utils.Basic.DateNull.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace DG.DB
{
    /// <summary>
    /// The rows of one command, read into memory: one or more result sets, a cursor on the current one.
    /// A read of a command with no rows gives an empty Results, never null.
    /// </summary>
    public class Results : IDisposable
    {
        internal class ResultSet
        {
            public string[] Names;
            public Type[] Types;
            public List<object[]> Rows = new List<object[]>();
        }

        /// <summary>
        /// _sets holds only results that had columns. _set indexes it and _row indexes that set's
        /// rows; _set equal to _sets.Count means past the last set.
        /// </summary>
        private readonly List<ResultSet> _sets = new List<ResultSet>();
        private int _set;
        private int _row;

        public Results() { }

        internal static Results Read(DbDataReader rd)
        {
            var rs = new Results();
            do
            {
                // In a do-while, continue still jumps to the NextResult test, so a result with no
                // columns adds no set and reading goes on with the next result.
                if (rd.FieldCount == 0) continue;
                var set = new ResultSet { Names = new string[rd.FieldCount], Types = new Type[rd.FieldCount] };
                // bits remembers which columns the server reports as BIT, so the row loop can turn
                // their integer values into bool.
                var bits = new bool[rd.FieldCount];
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    set.Names[i] = rd.GetName(i);
                    set.Types[i] = rd.GetFieldType(i);
                    bits[i] = string.Equals(rd.GetDataTypeName(i), "BIT", StringComparison.OrdinalIgnoreCase);
                    // As SQL Server gives them: a bit column as bool, counts as int.
                    if (bits[i]) set.Types[i] = typeof(bool);
                    else if (set.Types[i] == typeof(long) || set.Types[i] == typeof(ulong) || set.Types[i] == typeof(uint)) set.Types[i] = typeof(int);
                }
                while (rd.Read())
                {
                    var row = new object[rd.FieldCount];
                    rd.GetValues(row);
                    for (int i = 0; i < row.Length; i++)
                    {
                        object o = row[i];
                        // Only long, ulong and uint values are touched, and going through decimal
                        // cannot overflow for any of them. A BIT column gives true for any nonzero
                        // value. Otherwise a value from int.MinValue to int.MaxValue becomes int
                        // (long 42 gives int 42), while one outside that range, such as
                        // 5000000000, stays as read.
                        if (o is ulong || o is long || o is uint)
                        {
                            decimal d = Convert.ToDecimal(o);
                            if (bits[i]) row[i] = d != 0;
                            else if (d >= int.MinValue && d <= int.MaxValue) row[i] = (int)d;
                        }
                    }
                    set.Rows.Add(row);
                }
                rs._sets.Add(set);
            } while (rd.NextResult());
            return rs;
        }

        /// <summary>
        /// Null once NextResults has moved past the last set, or after Close.
        /// </summary>
        private ResultSet Set { get { return _set < _sets.Count ? _sets[_set] : null; } }

        /// <summary>
        /// Reading a field at EOF or with no current set throws InvalidOperationException.
        /// </summary>
        private object[] Row
        {
            get
            {
                ResultSet s = Set;
                if (s == null || _row >= s.Rows.Count) throw new InvalidOperationException("Results: no current record");
                return s.Rows[_row];
            }
        }

        /// <summary>
        /// Column lookup ignores case, and with two columns of one name the first wins. An unknown
        /// name throws IndexOutOfRangeException naming the field.
        /// </summary>
        private int Index(string sField)
        {
            ResultSet s = Set;
            if (s != null)
                for (int i = 0; i < s.Names.Length; i++)
                    if (string.Equals(s.Names[i], sField, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException("Results: no field '" + sField + "'");
        }

        #region Navigation
        /// <summary>
        /// True while _row points at a row of the current set, so a loop that reads and then calls
        /// MoveNext stops after the last row.
        /// </summary>
        public bool HasMoreRecords() { ResultSet s = Set; return s != null && _row < s.Rows.Count; }
        public bool EOF { get { return !HasMoreRecords(); } }
        /// <summary>
        /// MoveNext and MoveTo do no range check. A position past the end shows only as EOF, and a
        /// read there throws through Row.
        /// </summary>
        public void MoveNext() { _row++; }
        public void MoveFirst() { _row = 0; }
        public void MoveTo(int iIndex) { _row = iIndex; }
        /// <summary>
        /// RecordCount and ColumnCount give 0 when there is no current set.
        /// </summary>
        public int RecordCount() { ResultSet s = Set; return s == null ? 0 : s.Rows.Count; }
        public int ColumnCount() { ResultSet s = Set; return s == null ? 0 : s.Names.Length; }

        /// <summary>Moves to the next result set; false when there is none.</summary>
        public bool NextResults()
        {
            // Once past the end, further calls return false without moving. With two sets,
            // successive calls return true then false and leave _set at 2.
            if (_set >= _sets.Count) return false;
            _set++; _row = 0;
            return _set < _sets.Count;
        }

        /// <summary>
        /// Counts only unread rows from the cursor on: in the current set, rows at or after _row;
        /// in later sets, any row. At _set 0 and _row 3, with 3 rows in set 0 and 1 row in set 1,
        /// the result is true because of set 1.
        /// </summary>
        public bool DoAnyRemainingResultsHaveRecords()
        {
            for (int i = _set; i < _sets.Count; i++)
                if (_sets[i].Rows.Count > (i == _set ? _row : 0)) return true;
            return false;
        }

        /// <summary>The result sets as a DataSet (one table per set).</summary>
        public System.Data.DataSet _InternalRs
        {
            get
            {
                var ds = new System.Data.DataSet();
                foreach (ResultSet s in _sets)
                {
                    var t = ds.Tables.Add();
                    for (int i = 0; i < s.Names.Length; i++)
                        t.Columns.Add(t.Columns.Contains(s.Names[i]) ? s.Names[i] + i : s.Names[i], s.Types[i] ?? typeof(object));
                    foreach (object[] row in s.Rows) t.Rows.Add(row);
                }
                return ds;
            }
        }

        /// <summary>
        /// Close empties the sets and resets the cursor, after which EOF is true and the counts are
        /// 0. Dispose does the same.
        /// </summary>
        public void Close() { _sets.Clear(); _set = 0; _row = 0; }
        public void Dispose() { Close(); }
        #endregion

        #region Columns
        /// <summary>
        /// These need a current set, and i is the zero-based ordinal. FieldType and ColumnType give
        /// the same type, already adjusted by Read.
        /// </summary>
        public string FieldName(int i) { return Set.Names[i]; }
        public Type FieldType(int i) { return Set.Types[i]; }
        public Type ColumnType(int i) { return Set.Types[i]; }
        #endregion

        #region Conversions
        internal static bool IsNull(object o) { return o == null || o is DBNull; }
        /// <summary>
        /// Null gives 0 and a bool gives 1 or 0. Other values go through Convert.ToInt32, which
        /// rounds a double tie to even (2.5 gives 2, 3.5 gives 4) and throws on text such as "1.5".
        /// </summary>
        internal static int ToInt(object o) { return IsNull(o) ? 0 : (o is bool ? ((bool)o ? 1 : 0) : Convert.ToInt32(o, CultureInfo.InvariantCulture)); }
        internal static double ToDouble(object o) { return IsNull(o) ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture); }
        internal static decimal ToDecimal(object o) { return IsNull(o) ? 0 : Convert.ToDecimal(o, CultureInfo.InvariantCulture); }
        internal static string ToStr(object o)
        {
            if (IsNull(o)) return "";
            // A byte array becomes hex without dashes, so {0x0A, 0xFF} gives "0AFF". A Guid is
            // upper-cased.
            if (o is byte[]) return BitConverter.ToString((byte[])o).Replace("-", "");
            if (o is Guid) return ((Guid)o).ToString().ToUpperInvariant();
            return Convert.ToString(o, CultureInfo.CurrentCulture);
        }
        internal static bool ToBool(object o)
        {
            if (IsNull(o)) return false;
            if (o is bool) return (bool)o;
            // Text first tries true/false in any case. Failing that, any non-empty text other than
            // "0" is true, so "1" and "Y" give true and "" gives false. Other values are true when
            // nonzero as a decimal.
            if (o is string) { string s = ((string)o).Trim(); bool b; if (bool.TryParse(s, out b)) return b; return s.Length > 0 && s != "0"; }
            return Convert.ToDecimal(o, CultureInfo.InvariantCulture) != 0;
        }
        internal static DateTime ToDate(object o)
        {
            // Text is parsed with the current culture.
            if (IsNull(o)) return Utils.Basic.DateNull;
            if (o is DateTime) return (DateTime)o;
            return Convert.ToDateTime(o, CultureInfo.CurrentCulture);
        }
        #endregion

        #region Field values (by name and by ordinal)
        public object FieldValue(string sField) { return Row[Index(sField)] ?? DBNull.Value; }
        public object FieldValue(int i) { return Row[i] ?? DBNull.Value; }
        /// <summary>
        /// A null field gives boxed int 0, whatever the column's own type.
        /// </summary>
        public object NZFieldValue(string sField) { object o = FieldValue(sField); return IsNull(o) ? (object)0 : o; }
        public object NZFieldValue(int i) { object o = FieldValue(i); return IsNull(o) ? (object)0 : o; }
        public bool FieldValueIsNull(string sField) { return IsNull(FieldValue(sField)); }
        public bool FieldValueIsNull(int i) { return IsNull(FieldValue(i)); }

        public string FieldValueString(string sField) { return ToStr(FieldValue(sField)); }
        public string FieldValueString(int i) { return ToStr(FieldValue(i)); }
        /// <summary>
        /// The NZ forms of the typed readers return the same as the plain ones, since each
        /// conversion already maps null to its empty value.
        /// </summary>
        public string NZFieldValueString(string sField) { return ToStr(FieldValue(sField)); }
        public string NZFieldValueString(int i) { return ToStr(FieldValue(i)); }

        public int FieldValueInt(string sField) { return ToInt(FieldValue(sField)); }
        public int FieldValueInt(int i) { return ToInt(FieldValue(i)); }
        public int NZFieldValueInt(string sField) { return ToInt(FieldValue(sField)); }
        public int NZFieldValueInt(int i) { return ToInt(FieldValue(i)); }
        /// <summary>
        /// ForceInt parses text as an invariant decimal with NumberStyles.Any, so "1,234.9" gives
        /// 1234, and unparseable text gives 0 instead of throwing. Numbers go through decimal and
        /// are truncated toward zero, so 2.7 gives 2 and -2.7 gives -2.
        /// </summary>
        public int FieldValueForceInt(string sField) { return ForceInt(FieldValue(sField)); }
        public int FieldValueForceInt(int i) { return ForceInt(FieldValue(i)); }
        public int NZFieldValueForceInt(string sField) { return ForceInt(FieldValue(sField)); }
        public int NZFieldValueForceInt(int i) { return ForceInt(FieldValue(i)); }
        private static int ForceInt(object o)
        {
            if (IsNull(o)) return 0;
            if (o is string) { decimal d; return decimal.TryParse((string)o, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
            return (int)ToDecimal(o is bool ? ((bool)o ? 1 : 0) : o);
        }

        /// <summary>An ID column: 0 (Basic.IDNull) when null.</summary>
        public int FieldValueID(string sField) { return ToInt(FieldValue(sField)); }
        public int FieldValueID(int i) { return ToInt(FieldValue(i)); }
        public int NZFieldValueID(string sField) { return ToInt(FieldValue(sField)); }
        public int NZFieldValueID(int i) { return ToInt(FieldValue(i)); }

        public bool FieldValueBool(string sField) { return ToBool(FieldValue(sField)); }
        public bool FieldValueBool(int i) { return ToBool(FieldValue(i)); }
        public bool NZFieldValueBool(string sField) { return ToBool(FieldValue(sField)); }
        public bool NZFieldValueBool(int i) { return ToBool(FieldValue(i)); }

        public double FieldValueDouble(string sField) { return ToDouble(FieldValue(sField)); }
        public double FieldValueDouble(int i) { return ToDouble(FieldValue(i)); }
        public double NZFieldValueDouble(string sField) { return ToDouble(FieldValue(sField)); }
        public double NZFieldValueDouble(int i) { return ToDouble(FieldValue(i)); }


        public currency FieldValueCurrency(string sField) { return new currency(ToDecimal(FieldValue(sField))); }
        public currency FieldValueCurrency(int i) { return new currency(ToDecimal(FieldValue(i))); }
        public currency NZFieldValueCurrency(string sField) { return new currency(ToDecimal(FieldValue(sField))); }
        public currency NZFieldValueCurrency(int i) { return new currency(ToDecimal(FieldValue(i))); }

        public DateTime FieldValueDateTime(string sField) { return ToDate(FieldValue(sField)); }
        public DateTime FieldValueDateTime(int i) { return ToDate(FieldValue(i)); }
        public DateTime NZFieldValueDateTime(string sField) { return ToDate(FieldValue(sField)); }
        public DateTime NZFieldValueDateTime(int i) { return ToDate(FieldValue(i)); }


        /// <summary>The value as display text: dates without a zero time part, decimals (money) with two places.</summary>
        public string ForceFieldValueStringFormatted(string sField) { return Format(FieldValue(sField)); }
        public string ForceFieldValueStringFormatted(int i) { return Format(FieldValue(i)); }
        /// <summary>
        /// Null gives "". Other values are formatted by DG.Common.Utils.Format.ObjectToString with
        /// the given hint.
        /// </summary>
        public string ForceFieldValueStringFormatted(int i, DG.Common.Utils.Format.DataFormatHint hint) { object o = FieldValue(i); return IsNull(o) ? "" : DG.Common.Utils.Format.ObjectToString(o, hint); }

        /// <summary>
        /// The format depends on the runtime type. A date at exactly midnight shows only its short
        /// date. A decimal always shows two places with grouping (1234.5 gives 1,234.50 under an
        /// English culture). A double or float shows up to four places (0.123456 gives 0.1235).
        /// Anything else goes through ToStr.
        /// </summary>
        private static string Format(object o)
        {
            if (IsNull(o)) return "";
            if (o is DateTime)
            {
                DateTime d = (DateTime)o;
                return d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString(CultureInfo.CurrentCulture);
            }
            if (o is decimal) return ((decimal)o).ToString("#,##0.00", CultureInfo.CurrentCulture);
            if (o is double || o is float) return Convert.ToDouble(o).ToString("#,##0.####", CultureInfo.CurrentCulture);
            return ToStr(o);
        }
        #endregion
    }
}
