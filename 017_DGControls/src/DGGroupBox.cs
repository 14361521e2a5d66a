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
			// The box only grows, never shrinks, to fit the caption plus 20 px width and 10 px
			// height. For example, text measuring 80x13 needs at least 100x23.
			if(Text.Length>0 && this.AutoSize)
			{
				Size size1;
				using(Graphics g=this.CreateGraphics()) size1=g.MeasureString(Text,this.Font).ToSize();
				size1.Width=size1.Width+20;
				size1.Height=size1.Height+10;
				if(this.Width<size1.Width) this.Width=size1.Width;
				if(this.Height<size1.Height) this.Height=size1.Height;
			}
			base.OnResize (e);
		}

	}
}
