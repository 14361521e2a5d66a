#region

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace DG.Controls
{
    /// <summary>
    ///     Summary description for TabControl1.
    /// </summary>
    public class DGTabControl1 : TabControl
    {
        /// <summary>
        /// Parallel control holding one slot per page in original order; a hidden page sits at its
        /// original index here, a visible one only as a placeholder page.
        /// </summary>
        private TabControl _HiddenTabs;
        /// <summary>
        /// Bit mask of hidden pages by original index: bit n set means page n is hidden, so only
        /// indexes 0 to 30 can be hidden reliably.
        /// </summary>
        private int _HiddenTabIndexes;
        private int _HiddenTabCount;
        /// <summary>
        /// Set while pages move between the two controls so MinimumSize skips its page scan during
        /// the swap.
        /// </summary>
        private bool _bInternalTabChange;
        private bool _bAutoSize;
        private bool _bInitialLayoutPerformed;
        /// <summary>
        /// Screen-coordinate union of the bounds of every undocked child on every page; an empty
        /// size means nothing has been collected yet.
        /// </summary>
        private Rectangle _rcContents;

        public DGTabControl1()
        {
            // Static event subscription; Dispose removes it, otherwise the event would keep this
            // control alive.
            DGControlErrors.ThemeChanged += DGControlErrors_ThemeChanged;
        }

        /// <summary>
        ///     The alignment of the tabs on the tab control.
        /// </summary>
        /// <value>One of the
        ///     <see cref="System.Windows.Forms.TabAlignment">TabAlignment</see>
        ///     values</value>
        public new TabAlignment Alignment
        {
            get { return base.Alignment; }
            set
            {
                // Non-top tabs are drawn by OnDrawItem when visual styles are on; once set, owner
                // drawing stays on even if the alignment returns to Top.
                if (value != TabAlignment.Top && Application.RenderWithVisualStyles)
                    DrawMode = TabDrawMode.OwnerDrawFixed;
                base.Alignment = value;
            }
        }

        // Handles the ThemeChanged event triggered by the DGControlErrors component.
        private void DGControlErrors_ThemeChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The text is always drawn in the control text color, selected or not.
            Brush brush = SystemBrushes.ControlText;
            TabPage tp = base.TabPages[e.Index];
            // Both branches draw into the tab rectangle, but the classic selected fill uses
            // e.Bounds instead.
            Rectangle paddedBounds = GetTabRect(e.Index);

            // Check if the style is visual
            if (Application.RenderWithVisualStyles)
                if (e.State == DrawItemState.Selected)
                    TabRenderer.DrawTabItem(e.Graphics, paddedBounds, System.Windows.Forms.VisualStyles.TabItemState.Selected);
                else
                    TabRenderer.DrawTabItem(e.Graphics, paddedBounds, System.Windows.Forms.VisualStyles.TabItemState.Normal);
            else
            if (e.State == DrawItemState.Selected)
                e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);

            using (var stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                // Side tabs get vertical text so it runs along the tab.
                if (Alignment == TabAlignment.Right || Alignment == TabAlignment.Left)
                    stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                e.Graphics.DrawString(tp.Text, Font, brush, paddedBounds, stringFormat);
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get { return _bAutoSize; }
            set
            {
                _bAutoSize = value;
                // Grow-and-shrink mode is set whether auto size is being turned on or off.
                SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
                base.AutoSize = value;
                // Turning auto size on rebuilds the content rectangle from every page so it can be
                // checked at once.
                if (value)
                    ResetRCContents(null);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (_bAutoSize)
            {
                // Both rectangles start as zero-size points at the screen position of the display
                // area, so the union measures from that corner to the far edge of the furthest
                // undocked child.
                Rectangle rcAll = DisplayRectangle;
                var ppAll = new Rectangle(PointToScreen(rcAll.Location), new Size());
                foreach (TabPage tp in base.TabPages)
                {
                    rcAll = DisplayRectangle;
                    var ppMine = new Rectangle(PointToScreen(rcAll.Location), new Size());
                    foreach (Control ctl in tp.Controls)
                        if (ctl.Dock == DockStyle.None)
                        {
                            // Docked children follow the page size, so only undocked children set
                            // the size needed.
                            Rectangle rcCtl = tp.RectangleToScreen(ctl.Bounds);
                            ppMine = Rectangle.Union(ppMine, rcCtl);
                        }
                    ppAll = Rectangle.Union(ppAll, ppMine);
                }
                Size ppSize = ppAll.Size;
                if (!ppSize.IsEmpty)
                {
                    // The frame and tab strip are added back, for example bounds 300x200 and
                    // display area 292x170 add 8 and 30 to the content size.
                    int iHeightDelta = Bounds.Height - DisplayRectangle.Height;
                    int iWidthDelta = Bounds.Width - DisplayRectangle.Width;
                    return GetSizeContained(new Size(ppSize.Width + iWidthDelta, ppSize.Height + iHeightDelta),
                        base.MinimumSize, base.MaximumSize);
                }
                // Nothing to measure, for example no pages or no undocked children, so the base
                // preferred size applies.
                return base.GetPreferredSize(proposedSize);
            }
            return base.GetPreferredSize(proposedSize);
        }

        private Size GetSizeContained(Size szPreferred, Size szMin, Size szMax)
        {
            return GetSizeContained(szPreferred, szMin, szMax, true);
        }

        /// <summary>
        /// 	This is used to adjust a preferred size to fall between a minimum
        /// 	and a maximum size and, if appropriate, to contain the parent. 
        /// </summary>
        /// <param name="szPreferred">The preferred size</param>
        /// <param name="szMin">The minimum size</param>
        /// <param name="szMax">The maximum size</param>
        /// <param name="bLimitToScreen">True if we should insure that the resulting size is contained within the working area of the screen</param>
        /// <returns>The size adapted into the given constraints</returns>
        private Size GetSizeContained(Size szPreferred, Size szMin, Size szMax, bool bLimitToScreen)
        {
            // A zero maximum means no limit, so the screen working area becomes the limit in that
            // case too.
            if (bLimitToScreen)
            {
                // limit the max size to the working area of the screen
                Size szContainer = Screen.GetWorkingArea(this).Size;
                if (szMax.Width == 0 || szMax.Width > szContainer.Width)
                    szMax.Width = szContainer.Width;
                if (szMax.Height == 0 || szMax.Height > szContainer.Height)
                    szMax.Height = szContainer.Height;
            }
            // The maximum is applied first and the minimum last, so the minimum wins when they
            // conflict.
            if (szMax.Height > 0 && szMax.Height < szPreferred.Height)
                szPreferred.Height = szMax.Height;
            if (szMax.Width > 0 && szMax.Width < szPreferred.Width)
                szPreferred.Width = szMax.Width;
            if (szMin.Height > 0 && szMin.Height > szPreferred.Height)
                szPreferred.Height = szMin.Height;
            if (szMin.Width > 0 && szMin.Width > szPreferred.Width)
                szPreferred.Width = szMin.Width;
            return szPreferred;
        }

        /// <summary>
        /// Each new page is made to size to its contents, and its current and future children
        /// report size changes to GrabSize.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            if (e.Control is TabPage)
            {
                e.Control.AutoSize = true;
                foreach (Control c in e.Control.Controls)
                {
                    // GrabSize reads this[0], so at least one page must already be present when it
                    // runs.
                    GrabSize(c);
                    c.SizeChanged += Control_SizeChanged;
                }
                e.Control.ControlAdded += TabPage_ControlAdded;
                e.Control.ControlRemoved += TabPage_ControlRemoved;
            }
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (e.Control is TabPage)
            {
                // Page handlers are removed, but the children's SizeChanged handlers stay
                // attached.
                e.Control.ControlAdded -= TabPage_ControlAdded;
                e.Control.ControlRemoved -= TabPage_ControlRemoved;
            }
            base.OnControlRemoved(e);
        }

        private void TabPage_ControlRemoved(object sender, ControlEventArgs e)
        {
            var c = e.Control;
            c.SizeChanged -= Control_SizeChanged;
            // A shrinking union cannot be updated in place, so the rectangle is rebuilt with the
            // removed child left out.
            ResetRCContents(c);
            if (_bAutoSize)
                SetSizeForAutoSize(true);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            try
            {
                // Errors are passed to DGControlErrors and not rethrown, so a failed layout never
                // reaches the caller.
                base.OnLayout(levent);
                if (!DesignMode)
                {
                    SetSizeForAutoSize(true);
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// The flag is not read; the control always takes its preferred size and then is fitted to
        /// its parent.
        /// </summary>
        private void SetSizeForAutoSize(bool bForAutosize)
        {
            Size preferredSize = GetPreferredSize(Size);
            Size = preferredSize;
            if (Parent != null)
                Utils.SizeToFillParent(this);
        }

        private void TabPage_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.SizeChanged += Control_SizeChanged;
            GrabSize(e.Control);
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                GrabSize(sender);
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }
        }

        private void RelocateContentRect()
        {
            // The contents rectangle is kept anchored to the top left of the first page on screen,
            // so it stays correct after the control moves.
            if (TabCount > 0 && this[0] != null)
                _rcContents.Location = this[0].PointToScreen(new Point(0, 0));
        }

        private void GrabSize(object sender)
        {
            // Callers pass only Controls; any other type throws here.
            var cChild = (Control) sender;
            if (cChild.Dock != DockStyle.None)
                return;
            // Docked children were skipped above; the child must have a parent to be measured.
            Rectangle rcChild = cChild.Parent.RectangleToScreen(cChild.Bounds);
            if (_rcContents.Size.IsEmpty)
            {
                _rcContents = rcChild;
                RelocateContentRect();
            }
            else
            {
                RelocateContentRect();
                _rcContents = Rectangle.Union(_rcContents, rcChild);
            }
            // The first page is the reference area; resizing happens only when the contents no
            // longer fit in it, so contents never trigger a shrink here.
            Control ct = this[0];
            Rectangle rcContainer =
                ct.RectangleToScreen(new Rectangle(new Point(0, 0), new Size(ct.Size.Width, ct.Size.Height)));
            if (_bAutoSize && !rcContainer.Contains(_rcContents))
                SetSizeForAutoSize(true);
        }

        private void ResetRCContents(Control ct)
        {
            _rcContents = new Rectangle();
            foreach (TabPage tp in base.TabPages)
                foreach (Control c in tp.Controls)
                    if (c != ct)
                        GrabSize(c);
        }

        /// <summary>
        /// 	Returns whether the given page is visible
        /// </summary>
        /// <param name="iTabIndex"></param>
        /// <returns></returns>
        public bool IsTabVisible(int iTabIndex)
        {
            // A set bit means hidden; an index of 32 or more wraps the shift and reads another
            // page's bit.
            return (1 << iTabIndex & _HiddenTabIndexes) == 0;
        }

        /// <summary>
        /// Converts an original index to its position among the visible pages, for example with
        /// page 1 hidden, original 2 becomes 1.
        /// </summary>
        private int VisibleTabIndex(int iTabIndex)
        {
            // Calculate how many hidden pages there are up to the desired tab and subtract it from the requested index
            int c = iTabIndex;
            int i = 0;
            while (c > 0)
                i += IsTabVisible(--c) ? 0 : 1;
            return iTabIndex - i;
        }

        /// <summary>
        /// Reverse of VisibleTabIndex: each hidden page at or before the index pushes it up by one,
        /// for example with page 1 hidden, visible 1 becomes original 2.
        /// </summary>
        private int HiddenTabIndex(int iTabIndex)
        {
            // Calculate how many hidden pages there are up to the desired tab and add it to the requested index
            int c = 0;
            while (c <= iTabIndex)
                iTabIndex += IsTabVisible(c++) ? 0 : 1;
            return iTabIndex;
        }

        public void TabVisible(int iTabIndex, bool bVisible)
        {
            // Showing does nothing when no page is hidden.
            if (bVisible && _HiddenTabCount > 0)
            {
                SuspendLayout();
                try
                {
                    _bInternalTabChange = true;
                    // Count and mask change only when a page was actually moved, so repeated calls
                    // leave them unchanged.
                    if (ShowTab(iTabIndex))
                    {
                        _HiddenTabCount--;
                        _HiddenTabIndexes &= ~(1 << iTabIndex);
                    }
                }
                finally
                {
                    _bInternalTabChange = false;
                    ResumeLayout(true);
                }
            }
            else if (!bVisible)
            {
                // If the page we're hiding is the current page, then we need to select another page.
                // The issue with making another page current is that we cannot do it until the current page is hidden.
                // So we try to select a hidden page first. If there are none, then we'll have an error. We must have
                // at least one visible page and we cannot select a hidden page when there are visible ones. Forcing
                // a tab to become current while a child in the current tab has the focus results in losing the focus.
                int i = iTabIndex;
                if (SelectedIndex == i)
                {
                    // Visible plus hidden count is the total number of original pages.
                    int iPageCount = TabCount + _HiddenTabCount;
                    // Looks for the next visible page after the one being hidden, then searches
                    // from the start; the page itself is still visible, so it is never skipped
                    // when the search wraps.
                    while (i < iPageCount && !IsTabVisible(++i))
                    {
                    }
                    if (i == iPageCount)
                    {
                        i = 0;
                        while (i < iPageCount && !IsTabVisible(++i))
                        {
                        }
                    }
                    // With no other visible page the selection stays put and the page is hidden
                    // anyway.
                    if (i != iPageCount)
                        SelectedIndex = i;
                }
                SuspendLayout();
                try
                {
                    _bInternalTabChange = true;
                    if (HideTab(iTabIndex))
                    {
                        _HiddenTabCount++;
                        _HiddenTabIndexes |= 1 << iTabIndex;
                    }
                }
                finally
                {
                    _bInternalTabChange = false;
                    ResumeLayout(true);
                }
            }
        }

        private bool HideTab(int iTabIndex)
        {
            if (_HiddenTabs == null)
            {
                _HiddenTabs = new TabControl();
                // Reading Handle creates the window handle before placeholder pages are added.
                IntPtr fp = _HiddenTabs.Handle;
                {
                    // One placeholder per current page, so original indexes match at the time
                    // hiding first starts; pages added later are not tracked.
                    for (int i = 0; i < TabCount; i++)
                        _HiddenTabs.TabPages.Add("hidden_" + i);
                }
            }
            if (IsTabVisible(iTabIndex))
            {
                // The placeholder at this index is replaced by the real page, which moves from the
                // visible control into the hidden one.
                _HiddenTabs.TabPages.RemoveAt(iTabIndex);
                _HiddenTabs.TabPages.Insert(iTabIndex, base.TabPages[VisibleTabIndex(iTabIndex)]);
                return true;
            }
            return false;
        }

        public new int SelectedIndex
        {
            get
            {
                if (_HiddenTabs == null)
                    return base.SelectedIndex;
                // The base index counts visible pages only, so it is mapped back to an original
                // index.
                return HiddenTabIndex(base.SelectedIndex);
            }
            set { SelectTab(value); }
        }

        private bool ShowTab(int iTabIndex)
        {
            if (IsTabVisible(iTabIndex))
                return false;
            // The real page leaves the hidden control here and a placeholder takes its slot only
            // if the insert below works.
            TabPage tp = _HiddenTabs.TabPages[iTabIndex];
            _HiddenTabs.TabPages.RemoveAt(iTabIndex);
            int iCurTabCount = TabCount;
            int iInsertedIndex = VisibleTabIndex(iTabIndex);
            if (iInsertedIndex == iCurTabCount)
                base.TabPages.Add(tp);
            else
                base.TabPages.Insert(iInsertedIndex, tp);
            // An unchanged count means the insert did not take; moving the last page to the end
            // and inserting again is a second attempt.
            if (iCurTabCount == TabCount)
            {
                TabPage tpLast = base.TabPages[base.TabPages.Count - 1];
                base.TabPages.Remove(tpLast);
                base.TabPages.Add(tpLast);
                base.TabPages.Insert(iInsertedIndex, tp);
                // If the second attempt also fails, the page goes back to its hidden slot and
                // nothing changes.
                if (iCurTabCount == TabCount)
                {
                    _HiddenTabs.TabPages.Insert(iTabIndex, tp);
                    return false;
                }
            }
            _HiddenTabs.TabPages.Insert(iTabIndex, "hidden_" + iTabIndex);
            return true;
        }

        public int TotalTabPageCount
        {
            get
            {
                if (_HiddenTabs == null)
                    return base.TabPages.Count;
                return _HiddenTabs.TabPages.Count;
            }
        }

        public new TabPageCollection TabPages
        {
            get
            {
                // Once any page has been hidden, base indexes no longer match original indexes, so
                // direct collection access is refused outside the designer.
                if (!DesignMode)
                    if (_HiddenTabs != null)
                        throw new ApplicationException(
                            "When using DGTabControl1 with hidden tab pages, you should access pages using the indexer on the tab control, not the tab pages collection.");
                return base.TabPages;
            }
        }

        /// <summary>
        /// Indexes by original position: hidden pages come from the hidden control and visible ones
        /// through the index mapping.
        /// </summary>
        public TabPage this[int iTabIndex]
        {
            get
            {
                if (_HiddenTabs == null)
                    return base.TabPages[iTabIndex];
                if (!IsTabVisible(iTabIndex))
                    return _HiddenTabs.TabPages[iTabIndex];
                return base.TabPages[VisibleTabIndex(iTabIndex)];
            }
        }

        /// <summary>
        /// 	Selects the first visible tab page in the tab control. Suppose you have MyFirstTab, HiddenTab, MySecondTab. If you <c>SelectedIndex</c> to 0, then you will select 
        /// 	the HiddenTab. If you want to select MyFirstTab, you can call this and it will find the first visible tab for you and select it.
        /// </summary>
        public void SelectFirstVisibleTab()
        {
            // The base collection holds only visible pages, so its first entry is the first
            // visible page.
            if (base.TabPages.Count > 0)
                SelectedTab = base.TabPages[0];
        }

        /// <summary>
        /// 	Select a tab regardless of its visibility
        /// </summary>
        /// <param name="iTabIndex"></param>
        public void SelectTab(int iTabIndex)
        {
            // Negative indexes are ignored.
            if (iTabIndex >= 0)
                base.SelectTab(VisibleTabIndex(iTabIndex));
        }

        protected override void Dispose(bool disposing)
        {
            if (_HiddenTabs != null)
                if (disposing)
                {
                    _HiddenTabs.Dispose();
                    _HiddenTabs = null;
                }
            DGControlErrors.ThemeChanged -= DGControlErrors_ThemeChanged;
            base.Dispose(disposing);
        }

        public void DoTabFrames(Panel[] tabframes)
        {
            for (int i = 0; i < tabframes.Length; i++)
                tabframes[i].BackColor = SystemColors.Control;
        }

        /// <summary>
        /// 	Override the MinimumSize getter to handle hidden pages
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                if (_HiddenTabs == null)
                    return base.MinimumSize;
                int cxMax = 0;
                int cyMax = 0;
                // Inside a visibility change pages are moving between the two controls, so only
                // the base minimum applies.
                if (!_bInternalTabChange)
                {
                    // We are not temporarily switching to pages to toggle their visibility. Calculate the size we need.
                    TabPage tp = null;
                    // Pages are reached through the indexer so that hidden pages count toward the
                    // minimum too.
                    for (int i = 0; i < TotalTabPageCount; i++)
                    {
                        tp = this[i];
                        if (tp.Width > cxMax)
                            cxMax = tp.Width;
                        if (tp.Height > cyMax)
                            cyMax = tp.Height;
                    }
                }
                return new Size(Math.Max(cxMax, base.MinimumSize.Width), Math.Max(cyMax, base.MinimumSize.Height));
            }
            set { base.MinimumSize = value; }
        }
    }
}
