/*
 * Displays a list of rows in a virtual list control, with rows kept in a `Rows` collection and
 * handed to the base class on demand. Rows are built in a staging buffer: `RowAdd` or one of the
 * `SetRowFor*` methods starts it, `FieldAdd`/`FieldUpdate` fill the text slots in column order,
 * and `RowCommit` writes them into a new or existing row, then resets the buffer. Sorting compares
 * one column per call. Ties go to the previously sorted column, then to the key ID or row index.
 * Column tags hold the sort type; it is set when the column is added or detected from the first
 * value added to it. Selection can be saved by row name or by position and restored after the list
 * is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;

namespace DG.Controls.CustomLists {
    /// <summary>
    /// Serves as its own row comparer, so `SortList` passes `this` to `Rows.Sort`, and `Compare`
    /// reads the current and previous sort column and direction.
    /// </summary>
    public class CustomList : CustomVList, IComparer<ListRow> {

        #region Construction, Destruction

        public CustomList() {
            // The collection gets a reference to this list when it is created.
            Rows = new ListRowCollection(this);
            // Sorting is on by default. `SortList`, `RowCommit` and `AllowSorting` all check this
            // flag.
            _bSortingEnabled = true;
            CacheSelected = false;
            CacheChecked = false;
        }

        #endregion

        #region Accessors

        public bool AllowSorting {
            get => _bSortingEnabled;

            // Setting the same value does nothing. Switching sorting on re-sorts at once, while
            // switching it off leaves the current row order as it is.
            set {
                if (_bSortingEnabled == value) return;

                _bSortingEnabled = value;
                if (value) ReSort();
            }
        }

        #endregion

        #region Public Members

        public void SelectAll() {
            // With single selection, select-all is allowed only when the list holds exactly one
            // row. Any other count returns without changes or events.
            if (!MultiSelect && VirtualListSize != 1) {
                return;
            }
            // The flag reset, repaint and selection event run in `finally`, so they still happen
            // if setting a row's `Selected` throws part way through.
            try {
                ProtectedStateChange = true;
                foreach (ListRow objRow in Rows) {
                    objRow.Selected = true;
                }
            } finally {
                ProtectedStateChange = false;
                Invalidate();
                OnSelectedIndexChanged();
            }
        }

        public void CheckAll() => CheckAll(false);

        /// <summary>
        /// Only rows that are not yet checked are visited. When `bIncludeCheckPreEvent` is true,
        /// `OnRowCheck` handlers can change `NewValue`, and that value is what gets assigned to the
        /// row.
        /// </summary>
        public void CheckAll(bool bIncludeCheckPreEvent) {
            if (!CheckBoxes) return;

            List<int> checkedRows = new List<int>();

            try {
                ProtectedStateChange = true;
                foreach (ListRow row in Rows) {
                    if (!row.Checked) {
                        // The index is recorded before the pre-event runs. `OnRowChecked` is
                        // therefore raised for this row even if a handler set `NewValue` to false.
                        checkedRows.Add(row.Index);
                        RowCheckEventArgs e1 = new RowCheckEventArgs(row.Index, true, false);
                        if (bIncludeCheckPreEvent) {
                            OnRowCheck(e1);
                        }
                        row.Checked = e1.NewValue;
                    }
                }
            } finally {
                ProtectedStateChange = false;
                Invalidate();
                // Checked events are raised only after the protected state is lifted and the list
                // repainted, one per recorded index, in row order.
                foreach (int index in checkedRows) {
                    var e2 = new RowCheckedEventArgs(index);
                    OnRowChecked(e2);
                }
            }
        }

        public override void Clear() {
            // The base list is cleared first; the row collection is then emptied only if it holds
            // anything.
            base.Clear();

            if (Rows.Count > 0) {
                Rows.Clear();
            }
        }

        #endregion

        #region Virtual Members

        /// <summary>
        /// Returns the rows from `StartIndex` to `EndIndex` inclusive. For example, 10 and 14 yield
        /// five rows. An empty collection gives an empty list whatever range is asked for.
        /// </summary>
        protected override List<ListRow> OnCacheVirtualRows(DGCacheVirtualRowsEventArgs args) {
            var cacheRows = new List<ListRow>();
            if (Rows.Count > 0) {
                for (var i = args.StartIndex; i <= args.EndIndex; i++) {
                    cacheRows.Add(Rows[i]);
                }
            }
            return cacheRows;
        }

        public override int VirtualListSize {
            get {
                // Every read pushes the current row count into the base property, so the virtual
                // size follows the collection without separate bookkeeping.
                base.VirtualListSize = Rows.Count;
                return base.VirtualListSize;
            }
        }

        protected override void OnSortColumnChanging(SortColumnChangingEventArgs args) {
            base.OnSortColumnChanging(args);

            // The old column and direction are remembered only when the column actually changes.
            // Clicking the same column again keeps the earlier previous column as the tie-breaker.
            if (_iSortColumn != args.iSortColumnNew) {
                _iSortColumnPrev = _iSortColumn;
                _SortDirectionPrev = _SortDirection;
            }
        }

        /// <summary>
        /// Returns true whether or not sorting is enabled.
        /// </summary>
        protected override bool SortList() {
            if (_bSortingEnabled) {
                Rows.Sort(this);

                // In single-select mode the one selected row is scrolled back into view after rows
                // move.
                if (!MultiSelect && SelectedRows.Count == 1) {
                    SelectedRows[0].EnsureVisible();
                }
            }
            return true;
        }

        #endregion

        #region Sorting and formatting

        public int Compare(ListRow left, ListRow right) {
            int iResult;

            // don't compare a row against itself
            if (left.Equals(right)) {
                return 0;
            }

            // For descending order the two rows are swapped, so every comparison below can be
            // written as ascending.
            if (_SortDirection != enmSortDirection.lvAscending) {
                // switch the parameters and return a descending sort comparison
                ListRow tempRow = left;
                left = right;
                right = tempRow;
            }

            iResult = CompareField(left, right, _iSortColumn);

            if (iResult == 0 && _iSortColumnPrev != -1) {
                ListRow rowL = left;
                ListRow rowR = right;
                // The rows are already swapped for a descending current sort. Swapping again when
                // the previous direction differs makes the tie-breaker follow its own direction.
                // For example, current descending and previous ascending gives ascending order on
                // the previous column.
                if (_SortDirectionPrev != _SortDirection) {
                    // switch the parameters when the previous direction differs from the current one
                    ListRow tempRow = rowL;
                    rowL = rowR;
                    rowR = tempRow;
                }

                iResult = CompareField(rowL, rowR, _iSortColumnPrev);
            }

            // put primary keys in this order if we still don't have a result
            // this insures consistency with regard to reversibility:
            // sortD will always be the exact reverse of sortA & vice versa
            if (iResult == 0) {
                try {
                    // The final tie-break uses the numeric ID from each row name. If converting
                    // either name throws, the rows' current indexes decide instead, so distinct
                    // rows always get a nonzero result here.
                    iResult = Math.Sign(DG.Utils.Conversion.General.KeyToID(left.Name) - DG.Utils.Conversion.General.KeyToID(right.Name));
                } catch {
                    iResult = Math.Sign(left.Index - right.Index);
                }
            }

            return iResult;
        }

        /// <summary>
        /// Compares one column's field text according to the sort type stored in that column's
        /// `Tag`. A tag that is not an `enmSortTypes` value falls back to alphabetic comparison.
        /// </summary>
        private int CompareField(ListRow left, ListRow right, int iSortColumn) {
            ListField leftField;
            ListField rightField;
            enmSortTypes lvSort = enmSortTypes.lvSortAlpha;
            int iResult = 0;

            // get the current sort type for this field
            if (Columns[iSortColumn].Tag is enmSortTypes) {
                lvSort = (enmSortTypes)Columns[iSortColumn].Tag;
            }

            // get the field objects
            leftField = left.Fields[GetSortDataIndex(iSortColumn)];
            rightField = right.Fields[GetSortDataIndex(iSortColumn)];

            // do actual comparison
            switch (lvSort) {
                case enmSortTypes.lvSortNumber:
                var leftNumber = 0d;
                var rightNumber = 0d;
                // `%` signs are stripped and the text is parsed with the current culture, so
                // "12.5%" compares as 12.5. Text that fails to parse, or null text, counts as 0.
                if (leftField.Text != null) double.TryParse(leftField.Text.Replace("%", ""), NumberStyles.Any, CultureInfo.CurrentCulture, out leftNumber);

                if (rightField.Text != null) double.TryParse(rightField.Text.Replace("%", ""), NumberStyles.Any, CultureInfo.CurrentCulture, out rightNumber);

                iResult = Math.Sign(leftNumber - rightNumber);
                break;

                case enmSortTypes.lvSortDate:
                var leftDate = DateTime.MinValue;
                var rightDate = DateTime.MinValue;
                // `TryParse` leaves `DateTime.MinValue` on failure, so blank or unparsable dates
                // sort before all real dates in ascending order.
                DateTime.TryParse(leftField.Text, out leftDate);
                DateTime.TryParse(rightField.Text, out rightDate);

                iResult = DateTime.Compare(leftDate, rightDate);
                break;

                case enmSortTypes.lvSortIcon:
                iResult = string.Compare(leftField.ImageKey, rightField.ImageKey);
                break;

                case enmSortTypes.lvSortChecked:
                // Compares the strings "False" and "True", so unchecked rows come first in
                // ascending order.
                iResult = string.Compare(leftField.ParentRow.Checked.ToString(), rightField.ParentRow.Checked.ToString());
                break;

                case enmSortTypes.lvSortKey:
                iResult = string.Compare(leftField.ParentRow.Name, rightField.ParentRow.Name);
                break;

                case enmSortTypes.lvLegal:
                iResult = LegalCompare(leftField.Text, rightField.Text);
                break;

                case enmSortTypes.lvInterval:
                iResult = TimeCompare(leftField.Text, rightField.Text);
                break;

                default:
                iResult = string.Compare(leftField.Text, rightField.Text);
                break;
            }

            return iResult;
        }

        /// <summary>
        /// Compares text of the form "&lt;number&gt; &lt;unit&gt;", with MINUTES, HOURS or DAYS
        /// scaled to seconds. For example, "2 HOURS" is 7200 and "90 MINUTES" is 5400, so the
        /// result is 1. Any other unit leaves the number as it is.
        /// </summary>
        private int TimeCompare(string sLeft, string sRight) {
            double intLeft = 0;
            double intRight = 0;
            int result;
            // Null on either side counts as equal, and identical strings are equal. An empty
            // string sorts after any non-empty one.
            if (sLeft == null || sRight == null) return 0;

            if (sLeft.Equals(sRight)) return 0;
            if (sLeft == "") return 1;
            if (sRight == "") return -1;
            // If parsing fails, the values parsed so far are kept and the rest stay 0. Text with
            // no space makes `Substring` throw and lands here.
            try {
                intLeft = double.Parse(sLeft.Substring(0, sLeft.IndexOf(' ')));
                intRight = double.Parse(sRight.Substring(0, sRight.IndexOf(' ')));

                switch (sLeft.Substring(sLeft.IndexOf(' ') + 1).ToUpper()) {
                    case "MINUTES":
                    intLeft *= 60;
                    break;

                    case "HOURS":
                    intLeft *= 3600;
                    break;

                    case "DAYS":
                    intLeft *= 86400;
                    break;

                    case "SECONDS":
                    break;
                }

                switch (sRight.Substring(sRight.IndexOf(' ') + 1).ToUpper()) {
                    case "MINUTES":
                    intRight *= 60;
                    break;

                    case "HOURS":
                    intRight *= 3600;
                    break;

                    case "DAYS":
                    intRight *= 86400;
                    break;

                    case "SECONDS":
                    break;
                }
            } catch {
            }

            // Only strict less-than gives -1. Different strings with the same value in seconds,
            // such as "60 SECONDS" and "1 MINUTES", return 1.
            if (intLeft < intRight) {
                result = -1;
            } else {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Compares dot-separated integer segments one at a time, so "1.10" sorts after "1.9" (10
        /// &gt; 9). When one value is a prefix of the other, the shorter sorts first: "1.2" comes
        /// before "1.2.3".
        /// </summary>
        private int LegalCompare(string sLeft, string sRight) {
            var result = 0;
            var a = 0;
            var b = 0;
            try {
                var l = sLeft.Split('.');
                var r = sRight.Split('.');
                var l_top = l.GetUpperBound(0) + 1;
                var r_top = r.GetUpperBound(0) + 1;
                for (var i = 0; i < l_top; i++) {
                    if (i + 1 > r_top) {
                        result = 1;
                        break;
                    }

                    a = int.Parse(l[i]);
                    b = int.Parse(r[i]);

                    if (a > b) {
                        result = 1;
                        break;
                    }

                    if (a < b) {
                        result = -1;
                        break;
                    }
                }

                if (result == 0 && r_top > l_top) {
                    result = -1;
                }
            } catch {
            }

            return result;
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            // Ctrl+A selects all rows before the key is passed on to the base handler.
            if (e.KeyCode == Keys.A && e.Control) {
                SelectAll();
            }
            base.OnKeyDown(e);
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// The sort type is kept in the column `Tag`, where `CompareField` and `UpdateSortType`
        /// read it back. Number and date columns are right-aligned; other types keep their current
        /// alignment.
        /// </summary>
        private void SetSortAndAlign(ListColumn col, enmSortTypes lvSort) {
            col.Tag = lvSort;
            if (lvSort == enmSortTypes.lvSortNumber || lvSort == enmSortTypes.lvSortDate) {
                col.TextAlign = HorizontalAlignment.Right;
            }
        }

        #endregion

        #region Column Creation and Destruction

        /// <summary>
        /// Columns added without a sort type are tagged `lvSortUnset`, so the type of the first
        /// value added to the column decides how it sorts.
        /// </summary>
        public void ColumnAdd(string sText) => SetSortAndAlign(Columns.Add(sText), enmSortTypes.lvSortUnset);

        public void ColumnAdd(string sText, HorizontalAlignment align) =>
            SetSortAndAlign(Columns.Add(sText, align), enmSortTypes.lvSortUnset);

        public void ColumnAdd(string sText, int iWidth) => SetSortAndAlign(Columns.Add(sText, iWidth), enmSortTypes.lvSortUnset);

        public void ColumnAdd(string sText, int iWidth, HorizontalAlignment align) =>
            SetSortAndAlign(Columns.Add(sText, iWidth, align), enmSortTypes.lvSortUnset);

        /// <summary>
        /// Double widths are truncated by the cast, so 80.9 becomes 80.
        /// </summary>
        public void ColumnAdd(string sText, double dblWidth) => SetSortAndAlign(Columns.Add(sText, (int)dblWidth), enmSortTypes.lvSortUnset);

        /// <summary>
        /// Inserts at `iIndex` and then tags the column found at that position.
        /// </summary>
        public void ColumnAdd(string sText, int iWidth, int iIndex) {
            Columns.Insert(iIndex, sText, iWidth);
            SetSortAndAlign(Columns[iIndex], enmSortTypes.lvSortUnset);
        }

        public void ColumnAdd(string sText, double dblWidth, int iIndex) {
            Columns.Insert(iIndex, sText, (int)dblWidth);
            SetSortAndAlign(Columns[iIndex], enmSortTypes.lvSortUnset);
        }

        public void ColumnAdd(string sText, enmSortTypes lvSort) {
            var col = Columns.Add(sText);
            SetSortAndAlign(col, lvSort);
            col = null;
        }

        public void ColumnAdd(string sText, int iWidth, enmSortTypes lvSort) =>
            SetSortAndAlign(Columns.Add(sText, iWidth), lvSort);

        public void ColumnAdd(string sText, double dblWidth, enmSortTypes lvSort) =>
            SetSortAndAlign(Columns.Add(sText, (int)dblWidth), lvSort);

        public void ColumnAdd(string sText, int iWidth, int iIndex, enmSortTypes lvSort) =>
            SetSortAndAlign(Columns.Insert(iIndex, sText, iWidth), lvSort);

        public void ColumnAdd(string sText, double dblWidth, int iIndex, enmSortTypes lvSort) =>
            SetSortAndAlign(Columns.Insert(iIndex, sText, (int)dblWidth), lvSort);
        #endregion

        #region Field Creation and Destruction

        /// <summary>
        /// Only an unset column is changed. The runtime type of the value is mapped to a sort type,
        /// and once set, later values never change it.
        /// </summary>
        private void UpdateSortType(int iCol, object o) {
            if ((enmSortTypes)Columns[iCol].Tag != enmSortTypes.lvSortUnset) return;

            SetSortAndAlign(Columns[iCol], Utils.ConvertSortTypes(o.GetType()));
        }

        #endregion

        #region Row Creation and Destruction

        /// <summary>
        /// An insert index of -1 means append. Without an explicit argument, the class-wide
        /// `_bSuppressSortOnCommit` decides whether to re-sort.
        /// </summary>
        public ListRow RowCommit() => RowCommit(-1, _bSuppressSortOnCommit);

        public ListRow RowCommit(int iInsertIndex) => RowCommit(iInsertIndex, _bSuppressSortOnCommit);

        public ListRow RowCommit(bool SuppressSort) => RowCommit(-1, SuppressSort);

        public ListRow RowCommit(int iInsertIndex, bool SuppressSort) {
            // A null `_RowOps` means `RowAdd` started a new row, which is created here under the
            // staged key. Otherwise the row chosen by `SetRowForUpdate` or
            // `SetRowForPartialUpdate` is written to.
            if (_RowOps == null) {
                if (iInsertIndex >= 0) {
                    _RowOps = Rows.Insert(iInsertIndex, _sRowKey, -1);
                } else {
                    _RowOps = Rows.Add(_sRowKey, -1);
                }
            }

            // Staged colors are applied on every commit. They are `Color.Empty` unless
            // `RowForeColorSet`/`RowBackColorSet` were called after the row was started.
            _RowOps.ForeColor = _clRowForeColor;
            _RowOps.BackColor = _clRowBackColor;

            //* allow partial update of row fields only. Useful for
            //*   updating fields based on new field values conditionally
            if (_RowOps.Fields.Count != Columns.Count) {
                //* clone fields
                //* The alternative is to use SetRowForPartialUpdate(),
                //* which works on the already rendered row.
                _RowOps.Fields.AddRange(_arFields);
            } else {
                // The field count matches the column count only after `SetRowForPartialUpdate`,
                // which keeps the existing fields. Each staged text then overwrites the field at
                // the same position.
                for (var i = 0; i < _RowOps.Fields.Count; i++) {
                    _RowOps.Fields[i].Text = _arFields[i];
                }
            }

            // The row is captured before `ClearRow` nulls `_RowOps`. After this, another `RowAdd`
            // or `SetRowFor*` call is needed before adding fields again.
            var returnRow = _RowOps;

            ClearRow();

            // Re-sorting needs sorting enabled, a sort column chosen (index above -1) and no
            // suppression.
            if (_bSortingEnabled && _iSortColumn > -1 && !SuppressSort) {
                ReSort();
            }

            return returnRow;
        }
        #endregion

        #region Row & Field Selection

        public override void SelectFirstVisibleListRow() {
            // The cache is brought in line with the view before the base class picks the first
            // visible row.
            SyncCacheToView();
            base.SelectFirstVisibleListRow();
        }

        /// <summary>
        /// Loads the row's current texts into the buffer and leaves its fields in place.
        /// `FieldUpdate` can then change chosen columns, and `RowCommit` copies every slot back by
        /// index.
        /// </summary>
        public void SetRowForPartialUpdate(int iListIndex) {
            ClearRow();

            _arFields = new string[Columns.Count];
            _iArTop = 0;
            _RowOps = Rows[iListIndex];
            for (var i = 0; i < _arFields.Length; i++) {
                var lf = _RowOps.Fields[i];
                _arFields[i] = lf.Text;
            }
        }

        /// <summary>
        /// Removes every field from the row. The commit then appends the whole buffer, so each
        /// column should be filled again with `FieldAdd` in column order.
        /// </summary>
        public void SetRowForUpdate(int iListIndex) {
            ClearRow();

            _arFields = new string[Columns.Count];
            _iArTop = 0;
            _RowOps = Rows[iListIndex];

            ClearFields();
        }

        /// <summary>
        /// Same as the index overload, but looks the row up by its key.
        /// </summary>
        public void SetRowForUpdate(string sListKey) {
            ClearRow();

            _arFields = new string[Columns.Count];
            _iArTop = 0;
            _RowOps = Rows[sListKey];

            ClearFields();
        }

        private void ClearFields() {
            while (_RowOps.Fields.Count > 0) {
                _RowOps.Fields.RemoveAt(0);
            }
        }

        /// <summary>
        /// Resets all staging state, including the colors. Calling this through `RowAdd` or
        /// `SetRowFor*` wipes any colors set before it.
        /// </summary>
        private void ClearRow() {
            _RowOps = null;
            _iArTop = 0;
            _arFields = null;
            _sRowKey = "";
            _clRowForeColor = Color.Empty;
            _clRowBackColor = Color.Empty;
        }

        /// <summary>
        /// The staged color applies only to the next committed row and is cleared by that commit.
        /// </summary>
        public void RowBackColorSet(Color color) => _clRowBackColor = color;

        public void RowForeColorSet(Color color) => _clRowForeColor = color;

        #endregion

        /// <summary>
        /// Non-empty override text is shown as given; a single space counts as non-empty. Otherwise
        /// the value is formatted with the column's format hint.
        /// </summary>
        private string FormatText(DG.Common.Utils.Format.DataFormatHint hint, object oValue, string sOverrideText) =>
            string.IsNullOrEmpty(sOverrideText) == false ? sOverrideText : DG.Common.Utils.Format.ObjectToString(oValue, hint);

        #region Field Creation and Destruction

        /// <summary>
        /// Starts a new, uncommitted row: the key is stored and the buffer is sized to the current
        /// column count.
        /// </summary>
        private void RowAddInternal(string sKey) {
            ClearRow();

            _sRowKey = sKey;
            _arFields = new string[Columns.Count];
            _iArTop = 0;
        }

        public void RowAdd(string sKey) => RowAddInternal(sKey);

        public void RowAdd() => RowAddInternal("");

        [Conditional("DEBUG")]
        private void CheckIndex(int index) {
            // This helps relate column problems back to
            // exact steps that led to problem (if any exist)
            if (index != _iArTop) {
                throw new ApplicationException("Columns were added to " + Name + " list out of order.");
            }
        }

        // add a field to the as yet uncommitted row
        private void FieldAddInternal(object oValue) =>
            FieldAddInternal(oValue, (string)null);

        // add a field to the as yet uncommitted row.
        // This version allows override of the displayed text
        private void FieldAddInternal(object oValue, string sOverrideText) {
            // The sort type is checked before `_iArTop` is advanced, so it applies to the column
            // being filled. The buffer holds exactly `Columns.Count` slots.
            UpdateSortType(_iArTop, oValue);

            FieldTextSetInternal(_iArTop++, oValue, sOverrideText);
        }

        // set the text for a field at the as yet uncommitted row
        private void FieldTextSetInternal(int iIndex, object oValue) =>
            FieldTextSetInternal(iIndex, oValue, (string)null);

        // allows override of the displayed text
        private void FieldTextSetInternal(int iIndex, object oValue, string sOverrideText) =>
            _arFields[iIndex] = FormatText(Columns[iIndex].FormatHint, oValue, sOverrideText);

        /// <summary>
        /// Each blank is a single space, added through `FieldAdd(string, int)`. That overload
        /// appends at the next free position, so `iStartIndex` does not change where the blanks go.
        /// </summary>
        public void FieldAddBlanks(int iCount, int iStartIndex) {
            //* Add blank text fields according to the iCount and
            //* Indices parameters
            for (var i = 0; i < iCount; i++) {
                FieldAdd(" ", iStartIndex++);
            }
        }

        public void FieldAddBlanks(int iCount) {
            //* Add blank text fields according to the iCount parameter.
            //* This version of the routine does not support
            //* Indices, and therefore just appends the
            //* blank fields in column order
            for (var i = 0; i < iCount; i++) {
                FieldAdd(" ");
            }
        }

        public void FieldAdd(string sValue) => FieldAddInternal(sValue);

        /// <summary>
        /// The index argument is not used: the value always goes to the next free position,
        /// `_iArTop`. The same holds for every `FieldAdd` overload that takes an index.
        /// </summary>
        public void FieldAdd(string sValue, int index) => FieldAddInternal(sValue);

        public void FieldAdd(bool bValue) => FieldAddInternal(bValue);

        public void FieldAdd(bool bValue, int index) => FieldAddInternal(bValue);

        public void FieldAdd(int iValue) => FieldAddInternal(iValue);

        public void FieldAdd(int iValue, int index) => FieldAddInternal(iValue);

        public void FieldAdd(DateTime dtValue) => FieldAddInternal(dtValue);

        public void FieldAdd(DateTime dtValue, int index) => FieldAddInternal(dtValue);

        /// <summary>
        /// Both branches pass the `DateTime` itself, so the column still becomes a date column.
        /// Only the displayed text differs: full date and time, or the short date.
        /// </summary>
        public void FieldAdd(DateTime dtValue, bool bShowTime) {
            if (bShowTime) {
                FieldAddInternal(dtValue, dtValue.ToString());
            } else {
                FieldAddInternal(dtValue, dtValue.ToShortDateString());
            }
        }

        public void FieldAdd(DateTime dtValue, int index, bool bShowTime) {
            if (bShowTime) {
                FieldAddInternal(dtValue, dtValue.ToString());
            } else {
                FieldAddInternal(dtValue, dtValue.ToShortDateString());
            }
        }

        public void FieldAdd(currency curValue) => FieldAddInternal(curValue);

        public void FieldAdd(currency curValue, int index) => FieldAddInternal(curValue);

        /// <summary>
        /// The formatted string replaces the default formatting, while the column's sort type still
        /// comes from the currency value.
        /// </summary>
        public void FieldAdd(currency curValue, string sFormat) => FieldAddInternal(curValue, curValue.ToString(sFormat));

        public void FieldAdd(currency curValue, int index, string sFormat) =>
            FieldAddInternal(curValue, curValue.ToString(sFormat));

        /// <summary>
        /// This overload goes through FieldAddInternal, so it detects the column's sort type
        /// and applies the column FormatHint.
        /// </summary>
        public void FieldAdd(double dblValue) => FieldAddInternal(dblValue);

        public void FieldAdd(double dblValue, int index) => FieldAddInternal(dblValue);

        public void FieldAdd(double dblValue, string sFormat) => FieldAddInternal(dblValue, dblValue.ToString(sFormat));

        public void FieldAdd(double dblValue, int index, string sFormat) =>
            FieldAddInternal(dblValue, dblValue.ToString(sFormat));

        public void FieldAddNz(DateTime dtValue) => FieldAddNz(dtValue, false);

        public void FieldAddNz(DateTime dtValue, int index) => FieldAddNz(dtValue);

        public void FieldAddNz(DateTime dtValue, int index, bool bShowTime) => FieldAddNz(dtValue, bShowTime);

        /// <summary>
        /// A date that `Basic.IsDateNull` reports as null is shown as a single space. The value
        /// still sets a date sort type, and it is not dropped from the row.
        /// </summary>
        public void FieldAddNz(DateTime dtValue, bool bShowTime) {
            if (Basic.IsDateNull(dtValue)) {
                FieldAddInternal(dtValue, " ");
            } else if (bShowTime) {
                FieldAddInternal(dtValue, dtValue.ToString());
            } else {
                FieldAddInternal(dtValue);
            }
        }

        public void FieldAddNz(double dblValue) {
            // Zero, including negative zero, displays as one space instead of a number, so zero
            // cells look empty.
            if (dblValue == 0) {
                FieldAddInternal(dblValue, " ");
            } else {
                FieldAddInternal(dblValue);
            }
        }

        public void FieldAddNz(double dblValue, string sFormat) {
            if (dblValue == 0) {
                FieldAddInternal(dblValue, " ");
            } else {
                FieldAddInternal(dblValue, dblValue.ToString(sFormat));
            }
        }

        public void FieldAddNz(double dblValue, int index, string sFormat) => FieldAddNz(dblValue, sFormat);
        #endregion

        #region Field Update

        /// <summary>
        /// Writes to the given slot without moving the next-field position or detecting the sort
        /// type. It needs a buffer started by `RowAdd` or `SetRowFor*`.
        /// </summary>
        public void FieldUpdate(string sValue, int index) => FieldTextSetInternal(index, sValue);

        public void FieldUpdate(bool bValue, int index) => FieldTextSetInternal(index, bValue);

        public void FieldUpdate(int iValue, int index) => FieldTextSetInternal(index, iValue);

        public void FieldUpdate(DateTime dtValue, int index) => FieldTextSetInternal(index, dtValue);

        /// <summary>
        /// Without `bShowTime` the column's format hint is used, not the short date that `FieldAdd`
        /// uses.
        /// </summary>
        public void FieldUpdate(DateTime dtValue, int index, bool bShowTime) {
            if (bShowTime) {
                FieldTextSetInternal(index, dtValue, dtValue.ToString());
            } else {
                FieldTextSetInternal(index, dtValue);
            }
        }

        public void FieldUpdate(currency curValue, int index) => FieldTextSetInternal(index, curValue);

        public void FieldUpdate(currency curValue, int index, string sFormat) =>
            FieldTextSetInternal(index, curValue, curValue.ToString(sFormat));

        public void FieldUpdate(double dblValue, int index) => FieldTextSetInternal(index, dblValue);

        public void FieldUpdate(double dblValue, int index, string sFormat) =>
            FieldTextSetInternal(index, dblValue, dblValue.ToString(sFormat));

        #endregion

        #region Selection Maintenance (for save/restore of selection after queries)

        /// <summary>
        /// Saves the selected rows by name, so the same rows can be found again after reloading or
        /// re-sorting. Clearing `_bDeleted` makes `RestoreSelection` use the names.
        /// </summary>
        public void RememberSelection() {
            ClearSavedSelections();

            _bDeleted = false;

            for (var i = 0; i < SelectedRows.Count; i++) {
                // Remember IDs, not index numbers. This will allow
                // selections to be restored after new rows are added.
                _colSelection.Add(SelectedRows[i].Name);
                _iIndex = Rows[_colSelection.Count - 1].Index;
            }
        }

        public void RestoreSelection() => RestoreSelection(string.Empty);

        /// <summary>
        /// Selection changes run with `ProtectedStateChange` set, and one `SelectedIndexChanged` is
        /// raised at the end if the selection was cleared.
        /// </summary>
        public void RestoreSelection(string strKey) {
            var bSelectionChanged = false;

            try {
                ProtectedStateChange = true;

                // if user selected Create New...
                if (strKey == "ID-1" || Rows == null || Rows.Count == 0) return;

                // sort the list if necessary
                Sort();

                // reset selection
                SelectedRows.Clear();
                bSelectionChanged = true;

                // A given key takes priority over any saved state.
                if (strKey != "") {
                    // Restore selection based on name
                    try {
                        Rows[strKey].Selected = true;
                        VScrollTo(Rows[strKey].Index);
                    } catch (NullReferenceException) {
                    }

                    // If no selection was made...
                    if (SelectedRows.Count == 0 && Rows.Count > 0) {
                        // ... Select first one on list
                        Rows[0].Selected = true;
                        VScrollTo(0);
                    }

                    return;
                }

                // After `AboutToDelete`, restoring works by position. If the old index is past the
                // end it is clamped to the last row. For example, if index 5 was selected and 5
                // rows remain, row 4 is selected.
                if (_bDeleted) {
                    // Restore selection based on index

                    // if nothing to select...
                    if (Rows.Count == 0) {
                        return;
                    }

                    // if our index is out of bounds...
                    if (_iIndex >= Rows.Count) {
                        // select last record
                        if (Rows.Count > 0) {
                            Rows[Rows.Count - 1].Selected = true;
                            VScrollTo(Rows[Rows.Count - 1].Index);
                        }
                    } else {
                        // restore selection
                        Rows[_iIndex].Selected = true;
                        VScrollTo(_iIndex);
                    }

                    return;
                }

                // Restore selections using the previously selected IDs
                for (var i = 0; i < _colSelection.Count; i++) {
                    // Names that no longer exist are skipped. Each found row is scrolled to in
                    // turn, so the last one found ends up in view.
                    var objRow = Rows[_colSelection[i]];
                    if (objRow != null) {
                        objRow.Selected = true;
                        VScrollTo(objRow.Index);
                    }
                }
            } finally {
                ProtectedStateChange = false;
                if (bSelectionChanged) OnSelectedIndexChanged();
            }
        }

        /// <summary>
        /// Call this before deleting rows. It records the position of the last selected row, or 0
        /// when nothing is selected, for a later `RestoreSelection()`.
        /// </summary>
        public void AboutToDelete() {
            ClearSavedSelections();

            _bDeleted = true;

            if (SelectedRows.Count > 0) {
                // remember where the last selected row is to try to stick
                // close to where the user was
                _iIndex = SelectedRows[SelectedRows.Count - 1].Index;
            } else {
                _iIndex = 0;
            }
        }

        private void ClearSavedSelections() {
            _colSelection.Clear();
            _iIndex = 0;
        }

        /// <summary>
        /// Scans every row without stopping early, so when several rows share a tag, the last one's
        /// name is returned. Returns "" when none match.
        /// </summary>
        public string GetNameFromTag(string Tag) {
            var strKey = "";
            foreach (ListRow row in Rows) {
                if ((string)row.Tag == Tag) {
                    strKey = row.Name;
                }
            }

            return strKey;
        }
        #endregion

        #region Fields

        public ListRowCollection Rows;
        /// <summary>
        /// -1 means there is no previous sort column, which turns off the secondary tie-break in
        /// `Compare`.
        /// </summary>
        private int _iSortColumnPrev = -1;
        private enmSortDirection _SortDirectionPrev;
        private string _sRowKey = "";
        private Color _clRowForeColor = Color.Empty;
        private Color _clRowBackColor = Color.Empty;
        /// <summary>
        /// The row the next commit writes to. Null means the commit creates a new row.
        /// </summary>
        private ListRow _RowOps;
        /// <summary>
        /// Default for `RowCommit` overloads that do not pass `SuppressSort`.
        /// </summary>
        protected bool _bSuppressSortOnCommit;

        // This array of fields is updated when you create a new row,
        // and then it gets cloned when a new ListRow is committed to _RowOps.
        // This allows you to partially update rows. See SetRowForPartialUpdate.
        private string[] _arFields;
        /// <summary>
        /// Next buffer position that `FieldAdd` fills. It is reset to 0 whenever a row is started.
        /// </summary>
        private int _iArTop;
        private List<string> _colSelection = new List<string>();
        private int _iIndex;
        /// <summary>
        /// Chooses how `RestoreSelection` works: true restores by position `_iIndex`, false by the
        /// saved names.
        /// </summary>
        private bool _bDeleted;

        #endregion

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
        }
    }

    public class Utils {
        /// <summary>
        /// Returns the dragged row when the data carries the `ListRowInternal` format; otherwise
        /// returns null.
        /// </summary>
        public static ListRow GetDragDataRow(IDataObject objDragData) {
            if (objDragData.GetDataPresent(typeof(CustomVList.ListRowInternal))) {
                return (ListRow)objDragData.GetData(typeof(CustomVList.ListRowInternal));
            }

            return null;
        }

        /// <summary>
        /// Maps a value's type to a sort type by full name. Common numeric types and `currency`
        /// sort as numbers, `DateTime` and `SqlDateTime` sort as dates, and everything else sorts
        /// alphabetically.
        /// </summary>
        public static enmSortTypes ConvertSortTypes(Type Type) {
            switch (Type.FullName) {
                case "System.Int32":
                case "System.Int16":
                case "System.Byte":
                case "DG.DB.currency":
                case "System.Decimal":
                case "System.Double":
                case "System.Float":
                return enmSortTypes.lvSortNumber;

                case "System.DateTime":
                case "System.Data.SqlTypes.SqlDateTime":
                return enmSortTypes.lvSortDate;

                case "System.Boolean":
                return enmSortTypes.lvSortAlpha;

                default:
                return enmSortTypes.lvSortAlpha;
            }
        }
    }

    // Support classes for common event processing

    public class RowCheckEventArgs : EventArgs {
        /// <summary>
        /// `NewValue` can be changed by handlers. `CheckAll` assigns it back to the row after
        /// `OnRowCheck` returns.
        /// </summary>
        public int Index;
        public bool NewValue;
        public bool CurrentValue;

        public RowCheckEventArgs(int index, bool newvalue, bool currentvalue) {
            Index = index;
            NewValue = newvalue;
            CurrentValue = currentvalue;
        }
    }

    public class RowCheckedEventArgs : EventArgs {
        public int Index;

        public RowCheckedEventArgs(int index) {
            Index = index;
        }
    }

    /// <summary>
    /// `StartIndex` and `EndIndex` are both inclusive, as `OnCacheVirtualRows` reads them.
    /// </summary>
    public class DGCacheVirtualRowsEventArgs : EventArgs {
        public int StartIndex;
        public int EndIndex;

        public DGCacheVirtualRowsEventArgs(int iStartIndex, int iEndIndex) {
            StartIndex = iStartIndex;
            EndIndex = iEndIndex;
        }
    }

    public class DGRetrieveVirtualRowEventArgs : EventArgs {
        public int RowIndex;

        public DGRetrieveVirtualRowEventArgs(int iIndex) {
            RowIndex = iIndex;
        }
    }

    public class ColumnClickEventArgs : EventArgs {
        public int Column;

        public ColumnClickEventArgs(int column) {
            Column = column;
        }
    }
}
