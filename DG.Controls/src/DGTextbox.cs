/*
 * Text box that selects all its text on entry, draws its own border over the window after each
 * paint, and hides or disables itself according to field-level security rights. CheckFLS runs
 * whenever Enabled or Visible changes and asks FieldLevelSecurity about the containing form.
 * WndProc lets the base class paint first and then draws the border through a window device
 * context. The static ThemeChanged event is subscribed in the constructor and removed in Dispose,
 * because a static event keeps each instance referenced until then.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Reflection;

namespace DG.Controls
{   
    public class DGTextbox: TextBox
    {
        private Bitmap _bmpBuffer;

        /// <summary>
        /// CheckFLS skips all security checks when both this and RightToModify are -1.
        /// </summary>
        [Category("RightToView"), Description("Required security right to view this control")]
        public long RightToView { get; set; }

        [Category("RightToModify"), Description("Required security right to modify this control")]
        public long RightToModify { get; set; }

        bool _bEnableAutoSelect = true;

        public DGTextbox()
        {
            SetThemeStyle();

            DGControlErrors.ThemeChanged += new EventHandler(DGControlErrors_ThemeChanged);
        }

        protected override void Dispose(bool disposing)
        {
            DGControlErrors.ThemeChanged -= new EventHandler(DGControlErrors_ThemeChanged);
            base.Dispose(disposing);
        }

        void DGControlErrors_ThemeChanged(object sender, EventArgs e)
        {
            SetThemeStyle();
        }

        void SetThemeStyle()
        {
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool EnableAutoSelect
        {
            get
            {
                return _bEnableAutoSelect;
            }
            set
            {
                _bEnableAutoSelect = value;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Invalidating forces a WM_PAINT, and WndProc then redraws the border with Focused now
            // false.
            if (Multiline)
            {
                Invalidate();
            }
            base.OnLostFocus(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // BeginInvoke needs a window handle, hence the IsHandleCreated guard; posting
            // SelectText runs it after the current focus message has been handled instead of
            // inside it.
            if (_bEnableAutoSelect && IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(SelectText));
            }
        }

        void SelectText()
        {
            this.SelectionStart = 0;
            this.SelectionLength = this.Text.Length;
        }

        public void CheckFLS()
        {
            if ((RightToModify == -1 && RightToView == -1) || FindForm() == null || DesignMode)
            {
                // no FLS or not on a form or in design mode, return
                return;
            }
            if (Parent != null && Parent.GetType() == typeof(DGDBDropdown))
            {
                // this is a child of a DBDropdown, return
                return;
            }
            // not permitted to view
            if (Visible && 
                !FieldLevelSecurity.IsUserAuthorized(RightToModify, FindForm()) && 
                !FieldLevelSecurity.IsUserAuthorized(RightToView, FindForm()))
            {
                // Setting Visible raises OnVisibleChanged, which calls CheckFLS again; the Visible
                // test above keeps that second pass out of this branch. Holding the modify right
                // alone is enough to stay visible.
                Visible = false;
                Invalidate();
            }
            // not permitted to edit
            if (Enabled && !FieldLevelSecurity.IsUserAuthorized(RightToModify, FindForm()) && !DesignMode)
            {
                // As with Visible, the Enabled test above stops the re-entrant call from repeating
                // this.
                Enabled = false;
                Invalidate();
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            CheckFLS();
            base.OnEnabledChanged(e);
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            CheckFLS();
            base.OnVisibleChanged(e);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        Bitmap BackBuffer
        {
            get
            {
                if (_bmpBuffer == null)
                {
                    _bmpBuffer = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                }
                return _bmpBuffer;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (Width > 0 && Height > 0)
            {
                // A Bitmap can't have a zero or negative size, so the buffer is only replaced when
                // both dimensions are positive.
                _bmpBuffer = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
            }
            base.OnSizeChanged(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (
                m.Msg == Windows.User32.WM_NCPAINT ||
                m.Msg == Windows.User32.WM_ERASEBKGND ||
                m.Msg == Windows.User32.WM_PAINT
                )
            {
                // Default painting runs first so the border drawn below ends up on top of it.
                base.WndProc(ref m);
                if (this.BorderStyle != BorderStyle.None)
                {
                    IntPtr hdc = IntPtr.Zero;
                    try
                    {
                        // DCX_WINDOW gives a context covering the whole window, including the
                        // non-client area, so a rectangle at 0,0,Width,Height lands on the outer
                        // edge instead of inside the client area.
                        hdc = Windows.User32.GetDCEx(m.HWnd, IntPtr.Zero,
                          Windows.User32.DCX_WINDOW | Windows.User32.DCX_CACHE);
                        if (hdc != IntPtr.Zero)
                        {
                            Graphics g = Graphics.FromHdc(hdc);
                            Rectangle bounds = new Rectangle(0, 0, Width, Height);
                            Utils.DrawControlBorder(g, this, bounds, Focused, BorderStyle);
                            g.Dispose();
                        }
                    }
                    finally
                    {
                        // The device context is released even if drawing throws.
                        if (hdc != IntPtr.Zero)
                            Windows.User32.ReleaseDC(m.HWnd, hdc);
                    }
                }
                // Handled
                m.Result = (IntPtr)1;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // For docked controls, the stretched dimension reports MinimumSize and the other keeps
            // its current size. For example, Dock Top with MinimumSize 0x0 and Height 23 returns
            // 0x23, while Fill returns MinimumSize in both dimensions.
            if (Dock == DockStyle.Fill)
            {
                return MinimumSize;
            }
            else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                return new Size(MinimumSize.Width, Height);
            }
            else if (Dock == DockStyle.Left || Dock == DockStyle.Right)
            {
                return new Size(Width, MinimumSize.Height);
            }
            return base.GetPreferredSize(proposedSize);
        }
    }
}
