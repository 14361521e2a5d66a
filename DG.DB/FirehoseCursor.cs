/*
 * Wraps a Results set as an IScrollableData, reading every row as soon as Open runs the query
 * through the static Connection. ScrollTo makes a row current, the field accessors read that row,
 * and Close or Dispose releases the set.
 */
using DG.Common.Utils;

namespace DG.DB
{
    /// <summary>Reads every row of the query when opened.</summary>
    public class FirehoseCursor : IScrollableData
    {
        private Results _rs;

        public int PageSize { get; set; }
        public bool IsOpen { get { return _rs != null; } }

        public int Open(SQLString sql)
        {
            // Any set still held is released first, so reopening never leaves two sets open.
            Close();
            Connection.ExecuteSQLStringWithRs(sql, out _rs);
            return _rs.RecordCount();
        }

        public void ScrollTo(int iIndex) { _rs.MoveTo(iIndex); }
        public object FieldValue(int iField) { return _rs.FieldValue(iField); }
        public string ForceFieldValueStringFormatted(int iField, Format.DataFormatHint hint) { return _rs.ForceFieldValueStringFormatted(iField, hint); }

        public void Close()
        {
            if (_rs != null)
                _rs.Close();
            _rs = null;
        }

        public void Dispose() { Close(); }
    }
}
