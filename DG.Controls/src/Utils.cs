/*
 * Static helpers for the DG controls, in four groups: choosing TextFormatFlags from a control's
 * text settings, drawing control and button borders, measuring and sizing controls inside their
 * parents, and showing small windows such as an input prompt and on-screen popups. The only shared
 * state is the eight static border pens. The static constructor fills them through ResetShadePens
 * before any other member runs, and DrawControlBorder and DrawButtonBorder only read them. The
 * layout helpers build on one another: GetChildPrefferredBounds uses GetDockAndAnchorAsOne,
 * GetChildPreferredBounds2 uses ControlStateVisible, and the one-argument SizeToFillParent works
 * out which axes to fill for the two-flag overload.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;

namespace DG.Controls
{
    public class Utils
	{
        /// <summary>
        /// Normal-state border shades. Both border drawing methods pass them to DrawBorder3D;
        /// ResetShadePens replaces all of them at once.
        /// </summary>
        private static Pen pnBorder;
        private static Pen pnBorderLight;
        private static Pen pnBorderShadow;
        private static Pen pnBorderHighLight;
        /// <summary>
        /// Focused-state shades. Without visual styles these are not new pens but the same objects
        /// as the normal set, arranged in a different order.
        /// </summary>
        private static Pen pnFocusBorder;
        private static Pen pnFocusBorderLight;
        private static Pen pnFocusBorderShadow;
        private static Pen pnFocusBorderHighLight;

        /// <summary>
        /// Runs ResetShadePens once, so the pens are set before any drawing method can read them.
        /// </summary>
        static Utils()
        {
            ResetShadePens();
        }

        /// <summary>
        /// Builds the flags step by step: NoClipping always, then extra flags from the known DG
        /// control types, then one vertical and one horizontal flag from the resolved alignment.
        /// Any other control keeps MiddleLeft, which gives VerticalCenter with the default left
        /// placement. bPainting adds EndEllipsis only while drawing, so measuring the text uses its
        /// full width. Example: a DGLabel with TextAlign BottomRight and WordWrapWidth 50 gives
        /// NoClipping | WordBreak | Bottom | Right.
        /// </summary>
        internal static TextFormatFlags GetFormatFlags(Control c, bool bPainting)
        {
            TextFormatFlags eFlags = TextFormatFlags.Default;
            eFlags |= TextFormatFlags.NoClipping;
            ContentAlignment align = ContentAlignment.MiddleLeft;

            if (c is DGLabel)
            {
                if (!((DGLabel)(c)).UseMnemonic)
                    eFlags |= TextFormatFlags.NoPrefix;

                if ((((DGLabel)(c)).AutoEllipsis) && (bPainting))
                    eFlags |= TextFormatFlags.EndEllipsis;

                if (((DGLabel)(c)).WordWrapWidth > 0)
                    eFlags |= TextFormatFlags.WordBreak;

                align = ((DGLabel)(c)).TextAlign;
            }
            // The two textbox types get the same treatment: NoPrefix means an ampersand is drawn
            // as itself, and the alignment is always on the middle row, because
            // HorizontalAlignment has no vertical part.
            if (c is DGTextbox)
            {
                if (((DGTextbox)(c)).WordWrap)
                    eFlags |= TextFormatFlags.WordBreak;
                eFlags |= TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;

                align = GetContentAlignFromHorizontalAlign(((DGTextbox)(c)).TextAlign);
            }
            if (c is DGTextbox2)
            {
                if (((DGTextbox2)(c)).WordWrap)
                    eFlags |= TextFormatFlags.WordBreak;
                eFlags |= TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;

                align = GetContentAlignFromHorizontalAlign(((DGTextbox2)(c)).TextAlign);
            }

            switch (GetVAlign(align))
            {
                case StringAlignment.Far: { eFlags |= TextFormatFlags.Bottom; break; }
                case StringAlignment.Center: { eFlags |= TextFormatFlags.VerticalCenter; break; }
                // Near adds nothing, because Default is zero and top placement is the default;
                // this case only makes the choice explicit.
                case StringAlignment.Near: { eFlags |= TextFormatFlags.Default; break; }
            }
            switch (GetHAlign(align))
            {
                case StringAlignment.Far: { eFlags |= TextFormatFlags.Right; break; }
                case StringAlignment.Center: { eFlags |= TextFormatFlags.HorizontalCenter; break; }
                case StringAlignment.Near: { eFlags |= TextFormatFlags.Default; break; }
            }

            return eFlags;
        }

        /// <summary>
        /// Maps the row of a ContentAlignment to a StringAlignment: Near for top, Center for
        /// middle, Far for bottom. Values outside the nine named ones fall to Near.
        /// </summary>
        internal static StringAlignment GetVAlign(ContentAlignment Align)
        {
            switch (Align)
            {
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopRight:
                    return StringAlignment.Near;

                default:
                    return StringAlignment.Near;
            }
        }
        /// <summary>
        /// Maps the column in the same way: Near for left, Center for center, Far for right, and
        /// Near for anything else.
        /// </summary>
        internal static StringAlignment GetHAlign(ContentAlignment Align)
        {
            switch (Align)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    return StringAlignment.Near;

                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.TopCenter:
                    return StringAlignment.Center;
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    return StringAlignment.Far;

                default:
                    return StringAlignment.Near;
            }
        }

        /// <summary>
        /// Right and Center map to MiddleRight and MiddleCenter; Left, and any other value, map to
        /// MiddleLeft.
        /// </summary>
        private static ContentAlignment GetContentAlignFromHorizontalAlign(HorizontalAlignment h)
        {
            if (h == HorizontalAlignment.Right)
            {
                return ContentAlignment.MiddleRight;
            }
            else if (h == HorizontalAlignment.Center)
            {
                return ContentAlignment.MiddleCenter;
            }

            return ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Walks from the control up through its parents and returns true as soon as one of them
        /// has a Site in design mode. A child created by a container can have no Site of its own
        /// while its container is being designed. Returns false for null or when no ancestor is
        /// sited.
        /// </summary>
        public static bool IsDesignMode(Control c)
        {
            while (c != null)
            {
                if ((c.Site != null) && (c.Site.DesignMode))
                    return true;
                c = c.Parent;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds all eight pens from the current rendering mode. It is internal, so callers in
        /// this assembly can run it again later; each call replaces the previous pen objects.
        /// </summary>
        internal static void ResetShadePens()
        {
            // With visual styles the shades are fixed ARGB colours. Without them they follow the
            // system colour scheme.
            if (Application.RenderWithVisualStyles)
            {
                // Get shades to use in drawing.
                Utils.pnBorderShadow = new Pen(Color.FromArgb(255, 171, 173, 179));
                Utils.pnBorder = new Pen(Color.FromArgb(255, 219, 223, 230));
                Utils.pnBorderLight = new Pen(Color.FromArgb(255, 227, 233, 239));
                // The highlight role uses the shared SystemPens.Control pen rather than a new Pen.
                Utils.pnBorderHighLight = SystemPens.Control;

                // Get shades to use in drawing (F).
                Utils.pnFocusBorderShadow = new Pen(Color.FromArgb(255, 87, 148, 191));
                Utils.pnFocusBorder = new Pen(Color.FromArgb(255, 164, 201, 227));
                Utils.pnFocusBorderLight = new Pen(Color.FromArgb(255, 183, 217, 237));
                Utils.pnFocusBorderHighLight = SystemPens.Control;
            }
            else
            {
                // Get shades to use in drawing.
                Utils.pnBorderShadow = new Pen(SystemColors.ControlDarkDark);
                Utils.pnBorder = new Pen(SystemColors.ControlDark);
                Utils.pnBorderLight = new Pen(SystemColors.ControlLight);
                Utils.pnBorderHighLight = new Pen(SystemColors.ControlLightLight);

                // Get shades to use in drawing (F).
                Utils.pnFocusBorderShadow = pnBorderShadow;
                Utils.pnFocusBorder = pnBorder;
                Utils.pnFocusBorderLight = pnBorderShadow;
                Utils.pnFocusBorderHighLight = pnBorder;
            }
        }

        /// <summary>
        /// Copies src into a new Bitmap of the same size, then lets ControlPaint draw the disabled
        /// rendering of src onto that copy at the origin, blended against clBackColor. The caller
        /// gets a new image and src is left unchanged.
        /// </summary>
        public static Image DisabledImage(Image src, Color clBackColor)
        {
            Bitmap dst = new Bitmap(src);
            ControlPaint.DrawImageDisabled(Graphics.FromImage(dst), src, 0, 0, clBackColor);
            return dst;
        }

        #region Drawing Style templates
        /// <summary>
        /// Only Fixed3D and FixedSingle draw anything; BorderStyle.None, or any other value, leaves
        /// g untouched. The 3D border sinks into the surface and uses the focus pens when bHasFocus
        /// is set.
        /// </summary>
        public static void DrawControlBorder(Graphics g, Control ctrl, Rectangle rcBounds, bool bHasFocus, BorderStyle bdStyle)
        {
            switch (bdStyle)
            {
                case BorderStyle.Fixed3D:
                    {
                        // Borders of three dimension controls are drawn using a style that is independent from OS support.

                        // Get the parent's backcolor.
                        Color BackColor = SystemColors.Control;
                        // Starts at the control itself but reads only ancestors: it takes the
                        // first non-transparent BackColor going up. If every ancestor is
                        // transparent, the top one's colour (Transparent) is used. A control with
                        // no parent keeps SystemColors.Control.
                        Control c = ctrl;
                        while (c != null)
                        {
                            c = c.Parent;
                            if (c == null)
                                break;
                            BackColor = c.BackColor;
                            if (BackColor != Color.Transparent)
                                break;
                        }

                        if (bHasFocus)
                        {
                            DG.Common.Utils.Drawing.Tools.DrawBorder3D(g, rcBounds, BackColor, pnFocusBorder, pnFocusBorderShadow, pnFocusBorderLight, pnFocusBorderHighLight, DG.Common.Utils.Drawing.Tools.DepthDirection.Sink, Application.RenderWithVisualStyles);
                        }
                        else
                        {
                            DG.Common.Utils.Drawing.Tools.DrawBorder3D(g, rcBounds, BackColor, pnBorder, pnBorderShadow, pnBorderLight, pnBorderHighLight, DG.Common.Utils.Drawing.Tools.DepthDirection.Sink, Application.RenderWithVisualStyles);
                        }
                    }
                    break;

                case BorderStyle.FixedSingle:
                    {
                        DG.Common.Utils.Drawing.Tools.DrawBorder(g, rcBounds);
                    }
                    break;
            }
        }
        /// <summary>
        /// Like DrawControlBorder, but flat, always against SystemColors.Control, and never using
        /// the focus pens. Focus only swaps the shadow role to pnBorderLight, so the focused button
        /// loses its darker edge.
        /// </summary>
        public static void DrawButtonBorder(Graphics g, Control ctrl, Rectangle rcBounds, bool bHasFocus, BorderStyle bdStyle)
        {
            switch (bdStyle)
            {
                case BorderStyle.Fixed3D:
                    {
                        // Get control backcolor.
                        Color BackColor = SystemColors.Control;

                        // Borders of three dimension controls are drawn using a style that is independent from OS support.
                        // Avoid looping here as the button should never look like it takes color from the underlying form.

                        if (bHasFocus)
                        {
                            DG.Common.Utils.Drawing.Tools.DrawBorder3D(g, rcBounds, BackColor, pnBorder, pnBorderLight, pnBorderLight, pnBorderHighLight, DG.Common.Utils.Drawing.Tools.DepthDirection.Flat, Application.RenderWithVisualStyles);
                        }
                        else
                        {
                            DG.Common.Utils.Drawing.Tools.DrawBorder3D(g, rcBounds, BackColor, pnBorder, pnBorderShadow, pnBorderLight, pnBorderHighLight, DG.Common.Utils.Drawing.Tools.DepthDirection.Flat, Application.RenderWithVisualStyles);
                        }
                    }
                    break;

                case BorderStyle.FixedSingle:
                    {
                        DG.Common.Utils.Drawing.Tools.DrawBorder(g, rcBounds);
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Reads the control's own visibility through reflection instead of the public Visible
        /// property. First it looks for the non-public GetState instance method and calls it with
        /// flag argument 2. If that method does not exist, it reads the private field named below.
        /// Either lookup throws if the member is missing or the cast to bool fails.
        /// </summary>
        public static bool ControlStateVisible(Control oControl)
        {
            System.Reflection.MethodInfo miGetState = typeof(Control).GetMethod("GetState", System.Reflection.BindingFlags.NonPublic | BindingFlags.Instance);
            if (miGetState == null) // Mono keeps the control's own visible state in a field
                return (bool)typeof(Control).GetField("is_visible", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oControl);
            return (bool)miGetState.Invoke(oControl, new object[] { 2 });
        }

        /// <summary>
        /// Merges Dock into the Anchor flags, so that both can be tested as one set of edges the
        /// control is stuck to. Example: Anchor Left with Dock Top gives Top | Left | Right. Fill
        /// adds all four edges; None leaves Anchor as it is.
        /// </summary>
        public static AnchorStyles GetDockAndAnchorAsOne(Control ct)
        {
            AnchorStyles s;

            s = ct.Anchor;

            switch (ct.Dock)
            {
                case DockStyle.Fill:
                    s = s | AnchorStyles.Top;
                    s = s | AnchorStyles.Bottom;
                    s = s | AnchorStyles.Left;
                    s = s | AnchorStyles.Right;
                    break;

                case DockStyle.Top:
                    s = s | AnchorStyles.Top;
                    s = s | AnchorStyles.Left;
                    s = s | AnchorStyles.Right;
                    break;

                case DockStyle.Bottom:
                    s = s | AnchorStyles.Bottom;
                    s = s | AnchorStyles.Left;
                    s = s | AnchorStyles.Right;
                    break;

                case DockStyle.Left:
                    s = s | AnchorStyles.Top;
                    s = s | AnchorStyles.Bottom;
                    s = s | AnchorStyles.Left;
                    break;

                case DockStyle.Right:
                    s = s | AnchorStyles.Top;
                    s = s | AnchorStyles.Bottom;
                    s = s | AnchorStyles.Right;
                    break;
            }

            return s;
        }

        /// <summary>
        /// Passes (Left + Width) / 2 and (Top + Height) / 2 of the primary screen as the form's
        /// top-left corner. On a 1920x1080 screen at the origin that is (960, 540). It is the
        /// form's corner that goes there, not the form's centre.
        /// </summary>
        public static string InputBox(IWin32Window frmParent, string sMessage, string sTitle, string sDefaultValue)
        {
            Rectangle pntMiddle = Screen.PrimaryScreen.Bounds;

            return InputBox(frmParent, sMessage, sTitle, sDefaultValue, (pntMiddle.Left + pntMiddle.Width)/2, (pntMiddle.Top + pntMiddle.Height)/2);
        }
        /// <summary>
        /// Builds a throwaway form holding a label, a text box and one button stacked in an
        /// auto-sized FlowLayoutPanel, shows it modally over frmParent, and returns whatever the
        /// text box holds once the dialog closes. The same button serves as both AcceptButton and
        /// CancelButton, so Enter and Esc both act on it. The return value does not say how the
        /// dialog was closed.
        /// </summary>
        public static string InputBox(IWin32Window frmParent, string sMessage, string sTitle, string sDefaultValue, int iLeft, int iTop)
        {
            Form frm = new Form();
            Label lbl = new Label();
            TextBox tbx = new TextBox();
            Button btn = new Button();
            FlowLayoutPanel pnl = new FlowLayoutPanel();

            frm.Text = sTitle;
            lbl.Text = sMessage;
            lbl.AutoSize = true;
            lbl.Width = 100;
            tbx.Text = sDefaultValue;
            tbx.Width = 200;
            
            btn.Text = "Ok";

            pnl.FlowDirection = FlowDirection.TopDown;

            pnl.Controls.Add(lbl);
            pnl.Controls.Add(tbx);
            pnl.Controls.Add(btn);
            
            pnl.AutoSize = true;
            pnl.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            frm.Controls.Add(pnl);
            
            frm.Left = iLeft;
            frm.Top = iTop;
            
            frm.AutoSize = true;
            frm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            frm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            frm.AcceptButton = btn;
            frm.CancelButton = btn;

            // Manual start position is needed so that the Left and Top set above are used as given
            // and not replaced by Windows' default placement.
            frm.StartPosition = FormStartPosition.Manual;

            frm.ShowDialog(frmParent);
            return tbx.Text;
        }

        /// <summary>
        /// Takes a location and extents of a control child array and finds the union (or bounding box)
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static System.Drawing.Rectangle GetChildPreferredBounds2(System.Windows.Forms.Control ctrl)
        {
            // Iterates over the children by index and skips those whose own visible state is off.
            // It uses Location plus PreferredSize, not the current Size.
            System.Drawing.Rectangle r = System.Drawing.Rectangle.Empty;
            System.Drawing.Rectangle s;

            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                Control c = ctrl.Controls[i];
                if (ControlStateVisible(c))
                {
                    s = new System.Drawing.Rectangle(c.Location, c.PreferredSize);
                    // The first visible child seeds the rectangle. A child whose preferred size is
                    // empty later on is ignored; but while r is still empty, each visible child
                    // simply replaces it.
                    if (r.Size.IsEmpty)
                    {
                        r = s;
                    }
                    else
                    {
                        if (!s.Size.IsEmpty)
                        {
                            r = System.Drawing.Rectangle.Union(r, s);
                        }
                    }
                }
            }

            // Stretches the box back to the origin, so the result spans from (0,0) to the far
            // corner of the children. Example: children at (10,5) with size 50x20 and at (70,40)
            // with size 30x10 unite to (10,5,90,45), which becomes (0,0,100,50).
            if (r.Location != System.Drawing.Point.Empty)
            {
                r.Width = r.Width + r.X;
                r.X = 0;

                r.Height = r.Height + r.Y;
                r.Y = 0;
            }

            return r;
        }

        /// <summary>
        /// Takes a location and extents of a control child array and finds the union (or bounding box)
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static System.Drawing.Rectangle GetChildPrefferredBounds(Control ctrl)
        {
            return GetChildPrefferredBounds(ctrl, true);
        }
        /// <summary>
        /// Unlike GetChildPreferredBounds2, this version includes every child whatever its
        /// visibility, and keeps the true top-left corner. Each child's Location is mapped to
        /// screen coordinates through its parent, the rectangles are united there, and the result
        /// is mapped back into ctrl's client coordinates.
        /// </summary>
        public static System.Drawing.Rectangle GetChildPrefferredBounds(Control ctrl, bool bIgnoreDockedControls)
        {
            System.Drawing.Rectangle _rect = System.Drawing.Rectangle.Empty;
            System.Drawing.Rectangle _space;
            System.Drawing.Size _size;

            foreach (Control c in ctrl.Controls)
            {
                _size = System.Drawing.Size.Empty;
                
                _size = c.PreferredSize;

                // On an axis where a child is stuck to both opposite edges (through Dock or
                // Anchor), it would stretch along with the parent, so its preferred extent is
                // zeroed on that axis. It then adds only its position there. TableLayoutPanel
                // children are exempt and always count fully.
                if ((bIgnoreDockedControls) && (!(c is TableLayoutPanel)))
                {
                    AnchorStyles style;
                    style = GetDockAndAnchorAsOne(c);

                    if ((style & AnchorStyles.Right) == AnchorStyles.Right && ((style & AnchorStyles.Left) == AnchorStyles.Left))
                        _size.Width = 0;

                    if ((style & AnchorStyles.Top) == AnchorStyles.Top && ((style & AnchorStyles.Bottom) == AnchorStyles.Bottom))
                        _size.Height = 0;
                }

                _space = new System.Drawing.Rectangle(c.Parent.PointToScreen(c.Location), _size);

                if (_rect.Size.IsEmpty)
                {
                    _rect = _space;
                }
                else
                {
                    // Size.IsEmpty is true only when both width and height are zero, so a child
                    // zeroed on just one axis still widens the union on the other.
                    if (!(_space.Size.IsEmpty))
                    {
                        _rect = System.Drawing.Rectangle.Union(_rect, _space);
                    }
                }
            }

            return ctrl.RectangleToClient(_rect);
        }

        public static Size GetSizeConstrained(Control ctrlRef, Size szPreferred, Size szMin, Size szMax)
        {
            return GetSizeConstrained(ctrlRef, szPreferred, szMin, szMax, true);
        }
        /// <summary>
        /// A zero in szMin or szMax means no limit on that axis. With bLimitToScreen, a zero or
        /// too-large maximum becomes the working area of the screen showing ctrlRef. The maximum is
        /// applied before the minimum, so the minimum wins when they conflict. Example without the
        /// screen limit: preferred 800x600, min 0x700, max 640x0 gives 640x700.
        /// </summary>
        public static Size GetSizeConstrained(Control ctrlRef, Size szPreferred, Size szMin, Size szMax, bool bLimitToScreen)
        {
            if (bLimitToScreen)
            {
                //Size relevant to given control's display
                Size maxScreenSize = Screen.GetWorkingArea(ctrlRef).Size;

                if (szMax.Width == 0 || szMax.Width > maxScreenSize.Width)
                {
                    szMax.Width = maxScreenSize.Width;
                }

                if (szMax.Height == 0 || szMax.Height > maxScreenSize.Height)
                {
                    szMax.Height = maxScreenSize.Height;
                }
            }

            if (szMax.Height > 0 && szMax.Height < szPreferred.Height)
            {
                szPreferred.Height = szMax.Height;
            }

            if (szMax.Width > 0 && szMax.Width < szPreferred.Width)
            {
                szPreferred.Width = szMax.Width;
            }

            if (szMin.Height > 0 && szMin.Height > szPreferred.Height)
            {
                szPreferred.Height = szMin.Height;
            }

            if (szMin.Width > 0 && szMin.Width > szPreferred.Width)
            {
                szPreferred.Width = szMin.Width;
            }

            return szPreferred;
        }

        /// <summary>
        /// Fill the parent control with this control
        /// </summary>
        /// <param name="ctlMe"></param>
        public static void SizeToFillParent(System.Windows.Forms.Control ctlMe)
        {
            bool v;
            bool h;

            //-- See if we're inside a TableLayoutPanel with two 100% rows - we want
            //-- fixed row heights in that case, but this can be beaten by using dock and anchor settings
            v = true;
            h = true;

            // In a TableLayoutPanel the choice comes from Anchor: an axis is filled only when the
            // control is anchored to both of its opposite edges. Anywhere else it comes from Dock:
            // Fill, Left or Right fill the height, and Fill, Top or Bottom fill the width.
            if ((ctlMe.Parent != null) && (ctlMe.Parent is TableLayoutPanel))
            {
                v = ((ctlMe.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom && (ctlMe.Anchor & AnchorStyles.Top) == AnchorStyles.Top);
                h = ((ctlMe.Anchor & AnchorStyles.Right) == AnchorStyles.Right && (ctlMe.Anchor & AnchorStyles.Left) == AnchorStyles.Left);
            }
            else
            {
                v = (ctlMe.Dock == DockStyle.Fill || ctlMe.Dock == DockStyle.Left || ctlMe.Dock == DockStyle.Right);
                h = (ctlMe.Dock == DockStyle.Fill || ctlMe.Dock == DockStyle.Bottom || ctlMe.Dock == DockStyle.Top);
            }

            SizeToFillParent(ctlMe, v, h);
        }

        /// <summary>
        /// Fill the parent control with this control
        /// </summary>
        /// <param name="ctlMe"></param>
        public static void SizeToFillParent(System.Windows.Forms.Control ctlMe, bool bVDock, bool bHDock)
        {
            System.Drawing.Size s;

                s = ctlMe.Size;

            if ((ctlMe.Parent != null) && (ctlMe.Parent is TableLayoutPanel))
            {
                TableLayoutPanel tlp;
                System.Windows.Forms.Control c;

                tlp = (TableLayoutPanel)(ctlMe.Parent);
                c = null;

                if (bHDock == true)
                {
                    //-- This is expensive logic, limit it's use
                    int iNewWidth;
                    TableLayoutPanelCellPosition tlpCell;
                    int iEscape;

                    // Without a neighbour, the width is the panel's width minus its horizontal
                    // padding and the control's horizontal margins. Example: width 300, padding
                    // 3+3 and margin 3+3 give 288.
                    iNewWidth = tlp.Width - tlp.Padding.Horizontal - ctlMe.Margin.Horizontal;
                    tlpCell = tlp.GetCellPosition(ctlMe);

                    iEscape = 1;
                    // Scans rightward along the same row, one column at a time. It skips cells
                    // that return ctlMe itself, which happens while the control spans them, and
                    // stops at the first empty cell or the first other control.
                    while (c == null || c == ctlMe)
                    {
                        c = tlp.GetControlFromPosition(tlpCell.Column + (iEscape++), tlpCell.Row);

                        if (c == null)
                            break;
                    }

                    // A neighbour to the right caps the width at the neighbour's left edge minus
                    // both facing margins. Example: neighbour Left 150 with Margin.Left 3 and a
                    // control Margin.Right 3 give 144.
                    if (c != null)
                        iNewWidth = c.Left - c.Margin.Left - ctlMe.Margin.Right;

                    if (iNewWidth > s.Width)
                        s = new Size(iNewWidth, s.Height);
                }

                if (bVDock == true)
                {
                    //-- This is expensive logic, limit it's use
                    int iNewHeight;
                    TableLayoutPanelCellPosition tlpCell;
                    int iEscape;

                    iNewHeight = tlp.Height - tlp.Padding.Vertical - ctlMe.Margin.Vertical;
                    tlpCell = tlp.GetCellPosition(ctlMe);
                    c = null;

                    iEscape = 1;
                    // Same scan as for the width, but downward along the same column. c was reset
                    // above so the previous scan's result does not end this loop at once.
                    while (c == null || c == ctlMe)
                    {
                        c = tlp.GetControlFromPosition(tlpCell.Column, tlpCell.Row + (iEscape++));

                        if (c == null)
                            break;
                    }

                    if (c != null)
                        iNewHeight = c.Top - c.Margin.Top - ctlMe.Margin.Bottom;

                    if (iNewHeight > s.Height)
                        s = new Size(s.Width, iNewHeight);
                }
            }
            else if (ctlMe.Parent != null)
            {
                System.Windows.Forms.Control p;
                int v;
                int h;

                p = ctlMe.Parent;
                // In an ordinary parent, v holds the available width and h the available height:
                // the parent's size minus its padding and the control's margins on each axis.
                v = p.Width - ctlMe.Parent.Padding.Horizontal - ctlMe.Margin.Horizontal;
                h = p.Height - ctlMe.Parent.Padding.Vertical - ctlMe.Margin.Vertical;

                if ((v > s.Width) & (bHDock == true))
                    s = new Size(v, s.Height);

                if ((h > s.Height) & (bVDock == true))
                    s = new Size(s.Width, h);
            }

            ctlMe.Size = s;
        }
        
        /// <summary>
        /// Moves a form that sits partly off screen back into view. Horizontally it shifts left or
        /// right by the overhang. Vertically, when the form hangs below the screen, it either
        /// places it just above ptAnchor (if ptAnchor is set) or shifts it up by the overhang.
        /// </summary>
        public static void ShiftPopupWindowOntoScreen(Point ptAnchor, Form oPopupWindow)
        {
            int screenWidth = 0, screenHeight = 0, destBottomEdge = 0, shiftVal = 0;
            int minWindowPos = 0, maxWindowRight = 0;

            //
            // Determine the working area of the dual screens we are using.
            // Dual screens are assumed to be side by side at the moment.
            // If the rectangle is totally off screen, then we use the main monitor.
            screenHeight = Screen.FromRectangle(oPopupWindow.Bounds).WorkingArea.Height;
            // Collects the leftmost and rightmost working-area edges over all screens. Both start
            // at 0, so the allowed horizontal range always includes x = 0.
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                screenWidth += Screen.AllScreens[i].WorkingArea.Width;
                minWindowPos = Math.Min(Screen.AllScreens[i].WorkingArea.Left, minWindowPos);
                maxWindowRight = Math.Max(Screen.AllScreens[i].WorkingArea.Right, maxWindowRight);
            }

            //
            // Shift horizontally so popup is fully on screen.
            shiftVal = 0;
            if (oPopupWindow.Left < minWindowPos)
            {
                shiftVal = minWindowPos - oPopupWindow.Left;
            }
            else if (oPopupWindow.Left + oPopupWindow.Width > maxWindowRight)
            {
                shiftVal = maxWindowRight - (oPopupWindow.Left + oPopupWindow.Width);
            }
            if (shiftVal != 0)
            {
                oPopupWindow.Left += shiftVal;
            }

            //
            // Shift it vertically.
            // If anchor point passed in, then shift it so appears above anchor.
            shiftVal = 0;
            // Compares against the height of the screen holding the popup, measured from y = 0.
            // Example: height 1040, popup height 300, Top 900 give shiftVal -160, so Top becomes
            // 740. A popup above the top edge is not moved.
            if (oPopupWindow.Top > (screenHeight - oPopupWindow.Height))
            {
                shiftVal = screenHeight - oPopupWindow.Height - oPopupWindow.Top;
            }

            // Determine what to do based on anchor point.
            if (!(ptAnchor.IsEmpty) && shiftVal < 0)
            {
                // Anchor specified, so position above anchor point.
                oPopupWindow.Top = ptAnchor.Y - oPopupWindow.Height;
            }
            else
            {
                // No anchor, so simply position on screen.
                if (shiftVal != 0)
                {
                    oPopupWindow.Top += shiftVal;
                }
            }
        } /* ShiftPopupWindowOntoScreen( Point ptAnchor, Form oPopupWindow ) */

    }
}
