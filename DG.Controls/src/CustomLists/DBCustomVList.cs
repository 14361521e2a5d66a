/*
 * Shows the rows of a database query or stored procedure in a virtual list, reading only the rows
 * the list asks for. SetListInfo loads the query parts and columns from a dialog description, and
 * Refresh turns them into SQL text through RefreshListQuery and GetOrderCriteria. Refresh then
 * opens a scrolling cursor for plain queries or runs the procedure into a result set, and sets
 * VirtualListSize from the row count. OnCacheVirtualRows and the row collection indexer then
 * scroll to each requested index and build rows whose field 0 is the row ID. SelectRowByID can
 * work out a row's position with a COUNT query so its page can be scrolled into view, and the
 * static Connection suspend and refresh events close or rebuild the open data. The file also holds
 * a date-format enum with alias names, security constants, a small control interface and two list
 * delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using DG.DB.Parsing;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Resources;

namespace DG.Controls.CustomLists
{
    /// <summary>
    /// Virtual list that pages its rows from a database query or a stored procedure.
    /// </summary>
    public class DBCustomVList : CustomVList, ISupportInitialize
    {
        /// <summary>
        /// Holds the parsed form of the select text. GetOrderField reads its select fields by
        /// index, and SelectRowByID reads the start and end positions of its FROM part.
        /// </summary>
        protected SQLParser _prs = new SQLParser();
        /// <summary>
        /// SQL text for the list itself. RefreshListQuery resets and rebuilds it, and Refresh hands
        /// it to the cursor or to ExecuteSQLStringWithRs.
        /// </summary>
        protected SQLString _sq = new SQLString();
        /// <summary>
        /// Cursor for query lists only. Each Refresh creates a new one through GetCursorObject, and
        /// CloseCursor closes it and sets it back to null. It stays null for procedure lists.
        /// </summary>
        protected IScrollableData _cur;

        /// <summary>
        /// Result set for procedure lists only. Refresh fills it, and it is read by index through
        /// MoveTo.
        /// </summary>
        protected Results _rs;
        /// <summary>
        /// COUNT query that SelectRowByID builds to find how many rows sort ahead of a target ID.
        /// </summary>
        protected SQLString _sqCount = new SQLString();
        private bool _bOnItemCheckSelectLine = false;
        private string _strDialogType;
        /// <summary>
        /// Select text and from text joined by one space. SelectRowByID slices the FROM clause out
        /// of this string with positions from the parser, so it must be the same string that was
        /// parsed.
        /// </summary>
        private string _strQuery = "";
        private string _strSelect = "";
        private string _strFrom = "";
        /// <summary>
        /// Added as written between the query (or the extended FROM) and ORDER BY. It must carry
        /// its own WHERE keyword, and SelectRowByID strips that keyword before wrapping the
        /// condition.
        /// </summary>
        private string _strQueryWhere = "";
        /// <summary>
        /// Appended after the base FROM only when _bUseExtendedFrom is true.
        /// </summary>
        private string _strQueryFromEx = "";
        /// <summary>
        /// Rebuilt by every non-procedure RefreshListQuery as " ORDER BY " plus the criteria.
        /// </summary>
        private string _strOrderBy = "";
        private string _strProcName = "";
        /// <summary>
        /// True after SetListInfo so the first Refresh does not try to restore an old selection.
        /// Refresh clears it.
        /// </summary>
        private bool _bQueryIsNew = true;
        public SQLString ProcParams = new SQLString();
        /// <summary>
        /// Cached result of ColumnString. It is built once and not rebuilt while it holds text.
        /// </summary>
        private string _sColumnString;
        private bool _bUseExtendedFrom;
        /// <summary>
        /// Chooses between the procedure path (results, ordinal sort) and the cursor path (parsed
        /// query, expression sort) in nearly every method.
        /// </summary>
        private bool _bIsProcType;
        private bool _bHasCheckboxColumnHint;
        /// <summary>
        /// Row collection that fetches each row on demand through GetVirtualItem and rejects every
        /// change.
        /// </summary>
        private VirtualListRowCollection _lstRows;
        /// <summary>
        /// Sort column in use before the last column change, or -1. GetOrderCriteria and
        /// SelectRowByID use it as the second sort key.
        /// </summary>
        private int _iSortColumnPrev = -1;
        private enmSortDirection _SortDirectionPrev = new enmSortDirection();
        /// <summary>
        /// the size of the next list of rows we are fetching
        /// </summary>
        private int _iPrevStart = -1;
        /// <summary>
        /// Together with _iPrevStart, holds the inclusive range that OnCacheVirtualRows last
        /// filled. Refresh sets both to 0.
        /// </summary>
        private int _iPrevEnd = -1;

        /// <summary>
        /// store any row data that may currently be visible and cached
        /// </summary>
        private List<ListRow> lst;

        /// <summary>
        /// When true, Refresh selects the previously selected ID again, or else the first visible
        /// row.
        /// </summary>
        private bool _bMaintainSelection = true;
        /// <summary>
        /// Read by GetCursorObject on each Refresh. It can be set by the ListCursorType
        /// configuration key or by DataCursorType.
        /// </summary>
        private ScrollableDataTypes _enmCursorType = new ScrollableDataTypes();

        public string ToolTipText;

        #region Constructors

        /// <summary>
        /// Subscribes to static Connection events. Dispose removes them, and until then the static
        /// events keep a reference to this control.
        /// </summary>
        public DBCustomVList()
        {
            // Keeps the current font size but switches the family to Tahoma.
            this.Font = new Font("Tahoma", Font.Size);

            // The top-level form can only be found once the control has a parent, so the
            // FormClosed hook is made from ParentChanged.
            this.ParentChanged += new EventHandler(DGeListView_ParentChanged);

            // On by default. SortList turns it off when the parsed query has no select fields.
            this._bSortingEnabled = true;

            this.RowChecked += new RowCheckedEventHandler(DGeListView_RowChecked);

            this._lstRows = new VirtualListRowCollection(this);

            //Connection pool cleanup support.
            Connection.ConnectionSuspending += new EventHandler(DB_ConnectionSuspending);
            Connection.ConnectionRefreshed += new EventHandler(DB_ConnectionRefreshed);
        }

        protected override void OnConfiguring(ConfigurationEventArgs args)
        {
            base.OnConfiguring (args);
            // The configured value is cast directly, so it must be a boxed ScrollableDataTypes
            // value or the cast throws.
            if (args.ConfigArgs.ContainsKey("ListCursorType"))
            {
                _enmCursorType = (ScrollableDataTypes) args.ConfigArgs["ListCursorType"];
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Removing the handler before adding it keeps one FormClosed subscription per form, even
        /// when ParentChanged fires several times.
        /// </summary>
        private void DGeListView_ParentChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.TopLevelControl is Form)
                {
                    ((Form) this.TopLevelControl).FormClosed -=
                        new FormClosedEventHandler(DBListView_FormClosed);
                    ((Form) this.TopLevelControl).FormClosed +=
                        new FormClosedEventHandler(DBListView_FormClosed);
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to DGControlErrors rather than thrown to the caller.
                DGControlErrors.OnError(this, ex);
            }
        }

        #endregion

        #region ListSetupMethods

        /// <summary>
        /// Must run before Refresh. It replaces every query part, the columns, the sort-free state
        /// and the procedure parameters, then calls Configure. The new query is only run by the
        /// next Refresh.
        /// </summary>
        public void SetListInfo(DG.DB.Utils.ControlBL.CoListDialog oDialogType)
        {
            // Clearing the filter and parameters stops the previous dialog's WHERE text or
            // procedure inputs from reaching the new query.
            _strQueryWhere = "";
            this.ProcParams.Reset();

            _strDialogType = oDialogType.DialogType;
            _strSelect = oDialogType.SQLSelect;
            _strFrom = oDialogType.SQLFrom;
            // For example, select "SELECT id, name" and from "FROM t" give "SELECT id, name FROM
            // t".
            _strQuery = _strSelect + " " + _strFrom;
            this.SetQueryFromEx = oDialogType.SQLFromEx;

            SetListColumns(oDialogType);

            _bHasCheckboxColumnHint = oDialogType.HasCheckboxColumnHint;
            _bIsProcType = oDialogType.IsProcType;
            _strOrderBy = "";

            if (_bIsProcType)
            {
                _strProcName = oDialogType.ProcName;
                // Adds default call arguments: a literal 0 and the @SortEx and @WHERE
                // placeholders. RefreshListQuery later fills @SortEx.
                ProcParams.Append("0, [@SortEx], [@WHERE]");
            }
            else if (_strQuery.Trim().Length > 0)
            {
                // Parsed only for non-blank text. SortList, GetOrderField and SelectRowByID read
                // the parsed fields.
                _prs.Parse(_strQuery);
            }

            // Makes the next Refresh skip restoring the selection.
            _bQueryIsNew = true;
            Configure();
        }


        #endregion


        #region Public Properties

        /// <summary>
        /// Builds pairs of header text and alignment code, all joined by commas, with 0 for left, 1
        /// for right and 2 for center. For example, "Name" left-aligned and "Amount" right-aligned
        /// give "Name,0,Amount,1". With no columns it returns the unset cache unchanged.
        /// </summary>
        public string ColumnString
        {
            get
            {
                if (string.IsNullOrEmpty(_sColumnString))
                {
                    if (Columns.Count > 0)
                    {
                        _sColumnString = "";
                        for (int c = 0; c < Columns.Count; c++)
                        {
                            _sColumnString = _sColumnString + Columns[c].Text + ",";
                            switch (Columns[c].TextAlign)
                            {
                                case HorizontalAlignment.Left:
                                    _sColumnString += "0,";
                                    break;
                                case HorizontalAlignment.Right:
                                    _sColumnString += "1,";
                                    break;
                                case HorizontalAlignment.Center:
                                    _sColumnString += "2,";
                                    break;
                            }
                        }
                        // Drops the trailing comma left by the last column.
                        _sColumnString = _sColumnString.Substring(0, _sColumnString.Length - 1);
                    }
                }
                return _sColumnString;
            }
        }

        public string SQLSelect
        {
            get { return _strSelect; }
        }

        public string SQLFrom
        {
            get { return _strFrom; }
        }

        public string SQLFromEx
        {
            get { return _strQueryFromEx; }
        }

        /// <summary>
        /// Parse result from the last SetListInfo with a non-blank query.
        /// </summary>
        public QueryPart ListQueryObject
        {
            get { return _prs.oQuery; }
        }

        public string SetQueryFromEx
        {
            set { _strQueryFromEx = value; }
        }

        /// <summary>
        /// Only for query lists; procedure lists throw here. The value is used as raw SQL on the
        /// next Refresh, so it must include the WHERE keyword.
        /// </summary>
        public void SetQueryWhere(string sValue, bool bUseExtendedFrom)
        {
            if (_bIsProcType)
            {
                throw new ApplicationException("Use the ProcParams to supply all proc inputs.");
            }

            _strQueryWhere = sValue;
            _bUseExtendedFrom = bUseExtendedFrom;
        }

        #endregion

        #region Private Event Handlers

        private void DGeListView_RowChecked(object sender, RowCheckedEventArgs args)
        {

        }
        #endregion

        #region Columns

        private void SetListColumns(DG.DB.Utils.ControlBL.CoListDialog oDlgType)
        {
            CoListDialogUtils.CreateColumnsOnList(this, oDlgType);
        }

        #endregion

        #region List Query

        /// <summary>
        /// A query with no parsed select fields cannot be sorted, so sorting is switched off and
        /// false is returned. Procedure lists always pass this check.
        /// </summary>
        protected override bool SortList()
        {
            //if SQL is enforced and its not there, you can't sort.  Same thing if this "SQL" is a select statement
            //that doesn't have anything sortable in it (count is the best one off the top of my head to be honest).
            if (!_bIsProcType && (_prs.oQuery.selectPart.selectFields.Count == 0))
            {
                _bSortingEnabled = false;
                return false;
            }

            // With zero rows nothing is run now. The next Refresh picks up the new order anyway,
            // because RefreshListQuery rebuilds the ORDER BY each time.
            if (this.VirtualListSize > 0)
            {
                //note that for all tabular lists, this always reruns the last query which
                //is not great for performance but at least is always correct.
                Refresh();
            }

            return true;
        }

        public string GetListQuery()
        {
            RefreshListQuery();
            return _sq.getSQLString();
        }

        private void RefreshListQuery()
        {
            // Reset so the new text does not add onto the previous refresh's SQL.
            _sq.Reset();

            if (_bIsProcType)
            {
                //inject the new sort parameter on refresh in case the user has changed it.
                if (ProcParams.ContainsParam("@SortEx"))
                {
                    // Only procedures whose parameters contain @SortEx get the current sort text.
                    ProcParams.addString("@SortEx", GetOrderCriteria());
                }

                // The procedure name followed by the whole parameter string.
                _sq.Append("EXEC " + _strProcName + " " + ProcParams.getSQLString());
            }
            else
            {
                // The text becomes query, optional extended FROM, WHERE text, then ORDER BY, each
                // part joined by a space.
                _strOrderBy = " ORDER BY " + GetOrderCriteria();
                if (_bUseExtendedFrom)
                {
                    _sq.Append(_strQuery + " " + _strQueryFromEx + " " + _strQueryWhere + " " + _strOrderBy);
                }
                else
                {
                    _sq.Append(_strQuery + " " + _strQueryWhere + " " + _strOrderBy);
                }
            }
        }

        #region Sort Utility

        /// <summary>
        /// Builds the ORDER BY list as the current sort column, then the previous sort column, then
        /// the key column taken from list column 0 unless one of the first two already is that
        /// column. For example, sorting list column 2 (data index 2) descending with no previous
        /// column gives "(expr of field 3) DESC, (expr of field 1) DESC " when data index 0 maps to
        /// field 1.
        /// </summary>
        private string GetOrderCriteria()
        {
            string OrderField = "";
            string OrderFieldPrev = null;
            int iSortDataColumn = -1;
            int iSortDataColumnPrev = -1;
            //order by data field indexes must be one-based since the first DataIndex is the primary key column
            int iOrderByNumbering = 1;

            if (_iSortColumn != -1)
            {
                // _iSortColumn of -1 means no column is sorted, so list column 0 is used instead.
                iSortDataColumn = GetSortDataIndex(_iSortColumn) + iOrderByNumbering;
            }
            else
            {
                iSortDataColumn = GetSortDataIndex(0) + iOrderByNumbering;
            }

            string OrderFieldCurrent = GetOrderField(iSortDataColumn, _SortDirection);
            // The previous sort column becomes a tie-breaker after the current one.
            if (_iSortColumnPrev != -1)
            {
                iSortDataColumnPrev = GetSortDataIndex(_iSortColumnPrev) + iOrderByNumbering;
                OrderFieldPrev = GetOrderField(iSortDataColumnPrev, _SortDirectionPrev);
            }

            OrderField = OrderFieldCurrent.Trim();
            if (!string.IsNullOrEmpty(OrderFieldPrev))
            {
                if (OrderField.Length > 0)
                {
                    OrderField = OrderField + ", " + OrderFieldPrev;
                }
                else
                {
                    OrderField = OrderFieldPrev;
                }
            }
            // When both fields came back empty, for example literal columns without names, it
            // falls back to list column 0 ascending.
            if (OrderField.Length == 0)
            {
                iSortDataColumn = GetSortDataIndex(0) + iOrderByNumbering;
                OrderField = GetOrderField(iSortDataColumn, enmSortDirection.Ascending);
            }

            int iPrimaryKeyColumnOrderByIndex = GetSortDataIndex(0) + iOrderByNumbering;

            // Always append the primary key to the end of the query, unless the primary key is explicitly sorted by
            if ((iSortDataColumn != iPrimaryKeyColumnOrderByIndex) && (iSortDataColumnPrev != iPrimaryKeyColumnOrderByIndex))
            {
                // Always sort the primary key the same as the current order column unless it is it.
                string OrderFieldPrimaryKey = GetOrderField(iPrimaryKeyColumnOrderByIndex, _SortDirection);

                // Empty when that field is a NULL, blank or unnamed literal, or lies outside the
                // select list.
                if (String.IsNullOrEmpty(OrderFieldPrimaryKey) == false)
                {
                    OrderField += ", " + OrderFieldPrimaryKey;
                }
            }


            return OrderField;
        }

        // dataIndex is the index of the column in the order by statement that is returned from the query.
        // must be one-based numbering since the first DataIndex is the primary key column.
        private string GetOrderField(int dataIndex, enmSortDirection? sortDirection)
        {
            // Returns "(expression) DIR " for query lists and "ordinal DIR " for procedure lists,
            // or an empty string when the field cannot be sorted. A null direction leaves out the
            // keyword, which SelectRowByID uses to get the bare "(expression)".
            string result = "";
            string orderDir = "";

            if (sortDirection == enmSortDirection.Ascending)
            {
                orderDir = " ASC ";
            }
            else if (sortDirection == enmSortDirection.Descending)
            {
                orderDir = " DESC ";
            }

            if (_bIsProcType)
            {
                // Adds one more to the already one-based index. For example, GetOrderCriteria
                // passes 3 for data index 2, which gives "4 ASC ".
                result = (dataIndex + 1) + orderDir;
            }
            else if (dataIndex < _prs.oQuery.selectPart.selectFields.Count)
            {
                SelectField sf = _prs.oQuery.selectPart.selectFields[dataIndex];
                // A value of NULL, or one made only of quotes and spaces such as "''", is treated
                // as unsortable.
                if (sf.value != "NULL" 
                    && sf.value.Replace("'", "").Trim() != "")
                {
                    string strFieldTokenType = sf.TokenType;
                    if ((strFieldTokenType == "NumericLiteral") ||
                        (strFieldTokenType == "StringLiteral") ||
                        (strFieldTokenType == "BooleanLiteral"))
                    {
                        // the string.Trim() == "" check is now an indicator that a column is has 
                        // an empty header which means padding.
                        if (string.IsNullOrEmpty(sf.name.Trim()) == false)
                        {
                            // Literals are sorted by their alias, because the literal value itself
                            // is the same on every row.
                            result = "(" + sf.name + ")" + orderDir;
                        }
                    }
                    else
                    {
                        // Other fields are sorted by their full expression in parentheses, so an
                        // alias is not needed.
                        result = "(" + sf.value + ")" + orderDir;
                    }
                }
            }
            return result;
        }

        #endregion

        protected override void OnSortColumnChanging(SortColumnChangingEventArgs args)
        {
            base.OnSortColumnChanging(args);

            // Only a real change of column saves the old column and direction. Toggling the
            // direction on the same column keeps the earlier previous column.
            if ( args.iSortColumnNew != _iSortColumn )
            {
                _iSortColumnPrev = _iSortColumn;
                _SortDirectionPrev = _SortDirection;
            }
        }

        #endregion

        #region Dispose Join and Clear

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The cursor is closed and the static handlers removed before the base dispose, so
                // the static Connection events stop referring to this control.
                CloseCursor();

                //connection pool cleanup support.
                Connection.ConnectionSuspending -= new EventHandler(DB_ConnectionSuspending);
                Connection.ConnectionRefreshed -= new EventHandler(DB_ConnectionRefreshed);

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        #endregion

        #region Rows, Query and Cursor Methods

        /// <summary>
        /// Builds one row for the row collection indexer by moving the results or cursor to the
        /// index. Field 0 must be an int ID, and fields 1 to Columns.Count fill the columns in
        /// order. It returns null when a query list has no open cursor.
        /// </summary>
        private ListRow GetVirtualItem(int index)
        {
            //Changed this to work in a RangeError way because we don't want or need to cache everything.
            if (_bIsProcType)
            {
                _rs.MoveTo(index);
                var lr = new ListRowInternal(this);
                lr.Index = index;

                //set any annotations "from the outside world" (i.e. SQL Server/RDB/RS) i.e. ID values, etc.
                int id = (int) _rs.FieldValue(0);
                lr.Tag = id;

                // Starts at 1 because field 0 is the ID. With 3 columns it reads fields 1, 2 and
                // 3.
                for (int cols = 1; cols <= Columns.Count; cols++)
                {
                    ListField f = lr.Fields.Add(_rs.ForceFieldValueStringFormatted(cols));
                    f.Tag = id;
                }

                return lr;
            }
            else if (_cur != null && _cur.IsOpen)
            {
                _cur.ScrollTo(index);

                //create a row and stock it with fields
                var lr = new ListRowInternal(this);
                lr.Index = index;

                //set any annotations "from the outside world" (i.e. SQL Server/RDB/RS) i.e. ID values, etc.
                var id = (int) _cur.FieldValue(0);
                lr.Tag = id;

                for (int cols = 1; cols <= Columns.Count; cols++)
                {
                    ListField f = lr.Fields.Add(_cur.ForceFieldValueStringFormatted(cols, Columns[cols - 1].FormatHint));
                    f.Tag = id;
                }

                return lr;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The base gets the first chance to supply rows. Otherwise rows StartIndex to EndIndex
        /// inclusive are built into a new lst, each with field 0 as its Tag. For example, start 20
        /// and end 29 give 10 rows indexed 20 to 29.
        /// </summary>
        protected override List<ListRow> OnCacheVirtualRows(DGCacheVirtualRowsEventArgs e)
        {
            List<ListRow> returnedList = base.OnCacheVirtualRows(e);
            if (returnedList != null)
                return returnedList;

            //this was done for performance, now that we aren't locking down everything on the server
            //(this is the whole point of this, because we want scrolling)
            try
            {
                if (_bIsProcType)
                {
                    //create a cache
                    lst = new List<ListRow>();
                    // Inclusive range, so one is added. Start 5 and end 5 give one row.
                    int iListSize = e.EndIndex - e.StartIndex + 1;
                    int iStartPoint = e.StartIndex;
                    for (int rows = 0; rows < iListSize; rows++)
                    {
                        _rs.MoveTo(iStartPoint);

                        //create a row and stock it with fields
                        var lr = new ListRowInternal(this);
                        lr.Index = iStartPoint;

                        //set any annotations "from the outside world" (i.e. SQL Server/RDB/RS) i.e. ID values, etc.
                        lr.Tag = _rs.FieldValue(0);
                        lst.Add(lr);

                        for (int cols = 0; cols < Columns.Count; cols++)
                        {
                            ListField f = lr.Fields.Add(_rs.ForceFieldValueStringFormatted(cols + 1, Columns[cols].FormatHint));
                            f.Tag = lr.Tag;
                        }
                        iStartPoint = iStartPoint + 1;
                    }
                    // Records the range just filled.
                    _iPrevStart = e.StartIndex;
                    _iPrevEnd = e.EndIndex;
                    return lst;
                }
                else if (_cur != null && _cur.IsOpen)
                {
                    //create a cache
                    lst = new List<ListRow>();
                    int iListSize = e.EndIndex - e.StartIndex + 1;
                    int iStartPoint = e.StartIndex;
                    for (int rows = 0; rows < iListSize; rows++)
                    {
                        _cur.ScrollTo(iStartPoint);

                        //create a row and stock it with fields
                        var lr = new ListRowInternal(this);
                        lr.Index = iStartPoint;

                        //set any annotations "from the outside world" (i.e. SQL Server/RDB/RS) i.e. ID values, etc.
                        lr.Tag = _cur.FieldValue(0);
                        lst.Add(lr);

                        for (int cols = 0; cols < Columns.Count; cols++)
                        {
                            ListField f = lr.Fields.Add(_cur.ForceFieldValueStringFormatted(cols + 1, Columns[cols].FormatHint));
                            f.Tag = lr.Tag;
                        }
                        iStartPoint = iStartPoint + 1;
                    }
                    _iPrevStart = e.StartIndex;
                    _iPrevEnd = e.EndIndex;
                }

                // When the cursor is not open, lst is not rebuilt and is returned as it stands.
                return lst;
            }
            catch (Exception)
            {
                // Any failure while fetching gives null instead of an exception.
                return null;
            }
        }

        /// <summary>
        /// Closes and disposes the cursor and hands the results back to Connection, then sets both
        /// to null, so calling it again does nothing. Refresh, Dispose and ConnectionSuspending
        /// call it.
        /// </summary>
        private void CloseCursor()
        {
            if (_cur != null)
            {
                _cur.Close();
                _cur.Dispose();
                _cur = null;
            }

            if (_rs != null)
            {
                Connection.CloseResults(_rs);
                _rs = null;
            }
        }

        #endregion

        #region Events

        private void DBListView_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Disposes the control's base when its host form closes.
                base.Dispose();
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        #region QueryStart

        /// <summary>
        /// Raised by Refresh just before the query runs.
        /// </summary>
        public event EventHandler QueryStart;

        #endregion

        #region Query Complete

        /// <summary>
        /// Raised after each successful Refresh and by Clear.
        /// </summary>
        public event EventHandler QueryComplete;

        #endregion

        #region Item Click
        /// <summary>
        /// Raised on a non-right click over a row, with the MouseEventArgs passed as the EventArgs.
        /// </summary>
        public event EventHandler ItemClick;

        #endregion

        #region Item Double Click

        public event EventHandler ItemDoubleClick;

        #endregion

        #region Special Key Down
        [Obsolete("This is not necessary anymore.  Use the regular KeyDown handler paradigms.  This event doesn't fire.")]
        public event SpecialKeyDownEventHandler SpecialKeyDown;

        public delegate void SpecialKeyDownEventHandler(object sender, SpecialKeyDownEventArgs args);

        public class SpecialKeyDownEventArgs : EventArgs
        {
            public int lKey;
            public int lFlags;

            public SpecialKeyDownEventArgs(int lKey, int lFlags)
            {
                this.lKey = lKey;
                this.lFlags = lFlags;
            }
        }
        #endregion

        #region Right Button Click

        /// <summary>
        /// Raised on every right click, with client coordinates, whether or not a row is under the
        /// pointer.
        /// </summary>
        public event RtButtonClickEventHandler RtButtonClick;

        public delegate void RtButtonClickEventHandler(object sender, RtButtonClickEventArgs args);

        public class RtButtonClickEventArgs : EventArgs
        {
            public int x;
            public int y;

            public RtButtonClickEventArgs(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        #endregion

        #region Query Details

        /// <summary>
        /// Raised by Refresh with the row count and the elapsed seconds.
        /// </summary>
        public event QueryDetailsEventHandler QueryDetails;

        public delegate void QueryDetailsEventHandler(object sender, QueryDetailsEventArgs args);

        public class QueryDetailsEventArgs : EventArgs
        {
            public int lCount;
            public float fSeconds;

            public QueryDetailsEventArgs(int lCount, float fSeconds)
            {
                this.lCount = lCount;
                this.fSeconds = fSeconds;
            }
        }

        #endregion

        #region Event Invocation

        protected virtual void OnQueryStart()
        {
            if (QueryStart != null)
                QueryStart(this, new EventArgs());
        }

        protected virtual void OnQueryComplete()
        {
            if (QueryComplete != null)
                QueryComplete(this, new EventArgs());
        }

        protected virtual void OnQueryDetails(QueryDetailsEventArgs args)
        {
            if ( QueryDetails != null )
                QueryDetails(this, args);
        }

        /// <summary>
        /// Fires only when a row is selected and the pointer is over a row. The current mouse
        /// position is read because EventArgs has no location. The base handler always runs.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (ItemDoubleClick != null && this.SelectedRows.Count > 0)
            {
                int iRowIndex = GetRowIndexAt(this.PointToClient(Control.MousePosition).Y);
                if (iRowIndex >=0)
                    ItemDoubleClick(this, e);
            }
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// The right button goes to RtButtonClick. Other buttons reach ItemClick only when
        /// ColMouseDown and ColSizing are both false and a row is under the pointer.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (RtButtonClick != null)
                {
                    RtButtonClick(this, new RtButtonClickEventArgs(e.X, e.Y));
                }
            }
            else if (!ColMouseDown && !ColSizing)
            {
                if ( ItemClick != null )
                {
                    if (GetRowIndexAt(e.Location.Y) > -1)
                        ItemClick(this, e);
                }
            }
            base.OnMouseClick(e);
        }

        #endregion

        #endregion

        #region OCX Interop
        #region Selection Support Code

        public bool MaintainSelection
        {
            get { return _bMaintainSelection; }
            set { _bMaintainSelection = value; }
        }

        public override void Clear()
        {
            base.Clear();
            // Refresh calls base.Clear instead, so QueryComplete is not raised twice during a
            // refresh.
            OnQueryComplete(); //raise this event on this type of clear too, folks.
        }

        #endregion

        #region Connection Pool Cleanup Handlers
        /// <summary>
        /// Disposes the cursor and results directly, then reruns the query through Refresh so the
        /// list shows data again.
        /// </summary>
        private void DB_ConnectionRefreshed(object sender, EventArgs e)
        {
            if (_cur != null)
            {
                _cur.Dispose();
                _cur = null;
            }
            if (_rs != null)
            {
                _rs.Dispose();
                _rs = null;
            }

            this.Refresh();
        }

        private void DB_ConnectionSuspending(object sender, EventArgs e)
        {
            this.CloseCursor();
        }

        /// <summary>
        /// Passing an ID turns MaintainSelection off for this one Refresh, so Refresh selects
        /// nothing itself, then selects that ID. The finally block restores the flag even when
        /// Refresh throws. Basic.IDNull acts like a plain Refresh.
        /// </summary>
        public void Refresh(int iSelectID)
        {
            //Some lists don't need/want selection support across a refresh,
            //so we're supporting this by saving the old flag, temporarily
            bool bOldMaintainSelection = _bMaintainSelection;
            try
            {
                if (iSelectID != Basic.IDNull)
                {
                    _bMaintainSelection = false;
                }
                Refresh();
                if (iSelectID != Basic.IDNull)
                    SelectRowByID(iSelectID);
            }
            finally
            {
                _bMaintainSelection = bOldMaintainSelection;
            }
        }

        /// <summary>
        /// The order matters. The selected ID is read before the clear drops it, the old cursor is
        /// closed before a new one is made, and the SQL is rebuilt before it runs. If the query
        /// throws, EndRefresh still runs but QueryDetails and QueryComplete are not raised.
        /// </summary>
        public override void Refresh()
        {
            // Resets the cached range.
            _iPrevStart = 0;
            _iPrevEnd = 0;

            bool bQueryIsNew = _bQueryIsNew;
            int lSelectID = 0;
            if (this.MaintainSelection)
            {
                // The first run after SetListInfo has no earlier row of this query to restore.
                if (!bQueryIsNew)
                    lSelectID = GetSelectedID();
            }

            base.Clear();
            CloseCursor();
            if (!_bIsProcType)
            {
                 // A new cursor of the current DataCursorType on each refresh.
                 _cur = GetCursorObject();
            }

            RefreshListQuery();
            
            _bQueryIsNew = false;

            OnQueryStart();
            BeginRefresh();
            // Timing covers the query, the base refresh and selection.
            DateTime StartTimeMS = DateTime.Now;
            try
            {
                if (_bIsProcType)
                {
                    // Since the query may have been modified using SetListColumns after the query was
                    // originally made in the ParseSQL call, a new query must be fetched by the RDB
                    Connection.ExecuteSQLStringWithRs(_sq, out _rs);
                    // The row count of the procedure results becomes the virtual size.
                    this.VirtualListSize = _rs.RecordCount();
                }
                else
                {
                    // Open returns the row count, which becomes the virtual size.
                    this.VirtualListSize = _cur.Open(_sq);
                }

                base.Refresh();

                if (MaintainSelection)
                {
                    // Only positive IDs are selected again. Zero, meaning none or an unreadable
                    // tag, falls back to the first visible row.
                    if (!bQueryIsNew && lSelectID > 0)
                    {
                        // reselect the same row after the refresh
                        SelectRowByID(lSelectID);
                    }
                    else
                    {
                        SelectFirstVisibleListRow();
                    }
                }
            }
            finally
            {
                EndRefresh();
            }
            DateTime StopTimeMS = DateTime.Now;
            // Milliseconds over 1000 give seconds. For example, 1250 ms becomes 1.25.
            OnQueryDetails(new QueryDetailsEventArgs(this.VirtualListSize,( (float) (StopTimeMS.Subtract(StartTimeMS).TotalMilliseconds / 1000))));
            OnQueryComplete();
        }

        #endregion

        #region More Support Methods

        /// <summary>
        /// Takes effect at the next Refresh, when the cursor is created.
        /// </summary>
        public ScrollableDataTypes DataCursorType
        {
            get { return _enmCursorType;  }
            set { _enmCursorType = value; }
        }
        
        /// <summary>
        /// Firehose is used for Firehose and for any value not listed. Both server cursors use a
        /// page size of 500.
        /// </summary>
        private IScrollableData GetCursorObject()
        {
            IScrollableData cursorObject = null;

            switch (_enmCursorType)
            {
                case ScrollableDataTypes.Firehose:
                default:
                {
                    cursorObject = new FirehoseCursor();
                    break;
                }

                case ScrollableDataTypes.ServerScrolling:
                {
                    cursorObject = new ServerScrollingCursor();

                    cursorObject.PageSize = 500;
                    break;
                }

                case ScrollableDataTypes.ServerRownumScrolling:
                {
                    cursorObject = new RownumScrollingCursor();
                    cursorObject.PageSize = 500; // this may be too big.  I think it is higher than the default...
                    break;
                }
            }

            return cursorObject;
        }


        /// <summary>
        /// The index returned is the 0-based index not the 1-based index,
        /// so this method is only meaningful in single-select mode.
        /// </summary>
        /// <returns>index of selected item if only one item is selected</returns>
        public int GetSelectedItemIndex()
        {
            if (this.SelectedRows.Count > 0)
            {
                return this.SelectedRows[0].Index;
            }
            else
            {
                return -1;
            }
        }
        
        /// <summary>
        /// Text of field Index in the first selected row, or "" when nothing is selected.
        /// </summary>
        public string GetSelectedColumnText(int Index)
        {
            if (this.SelectedRows.Count > 0)
            {
                return this.GetFieldText(this.SelectedRows[0].Index, Index);
            }
            else
            {
                return "";
            }
        }
        
        public int GetSelectionCount()
        {
            return this.SelectedRows.Count;
        }

        /// <summary>
        /// Returns a comma delimited set of ID values with each selected item.
        /// </summary>
        /// <returns></returns>
        public string GetSelectedItems()
        {
            string sResult = "";
            if (this.SelectedRows.Count > 0)
            {
                foreach (ListRow r in this.SelectedRows)
                {
                    sResult += "," + ((int) r.Tag).ToString();
                }
                return sResult.Substring(1);
            }
            else
            {
                return sResult;
            }
        }

        /// <summary>
        /// Returns 0 both when nothing is selected and when the first selected Tag is not an int.
        /// </summary>
        public int GetSelectedID()
        {
            if (this.SelectedRows.Count > 0)
            {
                try
                {
                    return (int) this.SelectedRows[0].Tag;
                }
                catch
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// For query lists above 1500 rows, it counts how many rows sort ahead of the target, using
        /// the same where clause and sort columns, and scrolls to that index so the row's page is
        /// loaded. FindRow then finds the row by Tag. ID 0 or an empty list returns at once.
        /// </summary>
        [System.Obsolete("Avoid using this if possible.")]
        public void SelectRowByID(int iID)
        {
            if (iID == 0 || VirtualListSize == 0) return;

            // In single-select mode the old selection is cleared, even if the ID is then not
            // found.
            if (!MultiSelect)
                this.SelectedRows.Clear();
            

            // Procedure lists and lists of 1500 rows or fewer skip the COUNT and go straight to
            // FindRow.
            if (VirtualListSize > 1500 && !_bIsProcType)
            {
                // A null direction gives bare "(expression)" text. Index 0 is select field 0, the
                // ID; index 1 is list column 0; the last is the current sort column.
                string sPrimaryOrderColumn = GetOrderField(0, null); 
                string sSecondaryOrderColumn = GetOrderField(1, null);
                string sOrderColumn = GetOrderField(this.GetSortDataIndex(_iSortColumn) + 1, null);
                // Takes the FROM clause, joins included, out of the original query text, using
                // positions recorded when it was parsed.
                string sJoin = _strQuery.Substring(_prs.oQuery.fromPart.StartIndex,
                    _prs.oQuery.fromPart.EndIndex - _prs.oQuery.fromPart.StartIndex);
                
                string sWhereAnd;
                // SortDirection value 0 is Ascending, so rows ahead of the target hold smaller
                // values; otherwise they hold larger ones.
                string sGreaterLess = ((int)this._SortDirection == 0) ? "<" : ">";
                string sDistinct = "";

                // The extended FROM is added to the join text. DISTINCT is only carried into the
                // COUNT in this case.
                if (this._bUseExtendedFrom)
                {
                    sJoin = sJoin + " " + this._strQueryFromEx;

                    if (this._prs.oQuery.selectPart.selectCriteria.Contains("DISTINCT"))
                    {
                        sDistinct = " DISTINCT ";
                    }
                }

                if (String.IsNullOrEmpty(_strQueryWhere))
                {
                    sWhereAnd = " WHERE (";
                }
                else
                {
                    string sTempQueryWhere = this._strQueryWhere;
                    // Looks for WHERE only within the first 14 characters. For example, " WHERE
                    // a=1" has WHERE at 1, which leaves " a=1" and gives " WHERE ( a=1) AND (".
                    int wherePos = sTempQueryWhere.IndexOf("WHERE", 0, Math.Min(14, sTempQueryWhere.Length), StringComparison.InvariantCultureIgnoreCase);
                    if (wherePos > -1)
                        sTempQueryWhere = sTempQueryWhere.Substring(wherePos + 5);

                    sWhereAnd = " WHERE (" + sTempQueryWhere + ") AND (";
                }

                // When the list is sorted by list column 0, one comparison is enough: count the
                // rows whose value is below (or above) the target's value, found by a TOP 1
                // subquery on the ID.
                if (sSecondaryOrderColumn == sOrderColumn) // sorted by the first list column
                {
                    _sqCount.Reset();
                    _sqCount.Append(" SELECT COUNT(" + sDistinct + sPrimaryOrderColumn + ") " + sJoin);
                    _sqCount.Append(sWhereAnd + sSecondaryOrderColumn + " " + sGreaterLess);
                    _sqCount.Append(" (SELECT TOP 1 CONVERT(VARCHAR, " + sSecondaryOrderColumn + ") " + sJoin +
                        sWhereAnd + sPrimaryOrderColumn + " = [@ID])))");
                    _sqCount.addInt("@ID", iID);
                }
                else //complex indexing, based on full sort by join order columns ...
                {
                    // For any other sort, it first reads the target row's list column 0 value,
                    // current sort value and previous sort value. It then counts rows ahead of it
                    // by that column order, so rows that tie on the sort column are ordered by the
                    // later columns.
                    string sOrderColumnPrev = "";
                    bool bOrderColumnPrevExists = (_iSortColumnPrev == -1) ? false : true;
                    string sOrderColumnPrevGreaterLess = "";
                    if (bOrderColumnPrevExists)
                    {
                        sOrderColumnPrev = GetOrderField(this.GetSortDataIndex(_iSortColumnPrev) + 1, null);
                        sOrderColumnPrevGreaterLess = ((int)_SortDirectionPrev == 0) ? "<" : ">";
                    }

                    Results rs = null;
                    SQLString sqTemp = new SQLString();
                    sqTemp.Reset();
                    // [@OrderFieldTwo] becomes ", prevColumn" or nothing, so the row has two or
                    // three fields: list column 0, the current sort column, then the optional
                    // previous sort column.
                    sqTemp.Append("SELECT " + sSecondaryOrderColumn + ", " + sOrderColumn + "[@OrderFieldTwo] " + sJoin + sWhereAnd + sPrimaryOrderColumn + " = [@ID])");
                    sqTemp.addInt("@ID", iID);
                    if (!String.IsNullOrEmpty(sOrderColumnPrev))
                    {
                        sqTemp.addPreparedString("@OrderFieldTwo", ", " + sOrderColumnPrev);
                    }
                    else
                    {
                        sqTemp.addPreparedString("@OrderFieldTwo", "");    
                    }
                    string strOrderByColumn1Value = "";
                    object oOrderByColumn1Value = null;
                    object oOrderByColumn2Value = null;

                    // If this lookup fails, the results are closed and the method returns without
                    // scrolling or selecting.
                    if (Connection.ExecuteSQLStringWithRs(sqTemp, out rs))
                    {
                        strOrderByColumn1Value = rs.FieldValue(0).ToString();
                        oOrderByColumn1Value = rs.FieldValue(1);
                        if (bOrderColumnPrevExists)
                        {
                            oOrderByColumn2Value = rs.FieldValue(2);
                        }
                        bool bIsOrderByColumn1ValueDBNull = (oOrderByColumn1Value is DBNull);
                        bool bIsOrderByColumn2ValueDBNull = (oOrderByColumn2Value is DBNull);
                        string NotNullsFormat = "";
                        string NotNullsFormatColTwo = "";
                        // Text for rows that tie on the current sort column. A null target needs
                        // IS NULL, because = never matches null.
                        if (bIsOrderByColumn1ValueDBNull)
                        {
                            NotNullsFormat = sOrderColumn + "  IS NULL AND ";
                        }
                        else
                        {
                            NotNullsFormat = sOrderColumn + "  = [@OrderByColumnValue] AND ";
                        }
                        if (bOrderColumnPrevExists)
                        {
                            if (bIsOrderByColumn2ValueDBNull)
                            {
                                NotNullsFormatColTwo = sOrderColumnPrev + "  IS NULL AND ";
                            }
                            else
                            {
                                NotNullsFormatColTwo = sOrderColumnPrev + "  = [@OrderByColumn2Value] AND ";
                            }
                        }
                        _sqCount.Reset();

                        _sqCount.Append(" SELECT COUNT(" + sDistinct + sPrimaryOrderColumn + ") " + sJoin);
                        _sqCount.Append(sWhereAnd);
                        // These branches treat null as the smallest value. With a null target,
                        // descending counts every non-null row as ahead, and ascending counts none
                        // on this column.
                        if (bIsOrderByColumn1ValueDBNull)
                        {
                            if (this._SortDirection == enmSortDirection.Descending)
                            {
                                _sqCount.Append("(" + sOrderColumn + " IS NOT NULL)");
                            }
                            else
                            {
                                _sqCount.Append("(1=0)");
                            }
                        }
                        else
                        {
                            _sqCount.Append("(" + sOrderColumn + " " + sGreaterLess + " [@OrderByColumnValue]");
                            // When ascending, null rows sort before any real value, so they are
                            // counted as ahead.
                            if ((int)this._SortDirection == 0)
                            {
                                _sqCount.Append(" OR  " + sOrderColumn + " IS NULL");
                            }
                            _sqCount.Append(")");
                        }
                        
                        //Add where clause for nulls
                        if (bOrderColumnPrevExists)
                        {
                            // Rows that tie on the current column are split by the previous sort
                            // column, using the same null rules and that column's own direction.
                            if (bIsOrderByColumn2ValueDBNull)
                            {
                                if (this._SortDirectionPrev == enmSortDirection.Descending)
                                {
                                    _sqCount.Append(" OR (" + NotNullsFormat);
                                    _sqCount.Append("" + sOrderColumnPrev + " IS NOT NULL");
                                    _sqCount.Append(")");
                                }
                            }
                            else
                            {
                                _sqCount.Append(" OR (" + NotNullsFormat);
                                _sqCount.Append(" (" + sOrderColumnPrev + " " + sOrderColumnPrevGreaterLess + " [@OrderByColumn2Value]");
                                if ((int)this._SortDirectionPrev == 0)
                                {
                                    _sqCount.Append(" OR  " + sOrderColumnPrev + " IS NULL");
                                }
                                _sqCount.Append("))");
                            }
                        }

                        //Add where clause for rows that have value for both columns
                        _sqCount.Append(" OR (");
                        _sqCount.Append(NotNullsFormat);
                        _sqCount.Append(NotNullsFormatColTwo);
                        _sqCount.Append(sSecondaryOrderColumn + " " + sGreaterLess + " [@PrimaryColumnValue])");
                        _sqCount.Append(")");
                        // Parameters are only added when non-null, because the IS NULL text has no
                        // placeholder.
                        if (!bIsOrderByColumn1ValueDBNull)
                        {
                            AddQueryValue(_sqCount, "@OrderByColumnValue", oOrderByColumn1Value);
                        }

                        if (bOrderColumnPrevExists && !bIsOrderByColumn2ValueDBNull)
                        {
                            AddQueryValue(_sqCount, "@OrderByColumn2Value", oOrderByColumn2Value);
                        }
                        _sqCount.addString("@PrimaryColumnValue", strOrderByColumn1Value);
                    }
                    else
                    {
                        Connection.CloseResults(rs);
                        return;
                    }
                    Connection.CloseResults(rs);
                }

                // The COUNT of rows ahead is the target's zero-based index. For example, 37 rows
                // ahead scrolls to index 37.
                string sSelect = _sqCount.getSQLString();
                if (!String.IsNullOrEmpty(sSelect))
                {
                    int iId = Connection.GetSingleDBValueInt(sSelect);
                    this.VScrollTo(iId);
                }
                else
                {
                    throw new ApplicationException("ID is " + iID + " and we can't select by it.");
                }
            }

            // The ID is matched by casting each row's Tag to int. Procedure lists and small lists
            // pass -1.
            var foundRow = FindRow(cmp => (int)cmp.Tag == iID,
                                  _bIsProcType || VirtualListSize <= 1500 ? -1 : 3);
            
            // If no row matches, nothing is selected or scrolled.
            if (foundRow != null)
            {
                foundRow.Selected = true;
                VScrollTo(foundRow.Index);
            }
        }

        /// <summary>
        /// Chooses the typed add method from the value's runtime type and writes into _sqCount.
        /// Decimal goes in as a double, and any other type as its ToString text.
        /// </summary>
        private void AddQueryValue(SQLString sq, string sQueryFieldKey, object oFieldValue)
        {
            if ( oFieldValue is DateTime )
            {
                _sqCount.addDateTime(sQueryFieldKey, (DateTime) oFieldValue);
            }
            else if ( oFieldValue is double )
            {
                _sqCount.addDouble(sQueryFieldKey, (double) oFieldValue);
            }
            else if ( oFieldValue is decimal)
            {
                _sqCount.addDouble(sQueryFieldKey, Convert.ToDouble(oFieldValue));
            }
            else if ( oFieldValue is int)
            {
                _sqCount.addInt(sQueryFieldKey, (int) oFieldValue);
            }
            else if ( oFieldValue is bool)
            {
                _sqCount.addBool(sQueryFieldKey, (bool) oFieldValue);
            }
            else
            {
                _sqCount.addString(sQueryFieldKey, oFieldValue.ToString());
            }
        }
        #endregion

        #region old ocx interop code (stubbed in for now at least)

        public void SetQueryTimeout(int iQueryTimeout)
        {
            throw new NotImplementedException("SetQueryTimeout is not implemented.");
        }

        public void SetSelectIsProcName()
        {
            throw new NotImplementedException("SetSelectIsProcName is not implemented.");
        }

        public void UseClientCursor()
        {
            throw new NotImplementedException("UseClientCursor is not implemented.");
        }

        #region Setup

        public void AllowNegativeIDs(bool bValue)
        {
            // This is ignored presently in the editors cos.
        }

        public void SetConnectionInfo(string serverName, string userID, string password, string database)
        {
            //this is not used right now.
        }

        private object _OcxState;
        public object OcxState
        {
            get { return _OcxState; }
            set { _OcxState = value; }
        }

        #endregion

        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
        #endregion

        #endregion
        #region VirtualListRowCollection Inner Class
        /// <summary>
        /// A read-only view over the virtual rows. The indexer builds a fresh row through
        /// GetVirtualItem on each access and nothing is cached. Count follows VirtualListSize, and
        /// every change method throws.
        /// </summary>
        public class VirtualListRowCollection : ListRowCollection
        {
            public VirtualListRowCollection(DBCustomVList parent) : base (parent) { }

            /// <summary>
            /// This Add method is NOT supported on virtual lists
            /// </summary>
            /// <param name="it"></param>
            [Obsolete]
            public override void Add(ListRow it)
            {
                throw new NotImplementedException("Add is not supported with virtual lists.");
            }

            public override void Clear()
            {
                throw new NotImplementedException("Clear is not supported with virtual lists.");
            }

            /// <summary>
            /// This Insert method is NOT supported on virtual lists
            /// </summary>
            /// <param name="it"></param>
            [Obsolete]
            public override void Insert(int i, ListRow it)
            {
                throw new NotImplementedException("Insert is not supported with virtual lists.");
            }

            public override void Remove(ListRow it)
            {
                throw new NotImplementedException("Remove is not supported with virtual lists.");
            }

            public override void RemoveAt(int iIndex)
            {
                throw new NotImplementedException("RemoveAt is not supported with virtual lists.");
            }
            public override void Sort(IComparer<ListRow> comparer)
            {
                throw new NotImplementedException("Item sort is not supported with virtual lists.");
            }

            public override ListRow this[string ky]
            {
                get { throw new NotImplementedException("Keyed access is not supported with virtual lists."); }
            }

            public virtual ListRow this[int index]
            {
                // Returns null when a query list has no open cursor.
                get { return ((DBCustomVList)_parent).GetVirtualItem(index); }
            }

            public virtual int Count
            {
                get { return _parent.VirtualListSize; }
            }
        }
        #endregion
    }
}

namespace DG.Controls
{
    /// <summary>
    /// Each format name carries the language key used to look up its format text. Long, ShortDate,
    /// Medium and DD_MMM_YYYY share values with Default, Short and CompactVerbose. They compare
    /// equal, and ToString on a shared value may give either name.
    /// </summary>
    public enum DGDateTimePickerCustomFormat
    {
        /// <summary>
        /// None has an empty language key.
        /// </summary>
        [DGLanguageKey("")]
        None = 0,
        [DGLanguageKey("DateTimeFormatLong")]
        Default = 1,
        [DGLanguageKey("DateTimeFormatShort")]
        Short = 2,
        [DGLanguageKey("DateTimeFormatYear")]
        Year = 3,
        [DGLanguageKey("DateTimeFormatMonthAndYear")]
        MonthAndYear = 4,
        [DGLanguageKey("DateTimeFormatTime")]
        Time = 5,
        [DGLanguageKey("DateTimeFormatTimeWithSeconds")]
        TimeWithSeconds = 6,
        [DGLanguageKey("DateTimeFormatVerbose")]
        Verbose = 7,
        [DGLanguageKey("DateTimeFormatVerboseWithTime")]
        VerboseWithTime = 8,
        [DGLanguageKey("DateTimeFormatCompactVerbose")]
        CompactVerbose = 9,
        [DGLanguageKey("DateTimeFormatCompactVerboseWithTime")]
        CompactVerboseWithTime = 10,
        // Spellings callers use.
        [DGLanguageKey("DateTimeFormatLong")]
        Long = Default,
        [DGLanguageKey("DateTimeFormatShort")]
        ShortDate = Short,
        /// <summary>
        /// Medium and DD_MMM_YYYY both equal CompactVerbose, which is 9.
        /// </summary>
        [DGLanguageKey("DateTimeFormatCompactVerbose")]
        Medium = CompactVerbose,
        [DGLanguageKey("DateTimeFormatCompactVerbose")]
        DD_MMM_YYYY = CompactVerbose
    }
}

#region IDGControl Interface

namespace DG.Controls
{
    #region Security

    /// <summary>
    /// This is not a real enum but rather the constants needed to specify the FLS bitfields.  Be aware
    /// that the defaults are exceedingly important and the code will not work if they aren't set up
    /// correctly.
    /// </summary>
    public struct FieldLevelSecurityValues
    {
        /// <summary>
        /// Ignore is -1 and NotSet is 0. The struct only carries these constants and is never meant
        /// to hold data.
        /// </summary>
        public const long Ignore = -1L;
        public const long NotSet = 0L;
    }
    #endregion

    /// <summary>
    /// Lets callers read a control's type text and whether it is a leaf without knowing its
    /// concrete class.
    /// </summary>
    public interface IDGControl
    {
        string ControlType { get; }

        bool IsLeaf { get; }
    }
}
#endregion

#region Namespace-level Types and Delegates

namespace DG.Controls.CustomLists
{
    /// <summary>
    /// Matches OnCacheVirtualRows: it returns the rows for the requested range, with null meaning
    /// none were supplied.
    /// </summary>
    public delegate List<ListRow> CacheVirtualRowsEventHandler(object sender, DGCacheVirtualRowsEventArgs args);

    /// <summary>
    /// Shares its name with the System.Windows.Forms delegate, so a file importing both namespaces
    /// must qualify which one it means.
    /// </summary>
    public delegate void ColumnClickEventHandler(object sender, ColumnClickEventArgs e);
}

#endregion
