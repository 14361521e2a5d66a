/*
 * Draws a one-day dispatch board: a row per technician with a name column and a strip of 15-minute
 * ticks, each call a coloured bar placed by its begin and end time. The host fills it with Add and
 * AddSubItem and picks the day with SetDate, and SetScrollBars reruns whenever rows or size
 * change. Each paint stores row and bar rectangles, which the mouse handlers then hit-test.
 * Hovering selects a call, right-click opens a menu, and dragging a bar to another row or time
 * raises an event; the control never alters its calls, it only raises events carrying call IDs,
 * tech IDs, times or target states.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DG.Controls
{
    public class DGDispatchDayView : Control, System.ComponentModel.ISupportInitialize
    {
        #region Variables/Properties

        /// <summary>
        /// Technician rows in display order. The index into this list is what AddSubItem takes, and
        /// DrawItems combines it with the vertical scroll offset to pick the first visible row.
        /// </summary>
        private List<ListItem> Items = new List<ListItem>();
        /// <summary>
        /// Day shown. Only its date part places the time strip and bars. SetDate also folds in the
        /// current time of day to choose the starting scroll hour, and the heading shows it as a
        /// long date.
        /// </summary>
        private DateTime _dtDate = new DateTime();
        /// <summary>
        /// Text of the floating tip that OnPaint draws next to the pointer; an empty string means
        /// no tip is drawn.
        /// </summary>
        private string _sTooltipText = "";
        private int _iRowHeight = 24;
        /// <summary>
        /// Call, tech and state of the current selection, set by hovering over a bar or by
        /// SetSelectedCall. The state decides which menu items are enabled, whether a drag may
        /// start and which event a drop raises. A call ID of zero means nothing is selected.
        /// </summary>
        private int _iSelectedCallID = 0;
        private int _iSelectedTechID = 0;
        private int _iSelectedCallState = 0;
        /// <summary>
        /// Drag state. DraggingLocation is the client-coordinate origin of the drag and
        /// DraggingCall the bar being moved; StartDragging sets all three together and StopDragging
        /// resets them together.
        /// </summary>
        private bool _bDragging = false;
        private Point DraggingLocation = Point.Empty;
        private SubItem DraggingCall = null;
        /// <summary>
        /// Layout: the name column is 250 pixels wide and each 15-minute tick takes 10 pixels, so
        /// an hour is 40 pixels and a full day of 96 ticks needs 960 pixels beside the names.
        /// </summary>
        private const int NAMES_WIDTH = 250;
        private const int TICK_MINUTES = 15;
        private const int TICK_WIDTH = 10;
        /// <summary>
        /// Call states as the host passes them in SubItem.State. UNSCHEDULE has no drawing case of
        /// its own and is sent only as a target status through DispatchCall.
        /// </summary>
        private const int CALL_STATUS_PENDING = 1;
        private const int CALL_STATUS_DISPATCHED = 2;
        private const int CALL_STATUS_SCHEDULED = 3;
        private const int CALL_STATUS_DISPATCHED_ASSIST = 4;
        private const int CALL_STATUS_SCHEDULED_ASSIST = 5;
        private const int UNSCHEDULE = 6;

        /// <summary>
        /// The horizontal bar's Value is in minutes past midnight, from 0 to 1440, while the
        /// vertical bar's Value is in pixels. Both are placed and sized by hand in SetScrollBars.
        /// </summary>
        private HScrollBar _hsc;
        private VScrollBar _vsc;
        private ContextMenu _ContextMenu = new ContextMenu();
        /// <summary>
        /// Cached centred format, built on first use by GetFormatCentered.
        /// </summary>
        private StringFormat _fmtCentered = null;

        public object OcxState;

        #endregion

        #region Events

        public event EventHandler NewCall;
        public event EventHandler RefreshList;
        public event CallEventHandler CancelCall;
        public event CallEventHandler ClearCall;
        public event CallEventHandler CompleteCall;
        public event CallEventHandler EditCall;
        public event CallEventHandler ReassignCall;
        public event CallDispatchEventHandler DispatchCall;
        public event ReassignCallTechAndTimeEventHandler ReassignCallTechAndTime;
        public event ReassignScheduledAssistantEventHandler ReassignScheduledAssistant;
        public event SendTextMessageEventHandler SendTextMessage;

        /// <summary>
        /// Each On method raises its event only when a handler is attached. Being virtual, a
        /// subclass can override one to intercept a request before the host sees it.
        /// </summary>
        protected virtual void OnNewCall()
        {
            if (NewCall != null)
                NewCall(this, new EventArgs());
        }

        protected virtual void OnRefreshList()
        {
            if (RefreshList != null)
                RefreshList(this, new EventArgs());
        }

        protected virtual void OnCancelCall(CallEventArgs args)
        {
            if (CancelCall != null)
                CancelCall(this, args);
        }

        protected virtual void OnClearCall(CallEventArgs args)
        {
            if (ClearCall != null)
                ClearCall(this, args);
        }

        protected virtual void OnCompleteCall(CallEventArgs args)
        {
            if (CompleteCall != null)
                CompleteCall(this, args);
        }

        protected virtual void OnEditCall(CallEventArgs args)
        {
            if (EditCall != null)
                EditCall(this, args);
        }

        protected virtual void OnReassignCall(CallEventArgs args)
        {
            if (ReassignCall != null)
                ReassignCall(this, args);
        }

        protected virtual void OnReassignScheduledAssistant(ReassignScheduledAssistantEventArgs args)
        {
            if (ReassignScheduledAssistant != null)
                ReassignScheduledAssistant(this, args);
        }

        protected virtual void OnReassignCallTechAndTime(CallTechAndTimeEventArgs args)
        {
            if (ReassignCallTechAndTime != null)
                ReassignCallTechAndTime(this, args);
        }

        protected virtual void OnDispatchCall(CallDispatchEventArgs args)
        {
            if (DispatchCall != null)
                DispatchCall(this, args);
        }

        protected virtual void OnSendTextMessage(CallTechAndTimeEventArgs args)
        {
            if (SendTextMessage != null)
                SendTextMessage(this, args);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates both scrollbars with zero ranges; their real ranges, sizes and visibility come
        /// from SetScrollBars once the control is resized or shown. Double buffering matters here
        /// because most changes invalidate and repaint the whole board.
        /// </summary>
        public DGDispatchDayView()
        {
            this.SetStyle(ControlStyles.ContainerControl, false);

            this.DoubleBuffered = true;

            // Layout is suspended while both bars are added, then resumed without forcing an
            // immediate layout pass.
            this.SuspendLayout();

            // Horizontal Scrollbar
            _hsc = new HScrollBar();
            _hsc.Name = "hsc";
            _hsc.Minimum = 0;
            _hsc.Maximum = 0;
            _hsc.Value = 0;
            _hsc.Visible = true;
            _hsc.Scroll += new ScrollEventHandler(_hsc_Scroll);
            this.Controls.Add(_hsc);

            // Vertical Scrollbar
            _vsc = new VScrollBar();
            _vsc.Name = "vsc";
            _vsc.Minimum = 0;
            _vsc.Maximum = 0;
            _vsc.Value = 0;
            _vsc.Visible = true;
            _vsc.Scroll += new ScrollEventHandler(_vsc_Scroll);
            this.Controls.Add(_vsc);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Scrolling keeps no state of its own: Draw reads both bar values on every paint, so a
        /// repaint is all that is needed.
        /// </summary>
        void _vsc_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        void _hsc_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        #endregion

        #region Events

        /// <summary>
        /// Recomputes the scroll ranges for the new size. The invalidation only queues a paint,
        /// which runs later and so sees the new bar layout.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.Invalidate();

            this.SetScrollBars();

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Scroll ranges are refreshed only on becoming visible. The base handler, and with it the
        /// VisibleChanged event, also runs only in that case.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                this.SetScrollBars();
                base.OnVisibleChanged(e);
            }
        }

        /// <summary>
        /// Hover tracking and drag feedback. While not dragging, the row and bar under the pointer
        /// become the selection and the bar's description becomes the tip. While dragging, the tip
        /// previews the drop target. A drag is ended first if the left button is no longer held.
        /// Errors go to DGControlErrors instead of propagating, and the base handler always runs.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                bool bRedraw = false;

                ListItem item = GetItemAt(e.Location);

                SubItem subitem = null;
                if (item != null)
                {
                    // The technician is taken from the row under the pointer, except while
                    // dragging, so a drop as an assistant reports the row the drag began on as
                    // the old tech.
                    if (!_bDragging)
                        _iSelectedTechID = item.TechID;
                    subitem = item.GetSubItemAt(e.Location);
                }

                // Any move seen without the left button held ends a drag that OnMouseUp did not
                // already end.
                if (_bDragging && e.Button != MouseButtons.Left)
                {
                    StopDragging();
                }

                if (_bDragging && item != null)
                {
                    // A scheduled assistant's tip names only the target row, since a drop changes
                    // only its tech. Other calls also show the start and end GetAssignmentTimesAt
                    // gives for a drop at this point.
                    if (_iSelectedCallState == CALL_STATUS_SCHEDULED_ASSIST) // Reassigning a scheduled assistant
                    {
                        _sTooltipText = "Assign to " + item.Name;
                    }
                    else if (item != null)
                    {
                        DateTime dtStartAssign = DateTime.Now;
                        DateTime dtEndAssign = DateTime.Now;

                        GetAssignmentTimesAt(e.Location, out dtStartAssign, out dtEndAssign);

                        _sTooltipText = "Assign to " + item.Name + " from " 
                            + dtStartAssign.ToShortTimeString() + " to " + dtEndAssign.ToShortTimeString();
                    }

                    // Only the area around the pointer is repainted; GetMouseRect sets its size.
                    this.Invalidate(this.GetMouseRect(e.Location));
                }
                else if (subitem != null)
                {
                    // The selection changes only when the pointer reaches a different call, so
                    // moving within one bar causes no repaint. Moving onto a bar of the same call
                    // in another row keeps the earlier state and tip, though the tech ID was
                    // already updated above.
                    if (_iSelectedCallID != subitem.CallID)
                    {
                        _iSelectedCallID = subitem.CallID;
                        _iSelectedTechID = subitem.TechID;
                        _iSelectedCallState = subitem.State;
                        _sTooltipText = subitem.Description;
                        bRedraw = true;
                    }
                }
                else // Nothing selected
                {
                    // Leaving every bar clears the selection. A repaint is needed only if
                    // something was selected, to remove its highlight.
                    if (_iSelectedCallID > 0)
                        bRedraw = true;
                    _iSelectedCallID = 0;
                    _sTooltipText = "";
                }

                if (bRedraw)
                    this.Invalidate(this.GetMouseRect(e.Location));
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            finally
            {
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// The right button opens the menu for the current hover selection. Any other button can
        /// start a drag, but only for a selected call that is pending, scheduled or a scheduled
        /// assistant, so dispatched calls cannot be dragged.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    PopupMenu(e.Location);
                }
                else if (_iSelectedCallID > 0)
                {
                    if (_iSelectedCallState == CALL_STATUS_PENDING ||
                        _iSelectedCallState == CALL_STATUS_SCHEDULED ||
                        _iSelectedCallState == CALL_STATUS_SCHEDULED_ASSIST)
                    StartDragging(e.Location);
                }

            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            finally
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Completes a drag. A drop counts only over a row, and only if it changes the tech or
        /// moves more than one tick width: on the same row, a shift of 8 pixels raises nothing and
        /// one of 11 pixels raises an event. StopDragging runs in finally, so drag state and cursor
        /// are reset even if a handler throws.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                if ((_bDragging == true) && (e.Button == MouseButtons.Left))
                {
                    ListItem item = GetItemAt(e.Location);
                    if (item != null)
                    {
                        // Horizontal distance from the drag origin, in client pixels; its sign
                        // does not matter, only its size.
                        int iMouseOffset = e.Location.X - DraggingLocation.X;
                        if ((DraggingCall.TechID != item.TechID) 
                            || (Math.Abs(iMouseOffset) > TICK_WIDTH))
                        {
                            if (_iSelectedCallState == CALL_STATUS_SCHEDULED_ASSIST) // Reassigning a scheduled assistant
                            {
                                // For an assistant only the tech changes: the old tech is the one
                                // recorded when the drag started, the new one is the row under the
                                // pointer, and no time is sent.
                                OnReassignScheduledAssistant(new ReassignScheduledAssistantEventArgs(_iSelectedCallID, _iSelectedTechID, item.TechID));
                            }
                            else // Reassign the whole call (tech and time)
                            {
                                DateTime dtStartAssign;
                                DateTime dtEndAssign;

                                // The whole call moves. Its start comes from the tick under the
                                // pointer and its end keeps the duration, though the event carries
                                // only the start.
                                this.GetAssignmentTimesAt(e.Location, out dtStartAssign, out dtEndAssign);

                                OnReassignCallTechAndTime(new CallTechAndTimeEventArgs(_iSelectedCallID, item.TechID, dtStartAssign));
                            }
                        }
                    }
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
            finally
            {
                StopDragging();

                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Starts a drag on the first bar, searching rows in order, whose call ID is the selected
        /// one. The pointer is moved to that bar's top-left corner, so drag offsets are measured
        /// from the bar's start rather than from where it was clicked. If no bar has the selected
        /// ID, no drag begins.
        /// </summary>
        private void StartDragging(Point ptLocation)
        {
            foreach (ListItem item in Items)
            {
                foreach (SubItem subitem in item.SubItems)
                {
                    if (subitem.CallID == this._iSelectedCallID)
                    {
                        Cursor.Position = PointToScreen(new Point(subitem.Bounds.Left, subitem.Bounds.Top));
                        
                        // Pumps pending messages so the pointer move is handled as an ordinary
                        // hover before drag mode is switched on.
                        Application.DoEvents();

                        Cursor = Cursors.Cross;

                        // Cursor.Position is in screen coordinates; the origin is kept in client
                        // coordinates, as mouse events give them, for OnMouseUp to compare.
                        DraggingLocation = PointToClient(Cursor.Position);

                        DraggingCall = subitem;

                        _bDragging = true;

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Resets every piece of drag state. It can run when no drag is active; OnMouseUp calls it
        /// on every button release.
        /// </summary>
        private void StopDragging()
        {
            _bDragging = false;
            this.Cursor = Cursors.Default;
            DraggingLocation = Point.Empty;
            DraggingCall = null;
        }

        /// <summary>
        /// Area repainted around the pointer: a 1-pixel square inflated by 800 horizontally and 300
        /// vertically, giving 1601 by 601 pixels centred on the pointer.
        /// </summary>
        private Rectangle GetMouseRect(Point ptMouse)
        {
            Rectangle rc = new Rectangle(ptMouse.X, ptMouse.Y, 1, 1);
            rc.Inflate(800, 300);
            return rc;
        }

        /// <summary>
        /// Sizes and places both scrollbars from the control size and row count. The horizontal bar
        /// appears when fewer than 96 ticks fit beside the names, that is when (Width - 250) / 10
        /// &lt; 96, so below 1210 pixels wide; its range is then a full day in minutes. The
        /// vertical range is the pixel overflow of all rows. It must rerun after rows change and
        /// after resizing.
        /// </summary>
        private void SetScrollBars()
        {
            int iMinutes = 1440;

            int iAvail = (this.Width - NAMES_WIDTH) / TICK_WIDTH;

            int iWanted = iMinutes / TICK_MINUTES;

            if (iAvail < iWanted)
            {
                // Keeps the relative scroll position across recalculations: a Value of 360 with
                // Maximum 1440 gives 0.25, restored as 360. On the first pass Maximum is 0, 0/0
                // gives NaN, and the value is left alone.
                double dPos = (double)_hsc.Value / (double)_hsc.Maximum;

                _hsc.Minimum = 0;
                _hsc.Maximum = iMinutes;
                _hsc.Left = NAMES_WIDTH + 1;
                _hsc.Width = ClientRectangle.Width - NAMES_WIDTH - 2;
                _hsc.Top = ClientRectangle.Bottom - _hsc.Height - 2;
                _hsc.Visible = true;

                if (!double.IsNaN(dPos))
                {
                    _hsc.Value = Math.Min(Math.Max((int)(dPos * _hsc.Maximum), _hsc.Minimum), _hsc.Maximum);
                }
            }
            else
            {
                _hsc.Value = 0;
                _hsc.Visible = false;
            }

            // Content height is one row per item plus two more rows, plus 4 for the border: 10
            // items give (10 + 2) * 24 + 4 = 292 pixels. With 200 available the vertical Maximum
            // becomes 92, a pixel offset that DrawItems turns into a first row by dividing by the
            // row height.
            int iVHeight = (Items.Count + 2) * _iRowHeight;
            iVHeight = iVHeight + 4; // For the sunken border

            // DisplayRectangle already excludes the horizontal bar when it is visible, so the
            // horizontal decision above has to come first.
            int iAvailableHeight = this.DisplayRectangle.Height;
            if (iVHeight > iAvailableHeight)
            {
                _vsc.Minimum = 0;
                _vsc.Maximum = iVHeight - iAvailableHeight;
                // The vertical bar starts below the heading row, so the time ruler stays in place
                // while rows scroll.
                _vsc.Top = _iRowHeight + 4;
                _vsc.Left = ClientRectangle.Right - _vsc.Width - 1;
                _vsc.Height = this.DisplayRectangle.Height - _iRowHeight - 6;
                _vsc.Visible = true;
            }
            else
            {
                _vsc.Value = 0;
                _vsc.Visible = false;
            }

            // Keeps the two bars apart in the bottom-right corner, which OnPaint fills when both
            // are shown.
            if (_vsc.Visible) // Make sure we don't draw on the vscroll
                _hsc.Width -= _vsc.Width;

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends a technician row and returns the new row count, which is one more than the
        /// zero-based index AddSubItem expects for that row: the first Add returns 1 and its row is
        /// index 0. Names need not be unique, but AddSubItemByName then picks the last matching
        /// row.
        /// </summary>
        public virtual int Add(int iKey, string sName, int iTechID)
        {
            ListItem item = new ListItem();
            item.Key = iKey;
            item.Name = sName;
            item.TechID = iTechID;

            this.Items.Add(item);

            SetScrollBars();

            this.Invalidate();

            return this.Items.Count;
        }

        /// <summary>
        /// Adds a call bar to the row at zero-based index iItem and returns that row's new bar
        /// count. Returns -1 when the index is at or past the end, or when the end time is not
        /// after the begin time. Invalidates so the bar shows at once.
        /// </summary>
        public virtual int AddSubItem(int iItem, DateTime dtBeginTime, DateTime dtEndTime, string sDescription, int iState, int iCallID, int iTechID)
        {
            if ((Items.Count <= iItem) || (Items.Count == 0))
                return -1;

            if (dtEndTime <= dtBeginTime)
                return -1;


            ListItem li = Items[iItem];


            if (li != null)
            {
                int iResult = AddSubItemToItem(li, dtBeginTime, dtEndTime, sDescription, iState, iCallID, iTechID);
                this.Invalidate();
                return iResult;
            }
            else
                return -1;
        }

        /// <summary>
        /// Adds a call bar to the last row, searching from the end, whose name matches exactly,
        /// returning the row's new bar count or -1 if none matches. Unlike AddSubItem it neither
        /// rejects reversed times nor invalidates, so the bar appears at the next repaint; DrawItem
        /// gives a bar whose end is not after its begin empty bounds and does not draw it.
        /// </summary>
        public virtual int AddSubItemByName(string sItemName, DateTime dtBeginTime, DateTime dtEndTime, string sDescription, int iState, int iCallID, int iTechID)
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                ListItem li = Items[i];
                if ((li != null) && (sItemName == li.Name))
                {
                    return AddSubItemToItem(li, dtBeginTime, dtEndTime, sDescription, iState, iCallID, iTechID);
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes all rows and their bars and recomputes the scrollbars; the selection fields are
        /// left unchanged.
        /// </summary>
        public virtual void Clear()
        {
            this.Items.Clear();
            this.SetScrollBars();
            this.Invalidate();
        }

        public virtual int GetSelectedCallID()
        {
            return _iSelectedCallID;
        }

        /// <summary>
        /// Sets the day to show and scrolls the ruler to start one hour before the current hour: at
        /// 14:37 the hour is 14, reduced to 13, giving 13 * 60 = 780 minutes. During the midnight
        /// hour it stays 0. The time of day kept in _dtDate does not move any bars, since Draw uses
        /// only its date.
        /// </summary>
        public virtual void SetDate(DateTime dtDate)
        {
            _dtDate = dtDate.Add(DateTime.Now.TimeOfDay);

            int iHour = _dtDate.Hour;

            if (iHour > 0)
                iHour = iHour - 1;

            // Only sets the scrollbar value, kept within its maximum, which stays 0 while the whole
            // day fits; a hidden horizontal bar is later treated as no scroll by GetScrollMinutes.
            _hsc.Value = Math.Min(iHour * 60, _hsc.Maximum);
        }

        /// <summary>
        /// Selecting by call alone sets the tech to 0, and DrawItem frames a bar only in a row
        /// whose TechID equals the selected tech, so the frame then appears only in rows with
        /// TechID 0.
        /// </summary>
        public virtual void SetSelectedCall(int iCallID)
        {
            this._iSelectedCallID = iCallID;
            this._iSelectedTechID = 0;
            this.Invalidate();
        }
        /// <summary>
        /// Selects a call as it appears in one tech's row; the frame is drawn only on bars of that
        /// call in that row.
        /// </summary>
        public virtual void SetSelectedCallAndTech(int iCallID, int iTechID)
        {
            this._iSelectedCallID = iCallID;
            this._iSelectedTechID = iTechID;
            this.Invalidate();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the bar record and appends it to the row. Its Bounds stay empty until the next
        /// paint, so it cannot be hovered or dragged before then. Returns the row's new bar count.
        /// </summary>
        private int AddSubItemToItem(ListItem it, DateTime dtBeginTime, DateTime dtEndTime, string sDescription, int iState, int iCallID, int iTechID)
        {
            SubItem si = new SubItem();

            si.BeginTime = dtBeginTime;
            si.EndTime = dtEndTime;
            si.Description = sDescription;
            si.State = iState;
            si.CallID = iCallID;
            si.TechID = iTechID;

            it.SubItems.Add(si);

            return it.SubItems.Count;
        }

        /// <summary>
        /// Returns the first row whose last painted bounds contain the point, including its name
        /// column, or null over the heading or empty space below the rows.
        /// </summary>
        private ListItem GetItemAt(Point pt)
        {
            foreach (ListItem item in this.Items)
            {
                if (item.Bounds.Contains(pt))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Minutes scrolled past midnight, rounded down to a whole tick: a value of 367 gives 367 -
        /// 7 = 360. When the horizontal bar is hidden the whole day fits and the result is 0.
        /// </summary>
        private int GetScrollMinutes()
        {
            int iTick = 0;

            if (_hsc.Visible)
            {
                iTick = _hsc.Value;

                iTick = iTick - (iTick % TICK_MINUTES);
            }

            return iTick;
        }

        /// <summary>
        /// Converts a pointer position during a drag into a new start and end. The tick under the
        /// pointer is counted from the name column's edge: X = 375 gives (125 / 10) * 15 = 180
        /// minutes, and with 360 minutes scrolled the start is 09:00 on the shown date. The end
        /// keeps the dragged call's duration. Within the first tick or left of it the count is 0 or
        /// less, and the call's own times are returned. Outside a drag both outputs are
        /// DateTime.MinValue.
        /// </summary>
        private void GetAssignmentTimesAt(Point ptMouse, out DateTime dtStartAssign, out DateTime dtEndAssign)
        {
            if (_bDragging)
            {
                int iTimeColWidth = DG.Controls.DGDispatchDayView.NAMES_WIDTH;

                int iMinutesFromMouse = ((ptMouse.X - iTimeColWidth) / DG.Controls.DGDispatchDayView.TICK_WIDTH) * DG.Controls.DGDispatchDayView.TICK_MINUTES;

                if (iMinutesFromMouse > 0)
                {
                    int iMinutesScrolled = GetScrollMinutes();

                    dtStartAssign = _dtDate.Date.AddMinutes(iMinutesScrolled);

                    dtStartAssign = dtStartAssign.AddMinutes(iMinutesFromMouse);

                    // DraggingCall is set whenever _bDragging is true, because StartDragging sets
                    // both together.
                    dtEndAssign = dtStartAssign.Add(DraggingCall.EndTime - DraggingCall.BeginTime);
                }
                else
                {
                    dtStartAssign = DraggingCall.BeginTime;
                    dtEndAssign = DraggingCall.EndTime;
                }
            }
            else
            {
                dtStartAssign = DateTime.MinValue;
                dtEndAssign = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Rebuilds the context menu on each opening, so its enabled states and texts match the
        /// current selection, then shows it at the click point. Each item is identified by its
        /// Name, which MenuItem_Click switches on, so the visible texts can change without
        /// affecting which event is raised.
        /// </summary>
        public void PopupMenu(Point pt)
        {
            bool bValidSelection = (_iSelectedCallID > 0);

            _ContextMenu.MenuItems.Clear();
            MenuItem m;

            // New
            m = _ContextMenu.MenuItems.Add("&New...", new EventHandler(MenuItem_Click));
            m.Enabled = true;
            m.Name = "New";

            // Edit
            m = _ContextMenu.MenuItems.Add("&Edit...", new EventHandler(MenuItem_Click));
            m.Enabled = bValidSelection;
            m.Name = "Edit";

            // Reassign
            m = _ContextMenu.MenuItems.Add("&Reassign...", new EventHandler(MenuItem_Click));
            m.Name = "Reassign";
            // Reassign is offered for the same states a drag can start from.
            m.Enabled = bValidSelection &&
                (_iSelectedCallState == CALL_STATUS_PENDING
                || _iSelectedCallState == CALL_STATUS_SCHEDULED
                || _iSelectedCallState == CALL_STATUS_SCHEDULED_ASSIST);

            // Mark Complete
            m = _ContextMenu.MenuItems.Add("&Mark Complete...", new EventHandler(MenuItem_Click));
            m.Enabled = bValidSelection;
            m.Name = "Complete";

            // Invoice
            m = _ContextMenu.MenuItems.Add("&Invoice...", new EventHandler(MenuItem_Click));
            m.Enabled = bValidSelection;
            m.Name = "Invoice";

            // Cancel
            m = _ContextMenu.MenuItems.Add("&Cancel...", new EventHandler(MenuItem_Click));
            m.Enabled = bValidSelection;
            m.Name = "Cancel";

            m = _ContextMenu.MenuItems.Add("-");


            // Schedule
            m = _ContextMenu.MenuItems.Add("&Schedule...", new EventHandler(MenuItem_Click));
            m.Name = "Schedule";
            // Schedule works as a toggle: it is enabled for pending and scheduled calls and
            // labelled Unschedule for scheduled ones. A scheduled assistant also shows the
            // Unschedule label but stays disabled.
            m.Enabled = bValidSelection &&
                (_iSelectedCallState == CALL_STATUS_PENDING
                || _iSelectedCallState == CALL_STATUS_SCHEDULED);
            if ((_iSelectedCallState == CALL_STATUS_SCHEDULED) || (_iSelectedCallState == CALL_STATUS_SCHEDULED_ASSIST))
            {
                m.Text = "Unsched&ule...";
            }

            // Dispatch
            m = _ContextMenu.MenuItems.Add("&Dispatch...", new EventHandler(MenuItem_Click));
            m.Name = "Dispatch";
            // Dispatch is enabled for any selection and reads Undispatch when the call or
            // assistant is already dispatched.
            m.Enabled = bValidSelection;
            if ((_iSelectedCallState == CALL_STATUS_DISPATCHED) || (_iSelectedCallState == CALL_STATUS_DISPATCHED_ASSIST))
            {
                m.Text = "Un&dispatch...";
            }

            // Text Message
            m = _ContextMenu.MenuItems.Add("&Send Text Message...", new EventHandler(MenuItem_Click));
            // Send Text Message is always enabled; with nothing selected it sends call ID 0
            // together with whichever tech ID was last recorded.
            m.Enabled = true;
            m.Name = "TextMessage";

            m = _ContextMenu.MenuItems.Add("-");

            // Refresh
            m = _ContextMenu.MenuItems.Add("&Refresh", new EventHandler(MenuItem_Click));
            m.Enabled = true;
            m.Name = "Refresh";



            // Show menu
            _ContextMenu.Show(this, pt);
        }

        /// <summary>
        /// Turns a menu choice into an event carrying the selected call. Invoice raises ClearCall.
        /// Schedule and Dispatch raise DispatchCall with a target status: Schedule sends SCHEDULED
        /// for a pending call, UNSCHEDULE for a scheduled one, and nothing for other states;
        /// Dispatch sends DISPATCHED for pending, scheduled or scheduled-assistant calls and
        /// PENDING for every other state.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                switch (((MenuItem)sender).Name)
                {
                    case "New":
                        OnNewCall();
                        break;
                    case "Edit":
                        OnEditCall(new CallEventArgs(_iSelectedCallID));
                        break;
                    case "Reassign":
                        OnReassignCall(new CallEventArgs(_iSelectedCallID));
                        break;
                    case "Complete":
                        OnCompleteCall(new CallEventArgs(_iSelectedCallID));
                        break;
                    case "Invoice":
                        OnClearCall(new CallEventArgs(_iSelectedCallID));
                        break;
                    case "Cancel":
                        OnCancelCall(new CallEventArgs(_iSelectedCallID));
                        break;
                    case "Schedule":
                        if (_iSelectedCallState == CALL_STATUS_PENDING)
                            OnDispatchCall(new CallDispatchEventArgs(_iSelectedCallID, CALL_STATUS_SCHEDULED));
                        else if (_iSelectedCallState == CALL_STATUS_SCHEDULED)
                            OnDispatchCall(new CallDispatchEventArgs(_iSelectedCallID, UNSCHEDULE));
                        break;
                    case "Dispatch":
                        if (_iSelectedCallState == CALL_STATUS_PENDING
                            || (_iSelectedCallState == CALL_STATUS_SCHEDULED)
                            || (_iSelectedCallState == CALL_STATUS_SCHEDULED_ASSIST))
                            OnDispatchCall(new CallDispatchEventArgs(_iSelectedCallID, CALL_STATUS_DISPATCHED));
                        else
                            OnDispatchCall(new CallDispatchEventArgs(_iSelectedCallID, CALL_STATUS_PENDING));
                        break;
                    case "TextMessage":
                        // A text message has no time, so BeginTime is DateTime.MinValue.
                        OnSendTextMessage(new CallTechAndTimeEventArgs(_iSelectedCallID, _iSelectedTechID, DateTime.MinValue));
                        break;
                    case "Refresh":
                        OnRefreshList();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Event data for requests about one call, identified only by its ID.
        /// </summary>
        public class CallEventArgs : EventArgs
        {
            public int CallID;

            public CallEventArgs(int iCallID)
            {
                this.CallID = iCallID;
            }
        }

        /// <summary>
        /// Status holds one of the CALL_STATUS values or UNSCHEDULE: the state the host is asked to
        /// move the call to.
        /// </summary>
        public class CallDispatchEventArgs : EventArgs
        {
            public int CallID;
            public int Status;

            public CallDispatchEventArgs(int iCallID, int iStatus)
            {
                this.CallID = iCallID;
                this.Status = iStatus;
            }
        }

        /// <summary>
        /// Used both for a moved call, where BeginTime is the new start, and for a text message,
        /// where BeginTime is DateTime.MinValue.
        /// </summary>
        public class CallTechAndTimeEventArgs : EventArgs
        {
            public int CallID;
            public int TechID;
            public DateTime BeginTime;

            public CallTechAndTimeEventArgs(int iCallID, int iTechID, DateTime dtBeginTime)
            {
                this.CallID = iCallID;
                this.TechID = iTechID;
                this.BeginTime = dtBeginTime;
            }
        }

        /// <summary>
        /// The constructor takes the old tech before the new one, the reverse of the field order.
        /// </summary>
        public class ReassignScheduledAssistantEventArgs : EventArgs
        {
            public int CallID;
            public int NewTechID;
            public int OldTechID;

            public ReassignScheduledAssistantEventArgs(int iCallID, int iOldTechID, int iNewTechID)
            {
                this.CallID = iCallID;
                this.NewTechID = iNewTechID;
                this.OldTechID = iOldTechID;
            }
        }

        public delegate void CallEventHandler(object sender, CallEventArgs args);
        public delegate void CallDispatchEventHandler(object sender, CallDispatchEventArgs args);
        public delegate void ReassignCallTechAndTimeEventHandler(object sender, CallTechAndTimeEventArgs args);
        public delegate void ReassignScheduledAssistantEventHandler(object sender, ReassignScheduledAssistantEventArgs args);
        public delegate void SendTextMessageEventHandler(object sender, CallTechAndTimeEventArgs args);

        /// <summary>
        /// One technician row. Bounds is rewritten on every paint and stays empty while the row is
        /// scrolled out of view.
        /// </summary>
        internal class ListItem
        {
            public int Key;
            public string Name;
            public int TechID;
            internal Rectangle Bounds = Rectangle.Empty;
            public List<SubItem> SubItems = new List<SubItem>();

            /// <summary>
            /// Returns the first bar in list order whose painted bounds contain the point. DrawItem
            /// paints bars from the end of the list backward, so earlier bars lie on top, and this
            /// forward search picks that same top bar where bars overlap.
            /// </summary>
            internal SubItem GetSubItemAt(Point pt)
            {
                int iDisplayed = this.SubItems.Count;
                for (int i = 0; i < iDisplayed; i++)
                {
                    SubItem si = this.SubItems[i];
                    if ((si != null) &&
                        si.Bounds.Contains(pt))
                        return si;
                }
                return null;
            }
        }

        /// <summary>
        /// One call bar in a row. TechID is the call's own tech and may differ from the row's
        /// TechID; a drop compares it with the target row. Bounds is the last painted rectangle,
        /// empty when the bar was not drawn.
        /// </summary>
        internal class SubItem
        {
            public int    CallID;
            public int    TechID;
            public int    State;
            public string Description;
            public DateTime BeginTime;
            public DateTime EndTime;
            internal Rectangle Bounds = Rectangle.Empty;
        }

        /// <summary>
        /// Per-tick tally used in DrawItem: how many bars cover the tick, the colour of the first
        /// bar to reach it, and the colour of the latest later one.
        /// </summary>
        private struct PaintedTick
        {
            public int iNumEntries;
            public Color clForeGround;
            public Color clBackGround;
        }

        /// <summary>
        /// The area left for drawing once the visible scrollbars are taken off; Draw, SetScrollBars
        /// and the tip placement all measure against it.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rc = base.DisplayRectangle;

                // Mono's layout asks for this while the constructor is still adding the scrollbars.
                if (_hsc != null && _hsc.Visible)
                    rc.Height -= _hsc.Height;

                if (_vsc != null && _vsc.Visible)
                    rc.Width -= _vsc.Width;

                return rc;
            }
        }

        /// <summary>
        /// Paints the board, fills the square where the two bars meet, and then draws the floating
        /// tip last so no bar covers it. Any exception while painting is caught and dropped, not
        /// passed to DGControlErrors as the mouse handlers do.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Draw(e);

                // Fill the corner between the scrollbars
                if (_vsc.Visible && _hsc.Visible)
                {
                    Rectangle rcCorner = new Rectangle(_hsc.Right, _vsc.Bottom, _vsc.Width, _hsc.Height);
                    e.Graphics.FillRectangle(SystemBrushes.Control, rcCorner);
                }

                // Tooltip
                if (!string.IsNullOrEmpty(_sTooltipText))
                {
                    // The tip sits 20 pixels right of and 10 below the pointer. If it would cross
                    // the right edge it moves left by its width plus 40, putting its right edge 20
                    // pixels left of the pointer; likewise a tip past the bottom is moved so it
                    // ends 10 pixels above the pointer.
                    Point ptTip = PointToClient(Control.MousePosition);
                    ptTip.Offset(20, 10);

                    Rectangle rcTip = new Rectangle(ptTip, e.Graphics.MeasureString(_sTooltipText, this.Font).ToSize());
                    rcTip.Inflate(1, 1);

                    if (!this.DisplayRectangle.Contains(rcTip))
                    {
                        if (rcTip.Right > this.DisplayRectangle.Width)
                            rcTip.Offset(-rcTip.Width - 40, 0);

                        if (rcTip.Bottom > this.DisplayRectangle.Height)
                            rcTip.Offset(0, -rcTip.Height - 20);
                    }

                    e.Graphics.FillRectangle(SystemBrushes.Info, rcTip);
                    e.Graphics.DrawRectangle(SystemPens.WindowText, rcTip);
                    e.Graphics.DrawString(_sTooltipText, this.Font, SystemBrushes.WindowText, rcTip, GetFormatCentered());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Paints the background, date heading and time ruler, then passes the visible time span to
        /// DrawItems, and draws the column divider and sunken border last so they lie over the
        /// rows. The ruler starts at the shown date's midnight plus the scrolled minutes and
        /// advances one tick per 10 pixels.
        /// </summary>
        private void Draw(PaintEventArgs e)
        {
            Color clBackground = SystemColors.Info;

            Brush brBackground = SystemBrushes.Info;

            // Drawing works inside the display area inset by 2 pixels, clear of the sunken border.
            Rectangle rcCurRow = this.DisplayRectangle;

            e.Graphics.FillRectangle(brBackground, this.ClientRectangle);

            int iMinutesScrolled = this.GetScrollMinutes();

            rcCurRow.Inflate(-2, -2);

            Rectangle rcTypeHeading = rcCurRow;
            rcTypeHeading.Height = _iRowHeight;
            Rectangle rcNamesHeading = rcTypeHeading;
            rcNamesHeading.Width = NAMES_WIDTH;
            Rectangle rcTimeHeadings = rcTypeHeading;
            rcTimeHeadings.Offset(NAMES_WIDTH, 0);
            rcTimeHeadings.Width -= NAMES_WIDTH;

            using (Font font = new Font(this.Font, FontStyle.Bold))
                e.Graphics.DrawString(_dtDate.ToLongDateString(), font, SystemBrushes.WindowText, rcNamesHeading, GetFormatCentered());

            // GetScrollMinutes already returns a multiple of 15, so the rounding below leaves this
            // start unchanged; it only matters for a start off the tick grid.
            DateTime dtStart = _dtDate.Date.AddMinutes(iMinutesScrolled);

            dtStart = dtStart.AddMinutes(-(dtStart.Minute % DG.Controls.DGDispatchDayView.TICK_MINUTES)); // Round down to the nearest TICK_MINUTES

            e.Graphics.DrawLine(SystemPens.WindowText, rcCurRow.Left, rcTypeHeading.Bottom, rcCurRow.Right, rcTypeHeading.Bottom);

            DateTime dtStartOnTick = dtStart;

            Point pt = new Point(rcTimeHeadings.Left, rcTypeHeading.Bottom);

            // Only the first labelled hour, noon and midnight get an am or pm suffix; every other
            // hour shows just its number.
            bool bIsFirstTick = true;  // First hour gets am/pm
            bool bReachedMidnight = false;

            // Stops at the right edge, or once the next midnight has been labelled, so the ruler
            // never runs into the following day. Afterwards dtStartOnTick holds the last tick
            // reached, which DrawItems receives as the end of the visible span.
            while (pt.X < rcCurRow.Right && bReachedMidnight == false)
            {
                pt.X += DG.Controls.DGDispatchDayView.TICK_WIDTH;
                dtStartOnTick = dtStartOnTick.AddMinutes(DG.Controls.DGDispatchDayView.TICK_MINUTES);

                switch (dtStartOnTick.Minute)
                {
                    case 0: // On the hour
                        e.Graphics.DrawLine(SystemPens.WindowText, pt.X, pt.Y - 8, pt.X, pt.Y);

                        Rectangle rcHeading = Rectangle.Empty;
                        int iHour = dtStartOnTick.Hour;
                        string sSuffix;
                        string sText;
                        // Converts the 24-hour clock: 13 to 23 become 1 to 11 pm, 12 stays 12 pm,
                        // and 0 becomes 12 am; for example 15 gives 3 pm.
                        if (iHour > 12)
                        {
                            iHour = iHour - 12;
                            sSuffix = "pm";
                        }
                        else if (iHour == 12) // Noon
                        {
                            bIsFirstTick = true;
                            sSuffix = "pm";
                        }
                        else if (iHour == 0) // Midnight
                        {
                            iHour = 12;
                            sSuffix = "am";
                            bIsFirstTick = true;
                            bReachedMidnight = true;
                        }
                        else
                        {
                            sSuffix = "am";
                        }

                        sText = iHour.ToString();

                        if (bIsFirstTick == true)
                        {
                            sText = sText + " " + sSuffix;
                            bIsFirstTick = false;
                        }

                        // rcHeading is empty, so its width is 0 and the label is anchored at the
                        // tick's X, raised above the ruler by the font height plus 4 pixels.
                        rcHeading.Location = new Point(pt.X - rcHeading.Width / 2, pt.Y - 4 - this.Font.Height);

                        e.Graphics.DrawString(sText, this.Font, SystemBrushes.WindowText, rcHeading, GetFormatCentered());
                        break;
                    case 30: // On the half hour
                        e.Graphics.DrawLine(SystemPens.WindowText, pt.X, pt.Y - 5, pt.X, pt.Y);
                        break;
                    default:
                        e.Graphics.DrawLine(SystemPens.WindowText, pt.X, pt.Y - 3, pt.X, pt.Y);
                        break;
                }
            }

            DrawItems(e, rcTypeHeading, dtStart, dtStartOnTick);

            e.Graphics.DrawLine(SystemPens.WindowText, rcNamesHeading.Right, rcCurRow.Top + _iRowHeight, rcNamesHeading.Right, rcCurRow.Bottom);

            ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Sunken);
        }

        /// <summary>
        /// Creates the shared centred format once and returns the same instance on every later
        /// call, so callers must not change it.
        /// </summary>
        private System.Drawing.StringFormat GetFormatCentered()
        {
            if (_fmtCentered == null)
            {
                _fmtCentered = (StringFormat)StringFormat.GenericTypographic.Clone();

                _fmtCentered.Alignment = StringAlignment.Center;
                _fmtCentered.LineAlignment = StringAlignment.Center;
            }
            return _fmtCentered;
        }

        /// <summary>
        /// Draws the visible rows below the heading. rcCurRow arrives as the heading rectangle and
        /// moves down one row height before each row, so the first visible row sits right under the
        /// heading. The first row is the vertical scroll value in pixels divided by the row height:
        /// 50 gives row 2. Drawing stops at the first row that would start below the display area.
        /// </summary>
        private void DrawItems(PaintEventArgs e, Rectangle rcCurRow, DateTime dtStart, DateTime dtEnd)
        {
            int iStartItem = 0;

            if (_vsc.Visible)
            {
                iStartItem = _vsc.Value / _iRowHeight;
            }


            int iDisplayed = Items.Count;

            // Rows not drawn on this pass get empty bounds, so GetItemAt cannot find a row that is
            // scrolled out of view.
            foreach (ListItem item in Items)
                item.Bounds = Rectangle.Empty;

            for (int i = iStartItem; i < iDisplayed; i++)
            {
                rcCurRow.Location = new Point(rcCurRow.Location.X, rcCurRow.Location.Y + _iRowHeight);

                if (rcCurRow.Top > this.DisplayRectangle.Bottom || i >= iDisplayed)
                    break;

                ListItem it = Items[i];
                if (it != null)
                {
                    this.DrawItem(e, it, rcCurRow, dtStart, dtEnd);
                }
            } // End of item for loop
        }

        /// <summary>
        /// Draws one row: its bottom line, name, tick marks, call bars, hatching where bars
        /// overlap, and the selection frame. Bars are placed by their hour and minute offset from
        /// dtStart at 4 ticks per hour, so the row's ticks line up with the ruler above.
        /// </summary>
        private void DrawItem(PaintEventArgs e, ListItem it, Rectangle rcCurRow, DateTime dtStart, DateTime dtEnd)
        {
            // Row bounds are stored here for GetItemAt; rows that are scrolled out of view are
            // left with the empty bounds DrawItems gives them.
            it.Bounds = rcCurRow;
            Rectangle rcItemName = rcCurRow;
            Rectangle rcTimes = rcCurRow;
            rcItemName.Width = NAMES_WIDTH;
            rcTimes.Offset(rcItemName.Right, 0);
            rcTimes.Width -= rcTimes.Left;
            Rectangle rcBars = rcTimes;
            // Bars sit 6 pixels in from the row's top and bottom and 1 in from each side, then
            // shift 1 pixel right.
            rcBars.Inflate(-1, -6);
            rcBars.Offset(1, 0);

            // Draw the item's bottom line
            e.Graphics.DrawLine(SystemPens.WindowText, rcItemName.Left, rcItemName.Bottom, rcTimes.Right, rcItemName.Bottom);

            // Draw the item's name
            rcItemName.Offset(4, 6);
            rcItemName.Width = rcItemName.Width - 4;
            rcItemName.Height = rcItemName.Height - 6;

            e.Graphics.DrawString(it.Name, this.Font, SystemBrushes.WindowText, rcItemName);

            if (rcTimes.Width > 0)
            {
                // Draw 15-tick lines
                Point pt = new Point(rcTimes.Left, rcTimes.Bottom);
                DateTime dtTicks = dtStart;
                while (pt.X < rcTimes.Right)
                {
                    pt.X += DG.Controls.DGDispatchDayView.TICK_WIDTH;
                    dtTicks = dtTicks.AddMinutes(DG.Controls.DGDispatchDayView.TICK_MINUTES);

                    switch (dtTicks.Minute)
                    {
                        case 0: // On the hour
                            e.Graphics.DrawLine(SystemPens.WindowText, pt.X, pt.Y - 3, pt.X, pt.Y);
                            break;
                        case 30: // On the half hour
                            e.Graphics.DrawLine(SystemPens.WindowText, pt.X, pt.Y - 2, pt.X, pt.Y);
                            break;
                        default:
                            e.Graphics.DrawLine(SystemPens.WindowText, pt.X, pt.Y - 1, pt.X, pt.Y);
                            break;
                    }
                }

                // Decide which ticks have more than one event, so we can xhatch them
                int iTicks = rcTimes.Width / DG.Controls.DGDispatchDayView.TICK_WIDTH;
                PaintedTick[] ticks = new PaintedTick[iTicks];
                int iFirstEntry = it.SubItems.Count;
                // Bars are drawn from last to first, so those added earlier end up painted on top.
                for (int j = iFirstEntry - 1; j >= 0; j--)
                {
                    SubItem si = it.SubItems[j];
                    
                    Rectangle rcBar = rcBars;

                    if (si != null)
                    {
                        DateTime dtBeginTime = si.BeginTime;
                        DateTime dtEndTime = si.EndTime;
                        if (dtBeginTime < dtEndTime)
                        {
                            // A bar is drawn if it begins no later than the end of the visible
                            // span or ends no earlier than its start; any other bar falls through
                            // to the empty bounds below.
                            if ((dtBeginTime <= dtEnd) || (dtEndTime >= dtStart))
                            {
                                int iFirstTick;
                                int iNumTicks;
                                Color c;

                                // Bars are placed by hour and minute fields only, so a call that
                                // runs past midnight is measured from its TimeSpan instead of its
                                // end hour; the day is not compared, so a call from another date
                                // lands at the same clock position. One that began at or before
                                // the first visible tick is measured from dtStart, as below.
                                if ((dtEndTime.Date > dtStart.Date) && (dtBeginTime > dtStart))
                                {
                                    iFirstTick = dtBeginTime.Minute / DG.Controls.DGDispatchDayView.TICK_MINUTES - dtStart.Minute / DG.Controls.DGDispatchDayView.TICK_MINUTES;
                                    iFirstTick += (dtBeginTime.Hour - dtStart.Hour) * 4; // 4 Ticks per hour
                                    rcBar.Location = new Point(rcBar.Left + (iFirstTick * (DG.Controls.DGDispatchDayView.TICK_WIDTH)), rcBar.Location.Y);

                                    // A call from 22:00 to 01:00 the next day, with dtStart 06:00,
                                    // starts at tick (22 - 6) * 4 = 64 and spans 12 ticks for its
                                    // 3 hours.
                                    TimeSpan ts = dtEndTime - dtBeginTime;

                                    iNumTicks = (((ts.Minutes) / DG.Controls.DGDispatchDayView.TICK_MINUTES));
                                    iNumTicks += (ts.Hours * 4);
                                    rcBar.Width = iNumTicks * DG.Controls.DGDispatchDayView.TICK_WIDTH;
                                }
                                else if (dtBeginTime > dtStart)
                                {
                                    // With dtStart 06:00 and a call from 09:30 to 11:15, the first
                                    // tick is 30/15 - 0 + (9 - 6) * 4 = 14, so the bar starts 140
                                    // pixels in, and its length is (15/15 - 30/15) + (11 - 9) * 4
                                    // = 7 ticks, 70 pixels for 1 hour 45 minutes.
                                    iFirstTick = dtBeginTime.Minute / DG.Controls.DGDispatchDayView.TICK_MINUTES - dtStart.Minute / DG.Controls.DGDispatchDayView.TICK_MINUTES;
                                    iFirstTick += (dtBeginTime.Hour - dtStart.Hour) * 4; // 4 Ticks per hour
                                    rcBar.Location = new Point(rcBar.Left + (iFirstTick * (DG.Controls.DGDispatchDayView.TICK_WIDTH)), rcBar.Location.Y);

                                    iNumTicks = (int)(((dtEndTime.Minute / DG.Controls.DGDispatchDayView.TICK_MINUTES) - (dtBeginTime.Minute / DG.Controls.DGDispatchDayView.TICK_MINUTES))) +
                                       (int)(((dtEndTime.Hour - dtBeginTime.Hour) * 4));
                                    rcBar.Width = iNumTicks * DG.Controls.DGDispatchDayView.TICK_WIDTH;

                                }
                                else
                                {
                                    // A call that began at or before the first tick starts at the
                                    // strip's left edge and keeps only what remains after dtStart:
                                    // 05:00 to 07:30 with dtStart 06:00 leaves 1 hour 30 minutes,
                                    // 6 ticks. A call that ended before dtStart gives a negative
                                    // width, clamped to an empty bar.
                                    iFirstTick = 0;
                                    rcBar.Location = new Point(rcBars.Left, rcBar.Location.Y);

                                    TimeSpan ts = dtEndTime - dtStart;
                                    iNumTicks = (int)((ts.Minutes / DG.Controls.DGDispatchDayView.TICK_MINUTES));
                                    iNumTicks += (ts.Hours * 4);
                                    rcBar.Width = iNumTicks * DG.Controls.DGDispatchDayView.TICK_WIDTH;
                                    if (rcBar.Width < 0)
                                        rcBar.Width = 0;
                                }

                                // A bar running past the strip keeps its full rectangle, but only
                                // the ticks from its first tick to the last slot are tallied.
                                if (rcBar.Right > rcBars.Right)
                                {
                                    iNumTicks = iTicks - iFirstTick;
                                }

                                // Each state has a fixed colour. A call and its assistant share
                                // one colour when dispatched and another when scheduled, and any
                                // other state gets the default.
                                switch (si.State)
                                {
                                    case CALL_STATUS_PENDING:
                                        c = Color.FromArgb(255, 255, 128);
                                        break;
                                    case CALL_STATUS_DISPATCHED:
                                        c = Color.FromArgb(10, 184, 22);
                                        break;
                                    case CALL_STATUS_SCHEDULED:
                                        c = Color.FromArgb(124, 163, 255);
                                        break;
                                    case CALL_STATUS_DISPATCHED_ASSIST:
                                        c = Color.FromArgb(10, 184, 22);
                                        break;
                                    case CALL_STATUS_SCHEDULED_ASSIST:
                                        c = Color.FromArgb(124, 163, 255);
                                        break;
                                    default:
                                        c = Color.FromArgb(0, 128, 0);
                                        break;
                                }

                                // Tallies the ticks this bar covers. The first bar to reach a tick
                                // sets its background colour, and any later bar overwrites its
                                // foreground colour.
                                for (int m = 0; m < iNumTicks; m++)
                                {
                                    ticks[iFirstTick + m].iNumEntries++;

                                    if (ticks[iFirstTick + m].clBackGround == Color.Empty)
                                        ticks[iFirstTick + m].clBackGround = c;
                                    else
                                        ticks[iFirstTick + m].clForeGround = c;

                                }

                                Rectangle rcFilled = rcBar;
                                rcFilled.Inflate(-1, -1);
                                Brush br = null;
                                try
                                {
                                    // Ordinary states get a solid fill; a scheduled assistant gets
                                    // one diagonal hatch and a dispatched assistant another, each
                                    // in its own colour.
                                    if (si.State != DG.Controls.DGDispatchDayView.CALL_STATUS_DISPATCHED_ASSIST && 
                                        si.State != DG.Controls.DGDispatchDayView.CALL_STATUS_SCHEDULED_ASSIST)
                                    {
                                        br = new SolidBrush(c);
                                    }
                                    else if (si.State != DG.Controls.DGDispatchDayView.CALL_STATUS_DISPATCHED_ASSIST)
                                    {
                                        br = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, Color.FromArgb(175, 214, 255));
                                    }
                                    else if (si.State != DG.Controls.DGDispatchDayView.CALL_STATUS_SCHEDULED_ASSIST)
                                    {
                                        br = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, Color.FromArgb(61, 235, 73));
                                    }
                                    e.Graphics.FillRectangle(br, rcFilled);
                                }
                                finally
                                {
                                    // Each brush is created per bar and disposed here even if the
                                    // fill throws.
                                    if (br != null)
                                    {
                                        br.Dispose();
                                    }
                                }

                                // The stored bounds are what GetSubItemAt hit-tests and where the
                                // selection frame is drawn; the continue below skips the blanking
                                // that follows.
                                si.Bounds = rcBar;

                                if (rcBar.Width > 0)
                                    ControlPaint.DrawBorder3D(e.Graphics, si.Bounds, Border3DStyle.SunkenInner);
                                continue;
                            }
                        }
                        // Blank the bounds if off the screen
                        si.Bounds = Rectangle.Empty;
                    }
                }

                // Draw hatches for overlapping entries
                for (int j = 0; j < iTicks; j++)
                {
                    Rectangle rcOverlapping = rcBars;

                    // Any tick covered by two or more bars is hatched across its own 10-pixel
                    // column and given top and bottom lines. This runs after all bars are drawn,
                    // so the mark lies over them.
                    if (ticks[j].iNumEntries > 1)
                    {
                        rcOverlapping.Location = new Point(rcOverlapping.Left + (j * (DG.Controls.DGDispatchDayView.TICK_WIDTH)), rcOverlapping.Location.Y);
                        rcOverlapping.Width = DG.Controls.DGDispatchDayView.TICK_WIDTH;

                        using (Brush br = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, Color.FromArgb(255, 0, 0)))
                        {
                            e.Graphics.FillRectangle(br, rcOverlapping);
                        }
                        Pen pTopLeft = SystemPens.ButtonShadow;
                        Pen pBottomRight = SystemPens.ControlText;
                        e.Graphics.DrawLine(pTopLeft, rcOverlapping.Left, rcOverlapping.Top, rcOverlapping.Right, rcOverlapping.Top);
                        e.Graphics.DrawLine(pBottomRight, rcOverlapping.Left, rcOverlapping.Bottom - 1, rcOverlapping.Right, rcOverlapping.Bottom - 1);
                    }
                }


                // Decide which bar is the selected call
                for (int i = iFirstEntry - 1; i >= 0; i--)
                {
                    SubItem si = it.SubItems[i];
                    Rectangle rcBar = rcBars;
                    if (si != null)
                    {
                        // The frame goes only on a bar of the selected call in the row of the
                        // selected tech, so a call shown in several rows is framed in just one of
                        // them.
                        if ((this._iSelectedCallID == si.CallID) && (this._iSelectedTechID == it.TechID))
                        {
                            DateTime dtBeginTime = si.BeginTime;
                            DateTime dtEndTime = si.EndTime;

                            // Taken together the span test reduces to the bar ending after
                            // dtStart. The frame uses the bounds stored by the first pass.
                            if (((dtBeginTime < dtEnd) && (dtEndTime > dtStart)) || ((dtEndTime > dtStart)))
                            {
                                rcBar = si.Bounds;

                                Pen p1_TopLeft = SystemPens.ButtonShadow;
                                Pen p1_BottomRight = SystemPens.ControlText;
                                Pen p2_Color = SystemPens.Window;
                                
                                // An inner bevel comes first, then two rings one and two pixels
                                // out in the window colour, then an outer rectangle three pixels
                                // out.
                                e.Graphics.DrawLine(p1_TopLeft, rcBar.Left, rcBar.Bottom - 1, rcBar.Left, rcBar.Top);
                                e.Graphics.DrawLine(p1_TopLeft, rcBar.Left, rcBar.Top, rcBar.Right - 1, rcBar.Top);
                                e.Graphics.DrawLine(p1_BottomRight, rcBar.Right - 1, rcBar.Top, rcBar.Right - 1, rcBar.Bottom - 1);
                                e.Graphics.DrawLine(p1_BottomRight, rcBar.Right - 1, rcBar.Bottom - 1, rcBar.Left - 1, rcBar.Bottom - 1);

                                Rectangle rc2 = rcBar;
                                rc2.Inflate(1, 1);
                                // When a ring would reach the name column its left side is left
                                // off, and its top and bottom start at the strip's left edge, so
                                // the frame stays out of the names.
                                if (rcTimes.Left < rc2.Left)
                                    e.Graphics.DrawRectangle(p2_Color, rc2);
                                else
                                {
                                    e.Graphics.DrawLine(p2_Color, rcTimes.Left + 1, rc2.Top, rc2.Right - 1, rc2.Top);
                                    e.Graphics.DrawLine(p2_Color, rc2.Right - 1, rc2.Top, rc2.Right - 1, rc2.Bottom - 1);
                                    e.Graphics.DrawLine(p2_Color, rc2.Right - 1, rc2.Bottom - 1, rcTimes.Left, rc2.Bottom - 1);
                                }

                                rc2.Inflate(1, 1);
                                if (rcTimes.Left < rc2.Left)
                                    e.Graphics.DrawRectangle(p2_Color, rc2);
                                else
                                {
                                    e.Graphics.DrawLine(p2_Color, rcTimes.Left + 1, rc2.Top, rc2.Right - 1, rc2.Top);
                                    e.Graphics.DrawLine(p2_Color, rc2.Right - 1, rc2.Top, rc2.Right - 1, rc2.Bottom - 1);
                                    e.Graphics.DrawLine(p2_Color, rc2.Right - 1, rc2.Bottom - 1, rcTimes.Left, rc2.Bottom - 1);
                                }

                                Rectangle rc3 = rcBar;
                                rc3.Inflate(3, 3);
                                if (rcTimes.Left < rc3.Left)
                                    e.Graphics.DrawRectangle(p1_BottomRight, rc3);
                                else
                                {
                                    e.Graphics.DrawLine(p2_Color, rcTimes.Left + 1, rc3.Top, rc3.Right - 1, rc3.Top);
                                    e.Graphics.DrawLine(p2_Color, rc3.Right - 1, rc3.Top, rc3.Right - 1, rc3.Bottom - 1);
                                    e.Graphics.DrawLine(p2_Color, rc3.Right - 1, rc3.Bottom - 1, rcTimes.Left, rc3.Bottom - 1);
                                }

                            }
                        }
                    }
                }

            }
        }

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Both methods are empty, so designer code that brackets property setup with BeginInit and
        /// EndInit has no effect on the control.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
    }
}
