using DG.Common.Utils;

namespace DG.DB
{
    /// <summary>
    /// Counts the query's rows when opened and then reads them a page (PageSize rows) at a time,
    /// the page that holds the row scrolled to. The query must carry its ORDER BY.
    /// </summary>
    public class ServerScrollingCursor : IScrollableData
    {
        private SQLString _sql;
        private Results _rsPage;
        private int _iPageStart = -1;
        private int _iCount;

        public ServerScrollingCursor() { PageSize = 100; }

        public int PageSize { get; set; }
        public bool IsOpen { get { return _sql != null; } }

        public int Open(SQLString sql)
        {
            Close();
            // OFFSET 0 ROWS lets the ORDER BY stand inside the derived table.
            SQLString sqlCount = new SQLString("SELECT COUNT(*) FROM (").Append(sql).Append(" OFFSET 0 ROWS) cnt");
            _iCount = Connection.GetSingleDBValueInt(sqlCount);
            _sql = sql;
            return _iCount;
        }

        public void ScrollTo(int iIndex)
        {
            if (_rsPage == null || iIndex < _iPageStart || iIndex >= _iPageStart + _rsPage.RecordCount())
            {
                int iStart = (iIndex / PageSize) * PageSize;
                SQLString sqlPage = new SQLString().Append(_sql).Append(" OFFSET " + iStart + " ROWS FETCH NEXT " + PageSize + " ROWS ONLY");
                if (_rsPage != null)
                    _rsPage.Close();
                Connection.ExecuteSQLStringWithRs(sqlPage, out _rsPage);
                _iPageStart = iStart;
            }
            _rsPage.MoveTo(iIndex - _iPageStart);
        }

        public object FieldValue(int iField) { return _rsPage.FieldValue(iField); }
        public string ForceFieldValueStringFormatted(int iField, Format.DataFormatHint hint) { return _rsPage.ForceFieldValueStringFormatted(iField, hint); }

        public void Close()
        {
            if (_rsPage != null)
                _rsPage.Close();
            _rsPage = null;
            _sql = null;
            _iPageStart = -1;
        }

        public void Dispose() { Close(); }
    }
}
