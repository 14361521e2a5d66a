/*
 * Implements a tab control as a Panel that paints its own tab strip, page border and two scroll
 * buttons, and keeps its pages in an ordered list held apart from the child control collection.
 * Layout runs from OnLayout into DoLayout, which computes the page content rectangle, lets
 * RecalcTabRects and SetTabWidths give each visible page its TabBounds along the strip, lets
 * RecalcScrollButtons work out how far the tabs overflow, and then sizes every page through
 * SetPageSizes. A selection change goes through the SelectedIndex setter, which skips hidden tabs
 * and calls SetPageState to bring the chosen page forward at run time, or to show it in the
 * designer while other pages are hidden. Painting and mouse hit testing share one tab scroll
 * offset, so tab rectangles are stored unscrolled and shifted only when drawn or hit-tested.
 * Nested types supply the page class, its control collection, two designers, a modal editor and
 * the painted scroll button.
 */
namespace DG.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.ComponentModel.Design;
    using System.Diagnostics;
    using System.Windows.Forms;
    using DG.Common.Utils.Drawing;
    using Color = System.Drawing.Color;
    using DG.Exceptions;
    using System.ComponentModel;

    /// <summary>
    /// The control owns its pages through the custom DGTabPageCollection returned by
    /// CreateControlsInstance, and it draws tabs itself instead of wrapping the framework's
    /// TabControl, so every tab position, selection state and scroll state lives in the fields
    /// below.
    /// </summary>
    [Designer(typeof(DGTabControlDesigner)), DefaultEvent("")]
    public class DGTabControl : Panel
    {
        // Fields
        private DrawnButton _btnSR = new DrawnButton();
        private DrawnButton _btnSL = new DrawnButton();
        /// <summary>
        /// Pixel offset by which the tab strip is shifted along its length when painted and when
        /// mouse clicks are hit-tested; the TabScrollAmount setter keeps it between 0 and
        /// _iTabScrollOverflow + TabScrollWidth.
        /// </summary>
        private int _iTabScrollAmount;
        /// <summary>
        /// How far the far edge of the last visible tab reaches past DisplayRectangle, set by
        /// RecalcScrollButtons; 0 means every tab fits and the scroll buttons are hidden.
        /// </summary>
        private int _iTabScrollOverflow;
        /// <summary>
        /// Raw selection: -1 means nothing selected. The SelectedIndex getter reports 0 instead of
        /// a negative value whenever pages exist, so code that must know whether a selection was
        /// made reads this field directly.
        /// </summary>
        private int _iSelectedIndex = -1;
        private Size _ItemSize = Size.Empty;
        /// <summary>
        /// Area inside the tab strip and the 3 pixel margins where pages are placed; DoLayout
        /// writes it, SetPageSize and DGTabPage.GetPreferredSize read it, and OnPaint outlines it
        /// in the designer.
        /// </summary>
        private Rectangle rcPageContent = Rectangle.Empty;
        private TabAlignment _Alignment;
        private const int PAGE_BUFFER = 3;
        private bool _bMultiline;
        private TabSizeMode _SizeMode;
        private TabDrawMode _DrawMode;
        private TabAppearance _Appearance;
        /// <summary>
        /// Holds the pages in tab order and is the source of every page index. The Controls
        /// collection holds the same pages plus the blank panel, but its order is z-order, which
        /// SetPageState and ChangePageOrder change, so it cannot be used for tab positions.
        /// </summary>
        private List<DGTabPage> _lstOrderedPages = new List<DGTabPage>();
        /// <summary>
        /// Backing field for the pnDash property, created on first use and shared by every instance
        /// of the control.
        /// </summary>
        private static Pen _pnDashField;

        // Methods
        public DGTabControl()
        {
            // ContainerControl and Selectable let the panel take focus itself, which OnKeyDown,
            // ProcessCmdKey and the focus rectangle in OnDrawItem depend on.
            SetStyle(System.Windows.Forms.ControlStyles.ContainerControl, true);
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
            // TabStop is forced on here and forced back on by OnTabStopChanged, so the control
            // stays reachable with the Tab key.
            this.TabStop = true;
            this.DoubleBuffered = true;
            this._SizeMode = TabSizeMode.Normal;
            this._btnSR = new DrawnButton();
            this._btnSR.Text = ">";
            // Each scroll button is a square half of TabScrollWidth on a side. Example: font
            // height 13 gives TabScrollWidth (13 + 4) * 2 = 34, so each button is 17 by 17 pixels.
            this._btnSR.Width = this.TabScrollWidth / 2;
            this._btnSR.Height = this._btnSR.Width;
            this._btnSR.Visible = false;
            this._btnSL = new DrawnButton();
            this._btnSL.Text = "<";
            this._btnSL.Width = this.TabScrollWidth / 2;
            this._btnSL.Height = this._btnSL.Width;
            this._btnSL.Visible = false;
            // ThemeChanged is a static event, so it keeps a reference to this control until
            // Dispose removes the handler again.
            DGControlErrors.ThemeChanged += new EventHandler(DGControlErrors_ThemeChanged);
        }

        /// <summary>
        /// Removing a newly built delegate works because delegates compare equal when they share
        /// target and method, so this detaches the handler added in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DGControlErrors.ThemeChanged -= new EventHandler(DGControlErrors_ThemeChanged);
            base.Dispose(disposing);
        }

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;

                // Clears the single bit 0x8000000 from the extended window style supplied by the
                // base Panel before the window handle is created; all other style bits are kept as
                // the base set them.
                createParams.ExStyle &= ~0x8000000;
                return createParams;

            }
        }

        private void DGControlErrors_ThemeChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Scroll handlers move the strip by TabScrollIncrement, twice TabScrollWidth; the
        /// TabScrollAmount setter clamps the result and updates which button stays enabled. They
        /// are called from OnMouseUp, not wired to any event.
        /// </summary>
        private void _btnSR_Click(object sender, EventArgs e)
        {
            this.TabScrollAmount += this.TabScrollIncrement;
        }

        private void _btnSL_Click(object sender, EventArgs e)
        {
            this.TabScrollAmount -= this.TabScrollIncrement;
        }

        /// <summary>
        /// Any attempt to clear TabStop, from code or the designer, is undone before the base
        /// raises the change event.
        /// </summary>
        protected override void OnTabStopChanged(EventArgs e)
        {
            this.TabStop = true;
            base.OnTabStopChanged(e);
        }

        /// <summary>
        /// Text is hidden from the property grid and from designer serialization; tab captions come
        /// from each DGTabPage.Text instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Position of the selected page in the ordered page list, not in the Controls collection.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                // While pages exist the getter never returns a negative value: a raw -1 is
                // reported as 0. With no pages it returns -1.
                if (this.PageCount > 0)
                {
                    if (this._iSelectedIndex >= 0)
                    {
                        return this._iSelectedIndex;
                    }
                    return 0;
                }
                return -1;
            }
            set
            {
                if (this.PageCount > 0)
                {
                    int selIndex = this._iSelectedIndex;

                    // Values outside 0..PageCount-1 become 0, which makes keyboard stepping wrap.
                    // Example: 4 pages with 3 selected, SelectedIndex++ asks for 4, which becomes
                    // 0; SelectedIndex-- from 0 asks for -1, which also becomes 0, so nothing
                    // changes.
                    if (((value < 0) || (value >= this.PageCount)))
                    {
                        value = 0;
                    }

                    if (selIndex != value)
                    {
                        // A hidden target is skipped in the direction of travel, worked out from
                        // value - selIndex. Example: moving from 2 to 3 with 3 hidden tries 4, 5
                        // and so on. If the search finds nothing it returns -1, and the recursive
                        // call then wraps that to 0. With no tab visible the selection stays.
                        if (this.Page(value).TabHidden)
                        {
                            if (this.FirstVisibleTabIndex > -1)
                            {
                                this.SelectedIndex = this.NextVisibleTabIndex(value, value - selIndex);
                            }
                            return;
                        }
                        // The field must be updated before SetPageState runs, because SetPageState
                        // decides between the selected and unselected treatment by comparing
                        // page.Index with _iSelectedIndex; the old page then compares unequal and
                        // is sent back and disabled.
                        this._iSelectedIndex = value;
                        this.SetPageState(this.Page(value), false);
                        // selIndex is -1 only when nothing had been selected, in which case there
                        // is no previous page to demote.
                        if (selIndex != -1)
                        {
                            this.SetPageState(this.Page(selIndex), false);
                        }
                        this.Invalidate();
                        this.OnSelectedIndexChanged();
                    }
                }
                else
                {
                    // With no pages any assignment, including a valid-looking one, leaves the
                    // selection at -1.
                    this._iSelectedIndex = -1;
                }

            }
        }

        /// <summary>
        /// The setter first disables both buttons and re-enables each only if the strip can still
        /// move that way. Example: overflow 50 and TabScrollWidth 34 give a range of 0..84; setting
        /// 100 stores 84, enables the left button and leaves the right one disabled. With zero
        /// overflow both stay disabled.
        /// </summary>
        private int TabScrollAmount
        {
            get
            {
                return this._iTabScrollAmount;
            }
            set
            {
                this._btnSL.Enabled = false;
                this._btnSR.Enabled = false;
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > (this._iTabScrollOverflow + this.TabScrollWidth))
                {
                    value = this._iTabScrollOverflow + this.TabScrollWidth;
                }
                if (value > 0)
                {
                    this._btnSL.Enabled = this._iTabScrollOverflow > 0;
                }
                if (value < (this._iTabScrollOverflow + this.TabScrollWidth))
                {
                    this._btnSR.Enabled = this._iTabScrollOverflow > 0;
                }
                this._iTabScrollAmount = value;
            }
        }

        /// <summary>
        /// Called by RecalcScrollButtons after every tab layout; a positive value shows both scroll
        /// buttons, zero hides them.
        /// </summary>
        private int TabScrollOverflow
        {
            get
            {
                return this._iTabScrollOverflow;
            }
            set
            {
                this._iTabScrollOverflow = value;
                if (value > 0)
                {
                    this._btnSL.Visible = true;
                    this._btnSR.Visible = true;
                    // Assigning the current amount to itself re-runs the clamp and the enable
                    // logic against the new overflow, so a strip scrolled further than the new
                    // layout allows is pulled back into range.
                    this.TabScrollAmount = this.TabScrollAmount;
                }
                else
                {
                    this._btnSL.Visible = false;
                    this._btnSR.Visible = false;
                }
            }
        }

        /// <summary>
        /// Distance moved per scroll button click; with a font height of 13 it is 68 pixels.
        /// </summary>
        private int TabScrollIncrement
        {
            get
            {
                return (this.TabScrollWidth * 2);
            }
        }

        [DefaultValue(TabAlignment.Top)]
        public TabAlignment Alignment
        {
            get
            {
                return this._Alignment;
            }
            set
            {
                this._Alignment = value;
                this.DoLayout();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Base unit for scrolling, derived from the font: (Font.Height + 4) * 2. It sets the
        /// button size, the click increment and the extra slack allowed past the overflow.
        /// </summary>
        private int TabScrollWidth
        {
            get
            {
                return ((this.Font.Height + 4) * 2);
            }
        }

        /// <summary>
        /// Thickness of the tab strip: its height for top and bottom tabs, its width for left and
        /// right tabs. Layout, hit testing and painting all offset by this value, so changing the
        /// font moves every part together.
        /// </summary>
        public int TabTextHeight
        {
            get
            {
                return (this.Font.Height + 6);
            }
        }

        /// <summary>
        /// Raised by the SelectedIndex setter after a real change and after the control has been
        /// invalidated; it is not raised when the requested index equals the current one.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        protected void OnSelectedIndexChanged()
        {
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(this, new EventArgs());
            }
        }


        /// <summary>
        /// Indexes by tab order, including hidden pages; an index outside the list throws from the
        /// underlying List.
        /// </summary>
        public DGTabPage this[int iTabIndex]
        {
            get
            {
                return this.Page(iTabIndex);
            }
        }

        /// <summary>
        /// Throws when there are no pages. Clearing TabHidden runs the page's TabHidden setter,
        /// which recalculates the tab rectangles and repaints.
        /// </summary>
        public void MakeFirstTabPageVisible()
        {
            DGTabPage p = this.Page(0);
            // A page the user has no right to view stays hidden.
            if (FieldLevelSecurity.IsUserAuthorized(p.RightToView, p.FindForm()))
            {
                p.TabHidden = false;
            }
        }

        /// <summary>
        /// Changes one tab's visibility and then re-validates the selection. The page's own
        /// TabHidden setter may already move the selection; the code below then keeps the selection
        /// on a visible tab at or before the current one.
        /// </summary>
        public void TabVisible(int iIndex, bool bVisible)
        {
            this.Page(iIndex).TabHidden = !bVisible;
            int iNewIndex = this._iSelectedIndex;
            // Walks down from the current selection to the nearest visible tab. Example: tabs 0..3
            // with 3 selected and then hidden, and tab 2 visible, stops at 2; with 2 also hidden
            // it tries 1, then 0.
            while (iNewIndex > 0 && !this.IsTabVisible(iNewIndex))
            {
                iNewIndex--;
            }
            // The downward walk stops at 0 even if tab 0 is hidden; in that case the first visible
            // tab after it is used, or -1 when no tab is visible.
            if (!this.IsTabVisible(iNewIndex))
            {
                iNewIndex = this.FirstVisibleTabIndex;
            }
            if (iNewIndex >= 0)
            {
                this.SelectedIndex = iNewIndex;
            }
            else
            {
                // The SelectedIndex setter would turn -1 into 0, so with no visible tab the raw
                // field is written directly to mark that nothing is selected.
                this._iSelectedIndex = iNewIndex;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Gives each panel in the array the system control colour; a null array or a null element
        /// throws.
        /// </summary>
        public void DoTabFrames(Panel[] tabframes)
        {
            for (int i = 0; i < tabframes.Length; i++)
            {
                tabframes[i].BackColor = SystemColors.Control;
            }
        }

        [DefaultValue(typeof(Size), "0,0")]
        public Size ItemSize
        {
            get
            {
                return this._ItemSize;
            }
            set
            {
                this._ItemSize = value;
            }
        }

        [DefaultValue(false)]
        public bool Multiline
        {
            get
            {
                return this._bMultiline;
            }
            set
            {
                this._bMultiline = value;
            }
        }

        /// <summary>
        /// Counts every page in the ordered list, hidden ones included; the blank panel in Controls
        /// is not counted.
        /// </summary>
        public int TotalTabPageCount
        {
            get
            {
                return this.PageCount;
            }
        }

        /// <summary>
        /// Replaces the Panel's Padding with a Point: X becomes the left and right padding and Y
        /// the top and bottom. The getter returns Point.Empty whatever was set. The base padding
        /// changes DisplayRectangle, which DoLayout, tab origins and painting all use.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point Padding
        {
            get
            {
                return Point.Empty;
            }
            set
            {
                Padding p = new Padding(value.X, value.Y, value.X, value.Y);
                base.Padding = p;
            }
        }

        /// <summary>
        /// Only TabSizeMode.Fixed changes behaviour: RecalcTabRects then makes a second pass that
        /// gives every visible tab one shared length.
        /// </summary>
        [DefaultValue(TabSizeMode.Normal)]
        public TabSizeMode SizeMode
        {
            get
            {
                return this._SizeMode;
            }
            set
            {
                this._SizeMode = value;
            }
        }

        [DefaultValue(TabDrawMode.Normal)]
        public TabDrawMode DrawMode
        {
            get
            {
                return this._DrawMode;
            }
            set
            {
                this._DrawMode = value;
            }
        }

        [DefaultValue(TabAppearance.Normal)]
        public TabAppearance Appearance
        {
            get
            {
                return this._Appearance;
            }
            set
            {
                this._Appearance = value;
            }
        }

        public void SelectTab(int iIndex)
        {
            this.SelectedIndex = iIndex;
        }

        /// <summary>
        /// Does nothing when every tab is hidden; otherwise selects by the page's position in the
        /// ordered list.
        /// </summary>
        public void SelectFirstVisibleTab()
        {
            DGTabPage p = this.FirstVisibleTab;
            if (p != null)
            {
                this.SelectedIndex = p.Index;
            }
        }

        /// <summary>
        /// Throws for an index outside the page list, since it reads the page directly.
        /// </summary>
        public bool IsTabVisible(int iIndex)
        {
            DGTabPage p = this.Page(iIndex);
            return !p.TabHidden;
        }

        /// <summary>
        /// Null when every page is hidden or there are no pages; LastVisibleTab below follows the
        /// same rule.
        /// </summary>
        private DGTabPage FirstVisibleTab
        {
            get
            {
                int idx = this.FirstVisibleTabIndex;
                if (idx > -1)
                {
                    return this.Page(idx);
                }
                return null;
            }
        }

        private DGTabPage LastVisibleTab
        {
            get
            {
                int idx = this.LastVisibleTabIndex;
                if (idx > -1)
                {
                    return this.Page(idx);
                }
                return null;
            }
        }

        /// <summary>
        /// Searches from iCurrent, excluding iCurrent itself, one step at a time, and returns the
        /// first page whose tab is not hidden, or -1 when the search runs off either end. Only the
        /// sign of iDirection matters.
        /// </summary>
        private int NextVisibleTabIndex(int iCurrent, int iDirection)
        {
            // A backward search is only possible from an index above 0; from 0 or below the search
            // goes forward. Example: iCurrent 0 and iDirection -1 search 1, 2 and onwards;
            // iCurrent 3 and iDirection -1 search 2, 1, 0.
            int alt = (iDirection < 0 && iCurrent > 0) ? -1 : 1;            
            int sentryIndex = iCurrent + alt;
            while ((sentryIndex < this.PageCount) && (sentryIndex >= 0))
            {
                if (!this.Page(sentryIndex).TabHidden)
                {
                    return sentryIndex;
                }
                sentryIndex += alt;
            }
            return -1;
        }

        /// <summary>
        /// Starting from -1 makes the forward search begin at page 0.
        /// </summary>
        private int FirstVisibleTabIndex
        {
            get
            {
                return this.NextVisibleTabIndex(-1, 1);
            }
        }

        /// <summary>
        /// Starting from PageCount makes the backward search begin at the last page. With no pages
        /// iCurrent is 0, so the search goes forward from 1, finds nothing and returns -1.
        /// </summary>
        private int LastVisibleTabIndex
        {
            get
            {
                return this.NextVisibleTabIndex(this.PageCount, -1);
            }
        }
     
        /// <summary>
        /// Combines the smallest bounds that hold every visible page's content with the space the
        /// tab strip and borders take, then lets Utils.GetSizeConstrained apply MinimumSize and
        /// MaximumSize. OnLayout uses it when AutoSize is on.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // In the designer the current size is returned unchanged, so design-time layout never
            // resizes the control.
            if (this.DesignMode)
            {
                return this.Size;
            }
            Size preferredSize = this.TabContentMinBounds.Size;
            switch (this.Alignment)
            {
                case TabAlignment.Top:
                case TabAlignment.Bottom:
                    // Top or bottom tabs add the strip thickness plus 10 pixels of border height
                    // and 10 pixels of width. Example: font height 13 gives TabTextHeight 19, so
                    // content of 200 by 100 becomes 210 by 129.
                    preferredSize.Height += this.TabTextHeight + 6 + 4;
                    preferredSize.Width += 10;
                    // Compares against the first page's tab width plus two TabScrollWidths, and
                    // when narrower sets the size to that tab width plus one TabScrollWidth.
                    // Example: a 60 pixel tab with TabScrollWidth 34 has a threshold of 128; a
                    // width of 100 becomes 94. Page 0 is used even if its tab is hidden.
                    if ((this.PageCount > 0) && (preferredSize.Width < ((this.Page(0).TabTextWidth + (this.TabScrollWidth * 2)))))
                    {
                        preferredSize.Width = this.Page(0).TabTextWidth + this.TabScrollWidth;
                    }
                    break;

                case TabAlignment.Left:
                case TabAlignment.Right:
                    preferredSize.Height += 5;
                    preferredSize.Width += (this.TabTextHeight + 6) - 1;
                    if ((this.PageCount > 0) && (preferredSize.Height < ((this.Page(0).TabTextWidth + (this.TabScrollWidth * 2)))))
                    {
                        preferredSize.Height = this.Page(0).TabTextWidth + this.TabScrollWidth;
                    }
                    break;
            }
            return Utils.GetSizeConstrained(this, preferredSize, this.MinimumSize, this.MaximumSize, false);
        }

        /// <summary>
        /// Union of the SmallestBounds of every visible page, with the resulting offset folded into
        /// the size so the rectangle starts at the origin.
        /// </summary>
        internal Rectangle TabContentMinBounds
        {
            get
            {
                Rectangle chRect = Rectangle.Empty;
                for (int i = 0; i < this.PageCount; i++)
                {
                    DGTabPage tp = this.Page(i);
                    if (!tp.TabHidden)
                    {
                        // Pages whose bounds have an empty size are skipped, so they cannot drag
                        // the union back towards the origin; the first non-empty rectangle seeds
                        // the union.
                        Rectangle rcPage = tp.SmallestBounds;
                        if (chRect.Size.IsEmpty)
                        {
                            chRect = rcPage;
                        }
                        else if(!rcPage.Size.IsEmpty)
                        {
                            chRect = System.Drawing.Rectangle.Union(chRect, rcPage);
                        }
                    }
                }
                // Example: a union at (5, 8) sized 100 by 50 becomes (0, 0) sized 105 by 58, so
                // the offset of the content within its page counts as space it needs.
                if (chRect.Location != Point.Empty)
                {
                    chRect.Width += chRect.X;
                    chRect.X = 0;
                    chRect.Height += chRect.Y;
                    chRect.Y = 0;
                }
                return chRect;
            }
        }       

        /// <summary>
        /// Recomputes size, page area, tab rectangles and page placement on every layout pass, then
        /// repaints.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Child index changes come from BringToFront and SendToBack in SetPageState on each
            // selection; skipping them keeps a selection change from starting a full layout pass.
            if (levent.AffectedProperty == "ChildIndex")
            {
                return;
            }
            // The size is set before DoLayout so the page content rectangle is computed from the
            // new size; setting Size can itself raise another layout.
            if (this.AutoSize)
            {
                this.Size = this.GetPreferredSize(System.Drawing.Size.Empty);
            }
            this.DoLayout();
            this.Invalidate();
        }

        /// <summary>
        /// Computes rcPageContent for the current alignment, then recalculates tab rectangles and
        /// places the pages. The order matters: SetPageSizes reads rcPageContent, so it has to run
        /// last.
        /// </summary>
        private void DoLayout()
        {
            switch (this.Alignment)
            {
                case TabAlignment.Top:
                    // Example for top tabs: DisplayRectangle (0, 0, 300, 200) and TabTextHeight 19
                    // give Y 22, X 3, Height 200 - 22 - 3 = 175 and Width 300 - 3 - 3 = 294.
                    rcPageContent.Y = this.DisplayRectangle.Top + this.TabTextHeight + 3;
                    rcPageContent.X = this.DisplayRectangle.Left + 3;
                    rcPageContent.Height = this.DisplayRectangle.Height - rcPageContent.Y - 3;
                    rcPageContent.Width = this.DisplayRectangle.Width - rcPageContent.X - 3;
                    break;
                case TabAlignment.Bottom:
                    rcPageContent.Y = this.DisplayRectangle.Top + 3;
                    rcPageContent.X = this.DisplayRectangle.Left + 3;
                    rcPageContent.Height = this.DisplayRectangle.Height - rcPageContent.Y - this.TabTextHeight - 3;
                    rcPageContent.Width = this.DisplayRectangle.Width - rcPageContent.X - 3;
                    break;
                case TabAlignment.Left:
                    rcPageContent.Y = this.DisplayRectangle.Top + 3;
                    rcPageContent.X = this.DisplayRectangle.Left + this.TabTextHeight + 3;
                    rcPageContent.Height = this.DisplayRectangle.Height - 3;
                    rcPageContent.Width = this.DisplayRectangle.Width - rcPageContent.X - 3;
                    break;
                case TabAlignment.Right:
                    rcPageContent.Y = this.DisplayRectangle.Top + 3;
                    rcPageContent.X = this.DisplayRectangle.Left + 3;
                    rcPageContent.Height = this.DisplayRectangle.Height - 3;
                    rcPageContent.Width = this.DisplayRectangle.Width - rcPageContent.X - 3 - this.TabTextHeight;
                    break;
            }
            // Shrinks the area by one pixel on every side; the example becomes (4, 23) sized 292
            // by 173.
            rcPageContent.Inflate(-1, -1);

            // Tab rectangles and scroll state depend on DisplayRectangle and page text widths, not
            // on rcPageContent, but are refreshed here so they follow size and alignment changes.
            this.RecalcTabRects();

            this.SetPageSizes();
        }

        /// <summary>
        /// Counts the ordered list, so the blank panel that also sits in Controls is never counted
        /// as a page.
        /// </summary>
        public int PageCount
        {
            get
            {
                return this._lstOrderedPages.Count;
            }
        }

        /// <summary>
        /// Replacing the collection routes every Controls.Add, AddRange and Remove, including
        /// designer-generated ones, through the page handling in DGTabPageCollection.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            DGTabPageCollection c2 = new DGTabPageCollection(this);
            return c2;
        }

        /// <summary>
        /// Moves one page to a new tab position. The insert index applies to the list after
        /// removal. Example: [A, B, C, D], moving 0 to 2, removes A giving [B, C, D] and inserts at
        /// 2 giving [B, C, A, D].
        /// </summary>
        public void ChangePageOrder(int iPageToChange, int iNewOrder)
        {
            DGTabPage pg = this._lstOrderedPages[iPageToChange];

            this._lstOrderedPages.RemoveAt(iPageToChange);
            this._lstOrderedPages.Insert(iNewOrder, pg);

            this.RecalcTabRects();
            // The moved page becomes selected at its new position; if that index already equals
            // the current selection, the setter sees no change and does nothing.
            this.SelectedIndex = iNewOrder;

            // In the designer the moved page is brought to the top of the z-order.
            if (this.DesignMode)
            {
                pg.BringToFront();
            }

            this.Invalidate();
        }

        public int GetPageIndex(DGTabPage page)
        {
            return this._lstOrderedPages.IndexOf(page);
        }

        public DGTabPage Page(int iIndex)
        {
            return this._lstOrderedPages[iIndex];
        }

        /// <summary>
        /// Adds a page to both the Controls collection and the ordered list, restoring the raw
        /// selection and rethrowing through DG.Exceptions.Utils.ReissuedException if any step
        /// throws.
        /// </summary>
        public void AddPage(DGTabPage page)
        {
            int selIdx = this._iSelectedIndex;
            try
            {
                // The first page added to an empty control becomes the selection; later pages
                // leave the selection where it is.
                if ((selIdx == -1) && (this._lstOrderedPages.Count == 0))
                {
                    this._iSelectedIndex = 0;
                }
                // Runs before the page is added to Controls. For a page that has no parent yet,
                // its Index is -1 and so cannot match the selection: it is sized and disabled, and
                // in the designer hidden. The next layout pass through SetPageSizes applies the
                // selected state once the page is in the list.
                this.SetPageState(page, true);

                ((DGTabPageCollection)this.Controls).AddPage(page); 
               
                this._lstOrderedPages.Add(page);
                this.Invalidate();
            }
            catch (Exception e)
            {
                // Only the raw selection is restored; a page already added to Controls before the
                // failure stays there.
                this._iSelectedIndex = selIdx;
                throw DG.Exceptions.Utils.ReissuedException(e);
            }
        }

        /// <summary>
        /// The ordered list and selection are cleared before the controls, so the collection's
        /// Remove override finds no selected page to move away from; the blank panel is removed
        /// along with the pages.
        /// </summary>
        public void ClearPages()
        {
            this._lstOrderedPages.Clear();
            this._iSelectedIndex = -1;
            this.Controls.Clear();
        }

        /// <summary>
        /// Places the blank panel and every page on rcPageContent, applies selected or unselected
        /// state, and only then lets each page run its layout.
        /// </summary>
        private void SetPageSizes()
        {
            // The blank panel is sized first, so it matches the area that pages will cover when
            // SetChildIndex pushes it forward during a page switch.
            this.SetPageSize(((DGTabPageCollection)this.Controls).BlankPage);
            for (int i = 0; i < this.PageCount; i++)
            {
                DGTabPage page = this.Page(i);
                page.SuspendLayout();
                this.SetPageState(page, true);
                page.ResumeLayout(false);
            }
            // Layout is suspended while each page is moved and resized, and run for all pages only
            // after every page has its final bounds.
            for (int j = 0; j < this.PageCount; j++)
            {
                this.Page(j).PerformLayout();
            }
        }
        /// <summary>
        /// Places a panel one pixel inside rcPageContent on each side. Example: rcPageContent (4,
        /// 23, 292, 173) gives a page at (5, 24) sized 290 by 171.
        /// </summary>
        private void SetPageSize(Panel page)
        {
            page.Left = this.rcPageContent.X + 1;
            page.Top = this.rcPageContent.Y + 1;
            page.Width = this.rcPageContent.Width - 2;
            page.Height = this.rcPageContent.Height - 2;
            // Anchoring on all four sides lets the page stretch with the control between layout
            // passes.
            page.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        }

        /// <summary>
        /// Applies selection state to one page, optionally resizing it first. At run time the
        /// selected page is raised in the z-order; in the designer the selected page is made
        /// visible. A selected page whose tab is hidden is left untouched.
        /// </summary>
        private void SetPageState(DGTabPage page, bool bSetSize)
        {
            if (bSetSize)
            {
                this.SetPageSize(page);
            }
            // The comparison uses the page's position in the ordered list, so it only works once
            // the page is in the list and parented to this control.
            if (page.Index == this._iSelectedIndex)
            {
                // Enabled is set only for visible selected pages, so a hidden selected page keeps
                // whatever state it had.
                if (!page.TabHidden)
                {
                    if (this.DesignMode)
                    {
                        page.Visible = true;
                    }
                    else
                    {
                        page.BringToFront();
                    }
                    page.Enabled = true;
                }
            }
            else
            {
                // An unselected page is hidden in the designer. At run time it is sent back only
                // if it is currently the front child; the Parent check keeps GetChildIndex from
                // being called for a page that is not yet a child, which would throw.
                if (this.DesignMode)
                {
                    page.Visible = false;
                }
                else if (page.Parent != null && this.Controls.GetChildIndex(page) == 0)
                {
                    page.SendToBack();
                }
                page.Enabled = false;
            }
        }

        /// <summary>
        /// Removes the page at a tab position from Controls and from the ordered list and keeps the
        /// raw selection on the same page where possible. A negative index is ignored; an index
        /// past the end throws from the list.
        /// </summary>
        public void RemovePage(int iIndex)
        {

            if (iIndex >= 0)
            {
                DGTabPage page = this._lstOrderedPages[iIndex];
                this.Controls.Remove(page);
                this._lstOrderedPages.Remove(page);
                // Example: pages 0..3 with 3 selected; removing 1 moves the selection to 2 because
                // the page shifted down, and removing 3 leaves PageCount 3, so 3 >= 3 also moves
                // it to 2.
                if (iIndex < this._iSelectedIndex || this._iSelectedIndex >= this.PageCount)
                {
                    this._iSelectedIndex--;
                }
            }
        }

        /// <summary>
        /// Removes the last page; with no pages the index is -1 and nothing happens.
        /// </summary>
        public void RemovePage()
        {
            this.RemovePage(this.PageCount - 1);
        }

        /// <summary>
        /// A scroll button fires on release wherever the mouse is, as long as it was pushed on
        /// mouse down; the left button is checked first.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {                                                 
            if (this._btnSL.Pushed)
            {
                this._btnSL_Click(this, new EventArgs());
            }
            else if (this._btnSR.Pushed)
            {
                this._btnSR_Click(this, new EventArgs());
            }
            // Both buttons are released after every mouse up so the next paint draws them raised.
            this._btnSL.Pushed = false;
            this._btnSR.Pushed = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Focus changes only repaint, because OnDrawItem draws the dashed focus rectangle only
        /// while the control has focus.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {            
            this.Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.Invalidate();
            base.OnGotFocus(e);
        }      

        protected override void OnKeyDown(KeyEventArgs e)
        {            
            // if Ctrl is held, then we want to cycle through tabs
            if (e.Control && e.KeyCode == Keys.Tab)
            {
                // if shift is held, then we want to go backwards
                if (e.Shift)
                {
                    // Stepping below 0 asks for -1, which the SelectedIndex setter turns into 0,
                    // so this path stops at the first tab instead of wrapping.
                    this.SelectedIndex--;
                }
                else
                {
                    this.SelectedIndex++;
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Handles tab navigation keys before normal key processing. Arrow keys act only when the
        /// tab control itself has focus; Ctrl+Tab and Ctrl+Shift+Tab act whenever this method is
        /// reached, including when a control on a page has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool bProcessKey = false;
            // 0x100 is the same value the nested designer names WM_KEYDOWN, so only key-down
            // messages are examined.
            if (msg.Msg == 0x100)
            {
                switch (keyData)
                {
                    case Keys.Right:
                        // if right is pressed (not in combo with ctrl), then just move selected tab
                        if (this.Focused)
                        {
                            this.SelectedIndex++;
                            bProcessKey = true;
                        }
                        break;

                    case Keys.Left:
                        // if left is pressed (not in combo with ctrl), then just move selected tab
                        if (this.Focused)
                        {
                            // From the first tab, Left wraps to the last visible tab; Right past
                            // the last tab wraps to 0 through the range check in the SelectedIndex
                            // setter. Hidden targets are skipped by that setter.
                            if (this.SelectedIndex == 0)
                            {
                                this.SelectedIndex = this.LastVisibleTabIndex;
                            }
                            else
                            {
                                this.SelectedIndex--;
                            }
                            bProcessKey = true;
                        }
                        break;


                    // A handled key moves focus to the tab control and returns true, so the key is
                    // not passed on to the focused child or the form.
                    case (Keys.Control | Keys.Tab):
                        this.SelectedIndex++;
                        bProcessKey = true;
                        break;

                    case (Keys.Control | Keys.Tab | Keys.Shift):
                        if (this.SelectedIndex == 0)
                        {
                            this.SelectedIndex = this.LastVisibleTabIndex;
                        }
                        else
                        {
                            this.SelectedIndex--;
                        }
                        bProcessKey = true;
                        break;
                }
            }
            if (bProcessKey)
            {
                this.Focus();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Left clicks either push a scroll button or select the tab under the pointer; right
        /// clicks only reach the base handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {                        
            //  Handle left mouse button only
            if (e.Button == MouseButtons.Left)
            {
                this.Select();
                // TryHit checks visibility only, so a click on a disabled button is still consumed
                // here and does not fall through to tab selection; TryPush additionally needs the
                // button to be enabled.
                if (this._btnSL.TryHit(e.Location) || this._btnSR.TryHit(e.Location))
                {
                    if (this._btnSL.TryPush(e.Location))
                    {
                        this.Invalidate();                        
                    }
                    else if (this._btnSR.TryPush(e.Location))
                    {
                        this.Invalidate();
                    }
                }
                else
                {

                    // Adds the scroll offset so the pointer is compared in the same unscrolled
                    // coordinates as TabBounds, matching the translation in OnPaint. Example: a
                    // click at X 40 with the strip scrolled by 68 tests X 108.
                    Point ptAdjMouse = e.Location;
                    switch (this.Alignment)
                    {
                        case TabAlignment.Top:
                        case TabAlignment.Bottom:
                            ptAdjMouse.X += this.TabScrollAmount;
                            break;

                        case TabAlignment.Left:
                        case TabAlignment.Right:
                            ptAdjMouse.Y += this.TabScrollAmount;
                            break;
                    }

                    // Hidden pages have empty TabBounds, which contain no point, so they cannot be
                    // selected by clicking. The loop does not stop at the first match.
                    for (int i = 0; i < this.PageCount; i++)
                    {
                        if (this.Page(i).TabBounds.Contains(ptAdjMouse))
                        {
                            this.SelectedIndex = i;
                        }
                    }
                }
            }            
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Returns the point where the first tab starts: the DisplayRectangle corner for top and
        /// left tabs, shifted to the far side by the strip thickness for bottom and right tabs.
        /// </summary>
        private Point GetTabOriginForAlignment()
        {
            Point ptOrigin = this.DisplayRectangle.Location;
            switch (this.Alignment)
            {
                case TabAlignment.Bottom:
                    ptOrigin.Y = this.DisplayRectangle.Height - this.TabTextHeight;
                    break;

                case TabAlignment.Right:
                    ptOrigin.X = this.DisplayRectangle.Width - this.TabTextHeight;
                    break;
            }
            return ptOrigin;
        }

        /// <summary>
        /// Lays out the tab rectangles and then refreshes the scroll buttons. The first
        /// SetTabWidths pass uses each tab's text width.
        /// </summary>
        private void RecalcTabRects()
        {
            int iWidestTab = 0;
            int widestPageWidth = 0;            
            this.SetTabWidths(0, out widestPageWidth, out iWidestTab);            
            // In fixed mode the second out value of the first pass holds the number of unhidden
            // pages, despite the variable's name, and is used below as the divisor.
            if (this.SizeMode == System.Windows.Forms.TabSizeMode.Fixed)
            {
                int iFixedWidth = 0;
                int chWd = 0;
                int hnd = 0;
                int chLast = 0;
                switch (this.Alignment)
                {
                    case TabAlignment.Top:
                    case TabAlignment.Bottom:
                        hnd = this.DisplayRectangle.Right;
                        chWd = this.DisplayRectangle.Width;
                        chLast = this.LastVisibleTab.TabBounds.Right;
                        break;

                    case TabAlignment.Left:
                    case TabAlignment.Right:
                        hnd = this.DisplayRectangle.Bottom;
                        chWd = this.DisplayRectangle.Height;
                        chLast = this.LastVisibleTab.TabBounds.Bottom;
                        break;
                }
                // If the natural layout overruns the strip, every tab gets the widest tab's
                // length; otherwise the strip length is shared equally. Example: a 300 pixel strip
                // with 4 visible tabs that fit gives each tab 75 pixels.
                if (chLast > hnd)
                {
                    iFixedWidth = iWidestTab;
                }
                else
                {
                    iFixedWidth = chWd / widestPageWidth;
                }

                this.SetTabWidths(iFixedWidth, out widestPageWidth, out iWidestTab);
            }
            this.RecalcScrollButtons();
        }

        /// <summary>
        /// Places every visible tab end to end from the alignment origin along the strip, and
        /// reports the number of visible tabs and the longest tab length. A positive iFixedWidth
        /// replaces each tab's text width.
        /// </summary>
        private void SetTabWidths(int iFixedWidth, out int iUnHiddenPageCount, out int iWidestTab)
        {
            int chWd = 0;
            int chHt = 0;
            int iRowVerticalOffset = 0;
            int iColumnHorizontalOffset = 0;

            iUnHiddenPageCount = 0;
            iWidestTab = 0;
            Point tabOrigin = this.GetTabOriginForAlignment();

            for (int i = 0; i < this.PageCount; i++)
            {
                DGTabPage page = this.Page(i);
                if (!page.TabHidden)
                {                    
                    iUnHiddenPageCount++;
                    switch (this.Alignment)
                    {
                        case TabAlignment.Top:
                        case TabAlignment.Bottom:
                            // Top or bottom tabs are iFixedWidth or text width long and
                            // TabTextHeight thick and advance along X; left and right tabs swap
                            // the two and advance along Y, since only one of the offsets is ever
                            // set.
                            chWd = (iFixedWidth > 0) ? iFixedWidth : page.TabTextWidth;
                            chHt = this.TabTextHeight;
                            iRowVerticalOffset = chWd;
                            iWidestTab = Math.Max(iWidestTab, chWd);
                            break;

                        case TabAlignment.Left:
                        case TabAlignment.Right:
                            chWd = this.TabTextHeight;
                            chHt = (iFixedWidth > 0) ? iFixedWidth : page.TabTextWidth;
                            iColumnHorizontalOffset = chHt;
                            iWidestTab = Math.Max(iWidestTab, chHt);
                            break;
                    }
                    // Example: origin (0, 0), TabTextHeight 19 and text widths 60 and 80 give (0,
                    // 0, 60, 19) and (60, 0, 80, 19). Hidden tabs take no space and get an empty
                    // rectangle.
                    page.TabBounds = new System.Drawing.Rectangle(tabOrigin.X, tabOrigin.Y, chWd, chHt);                    
                    tabOrigin.X += iRowVerticalOffset;
                    tabOrigin.Y += iColumnHorizontalOffset;
                }
                else
                {
                    page.TabBounds = Rectangle.Empty;
                }
            }           
        }

        /// <summary>
        /// Works out how far the tabs overrun DisplayRectangle and places the scroll buttons at the
        /// far end of the strip, SR at the corner and SL just before it.
        /// </summary>
        private void RecalcScrollButtons()
        {
            // Resetting first hides both buttons, so any layout that fits, has one page, or has no
            // visible tab ends without scroll buttons.
            this.TabScrollOverflow = 0;
            DGTabPage lastVisibleTab = this.LastVisibleTab;
            if ((this.PageCount > 1) && (lastVisibleTab != null))
            {
                switch (this.Alignment)
                {
                    case TabAlignment.Top:
                    case TabAlignment.Bottom:
                        {
                            Rectangle rcLast = lastVisibleTab.TabBounds;
                            // For top tabs the buttons sit at the top right, for bottom tabs at
                            // the bottom right; for left and right tabs they stack at the bottom
                            // of the strip with SL above SR.
                            if (rcLast.Right > this.DisplayRectangle.Right)
                            {
                                this._btnSR.Left = this.DisplayRectangle.Right - this._btnSR.Width;
                                if (this.Alignment == (TabAlignment.Top))
                                {
                                    this._btnSR.Top = this.DisplayRectangle.Top;
                                }
                                else
                                {
                                    this._btnSR.Top = this.DisplayRectangle.Bottom - this._btnSR.Height;
                                }

                                this._btnSL.Top = this._btnSR.Top;
                                this._btnSL.Left = this._btnSR.Left - this._btnSL.Width;
                                // Example: last tab right edge 380 and DisplayRectangle right 300
                                // give an overflow of 80; with TabScrollWidth 34 the strip can
                                // then scroll from 0 to 114.
                                this.TabScrollOverflow = rcLast.Right - this.DisplayRectangle.Right;
                            }
                            break;
                        }
                    case TabAlignment.Left:
                    case TabAlignment.Right:
                        {
                            Rectangle rcLast = lastVisibleTab.TabBounds;
                            if (rcLast.Bottom > this.DisplayRectangle.Bottom)
                            {
                                this._btnSR.Top = this.DisplayRectangle.Bottom - this._btnSR.Height;
                                if (this.Alignment == TabAlignment.Right)
                                {
                                    this._btnSR.Left = this.DisplayRectangle.Right - this._btnSR.Width;
                                }
                                else
                                {
                                    this._btnSR.Left = this.DisplayRectangle.Left;
                                }

                                this._btnSL.Left = this._btnSR.Left;
                                this._btnSL.Top = this._btnSR.Top - this._btnSL.Height;
                                this.TabScrollOverflow = rcLast.Bottom - this.DisplayRectangle.Bottom;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Gray dashed pen, created on first use and then shared by every tab control, used for the
        /// designer outline of the page area and the focus rectangle.
        /// </summary>
        private static Pen pnDash
        {
            get
            {
                if (_pnDashField == null)
                {
                    _pnDashField = new Pen(System.Drawing.Color.Gray);
                    _pnDashField.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }
                return _pnDashField;
            }
        }

        /// <summary>Paint all the pages, the border around them and the scroll buttons</summary>
        protected override void OnPaint(PaintEventArgs e)
        {                
            // With no pages nothing is painted at all, since OnPaintBackground is empty too.
            if (this.PageCount > 0)
            {
                // fill with control background colour                
                e.Graphics.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                // The designer shows the page area as a dashed outline.
                if (this.DesignMode)
                {
                    e.Graphics.DrawRectangle(pnDash, rcPageContent);
                }

                // The page border covers DisplayRectangle minus the strip thickness, and leaves
                // out the side facing the tabs, where the tab edges are drawn instead.
                Rectangle rect = this.DisplayRectangle;
                System.Windows.Forms.Border3DSide sides = Border3DSide.All;
                bool bHoriz = true;
                //  shrink the rect to account for the tabs
                switch (this.Alignment)
                {
                    case TabAlignment.Top:
                        sides = Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom;
                        rect.Height -= this.TabTextHeight;
                        rect.Y = this.TabTextHeight;
                        break;

                    case TabAlignment.Left:
                        sides = Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom;
                        rect.Width -= this.TabTextHeight;
                        rect.X = this.TabTextHeight;
                        bHoriz = false;
                        break;

                    case TabAlignment.Right:
                        sides = Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom;
                        rect.Width -= this.TabTextHeight;
                        bHoriz = false;
                        break;

                    case TabAlignment.Bottom:
                        sides = Border3DSide.Left | Border3DSide.Top | Border3DSide.Right;
                        rect.Height -= this.TabTextHeight;
                        break;
                }

                // draw the border around the pages
                Border3DStyle sty = Border3DStyle.Raised;
                // Under visual styles both the page border and the tab borders are drawn flat
                // instead of raised or sunken.
                if (Application.RenderWithVisualStyles)
                {
                    sty = Border3DStyle.Flat;
                }
                ControlPaint.DrawBorder3D(e.Graphics, rect, sty, sides);

                // save state
                System.Drawing.Drawing2D.GraphicsState saveState = e.Graphics.Save();

                // translate the display rect by the tab scroll offset
                if (bHoriz)
                {
                    // Only tab drawing is shifted by the scroll offset; the graphics state is
                    // saved and restored around it, so the scroll buttons painted afterwards stay
                    // at their fixed positions on top of the strip.
                    e.Graphics.TranslateTransform((float)(-(float)this.TabScrollAmount), (float)0);
                }
                else
                {
                    e.Graphics.TranslateTransform((float)0, (float)(-(float)this.TabScrollAmount));
                }

                // draw each tab
                for (int i = 0; i < this.PageCount; i++)
                {
                    this.OnDrawItem(e, i);
                }

                // restore state
                e.Graphics.Restore(saveState);

                // The buttons are painted last so they cover any scrolled tab that runs underneath
                // them.
                this._btnSL.Paint(e.Graphics);
                this._btnSR.Paint(e.Graphics);
            }
        }

        /// <summary>
        /// Left empty because OnPaint fills the client area itself whenever there are pages.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {            
        }

        /// <summary>Draw a tab and it's text header</summary>
        protected void OnDrawItem(PaintEventArgs e, int iIndex)
        {         
            // Draws one tab: its background, its 3D edges, the edge continuing past the last tab,
            // the focus rectangle and the caption, all in unscrolled coordinates inside the
            // translation set by OnPaint.
            DGTabPage page = this.Page(iIndex);
            if (page.TabHidden)
            {
                return;
            }

            Rectangle rect = page.TabBounds;
            System.Windows.Forms.Border3DSide sides = Border3DSide.All;

            Point rectStart, rectEnd;

            switch (this.Alignment)
            {
                case TabAlignment.Top:
                    sides = Border3DSide.Left | Border3DSide.Top | Border3DSide.Right;

                    // Unselected tabs lose one pixel on each side across the strip and move two
                    // pixels toward the pages, so the selected tab stands out. Example for top
                    // tabs: (60, 0, 80, 19) becomes (60, 1, 80, 17) and then (60, 3, 80, 17).
                    if (iIndex != this.SelectedIndex)
                    {
                        rect.Inflate(0, -1);
                        rect.Offset(0, 2);
                    }

                    // rectStart and rectEnd set the gradient direction across the strip, from the
                    // tab's outer edge towards the page: top to bottom for top tabs, left to right
                    // for left tabs, and reversed for right and bottom tabs.
                    rectStart = rect.Location;
                    rectEnd = new Point(rect.X, rect.Bottom);
                    break;

                case TabAlignment.Left:
                    sides = Border3DSide.Left | Border3DSide.Top | Border3DSide.Bottom;
                    if (iIndex != this.SelectedIndex)
                    {
                        rect.Inflate(-1, 0);
                        rect.Offset(2, 0);
                    }

                    rectStart = rect.Location;
                    rectEnd = new Point(rect.Right, rect.Y);
                    break;

                case TabAlignment.Right:
                    sides = Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom;
                    if (iIndex != this.SelectedIndex)
                    {
                        rect.Inflate(-1, 0);
                        rect.Offset(-2, 0);
                    }

                    rectEnd = rect.Location;
                    rectStart = new Point(rect.Right, rect.Y);
                    break;

                default:
                    sides = Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom;
                    if (iIndex != this.SelectedIndex)
                    {
                        rect.Inflate(0, -1);
                        rect.Offset(0, -2);
                    }

                    rectEnd = rect.Location;
                    rectStart = new Point(rect.X, rect.Bottom);
                    break;
            }

            Border3DStyle raised = Border3DStyle.Raised;
            Border3DStyle sunken = Border3DStyle.Sunken;
            if (Application.RenderWithVisualStyles)
            {
                raised = Border3DStyle.Flat;
                sunken = Border3DStyle.Flat;
            }

            Brush LG = null;
            Brush DG = null;

            try
            {
                // draw tab background & 3D border around tab                
                if (!SystemInformation.TerminalServerSession && Application.RenderWithVisualStyles)
                {
                    // Gradients run from white, or from a darker shade, into the page colour, and
                    // are used only under visual styles outside a terminal server session;
                    // otherwise two solid brushes shaded by 10 and -10 through Tools.ColorShade
                    // are used.
                    LG = new System.Drawing.Drawing2D.LinearGradientBrush(rectStart, rectEnd, Color.White, page.BackColor);
                    DG = new System.Drawing.Drawing2D.LinearGradientBrush(rectStart, rectEnd, Tools.ColorShade(page.BackColor, -20), page.BackColor);
                }
                else
                {
                    LG = new SolidBrush(Tools.ColorShade(page.BackColor, 10));
                    DG = new SolidBrush(Tools.ColorShade(page.BackColor, -10));
                }

                // The lighter brush fills the selected tab and the darker one fills all others;
                // both get the raised border on the three outer sides.
                if (iIndex == this.SelectedIndex)
                {
                    // this tab-page is selected so draw the lighter background
                    e.Graphics.FillRectangle(LG, rect);
                    ControlPaint.DrawBorder3D(e.Graphics, rect, raised, sides: sides);
                }
                else
                {
                    // this tab-page is not selected so draw darker background colour
                    e.Graphics.FillRectangle(DG, rect);
                    ControlPaint.DrawBorder3D(e.Graphics, rect, raised, sides: sides);
                }
            }
            finally
            {
                if (LG != null)
                {
                    LG.Dispose();
                }
                if (DG != null)
                {
                    DG.Dispose();
                }
            }

            // if this is not the selected index, we need to draw the shadow border on the remaining sides
            if (iIndex != this.SelectedIndex)
            {
                // Border3DSide uses 1, 2, 4 and 8 for Left, Top, Right and Bottom, so inverting
                // and masking with 15 selects the remaining sides. Example for top tabs: Left |
                // Top | Right is 7, and ~7 & 15 is 8, the bottom edge against the page.
                ControlPaint.DrawBorder3D(e.Graphics, rect, sunken, (System.Windows.Forms.Border3DSide)((~(int)sides) & 15));
            }

            // draw the border beyond the last tab
            if (iIndex == this.LastVisibleTabIndex)
            {
                // Extends the sunken page-side edge from the end of the last visible tab to the
                // end of the display along the strip. Example: a last tab ending at X 140 in a 300
                // pixel display gives a rectangle from 140 that is 160 pixels long.
                Rectangle finalRect = rect;
                switch (this.Alignment)
                {
                    case TabAlignment.Top:
                    case TabAlignment.Bottom:
                        finalRect.Offset(rect.Width, 0);
                        finalRect.Width = this.DisplayRectangle.Width - finalRect.X;
                        break;

                    case TabAlignment.Left:
                    case TabAlignment.Right:
                        finalRect.Offset(0, rect.Height);
                        finalRect.Height = this.DisplayRectangle.Height - finalRect.Y;
                        break;
                }
                ControlPaint.DrawBorder3D(e.Graphics, finalRect, sunken, (System.Windows.Forms.Border3DSide)((~(int)sides) & 15));
            }

            // The dashed focus rectangle is drawn only on the selected tab while the control
            // itself has focus, inset from the tab edges.
            if (this.Focused && iIndex == this.SelectedIndex)
            {
                Rectangle focusRect = rect;
                switch (this.Alignment)
                {
                    case TabAlignment.Top:
                    case TabAlignment.Bottom:
                        focusRect.Inflate(-3, -2);
                        focusRect.Offset(-1, 0);
                        break;

                    default:
                        focusRect.Inflate(-3, -3);
                        focusRect.Offset(-1, -1);
                        break;
                }
                e.Graphics.DrawRectangle(pnDash, focusRect);
            }

            // draw tab text header
            Brush GreyText = SystemBrushes.ControlText;
            // Captions are centred, kept on one line and cut with an ellipsis; an ampersand prefix
            // is not shown as an underline, and side tabs draw their text vertically.
            StringFormat StringFlags = new StringFormat();
            StringFlags.Alignment = StringAlignment.Center;
            StringFlags.LineAlignment = StringAlignment.Center;
            StringFlags.FormatFlags |= StringFormatFlags.NoWrap;
            StringFlags.Trimming |= StringTrimming.EllipsisCharacter;
            StringFlags.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            if (this.Alignment == TabAlignment.Right || this.Alignment == TabAlignment.Left)
            {
                StringFlags.FormatFlags |= StringFormatFlags.DirectionVertical;
            }
            e.Graphics.DrawString(page.Text, this.Font, GreyText, rect, StringFlags);
        }
        
        /// <summary>Designer for a tab control to keep selected tab etc</summary>
        public class DGTabControlDesigner : ControlDesigner
        {
            /// <summary>
            /// The tab control being designed; set in Initialize and cleared in Dispose before the
            /// event handlers are detached.
            /// </summary>
            private DGTabControl tc;
            private const int WM_LBUTTONDOWN = 513;
            private const int WM_RBUTTONDOWN = 516;
            private const int WM_LBUTTONUP = 514;
            private const int WM_KEYDOWN = 256;
            /// <summary>
            /// Page index recorded after a click on a tab; ss_SelectionChanged reads it to select
            /// that page component and resets it to -1.
            /// </summary>
            private int _iSelectedIndex = -1;

            /// <summary>
            /// Intercepts mouse messages sent to the control's own window so clicks in the designer
            /// can switch tabs and use the scroll buttons; other messages, and clicks that miss a
            /// tab, go to the base designer.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                // With a debugger attached the method returns before anything else, including
                // base.WndProc.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    return;
                }
                try
                {
                    if ((tc != null) && tc.Created && m.HWnd == tc.Handle)
                    {
                        int xPos = 0;
                        int yPos = 0;
                        switch (m.Msg)
                        {
                            case WM_LBUTTONDOWN:
                                // The low 16 bits, sign-extended, are X and the high 16 bits are
                                // Y. Example: an LParam of 0x00140030 gives X 48 and Y 20.
                                xPos = m.LParam.ToInt32() << 0x10 >> 0x10;
                                yPos = m.LParam.ToInt32() >> 0x10;
                                Point pos = new Point(xPos, yPos);                                
                                
                                int beforeIdx = tc.SelectedIndex;
                                bool bClickOnTab = false;
                                for (int i = 0; i < tc.PageCount; i++)
                                {
                                    if (tc.Page(i).TabBounds.Contains(pos))
                                    {
                                        bClickOnTab = true;
                                        // Announces a SelectedIndex change before the click is
                                        // applied, so the designer can record it for undo and
                                        // serialization.
                                        this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"]);
                                    }                       
                                }
                                // The click is replayed through OnMouseDown, which selects the tab
                                // or pushes a scroll button, and the change is reported with the
                                // indexes before and after.
                                tc.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, pos.X, pos.Y, 0));
                                this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"], beforeIdx, tc.SelectedIndex);

                                // A click on a tab is consumed here and never reaches
                                // base.WndProc; the recorded index lets the selection handler
                                // select the page afterwards.
                                if (bClickOnTab)
                                {
                                    _iSelectedIndex = tc.SelectedIndex;
                                    return;
                                }
                                break;

                            case WM_RBUTTONDOWN:
                                xPos = m.LParam.ToInt32() << 0x10 >> 0x10;
                                yPos = m.LParam.ToInt32() >> 0x10;
                                // A right click is forwarded as well; OnMouseDown ignores it, and
                                // the message still reaches the base designer.
                                tc.OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, xPos, yPos, 0));
                                break;

                            case WM_LBUTTONUP:
                                xPos = m.LParam.ToInt32() << 0x10 >> 0x10;
                                yPos = m.LParam.ToInt32() >> 0x10;
                                // Mouse up is forwarded so a scroll button pushed by an earlier
                                // forwarded click fires its scroll.
                                tc.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, xPos, yPos, 0));
                                break;
                        }
                    }                    
                }
                catch { }               
                // Any exception from the handling above has already been discarded by the empty
                // catch, so the message reaches the base designer unless a tab click returned
                // earlier.
                base.WndProc(ref m); // simply pass the message on                
            }

            /// <summary>
            /// The verbs appear on the control's designer menu and call the handlers in the verb
            /// region below.
            /// </summary>
            public DGTabControlDesigner()
            {                
                Verbs.Add(new DesignerVerb("Add page", new EventHandler(this.AddPage)));
                Verbs.Add(new DesignerVerb("Remove page", new EventHandler(this.RemovePage)));
                Verbs.Add(new DesignerVerb("Change selected page title text", new EventHandler(this.ChangePageText)));
                Verbs.Add(new DesignerVerb("Change selected page order", new EventHandler(this.ChangePageOrder)));
            }

            protected override void PostFilterProperties(IDictionary properties)
            {
                base.PostFilterProperties(properties);
            }

            #region Overrides

            /// <summary>
            /// tc is assigned before base.Initialize so it is available to anything the base
            /// initialization triggers; the service handlers are detached again in Dispose.
            /// </summary>
            public override void Initialize(IComponent component)
            {
                tc = component as DGTabControl;
                
                base.Initialize(component);
                IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (service != null)
                {
                    service.ComponentRemoved += new ComponentEventHandler(cs_ComponentRemoved);
                }

                ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
                if (selSvc != null)
                {
                    selSvc.SelectionChanged += new EventHandler(this.ss_SelectionChanged);
                }   
            }

            /// <summary>
            /// tc is cleared first, so cs_ComponentRemoved and the other handlers must not run
            /// after this point.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                tc = null;
                IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (service != null)
                {
                    service.ComponentRemoved -= new ComponentEventHandler(cs_ComponentRemoved);
                }

                ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
                if (selSvc != null)
                {
                    selSvc.SelectionChanged -= new EventHandler(this.ss_SelectionChanged);
                }

                base.Dispose(disposing);
            }
            /// <summary>
            /// Set while ss_SelectionChanged changes the selection itself, since
            /// SetSelectedComponents raises SelectionChanged again and would otherwise run this
            /// handler recursively.
            /// </summary>
            bool _bProtect = false;

            /// <summary>
            /// Keeps the designer's selection and the visible page in step, in two directions:
            /// after a tab click it selects the page component, and when something inside a page is
            /// selected it switches the control to that page.
            /// </summary>
            private void ss_SelectionChanged(object sender, EventArgs e)
            {               
                // code below selects the current page in the document outline if the designer selects the underlying tab control
                // one or more children can currently be selected, so we want to replicate that
                ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
                if (selSvc != null)
                {
                    // After a tab click the current selection is removed, replaced with the page,
                    // and then clicked, so the page becomes the primary selection.
                    if ((this._iSelectedIndex > -1) && !_bProtect)
                    {                
                        try
                        {
                            _bProtect = true;
                            DGTabPage pg = this.tc[this._iSelectedIndex];
                            // clear selection...
                            ArrayList selc = new ArrayList(selSvc.GetSelectedComponents());
                            // The selected components are copied into a new list before the
                            // removal, so the list is not read from the service while it changes.
                            selSvc.SetSelectedComponents(selc, SelectionTypes.Remove);
                            // replace selected component...
                            selc.Clear();
                            selc.Add(pg);
                            selSvc.SetSelectedComponents(selc, SelectionTypes.Replace);
                            //click it
                            selSvc.SetSelectedComponents(selc, SelectionTypes.Click);
                            this._iSelectedIndex = -1;
                        }
                        finally
                        {
                            _bProtect = false;
                        }
                    }
                    else
                    {
                        // if we selected a child control, then we should switch to that child control.
                        Control pg = (Control)selSvc.PrimarySelection;
                        // Walks up the parent chain from the primary selection to the nearest
                        // DGTabPage, so selecting a control nested deep inside a page switches to
                        // that page.
                        while ((pg != null) && !(pg is DGTabPage))
                        {
                            pg = pg.Parent;
                        }
                        if (pg != null)
                        {                            
                            DGTabPage newPg = pg as DGTabPage;
                            if (newPg != null)
                            {
                                int newidx = newPg.Index;
                                ((DGTabControl)newPg.Parent).SelectedIndex = newidx;                              
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// A control newly dropped on a form gets one page at once; the base initialization
            /// runs even if adding the page throws.
            /// </summary>
            public override void InitializeNewComponent(IDictionary defaultValues)
            {
                try
                {
                    // auto add a page
                    AddPage(tc, new EventArgs());
                }
                finally
                {
                    base.InitializeNewComponent(defaultValues);
                }
            }

            /// <summary>
            /// Any component removed from the design surface repaints the control, so the tabs
            /// reflect the change.
            /// </summary>
            private void cs_ComponentRemoved(object sender, ComponentEventArgs e)
            {
                tc.Invalidate();
            }

            #endregion

            #region Designer verb handlers

            /// <summary>
            /// Builds the next free page name from the control's name, starting the counter at the
            /// current page count. Example: a control named tabs with 2 pages tries
            /// tabs_dgTabPage2, then tabs_dgTabPage3, until no child has that key.
            /// </summary>
            string GetNewPageName()
            {
                string basename = tc.Name + "_dgTabPage";
                int i = tc.PageCount;
                while (tc.Controls.ContainsKey(basename + i))
                {
                    i++;
                }
                return basename + i;
            }


            /// <summary>
            /// Creates a page through the designer host so it is sited and serialized with the
            /// form, adds it, and selects it with change notifications.
            /// </summary>
            private void AddPage(object sender, EventArgs args)
            {
                // creates a new page for the tabcontrol and sets it as the active tab
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    // The host creates the component under the generated name.
                    DGTabPage pg = (DGTabPage)host.CreateComponent(typeof(DGTabPage), GetNewPageName());
                    pg.Text = "New page";

                    tc.AddPage(pg);

                    // The old index is read after the page was added, so it reports the selection
                    // as it stood with the new page present.
                    int oldval = tc.SelectedIndex;
                    this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"]);
                    tc.SelectedIndex = pg.Index;
                    this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"], oldval, tc.SelectedIndex);
                }
            }           

            /// <summary>
            /// Removes the selected page, destroys its component and selects the page before it.
            /// </summary>
            private void RemovePage(object sender, EventArgs args)
            {
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    int iIdx = tc.SelectedIndex;

                    if (iIdx >= 0)
                    {
                        DGTabPage pg = tc.Page(iIdx);
                        tc.RemovePage(iIdx);
                        host.DestroyComponent(pg);

                        int newidx;
                        // Example: removing page 2 of 4 selects 1; removing page 0 selects the new
                        // page 0; removing the only page leaves -1.
                        if (tc.PageCount == 0)
                        {
                            newidx = -1;
                        }
                        else
                        {
                            if (iIdx > 0)
                            {
                                newidx = iIdx - 1;
                            }
                            else
                            {
                                newidx = 0;
                            }
                        }

                        this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"]);
                        tc.SelectedIndex = newidx;
                        this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"], iIdx, newidx);
                    }
                }
            }

            /// <summary>
            /// Prompts for a new position for the selected page and moves it there, reporting the
            /// change as a SelectedIndex change from the old to the new position.
            /// </summary>
            private void ChangePageOrder(object sender, EventArgs args)
            {
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    int iIdx = tc.SelectedIndex;

                    if (iIdx >= 0)
                    {                        
                        DGTabPage pg = tc.Page(iIdx);                        
                        int iNewOrder = iIdx;
                        Point pt = tc.Parent.PointToScreen(tc.Location);
                        // The seed value cannot parse as a number, so the prompt appears at least
                        // once; it repeats until a whole number from 0 to PageCount - 1 is
                        // entered. Example: with 4 pages only 0 to 3 are accepted.
                        string val = "x";
                        while (!int.TryParse(val, out iNewOrder) || (iNewOrder < 0) || (iNewOrder >= tc.PageCount))
                        {
                            val = Utils.InputBox(tc, "Enter a new page order in the range 0-" + (tc.PageCount - 1), "Change page order for '" + pg.Text + "' ", iIdx.ToString(), pt.X, pt.Y);
                        }

                        this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"]);                        
                        tc.ChangePageOrder(iIdx, iNewOrder);
                        this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["SelectedIndex"], iIdx, iNewOrder);
                        tc.Invalidate();
                    }
                    else
                    {
                        MessageBox.Show(tc, "You must select a tab page first!", "Change page title text");
                    }
                }
            }


            /// <summary>
            /// Prompts for a new caption for the selected page and applies it. Setting the page
            /// text remeasures the tab and recalculates the tab rectangles.
            /// </summary>
            private void ChangePageText(object sender, EventArgs args)
            {
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    int iIdx = tc.SelectedIndex;

                    if (iIdx >= 0)
                    {
                        DGTabPage pg = tc.Page(iIdx);                        

                        string originalText = pg.Text;

                        Point pt = tc.Parent.PointToScreen(tc.Location);
                        // The prompt is placed at the screen position of the control's top-left
                        // corner and starts with the current caption.
                        string inputVal = Utils.InputBox(tc, "Enter a new page title text value", "Change page title text", originalText, pt.X, pt.Y);
                        this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["Text"]);
                        pg.Text = inputVal;
                        this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["Text"], originalText, inputVal);

                        tc.Invalidate();
                    }
                    else
                    {
                        MessageBox.Show(tc, "You must select a tab page first!", "Change page title text");
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// A page whose caption, visibility and tab rectangle are driven by its parent
        /// DGTabControl; it is only meaningful when its Parent is a DGTabControl.
        /// </summary>
        [Designer(typeof(DGTabPageDesigner))]
        public class DGTabPage : Panel
        {
            /// <summary>
            /// Backing fields for the Location and Size properties below, which hide the Panel's
            /// own properties and only store values; the page's real position comes from
            /// SetPageSize through Left, Top, Width and Height.
            /// </summary>
            private Point _ptLocation = System.Drawing.Point.Empty;
            private Size _szSize = System.Drawing.Size.Empty;

            private int _iTabIndex;
            private bool _bUseVisualStyleBackColor;
            private string _sText;
            /// <summary>
            /// Tab length from the caption, written by the Text setter and read by SetTabWidths and
            /// GetPreferredSize.
            /// </summary>
            public int TabTextWidth = 0;
            /// <summary>
            /// Tab rectangle in unscrolled control coordinates, written by SetTabWidths; it is
            /// Rectangle.Empty while the tab is hidden.
            /// </summary>
            public Rectangle TabBounds = Rectangle.Empty;

            /// <summary>
            /// A value of -1 disables the security check in CheckFLS.
            /// </summary>
            [Category("RightToView"), Description("Required security right to view this control")]
            public long RightToView { get; set; }                 
            
            /// <summary>
            /// Hides the tab when the user lacks RightToView; this runs only in a running form with
            /// the page visible and a right other than -1.
            /// </summary>
            public void CheckFLS()
            {
                if (this.RightToView == -1) { return; }
                if (this.FindForm() == null) { return; }
                if (this.DesignMode) { return; }

                if (this.Visible)
                {
                    if (!FieldLevelSecurity.IsUserAuthorized(this.RightToView, this.FindForm()))
                    {
                        this.TabHidden = true;
                        this.Invalidate();
                        return;
                    }
                }
            }

            /// <summary>
            /// A page becoming visible while TabHidden is set is turned invisible again, and the
            /// security check runs after the base has raised VisibleChanged.
            /// </summary>
            protected override void OnVisibleChanged(EventArgs e)
            {
                if (this.Visible)
                {
                    if (this.TabHidden)
                    {
                        this.Visible = false;
                    }
                }
                base.OnVisibleChanged(e);
                this.CheckFLS();
            }
            
            /// <summary>
            /// With AutoSize and GrowAndShrink, the page's size follows GetPreferredSize below,
            /// which returns the parent's content area less one pixel.
            /// </summary>
            public DGTabPage()
            {
                if (!DesignMode)
                {
                    this.AutoSize = true;
                    this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                }
                else
                {
                    this.AutoSize = false;
                }
            }

            [Browsable(false)]
            public Point Location
            {
                get
                {
                    return this._ptLocation;
                }
                set
                {
                    this._ptLocation = value;
                }
            }

            [Browsable(false)]
            public int TabIndex
            {
                get
                {
                    return this._iTabIndex;
                }
                set
                {
                    this._iTabIndex = value;
                }
            }

            [Browsable(false)]
            public Size Size
            {
                get
                {
                    return this._szSize;
                }
                set
                {
                    this._szSize = value;
                }
            }

            [DefaultValue(false)]
            public bool UseVisualStyleBackColor
            {
                get
                {
                    return this._bUseVisualStyleBackColor;
                }
                set
                {
                    this._bUseVisualStyleBackColor = value;
                }
            }

            /// <summary>
            /// Position of the page in its parent's ordered list, not its z-order; -1 when the
            /// parent is not a DGTabControl or the page is not in the list.
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int Index
            {
                get
                {
                    if (this.TabParent != null)
                    {
                        return this.TabParent.GetPageIndex(this);
                    }
                    return -1;
                }
            }

            private DGTabControl TabParent
            {
                get
                {
                    return (this.Parent as DGTabControl);
                }
            }

            internal Rectangle SmallestBounds
            {
                get
                {
                    return Utils.GetChildPreferredBounds2(this);                                       
                }
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
            }

            /// <summary>
            /// Needs a DGTabControl parent. Example: rcPageContent sized 292 by 173 gives 291 by
            /// 172.
            /// </summary>
            public override Size GetPreferredSize(Size proposedSize)
            {
                return new Size(this.TabParent.rcPageContent.Width - 1, this.TabParent.rcPageContent.Height - 1);
            }

            /// <summary>
            /// The caption is stored in this class instead of the base Text, and every change
            /// remeasures the tab and re-lays the parent's tabs.
            /// </summary>
            [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public override string Text
            {
                get
                {
                    return this._sText;
                }
                set
                {
                    // Extra space beside the text, from the page font: height 13 gives 15, rounded
                    // up to 16, halved to 8, plus 6 gives 14, so the tab is the measured text
                    // width plus 14 pixels.
                    int btnImageSize = this.Font.Height + 2;
                    btnImageSize += btnImageSize % 2;
                    btnImageSize = btnImageSize / 2;
                    btnImageSize += 6;
                    this._sText = value;
                    this.TabTextWidth = System.Windows.Forms.TextRenderer.MeasureText(value, this.Font).Width + btnImageSize;
                    if (this.TabParent != null)
                    {
                        this.TabParent.RecalcTabRects();
                    }
                }
            }

            bool _bTabHidden = false;

            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public bool TabHidden
            {
                get
                {
                    return this._bTabHidden;
                }
                set
                {
                    // bChanged lets the parent update run only on a real change, while Visible is
                    // updated on every assignment.
                    bool bChanged = !(this._bTabHidden == value);
                    this._bTabHidden = value;
                    // Visible always follows the hidden flag, which also triggers OnVisibleChanged
                    // and its security check.
                    this.Visible = !value;
                    if (bChanged && this.TabParent != null)
                    {
                        // If the selected page is being hidden, the selection moves forward, then
                        // backward. If no tab is visible, the first page is made visible and
                        // selected, unless the user may not view it; then the selection stays.
                        if (value && this.TabParent.SelectedIndex == this.Index)
                        {
                            int newIdx = this.TabParent.NextVisibleTabIndex(this.Index, 1);
                            if (newIdx == -1)
                            {
                                newIdx = this.TabParent.NextVisibleTabIndex(this.Index, -1);
                                if (newIdx == -1)
                                {
                                    this.TabParent.MakeFirstTabPageVisible();
                                    newIdx = this.TabParent.IsTabVisible(0) ? 0 : this.Index;
                                }                                
                            }
                            this.TabParent.SelectedIndex = newIdx;
                        }

                        // Tab positions are recalculated for any change, not only when the
                        // selected page is hidden, because hiding or showing any tab shifts the
                        // tabs after it.
                        this.TabParent.RecalcTabRects();
                        this.TabParent.Invalidate();
                    }                    
                }
            }
        }

        /// <summary>
        /// A button that is painted and hit-tested by the tab control instead of being a child
        /// control; mouse down sets Pushed, and mouse up fires the scroll and clears it.
        /// </summary>
        private class DrawnButton
        {
            public string Text;
            public int Left;
            public int Top;
            public int Width;
            public int Height;
            public bool Visible;
            public bool Enabled = true;
            public bool Pushed;
            private StringFormat _fmtCentered;

            public Rectangle Bounds
            {
                get { return new Rectangle(this.Left, this.Top, this.Width, this.Height); }
            }

            public bool TryHit(Point pt)
            {
                if (this.Visible)
                {
                    if (this.Bounds.Contains(pt))
                    {
                        return true;
                    }
                }
                return false;
            }
            public bool TryPush(Point pt)
            {
                // Pushed is overwritten on every call, so a miss or a disabled button clears a
                // previous push.
                this.Pushed = this.Enabled && this.TryHit(pt);
                return this.Pushed;
            }

            /// <summary>
            /// Clones GenericTypographic before changing it, so the shared format object is left as
            /// it was; the clone is kept for later paints.
            /// </summary>
            StringFormat GetFormatCentered()
            {
                if (this._fmtCentered == null)
                {
                    this._fmtCentered = (StringFormat)StringFormat.GenericTypographic.Clone();
                    this._fmtCentered.Alignment = StringAlignment.Center;
                    this._fmtCentered.LineAlignment = StringAlignment.Center;
                }
                return _fmtCentered;
            }

            /// <summary>
            /// Nothing is drawn while the button is hidden; a disabled button is drawn inactive
            /// even if Pushed is set.
            /// </summary>
            public void Paint(Graphics g)
            {
                if (this.Visible)
                {
                    ButtonState st = ButtonState.Normal;
                    if (!this.Enabled)
                    {
                        st = ButtonState.Inactive;
                    }
                    else if (this.Pushed)
                    {
                        st = ButtonState.Pushed;
                    }
                    Rectangle r = this.Bounds;
                    ControlPaint.DrawButton(g, r, st);
                    g.DrawString(this.Text, System.Drawing.SystemFonts.DefaultFont, System.Drawing.SystemBrushes.ControlText, r, GetFormatCentered());
                }
            }
        }
    
        /// <summary>Maintains a collection of pages for 'standard' tab controls</summary>
        public class DGTabPageCollection : Control.ControlCollection
        {
            /// <summary>
            /// Panel added behind the pages at run time; SetChildIndex moves it to the front just
            /// before a page is raised, and SetPageSizes sizes it like a page.
            /// </summary>
            private Panel _pnlBlank = new Panel();            

            public DGTabPageCollection(Control owner)
                : base(owner)
            {
            }
            public override int Count
            {
                get
                {
                    return base.Count;
                }
            }            

            /// <summary>
            /// Only requests to move a child to the front, where it is not already, have any
            /// effect; requests for every other index are ignored.
            /// </summary>
            public override void SetChildIndex(Control child, int newIndex)
            {                
                if ((newIndex == 0) && (GetChildIndex(child) != newIndex))
                {
                    if (!((DGTabControl)this.Owner).DesignMode)
                    {
                        this._pnlBlank.Size = child.Size;
                        this._pnlBlank.Location = child.Location;
                        // At run time the blank panel is matched to the incoming page and raised
                        // first, and Application.DoEvents processes pending messages, including
                        // paints, before the page itself is raised.
                        base.SetChildIndex(this._pnlBlank, newIndex);
                        Application.DoEvents();
                    }
                    base.SetChildIndex(child, newIndex);
                }
            }                        

            public override void Remove(Control value)
            {                
                // This compares the child's tab index with the selected tab index. If they match,
                // selection moves to the first visible tab before the removal.
                if (((DGTabControl)this.Owner).GetPageIndex(value as DGTabPage) == ((DGTabControl)this.Owner).SelectedIndex)
                {
                    ((DGTabControl)this.Owner).SelectFirstVisibleTab();
                }
                base.Remove(value);
            }

            /// <summary>
            /// Lookup by key goes through the collection indexer, and removal then follows the
            /// Remove override above.
            /// </summary>
            public override void RemoveByKey(string key)
            {
                this.Remove(this[key]);
            }

            public override void AddRange(Control[] controls)
            {                
                foreach (Control ct in controls)
                {
                    this.Add(ct);
                }
            }

            /// <summary>
            /// Only DGTabPage instances are accepted; other controls are dropped without an error.
            /// Pages go through the owner's AddPage so the ordered list is updated too, and that
            /// then calls the internal AddPage below.
            /// </summary>
            public override void Add(Control value)
            {                
                if (value is DGTabPage)
                {
                    ((DGTabControl)Owner).AddPage((DGTabPage)value);
                }
            }
            internal void AddPage(DGTabPage page)
            {
                // The blank panel is added only at run time, before the first page (not in the
                // constructor: on Mono the owner's collection is not set yet there). In the designer,
                // pages are switched through Visible instead.
                if (this._pnlBlank.Parent == null && !((DGTabControl)Owner).DesignMode)
                {
                    base.Add(this._pnlBlank);
                }
                base.Add(page);
            }

            /// <summary>
            /// The panel that SetPageSizes sizes and SetChildIndex raises; it is only added to the
            /// controls at run time.
            /// </summary>
            public Panel BlankPage
            {
                get
                {
                    return _pnlBlank;
                }
            }
        }
        
        /// <summary>
        /// Lets other controls be dropped onto a page in the designer while the page itself stays
        /// fixed in place.
        /// </summary>
        public class DGTabPageDesigner : ParentControlDesigner
        {
            protected override void OnContextMenu(int x, int y)
            {
                base.OnContextMenu(x, y);
            }

            public DGTabPageDesigner()
            {
            }
            /// <summary>
            /// No move or resize handles are offered, since the tab control sets each page's
            /// bounds.
            /// </summary>
            public override SelectionRules SelectionRules
            {
                get
                {
                    return SelectionRules.None;
                }
            }

            /// <summary>
            /// Removes the sizing, anchoring, docking, visibility and tab stop properties from the
            /// grid, since the tab control sets these on its pages.
            /// </summary>
            protected override void PostFilterProperties(IDictionary properties)
            {
                properties.Remove("AutoSize");
                properties.Remove("AutoSizeMode");
                properties.Remove("Anchor");
                properties.Remove("Dock");
                properties.Remove("Visible");
                properties.Remove("TabStop");
                properties.Remove("MinimumSize");
                properties.Remove("MaximumSize");
                base.PostFilterProperties(properties);
            }
        }

        /// <summary>
        /// A modal editor that shows an empty form and returns the value it was given unchanged.
        /// </summary>
        public class DGTabPageEditor : UITypeEditor
        {       
            public class frmTabPageEdit : Form
            {


            }

            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;                
            }

            public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                frmTabPageEdit frm = new frmTabPageEdit();
                frm.ShowDialog();

                return value;
            }
        }
    
    }




}
