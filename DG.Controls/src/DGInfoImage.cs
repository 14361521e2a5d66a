/*
 * Shows its image centred and gives HintText to a ToolTip it owns, which it disposes along with
 * itself.
 */
using System;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>Small information image that shows its HintText as a tooltip while the mouse is over it.</summary>
    public class DGInfoImage : PictureBox
    {
        private readonly ToolTip _tip = new ToolTip();
        private string _sHintText = "";

        public DGInfoImage()
        {
            SizeMode = PictureBoxSizeMode.CenterImage;
        }

        public string HintText
        {
            get { return _sHintText; }
            // Null becomes "", so the getter never returns null, and each set registers the new
            // tooltip text at once.
            set { _sHintText = value ?? ""; _tip.SetToolTip(this, _sHintText); }
        }

        public int InitialPopupDuration
        {
            get { return _tip.AutoPopDelay; }
            // AutoPopDelay is the time in milliseconds that the tooltip stays shown while the
            // mouse rests on the control.
            set { _tip.AutoPopDelay = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // The ToolTip is disposed only on an explicit Dispose, not on the finalizer path.
            if (disposing)
                _tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
