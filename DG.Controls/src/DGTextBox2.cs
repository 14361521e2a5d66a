/*
 * Text box that, while EnableAutoSelect is true, selects all its text when it gains focus, becomes
 * read-only with a control-coloured background while disabled, and treats arrow, paging, Home and
 * End keys as input keys. It applies its theme style in the constructor and again on each theme
 * change event, and unsubscribes from that static event on dispose.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace DG.Controls
{
	public class DGTextbox2 : DGTextboxBase	
	{
		bool _bEnableAutoSelect = true;

		public DGTextbox2()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, true);
			SetThemeStyle();
			DGControlErrors.ThemeChanged += new EventHandler(DGControlErrors_ThemeChanged);
		}

		protected override void Dispose(bool disposing)
		{
			DGControlErrors.ThemeChanged -= new EventHandler(DGControlErrors_ThemeChanged);
			base.Dispose(disposing);
		}
		private	void DGControlErrors_ThemeChanged(object sender, EventArgs e)
		{
			SetThemeStyle();
		}
		private void SetThemeStyle()
		{
		}
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public bool	EnableAutoSelect 
		{
			get { return _bEnableAutoSelect; } 
			set { _bEnableAutoSelect = value; } 
		}
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			try
			{
				// SelectAll is posted with BeginInvoke so it runs after the enter handling
				// finishes; posting needs a created handle, hence the check.
				if (_bEnableAutoSelect && IsHandleCreated)
					BeginInvoke(new MethodInvoker(SelectAll));
			}
			catch (Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			try
			{
				// Read-only follows Enabled both ways, so enabling the box again restores editing.
				ReadOnly = !Enabled;
				BackColor = (Enabled) ? SystemColors.Window : SystemColors.Control;
			}
			catch (Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			bool bIsInputKey = true;
			// Navigation keys are always claimed so the box receives them instead of the form
			// using them to move focus.
			switch (keyData)
			{
				case Keys.PageUp:
				case Keys.Right:
				case Keys.Left:
				case Keys.PageDown:
				case Keys.Up:
				case Keys.Down:
				case Keys.Home:
				case Keys.End:
					bIsInputKey = true;
					break;
				default:
					// Return in a multiline box depends on _bAcceptsReturn; other keys use the base
					// result.
					if (Multiline && (keyData & Keys.Alt) == 0 && (keyData & Keys.KeyCode) == Keys.Return)
						bIsInputKey = _bAcceptsReturn;
					else
						bIsInputKey = base.IsInputKey(keyData);
					break;
			}
			return bIsInputKey;
		}
	}
}
