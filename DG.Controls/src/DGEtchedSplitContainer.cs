/*
 * Split container that draws a raised grip across a movable horizontal splitter and repaints on
 * every resize, because the grip spans the full width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DG.Controls
{
    public class DGEtchedSplitContainer : SplitContainer
    {
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // draw an etched grip on a movable horizontal splitter
            if (!this.IsSplitterFixed && this.Orientation == Orientation.Horizontal && this.SplitterWidth > 2)
            {
                // With SplitterDistance 100 and SplitterWidth 8, the grip's top edge is at 101 and
                // its bottom at 104, with light lines on the top and left and dark lines on the
                // bottom and right.
                int top = this.SplitterDistance + this.SplitterWidth / 2 - 3;
                int bottom = top + 3;
                int right = this.Width - 2;

                e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, top, right, top);
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, bottom, right, bottom);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, top, 0, bottom);
                e.Graphics.DrawLine(SystemPens.ControlDark, right, top, right, bottom);
            }
        }
    }
}
