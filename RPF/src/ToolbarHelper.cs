/*
 * Lets a form's ToolStrip switch between showing and hiding its item captions. Init saves each
 * item's text and blanks it if labels are off, and MenuClicked flips the state by blanking or
 * restoring the saved captions. A right mouse click on the strip opens a popup and then calls
 * MenuClicked. The _tb property ties the strip to its MouseDown handler, so assigning null
 * detaches the handler.
 */
using System;
using System.Windows.Forms;
using DG;
namespace RPF
{
	internal class ToolbarHelper
	{
		private const string ME_NAME = "ToolbarHelper";

		private string[] _btnStrings;

		private Form _frmParent;

		private bool _bShowText;

		private ToolStrip _m_tb;
		/// <summary>
		/// Assigning a different strip moves the MouseDown subscription from the old strip to the
		/// new one. Assigning the same strip again does nothing, so the handler is never attached
		/// twice.
		/// </summary>
		private ToolStrip _tb
		{
			get
			{
				return _m_tb;
			}
			set
			{
				if (object.ReferenceEquals(_m_tb, value) == false)
				{
					if (_m_tb != null)
					{
						_tb.MouseDown -= _tb_MouseDown;
					}
					_m_tb = value;
					if (_m_tb != null)
					{
						_tb.MouseDown += _tb_MouseDown;
					}
				}
			}
		}

		public void Init(Form frmParent, ToolStrip tb, bool bShowText)
		{
			int iCtr = 0;

			_tb = tb;
			_frmParent = frmParent;
			_bShowText = bShowText;

			// Get original button text from the buttons
			_btnStrings = new string[_tb.Items.Count + 1];
			// Captions are saved even when they stay visible, because MenuClicked restores them
			// from this array. Init must therefore run before MenuClicked.
			for (iCtr = 0; iCtr < _tb.Items.Count; iCtr++)
			{
				_btnStrings[iCtr] = _tb.Items[iCtr].Text;
			}

			// This hides the button text
			if (!_bShowText)
			{
				for (iCtr = 0; iCtr < _tb.Items.Count; iCtr++)
				{
					_tb.Items[iCtr].Text = "";
				}
			}

			_frmParent.PerformLayout();
		}

		public bool IsTextShown()
		{
			return _bShowText;
		}

		public void Dispose()
		{
			// Free resources
			_frmParent = null;
			_tb = null;
		}

		~ToolbarHelper()
		{
			try
			{
				Dispose();
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		public void MenuClicked()
		{
			int iCtr = 0;

			// hide text
			for (iCtr = 0; iCtr < _tb.Items.Count; iCtr++)
			{
				if (_bShowText)
				{
					_tb.Items[iCtr].Text = "";
				}
				else
				{
					_tb.Items[iCtr].Text = _btnStrings[iCtr];
				}
			}

			_bShowText = !_bShowText;
			_tb.Refresh();
			_frmParent.PerformLayout();
		}

		private void _tb_MouseDown(Object eventSender, MouseEventArgs eventArgs)
		{
			DG.Utils.UI.PopupMenu objPopup = null;

			try
			{
				objPopup = new DG.Utils.UI.PopupMenu();
				objPopup.Init((Control)this._frmParent);

				if (eventArgs.Button == MouseButtons.Right)
				{
					if (_bShowText)
					{
						objPopup.AddPopUpItem("Hide Text Labels", "HIDE");
					}
					else
					{
						objPopup.AddPopUpItem("Show Text Labels", "SHOW");
					}
					// The key the popup returns is not inspected. MenuClicked runs once this call
					// returns, toggling the labels.
					objPopup.ShowPopupMenuAndReturnKey(eventArgs.X, eventArgs.Y);
					MenuClicked();
				}
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}
	}
}
