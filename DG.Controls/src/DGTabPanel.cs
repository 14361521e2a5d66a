using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DG.Controls
{
	/// <summary>
	/// This class represents a panel that will appear as a child on a tab page. The tab page should be kept as small
	/// as possible to avoid bringing in controls from adjacent tab pages. So, it is desirable to set the AutoSize property
	/// on the tab page to true. Then, the contents from this panel will control the size of the tab page. Note that there
	/// can only be one such panel on a tab page and it must be the first child of the tab page.
	/// </summary>
	public class DGTabPanel : DGPanel
	{
		/// <summary>
		/// The panel must have an AutoSize value (that is, the value assigned with this class) of false for layout purposes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public	override bool AutoSize { get { return false; } set { base.AutoSize = false; } }

		/// <summary>
		/// The AutoSizeMode is passed through to the base panel and hidden from the designer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public override AutoSizeMode AutoSizeMode { get { return base.AutoSizeMode; } set { base.AutoSizeMode = value; } }

		/// <summary>
		/// The dock style for a TabPanel is always DockStyle.None. Filling the parent tab page is handled in the OnLayout
		/// function outside of the normal .Net layout process.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public override DockStyle Dock { get { return DockStyle.None; } set { base.Dock = DockStyle.None; } }

		/// <summary>
		/// The parent must be a TabPage.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnParentChanged(EventArgs e)
		{
			try
			{
				base.OnParentChanged(e);
				// The error goes through DGControlErrors instead of propagating, so the control
				// stays on the wrong parent.
				if (Parent != null && !(Parent is TabPage))
					throw new ApplicationException("This control can only be used as the first child of a tab page");
			}
			catch (Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}
		protected override void OnLayout(LayoutEventArgs levent)
		{
			try
			{
				// Get the prefered (default) size for this panel
				base.AutoSize = true;
				base.OnLayout(levent);
				base.AutoSize = false;

				// Now, make it as small as we can, but still containing this panel
				if (Parent != null)
				{
					Size szOld = Size;
					// Fitting to the tab page happens here instead of through docking, since Dock
					// always stays None.
					Utils.SizeToFillParent(this);
                    // A second layout pass runs only when the size changed, so a stable size does
                    // not loop.
                    if (Size != szOld)
                    {
                        // If anything changed, call OnLayout for this object again since it changes the layout of the child controls
                        base.OnLayout(levent);

                        foreach (Control ctl in Controls)
                        {
                            // Docked children are laid out again because their area changed;
                            // undocked ones keep their bounds.
                            if (ctl.Dock != DockStyle.None)
                                ctl.PerformLayout();
                        }
                    }
				}
			}
			catch (Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}
	}
}
