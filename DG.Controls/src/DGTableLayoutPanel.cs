/*
 * Table layout panel whose layout passes run only after EnableLayout(true); the flag starts false,
 * so a new instance skips all layout until then.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using static DG.Resources.Global;

namespace DG.Controls
{
	public class DGTableLayoutPanel : TableLayoutPanel, IDGLayoutControl
	{
		private	bool		_bLayoutEnabled;

		public void EnableLayout(bool bEnable)
		{
			_bLayoutEnabled = bEnable;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (_bLayoutEnabled)
				base.OnLayout(levent);
		}
}
}
