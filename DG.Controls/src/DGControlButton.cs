/*
 * Paints ButtonImage centred over the ordinary button face after the base paint, and greys it out
 * while the button is disabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>Small flat button drawn with one image centred on it (the calculator, magnifier and menu buttons).</summary>
    public class DGControlButton : Button
    {
        private Image _imgButton;

        public Image ButtonImage
        {
            get { return _imgButton; }
            // Invalidate makes the new image show at once instead of at the next repaint.
            set { _imgButton = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (_imgButton != null)
            {
                // Integer halves of the space left over: a 16×16 image on a 23×22 button lands at
                // (3, 3). A larger image gets a negative offset and is clipped.
                Rectangle rc = new Rectangle((Width - _imgButton.Width) / 2, (Height - _imgButton.Height) / 2, _imgButton.Width, _imgButton.Height);
                if (Enabled)
                    pevent.Graphics.DrawImage(_imgButton, rc);
                else
                    ControlPaint.DrawImageDisabled(pevent.Graphics, _imgButton, rc.X, rc.Y, BackColor);
            }
        }
    }
}
