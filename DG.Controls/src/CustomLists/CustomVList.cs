/*
 * Draws a virtual list: the owner sets only a row count and hands over row objects on demand
 * through CacheVirtualRows, for just the rows the vertical scroll position exposes.
 * PrepareScrollbars sizes the docked scroll bars in pixels from line height, column widths and row
 * count. GetRowIndexAndOffsetAt maps pixels back to row indexes, which SyncCacheToView and
 * UpdateCache use to refill CachedRows before every paint. OnPaint draws cached rows, then blank
 * filler rows, then the header row on top. Selection and check state sit on each row and in
 * SelectedRows/CheckedRows, and ProtectedStateChange lets batch changes skip per-row repaints and
 * events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using DG.Controls;
using DG.Common.Utils.Drawing;
using Color = System.Drawing.Color;
using static DG.Common.Utils.Format;

namespace DG.Controls.CustomLists
{
    /// <summary>
    /// Owner-drawn virtual list control. A host must set VirtualListSize and handle
    /// CacheVirtualRows, returning ListRowInternal objects whose Index is their absolute position,
    /// before anything shows. Sorting also needs a subclass that overrides SortList. Row, field and
    /// column geometry is only known after a paint, because OnPaint assigns the Bounds that
    /// hit-testing and invalidation later read.
    /// </summary>
    public class CustomVList : System.Windows.Forms.Control
    {
        #region "Private Instance Fields"
        /// <summary>
        /// Sum of all column widths plus _iCheckBoxWidth, rebuilt by PrepareScrollbars and compared
        /// against _iDrawableWidth to decide whether a horizontal scroll bar is needed.
        /// </summary>
        private int _iLineWidth;
        /// <summary>
        /// Width of the row area: DisplayRectangle width minus the vertical scroll bar when it is
        /// shown. Also used as the row width in OnPaint and as extra width added to invalidation
        /// rectangles.
        /// </summary>
        private int _iDrawableWidth;
        /// <summary>
        /// Height of the row area: DisplayRectangle height minus the horizontal scroll bar when it
        /// is shown. Divided by _iLineHeight, it gives the rows per screen used by paging,
        /// UpdateCache and both FindRow searches.
        /// </summary>
        private int _iDrawableHeight;
        /// <summary>
        /// Virtual content height, _iLineHeight * (VirtualListSize + 1); the extra line accounts
        /// for the header row. For example, 20 rows at 15 px give 315.
        /// </summary>
        private int _iDataHeight;
        /// <summary>
        /// Row count reported by the owner. It is set through VirtualListSize, except in
        /// InitializeValues, which zeroes it directly without recomputing the scroll bars.
        /// </summary>
        private int _iVirtualListSize;
        /// <summary>
        /// Mouse-gesture flags for column resizing, header pressed, row drag already started and
        /// row pressed. ReleaseMouseStates clears all four together on mouse up and on drag-drop.
        /// </summary>
        private bool _bColSizing;
        private bool _bColMouseDown;
        private bool _bRowDragging;
        private bool _bRowMouseDown;
        private bool _bEnableHotRowTracking;
        /// <summary>
        /// Horizontal distance from the dragged header's left edge to the mouse-down point. It
        /// keeps the floating header drawn during a drag at the same grip point under the cursor.
        /// </summary>
        private int _iDragColumnMouseOffset;
        /// <summary>
        /// Set once PrepareScrollbars has run; unforced calls do nothing while it is true. It stays
        /// false when the display area is empty, so the next call recomputes.
        /// </summary>
        private bool _bPrepared;
        /// <summary>
        /// Anchor row for Shift-extended keyboard selection. It is also reset to the clicked row on
        /// a plain mouse click, and to the target row on Home/End without Shift.
        /// </summary>
        private int _iStartIndex;
        /// <summary>
        /// Row that keyboard navigation moves from. KeySelection updates it, as do OnMouseDown on a
        /// row hit and any row whose Selected becomes true.
        /// </summary>
        private int _iCurrentIndex;
        protected bool _bCheckBoxes;
        /// <summary>
        /// Row objects for _iVisibleStartIndex.._iVisibleEndIndex inclusive, so CachedRows[i] is
        /// absolute row _iVisibleStartIndex + i. It is null before the first fill, after
        /// ClearCachedRows(true), or whenever the CacheVirtualRows handler returns null.
        /// </summary>
        private List<ListRow> CachedRows;
        /// <summary>
        /// While true, the row Selected/Checked/Text setters and the SelectedRows/CheckedRows Clear
        /// methods skip their own invalidation and event raising. Every writer in this class sets
        /// it inside try and restores it in finally.
        /// </summary>
        protected bool ProtectedStateChange = false;
        #endregion
        #region "Public Fields"
        /// <summary>
        /// Rows currently selected, in the order they were added; OnMouseDown's Shift handling
        /// reads the last entry as the previous click. Only row setters and the collection's
        /// internal Add/Remove change it.
        /// </summary>
        public SelectedListRowCollection SelectedRows;
        /// <summary>
        /// Rows currently checked. The row Checked setter maintains it, and so does UpdateCache
        /// when fresh row objects replace cached ones.
        /// </summary>
        public CheckedListRowCollection CheckedRows;
        #endregion
        #region "Protected Fields"
        /// <summary>
        /// True only while BeginRefresh forces a synchronous paint. This lets OnPaint show
        /// RefreshMessage instead of EmptyMessage when no rows are cached.
        /// </summary>
        protected bool _bRefreshingNow;
        #endregion
        #region "Private Properties"
        private bool _bReadOnly;
        private bool _bHideColumnHeaders;
        private ColumnDrawingStyles _enmColumnDrawingStyle;
        private bool _bCheckRowOnDoubleClick;
        /// <summary>
        /// Pseudo row indexes returned by the hit tests: -1 means the point lies on the header row,
        /// -2 means it lies outside every valid row. Callers compare against these before treating
        /// a result as a row index.
        /// </summary>
        public const int RowIndex_Columns = -1;
        public const int RowIndex_Error = -2;
        #endregion
        #region "Private Controls"
        /// <summary>
        /// Docked child scroll bars. Their Value is a pixel offset into the virtual content, not a
        /// row number; GetRowIndexAndOffsetAt divides it by the line height.
        /// </summary>
        private VScrollBar _vsc;
        private HScrollBar _hsc;
        #endregion
        #region "Private Scroll Values"
        /// <summary>
        /// Running total of wheel deltas not yet turned into scrolling. HandleMouseWheel consumes
        /// it once it reaches one system wheel notch, and resets it when no vertical bar is shown.
        /// </summary>
        private int _iMouseWheelDelta;
        #endregion
        #region "Protected Sorting Values"
        /// <summary>
        /// Sorting switch and current direction. Sort does nothing while _bSortingEnabled is false,
        /// and OnDrawColumn draws the direction arrow on the sorted header.
        /// </summary>
        protected bool _bSortingEnabled;
        protected enmSortDirection _SortDirection;
        #endregion
        #region "Protected Key Fields"
        /// <summary>
        /// Last value computed by the DisplayRectangle override: the client area shrunk by 2 px on
        /// each side.
        /// </summary>
        private System.Drawing.Rectangle _insideClientRectangle;
        #endregion
        #region "Private Style Fields"
        /// <summary>
        /// Whether user can select multiple rows.
        /// </summary>
        private bool _bMultiSelect;
        #endregion
        #region "All things designer"
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HideSelection;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FullRowSelect;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public View View;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseCompatibleStateImageBehavior;

        /// <summary>
        /// Security right required to see the control; -1 turns the check off. OnVisibleChanged
        /// tests it whenever the control becomes visible on a form at run time.
        /// </summary>
        [Category("RightToView")]
        [Description("Required security right to view this control")]
        public long RightToView { get; set; }

        #endregion

        /// <summary>
        /// Lays out before showing so the scroll bars are sized, then lets the base raise
        /// VisibleChanged. If the user lacks RightToView, the control hides itself. Setting Visible
        /// = false re-enters this override, but with Visible false the authorization test is
        /// skipped, so the recursion ends after one level.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
                PerformLayout();

            base.OnVisibleChanged(e);

            if (RightToView != -1 && FindForm() != null && !DesignMode)
                if (Visible && !FieldLevelSecurity.IsUserAuthorized(RightToView, FindForm()))
                {
                    Visible = false;
                    Invalidate();
                    return;
                }
        }
        #region "Properties"
        /// <summary>
        /// Header-row rectangle: it starts at the display area's top-left and is one line tall.
        /// Width is DisplayRectangle.Width - (Left - 1); with the 2 px inset, a 200 px wide client
        /// gives Left 2 and Width 196, so the header is 195 px wide.
        /// </summary>
        private Rectangle ColumnsBounds
        {
            get
            {
                Rectangle cRect = DisplayRectangle;
                return new Rectangle(cRect.Left, cRect.Top, cRect.Width - (cRect.Left - 1), _iLineHeight);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string EmptyMessage
        {
            get
            {
                return _sEmptyMessage;
            }
            set
            {
                _sEmptyMessage = value;
            }
        }
        /// <summary>
        /// Shows RefreshMessage immediately. The flag is raised, Invalidate plus Update paint
        /// synchronously while it is set, then it is lowered again, so later paints go back to
        /// EmptyMessage. EndRefresh only clears the flag.
        /// </summary>
        protected void BeginRefresh()
        {
            _bRefreshingNow = true;
            Invalidate();
            Update();
            _bRefreshingNow = false;
        }
        protected void EndRefresh()
        {
            _bRefreshingNow = false;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string RefreshMessage
        {
            get
            {
                return _sRefreshMessage;
            }
            set
            {
                _sRefreshMessage = value;
            }
        }

        protected bool ColSizing
        {
            get
            {
                return _bColSizing;
            }
        }
        protected bool ColMouseDown
        {
            get
            {
                return _bColMouseDown;
            }
        }
        /// <summary>
        /// Detaches the scroll bar handlers and the ThemeChanged subscription made in the
        /// constructor before the base disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _vsc.Scroll -= new ScrollEventHandler(vsc_Scroll);
                _hsc.Scroll -= new ScrollEventHandler(hsc_Scroll);
                _hsc.MouseWheel -= new MouseEventHandler(hsc_MouseWheel);
                DGControlErrors.ThemeChanged -= new EventHandler(DGControlErrors_ThemeChanged);
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Selects the top row currently on screen (CachedRows[0]), not absolute row 0. Nothing
        /// happens when no rows are cached. Otherwise the prior selection is cleared, and the row's
        /// Selected setter repaints it and raises SelectedIndexChanged.
        /// </summary>
        public virtual void SelectFirstVisibleListRow()
        {
            if (CachedRows != null && CachedRows.Count > 0)
            {
                SelectedRows.Clear();
                CachedRows[0].Selected = true;
            }
        }
        /// <summary>
        /// Counts rows that are both selected and checked by walking SelectedRows and testing each
        /// row's Checked flag; returns 0 when nothing is selected.
        /// </summary>
        public int SelectedAndCheckedRowCount()
        {
            int iCnt = 0;
            if (SelectedRows.Count > 0)
            {
                foreach (ListRow oRow in SelectedRows)
                {
                    if (oRow.Checked)
                        iCnt = iCnt + 1;
                }
            }
            return iCnt;
        }

        /// <summary>
        /// While ReadOnly, OnMouseDown ignores clicks on the checkbox column and OnPaint lays a
        /// translucent wash over the rows. Only a real change triggers a repaint.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _bReadOnly;
            }
            set
            {
                if (_bReadOnly != value)
                {
                    Invalidate();
                    _bReadOnly = value;
                }
            }
        }

        /// <summary>
        /// When false, the first line of the display area is the header row, and the hit tests,
        /// paint and cache code shift every row down by one line. The setter does not repaint.
        /// </summary>
        public bool HideColumnHeaders
        {
            get
            {
                return _bHideColumnHeaders;
            }
            set
            {
                _bHideColumnHeaders = value;
            }
        }
        /// <summary>
        /// Set from the registry or from Configuring arguments by LoadEAListViewStyleSetting.
        /// OnDrawRow and OnDrawField read it on the next paint; the setter does not repaint by
        /// itself.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowDrawingStyles RowDrawingStyle
        {
            get
            {
                return _enmRowDrawingStyle;
            }
            set
            {
                _enmRowDrawingStyle = value;
            }
        }
        /// <summary>
        /// Only LINE has an effect: OnDrawField then draws a vertical separator at each field's
        /// right edge.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnDrawingStyles ColumnDrawingStyle
        {
            get
            {
                return _enmColumnDrawingStyle;
            }
            set
            {
                _enmColumnDrawingStyle = value;
            }
        }
        #endregion
        /// <summary>
        /// When true and checkboxes are shown, OnDoubleClick toggles the check of the row under the
        /// mouse if the pointer is over a data column.
        /// </summary>
        [DefaultValue(false)]
        public bool CheckRowOnDoubleClick
        {
            get
            {
                return _bCheckRowOnDoubleClick;
            }
            set
            {
                _bCheckRowOnDoubleClick = value;
            }
        }
        #region "Public and Protected Methods"
        /// <summary>
        /// Clears selection and checks as one batch. ProtectedStateChange stops each collection's
        /// Clear from invalidating, and the optional single Invalidate runs in finally even if a
        /// Clear throws. No SelectedIndexChanged or RowCheck events are raised.
        /// </summary>
        protected void ClearSelectedAndChecked(bool bInvalidate)
        {
            try
            {
                this.ProtectedStateChange = true;
                SelectedRows.Clear();
                CheckedRows.Clear();
            }
            finally
            {
                this.ProtectedStateChange = false;
                if (bInvalidate)
                    Invalidate();
            }
        }
        /// <summary>
        /// Maps a client y coordinate to an absolute row index and the pixel offset within that
        /// row. The header test uses the unscrolled y, so the header stays hit-testable at any
        /// scroll position. With 16 px lines, headers shown and vertical Value 40, y = 20 gives (20
        /// + 40) / 16 = 3; minus the header line that is row 2, at offset (60 % 16) - 1 = 11.
        /// Without a vertical bar, the row is y / 16 - 1 and iOffset keeps the caller's value.
        /// </summary>
        private void GetRowIndexAndOffsetAt(int y, ref int iIndex, ref int iOffset)
        {
            iIndex = y / _iLineHeight;

            if (!HideColumnHeaders && iIndex == 0)
            {
                iIndex = RowIndex_Columns;
                iOffset = 0;
                return;
            }
            if (DG.Controls.Utils.ControlStateVisible(_vsc))
            {
                int scrollOffset = -_vsc.Value;
                iIndex = (y - scrollOffset) / _iLineHeight;
                iOffset = ((y - scrollOffset) % _iLineHeight) - 1;
            }
            iIndex -= !HideColumnHeaders ? 1 : 0;
            // Anything outside 0..VirtualListSize-1 becomes RowIndex_Error, including every y on
            // an empty list.
            if (iIndex > -1 && iIndex < this.VirtualListSize)
                return;
            iIndex = RowIndex_Error;
            iOffset = 0;
        }
        /// <summary>
        /// Sets the vertical scroll so the requested row sits on the last visible line: VRow =
        /// (iIndex + 1) * line - drawable height + line. With 16 px lines and 160 px height, row 20
        /// gives 336 - 160 + 16 = 192, while row 2 gives -96 and is clamped to Minimum. The scroll
        /// moves even when the row is already visible, then the cache is resynced so GetRowForIndex
        /// can find the row right away.
        /// </summary>
        public void VScrollTo(int iIndex)
        {
            int VRow = ((iIndex + 1) * _iLineHeight) - _iDrawableHeight + _iLineHeight;
            bool bInvalidate = false;
            if (DG.Controls.Utils.ControlStateVisible(_vsc))
            {
                if (VRow >= _vsc.Minimum && VRow <= _vsc.Maximum)
                {
                    bInvalidate = _vsc.Value != VRow;
                    _vsc.Value = VRow;
                }
                else if (VRow > _vsc.Maximum)
                {
                    bInvalidate = _vsc.Value != _vsc.Maximum;
                    _vsc.Value = _vsc.Maximum;
                }
                else
                {
                    bInvalidate = _vsc.Value != _vsc.Minimum;
                    _vsc.Value = _vsc.Minimum;
                }
            }
            // The resync happens even when the value did not change, so a missing cache is filled
            // here too; a repaint is only requested when the bar actually moved.
            int iOffset = 0;
            SyncCacheToView(ref iOffset);
            if (bInvalidate)
                Invalidate();
        }
        /// <summary>
        /// Empties the row cache. Passing true also drops the list, so the next UpdateCache
        /// refetches even if the visible range is unchanged.
        /// </summary>
        private void ClearCachedRows(bool bSetToNull)
        {
            if (CachedRows != null && CachedRows.Count > 0)
            {
                CachedRows.Clear();
            }
            if (bSetToNull)
            {
                CachedRows = null;
            }
        }
        /// <summary>
        /// Asks the owner for rows in an inclusive index range. With no handler, null comes back
        /// and UpdateCache leaves the cache null, so only the empty message is painted.
        /// </summary>
        protected virtual List<ListRow> OnCacheVirtualRows(DGCacheVirtualRowsEventArgs args)
        {
            if (CacheVirtualRows != null)
                return CacheVirtualRows(this, args);

            return null;
        }
        /// <summary>
        /// Paint hook for one row. The base implementation reads the row from the cache through
        /// GetRowForIndex, which may scroll if the index is not cached.
        /// </summary>
        protected virtual ListRow OnRetrieveVirtualRow(DGRetrieveVirtualRowEventArgs args)
        {
            return GetRowForIndex(args.RowIndex);
        }
        /// <summary>
        /// Each raiser follows the same guard: the top of _stkEventFiring is the event now being
        /// raised. A nested raise of that same event from inside its handler is skipped, while a
        /// different event may still nest. The None entry pushed in the constructor keeps Peek from
        /// throwing on an empty stack, and finally pops the pushed entry.
        /// </summary>
        protected virtual void OnColumnClick(ColumnClickEventArgs args)
        {
            if (ColumnClick != null && _stkEventFiring.Peek() != enmEvents.ColumnClick)
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.ColumnClick);
                    ColumnClick(this, args);
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }
        /// <summary>
        /// Raised once per drag from OnMouseMove, with the row under the original press point as
        /// the item.
        /// </summary>
        protected virtual void OnRowDrag(System.Windows.Forms.ItemDragEventArgs args)
        {
            if (RowDrag != null && _stkEventFiring.Peek() != enmEvents.RowDrag)
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.RowDrag);
                    RowDrag(this, args);
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }
        /// <summary>
        /// Raised by a row's Checked setter before the change. Handlers may overwrite NewValue, and
        /// the setter then stores that value.
        /// </summary>
        protected virtual void OnRowCheck(RowCheckEventArgs args)
        {
            if (RowCheck != null && _stkEventFiring.Peek() != enmEvents.RowCheck)
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.RowCheck);
                    RowCheck(this, args);
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }
        /// <summary>
        /// Raised after a check change has been stored and CheckedRows updated.
        /// </summary>
        protected virtual void OnRowChecked(RowCheckedEventArgs args)
        {
            if (RowChecked != null && _stkEventFiring.Peek() != enmEvents.RowChecked)
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.RowChecked);
                    RowChecked(this, args);
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }
        /// <summary>
        /// Raised for user-driven selection changes. Batch paths set ProtectedStateChange to
        /// silence the per-row raises and call this once at the end.
        /// </summary>
        protected virtual void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null && _stkEventFiring.Peek() != enmEvents.SelectedIndexChanged)
            {
                try
                {
                    _stkEventFiring.Push(enmEvents.SelectedIndexChanged);
                    SelectedIndexChanged(this, new EventArgs());
                }
                finally
                {
                    _stkEventFiring.Pop();
                }
            }
        }
        #endregion

        /// <summary>
        /// Removes one extended window style bit from whatever the base class requests, leaving the
        /// other styles as they are.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle &= ~0x08000000;
                return cp;
            }
        }
        #region Constructor
        /// <summary>
        /// Pixel height of one row and of the header. 14 is only a starting value:
        /// PrepareScrollbars resets it to Font.Height + _iLinePad before any real layout. Every
        /// index-to-pixel conversion divides or multiplies by it.
        /// </summary>
        private int _iLineHeight = 14;
        /// <summary>
        /// Columns currently showing an insert marker during a header drag. OnMouseMove clears it
        /// before adding, so it holds at most one column, and OnMouseUp reads it to pick the drop
        /// position.
        /// </summary>
        private List<ListColumn> IndicatedColumns = new List<ListColumn>();
        /// <summary>
        /// Header being dragged. Only the first entry is used when drawing or invalidating the
        /// floating copy.
        /// </summary>
        private List<ListColumn> DraggingColumns = new List<ListColumn>();
        /// <summary>
        /// Inclusive absolute range held in CachedRows; -1 means no range has been computed.
        /// UpdateCache refetches whenever the newly computed range differs.
        /// </summary>
        private int _iVisibleStartIndex = -1;
        private int _iVisibleEndIndex = -1;
        /// <summary>
        /// Client point of the last mouse press. The drag thresholds for headers and rows are
        /// measured from it.
        /// </summary>
        private Point _ptMouseDown = new Point(0, 0);
        /// <summary>
        /// Mouse position at the previous move, used to invalidate the floating header where it was
        /// last drawn. Point.Empty means there is no previous position.
        /// </summary>
        private Point _ptMouseMovePrev = new Point(0, 0);
        /// <summary>
        /// Header under the mouse (-1 for none), set by OnMouseMove over the header row; press,
        /// resize, reorder and sort all act on it. _iHotRowIndex is the hot-tracked row, -1 when
        /// there is none.
        /// </summary>
        private int _iHotColumnIndex = -1;
        private int _iHotRowIndex = -1;
        /// <summary>
        /// Inner width of the checkbox column; OnPaint recomputes it as the larger of 10 and the
        /// CheckColumnText width. The full column is this plus _iCheckBoxBuffer on both sides, e.g.
        /// 10 + 2 * 6 = 22 px.
        /// </summary>
        private int _iCheckBoxWidth = 8;
        private int _iCheckBoxBuffer = 6;
        /// <summary>
        /// Pixels the mouse must move horizontally from the press point before a header press
        /// becomes a drag.
        /// </summary>
        private int _iMoveSensitivity = 10;
        /// <summary>
        /// Columns in data order. A field's position in a row's Fields matches its column's
        /// position here, while Columns.OrderedColumns holds the on-screen order.
        /// </summary>
        public ListColumnCollection Columns = new ListColumnCollection();
        /// <summary>
        /// Images for fields; OnDrawField looks up each field's ImageKey here.
        /// </summary>
        public ImageList ImageList = new System.Windows.Forms.ImageList();
        // Simple Properties
        // Message to display when list is empty
        protected string _sEmptyMessage = "";

        // Message to display while list is refreshing
        protected string _sRefreshMessage = "";
        /// <summary>
        /// Insert marker drawn on a header while another header is dragged over it: a line on its
        /// left or right edge.
        /// </summary>
        internal enum ColumnIndicator
        {
            Default,
            InsertLeft,
            InsertRight,
        }

        // Ordering Fields
        protected int _iSortColumn = -1;
        /// <summary>
        /// Extra pixels added to Font.Height to get the line height. Changes apply on the next
        /// PrepareScrollbars.
        /// </summary>
        private int _iLinePad = 2;

        // Column Behaviors
        private bool _bAllowColumnReorder = true;

        // Caching Behaviors
        public bool CacheSelected = true;
        /// <summary>
        /// CacheChecked, like CacheSelected above it, lets UpdateCache move state from stale row
        /// objects onto freshly fetched rows with the same Index. When false, the collection keeps
        /// holding the old objects.
        /// </summary>
        public bool CacheChecked = true;

        // Check column header text
        private string _sCheckColumnText = "";

        /// <summary>
        /// Border style passed to the border drawing at the end of OnPaint.
        /// </summary>
        public System.Windows.Forms.BorderStyle BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

        // Style Fields
        /// <summary>
        /// How to draw rows.
        /// </summary>
        private RowDrawingStyles _enmRowDrawingStyle = RowDrawingStyles.LINE;

        // Events
        private Stack<enmEvents> _stkEventFiring = new Stack<enmEvents>();

        /// <summary>
        /// Saved (horizontal, vertical) scroll values for PushScrollLocation/PopScrollLocation;
        /// each pop must follow a push.
        /// </summary>
        private Stack<KeyValuePair<int, int>> _stScrollValues = new Stack<KeyValuePair<int, int>>();
        /// <summary>
        /// Event identities for the re-entrancy stack; None is the permanent bottom entry.
        /// </summary>
        private enum enmEvents
        {
            None,
            RowCheck,
            RowChecked,
            ColumnClick,
            SelectedIndexChanged,
            RowDrag
        }

        /// <summary>
        /// Builds both scroll bars visible so the first PerformLayout can size them, then hides
        /// them; PrepareScrollbars later decides whether each is needed. The event stack is seeded
        /// with None before any raiser can Peek it. Configure runs last, after the row collections
        /// exist and the values have been reset.
        /// </summary>
        public CustomVList() : base()
        {
            SetStyle(ControlStyles.ContainerControl, false);
            SetStyle(ControlStyles.Selectable, true);

            DoubleBuffered = true;
            BackColor = SystemColors.Window;
            _stkEventFiring.Clear();
            _stkEventFiring.Push(enmEvents.None);

            _vsc = new VScrollBar();
            _vsc.Scroll += new ScrollEventHandler(vsc_Scroll);
            _vsc.Name = "vsc";
            _vsc.Dock = DockStyle.Right;
            _vsc.Visible = true;
            Controls.Add(_vsc);

            _hsc = new HScrollBar();
            _hsc.Scroll += new ScrollEventHandler(hsc_Scroll);
            _hsc.MouseWheel += new MouseEventHandler(hsc_MouseWheel);
            _hsc.Name = "hsc";
            _hsc.Dock = DockStyle.Bottom;
            _hsc.Visible = true;
            Controls.Add(_hsc);

            SelectedRows = new SelectedListRowCollection(this);
            CheckedRows = new CheckedListRowCollection(this);
            InitializeValues();
            PerformLayout();

            _vsc.Visible = false;
            _hsc.Visible = false;
            DGControlErrors.ThemeChanged += new EventHandler(DGControlErrors_ThemeChanged);

            Configure();
        }
        /// <summary>
        /// Applies style settings: through a Configuring handler when one is attached, otherwise
        /// from the current user's registry.
        /// </summary>
        public void Configure()
        {
            OnConfiguring(new ConfigurationEventArgs());
        }
        public delegate void ConfigurationEventHandler(object Sender, ConfigurationEventArgs args);
        public event ConfigurationEventHandler Configuring;
        /// <summary>
        /// A Configuring handler fills args.ConfigArgs, which are then applied as they are. With no
        /// handler, null makes LoadEAListViewStyleSetting read the registry instead. The
        /// constructor calls this before outside code can subscribe, so handlers attached later
        /// take effect only when Configure is called again.
        /// </summary>
        protected virtual void OnConfiguring(ConfigurationEventArgs args)
        {
            if (Configuring != null)
            {
                Configuring(this, args);
                LoadEAListViewStyleSetting(args);
            }
            else
            {
                LoadEAListViewStyleSetting(null);
            }
        }

        /// <summary>
        /// Named settings: RowDrawingStyle or ListDrawingStyle (RowDrawingStyles),
        /// ColumnDrawingStyle (ColumnDrawingStyles) and EnableHotRowTracking (bool). Values must be
        /// of exactly those types, because they are unboxed with casts.
        /// </summary>
        public class ConfigurationEventArgs : EventArgs
        {
            public Dictionary<string, object> ConfigArgs = new Dictionary<string, object>();
        }

        /// <summary>
        /// Applies style settings. With null args, it first builds them from three values under a
        /// key in the current user's registry hive. Any failure there, including a missing key, is
        /// swallowed and the current styles stay. Keys absent from the dictionary leave the
        /// matching property unchanged, and RowDrawingStyle is applied after ListDrawingStyle, so
        /// it wins when both are given.
        /// </summary>
        private void LoadEAListViewStyleSetting(ConfigurationEventArgs args)
        {
            if (args == null)
            {
                args = new ConfigurationEventArgs();

                int iRead;
                try
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Contoso Software\\NET\\e-automate\\ListDialogs");
                    if (key != null)
                    {
                        object oStyle = key.GetValue("ListViewStyle");
                        object oColStyle = key.GetValue("UseColGridlines");
                        object oHotTrackStyle = key.GetValue("UseHotTracking");
                        key.Close();

                        // ListViewStyle: a missing value means 2 (LINE), 0 means NONE, and any
                        // other number means BAR. A non-numeric value fails TryParse, which sets
                        // the out value to 0, so it maps to NONE.
                        int ListViewStyle = 2;
                        if (oStyle != null)
                            int.TryParse(oStyle.ToString(), out ListViewStyle);
                        switch (ListViewStyle)
                        {
                            case 0:
                                args.ConfigArgs.Add("RowDrawingStyle", RowDrawingStyles.NONE);
                                break;
                            case 2:
                                args.ConfigArgs.Add("RowDrawingStyle", RowDrawingStyles.LINE);
                                break;
                            default:
                                args.ConfigArgs.Add("RowDrawingStyle", RowDrawingStyles.BAR);
                                break;
                        }

                        // UseColGridlines: 1 gives column lines, any other value none.
                        // UseHotTracking can only switch hot tracking on; a value other than 1
                        // leaves it as it was.
                        if (oColStyle != null)
                        {
                            iRead = 0;
                            int.TryParse(oColStyle.ToString(), out iRead);
                            if (iRead == 1)
                                args.ConfigArgs.Add("ColumnDrawingStyle", ColumnDrawingStyles.LINE);
                            else
                                args.ConfigArgs.Add("ColumnDrawingStyle", ColumnDrawingStyles.NONE);
                        }

                        if (oHotTrackStyle != null)
                        {
                            iRead = 0;
                            int.TryParse(oHotTrackStyle.ToString(), out iRead);
                            if (iRead == 1)
                                args.ConfigArgs.Add("EnableHotRowTracking", true);
                        }
                    }
                }
                catch
                {
                }
            }
            if (args.ConfigArgs.ContainsKey("ListDrawingStyle"))
                this.RowDrawingStyle = (RowDrawingStyles)args.ConfigArgs["ListDrawingStyle"];

            if (args.ConfigArgs.ContainsKey("RowDrawingStyle"))
                this.RowDrawingStyle = (RowDrawingStyles)args.ConfigArgs["RowDrawingStyle"];

            if (args.ConfigArgs.ContainsKey("ColumnDrawingStyle"))
                this.ColumnDrawingStyle = (ColumnDrawingStyles)args.ConfigArgs["ColumnDrawingStyle"];

            if (args.ConfigArgs.ContainsKey("EnableHotRowTracking"))
                this.EnableHotRowTracking = (bool)args.ConfigArgs["EnableHotRowTracking"];
        }

        /// <summary>
        /// Raised by Sort(int, enmSortDirection) only when the column or direction changes.
        /// Handlers may rewrite the args' fields, and Sort applies whatever they hold afterwards.
        /// </summary>
        public event SortColumnChangingEventHandler SortColumnChanging;
        public delegate void SortColumnChangingEventHandler(object Sender, SortColumnChangingEventArgs args);
        public class SortColumnChangingEventArgs : EventArgs
        {
            public int iSortColumnNew;
            public enmSortDirection SortDirectionNew;
            public SortColumnChangingEventArgs(int sortColumnNew, enmSortDirection sortDirectionNew)
            {
                iSortColumnNew = sortColumnNew;
                SortDirectionNew = sortDirectionNew;
            }
        }
        protected virtual void OnSortColumnChanging(SortColumnChangingEventArgs args)
        {
            if (SortColumnChanging != null)
            {
                SortColumnChanging(this, args);
            }
        }
        /// <summary>
        /// Theme changes reload style settings from the registry, not from a Configuring handler,
        /// then repaint.
        /// </summary>
        private void DGControlErrors_ThemeChanged(object sender, EventArgs e)
        {
            LoadEAListViewStyleSetting(null);
            Invalidate();
        }
        /// <summary>
        /// Resets geometry and interaction state to "nothing computed". Scroll bar values and
        /// _iLineHeight are left alone, and clearing _bPrepared makes the next PrepareScrollbars
        /// recompute.
        /// </summary>
        private void InitializeValues()
        {
            _iVirtualListSize = 0;
            _iLineWidth = 0;
            _iDrawableWidth = 0;
            _iDrawableHeight = 0;
            _iVisibleStartIndex = -1;
            _iVisibleEndIndex = -1;
            _bColSizing = false;
            _bColMouseDown = false;
            _iHotColumnIndex = -1;
            _iHotRowIndex = -1;
            _iDragColumnMouseOffset = 0;
            _bPrepared = false;
        }
        #endregion
        #region "Private Subs"
        /// <summary>
        /// Recomputes the scroll bars on every layout pass. Passing false stops PrepareScrollbars
        /// from calling PerformLayout and starting another layout pass.
        /// </summary>
        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
        {
            PrepareScrollbars(true, false);
            base.OnLayout(levent);
        }

        /// <summary>
        /// Saves the current scroll position; pair each call with PopScrollLocation.
        /// </summary>
        public void PushScrollLocation()
        {
            _stScrollValues.Push(new KeyValuePair<int, int>(_hsc.Value, _vsc.Value));
        }
        /// <summary>
        /// Restores the last pushed position. The values are applied, the cache is resynced for
        /// them, then the values are applied again, overwriting whatever the resync or the
        /// CacheVirtualRows handler did to the scroll bars. Popping an empty stack throws
        /// InvalidOperationException, and ScrollBar.Value throws if a saved value falls outside a
        /// range that has shrunk since.
        /// </summary>
        public void PopScrollLocation()
        {
            KeyValuePair<int, int> kScrollValue = _stScrollValues.Pop();
            _hsc.Value = kScrollValue.Key;
            _vsc.Value = kScrollValue.Value;
            SyncCacheToView();
            _hsc.Value = kScrollValue.Key;
            _vsc.Value = kScrollValue.Value;
        }
        private void PrepareScrollbars(bool bForce)
        {
            PrepareScrollbars(bForce, true);
        }
        /// <summary>
        /// Decides which scroll bars to show and sizes them. Each bar takes room from the other
        /// dimension, so the checks run twice: a horizontal bar shrinks the height, which may make
        /// a vertical bar necessary, and its width may then require a horizontal bar. With a 300 x
        /// 200 area, 15 px lines, 258 px of columns plus checkbox and 20 rows, data height 315 &gt;
        /// 200 needs a vertical bar. A 17 px bar leaves width 283, still above 258, so no
        /// horizontal bar.
        /// </summary>
        private void PrepareScrollbars(bool bForce, bool bPerformLayout)
        {
            if (!_bPrepared | bForce)
            {
                // To calculate the scrollbars, we need to know the size of the data (as virtualized: X*rowheight, width 
                _iDrawableHeight = DisplayRectangle.Height;
                _iDrawableWidth = DisplayRectangle.Width;

                // A zero-size area (minimized or not yet laid out) returns before _bPrepared is
                // set, so the next call tries again.
                if (_iDrawableHeight < 1 || _iDrawableWidth < 1)
                    return;

                // first up, scroll box not visible, calculate
                _iLineHeight = Font.Height + _iLinePad;
                _iLineWidth = _iCheckBoxWidth;
                for (int i = 0; i < Columns.Count; i++)
                {
                    _iLineWidth += Columns[i].Width;
                }
                _iDataHeight = _iLineHeight * (this.VirtualListSize + 1);
                bool bHorizScroll = false;
                bool bVertScroll = false;

                if (_iLineWidth > _iDrawableWidth)
                {
                    // do we need a horiz scrollbar
                    bHorizScroll = true;
                    // yep, recalc smaller drawable area
                    _iDrawableHeight -= _hsc.Height;
                }
                else
                {
                    // no need for a horiz scroll bar...
                    bHorizScroll = false;
                }
                if (_iDataHeight > _iDrawableHeight)
                {
                    // do we need a vertical scrollbar
                    bVertScroll = true;
                    // yep, recalc smaller drawable area
                    _iDrawableWidth -= _vsc.Width;
                }
                else
                {
                    //no need for a vert scroll bar...
                    bVertScroll = false;
                }
                if (!bHorizScroll && _iLineWidth > _iDrawableWidth)
                {
                    // now we need a horiz scrollbar, after we just now allocated room for a vertical
                    bHorizScroll = true;

                    // yep, recalc smaller drawable area
                    _iDrawableHeight -= _hsc.Height;
                }
                if (!bVertScroll && _iDataHeight > _iDrawableHeight)
                {
                    bVertScroll = true;
                    // yep, recalc smaller drawable area
                    _iDrawableWidth -= _vsc.Width;
                }

                // now that we know all the facts, adjust scrollbars accordingly
                if (bHorizScroll && _iDrawableWidth > 0)
                {
                    // A bar that becomes visible starts at its minimum, so a stale value from when
                    // it was last shown is not kept.
                    if (!DG.Controls.Utils.ControlStateVisible(_hsc))
                    {
                        _hsc.Value = _hsc.Minimum;
                        _hsc.Visible = true;
                        Invalidate(_hsc.Bounds);
                    }
                    // Coerce the scrollbars to fit the shrinking box (width)
                    int iVal = _iDrawableWidth;
                    _hsc.Minimum = 0;
                    // Maximum equals the total line width, since the two drawable-width terms
                    // cancel, and LargeChange is the visible width. The largest value a user can
                    // reach, Maximum - LargeChange + 1, is therefore _iLineWidth - _iDrawableWidth
                    // + 1.
                    _hsc.Maximum = _iLineWidth - _iDrawableWidth + iVal;
                    _hsc.SmallChange = _iLineHeight;
                    _hsc.LargeChange = iVal;
                }
                else
                {
                    if (DG.Controls.Utils.ControlStateVisible(_hsc))
                    {
                        // Hiding a bar leaves its old area unpainted, so that area is invalidated,
                        // grown by 2 px to cover the border.
                        Rectangle InvalidRect = _hsc.Bounds;
                        _hsc.Visible = false;
                        InvalidRect.Inflate(2, 2);
                        Invalidate(InvalidRect);
                    }
                }
                if (bVertScroll && _iDrawableHeight > 0)
                {
                    if (!DG.Controls.Utils.ControlStateVisible(_vsc))
                    {
                        _vsc.Value = _vsc.Minimum;
                        _vsc.Visible = true;
                        Invalidate(_vsc.Bounds);
                    }
                    // Coerce the scrollbars to fit the shrinking box (height)
                    int iVal = Math.Max(_iDrawableHeight - _iLineHeight, _iLineHeight * 2);
                    _vsc.Minimum = 0;
                    // LargeChange is one screen minus a line, but never below two lines. With data
                    // height 315, drawable height 200 and 15 px lines, LargeChange is 185 and
                    // Maximum is 315 - 200 + 185 = 300. The largest reachable value is 300 - 185 +
                    // 1 = 116: data height minus drawable height, plus one.
                    _vsc.Maximum = _iDataHeight - _iDrawableHeight + iVal;
                    _vsc.SmallChange = _iLineHeight;
                    _vsc.LargeChange = iVal;
                }
                else
                {
                    if (DG.Controls.Utils.ControlStateVisible(_vsc))
                    {
                        Rectangle InvalidRect = _vsc.Bounds;
                        _vsc.Visible = false;
                        InvalidRect.Inflate(2, 2);
                        Invalidate(InvalidRect);
                    }
                }
                // Layout is skipped when the call comes from OnLayout itself.
                if (bPerformLayout)
                    PerformLayout();
            }
            // Marked as prepared even when no recalculation was requested, so later unforced calls
            // are no-ops.
            _bPrepared = true;
        }

        /// <summary>
        /// Every resize recomputes the scroll bars and repaints. Failures go to
        /// DGControlErrors.OnError instead of propagating, and the base Resize still runs.
        /// </summary>
        protected override void OnResize(System.EventArgs eventargs)
        {
            try
            {
                PrepareScrollbars(true);
                Invalidate();
            }
            catch (Exception e)
            {
                DGControlErrors.OnError(this, e);
            }
            base.OnResize(eventargs);
        }

        /// <summary>
        /// Marks Up, Down, PageUp and PageDown as input keys, so they reach OnKeyDown instead of
        /// being taken for dialog navigation.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            try
            {
                Keys keyCode = e.KeyCode;
                if ((keyCode == Keys.PageUp) |
                    (keyCode == Keys.PageDown) |
                    (keyCode == Keys.Up) |
                    (keyCode == Keys.Down))
                {
                    e.IsInputKey = true;
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Moves the current row for navigation keys and updates the selection. Home/End jump to
        /// the first or last row and arrows move one row. PageUp/PageDown jump to the top or bottom
        /// visible row, or a screen further if already there. With MultiSelect and Shift held, the
        /// range from the anchor _iStartIndex to the new row grows or shrinks; otherwise the
        /// selection moves to the new row. Each GetRowForIndex call may scroll the view to bring
        /// its row into the cache.
        /// </summary>
        private void KeySelection(Keys KeyCode, Keys Modifiers)
        {
            try
            {
                // Scrolling up by one line
                int iTransVert = 0;
                ListRow aRow = null;
                int iOldIndex = 0;
                int iNewIndex = 0;
                int iDir = 0;

                switch (KeyCode)
                {
                    case Keys.PageUp:
                    case Keys.Up:
                        iDir = -1;
                        break;

                    case Keys.PageDown:
                    case Keys.Down:
                        iDir = 1;
                        break;

                    // Home/End with MultiSelect and Shift selects every row from the anchor to the
                    // start or end of the list, one at a time, each lookup scrolling as needed.
                    // Without Shift, the anchor moves to the target and only the old and new
                    // single selections are repainted.
                    case Keys.Home:
                    case Keys.End:
                        try
                        {
                            ProtectedStateChange = true;
                            iNewIndex = _iCurrentIndex;
                            if (KeyCode == Keys.Home)
                            {
                                _iCurrentIndex = 0;
                            }
                            else
                            {
                                _iCurrentIndex = _iVirtualListSize - 1;
                            }
                            ListRow it = GetRowForIndex(_iCurrentIndex);
                            if (it != null)
                            {
                                if (_bMultiSelect && ((ModifierKeys & Keys.Shift) == Keys.Shift))
                                {
                                    SelectedRows.Clear();
                                    if (KeyCode == Keys.Home)
                                    {
                                        for (int i = _iStartIndex; i >= 0; i--)
                                        {
                                            GetRowForIndex(i).Selected = true;
                                        }
                                    }
                                    else if (KeyCode == Keys.End)
                                    {
                                        for (int i = _iStartIndex; i < _iVirtualListSize; i++)
                                        {
                                            GetRowForIndex(i).Selected = true;
                                        }
                                    }
                                    Invalidate();
                                }
                                else
                                {
                                    _iStartIndex = _iCurrentIndex;
                                    Rectangle rcInvalidate = Rectangle.Empty;
                                    // When exactly one row was selected before, the repaint
                                    // rectangle spans the old and new rows, grown by 2 px
                                    // vertically.
                                    if (SelectedRows.Count == 1)
                                        rcInvalidate = ((ListRowInternal)SelectedRows[0]).RowBounds;
                                    SelectedRows.Clear();
                                    if (rcInvalidate != Rectangle.Empty)
                                    {
                                        rcInvalidate = Rectangle.Union(rcInvalidate, ((ListRowInternal)it).RowBounds);
                                        rcInvalidate.Inflate(0, 2);
                                    }
                                    it.Selected = true;
                                    Invalidate(rcInvalidate);
                                }
                                // Raised once here, because ProtectedStateChange silenced the
                                // per-row raises.
                                OnSelectedIndexChanged();
                            }
                        }
                        finally
                        {
                            ProtectedStateChange = false;
                        }
                        return;
                }
                if (iDir != 0)
                {
                    if (SelectedRows.Count >= 1)
                    {
                        // If the current row lies strictly between the first and last cached rows,
                        // the jump goes to that edge row. If it already is an edge row, or nothing
                        // is cached, it moves a screen minus one line: with 200 px and 15 px lines
                        // that is 13 - 1 = 12 rows.
                        if ((KeyCode == Keys.PageUp | KeyCode == Keys.PageDown))
                        {
                            if (CachedRows != null && CachedRows.Count > 0 &&
                                CachedRows[0].Index != _iCurrentIndex && CachedRows[CachedRows.Count - 1].Index != _iCurrentIndex)
                            {
                                if (KeyCode == Keys.PageUp)
                                {
                                    iTransVert = CachedRows[0].Index - _iCurrentIndex;
                                }
                                else if (KeyCode == Keys.PageDown)
                                {
                                    iTransVert = CachedRows[CachedRows.Count - 1].Index - _iCurrentIndex;
                                }
                            }
                            else
                                iTransVert = ((_iDrawableHeight / _iLineHeight) - 1) * iDir;
                        }
                        else
                            iTransVert = iDir;

                        iOldIndex = _iCurrentIndex;
                        iNewIndex = iOldIndex + iTransVert;
                    }
                    else
                    {
                        iNewIndex = 0; // if nothing is selected, go 1 position into the range.
                    }
                    // Clamps to 0..VirtualListSize-1. On an empty list this yields -1,
                    // GetRowForIndex returns null, and nothing changes.
                    if (iNewIndex < 0)
                        iNewIndex = 0;
                    else if (iNewIndex >= _iVirtualListSize)
                        iNewIndex = _iVirtualListSize - 1;

                    aRow = GetRowForIndex(iNewIndex, true);
                    if (aRow != null)
                    {
                        try
                        {
                            ProtectedStateChange = true;
                            // Region of the old selection, captured before any change, so the
                            // final union repaints both rows losing selection and rows gaining it.
                            Region rc = this.SelectedRegion();
                            _iCurrentIndex = iNewIndex;
                            // Modifiers comes from the key event, while the range test below reads
                            // the live ModifierKeys. Without Shift in the event, the selection is
                            // cleared and the anchor moves to the new row.
                            if (Modifiers != Keys.Shift)
                            {
                                SelectedRows.Clear();
                                _iStartIndex = iNewIndex;
                            }
                            if (_bMultiSelect && ((ModifierKeys & Keys.Shift) == Keys.Shift))
                            {
                                // Back on the anchor: unselects everything between the previous
                                // row and the anchor, leaving the anchor itself selected.
                                if (_iStartIndex == _iCurrentIndex)
                                {
                                    // No rows selected
                                    if (iDir < 0)
                                    {
                                        for (int i = iOldIndex; i > _iStartIndex; i--)
                                        {
                                            GetRowForIndex(i).Selected = false;
                                        }
                                    }
                                    else
                                    {
                                        for (int i = iOldIndex; i < _iStartIndex; i++)
                                        {
                                            GetRowForIndex(i).Selected = false;
                                        }
                                    }
                                }
                                else if (_iStartIndex < _iCurrentIndex)
                                {
                                    // Range below the anchor. If the previous row was above the
                                    // anchor, the range has crossed over, so the rows above the
                                    // anchor are unselected first and counting restarts at the
                                    // anchor. Example: anchor 5 with rows 5..7 selected; Up moves
                                    // to 6 and unselects row 7, while Down instead selects row 8.
                                    if (iOldIndex < _iStartIndex)
                                    {
                                        for (int i = iOldIndex; i < _iStartIndex; i++)
                                        {
                                            GetRowForIndex(i).Selected = false;
                                        }
                                        iOldIndex = _iStartIndex;
                                    }
                                    if (iDir < 0)
                                    {
                                        for (int i = iOldIndex; i > iNewIndex; i--)
                                        {
                                            // Row is selected, and you're going up, deselect
                                            GetRowForIndex(i).Selected = false;
                                        }
                                    }
                                    else
                                    {
                                        for (int i = iOldIndex + 1; i <= iNewIndex; i++)
                                        {
                                            // Row isn't selected and you're going down, select
                                            GetRowForIndex(i).Selected = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Mirror case for a range above the anchor: a crossing from
                                    // below is undone first, moving down unselects rows, and
                                    // moving up selects them.
                                    if (iOldIndex > _iStartIndex)
                                    {
                                        for (int i = iOldIndex; i > _iStartIndex; i--)
                                        {
                                            GetRowForIndex(i).Selected = false;
                                        }
                                        iOldIndex = _iStartIndex;
                                    }
                                    if (iDir > 0)
                                    {
                                        for (int i = iOldIndex; i < iNewIndex; i++)
                                        {
                                            GetRowForIndex(i).Selected = false;
                                        }
                                    }
                                    else
                                    {
                                        for (int i = iOldIndex - 1; i >= iNewIndex; i--)
                                        {
                                            GetRowForIndex(i).Selected = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // When Shift was not in the event's modifiers the selection was
                                // just cleared, so this toggle selects the new row.
                                aRow.Selected = !aRow.Selected;
                            }
                            rc.Union(this.SelectedRegion());
                            Invalidate(rc);
                            OnSelectedIndexChanged();
                        }
                        finally
                        {
                            ProtectedStateChange = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DGControlErrors.OnError(this, e);
            }
        }
        /// <summary>
        /// Repaint region for the current selection: the union of each selected row's
        /// InvalidationBounds when fewer than 20 rows are selected, otherwise the whole display
        /// area. Bounds come from the last paint, so rows not drawn since then contribute stale or
        /// empty rectangles.
        /// </summary>
        private Region SelectedRegion()
        {
            Region oReg = new Region(Rectangle.Empty);

            if (SelectedRows.Count < 20)
            {
                foreach (ListRow oRow in SelectedRows)
                {
                    oReg.Union(((ListRowInternal)oRow).InvalidationBounds);
                }
            }
            else
            {
                oReg.Union(this.DisplayRectangle);
            }
            return oReg;
        }
        /// <summary>
        /// With one row selected, the context-menu key is turned into a synthetic right-button
        /// mouse up at the first field's left edge, one line below its top. MouseUp handlers that
        /// show a context menu then get a point tied to that row.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Apps && SelectedRows.Count == 1)
            {
                //post a showContext menu, aka right mouse button up at row 0, first field + 1 line offset
                this.OnMouseUp(new MouseEventArgs(MouseButtons.Right, 1, SelectedRows[0].Fields[0].Bounds.Location.X, SelectedRows[0].Fields[0].Bounds.Location.Y + _iLineHeight, 0));
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Lets outside code run the same key handling as a real key press.
        /// </summary>
        [Obsolete("We may get rid of this function.")]
        public void DoKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        /// <summary>
        /// Order matters: type-ahead search first, then navigation, then Space toggles the check on
        /// every selected row. GetKeyPress produces no search character for Space, so Space never
        /// starts a search. Each toggle goes through the row's Checked setter, raising RowCheck and
        /// RowChecked per row. Errors are reported, and the base KeyDown runs in every case.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                this.HandleKeyPress(this.GetKeyPress(e));
                this.KeySelection(e.KeyCode, e.Modifiers);
                if (CheckBoxes && e.KeyCode == Keys.Space && e.Modifiers == Keys.None && SelectedRows.Count > 0)
                {//select all the check boxes with the space bar!
                    for (int iSel = 0; iSel < SelectedRows.Count; iSel++)
                    {
                        ListRowInternal olrSel = (ListRowInternal)SelectedRows[iSel];
                        olrSel.Checked = !olrSel.Checked;
                    }
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            finally
            {
                base.OnKeyDown(e);
            }
        }
        /// <summary>
        /// Turns a key into a type-ahead character. Letters A-Z (key values 65-90) without Ctrl or
        /// Alt become lowercase unless Shift is held, and top-row digits pass through unchanged.
        /// Numeric keypad digits 96-105 are shifted down by 48, so keypad 3 (99) becomes '3' (51).
        /// A produced character suppresses the KeyPress event; other keys return null.
        /// </summary>
        private KeyPressEventArgs GetKeyPress(KeyEventArgs e)
        {
            char keyChar = '\0';

            if (e.KeyValue >= 65 && e.KeyValue <= 90)
            {
                if (!e.Control & !e.Alt)
                {
                    if (e.Shift)
                        keyChar = (char)e.KeyValue;
                    else
                        keyChar = (char)(e.KeyValue + 32);
                }
            }
            else if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                keyChar = (char)e.KeyValue;
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
            {
                keyChar = (char)(e.KeyValue - 48);
            }

            if (keyChar != '\0')
            {
                e.SuppressKeyPress = true;
                return new KeyPressEventArgs(keyChar);
            }
            return null;
        }

        /// <summary>
        /// Milliseconds allowed between keystrokes before type-ahead starts a new search string.
        /// </summary>
        private const int SearchResetTime = 800;
        /// <summary>
        /// Time of the previous type-ahead key; the list below holds the keystrokes gathered so far
        /// for the search string.
        /// </summary>
        private DateTime dtLastKey = DateTime.Now;
        private List<KeyPressEventArgs> _lstSearchKeys = new List<KeyPressEventArgs>();
        /// <summary>
        /// Builds the type-ahead string from printable ASCII keys. A key within 800 ms of the
        /// previous one is appended; otherwise it starts a new string. Every key triggers a search.
        /// Example: 'a' then 'b' 300 ms later searches "ab", and 'c' a second after that searches
        /// "c". Null args (non-character keys) are ignored and do not update the timer.
        /// </summary>
        protected void HandleKeyPress(KeyPressEventArgs e)
        {
            if (e == null)
                return;
            DateTime dtNow = DateTime.Now;
            if (e.KeyChar >= ' ' && e.KeyChar <= '~')
            {
                if (dtNow.Subtract(dtLastKey).TotalMilliseconds < SearchResetTime)
                {
                    _lstSearchKeys.Add(e);
                    SendSearchString();
                }
                else
                {
                    _lstSearchKeys.Clear();
                    _lstSearchKeys.Add(e);
                    SendSearchString();
                }
                dtLastKey = dtNow;
            }
        }

        /// <summary>
        /// Joins the collected key characters in order and hands the string to OnSearchString.
        /// </summary>
        private void SendSearchString()
        {
            StringBuilder sSearch = new StringBuilder();
            KeysConverter kc = new KeysConverter();
            foreach (KeyPressEventArgs k in _lstSearchKeys)
            {
                sSearch.Append(k.KeyChar);
            }
            OnSearchString(sSearch.ToString());
        }

        /// <summary>
        /// Row where a chain of Shift-clicks began; -1 after any click without Shift.
        /// </summary>
        private int iShiftStartIndex = -1;
        /// <summary>
        /// Looks up a row by absolute index, scrolling it into view if needed.
        /// </summary>
        private ListRow GetRowForIndex(int Index)
        {
            return GetRowForIndex(Index, true);
        }
        /// <summary>
        /// Translates an absolute index into a cache slot: with rows 40..52 cached, index 45 is
        /// CachedRows[5]. For an index outside the cache with bScrollTo true, VScrollTo scrolls
        /// there and refills the cache, then the slot is recomputed. Negative indexes, a cache that
        /// is still null, or a row still outside the cache give null.
        /// </summary>
        private ListRow GetRowForIndex(int Index, bool bScrollTo)
        {
            if (Index >= 0)
            {
                int iCacheIndex = Index - _iVisibleStartIndex;
                if (iCacheIndex < 0 || (CachedRows != null && iCacheIndex >= CachedRows.Count))
                {
                    if (bScrollTo)
                    {
                        VScrollTo(Index);
                        iCacheIndex = Index - _iVisibleStartIndex;
                    }
                }
                if (iCacheIndex >= 0 && CachedRows != null && iCacheIndex < CachedRows.Count)
                {
                    return CachedRows[iCacheIndex];
                }
            }
            return null;
        }
        /// <summary>
        /// Type-ahead only works on a sorted list. Rows are compared by the lowercased text of the
        /// sort column's field, and the ordered FindRow search returns the exact or nearest row.
        /// That row becomes the only selection and is scrolled into view.
        /// </summary>
        protected virtual void OnSearchString(string sSearch)
        {
            if (_iSortColumn >= 0)
            {
                sSearch = sSearch.ToLower();
                ListRow oOrderedLookupRow = FindRow(new FindCriteriaOrdered(
                    delegate (ListRow cmp)
                    {
                        return cmp.Fields[SortDataIndex].Text.ToLower().CompareTo(sSearch);
                    }), true);

                if (oOrderedLookupRow != null)
                {
                    SelectedRows.Clear();
                    oOrderedLookupRow.Selected = true;
                    VScrollTo(oOrderedLookupRow.Index);
                }
            }
        }
        /// <summary>
        /// Scrolls for wheel input. The horizontal bar is used when it is visible and either there
        /// is no vertical bar, or the mouse is in the header line or below the horizontal bar's
        /// top; each event moves one SmallChange regardless of delta size. Vertical scrolling
        /// accumulates deltas until a full notch (SystemInformation.MouseWheelScrollDelta), then
        /// moves one line per notch. Both clamp to Maximum - LargeChange + 1, the largest value a
        /// user can reach.
        /// </summary>
        protected void HandleMouseWheel(MouseEventArgs e)
        {
            try
            {
                int iMaxVert = 0;
                int iValue = 0;
                int iVTransV = 0;

                if (_hsc.Visible && (!_vsc.Visible || (e.Y > _hsc.Top || e.Y < _iLineHeight)))
                { // or if the mouse is over the horiz scrollbar!
                    iValue = _hsc.Value + (_hsc.SmallChange * -Math.Sign(e.Delta));
                    iMaxVert = _hsc.Maximum - _hsc.LargeChange;
                    if (iValue >= _hsc.Minimum && iValue <= iMaxVert)
                    {
                        _hsc.Value = iValue;
                    }
                    else
                    {
                        if (iValue > iMaxVert)
                        {
                            _hsc.Value = iMaxVert + 1;
                        }
                        else
                        {
                            _hsc.Value = _hsc.Minimum;
                        }
                    }
                    Invalidate();
                }
                else if (_vsc.Visible)
                {
                    // With a 120 notch, +120 gives -1 * SmallChange, one line up, and -240 gives
                    // two lines down. After a step the accumulator is reset, dropping any
                    // remainder.
                    _iMouseWheelDelta += e.Delta;
                    if (Math.Abs(_iMouseWheelDelta) >= SystemInformation.MouseWheelScrollDelta)
                    {
                        iVTransV = -(1 * (_iMouseWheelDelta / SystemInformation.MouseWheelScrollDelta));
                        _iMouseWheelDelta = 0;
                        iVTransV *= _vsc.SmallChange;
                        if (iVTransV < 0)
                        { // Scroll up
                            if ((_vsc.Value + iVTransV) > _vsc.Minimum)
                            {
                                _vsc.Value = _vsc.Value + iVTransV;
                            }
                            else
                            {
                                _vsc.Value = _vsc.Minimum;
                            }
                        }
                        else
                        { // Scroll down
                            iMaxVert = _vsc.Maximum - _vsc.LargeChange;
                            if ((_vsc.Value + iVTransV) < iMaxVert)
                            {
                                _vsc.Value = _vsc.Value + iVTransV;
                            }
                            else
                            {
                                _vsc.Value = iMaxVert + 1;
                            }
                        }
                        // Setting Value in code does not raise Scroll, so the repaint is requested
                        // here; the paint then resyncs the cache to the new position.
                        Invalidate();
                    }
                }
                else
                {
                    _iMouseWheelDelta = 0;
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }
        /// <summary>
        /// Wheel input over the list itself.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            HandleMouseWheel(e);
            // do our default scrolling
            base.OnMouseWheel(e);
        }
        private void vsc_MouseWheel(object sender, MouseEventArgs e)
        {
            // handle the wheel event!
            HandleMouseWheel(e);
        }
        /// <summary>
        /// Subscribes to the new parent's wheel and Disposed events. Unsubscribing first keeps the
        /// subscriptions single if the control leaves a parent and later returns to it.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            if (Parent != null)
            {
                UnhookFromParentEvents(Parent);
                Parent.MouseWheel += new MouseEventHandler(Parent_MouseWheel);
                Parent.Disposed += new EventHandler(Parent_Disposed);
            }
            base.OnParentChanged(e);
        }
        private void UnhookFromParentEvents(object oParent)
        {
            ((Control)oParent).MouseWheel -= new MouseEventHandler(Parent_MouseWheel);
            ((Control)oParent).Disposed -= new EventHandler(Parent_Disposed);
        }
        /// <summary>
        /// Drops the subscriptions when the parent goes away.
        /// </summary>
        private void Parent_Disposed(object sender, EventArgs e)
        {
            UnhookFromParentEvents(sender);
        }
        private void Parent_MouseWheel(object sender, MouseEventArgs e)
        {
        }
        private void hsc_MouseWheel(object sender, MouseEventArgs e)
        {// handle wheel from hsc
            HandleMouseWheel(e);
        }
        /// <summary>
        /// A scroll that changed the value repaints, and OnPaint resyncs the cache to the new
        /// offset.
        /// </summary>
        private void vsc_Scroll(object sender, ScrollEventArgs e)
        {// handle vscroll
            try
            {
                if (e.NewValue - e.OldValue != 0)
                {
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
        }
        private void hsc_Scroll(object sender, ScrollEventArgs e)
        {
            // handle hscroll
            try
            {
                if (e.NewValue - e.OldValue != 0)
                {
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }
        /// <summary>
        /// On a data row, toggles the row's check when checkboxes and CheckRowOnDoubleClick are on
        /// and the pointer is over a data column rather than the checkbox column. The base
        /// DoubleClick is raised only when a data row is under the pointer, not for the header or
        /// empty space.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            Point ptMouse = PointToClient(MousePosition);
            int index = GetRowIndexAt(ptMouse.Y);
            if (index >= 0)
            {
                if (GetColumnIndexAt(ptMouse.X) > -1 &&
                    this.CheckBoxes && this.CheckRowOnDoubleClick)
                {
                    ListRow lr = GetRowForIndex(index);
                    lr.Checked = !lr.Checked;
                }
                base.OnDoubleClick(e);
            }
        }

        /// <summary>
        /// Finishes a header press. The previous floating-header area is always repainted. For a
        /// left release after pressing a header, ColumnClick is raised. Then, if reordering is
        /// allowed and a drop marker is set, the dragged column moves to the marked slot;
        /// otherwise, releasing over the same header sorts by it, toggling direction when it
        /// already is the sort column. Mouse state is reset and capture is released in every case.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                Region rcInvalidate = new Region(Rectangle.Empty);
                rcInvalidate.Union(GetDragColPreviousRegion);
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (_bColMouseDown)
                    {
                        if (_iHotColumnIndex > -1)
                        {
                            OnColumnClick(new ColumnClickEventArgs(_iHotColumnIndex));
                            if (this.AllowColumnReorder && IndicatedColumns.Count > 0)
                            {
                                bool bInvRec = false;

                                foreach (ListColumnInternal lc in IndicatedColumns)
                                {
                                    if (lc.Indicator == ColumnIndicator.InsertLeft ||
                                        (lc.Indicator == ColumnIndicator.InsertRight && _iHotColumnIndex > -1))
                                    {
                                        // The target display slot is the marked column's slot,
                                        // plus one for a right-side marker, minus one if the
                                        // dragged column currently sits to its left, since taking
                                        // it out shifts the rest. With A0 B1 C2 D3, dropping A
                                        // right of C gives 2 + 1 - 1 = 2, so B C A D. Dropping D
                                        // left of B gives 1, so A D B C.
                                        ListColumnInternal oLci = (ListColumnInternal)Columns[_iHotColumnIndex];
                                        int iNew = lc.DisplayIndex;
                                        if (lc.Indicator == ColumnIndicator.InsertRight)
                                            iNew++;
                                        if (oLci.DisplayIndex < iNew)//move dragging col to the left
                                            iNew--;

                                        if (iNew > -1 && iNew < Columns.Count)
                                        {
                                            oLci.DisplayIndex = iNew;
                                            bInvRec = true;
                                        }
                                        // Repaints from the leftmost of the two columns across the
                                        // whole row area, since every column after it may have
                                        // moved.
                                        if (bInvRec)
                                        {//invalidate a huge rectangle to get everything
                                            Rectangle rcInv = oLci.Bounds;
                                            rcInv.X = Math.Min(oLci.Bounds.X, lc.Bounds.X); //its left of here
                                            rcInv.Height = _iDrawableHeight;
                                            rcInv.Width += _iDrawableWidth;
                                            rcInv.Inflate(2, 2);
                                            rcInvalidate.Union(rcInv);
                                        }
                                        lc.Indicator = ColumnIndicator.Default;
                                        break;
                                    }
                                }
                                // The header row bounds are added so the marker disappears.
                                rcInvalidate.Union(InvalidateRow(RowIndex_Columns, true));
                            }
                            else if (GetRowIndexAt(e.Y) == RowIndex_Columns && GetColumnIndexAt(e.X, e.Y) == _iHotColumnIndex)
                            {
                                Sort(_iHotColumnIndex, true);
                            }
                        }
                    }
                    ReleaseMouseStates();
                }
                else
                {
                    ReleaseMouseStates();
                }
                Invalidate(rcInvalidate);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            finally
            {
                Capture = false;
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Release all mouse states, no additional stuff done for dragging etc
        /// </summary>
        private void ReleaseMouseStates()
        {
            IndicatedColumns.Clear();
            DraggingColumns.Clear();
            _bColMouseDown = false;
            _bColSizing = false;
            _bRowDragging = false;
            _bRowMouseDown = false;
            _ptMouseMovePrev = Point.Empty;
        }

        /// <summary>
        /// Even a drop that throws resets the mouse flags, so a later move is not taken for a
        /// continuing drag.
        /// </summary>
        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
        {
            try
            {
                base.OnDragDrop(drgevent);
            }
            finally
            {
                ReleaseMouseStates();
            }
        }

        /// <summary>
        /// Autosizes every column in data order.
        /// </summary>
        public void AutosizeColumns()
        {
            for (int i = 0; i < Columns.Count; i++)
                AutosizeColumn(i);
        }

        /// <summary>
        /// Sets a column's width to the widest of its header text and the texts of the currently
        /// cached rows, each measured with the control font plus 8 px. Only cached rows are
        /// measured, not the whole virtual list, and the cache is synced first if it is empty.
        /// iColumnIndex is the column's data position and indexes each row's Fields directly.
        /// </summary>
        public void AutosizeColumn(int iColumnIndex)
        {
            ListColumnInternal olc = (ListColumnInternal)Columns[iColumnIndex];
            Rectangle r = olc.Bounds;
            int Buffer = 8;
            int iMaxWidth = TextRenderer.MeasureText(olc.Text, Font).Width + Buffer;
            string s = "";

            if (CachedRows == null)
                SyncCacheToView();

            for (int j = 0; CachedRows != null && j < CachedRows.Count; j++)
            {
                s = ((ListRowInternal)CachedRows[j]).Fields[iColumnIndex].Text;
                iMaxWidth = Math.Max(iMaxWidth, TextRenderer.MeasureText(s, Font).Width + Buffer);
            }
            olc.Width = iMaxWidth;
            // Bounds is a field on ListColumnInternal, so its Width can be changed in place; a
            // property would hand back a copy.
            olc.Bounds.Width = iMaxWidth;
            // Repaints from the column's left edge across the row area, since columns to the right
            // shift, then recomputes the scroll bars for the new total width.
            r.Width += _iDrawableWidth;
            r.Height = _iDrawableHeight;
            Invalidate(r);
            PrepareScrollbars(true);
        }
        /// <summary>
        /// Handles presses. A single left click while OnMouseMove shows the split cursor starts a
        /// resize. On the header, a double-click on a divider autosizes the column; otherwise the
        /// press marks the header and, when reordering is allowed, starts a possible drag. On a
        /// row, a click on the checkbox column toggles the check, and any other click updates the
        /// selection by the Shift and Ctrl rules.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                Focus();
                Capture = true;
                _bColMouseDown = false;
                _ptMouseDown = e.Location;
                if (e.Clicks == 1 && Cursor == Cursors.VSplit && e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    _bColSizing = true;
                }
                else
                {
                    int ind = GetRowIndexAt(e.Y);
                    if (ind == RowIndex_Columns && e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (e.Clicks == 2 && _iHotColumnIndex > -1 && Cursor == Cursors.VSplit)
                        {
                            AutosizeColumn(_iHotColumnIndex);
                        }
                        else if (_iHotColumnIndex > -1)
                        {
                            _bColMouseDown = true;
                            if (AllowColumnReorder)
                            {
                                _iDragColumnMouseOffset = e.X - ((ListColumnInternal)Columns[_iHotColumnIndex]).Bounds.X;
                                DraggingColumns.Add(Columns[_iHotColumnIndex]);
                            }
                        }
                    }
                    else if (ind != RowIndex_Error)
                    {
                        ListRow lit = GetRowForIndex(ind);
                        if (lit == null)
                        {
                            // A row index with no cached row ends processing without raising
                            // MouseDown.
                            return;
                        }
                        // Now for the row hit
                        _bRowMouseDown = true;
                        // The press point is stored again as the base for the row-drag threshold.
                        // The checkbox test that follows uses client pixels from the left edge: x
                        // must be below the inner width plus both buffers, e.g. 10 + 12 = 22.
                        _ptMouseDown = e.Location;
                        // check if its a check!
                        if (!ReadOnly && CheckBoxes && e.X < (_iCheckBoxWidth + (_iCheckBoxBuffer * 2)))
                        {
                            // hit the checkbox, check it!
                            lit.Checked = !lit.Checked;
                            // Checking a selected row applies the same state to every selected row
                            // and leaves the selection alone.
                            if (lit.Selected)
                            {
                                foreach (ListRowInternal row in SelectedRows)
                                {
                                    if (lit != row)
                                    {
                                        row.Checked = lit.Checked;
                                    }
                                }
                                base.OnMouseDown(e);
                                return;
                            }
                        }
                        _iCurrentIndex = ind;
                        // A right-click on a multi-row selection keeps it, so a context menu can
                        // act on all of those rows.
                        if (SelectedRows.Count < 2 || e.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            try
                            {
                                ProtectedStateChange = true;
                                Region rc = this.SelectedRegion();
                                bool bShft = (ModifierKeys & Keys.Shift) == Keys.Shift;
                                if (!bShft)
                                {
                                    iShiftStartIndex = -1;
                                    _iStartIndex = ind;
                                }
                                bool bCtrl = (ModifierKeys & Keys.Control) == Keys.Control;
                                // Shift and Ctrl extend the selection only with MultiSelect on and
                                // something already selected; otherwise the selection is replaced.
                                bool bMultSelected = _bMultiSelect && SelectedRows.Count > 0 && (bShft || bCtrl);
                                bool bNotifyChange = false;

                                if (!bMultSelected)
                                {
                                    SelectedRows.Clear();
                                }
                                // Shift-click selects every row between the last-added selection
                                // and the clicked row; it only adds rows. Example: click 3, then
                                // Shift-click 6; walking from 3 toward 6 and skipping the chain
                                // start 3 selects rows 4, 5 and 6. A following Shift-click on 8
                                // finds last 6 with start 3 below both, so the walk starts at 7
                                // and selects 7 and 8.
                                if (bMultSelected && bShft)
                                {
                                    int iLastIndex = SelectedRows[SelectedRows.Count - 1].Index;
                                    int iCurrIndex = lit.Index;
                                    int iDir = Math.Sign(iCurrIndex - iLastIndex);
                                    if (iShiftStartIndex == -1)
                                        iShiftStartIndex = iLastIndex;

                                    // determine which side of the previously selected pulls out from.
                                    int iShiftIndex = iLastIndex;
                                    if ((iShiftStartIndex < iLastIndex && iShiftStartIndex < iCurrIndex) ||
                                        (iShiftStartIndex > iLastIndex && iShiftStartIndex > iCurrIndex))
                                        iShiftIndex += iDir;
                                    //select rows between
                                    while (iShiftIndex != (iCurrIndex + iDir))
                                    {
                                        if (iShiftIndex != iShiftStartIndex)
                                        {
                                            lit = GetRowForIndex(iShiftIndex);
                                            if (!lit.Selected)
                                            {
                                                lit.Selected = true;
                                                bNotifyChange = true;
                                            }
                                        }
                                        iShiftIndex = iShiftIndex + iDir;
                                    }
                                }
                                else if (bCtrl && !bShft)
                                {
                                    // Ctrl-click toggles just the clicked row.
                                    if (!lit.Selected)
                                    {
                                        lit.Selected = true;
                                        bNotifyChange = true;
                                    }
                                    else
                                    {
                                        lit.Selected = false;
                                        bNotifyChange = true;
                                    }
                                }
                                else if (!lit.Selected)
                                {
                                    lit.Selected = true;
                                    bNotifyChange = true;
                                }
                                // One SelectedIndexChanged for the whole click, since the row
                                // setters stay silent under ProtectedStateChange.
                                if (bNotifyChange)
                                    this.OnSelectedIndexChanged();

                                rc.Union(this.SelectedRegion());
                                Invalidate(rc);
                            }
                            finally
                            {
                                ProtectedStateChange = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Where the floating header was drawn at the previous mouse position, grown by 10 px. It
        /// is empty when no header is being dragged or there is no previous position.
        /// </summary>
        private Rectangle GetDragColPreviousRegion
        {
            get
            {
                if (_ptMouseMovePrev.IsEmpty == false &&
                    DraggingColumns != null && DraggingColumns.Count > 0)
                {
                    Rectangle rcPrev = GetDraggingColumnPosForMousePos((ListColumnInternal)DraggingColumns[0], _ptMouseMovePrev);
                    rcPrev.Inflate(10, 10);
                    return rcPrev;
                }
                else
                    return Rectangle.Empty;
            }
        }
        /// <summary>
        /// Handles moves. The previous floating header and the old hot row are always queued for
        /// repaint, then one mode applies. Resizing sets the column width to mouse x minus its left
        /// edge. A header drag past the threshold places an insert marker. A row press with
        /// AllowDrop starts a row drag once. Otherwise hovering updates the hot row or hot column
        /// and the cursor.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                Region rcInvalidate = new Region(Rectangle.Empty);
                rcInvalidate.Union(GetDragColPreviousRegion);
                _ptMouseMovePrev = e.Location;
                // check for a drag and hot tracking!
                if (_bEnableHotRowTracking && _iHotRowIndex != -1)
                {
                    rcInvalidate.Union(InvalidateRow(_iHotRowIndex, true));
                }
                _iHotRowIndex = -1;

                if (_bColSizing)
                {
                    // Resizing ends if the button was released or no column is hot. Returning here
                    // skips the repaint and the base MouseMove.
                    if (_iHotColumnIndex == -1 || e.Button != System.Windows.Forms.MouseButtons.Left)
                    {
                        _bColSizing = false;
                        return;
                    }
                    ListColumnInternal lc = (ListColumnInternal)Columns[_iHotColumnIndex];
                    int newwidth = e.X - lc.Bounds.X;
                    // Widths of 3 px or less are ignored, so a column cannot collapse to nothing.
                    if (newwidth > 3)
                    {
                        Rectangle r = lc.Bounds;
                        lc.Width = newwidth;
                        lc.Bounds.Inflate(newwidth - lc.Bounds.Width, 0);
                        PrepareScrollbars(true);
                        r.Height = _iDrawableHeight;
                        r.Width += _iDrawableWidth;
                        r.Inflate(2, 2);
                        rcInvalidate.Union(r);
                    }
                }
                else if (_bColMouseDown)
                {
                    if (_iHotColumnIndex > -1)
                    {
                        if (this.AllowColumnReorder && Math.Abs(_ptMouseDown.X - e.X) > _iMoveSensitivity)
                        {
                            if (DraggingColumns != null && DraggingColumns.Count > 0)
                            {
                                Rectangle rcDrag = GetDraggingColumnPosForMousePos((ListColumnInternal)DraggingColumns[0], e.Location);
                                rcDrag.Inflate(10, 10);
                                rcInvalidate.Union(rcDrag);
                            }

                            foreach (ListColumnInternal c in Columns)
                            {
                                Rectangle rect = c.Bounds;
                                // The hit area runs from each header's top down to 120 px past its
                                // bottom (inflate by 60, then shift down 60), so the marker
                                // follows the mouse while it wanders below the header row. The
                                // left half of a header means insert left, the right half insert
                                // right.
                                rect.Inflate(0, 60);
                                rect.Offset(0, 60);
                                if (rect.Contains(e.X - 1, e.Y))
                                {
                                    foreach (ListColumnInternal l in IndicatedColumns)
                                        ((ListColumnInternal)l).Indicator = ColumnIndicator.Default;
                                    IndicatedColumns.Clear();

                                    if (e.X < rect.X + rect.Width / 2)
                                        c.Indicator = ColumnIndicator.InsertLeft;
                                    else
                                        c.Indicator = ColumnIndicator.InsertRight;

                                    IndicatedColumns.Add(c as ListColumn);
                                }
                            }
                            rcInvalidate.Union(ColumnsBounds);
                        }
                    }
                }
                else if (this.AllowDrop && _bRowMouseDown && e.Button == System.Windows.Forms.MouseButtons.Left && !_bRowDragging)
                {

                    // A row drag starts once the mouse has moved more than half a line vertically
                    // from the press; _bRowDragging keeps RowDrag from firing again during the
                    // same press.
                    if (Math.Abs(_ptMouseDown.Y - e.Y) > _iLineHeight / 2)
                    {
                        _bRowDragging = true;
                        OnRowDrag(new ItemDragEventArgs(e.Button, GetRowAt(_ptMouseDown.Y)));
                    }
                }
                else
                {
                    int ind = GetRowIndexAt(e.Y);
                    if (ind == RowIndex_Columns)
                    {
                        // if its on a divider, change the mouse pointer to resize it!
                        _iHotColumnIndex = GetColumnIndexAt(e.X, e.Y);
                        if (_iHotColumnIndex >= 0)
                        {
                            ListColumnInternal c = (ListColumnInternal)Columns[_iHotColumnIndex];
                            int iDivWidth = 4;
                            // The divider grip is a 4 px strip just inside the header's right
                            // edge. Over it the split cursor is shown and processing stops early,
                            // skipping the repaint and the base MouseMove for this move.
                            Rectangle clickRect = new Rectangle(c.Bounds.X + c.Bounds.Width, c.Bounds.Y, iDivWidth, c.Bounds.Height);
                            clickRect.Offset(-iDivWidth, 0);
                            if (clickRect.Contains(e.Location))
                            {
                                this.Cursor = Cursors.VSplit;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Hot tracking remembers the row under the mouse and queues it for
                        // repaint; the header row is never hot.
                        if (_bEnableHotRowTracking)
                        {
                            _iHotRowIndex = ind;
                            rcInvalidate.Union(InvalidateRow(_iHotRowIndex, true));
                        }
                        _iHotColumnIndex = -1;
                    }
                    Cursor = Cursors.Default;
                }
                Invalidate(rcInvalidate);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Selected rows are drawn in different colors with and without focus, so focus changes
        /// repaint them.
        /// </summary>
        protected override void OnLostFocus(System.EventArgs e)
        {
            _iHotRowIndex = -1;
            _iHotColumnIndex = -1;
            InvalidateFocus();
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            InvalidateFocus();
            base.OnGotFocus(e);
        }
        /// <summary>
        /// Reorders the owner's data for _iSortColumn/_SortDirection. The base throws when sorting
        /// is enabled, so a subclass using sorting must override it and return true after sorting;
        /// false makes Sort reset _iSortColumn to -1.
        /// </summary>
        protected virtual bool SortList()
        {
            if (_bSortingEnabled)
            {
                throw (new NotImplementedException("Sort not implemented on virtual list."));
            }
            return false;
        }

        /// <summary>
        /// Sorts again on the current column and direction even when neither changed, for example
        /// after the data itself changed.
        /// </summary>
        public void ReSort()
        {
            Sort(_iSortColumn, false, true);
        }
        public void Sort()
        {
            Sort(_iSortColumn);
        }
        public void Sort(int iSortColumn)
        {
            Sort(iSortColumn, false);
        }
        public void Sort(int iSortColumn, bool bToggleDirection)
        {
            Sort(iSortColumn, bToggleDirection, false);
        }
        /// <summary>
        /// Chooses the direction. For the same column it toggles when asked, or returns unless a
        /// re-sort is forced. A different column starts ascending, except when no column was sorted
        /// yet (-1), where the stored direction is kept.
        /// </summary>
        public void Sort(int iSortColumn, bool bToggleDirection, bool bForceReSort)
        {
            if (_bSortingEnabled)
            {
                enmSortDirection enmDir = _SortDirection;
                if (_iSortColumn == iSortColumn)
                {
                    // same column, toggle between sort directions?
                    if (bToggleDirection)
                        enmDir = enmSortDirection.Ascending == _SortDirection ? enmSortDirection.Descending : enmSortDirection.Ascending;
                    else if (!bForceReSort)
                        // the direction will be same, the list is already sorted
                        return;
                }
                else if (_iSortColumn != RowIndex_Columns)
                {
                    // new column, start as ascending
                    enmDir = enmSortDirection.Ascending;
                }
                Sort(iSortColumn, enmDir);
            }
        }
        /// <summary>
        /// Validates the column, raises SortColumnChanging when the column or direction changes,
        /// adopts the possibly edited values and calls SortList. On success the cache is dropped
        /// and refetched, so rows appear in their new order; on failure the sort column is cleared.
        /// </summary>
        public void Sort(int iSortColumn, enmSortDirection enmDirection)
        {
            if (_bSortingEnabled && iSortColumn >= 0 && iSortColumn < Columns.Count)
            {
                bool bColChanged = iSortColumn != _iSortColumn;
                bool bDirChanged = enmDirection != _SortDirection;
                SortColumnChangingEventArgs args = new SortColumnChangingEventArgs(iSortColumn, enmDirection);

                if (bColChanged || bDirChanged)
                    OnSortColumnChanging(args);

                _SortDirection = args.SortDirectionNew;
                _iSortColumn = args.iSortColumnNew;

                if (this.SortList())
                {
                    // invalidate our row cache!;
                    ClearCachedRows(true);
                    int iOffset = 0;
                    SyncCacheToView(ref iOffset);
                    Invalidate();
                }
                else
                    _iSortColumn = -1;
            }
        }
        /// <summary>
        /// Position of the sort column in Columns, and so in each row's Fields; falls back to
        /// column 0 when unsorted and throws when there are no columns.
        /// </summary>
        public int SortDataIndex
        {
            get
            {
                return GetSortDataIndex(this._iSortColumn);
            }
        }
        public int GetSortDataIndex(int iSortColumn)
        {
            if (iSortColumn == -1)
                return ((ListColumnInternal)Columns[0]).Index;
            return ((ListColumnInternal)Columns[iSortColumn]).Index;
        }
        #region "Drawing"
        /// <summary>
        /// Repaints what focus changes. With several rows selected, the whole client area is
        /// redrawn. Otherwise Complement turns the region into ClientRectangle minus
        /// DisplayRectangle: the 2 px border ring, whose drawing depends on Focused, plus the
        /// single selected row if there is one.
        /// </summary>
        private void InvalidateFocus()
        {
            Region rc = new Region(DisplayRectangle);
            if (SelectedRows.Count > 1)
            {
                rc.Union(ClientRectangle);
            }
            else
            {
                rc.Complement(ClientRectangle);
                if (SelectedRows.Count == 1)
                {
                    rc.Union(SelectedRows[0].RowBounds);
                }
            }
            Invalidate(rc);
        }
        private void InvalidateColumns()
        {
            InvalidateRow(RowIndex_Columns);
        }
        private void InvalidateRow(int iIndex)
        {
            InvalidateRow(iIndex, false);
        }
        /// <summary>
        /// Returns a row's repaint rectangle and, unless bJustReturnBounds is set, also invalidates
        /// it. Negative indexes mean the header row. For data rows the lookup does not scroll, so a
        /// row outside the cache yields Rectangle.Empty.
        /// </summary>
        private Rectangle InvalidateRow(int iIndex, bool bJustReturnBounds)
        {
            if (iIndex >= 0)
            {
                ListRowInternal oRow = GetRowForIndex(_iHotRowIndex, false) as ListRowInternal;
                if (oRow != null)
                {
                    if (!bJustReturnBounds)
                        oRow.Invalidate();
                    return oRow.InvalidationBounds;
                }
                return Rectangle.Empty;
            }
            else
            {
                if (!bJustReturnBounds)
                    Invalidate(ColumnsBounds);
                return ColumnsBounds;
            }
        }

        /// <summary>
        /// Client area shrunk by 2 px on each side to leave room for the border: a 200 x 100 client
        /// gives (2, 2, 196, 96). An empty client area stays empty.
        /// </summary>
        public override System.Drawing.Rectangle DisplayRectangle
        {
            get
            {
                _insideClientRectangle = base.DisplayRectangle;
                if (!_insideClientRectangle.IsEmpty)
                    _insideClientRectangle.Inflate(-2, -2);
                return _insideClientRectangle;
            }
        }

        /// <summary>
        /// Paints in layers: rows from the cache, blank filler rows below them, the header row on
        /// top so scrolled rows slide under it, the floating header during a drag, a wash when
        /// disabled or read-only, and then the border. Row, field and column Bounds are assigned
        /// here, and hit-testing and invalidation elsewhere read those values. Any exception is
        /// swallowed so one bad row cannot stop painting.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            try
            {
                if (this.DesignMode)
                {
                    string strDesignTxt = "DGCustomVList";
                    strDesignTxt = this.GetType().Name;
                    strDesignTxt += "- (" + this.Name + ")";
                    pe.Graphics.DrawString(strDesignTxt, this.Font, SystemBrushes.WindowText, new Point(4, 4));
                    return;
                }
                // Clip bounds of this paint; rows, cells and headers outside them are skipped.
                Rectangle r = Rectangle.Ceiling(pe.Graphics.Clip.GetBounds(pe.Graphics));
                int startwidth = 0, startinghoriz = DisplayRectangle.Left,
                    startingvert = DisplayRectangle.Top,
                    iClickOff = startinghoriz;
                // With horizontal scrolling, the first column starts Value pixels left of the
                // display area; iClickOff keeps that x as the starting point for each row.
                if (this.Controls.Count > 0 && _hsc.Visible)
                {
                    iClickOff = -_hsc.Value + startinghoriz;
                    startinghoriz = iClickOff;
                }

                ListColumnInternal oLci = null;

                // the sorting check column
                if (!HideColumnHeaders && CheckBoxes)
                {
                    // Measured on each paint so CheckColumnText changes take effect, with a
                    // minimum of 10 px. The checkbox header is a throwaway ListColumnInternal with
                    // no collection, created only when it intersects the display area.
                    _iCheckBoxWidth = Math.Max(10, TextRenderer.MeasureText(_sCheckColumnText, this.Font).Width);
                    Rectangle rClickBounds = new Rectangle(startinghoriz, startingvert,
                                    _iCheckBoxWidth + (_iCheckBoxBuffer * 2), _iLineHeight);
                    startwidth += rClickBounds.Width;
                    if (rClickBounds.IntersectsWith(DisplayRectangle))
                    {
                        oLci = new ListColumnInternal(null);
                        oLci.Bounds = rClickBounds;
                        oLci.Text = _sCheckColumnText;
                        oLci.TextAlign = HorizontalAlignment.Center;
                    }
                    startinghoriz += rClickBounds.Width;
                }
                // Line offset for the header: row i is drawn on line i + 1 when headers are shown.
                int iVert = HideColumnHeaders ? 0 : 1;
                bool bRowDrawn;

                // Syncing the cache can move selection and check state onto new row objects.
                // ProtectedStateChange is forced on so that this does not trigger repaints or
                // events during paint, then it is restored to its previous value.
                bool bProtectedStateChange = ProtectedStateChange;
                try
                {
                    ProtectedStateChange = true;
                    // startingvert goes in as DisplayRectangle.Top and comes back as the pixel
                    // offset within the top row; it is left unchanged when there is no vertical
                    // bar.
                    SyncCacheToView(ref startingvert);
                }
                finally
                {
                    ProtectedStateChange = bProtectedStateChange;
                }
                // With no vertical bar, 2 stays 2, becomes -2, then 0. With 15 px lines and
                // headers shown, row 0 is then drawn at 0 + 15 * 1 + 2 = 17, right below the
                // header spanning 2..16.
                startingvert = -startingvert;
                //+2 for the header lines shown below the headers
                startingvert += 2;

                int cCnt = 0;
                if (CachedRows != null)
                {
                    cCnt = CachedRows.Count;
                }
                int iRowRealIndex = 0;
                if (cCnt > 0)
                {
                    int uselinepad = 2;
                    ListRowInternal olr;
                    ListFieldInternal olf;
                    bRowDrawn = false;
                    for (int i = 0; i < cCnt; i++)
                    {
                        startinghoriz = iClickOff;

                        iRowRealIndex = (startingvert + (_iLineHeight * (i + iVert))) + uselinepad;

                        bRowDrawn = false;
                        // Each row comes through OnRetrieveVirtualRow, so a subclass can supply it
                        // from elsewhere.
                        olr = (ListRowInternal)OnRetrieveVirtualRow(new DGRetrieveVirtualRowEventArgs(_iVisibleStartIndex + i));
                        for (int c = 0; c < Columns.Count; c++)
                        {
                            // Columns are walked in display order, but each field is fetched by
                            // its column's data position.
                            ListColumnInternal lc = (ListColumnInternal)Columns.OrderedColumns[c];
                            int iCol = lc.Index;
                            olf = ((ListFieldInternal)olr.Fields[iCol]);
                            if (c == 0)
                            {
                                // The row rectangle spans the whole drawable width and is one
                                // pixel shorter than a line, so adjacent rows don't overlap.
                                // OnDrawRow's result tells the fields whether the row background
                                // is already painted.
                                olr.RowBounds = new Rectangle(0, iRowRealIndex, _iDrawableWidth, _iLineHeight - 1);
                                if (!bRowDrawn)
                                    if (olr.RowBounds.IntersectsWith(r))
                                        bRowDrawn = this.OnDrawRow(pe.Graphics, olr, olr.RowBounds);
                                // draw a checkbox?
                                if (CheckBoxes && oLci != null)
                                {
                                    // The checkbox cell sits before the first display column and
                                    // pushes the columns right by its width.
                                    Rectangle rt = new Rectangle(startinghoriz, iRowRealIndex, oLci.Bounds.Width, _iLineHeight - 1);
                                    if (rt.IntersectsWith(r))
                                    {
                                        // Draw our checkbox over the selected/not
                                        OnDrawCheckItem(pe.Graphics, rt, olr);
                                    }
                                    startinghoriz += rt.Width;
                                }
                            }
                            //* 1 because the entire row rect is drawn above
                            olf.Bounds = new Rectangle(startinghoriz, iRowRealIndex, lc.Width, this._iLineHeight - 1);
                            if (olf.Bounds.IntersectsWith(r))
                            {
                                this.OnDrawField(pe.Graphics, olf, lc.TextAlign, bRowDrawn);
                            }
                            startinghoriz += lc.Width;
                        }
                    }
                }
                else
                {
                    // With no cached rows, the message is drawn centered in a 16 pt font of the
                    // control's family: RefreshMessage during BeginRefresh if it is set,
                    // EmptyMessage otherwise.
                    using (Font oFont = new Font(this.Font.FontFamily, 16, FontStyle.Regular))
                    {
                        StringFormat oSf = (StringFormat)StringFormat.GenericTypographic.Clone();
                        oSf.Alignment = StringAlignment.Center;
                        oSf.LineAlignment = StringAlignment.Center;
                        pe.Graphics.DrawString((this._bRefreshingNow ? !string.IsNullOrEmpty(this._sRefreshMessage) ? this._sRefreshMessage : this._sEmptyMessage : this._sEmptyMessage), oFont, SystemBrushes.WindowText, DisplayRectangle, oSf);
                    }
                }
                // Fills the area below the last cached row with blank rows, built fresh with no
                // fields, so stripes, lines and column separators continue to the bottom.
                // Numbering continues after the last visible index so alternating bars keep their
                // pattern.
                if (cCnt > 0)
                {
                    int uselinepad = 2, r1realindex;
                    ListRowInternal r1;
                    ListFieldInternal olf;
                    r1 = (ListRowInternal)OnRetrieveVirtualRow(new DGRetrieveVirtualRowEventArgs(this._iVisibleEndIndex));
                    r1realindex = r1.Index;
                    bRowDrawn = false;
                    // Stops once the next line would cross the bottom of the drawable height.
                    while (iRowRealIndex + _iLineHeight < _iDrawableHeight)
                    {
                        startinghoriz = iClickOff;
                        iRowRealIndex = (startingvert + (_iLineHeight * ((++r1realindex) + iVert))) + uselinepad;

                        bRowDrawn = false;
                        r1 = new ListRowInternal(this);
                        r1.Index = r1realindex;
                        for (int c = 0; c < Columns.Count; c++)
                        {
                            ListColumnInternal lc = (ListColumnInternal)Columns.OrderedColumns[c];
                            int iCol = lc.Index;
                            if (c == 0)
                            {
                                r1.RowBounds = new Rectangle(0, iRowRealIndex, _iDrawableWidth, _iLineHeight - 1);
                                if (!bRowDrawn)
                                    if (r1.RowBounds.IntersectsWith(r))
                                        bRowDrawn = this.OnDrawRow(pe.Graphics, r1, r1.RowBounds);
                                // draw a checkbox?
                                if (CheckBoxes && oLci != null)
                                {
                                    Rectangle rt = new Rectangle(startinghoriz, iRowRealIndex, oLci.Bounds.Width, _iLineHeight - 1);
                                    if (rt.IntersectsWith(r))
                                    {
                                        olf = new ListFieldInternal(r1);
                                        olf.Bounds = rt;
                                        // Draw our checkbox over the selected/not
                                        this.OnDrawField(pe.Graphics, olf, HorizontalAlignment.Left, bRowDrawn);
                                    }
                                    startinghoriz += oLci.Bounds.Width;
                                }
                            }
                            //* 1 because the entire row rect is drawn above
                            olf = new ListFieldInternal(r1);
                            olf.Bounds = new Rectangle(startinghoriz, iRowRealIndex, lc.Width, this._iLineHeight - 1);
                            if (olf.Bounds.IntersectsWith(r))
                            {
                                this.OnDrawField(pe.Graphics, olf, lc.TextAlign, bRowDrawn);
                            }
                            startinghoriz += lc.Width;
                        }
                    }
                }

                // Headers are drawn after the rows so they cover any row scrolled up under them.
                // The header row background comes first; if it was painted, each header skips its
                // own background.
                if (!HideColumnHeaders)
                {
                    startinghoriz = iClickOff;
                    // now do our columns
                    startingvert = DisplayRectangle.Top;
                    bool bColDrawn = false;
                    // do our check col
                    if (this.Columns.Count > 0 || CheckBoxes)
                    {
                        bColDrawn = OnDrawColumnRow(pe.Graphics, ColumnsBounds);
                    }
                    if (CheckBoxes && oLci != null)
                    {
                        startwidth += oLci.Bounds.Width;
                        if (oLci.Bounds.IntersectsWith(r))
                        {
                            OnDrawColumn(pe.Graphics, oLci, bColDrawn);
                        }
                        startinghoriz += oLci.Bounds.Width;
                    }
                    // now draw our actual column objects
                    for (int i = 0; i < this.Columns.Count; i++)
                    {
                        ListColumnInternal oC = (ListColumnInternal)Columns.OrderedColumns[i];
                        startwidth += oC.Width;
                        // Column Bounds are assigned here in display order; GetColumnIndexAt,
                        // resizing and dragging read them until the next paint.
                        oC.Bounds = new Rectangle(startinghoriz, startingvert, oC.Width, _iLineHeight);
                        if (oC.Bounds.IntersectsWith(r))
                            OnDrawColumn(pe.Graphics, oC, bColDrawn);
                        startinghoriz += oC.Width;
                    }
                    // and finally find out if were dragging any columns over and draw them(us)!
                    if (DraggingColumns.Count > 0)
                    {
                        // The floating header appears only after the mouse has moved past the
                        // threshold. Its Bounds are swapped to the mouse position just for drawing
                        // and then restored, so hit tests still see its real slot.
                        Point ptMouse = PointToClient(MousePosition);
                        if (Math.Abs(ptMouse.X - _ptMouseDown.X) > _iMoveSensitivity)
                        {
                            for (int i = 0; i < DraggingColumns.Count; i++)
                            {
                                ListColumnInternal hit = (ListColumnInternal)DraggingColumns[i];
                                Rectangle rHitPos = hit.Bounds;
                                hit.Bounds = GetDraggingColumnPosForMousePos(hit, ptMouse);
                                OnDrawColumn(pe.Graphics, hit, true, bColDrawn);
                                hit.Bounds = rHitPos;
                            }
                        }
                    }
                }
                // When disabled or ReadOnly, a control-colored wash at alpha 80 dims the rows.
                if (!this.Enabled || this.ReadOnly)
                {
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(80, SystemColors.Control)))
                    {
                        pe.Graphics.FillRectangle(b, DisplayRectangle);
                    }
                }
                // reset our clip so we cant draw outside the borders
                pe.Graphics.SetClip(ClientRectangle, System.Drawing.Drawing2D.CombineMode.Replace);

                // Draw XP Border
                DG.Controls.Utils.DrawControlBorder(pe.Graphics, this, ClientRectangle, Focused, this.BorderStyle);
            }
            catch (Exception)
            {
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// Floating header position: same size as the header, moved so the grip point stays under
        /// the mouse. Grabbed 30 px into the header, a mouse at x = 200 puts the header at x = 170.
        /// </summary>
        private Rectangle GetDraggingColumnPosForMousePos(ListColumnInternal coldrag, Point ptMouse)
        {
            Rectangle rHitPos = coldrag.Bounds;
            rHitPos.Location = ptMouse;
            rHitPos.Offset(-this._iDragColumnMouseOffset, 0);
            return rHitPos;
        }
        /// <summary>
        /// Refreshes the cache for the current scroll position, discarding the in-row offset.
        /// </summary>
        protected void SyncCacheToView()
        {
            int iOffset = 0;
            SyncCacheToView(ref iOffset);
        }
        /// <summary>
        /// Probes the first pixel row below the header, or y = 1 without headers to avoid the
        /// border, to find the top visible row, then lets UpdateCache fetch from there.
        /// </summary>
        private void SyncCacheToView(ref int iOffset)
        {
            int iVisibleStartIndex = 0;

            int startingvert = HideColumnHeaders ? 1 : _iLineHeight + 1; // 1 so we dont clash with the border
            GetRowIndexAndOffsetAt(startingvert, ref iVisibleStartIndex, ref iOffset);
            UpdateCache(iVisibleStartIndex);
        }
        /// <summary>
        /// Computes the visible range from a start index and refetches rows only when the range
        /// differs or nothing is cached. End = start + rows per screen, minus the header line,
        /// clamped to the last row. 200 px at 15 px is 13 rows, minus 1 is 12; from 90 in a 100-row
        /// list that gives 102, clamped to 99. The range is inclusive, so one extra row is
        /// requested for the partly visible bottom line. An empty list leaves the cache as it is.
        /// </summary>
        private void UpdateCache(int iVisibleStartIndex)
        {
            if (VirtualListSize > 0)
            {
                int iVisibleEndIndex = 0;

                int iRowsOnScreen = _iDrawableHeight / _iLineHeight;
                if (!HideColumnHeaders)
                    iRowsOnScreen--;
                iVisibleEndIndex = iVisibleStartIndex + iRowsOnScreen;
                if (iVisibleEndIndex >= VirtualListSize)
                {
                    iVisibleEndIndex = iVisibleEndIndex - (iVisibleEndIndex - (VirtualListSize - 1));
                }
                if (CachedRows == null || iVisibleEndIndex != _iVisibleEndIndex || iVisibleStartIndex != _iVisibleStartIndex)
                {
                    _iVisibleStartIndex = iVisibleStartIndex;
                    _iVisibleEndIndex = iVisibleEndIndex;
                    CachedRows = OnCacheVirtualRows(new DGCacheVirtualRowsEventArgs(_iVisibleStartIndex, _iVisibleEndIndex));
                    // A null reply leaves the cache null and skips the state transfer.
                    if (VirtualListSize > 0 && CachedRows == null)
                        return;


                    // The owner may return new row objects on every call. A selected row object
                    // that is not the cached instance but has the same Index is dropped from
                    // SelectedRows, and the cached row is selected in its place. The scan stops
                    // once as many swaps have been made as there are selected rows.
                    int iSelected = SelectedRows.Count;
                    int iCount = 0;
                    if (CacheSelected && iSelected > 0)
                    {
                        for (int i = 0; i < CachedRows.Count; i++)
                        {
                            ListRowInternal lr = (ListRowInternal)CachedRows[i];
                            for (int j = 0; j < iSelected; j++)
                            {
                                ListRow lrj = SelectedRows[j];
                                if (lrj.Index == lr.Index && lrj != lr)
                                {
                                    SelectedRows.Remove(lrj);
                                    lr.Selected = true;
                                    iCount++;
                                }
                            }
                            if (iCount == iSelected)
                                break;
                        }
                    }
                    // The same transfer for checked rows; Contains keeps the cached row from being
                    // listed twice.
                    int iChecked = CheckedRows.Count;
                    iCount = 0;
                    if (CacheChecked && iChecked > 0)
                    {
                        for (int i = 0; i < CachedRows.Count; i++)
                        {
                            ListRowInternal lr = (ListRowInternal)CachedRows[i];
                            for (int j = 0; j < iChecked; j++)
                            {
                                ListRow lrj = CheckedRows[j];
                                if (lrj.Index == lr.Index && lrj != lr)
                                {
                                    CheckedRows.Remove(lrj);
                                    if (!CheckedRows.Contains(lr))
                                        CheckedRows.Add(lr);
                                    iCount++;
                                }
                            }
                            if (iCount == iChecked)
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draw a column represented by the Columns object using the rectangle specified
        /// Between our indexes, increment by 1
        /// Note: all drawing must be at least minumum 1 pixel from the edge
        /// </summary>
        /// <param name="g"></param>
        /// <param name="column"></param>
        /// <remarks></remarks>
        protected internal virtual void OnDrawColumn(Graphics g, ListColumnInternal column, bool bColDrawn)
        {
            // Draws a header in its slot rather than floating.
            OnDrawColumn(g, column, false, bColDrawn);
        }
        /// <summary>
        /// Draws one header. A floating header (the drag copy) gets a translucent blue fill and an
        /// outline; if the left button is no longer down, the press is ended and nothing is drawn.
        /// A fixed header paints its own gradient or flat background only when the header row
        /// background was not already drawn. Then come the sort arrow, the text and the bevel
        /// lines, plus an insert marker for fixed headers.
        /// </summary>
        protected virtual void OnDrawColumn(Graphics g, ListColumnInternal column, bool bFloat, bool bColDrawn)
        {
            Brush oBr = null;
            bool bDisposeBrush = false;
            try
            {
                //grey background
                if (bFloat)
                {
                    if ((MouseButtons & System.Windows.Forms.MouseButtons.Left) != System.Windows.Forms.MouseButtons.Left)
                    {
                        _bColMouseDown = false;
                        return;
                    }

                    if (Application.RenderWithVisualStyles)
                    {
                        oBr = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(column.Bounds.X, column.Bounds.Y), new Point(column.Bounds.Left, column.Bounds.Bottom), SystemColors.ControlLight, Color.FromArgb(200, Color.SteelBlue));
                        bDisposeBrush = true;
                    }
                    else
                    {
                        oBr = new SolidBrush(Color.FromArgb(200, Color.LightSteelBlue));
                        bDisposeBrush = true;
                    }
                    g.FillRectangle(oBr, column.Bounds);
                    g.DrawRectangle(SystemPens.ControlText, column.Bounds);
                }
                else if (!bColDrawn)
                {
                    if (Application.RenderWithVisualStyles)
                    {
                        oBr = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(column.Bounds.X, column.Bounds.Y),
                                new Point(column.Bounds.Left, column.Bounds.Bottom + 1), SystemColors.ControlLightLight, ControlPaint.Light(SystemColors.ControlDark));
                        bDisposeBrush = true;
                    }
                    else
                    {
                        oBr = SystemBrushes.Control;
                    }
                    g.FillRectangle(oBr, column.Bounds);
                    g.DrawRectangle(SystemPens.ControlText, column.Bounds);
                }
            }
            finally
            {
                if (bDisposeBrush && oBr != null)
                    oBr.Dispose();
            }
            // calculate the 'internal' drawing width
            Rectangle fillRect = column.Bounds;
            int margin = 1;

            // The arrow sits 3 px from the right edge and is 6 px wide and 3 px deep. Ascending
            // points down from a base 4 px below the top; descending moves the base 3 px lower and
            // points up. The text margin grows by 3 px to make room.
            if (_bSortingEnabled && _iSortColumn > RowIndex_Columns && _iSortColumn == column.Index)
            {
                int iCestablish = fillRect.Right - 3;
                int iOestablish = fillRect.Top + 4;
                int iArrowHeight = 6,
                    iArrowMid = 3;
                if (_SortDirection == enmSortDirection.Descending)
                {
                    iOestablish += iArrowMid;
                    using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        path.AddPolygon(new Point[] { new Point(iCestablish, iOestablish), 
                        new Point(iCestablish - iArrowHeight, iOestablish),  
                        new Point(iCestablish - iArrowMid, iOestablish - iArrowMid) });
                        g.FillPath(Brushes.Blue, path);
                        g.DrawPath(Pens.Black, path);
                    }
                }
                else
                {
                    using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        path.AddPolygon(new Point[] { new Point(iCestablish, iOestablish), 
                        new Point(iCestablish - iArrowHeight, iOestablish),  
                        new Point(iCestablish - iArrowMid, iOestablish + iArrowMid) });
                        g.FillPath(Brushes.Blue, path);
                        g.DrawPath(Pens.Black, path);
                    }
                }
                margin += iArrowHeight / 2;
            }
            // Inflate trims margin from both sides and Offset shifts left by margin, so the left
            // edge stays put and the right edge pulls in by twice the margin. With margin 1 the
            // text area is 2 px narrower; with an arrow (margin 4) it is 8 px narrower.
            fillRect.Inflate(-margin, 0);
            fillRect.Offset(-margin, 0);
            // draw our string
            TextFormatFlags tff = TextFormatFlags.Default;
            tff = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;
            switch (column.TextAlign)
            {
                case HorizontalAlignment.Left:
                    tff |= TextFormatFlags.Default;
                    break;
                case HorizontalAlignment.Right:
                    tff |= TextFormatFlags.Right;
                    break;
                case HorizontalAlignment.Center:
                    tff |= TextFormatFlags.HorizontalCenter;
                    break;
            }

            TextRenderer.DrawText(g, column.Text, Font,
                    fillRect, SystemColors.ControlText, tff);
            //draw lines
            Point ptLine = column.Bounds.Location;
            // Bevel: a light line one pixel inside the left edge, a dark line at the right edge,
            // and a darker one just left of it.
            ptLine.Offset(1, 1);
            Point ptLine2 = ptLine;
            ptLine2.Offset(0, column.Bounds.Height - 2);
            g.DrawLine(SystemPens.ControlLightLight, ptLine, ptLine2);
            ptLine.Offset(column.Bounds.Width - 1, 0);
            ptLine2.Offset(column.Bounds.Width - 1, 0);
            g.DrawLine(SystemPens.ControlDark, ptLine, ptLine2);
            ptLine.Offset(-1, 0);
            ptLine2.Offset(-1, 0);
            g.DrawLine(SystemPens.ControlDarkDark, ptLine, ptLine2);

            if (!bFloat)
            {
                // Insert marker during a header drag: a blue line with a light blue line inside
                // it, on the left or right edge.
                if (column.Indicator == ColumnIndicator.InsertLeft ||
                    column.Indicator == ColumnIndicator.InsertRight)
                {
                    if (column.Indicator == ColumnIndicator.InsertLeft)
                    {
                        ptLine = new Point(column.Bounds.Left + 1, fillRect.Top);
                        ptLine2 = new Point(column.Bounds.Left + 1, fillRect.Bottom);
                        g.DrawLine(Pens.Blue, ptLine, ptLine2);
                        ptLine.Offset(1, 0);
                        ptLine2.Offset(1, 0);
                        g.DrawLine(Pens.LightBlue, ptLine, ptLine2);
                    }
                    else
                    {
                        ptLine = new Point(column.Bounds.Right - 1, fillRect.Top);
                        ptLine2 = new Point(column.Bounds.Right - 1, fillRect.Bottom);
                        g.DrawLine(Pens.Blue, ptLine, ptLine2);
                        ptLine.Offset(-1, 0);
                        ptLine2.Offset(-1, 0);
                        g.DrawLine(Pens.LightBlue, ptLine, ptLine2);
                    }
                }
            }
        }
        /// <summary>
        /// Draws a checkbox cell: the row background first (selection, striping), then the glyph
        /// centered horizontally at the top of the cell, then a separator line on the right.
        /// </summary>
        protected void OnDrawCheckItem(Graphics g, Rectangle rcCheckBounds, ListRowInternal item)
        {
            // base our drawing on the checked/not checked state
            System.Windows.Forms.VisualStyles.CheckBoxState cbs = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            if (item.Checked) cbs = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;

            OnDrawRow(g, item, rcCheckBounds);

            Point ptCheckBox = rcCheckBounds.Location;
            ptCheckBox.Offset((rcCheckBounds.Width / 2) - System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(g, cbs).Width / 2, 0);
            System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(g, ptCheckBox, cbs);

            // Draw our line to the right as well as where the checkbox should be...
            Point l1 = new Point(rcCheckBounds.Right, rcCheckBounds.Top);
            Point l2 = new Point(rcCheckBounds.Right, rcCheckBounds.Bottom);
            g.DrawLine(SystemPens.ControlLight, l1, l2);
        }
        /// <summary>
        ///     Draw the background of the column header row.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rcRowBounds"></param>
        /// <returns>
        ///     True to notify list that the row has been drawn.
        /// </returns>
        protected virtual bool OnDrawColumnRow(Graphics g, Rectangle rcRowBounds)
        {
            if (rcRowBounds.Width > 0 && rcRowBounds.Height > 0)
            {
                Brush oBr = null;
                bool bDisposeBrush = false;
                try
                {
                    if (Application.RenderWithVisualStyles)
                    {
                        oBr = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(rcRowBounds.X, rcRowBounds.Y),
                                new Point(rcRowBounds.Left, rcRowBounds.Bottom + 1), SystemColors.ControlLightLight, ControlPaint.Light(SystemColors.ControlDark));
                        bDisposeBrush = true;
                    }
                    else
                    {
                        oBr = SystemBrushes.Control;
                    }
                    g.FillRectangle(oBr, rcRowBounds);
                    g.DrawRectangle(SystemPens.ControlText, rcRowBounds);
                }
                finally
                {
                    if (bDisposeBrush && oBr != null)
                        oBr.Dispose();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Row background. Selected rows get the highlight color, in grayscale when unfocused.
        /// Unselected rows get a hot-tracking tint, an alternating fill on even indexes in BAR
        /// style, or a bottom line in LINE style. Returns true in every case, so OnPaint tells the
        /// fields not to repaint the row under themselves.
        /// </summary>
        protected virtual bool OnDrawRow(Graphics g, ListRowInternal it, Rectangle rcRowBounds)
        {
            if (rcRowBounds.Width > 0 && rcRowBounds.Height > 0)
            {
                Brush oBr = null;
                bool bDisposeBrush = false;
                try
                {
                    if (it.Selected)
                    {
                        if (Focused)
                        {
                            g.FillRectangle(SystemBrushes.Highlight, rcRowBounds);
                        }
                        else
                        {
                            using (SolidBrush oHighBr = new SolidBrush(Tools.Grayscale(SystemColors.Highlight)))
                            {
                                g.FillRectangle(oHighBr, rcRowBounds);
                            }
                        }
                    }
                    else
                    {
                        if (_bEnableHotRowTracking && it.Index == _iHotRowIndex)
                        {
                            using (SolidBrush oHighBr = new SolidBrush(Tools.ColorShade(SystemColors.Highlight, 150)))
                            {
                                g.FillRectangle(oHighBr, rcRowBounds);
                            }
                        }
                        if (_enmRowDrawingStyle == RowDrawingStyles.BAR)
                        {
                            if ((it.Index % 2) == 0)
                            {
                                oBr = new SolidBrush(ControlPaint.Light(SystemColors.ControlLight));
                            }
                            else
                            {
                                oBr = new SolidBrush(this.BackColor);
                            }
                            using (oBr)
                            {
                                g.FillRectangle(oBr, rcRowBounds);
                            }
                        }
                        if (_enmRowDrawingStyle == RowDrawingStyles.LINE)
                        {
                            g.DrawLine(SystemPens.ControlLight, rcRowBounds.Left, rcRowBounds.Bottom, rcRowBounds.Right, rcRowBounds.Bottom);
                        }
                    }
                }
                finally
                {
                    if (bDisposeBrush && oBr != null)
                        oBr.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Draws one cell. Inflate(-2, 0) then Offset(1, 0) moves the text area's left edge in 3 px
        /// and its right edge 1 px, so bounds at x 100, width 80 give x 103, width 76. Unless the
        /// row is already drawn, the row background is painted under this cell first. The cell fill
        /// is inset 1 px: highlight when selected, otherwise the field's BackColor when set. An
        /// image, the text and an optional separator follow.
        /// </summary>
        protected void OnDrawField(Graphics g, ListFieldInternal sub, HorizontalAlignment Align, bool bRowDrawn)
        {
            Rectangle textb = sub.Bounds;
            // we move the text in a little from its left start point
            textb.Inflate(-2, 0);
            textb.Offset(1, 0);
            if (!bRowDrawn)
                OnDrawRow(g, (ListRowInternal)sub.ParentRow, sub.Bounds);
            Brush oBr = null;
            Rectangle rcBkgrnd = sub.Bounds;
            rcBkgrnd.Inflate(-1, -1);
            try
            {
                if (sub.ParentRow.Selected)
                {
                    if (Focused)
                        oBr = new SolidBrush(SystemColors.Highlight);
                    else
                        oBr = new SolidBrush(Tools.Grayscale(SystemColors.Highlight));

                    using (oBr)
                    {
                        g.FillRectangle(oBr, rcBkgrnd);
                    }
                }
                else
                {
                    if (sub.BackColor != Color.Empty)
                    {
                        Color clr = (sub.BackColor != Color.Empty) ? sub.BackColor : SystemColors.Window;
                        if (_enmRowDrawingStyle == RowDrawingStyles.BAR)
                        {
                            if ((sub.ParentRow.Index % 2) == 0)
                            {
                                oBr = new SolidBrush(clr);
                            }
                            else
                            {
                                oBr = new SolidBrush(clr);
                            }
                        }
                        else
                        {
                            oBr = new SolidBrush(clr);
                        }
                        using (oBr)
                        {
                            g.FillRectangle(oBr, rcBkgrnd);
                        }
                    }
                }
            }
            finally
            {
                if (oBr != null)
                {
                    oBr.Dispose();
                    oBr = null;
                }
            }

            // draw an image in first
            if (!string.IsNullOrEmpty(sub.ImageKey))
            {
                // Now, the tricky part - we need to prepare our rect for both the text, and the image
                Image oImg = this.ImageList.Images[sub.ImageKey];
                // A missing image key draws nothing. With blank text the image is centered,
                // otherwise left-aligned; a smaller image is also vertically centered, and a
                // larger one is scaled into the cell. The text area then starts at the image's
                // right edge.
                if (oImg != null)
                {
                    int iX = (sub.Text.Trim() == "") ? ((sub.Bounds.Width - oImg.Width) / 2 + sub.Bounds.X) : sub.Bounds.X;
                    Rectangle rcImg = sub.Bounds;
                    // resize our image us if necessary
                    if (oImg.Width < rcImg.Width)
                    {
                        rcImg.Width = oImg.Width;
                        rcImg.X = iX;
                    }
                    if (oImg.Height < rcImg.Height)
                    {
                        rcImg.Y += (rcImg.Height - oImg.Height) / 2;
                        rcImg.Height = oImg.Height;
                    }
                    // take out from our text area
                    textb.Width -= rcImg.Right - textb.X;
                    textb.X = rcImg.Right;
                    // and finally draw our image to the appropriate position
                    g.DrawImage(oImg, rcImg);
                }
            }

            //basic text drawing, no word wrap.
            TextFormatFlags tff = TextFormatFlags.Default;
            tff = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;
            switch (Align)
            {
                case HorizontalAlignment.Left:
                    tff |= TextFormatFlags.Default;
                    break;
                case HorizontalAlignment.Right:
                    tff |= TextFormatFlags.Right;
                    break;
                case HorizontalAlignment.Center:
                    tff |= TextFormatFlags.HorizontalCenter;
                    break;
            }

            //if this listitem is selected, use the highlight color
            Font oTmpFont = sub.Font != null ? sub.Font : this.Font;
            // Selected cells use HighlightText; others use the field's ForeColor, or WindowText
            // when none is set. DrawText is drawn rather than Text, so line breaks appear as
            // spaces.
            if (sub.ParentRow.Selected)
            {
                TextRenderer.DrawText(g, sub.DrawText, oTmpFont, textb, SystemColors.HighlightText, tff);
            }
            else if (sub.ForeColor == Color.Empty)
            {
                TextRenderer.DrawText(g, sub.DrawText, oTmpFont, textb, SystemColors.WindowText, tff);
            }
            else
                TextRenderer.DrawText(g, sub.DrawText, oTmpFont, textb, sub.ForeColor, tff);

            Point a = new Point(sub.Bounds.Right, textb.Top),
                b = new Point(sub.Bounds.Right, textb.Bottom);
            if (_enmColumnDrawingStyle == ColumnDrawingStyles.LINE)
            {
                g.DrawLine(SystemPens.ControlLight, a, b);
            }
        }
        public enum ColumnDrawingStyles
        {
            NONE,
            LINE
        }
        #endregion
        #endregion
        #region Subs
        /// <summary>
        /// Row count of the virtual list. Changing it recomputes the scroll bars; the cache is
        /// refreshed by the sync in the next paint.
        /// </summary>
        public virtual int VirtualListSize
        {
            get
            {
                return _iVirtualListSize;
            }
            set
            {
                if (_iVirtualListSize != value)
                {
                    _iVirtualListSize = value;
                    PrepareScrollbars(true);
                }
            }
        }
        public int LinePad
        {
            get
            {
                return _iLinePad;
            }
            set
            {
                _iLinePad = value;
            }
        }
        /// <summary>
        /// Enables header drag-to-reorder; when false, a header click still sorts.
        /// </summary>
        public bool AllowColumnReorder
        {
            get
            {
                return _bAllowColumnReorder;
            }
            set
            {
                _bAllowColumnReorder = value;
            }
        }
        #endregion
        #region "Events"
        public event ItemDragEventHandler RowDrag;
        public event ColumnClickEventHandler ColumnClick;
        public event CacheVirtualRowsEventHandler CacheVirtualRows;
        public event RowCheckEventHandler RowCheck;
        public event RowCheckedEventHandler RowChecked;
        public event EventHandler SelectedIndexChanged;
        #endregion
        #region "Functions"
        /// <summary>
        /// Header hit test at y = 3, which lies inside the header row starting at
        /// DisplayRectangle.Top (2), so only x matters.
        /// </summary>
        public int GetColumnIndexAt(int x)
        {
            return GetColumnIndexAt(x, 3);
        }
        /// <summary>
        /// Returns the data position of the first column whose painted Bounds contain (x - 1, y),
        /// or -1. Before the first paint every Bounds is empty, so the result is -1.
        /// </summary>
        public int GetColumnIndexAt(int x, int y)
        {
            // see what index we fall into on the x axis
            foreach (ListColumnInternal lc in Columns)
            {
                if (lc.Bounds.Contains(x - 1, y))
                {
                    return lc.Index;
                }
            }
            return -1;
        }

        public int GetRowIndexAt(int y)
        {
            int ioffset = 0, iIndex = 0;
            GetRowIndexAndOffsetAt(y, ref iIndex, ref ioffset);
            return iIndex;
        }
        /// <summary>
        /// Returns the cached row at y, or null for the header, for points outside the rows and for
        /// indexes outside the visible range, so it does not scroll.
        /// </summary>
        public ListRow GetRowAt(int y)
        {
            int iRowIndex = GetRowIndexAt(y);
            if (iRowIndex >= this._iVisibleStartIndex && iRowIndex <= this._iVisibleEndIndex)
                return GetRowForIndex(iRowIndex);
            return null;
        }

        /// <summary>
        /// Resets the view: drops the cache, selection and checks, zeroes the row count and hides
        /// the scroll bars. The owner must set VirtualListSize again before rows reappear.
        /// </summary>
        public virtual void Clear()
        {
            ClearCachedRows(true);
            ClearSelectedAndChecked(false);
            InitializeValues();
            PrepareScrollbars(true);
            Invalidate();
        }
        /// <summary>
        /// Recomputes the scroll bars and resyncs the cache before the base invalidates and
        /// repaints, so row count changes show up at once.
        /// </summary>
        public override void Refresh()
        {
            PrepareScrollbars(true);
            int iOffset = 0;
            SyncCacheToView(ref iOffset);
            base.Refresh();
        }
        [DefaultValue(false)]
        public bool EnableSorting
        {
            get
            {
                return _bSortingEnabled;
            }
            set
            {
                _bSortingEnabled = value;
            }
        }

        [DefaultValue(false)]
        public bool EnableHotRowTracking
        {
            get
            {
                return _bEnableHotRowTracking;
            }
            set
            {
                _bEnableHotRowTracking = value;
            }
        }

        /// <summary>
        /// When false, selecting a row clears other selections, and Shift or Ctrl with clicks and
        /// keys act like plain ones.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return _bMultiSelect;
            }
            set
            {
                _bMultiSelect = value;
            }
        }

        /// <summary>
        /// Searches a list sorted on the sort column for the row that matches. `matches` returns
        /// below zero when the row sorts before the target, zero on a match, above zero after it.
        /// Windows are fetched through OnCacheVirtualRows, leaving the displayed cache untouched,
        /// jumping halfway toward the target until it falls inside a window, which is then scanned
        /// in sort order. With bClosestMatch, the last row examined is returned when there is no
        /// exact match.
        /// </summary>
        public virtual ListRow FindRow(FindCriteriaOrdered matches, bool bClosestMatch)
        {
            if (CachedRows != null)
            {
                int compareResult = 0;
                int compareLastResult = 0;
                List<ListRow> results = CachedRows;
                int iScreenRows = (_iDrawableHeight / _iLineHeight);
                int iCacheLastIndex = 0;
                int iCacheLastRow = _iVirtualListSize;
                bool bGoingHigher = false;
                bool bGoingLower = false;
                do
                {
                    compareResult = matches(results[0]);
                    compareLastResult = matches(results[results.Count - 1]);

                    bool bSortingAsc = (Sorting == enmSortDirection.Ascending);
                    bGoingHigher = bSortingAsc ? compareResult > 0 : compareResult < 0;
                    bGoingLower = bSortingAsc ? compareLastResult < 0 : compareLastResult > 0;

                    // Stops jumping when the target is inside this window, the first row already
                    // matches, or the window is at the list's start or end in the needed
                    // direction.
                    if ((bGoingHigher && (results[0].Index == 0)) ||
                        (bGoingLower && (results[results.Count - 1].Index == _iVirtualListSize - 1))
                        || compareResult == 0 || (!bGoingHigher && !bGoingLower))
                    {
                        ListRow r = null;
                        if (results.Count > 0)
                        {
                            int inc = bSortingAsc ? 1 : -1; // do we increment the position sorted ascending or descending?
                            int Stop = bSortingAsc ? results.Count : -1; // did we reach the last item, minus the end item?
                            int i = bSortingAsc ? 0 : results.Count - 1; // sorted asc, start at 0, desc results.count
                            int compResult = 0;

                            // The scan continues while rows still sort before the target, so it
                            // stops at the first row at or past it; that row is the closest match.
                            do
                            {
                                r = results[i];
                                i += inc;
                                compResult = matches(r);
                                if (compResult == 0)
                                {
                                    //Returns the same row as the last matching row found going through the returned values
                                    return r;
                                }
                            } while (compResult < 0 && i != Stop);
                        }
                        //We didn't find an exact match, so do we return the last checked row?
                        return bClosestMatch ? r : null;
                    }
                    else if (bGoingHigher)
                    {
                        // The target lies above the window. The gap back to the last window known
                        // to lie above it is split in half: with 10 screen rows, a window at 500
                        // and that bound at 0, the gap is 50 screens, so the next window starts at
                        // 500 - 25 * 10 - 1 = 249. A gap of one screen or less restarts at 0.
                        iCacheLastRow = results[0].Index;
                        int iReduction = (results[0].Index - iCacheLastIndex) / iScreenRows;
                        int iStartIndex = 0;
                        if (iReduction > 1)
                        {
                            //Calculate the mid point to cache, if it is not the max and min, we're in the middle!
                            iStartIndex = Math.Max(0, results[0].Index - (iReduction / 2) * iScreenRows - 1);
                        }
                        //Jump ahead to the first row or as far as we can
                        int iEndIndex = Math.Min(iStartIndex + iScreenRows, _iVirtualListSize - 1);
                        results = OnCacheVirtualRows(new DGCacheVirtualRowsEventArgs(iStartIndex, iEndIndex));
                    }
                    else if (bGoingLower)
                    {
                        // The target lies below. With the bound still at the row count 1000 and a
                        // window of 500..510, the gap is (1000 - 510) / 10 = 49 screens, so the
                        // next window starts at 500 + 24 * 10 = 740. A small gap steps just one
                        // screen on.
                        iCacheLastIndex = results[results.Count - 1].Index;
                        int iReduction = (iCacheLastRow - results[results.Count - 1].Index) / iScreenRows;
                        int iStartIndex = results[0].Index + iScreenRows;
                        if (iReduction > 1)
                        {
                            //Calculate the mid point to cache, if it is not the max and min, we're in the middle!
                            iStartIndex = results[0].Index + (iReduction / 2) * iScreenRows;
                        }
                        int iEndIndex = Math.Min(iStartIndex + iScreenRows, _iVirtualListSize - 1);
                        results = OnCacheVirtualRows(new DGCacheVirtualRowsEventArgs(iStartIndex, iEndIndex));
                    }
                } while ((bGoingHigher || bGoingLower));
            }
            return null;
        }

        /// <summary>
        /// Unordered search with no loop limit.
        /// </summary>
        public virtual ListRow FindRow(FindCriteriaUnOrdered matches)
        {
            return FindRow(matches, -1);
        }
        /// <summary>
        /// Finds the first row where `matches` returns true. The cache is scanned first. Then
        /// windows of screen rows + 1 are fetched from the row after the cache, wrapping to 0 after
        /// the last row, so rows before the start are covered too. With 100 rows, 10 per screen and
        /// 0..10 cached, the windows run 11..21, 22..32, ... 99..99, then 0..10. An
        /// iMaxLoopsToAttempt above zero caps the number of windows; -1 allows up to row count /
        /// screen rows + 2.
        /// </summary>
        public virtual ListRow FindRow(FindCriteriaUnOrdered matches, int iMaxLoopsToAttempt)
        {
            int iLastFoundIndex = -1;
            if (CachedRows != null)
            {
                for (int i = 0; i < CachedRows.Count; i++)
                {
                    ListRow r = CachedRows[i];
                    if (matches(r))
                        return r;
                    iLastFoundIndex = r.Index;
                }
            }

            //not found so grab another virtual chunk of the list and continue.
            int iScreenRows = 0,
                iStartIndex = 0,
                iEndIndex = 0,
                iRequestLoops = 0;

            if (iLastFoundIndex > -1)
                iStartIndex = iLastFoundIndex + 1;

            //How many rows can we display on screen?
            iScreenRows = (_iDrawableHeight / _iLineHeight);

            //calculate how many loop iterations required to find a match...
            if (iScreenRows > 0)
                iRequestLoops = _iVirtualListSize / iScreenRows;
            iRequestLoops++;
            ListRow r1 = null;
            for (int i = 0; i <= (iRequestLoops); i++)
            {
                iEndIndex = iStartIndex + iScreenRows;
                if (iEndIndex >= VirtualListSize)
                {
                    // we've gone beyond the end
                    iEndIndex = iEndIndex - (iEndIndex - (VirtualListSize - 1));
                }
                List<ListRow> results = OnCacheVirtualRows(new DGCacheVirtualRowsEventArgs(iStartIndex, iEndIndex));

                if (iEndIndex >= (VirtualListSize - 1))
                {
                    // After the end it wraps to 0, so the rows before the starting point are
                    // checked too.
                    iStartIndex = 0;
                }
                else
                {
                    iStartIndex = iEndIndex + 1;
                }

                if (results != null)
                {
                    foreach (ListRow r in results)
                    {
                        if (matches(r))
                            return r;
                        r1 = r;
                    }
                }
                if (iMaxLoopsToAttempt > 0)
                {//-1 indicates no loop limit set on the call
                    if (iMaxLoopsToAttempt <= i + 1)
                        return null;
                }
            }
            // With no match, null is returned.
            return null;
        }
        /// <summary>
        /// Shows a checkbox column to the left of the data columns. Mouse, key and paint code read
        /// it; the setter does not repaint.
        /// </summary>
        public bool CheckBoxes
        {
            get
            {
                return _bCheckBoxes;
            }
            set
            {
                _bCheckBoxes = value;
            }
        }
        /// <summary>
        /// Header text of the checkbox column; its measured width also sets the column width on the
        /// next paint.
        /// </summary>
        public string CheckColumnText
        {
            get
            {
                return _sCheckColumnText;
            }
            set
            {
                _sCheckColumnText = value;
            }
        }
        /// <summary>
        /// Returns a field's text by absolute row and field position, scrolling the row into view;
        /// null when the row is unavailable.
        /// </summary>
        public string GetFieldText(int Index, int iFieldIndex)
        {
            ListRow lr = GetRowForIndex(Index);
            if (lr != null)
            {
                return lr.Fields[iFieldIndex].Text;
            }
            return null;
        }
        /// <summary>
        /// Returns the row's Tag as an int, scrolling the row into view; -1 when no row exists. Tag
        /// must hold a boxed int, otherwise the cast throws.
        /// </summary>
        public int GetRowID(int Index)
        {
            ListRow lr = GetRowForIndex(Index);
            if (lr != null)
            {
                return (int)lr.Tag;
            }
            return -1;
        }
        /// <summary>
        /// Setting re-sorts on the current column, then stores the value, so the given direction
        /// stands even if a SortColumnChanging handler chose another or SortList failed.
        /// </summary>
        public enmSortDirection Sorting
        {
            get
            {
                return _SortDirection;
            }
            set
            {
                Sort(_iSortColumn, value);
                _SortDirection = value;
            }
        }
        /// <summary>
        /// Setting a new column index sorts by it when it is in range. The value is stored
        /// afterwards in every case, including out-of-range values and after a failed SortList.
        /// </summary>
        public int SortKey
        {
            get
            {
                return _iSortColumn;
            }
            set
            {
                if (_iSortColumn != value)
                {
                    if (value > -1 && Columns.Count > value)
                        Sort(value);
                    _iSortColumn = value;
                }
            }
        }
        #endregion

        #region "Protected Classes"
        /// <summary>
        /// Cell of a row. Bounds are assigned during paint, and Text changes repaint the owning row
        /// unless the list is in a protected batch.
        /// </summary>
        protected internal class ListFieldInternal : ListField
        {
            private ListRow _oParentRow;
            private Rectangle _rcBounds;
            protected object _oTag;
            private string _sText = "";
            private string _sDrawText = "";
            private string _sImageKey = "";
            private Color _clForeColor = Color.Empty;
            private Color _clBackColor = Color.Empty;
            private Font _font;

            public ListFieldInternal(ListRowInternal oParentRow)
            {
                _oParentRow = oParentRow;
            }
            public ListRow ParentRow
            {
                get
                {
                    return _oParentRow;
                }
            }
            public Rectangle Bounds
            {
                get
                {
                    return _rcBounds;
                }
                internal set
                {
                    _rcBounds = value;
                }
            }

            public string Text
            {
                get
                {
                    return _sText;
                }
                set
                {
                    _sText = value;
                    // Text keeps the value as given, while DrawText has each run of whitespace,
                    // line breaks included, folded into one space: "a", a line break and two
                    // spaces, then "b" draws as "a b".
                    if (String.IsNullOrEmpty(value))
                        _sDrawText = "";
                    else
                    {
                        //Display Text replaces all returns with a white space.
                        _sDrawText = System.Text.RegularExpressions.Regex.Replace(value, @"\s+", " ");
                    }
                    // The parent row must be a ListRowInternal attached to a list; the cast fails
                    // otherwise.
                    if (!((ListRowInternal)_oParentRow).ParentList.ProtectedStateChange)
                    {
                        ((ListRowInternal)_oParentRow).Invalidate();
                    }
                }
            }

            public string DrawText
            {
                get
                {
                    return _sDrawText;
                }
            }
            public string ImageKey
            {
                get
                {
                    return _sImageKey;
                }
                set
                {
                    _sImageKey = value;
                }
            }
            public virtual object Tag
            {
                get
                {
                    return _oTag;
                }
                set
                {
                    _oTag = value;
                }
            }
            public Color ForeColor
            {
                get
                {
                    return _clForeColor;
                }
                set
                {
                    _clForeColor = value;
                }
            }
            public Color BackColor
            {
                get
                {
                    return _clBackColor;
                }
                set
                {
                    _clBackColor = value;
                }
            }
            /// <summary>
            /// Falls back to the list's font when none is set, so OnDrawField always gets a font.
            /// </summary>
            public Font Font
            {
                get
                {
                    if (_font == null)
                        return _oParentRow.ParentList.Font;
                    return _font;
                }
                set
                {
                    _font = value;
                }
            }
        }
        /// <summary>
        /// Column object. Bounds and Indicator are plain fields, so paint and mouse code can change
        /// them in place. Index is the position in Columns (data order) and DisplayIndex the
        /// position in OrderedColumns (screen order).
        /// </summary>
        protected internal class ListColumnInternal : ListColumn
        {
            private ListColumnCollection _oColumns;
            private int _iDisplayIndex;
            internal ColumnIndicator Indicator;
            internal Rectangle Bounds;
            private string _sText;
            private int _iWidth;
            protected object _oTag;
            private HorizontalAlignment _TextAlign;
            private DataFormatHint _FormatHint;
            internal ListColumnInternal(ListColumnCollection oColumns)
            {
                _oColumns = oColumns;
            }
            /// <summary>
            /// Stores a display index without moving anything; used when renumbering after a move.
            /// </summary>
            internal void SetCorrectDisplayIndex(int iDisplayIndex)
            {
                _iDisplayIndex = iDisplayIndex;
            }
            /// <summary>
            /// Moves the column within OrderedColumns and renumbers all columns to match their new
            /// slots: with A B C, setting C to 0 gives C A B, numbered 0, 1, 2. Equal or
            /// out-of-range values are ignored.
            /// </summary>
            public int DisplayIndex
            {
                get
                {
                    return _iDisplayIndex;
                }
                set
                {
                    if (_iDisplayIndex != value && value >= 0 && value < _oColumns.Count)
                    {
                        _oColumns.OrderedColumns.Remove(this);
                        _oColumns.OrderedColumns.Insert(value, this);
                        for (int i = 0; i < _oColumns.OrderedColumns.Count; i++)
                        {
                            _oColumns.OrderedColumns[i].SetCorrectDisplayIndex(i);
                        }
                    }
                }
            }
            /// <summary>
            /// Found by IndexOf each time, so it follows insertions and removals; a column without
            /// a collection (the checkbox header) reports -1. The setter moves the column in
            /// Columns only and leaves the display order alone.
            /// </summary>
            public int Index
            {
                get
                {
                    if (_oColumns != null)
                        return _oColumns.IndexOf(this);
                    return -1;
                }
                internal set
                {
                    if (value != _oColumns.IndexOf(this))
                    {
                        _oColumns.Remove(this);
                        _oColumns.Insert(value, this);
                    }
                }
            }
            public string Text
            {
                get
                {
                    return _sText;
                }
                set
                {
                    _sText = value;
                }
            }
            public virtual object Tag
            {
                get
                {
                    return _oTag;
                }
                set
                {
                    _oTag = value;
                }
            }
            public int Width
            {
                get
                {
                    return _iWidth;
                }
                set
                {
                    _iWidth = value;
                }
            }
            public HorizontalAlignment TextAlign
            {
                get
                {
                    return _TextAlign;
                }
                set
                {
                    _TextAlign = value;
                }
            }
            public DataFormatHint FormatHint
            {
                get
                {
                    return _FormatHint;
                }
                set
                {
                    _FormatHint = value;
                }
            }
        }
        /// <summary>
        /// Row object. The Selected and Checked setters keep the parent's SelectedRows/CheckedRows
        /// in step; the Set...DontAlterCollection methods are for the collections themselves, which
        /// already add or drop the row.
        /// </summary>
        protected internal class ListRowInternal : ListRow
        {
            private CustomVList _oParentList;
            private Rectangle _rcRowBounds;
            protected bool _bSelected;
            protected bool _bChecked;
            protected int _iIndex;
            protected object _oTag;
            private ListFieldCollection _oFields;
            protected string _sName = "";

            public ListRowInternal(CustomVList oParentList)
            {
                _oParentList = oParentList;
                _oFields = new ListFieldCollection(this);
            }
            public CustomVList ParentList
            {
                get
                {
                    return _oParentList;
                }
            }
            public Rectangle RowBounds
            {
                get
                {
                    return _rcRowBounds;
                }
                internal set
                {
                    _rcRowBounds = value;
                }
            }
            internal void SetSelectedDontAlterCollection(bool bSelected)
            {
                _bSelected = bSelected;
            }
            /// <summary>
            /// Only a real change does anything. Selecting adds the row to SelectedRows, first
            /// clearing the others when MultiSelect is off, and makes it the current row;
            /// unselecting removes it. Outside a protected batch, the row is repainted and
            /// SelectedIndexChanged is raised.
            /// </summary>
            public virtual bool Selected
            {
                get
                {
                    return _bSelected;
                }
                set
                {
                    if (value != _bSelected)
                    {
                        _bSelected = value;
                        if (_bSelected)
                        {
                            if (!_oParentList.SelectedRows.Contains(this))
                            {
                                if (!_oParentList.MultiSelect)
                                {//if we allow only one select, since were selecting a new one, remove old selections
                                    _oParentList.SelectedRows.Clear();
                                }
                                _oParentList.SelectedRows.Add(this);
                            }
                            _oParentList._iCurrentIndex = this.Index;
                        }
                        else if (_oParentList.SelectedRows.Contains(this))
                        {
                            _oParentList.SelectedRows.Remove(this);
                        }
                        if (!_oParentList.ProtectedStateChange)
                        {
                            Invalidate();
                            _oParentList.OnSelectedIndexChanged();
                        }
                    }
                }
            }
            /// <summary>
            /// Repaint rectangle: the row's bounds moved to x = 0, widened by the checkbox width
            /// and grown 2 px up and down. RowBounds (0, 47, 283, 14) with a 10 px checkbox gives
            /// (0, 45, 293, 18). It is empty for rows never painted.
            /// </summary>
            internal Rectangle InvalidationBounds
            {
                get
                {
                    Rectangle rc = RowBounds;
                    if (!rc.IsEmpty)
                    {
                        rc.Location = new Point(0, rc.Y);
                        rc.Size = new Size(rc.Width + _oParentList._iCheckBoxWidth, rc.Height);
                        rc.Inflate(0, 2);
                    }
                    return rc;
                }
            }
            /// <summary>
            /// A row never painted has no bounds, so the whole list is repainted instead.
            /// </summary>
            internal void Invalidate()
            {
                Rectangle invalidRect = InvalidationBounds;
                if (!invalidRect.IsEmpty)
                    _oParentList.Invalidate(invalidRect);
                else
                    _oParentList.Invalidate();
            }
            internal void SetCheckedDontAlterCollection(bool bChecked)
            {
                _bChecked = bChecked;
            }
            /// <summary>
            /// Outside a protected batch, RowCheck is raised with the row index, the proposed value
            /// and the old value. The stored value is whatever NewValue holds afterwards, which
            /// lets handlers veto. CheckedRows is then brought in line, and RowChecked and a
            /// repaint follow. Inside a batch the value is stored silently.
            /// </summary>
            public virtual bool Checked
            {
                get
                {
                    return _bChecked;
                }
                set
                {
                    if (!_oParentList.ProtectedStateChange)
                    {
                        RowCheckEventArgs args = new RowCheckEventArgs(this.Index, value, _bChecked);
                        _oParentList.OnRowCheck(args);
                        _bChecked = args.NewValue;
                    }
                    else
                    {
                        _bChecked = value;
                    }
                    if (_bChecked)
                    {
                        if (!_oParentList.CheckedRows.Contains(this))
                            _oParentList.CheckedRows.Add(this);
                    }
                    else if (_oParentList.CheckedRows.Contains(this))
                    {
                        _oParentList.CheckedRows.Remove(this);
                    }
                    if (!_oParentList.ProtectedStateChange)
                    {//not setting a list, handle the invalidation notifications
                        _oParentList.OnRowChecked(new RowCheckedEventArgs(this.Index));
                        Invalidate();
                    }
                }
            }
            /// <summary>
            /// Absolute row position, which the cache, the hit tests and the state transfer all
            /// match on; ListRowCollection renumbers it on insert, remove and sort.
            /// </summary>
            public virtual int Index
            {
                get
                {
                    return _iIndex;
                }
                protected internal set
                {
                    _iIndex = value;
                }
            }
            /// <summary>
            /// Key under which ListRowCollection maps this row; set when the row is added with a
            /// key.
            /// </summary>
            public virtual string Name
            {
                get
                {
                    return _sName;
                }
                protected internal set
                {
                    _sName = value;
                }
            }
            public virtual object Tag
            {
                get
                {
                    return _oTag;
                }
                set
                {
                    _oTag = value;
                }
            }
            /// <summary>
            /// Write-only shortcuts that set the color or font on every field of the row; fields
            /// added later keep their defaults.
            /// </summary>
            public Color ForeColor
            {
                set
                {
                    foreach (ListField lf in Fields)
                    {
                        lf.ForeColor = value;
                    }
                }
            }
            public Color BackColor
            {
                set
                {
                    foreach (ListField lf in Fields)
                    {
                        lf.BackColor = value;
                    }
                }
            }
            public virtual Font Font
            {
                set
                {
                    foreach (ListField lf in Fields)
                    {
                        lf.Font = value;
                    }
                }
            }
            /// <summary>
            /// Scrolls so the row sits on the last visible line, via VScrollTo.
            /// </summary>
            public void EnsureVisible()
            {
                _oParentList.VScrollTo(this.Index);
            }
            public virtual ListFieldCollection Fields
            {
                get
                {
                    return _oFields;
                }
            }
        }
        /// <summary>
        /// In-memory row store keyed by Name. Members declared with new hide the List methods, so
        /// calls through a List&lt;ListRow&gt; reference bypass the index and key upkeep; the range
        /// operations throw.
        /// </summary>
        public class ListRowCollection : List<ListRow>
        {
            protected CustomVList _parent;
            private Dictionary<string, IndexHolder> _dctKeyMap = new Dictionary<string, IndexHolder>();

            internal ListRowCollection(CustomVList parent)
                : base()
            {
                _parent = parent;
            }
            /// <summary>
            /// Returns the row stored under the key, or null for an unknown key.
            /// </summary>
            public virtual ListRow this[string ky]
            {
                get
                {
                    if (_dctKeyMap.ContainsKey(ky))
                        return this[_dctKeyMap[ky].Index];
                    return null;
                }
            }
            /// <summary>
            /// Clears the parent's selection and checks first, and afterwards resets the parent
            /// list itself (cache, counts, scroll bars).
            /// </summary>
            public new virtual void Clear()
            {
                if (_parent != null)
                {
                    _parent.ClearSelectedAndChecked(false);
                }
                _dctKeyMap.Clear();
                base.Clear();
                if (_parent != null)
                    _parent.Clear();
            }
            /// <summary>
            /// Sorts, then fixes up the key map and row indexes. Each key's old index is
            /// remembered; for every row whose old Index had a key, that key is pointed at the
            /// row's new position, then Index is set to that position. Relies on each row's Index
            /// matching its position before the sort.
            /// </summary>
            public new virtual void Sort(IComparer<ListRow> comparer)
            {
                base.Sort(comparer);
                //Now reset the dictionary indexes...
                Dictionary<int, string> dctIndex = new Dictionary<int, string>();
                foreach (KeyValuePair<string, IndexHolder> kv in _dctKeyMap)
                {
                    dctIndex.Add(kv.Value.Index, kv.Key);
                }
                for (int i = 0; i < this.Count; i++)
                {
                    if (dctIndex.ContainsKey(this[i].Index))
                        _dctKeyMap[dctIndex[this[i].Index]].Index = i;
                    ((ListRowInternal)this[i]).Index = i;
                }
            }

            /// <summary>
            /// Renumbers rows from a position to the end and updates their key entries.
            /// </summary>
            private void CleanupIndexes(int iStartingWith)
            {
                ListRowInternal o;
                for (int i = iStartingWith; i < this.Count; i++)
                {
                    o = (ListRowInternal)this[i];
                    o.Index = i;
                    if (_dctKeyMap.ContainsKey(o.Name))
                        _dctKeyMap[o.Name].Index = i;
                }
            }

            /// <summary>
            /// Inserts a row, recording its name in the key map if the name is new, then renumbers
            /// from the insert point so later rows move down by one.
            /// </summary>
            [Obsolete]
            public virtual new void Insert(int i, ListRow it)
            {
                ListRowInternal lri = (ListRowInternal)it;
                lri.Index = i;
                if (!_dctKeyMap.ContainsKey(it.Name))
                {
                    IndexHolder ih = new IndexHolder();
                    ih.Index = i;
                    _dctKeyMap.Add(it.Name, ih);
                }
                base.Insert(i, lri);
                //shuffle down the other indexes
                CleanupIndexes(i);
                _parent.Invalidate();
            }
            public virtual ListRow Insert(int i)
            {
                ListRowInternal l = new ListRowInternal(_parent);
                Insert(i, l);
                return l;
            }
            /// <summary>
            /// Inserts a new keyed row; a duplicate key makes Dictionary.Add throw before anything
            /// is inserted. A null or empty key inserts an unkeyed row.
            /// </summary>
            public virtual ListRow Insert(int i, string ky, int negone)
            {
                if (String.IsNullOrEmpty(ky))
                    return Insert(i);
                ListRowInternal l1 = new ListRowInternal(_parent);
                l1.Name = ky;
                IndexHolder ih = new IndexHolder();
                ih.Index = i;
                _dctKeyMap.Add(ky, ih);
                Insert(i, l1);
                return l1;
            }
            /// <summary>
            /// Appends a row with Index = Count; no key entry is made here.
            /// </summary>
            [Obsolete]
            public virtual new void Add(ListRow it)
            {
                ListRowInternal lri = (ListRowInternal)it;
                lri.Index = this.Count;
                base.Add(lri);
                lri.Invalidate();
            }
            public virtual ListRow Add()
            {
                ListRowInternal l = new ListRowInternal(_parent);
                Add(l);
                return l;
            }
            /// <summary>
            /// Appends a keyed row. The map entry is made before the append, and a duplicate key
            /// throws.
            /// </summary>
            public virtual ListRow Add(string ky, int negone)
            {
                if (String.IsNullOrEmpty(ky))
                    return Add();
                ListRowInternal l1 = new ListRowInternal(_parent);
                l1.Name = ky;
                IndexHolder ih = new IndexHolder();
                ih.Index = this.Count;
                _dctKeyMap.Add(ky, ih);
                Add(l1);
                return l1;
            }
            public new void AddRange(IEnumerable<ListRow> col)
            {
                throw new NotImplementedException("AddRange not available.");
            }
            public new void InsertRange(int iIndex, IEnumerable<ListRow> col)
            {
                throw new NotImplementedException("InsertRange not available.");
            }
            public new void RemoveAll()
            {
                throw new NotImplementedException("RemoveAll not available.");
            }
            public new void RemoveRange(int iIndex, int iCount)
            {
                throw new NotImplementedException("RemoveRange not available.");
            }
            /// <summary>
            /// Removes a row: unselects and unchecks it, drops it and its key, and renumbers from
            /// its old index (removing row 3 of 6 turns rows 4 and 5 into 3 and 4). It then throws
            /// away the parent's cache, sets VirtualListSize to the new count and repaints.
            /// </summary>
            public virtual new void Remove(ListRow it)
            {
                if (_parent.SelectedRows.Contains(it))
                {
                    _parent.SelectedRows.Remove(it);
                    it.Selected = false;
                }
                if (_parent.CheckedRows.Contains(it))
                {
                    _parent.CheckedRows.Remove(it);
                }
                base.Remove(it);
                //Remove the Name key, since the items are in memory.
                if (_dctKeyMap.ContainsKey(it.Name))
                    _dctKeyMap.Remove(it.Name);
                CleanupIndexes(it.Index);
                _parent.ClearCachedRows(true);
                _parent.VirtualListSize = this.Count;
                _parent.Invalidate();
            }
            public virtual new void RemoveAt(int iIndex)
            {
                Remove(this[iIndex]);
            }
            /// <summary>
            /// A class, so the map values can be updated in place through the dictionary.
            /// </summary>
            private class IndexHolder
            {
                public int Index;
            }
        }
        /// <summary>
        /// Columns in data order, with OrderedColumns tracking display order. Both lists must stay
        /// in step, so adds, inserts and removals go through these methods.
        /// </summary>
        public class ListColumnCollection : List<ListColumn>
        {
            public ListColumnCollection()
                : base()
            {
            }
            internal List<ListColumnInternal> OrderedColumns = new List<ListColumnInternal>();

            public ListColumn GetColumnByDisplayIndex(int lDisplayIndex)
            {
                return OrderedColumns[lDisplayIndex];
            }
            public new void Clear()
            {
                base.Clear();
                OrderedColumns.Clear();
            }

            [Obsolete]
            public new void Add(ListColumn col)
            {
                base.Add(col);
                OrderedColumns.Add((ListColumnInternal)col);
            }
            /// <summary>
            /// Creates a column with text, width and alignment, marks its Tag as unsorted, and
            /// gives it a display slot equal to its data position.
            /// </summary>
            public ListColumn Add(string sText, int iWidth, System.Windows.Forms.HorizontalAlignment Align)
            {
                ListColumnInternal c = new ListColumnInternal(this);
                c.Text = sText;
                c.Width = iWidth;
                c.TextAlign = Align;
                c.Tag = enmSortTypes.lvSortUnset;
                Add(c);
                //Default the display index, then rearrange the orders on the column object
                c.SetCorrectDisplayIndex(c.Index);
                return c;
            }
            public ListColumn Add(string sText)
            {
                return Add(sText, 50, HorizontalAlignment.Left);
            }
            public ListColumn Add(string sText, HorizontalAlignment Align)
            {
                return Add(sText, 50, Align);
            }
            public ListColumn Add(string sText, int iWidth)
            {
                return Add(sText, iWidth, HorizontalAlignment.Left);
            }

            [Obsolete]
            public new void Insert(int i, ListColumn col)
            {
                base.Insert(i, col);
                OrderedColumns.Insert(i, (ListColumnInternal)col);
            }
            public ListColumn Insert(int i, string sText, int iWidth, System.Windows.Forms.HorizontalAlignment Align)
            {
                ListColumnInternal c = new ListColumnInternal(this);
                c.Text = sText;
                c.Width = iWidth;
                c.TextAlign = Align;
                c.Tag = enmSortTypes.lvSortUnset;
                Insert(i, c);
                //Default the display index, then rearrange the orders on the column object
                c.SetCorrectDisplayIndex(c.Index);
                return c;
            }
            public ListColumn Insert(int i, string sText)
            {
                return Insert(i, sText, 50, HorizontalAlignment.Left);
            }
            public ListColumn Insert(int i, string sText, int iWidth)
            {
                return Insert(i, sText, iWidth, HorizontalAlignment.Left);
            }

            /// <summary>
            /// Removes a column from both lists. The column after it on screen then takes the
            /// removed column's display index, which triggers the renumbering in DisplayIndex:
            /// removing B from A0 B1 C2 D3 moves C to 1 and D to 2.
            /// </summary>
            public new void Remove(ListColumn col)
            {
                ListColumn lc = null;
                if (col.DisplayIndex < OrderedColumns.Count - 1)
                {
                    lc = GetColumnByDisplayIndex(col.DisplayIndex + 1);
                }
                OrderedColumns.Remove((ListColumnInternal)col);
                base.Remove(col);
                if (lc != null)
                    lc.DisplayIndex = col.DisplayIndex;
            }
            public new void RemoveAt(int iIndex)
            {
                Remove(this[iIndex]);
            }
        }
        /// <summary>
        /// Fields of a row, addressed by column data position.
        /// </summary>
        public class ListFieldCollection : List<ListField>
        {
            private ListRowInternal _oParentRow;
            protected internal ListFieldCollection(ListRow ParentRow)
                : base()
            {
                _oParentRow = (ListRowInternal)ParentRow;
            }
            [Obsolete]
            public new void Add(ListField col)
            {
                ListFieldInternal c = (ListFieldInternal)col;
                base.Add(c);
            }
            /// <summary>
            /// Adds a field with the given text at the end of the row.
            /// </summary>
            public ListField Add(string s)
            {
                ListFieldInternal l = new ListFieldInternal(_oParentRow);
                l.Text = s;
                Add(l);
                return l;
            }
            public void AddRange(string[] subs)
            {
                // add a bunch of subitems all together
                foreach (string s in subs)
                {
                    Add(s);
                }
            }
            /// <summary>
            /// Field under a client x, found through the parent's header hit test; null when x is
            /// over no column or the row has fewer fields.
            /// </summary>
            public ListField GetFieldAt(int x)
            {
                //return parent's index, by column X bound range
                int indE = _oParentRow.ParentList.GetColumnIndexAt(x);
                if (indE >= 0 && indE < this.Count)
                    return this[indE];
                return null;
            }
        }
        /// <summary>
        /// Selection list that callers can read but not change. Items is the wrapped List, used by
        /// the internal Add/Remove, which set the row's flag directly and raise nothing.
        /// </summary>
        public class SelectedListRowCollection : System.Collections.ObjectModel.ReadOnlyCollection<ListRow>
        {
            private CustomVList _oParentList;
            private List<ListRow> _lstSelected;

            public SelectedListRowCollection(CustomVList oParentList)
                : base(new List<ListRow>())
            {
                _lstSelected = (List<ListRow>)this.Items;
                _oParentList = oParentList;
            }

            internal void Remove(ListRow it)
            {
                ((ListRowInternal)it).SetSelectedDontAlterCollection(false);
                _lstSelected.Remove(it);
            }
            internal void Add(ListRow it)
            {
                ((ListRowInternal)it).SetSelectedDontAlterCollection(true);
                _lstSelected.Add(it);
            }
            /// <summary>
            /// Unsets every row's flag after emptying the list, then repaints unless a protected
            /// batch is running. SelectedIndexChanged is not raised.
            /// </summary>
            public void Clear()
            {
                if (this.Count > 0)
                {
                    ListRow[] arrTmp = _lstSelected.ToArray();
                    _lstSelected.Clear();
                    for (int i = arrTmp.Length - 1; i >= 0; i--)
                    {
                        ((ListRowInternal)arrTmp[i]).SetSelectedDontAlterCollection(false);
                    }
                    if (!_oParentList.ProtectedStateChange)
                    {
                        _oParentList.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Checked-row list, read-only to callers. The internal Add/Remove set the row's flag
        /// without raising RowCheck or RowChecked.
        /// </summary>
        public class CheckedListRowCollection : System.Collections.ObjectModel.ReadOnlyCollection<ListRow>
        {
            private CustomVList _oParentList;
            private List<ListRow> _lstChecked;

            public CheckedListRowCollection(CustomVList oParentList)
                : base(new List<ListRow>())
            {
                _lstChecked = (List<ListRow>)this.Items;
                _oParentList = oParentList;
            }

            internal void Remove(ListRow it)
            {
                ((ListRowInternal)it).SetCheckedDontAlterCollection(false);
                _lstChecked.Remove(it);
            }
            internal void Add(ListRow it)
            {
                ((ListRowInternal)it).SetCheckedDontAlterCollection(true);
                _lstChecked.Add(it);
            }
            /// <summary>
            /// Clears all checks without raising check events, and repaints unless a protected
            /// batch is running.
            /// </summary>
            public void Clear()
            {
                if (this.Count > 0)
                {
                    ListRow[] arrTmp = _lstChecked.ToArray();
                    _lstChecked.Clear();
                    for (int i = arrTmp.Length - 1; i >= 0; i--)
                    {
                        ((ListRowInternal)arrTmp[i]).SetCheckedDontAlterCollection(false);
                    }
                    if (!_oParentList.ProtectedStateChange)
                    {
                        _oParentList.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Row decoration styles: NONE is plain, BAR fills even rows with an alternating color,
        /// LINE draws a separator line at each row's bottom.
        /// </summary>
        public enum RowDrawingStyles
        {
            NONE,
            BAR,
            LINE
        }
        #endregion
        #region "Public Classes"
        #region "Delegates"
        /// <summary>
        /// Comparer for the ordered FindRow: negative when the row sorts before the target, zero on
        /// a match, positive after it. FindCriteriaUnOrdered only says whether a row matches.
        /// </summary>
        public delegate int FindCriteriaOrdered(ListRow it);
        public delegate bool FindCriteriaUnOrdered(ListRow it);
        #endregion
        #endregion
    }
}
