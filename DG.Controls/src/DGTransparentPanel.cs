/*
 * Panel whose window gets the WS_EX_TRANSPARENT extended style and paints no background, so
 * whatever lies behind it shows through.
 */
using System.Windows.Forms;

namespace DG.Controls
{
    public class DGTransparentPanel : DGPanel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= (int)DGTransparentPictureBox.WindowExStyles.WS_EX_TRANSPARENT;
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //NOTE: Don't call base.
        }
    }
}
