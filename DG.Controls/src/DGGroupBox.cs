/*
 * Group box that, on each resize with AutoSize on and non-empty text, grows to at least the
 * measured caption size plus 20 by 10 pixels; it never shrinks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Common.Utils.Drawing;

namespace DG.Controls
{
	public class DGGroupBox : GroupBox
	{
		protected override void OnResize(EventArgs e)
		{
			if(Text.Length>0 && this.AutoSize)
			{
				Size szNeeded;
				using(Graphics g=this.CreateGraphics()) szNeeded=g.MeasureString(Text,this.Font).ToSize();
				szNeeded.Width=szNeeded.Width+20;
				szNeeded.Height=szNeeded.Height+10;
				if(this.Width<szNeeded.Width) this.Width=szNeeded.Width;
				if(this.Height<szNeeded.Height) this.Height=szNeeded.Height;
			}
			base.OnResize (e);
		}

	}
}
