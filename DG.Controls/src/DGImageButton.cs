/*
 * Image-driven button that paints one current image, chosen from normal, hover, pressed and
 * disabled images, over the parent's back colour. InitImages takes the four images directly;
 * InitDynamicImages first composes them from left, middle and right slices plus the text, then
 * calls InitImages. The mouse and Enabled handlers switch the current image through SetNormalImg,
 * SetOverImg and SetDownImg, each of which invalidates, and OnPaint and GetPreferredSize read that
 * image. Until InitImages has run, OnPaint falls back to the standard button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DG.Controls
{
    public class DGImageButton : Button, ISupportInitialize
    {
        private Image _oImgInit;
        private Image _oImgOver;
        private Image _oImgDown;
        private Image _oImgDisabled;
        private bool _bSetFocusOnMouseOver;
        /// <summary>
        /// Image painted by OnPaint; while it is null, the standard button look is painted instead.
        /// </summary>
        private Image _oCurImg;

        protected override CreateParams CreateParams
        {
            get
            {
                // Together with the empty OnPaintBackground, the transparent extended style leaves
                // the background to OnPaint, which fills it with the parent's colour.
                CreateParams cp = base.CreateParams;
                // WS_EX_TRANSPARENT
                cp.ExStyle = cp.ExStyle | 0x20;
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            SetNormalImg();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Lets callers return the button to its normal or disabled image, for instance after a
        /// click when no mouse-leave has occurred.
        /// </summary>
        public void UnClick()
        {
            SetNormalImg();
        }

        public bool SetFocusOnMouseOver
        {
            get
            {
                return _bSetFocusOnMouseOver;
            }
            set
            {
                _bSetFocusOnMouseOver = value;
            }
        }

        public Image ImgInit
        {
            get
            {
                return _oImgInit;
            }
            set
            {
                _oImgInit = value;
            }
        }

        public Image ImgOver
        {
            get
            {
                return _oImgOver;
            }
            set
            {
                _oImgOver = value;
            }
        }

        public Image ImgDown
        {
            get
            {
                return _oImgDown;
            }
            set
            {
                _oImgDown = value;
            }
        }

        public Image ImgDisabled
        {
            get
            {
                return _oImgDisabled;
            }
            set
            {
                _oImgDisabled = value;
            }
        }

        /// <summary>
        /// End ellipsis is added only when painting, so measuring in InitDynamicImages gets the
        /// full, untruncated text width.
        /// </summary>
        private TextFormatFlags GetFormatFlags(bool bPainting)
        {
            TextFormatFlags format = TextFormatFlags.Default;
            format |= TextFormatFlags.NoClipping;
            format |= TextFormatFlags.VerticalCenter;
            format |= TextFormatFlags.HorizontalCenter;

            if (!this.UseMnemonic)
            {
                format |= TextFormatFlags.NoPrefix;
            }

            if (this.AutoEllipsis && bPainting)
            {
                format |= TextFormatFlags.EndEllipsis;
            }

            return format;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The preferred size follows the current image, so auto-sizing layouts match the
            // artwork.
            if (_oCurImg != null)
            {
                return _oCurImg.Size;
            }

            return base.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// oImgLeft, oImgMid and oImgRight must be non-null. The composed bitmaps are 4 px wider
        /// and taller than the slices, so the shadow and the one-pixel pressed shift fit; in the
        /// non-AutoSize case the final width, set through InitImages, is therefore the current
        /// client width plus 4.
        /// </summary>
        public void InitDynamicImages(Image oImgLeft, Image oImgMid, Image oImgRight, string sText, bool bSetFocusOnMouseOver)
        {
            this.Text = sText;

            int iTextWidth = 0;
            int iEdgesWidth = oImgLeft.Width + oImgRight.Width;

            if (this.AutoSize)
            {
                iTextWidth = TextRenderer.MeasureText(sText, this.Font, this.ClientRectangle.Size, GetFormatFlags(false)).Width;
            }
            else
            {
                iTextWidth = this.ClientRectangle.Width - iEdgesWidth;
            }

            // MinimumSize wins over a narrower text width: MinimumSize.Width 120 with edges
            // totalling 20 gives a text width of 100.
            if (this.MinimumSize.Width > iTextWidth + iEdgesWidth)
            {
                iTextWidth = this.MinimumSize.Width - iEdgesWidth;
            }

            // When the middle slice is at least as wide as the text, a single tile is drawn.
            int iMidCount = 1;
            if (oImgMid.Width < iTextWidth)
            {
                // The tile count is the text width divided by the slice width, rounded up and at
                // least 1. For example, text 50 with slice 8 gives 7 tiles covering 56 px.
                iMidCount = Math.Max(1, (iTextWidth + oImgMid.Width - 1) / oImgMid.Width);
            }

            // compose the background from the left, repeated middle and right pieces
            Bitmap oBackground = new Bitmap(oImgLeft.Width + iTextWidth + oImgRight.Width + 4, oImgLeft.Height + 4);
            Graphics g = Graphics.FromImage(oBackground);
            g.DrawImageUnscaled(oImgLeft, 0, 1);
            int iX = oImgLeft.Width;
            for (int i = 0; i < iMidCount; i++)
            {
                g.DrawImageUnscaled(oImgMid, iX, 1);
                iX += oImgMid.Width;
            }
            // The right piece is placed at the exact text end, not after the last tile: with left
            // 10, text 50 and slice 8, seven tiles span 10 to 66, and the right piece, drawn at
            // 60, covers the last 6 px of them.
            g.DrawImageUnscaled(oImgRight, oImgLeft.Width + iTextWidth, 1);
            g.Dispose();

            // normal image: shadowed background with white text
            Image oImgNormal = new Bitmap(oBackground.Width, oBackground.Height);
            g = Graphics.FromImage(oImgNormal);
            Common.Utils.Drawing.Tools.DrawImageShadowed(g, oBackground, 2, 128);
            Rectangle textRect = new Rectangle(oImgLeft.Width, 0, iTextWidth, this.ClientRectangle.Height);
            textRect.Height = oImgNormal.Height - 2;
            // Samples the background at half the text rectangle's Right and Bottom coordinates, x
            // 30 for a rectangle from 10 to 60, and uses that pixel as the text back colour.
            Color textBackColor = oBackground.GetPixel(textRect.Right / 2, textRect.Bottom / 2);
            this.ForeColor = Color.White;
            TextRenderer.DrawText(g, sText, this.Font, textRect, this.ForeColor, textBackColor, GetFormatFlags(true));
            g.Dispose();

            // hover image: normal image with highlighted text
            Bitmap oImgHover = new Bitmap(oImgNormal);
            g = Graphics.FromImage(oImgHover);
            Color highlight = Color.FromArgb(200, Color.Yellow);
            TextRenderer.DrawText(g, sText, this.Font, textRect, highlight, textBackColor, GetFormatFlags(true));
            g.Dispose();

            // pressed image: background without shadow, shifted by one pixel
            Bitmap oImgPressed = new Bitmap(oImgNormal.Width, oImgNormal.Height);
            g = Graphics.FromImage(oImgPressed);
            g.DrawImageUnscaled(oBackground, 1, 1);
            textRect.Offset(1, 1);
            // No back colour is passed here, unlike the normal and hover text.
            TextRenderer.DrawText(g, sText, this.Font, textRect, highlight, GetFormatFlags(true));
            g.Dispose();

            // The disabled image is the Tools.Grayscale result of the normal image, so the null
            // fallback in InitImages is not reached on this path.
            InitImages(oImgNormal, oImgHover, oImgPressed, Common.Utils.Drawing.Tools.Grayscale(oImgNormal), bSetFocusOnMouseOver);
        }

        public void InitImages(Image oImgInit, Image oImgOver, Image oImgDown, Image oImgDisabled, bool bSetFocusOnMouseOver)
        {
            _oImgInit = oImgInit;
            _oImgOver = oImgOver;
            _oImgDown = oImgDown;

            // A null disabled image is replaced by Tools.Grayscale of oImgInit, and the button is
            // then sized from oImgInit, so oImgInit must be non-null.
            if (oImgDisabled == null)
            {
                oImgDisabled = Common.Utils.Drawing.Tools.Grayscale(oImgInit);
            }

            _oImgDisabled = oImgDisabled;
            _bSetFocusOnMouseOver = bSetFocusOnMouseOver;
            SetNormalImg();
            this.Size = _oImgInit.Size;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            try
            {
                // The parent's BackColor fills the client area first because the transparent style
                // leaves it unpainted; any exception here, such as from a missing Parent, is
                // swallowed and the standard button paint runs instead.
                if (_oCurImg != null)
                {
                    using (Brush brush = new SolidBrush(this.Parent.BackColor))
                    {
                        pevent.Graphics.FillRectangle(brush, this.ClientRectangle);
                        pevent.Graphics.DrawImageUnscaledAndClipped(_oCurImg, this.ClientRectangle);
                    }
                    return;
                }
            }
            catch
            {
            }

            base.OnPaint(pevent);
        }

        private void SetNormalImg()
        {
            // The disabled image takes priority only when one exists; a disabled button without it
            // keeps showing the state image.
            if (!this.Enabled && _oImgDisabled != null)
            {
                _oCurImg = _oImgDisabled;
            }
            else
            {
                _oCurImg = _oImgInit;
            }
            this.Invalidate();
        }

        private void SetOverImg()
        {
            if (!this.Enabled && _oImgDisabled != null)
            {
                _oCurImg = _oImgDisabled;
            }
            else
            {
                _oCurImg = _oImgOver;
            }
            this.Invalidate();
        }

        private void SetDownImg()
        {
            if (!this.Enabled && _oImgDisabled != null)
            {
                _oCurImg = _oImgDisabled;
            }
            else
            {
                _oCurImg = _oImgDown;
            }
            this.Invalidate();
        }

        private void ReleaseCapture()
        {
        }

        private void SetCapture()
        {
        }

        private bool GetCapture()
        {
            return this.Capture;
        }

        protected override void OnMouseDown(MouseEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.Button == MouseButtons.Left)
                {
                    ReleaseCapture();
                    // Without a pressed image, the hover image stands in during a press, here and
                    // in OnMouseMove.
                    if (_oImgDown == null)
                    {
                        SetOverImg();
                    }
                    else
                    {
                        SetDownImg();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to DGControlErrors.OnError, and the base handler still runs
                // afterwards.
                DGControlErrors.OnError(this, ex);
            }

            base.OnMouseDown(eventArgs);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ReleaseCapture();
            SetNormalImg();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs eventArgs)
        {
            try
            {
                // Coordinates of 0 count as outside, while X equal to Width counts as inside.
                // While the left button is held, moves past the edge still arrive here, so
                // dragging off the button restores the normal image.
                if (eventArgs.X <= 0 || eventArgs.Y <= 0 || eventArgs.X > this.Width || eventArgs.Y > this.Height)
                {
                    ReleaseCapture();
                    SetNormalImg();
                }
                else
                {
                    SetCapture();
                    if (eventArgs.Button == MouseButtons.Left)
                    {
                        if (_oImgDown == null)
                        {
                            SetOverImg();
                        }
                        else
                        {
                            SetDownImg();
                        }
                    }
                    else
                    {
                        SetOverImg();
                    }

                    if (_bSetFocusOnMouseOver)
                    {
                        this.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                DGControlErrors.OnError(this, ex);
            }

            base.OnMouseMove(eventArgs);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
