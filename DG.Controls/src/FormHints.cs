/*
 * FormHints is a borderless popup that shows one line of hint text in a rounded box or a speech
 * balloon beside an anchor control, without taking focus or catching the mouse. Setting HintText,
 * DisplayStyle or the anchor calls SizeHints, which measures the text, sizes the form, places it
 * at the anchor's screen point, moves it by the anchor flags and then hands the location to a
 * shared on-screen shifting utility. OnPaint draws the shape, fill, border and text from the same
 * anchor flags and balloon offset, so sizing and painting must stay in step. The Windows.User32
 * class gathers Win32 message, dialog-code and DCX constants plus pass-through wrappers for
 * GetDCEx and ReleaseDC.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using DG.Common.Utils;
using DG.Common.Utils.Drawing;
using Color = System.Drawing.Color;

namespace DG.Controls
{
    /// <summary>
    /// Form displayed to the user, used for hints, ToolTips, ComboBox autofill
    /// </summary>
    public class FormHints : System.Windows.Forms.Form
    {
        /// <summary>
        /// Enum for hint box displays
        /// </summary>
        public enum enmDisplayStyle
        {
            /// <summary>
            /// Non-rectangular hint box will be displayed, similar to a balloon
            /// with its pointer at the bottom (to the left, depending on the AnchorPosition property value)
            /// </summary>
            Balloon,
            /// <summary>
            /// A classic fixed size hint box will be displayed
            /// </summary>
            Standard
        }
        /// <summary>
        /// The display style enumeration value
        /// </summary>
        public enmDisplayStyle _enmDisplayStyle = enmDisplayStyle.Standard;
        /// <summary>
        /// Captured once in SetAnchor; if the anchor control later moves, the hint keeps the old
        /// point until SetAnchor is called again.
        /// </summary>
        private Point _ptAnchorScreenLocation = Point.Empty;    
        private AnchorStyles _anchAnchorAs;
        private Control _oAnchorControl = null;
        private string _sHintText = "";
        /// <summary>
        /// Extra width and height kept for the balloon pointer; SizeHints adds it and OnPaint
        /// subtracts it again, so the two must match.
        /// </summary>
        private Point _ptBalloonOffset = new System.Drawing.Point(5,5);
        /// <summary>
        /// Starts as a shared system pen; BorderPen can replace it, and nothing here disposes it.
        /// </summary>
        private Pen _penBorder = SystemPens.ControlDarkDark;
        private bool _bCenterText = false;

        /// <summary>
        /// Creates the hint form
        /// </summary>
        public FormHints()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowOnly;
            Name = "_HintForm";
            this.FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ShowIcon = false;
            MinimizeBox = MaximizeBox = false;
            KeyPreview = true;
            this.BackColor = SystemColors.Control;
            // Pixels left in the back color become see-through, so only the painted shape shows;
            // the corners outside the rounded or balloon path vanish.
            TransparencyKey = BackColor;
            AllowTransparency = true;
            // The default anchor is Top|Right, which also picks balloon position 4 in OnPaint.
            this._anchAnchorAs = AnchorStyles.Top | AnchorStyles.Right;
            _ptAnchorScreenLocation = System.Drawing.Point.Empty;
        }

        [DebuggerStepThrough()]
        protected override void WndProc(ref Message m)
        {
            // WM_NCHITTEST: report the window as transparent to the mouse
            if (m.Msg == 0x0084)
            {
                m.Result = (IntPtr)(-1);
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Returning true lets the hint appear while keyboard focus stays in the control the user
        /// is working in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the display style of the hint box
        /// </summary>
        public enmDisplayStyle DisplayStyle
        {
            get { return _enmDisplayStyle; }
            // Changing the style resizes at once, because the balloon adds the offset to the size.
            set
            {
                _enmDisplayStyle = value;
                SizeHints();
            }
        }

        /// <summary>
        /// Makes the hint box a fixed size (maximum size equals its width and height)
        /// </summary>
        public Size FixedSize
        {
            // MaximumSize is set first so the following Size, and any later SizeHints resize, is
            // capped at this value.
            set
            {
                MaximumSize = value;
                Size = value;
            }
        }

        /// <summary>
        /// Anchor a location to show the hint box in
        /// </summary>
        /// <param name="oAnchor">The anchoring control</param>
        /// <param name="anchAnchorAs">The anchor style</param>
        public void SetAnchor(Control oAnchor, AnchorStyles anchAnchorAs)
        {
            _oAnchorControl = oAnchor;
            // The anchor's Location is relative to its parent, so the parent converts it to screen
            // coordinates; an anchor with no Parent fails here.
            _ptAnchorScreenLocation = _oAnchorControl.Parent.PointToScreen(_oAnchorControl.Location);
            _anchAnchorAs = anchAnchorAs;
            SizeHints();
        }
        /// <summary>
        /// A method that sizes the hint form according to the hint text size
        /// </summary>
        private int SizeHints()
        {
            // Reading Handle creates the window handle if none exists yet; the value is returned,
            // though the callers shown ignore it.
            int nHandle = this.Handle.ToInt32();
            // measure text to get hint form width and height (ensure it isn't larger than the working area
            this.Size = new Size(Math.Max(10, Math.Min(TextRenderer.MeasureText(
                this.HintText,this.Font).Width + 2 + this.Padding.Right + this.Padding.Left,
                SystemInformation.WorkingArea.Width)),
                (int)((((this.Font.Height) + 6 + this.Padding.Top + this.Padding.Bottom) * 1.2)));
            // get y-coordinate to set the top location of the hint form
            Location = this._ptAnchorScreenLocation;
            // Example: text 100 px wide, font height 13, no padding gives width 102 and height
            // (13+6)*1.2 = 22.8, truncated to 22; Balloon then adds the 5x5 offset for 107x27.
            switch (_enmDisplayStyle)
            {
                case enmDisplayStyle.Balloon:
                    /* There's extra space for shape offset 
                     * (in case of balloon this would make ballon pointer have a thick black 
                     * border otherwise because balloon offset needs to be accounted for resizing)
                    */
                    this.Height += _ptBalloonOffset.Y; this.Width += _ptBalloonOffset.X;
                    break;
                default:
                    break;
            }
            // Right wins over Left: the form starts past the anchor's right edge, while Left puts
            // the form's right edge at the anchor's left; with neither flag it stays left-aligned
            // with the anchor.
            if (_oAnchorControl != null)
            {
                if (DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Right))
                    this.Left += _oAnchorControl.Width;
                else if (DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Left))
                    this.Left -= this.Width;
                // Bottom places the hint under the anchor; otherwise its bottom edge sits at the
                // anchor's top.
                if (DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Bottom))
                    this.Top += _oAnchorControl.Height;
                else
                    this.Top -= this.Height;
            }
            // Called last so any shift works on the fully computed position.
            Utils.ShiftPopupWindowOntoScreen(this.Location, this);
            return nHandle;
        }

        /// <summary>
        /// Gets or sets the hint message
        /// </summary>
        public string HintText
        {
            get { return _sHintText; }
            set
            {
                // Resizing happens only on a real change; null and "" count as different.
                bool bDif = _sHintText != value;
                _sHintText = value;
                if (bDif)
                    SizeHints();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // With no text, only the base paints, and the transparency key then leaves the
                // form invisible.
                if (string.IsNullOrEmpty(HintText))
                {
                    base.OnPaint(e);
                    return;
                }
                StringBuilder sbBuilder = new StringBuilder();
                sbBuilder.Append(HintText);
                TextFormatFlags flgsFormat = new TextFormatFlags();
                flgsFormat = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | 
                    TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | 
                    TextFormatFlags.PreserveGraphicsClipping;
                Rectangle recOverall = this.ClientRectangle;
                // Shrinking by one pixel on each side keeps the border pen inside the client area.
                recOverall.Inflate(-1, -1);
                recOverall.Offset(this.Padding.Left, this.Padding.Top);
                switch (this.DisplayStyle)
                {
                    case enmDisplayStyle.Balloon:
                        // The body gives up the offset for the pointer; it moves down when not
                        // anchored Top and right when not anchored Left, so the pointer takes the
                        // freed side.
                        recOverall.Height -= _ptBalloonOffset.Y;
                        recOverall.Width -= _ptBalloonOffset.X;
                        if (!DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Top))
                            recOverall.Offset(0, _ptBalloonOffset.Y);
                        if (!DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Left))
                            recOverall.Offset(_ptBalloonOffset.X, 0);
                        break;
                    default:
                        break;
                }
                // Line breaks become spaces because the text is drawn with SingleLine.
                string sText = sbBuilder.ToString().Replace("\r", " ").Replace("\n", " ");
                Color clrTextColor = SystemColors.ControlText;
                Color clrBackColor = Color.Empty;
                // Top+Left gives 3, Top alone 4, Left alone 2, neither 1; every path overwrites
                // this start value before GetSpeechBubble uses it.
                int nBalloonPosition = 3;
                if (DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Top))
                    if (DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Left))
                        nBalloonPosition = 3;
                    else
                        nBalloonPosition = 4;
                else
                    if (DG.Common.Utils.Enum.HasFlag(_anchAnchorAs, AnchorStyles.Left))
                        nBalloonPosition = 2;
                    else
                        nBalloonPosition = 1;
                Brush oBrush = null;
                GraphicsPath shapePath = null;
                bool bDispose = false;
                try
                {
                    switch (this.DisplayStyle)
                    {
                        case enmDisplayStyle.Balloon:
                            shapePath = DG.Common.Utils.Drawing.Tools.GetSpeechBubble(recOverall,
                                _ptBalloonOffset, nBalloonPosition);
                            break;
                        default:
                            shapePath = DG.Common.Utils.Drawing.Tools.GetRoundedRectangle(recOverall);
                            break;
                    }
                    // A gradient is used only with visual styles and outside a remote session;
                    // bDispose marks that this brush was created here, so the shared
                    // SystemBrushes.Info is never disposed.
                    if (Application.RenderWithVisualStyles && !SystemInformation.TerminalServerSession)
                    {
                        oBrush = new LinearGradientBrush(recOverall, SystemColors.Info, Color.White,
                            LinearGradientMode.Vertical);
                        bDispose = true;
                    }
                    else oBrush = SystemBrushes.Info;
                    e.Graphics.FillPath(oBrush, shapePath);
                    e.Graphics.DrawPath(this._penBorder, shapePath);
                }
                finally
                {
                    if (bDispose) if (oBrush!=null) oBrush.Dispose();
                    if (shapePath != null) shapePath.Dispose();
                }
                // Centered text uses the whole body; otherwise the text gets one font-height row
                // ending 3 px above the body's bottom, e.g. bottom 21 and font height 13 give Y =
                // 21 - 16 = 5.
                Rectangle drawRect = recOverall;
                if (this._bCenterText)
                    flgsFormat = flgsFormat | TextFormatFlags.HorizontalCenter;
                else
                {
                    drawRect.Height = this.Font.Height;
                    drawRect.Y = recOverall.Bottom - (drawRect.Height+3);
                }
                TextRenderer.DrawText(e.Graphics, sText, this.Font,
                    drawRect, clrTextColor, clrBackColor, flgsFormat);
            }
            catch (Exception ex)
            {
                // Paint errors go to the shared error handler instead of leaving OnPaint.
                DGControlErrors.OnError(this, ex);
            }
        }

        /// <summary>
        /// Border pen
        /// </summary>
        public Pen BorderPen
        {
            get { return _penBorder; }
            set { _penBorder = value; }
        }

        /// <summary>
        /// Centered text in the hint box?
        /// </summary>
        public bool CenterText
        {
            get { return _bCenterText; }
            set { _bCenterText = value; }
        }
    }

    /// <summary>
    /// Groups Win32 constants and thin wrappers under Windows.User32.
    /// </summary>
    public class Windows
    {
        public Windows()
        {
        }

        public class User32
        {
            public const int WM_GETDLGCODE = 0x0087;

            /// <summary>
            /// Forwards to User32Calls; a device context obtained here is meant to be given back
            /// through ReleaseDC.
            /// </summary>
            public static IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgnclip, uint fdwOptions) { return User32Calls.GetDCEx(hwnd, hrgnclip, fdwOptions); }

            public static int ReleaseDC(IntPtr hwnd, IntPtr hDC) { return User32Calls.ReleaseDC(hwnd, hDC); }

            public User32()
            {
            }

            public static int WM_NCPAINT = 0x0085;
            public static int WM_ERASEBKGND = 0x0014;
            public static int WM_PAINT = 0x000F;
            public static int WM_PRINT = 0x030F;
            public static int WM_CTLCOLOR = 0x0133;
            public static int WM_CTLCOLORSTATIC = 0x0138;

            /// <summary>
            /// DLGC values are the bits a window returns for WM_GETDLGCODE to ask for arrow keys or
            /// character input.
            /// </summary>
            public static readonly int DLGC_WANTARROWS = 0x0001;

            public static readonly int DLGC_WANTCHARS = 0x0080;
            /// <summary>
            /// The DCX values are single bits, so they can be combined with | for the fdwOptions of
            /// GetDCEx.
            /// </summary>
            public static uint DCX_WINDOW = 1;
            public static uint DCX_CACHE = 2;
            public static uint DCX_NORESETATTRS = 4;
            public static uint DCX_CLIPCHILDREN = 8;
            public static uint DCX_CLIPSIBLINGS = 16;
            public static uint DCX_PARENTCLIP = 32;
            public static uint DCX_EXCLUDERGN = 64;
            public static uint DCX_INTERSECTRGN = 128;
            public static uint DCX_EXCLUDEUPDATE = 256;
            public static uint DCX_INTERSECTUPDATE = 512;
            public static uint DCX_LOCKWINDOWUPDATE = 1024;
        }
    }
}
