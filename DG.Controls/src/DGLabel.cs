/*
 * Label that paints its own text so it can add a red required star, keep a fixed left margin, wrap
 * at a set width, and hide or disable itself according to field-level security rights. OnPaint
 * lets the base class paint while Text reports empty, then draws the star and the text itself.
 * GetPreferredSize builds the auto size from GetContentRect plus padding and the same reserved
 * margin OnPaint uses. CheckFLS runs on every Enabled or Visible change and skips its checks while
 * the label has no form.
 */
using DG.Common.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace DG.Controls
{
    public class DGLabel : Label
    {
        private const int WM_NCHITTEST = 0x0084;
        private const int HTTRANSPARENT = -1;

        [Category("RightToView"),
        Description("Required security right to view this control")]
        public long RightToView { get; set; }
        
        [Category("RightToModify"),
        Description("Required security right to modify this control")]
        public long RightToModify { get; set; }
        
        /// <summary>
        /// Rights of -1 on both properties, no parent form, or design mode skip the checks. The
        /// label is hidden when neither right is authorized and disabled when the modify right is
        /// not; because this also runs from OnEnabledChanged, re-enabling an unauthorized label is
        /// undone at once.
        /// </summary>
        public void CheckFLS()
        {
            if ((this.RightToModify == -1 && this.RightToView == -1) || this.FindForm() == null || this.DesignMode)
            {
                return;
            }

            if (this.Visible && !FieldLevelSecurity.IsUserAuthorized(this.RightToModify, this.FindForm()) && !FieldLevelSecurity.IsUserAuthorized(this.RightToView, this.FindForm()))
            {
                // Hiding raises OnVisibleChanged and re-enters CheckFLS, which now finds Visible
                // false and stops.
                this.Visible = false;
                this.Invalidate();
            }

            if (this.Enabled && !FieldLevelSecurity.IsUserAuthorized(this.RightToModify, this.FindForm()) && !this.DesignMode)
            {
                this.Enabled = false;
                this.Invalidate();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            this.CheckFLS();
            base.OnEnabledChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            this.CheckFLS();
            base.OnVisibleChanged(e);
        }

        private bool _bRequired = false;

        /// <summary>
        /// if true, a small red star will be placed before this label
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            Browsable(true)]
        public bool Required
        {
            get { return _bRequired; }
            set
            {
                _bRequired = value;
                this.Invalidate();
            }
        }

        private bool _bForwardMouseEvents = false;
        [DefaultValue(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true)]
        public bool ForwardMouseEvents
        {
            get
            {
                return _bForwardMouseEvents;
            }
            set
            {
                _bForwardMouseEvents = value;
            }
        }

        [DebuggerStepThrough]
        protected override void WndProc(ref Message m)
        {
            // Answering WM_NCHITTEST with HTTRANSPARENT makes Windows pass mouse input to the
            // window underneath in the same thread; design mode is excluded so the designer can
            // still select the label.
            if (!this.DesignMode && _bForwardMouseEvents && m.Msg == WM_NCHITTEST)
            {
                m.Result = (IntPtr)HTTRANSPARENT;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Example: text measured at 40 by 13, zero padding and ReserveSpace on gives 46 by 17
            // before the minimum and maximum clamps, which apply only when those limits are above
            // zero.
            if (AutoSize)
            {
                // get dimensions of text
                Size sz = GetContentRect().Size;

                // add vertical padding
                sz.Height += Padding.Vertical + 4;

                // add horizontal padding
                sz.Width += Padding.Horizontal;

                // if required, add space that we reserved for showing the required indicator
                sz.Width += GetReservedSpace();

                // With empty text, a zero width becomes 2.
                if (sz.Width == 0 && this.Text.Length == 0)
                {
                    sz.Width = 2;
                }

                if (MinimumSize.Width > 0)
                {
                    if (sz.Width < MinimumSize.Width) sz.Width = MinimumSize.Width; 
                }

                if (MinimumSize.Height > 0)
                {
                    if (sz.Height < MinimumSize.Height) sz.Height = MinimumSize.Height; 
                }

                if (MaximumSize.Width > 0)
                {
                    if (sz.Width > MaximumSize.Width) sz.Width = MaximumSize.Width; 
                }

                if (MaximumSize.Height > 0)
                {
                    if (sz.Height > MaximumSize.Height) sz.Height = MaximumSize.Height; 
                }

                return sz;
            }
            else
            {
                return base.GetPreferredSize(proposedSize);
            }
        }

        private bool _bReserveSpace=true;
        /// <summary>
        /// if true, reserves space at the left of the label to make sure spacing is consistent with other labels
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            Browsable(true)]
        public bool ReserveSpace
        {
            get { return _bReserveSpace; }
            set
            {
                _bReserveSpace = value;
                this.Invalidate();
            }
        }

        private int _iWordWrapWidth = 0;

        /// <summary>
        /// Forces the control to wordwrap the text once it reaches the indicated width
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            Browsable(true)]
        public int WordWrapWidth
        {
            get { return _iWordWrapWidth; }
            set
            {
                // Clearing and restoring Text guarantees two text changes, so layout reruns even
                // though the text value itself is unchanged.
                _iWordWrapWidth = value;
                // force a resize event
                String sText = Text;
                Text = "";
                Text = sText;
                this.Invalidate();
            }
        }

        private Rectangle GetContentRect()
        {
            return GetContentRect(null);
        }

        private Rectangle GetContentRect(Graphics g)
        {
            // Non-empty text is measured by TextRenderer with Utils.GetFormatFlags for measuring;
            // a positive WordWrapWidth is passed as the proposed width with zero height.
            Rectangle contentRect = new Rectangle(0, 0, 0, 0);
            if (Text.Length > 0)
            {
                TextFormatFlags format = Utils.GetFormatFlags(this, false);

                if (_iWordWrapWidth > 0)
                {
                    contentRect.Size = new Size(_iWordWrapWidth, 0);
                    contentRect.Size = TextRenderer.MeasureText(Text, this.Font, contentRect.Size, format);
                }
                else
                {
                    contentRect.Size = TextRenderer.MeasureText(Text, this.Font, contentRect.Size, format);
                }
            }
            else
            {
                // Empty text reverses GetPreferredSize's additions: a 50 by 20 label with zero
                // padding and reserved space on gives 44 by 16 here and comes back as 50 by 20, so
                // an empty auto-sized label keeps its current size.
                Size clientSize = this.Size;

                clientSize.Height -= (Padding.Top + Padding.Bottom + 4);
                clientSize.Width -= (Padding.Left + Padding.Right);

                clientSize.Width -= GetReservedSpace();

                contentRect.Size = clientSize;
            }

            return contentRect;
        }
        private int GetReservedSpace()
        {
            const int reservedSpace = 6;

            // The required star and plain alignment use the same 6-pixel margin, so required and
            // non-required labels line up when ReserveSpace is on.
            if (_bReserveSpace || _bRequired)
            {
                return reservedSpace;
            }

            return 0;
        }

        private bool _bHideText = false;

        public override string Text
        {
            get
            {
                // Reports empty text while OnPaint runs the base paint, so the base class draws
                // the background and border but no text.
                if (_bHideText)
                {
                    return "";
                }
                return (base.Text);
            }
            set
            {
                base.Text = value;
            }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // Requires the label to be on a form. The mnemonic is refused only when the next
            // control in tab order is both disabled and invisible.
            Control c = FindForm().GetNextControl(this, true);
            if (c != null)
            {
                if (!c.Enabled && !c.Visible)
                {
                    return false;
                }
            }

            return base.ProcessMnemonic(charCode);
        }

        [DebuggerStepThrough]
        protected override void OnPaint(PaintEventArgs e)
        {
            // draw the border first
            try
            {
                _bHideText = true;
                base.OnPaint(e);
            }
            finally
            {
                // Reset in finally so Text is visible again even if the base paint throws.
                _bHideText = false;
            }

            SolidBrush brush = null;
            try
            {
                if (this.Enabled)
                {
                    // The brush serves only as a colour holder for TextRenderer and is disposed in
                    // finally.
                    brush = new SolidBrush(this.ForeColor);
                }
                else
                {
                    brush = new SolidBrush(SystemColors.ControlDark);
                }

                if (_bRequired)
                {

                    if (this.Enabled)
                    {
                        // The star sits at the left edge inside the reserved margin; disabled
                        // labels draw it in ControlDark like the text.
                        TextRenderer.DrawText(e.Graphics, "*", this.Font, new Point(0, 1), Color.Red);
                    }
                    else
                    {
                        TextRenderer.DrawText(e.Graphics, "*", this.Font, new Point(0, 1), brush.Color);
                    }
                }

                int reservedSpace = GetReservedSpace();

                // increase padding to make space for required indicator
                if (reservedSpace > 0)
                {
                    // Padding.Right is overwritten with the reserved width on every paint where
                    // reservedSpace is positive.
                    Padding p = this.Padding;
                    p.Right = reservedSpace;
                    this.Padding = p;
                }

                TextFormatFlags format = Utils.GetFormatFlags(this, true);
                // Example: a 60 by 17 client area with 6 reserved pixels gives a text rectangle at
                // 6,1 sized 54 by 15.
                Rectangle layoutRect = this.ClientRectangle;

                // make space for required indicator and border
                layoutRect.X += reservedSpace;
                layoutRect.Y += 1;
                layoutRect.Width -= reservedSpace;
                layoutRect.Height -= 2;

                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, layoutRect, brush.Color, format);

            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
            }
        }

    }
}
