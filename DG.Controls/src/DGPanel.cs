using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DG.Controls
{
	/// <summary>
	/// Panel that can be "hidden" with MaintainSpace while keeping its place in the layout. It
	/// stays visible underneath and is covered by a spacer control painted in the parent's color.
	/// </summary>
	public class DGPanel: Panel
	{
		//Private Members
		//****************************************
		private String _SpacerName = "_Spacer_";
		private Size _SizeOriginal;
		private Color _BGColorOriginal;
		private bool _bInvisible;
		private BorderStyle _BorderOriginal;
		private bool _bMaintainSpace;
		private bool _bForwardMouseEvents;
		private bool _bVisibleRequested = true;
		//********************************
		//********************************

		#region Public Members
		#region Constructors
		public DGPanel()
		{
		}
		#endregion

		#region Public Properties
		[Browsable(true),
			System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool ForwardMouseEvents
		{
			get { return _bForwardMouseEvents; }
			set { _bForwardMouseEvents = value; }
		}
		#endregion

		#region Public Property Overrides
		#endregion
		#endregion

		#region Protected Members
		#region Protected Methods
		[System.Diagnostics.DebuggerStepThrough()]
		protected override void WndProc(ref Message m)
		{
			if (_bForwardMouseEvents)
			{
				//WM_NCHITTEST
				if (m.Msg == 0x0084)
				{
					// -1 is HTTRANSPARENT, so mouse input over the panel's own surface goes to the
					// window below. Child controls still get their own hit tests.
					m.Result = (IntPtr)(-1);
					return;
				}
			}
			base.WndProc(ref m);
		}
		/// <summary>
		/// Takes the largest child height and the largest child width separately, not positions.
		/// For example, children 100x20 and 40x60, each with a margin of 3, under FixedSingle give
		/// (106+2) x (66+2) = 108x68.
		/// </summary>
		private Size GetMinimumSize()
		{
			int iMaxY = 0, iMaxX = 0, iCalcY = 0, iCalcX = 0, iBorder = 0;
			switch (base.BorderStyle)
			{
				case BorderStyle.FixedSingle :
					// Border allowance is added once to each dimension.
					iBorder = 2;
					break;
				case BorderStyle.Fixed3D :
					iBorder = 4;
					break;
				default :
					iBorder = 0;
					break;
			}

			//Height and Width are used rather than Top, Left, Bottom
			//because top and left get adjust with padding applied 
			//making it impossible to autosize to fit child controls

			foreach (Control ctl in Controls)
			{
				// Docked children size to the panel, so counting them would stop it from ever
				// shrinking.
				if (ctl.Dock == DockStyle.None)
				{
					iCalcY = ctl.Height + ctl.Margin.Top + ctl.Margin.Bottom;
					iCalcX = ctl.Width + ctl.Margin.Left + ctl.Margin.Right;
					if(iCalcY > iMaxY)
					{
						iMaxY = iCalcY;
					}
					if(iCalcX > iMaxX)
					{
						iMaxX = iCalcX;
					}
				}// end if not dock none
			}//end foreach
			return new Size(iMaxX + iBorder, iMaxY + iBorder);
		}
		private void AdjustPanelSpace()
		{
			if(!DesignMode)
			{
				MinimumSize = this.GetMinimumSize();
			}
		}
		protected override void SetVisibleCore(bool value)
		{
			// Keeps the panel's own visible setting, which base.Visible hides while the parent is not shown.
			_bVisibleRequested = value;
			base.SetVisibleCore(value);
		}
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			// Runs after every layout pass, so MinimumSize follows child size, margin and dock
			// changes.
			AdjustPanelSpace();
		}
		#endregion
		#region Public Property Overrides
		public new bool Visible
		{
			get
			{
				if(_bMaintainSpace)
				{
					// In this mode base.Visible stays true, so the flag alone gives the reported
					// state.
					return !_bInvisible;
				}
				else
				{
					return base.Visible;
				}
			}
			set
			{
				if(_bMaintainSpace)
				{
					// Equal means the request differs from the current state. With _bInvisible
					// true, value true means show.
					if (value == _bInvisible)
					{
						if (value)
						{
							_bInvisible = false;
							RemoveSpacer();
						}
						else
						{
							_bInvisible = true;
							AddSpacer();
						}
						this.AdjustPanelSpace();
					}
				}
				else
				{
					base.Visible = value;
				}
			}
		}

		public bool MaintainSpace
		{
			get
			{
				return _bMaintainSpace;
			}
			set
			{
				this._bMaintainSpace = value;
				if(_bMaintainSpace)
				{
					if(_bVisibleRequested)
					{
						// already showing so nothing to do here
					}
					else
					{
						//it's already hidden, so just insert the spacer
						base.Visible = true;
						// The control must stay base-visible so the spacer holds its space.
						_bInvisible = true;
						AddSpacer();
					}
				}
				else
				{
					if(_bInvisible)
					{
						//remove the spacer and turn this thing back on		
						_bInvisible = false;
						// Restores the stashed size, border and color before the real hide.
						RemoveSpacer();
						base.Visible = false;
					}
					else
					{
						//nothing to do here
					}
				}
			}
		}

		public new BorderStyle BorderStyle
		{
			get
			{
				// While the spacer is in, the real border is None. The stashed style is reported,
				// and the setter stores it for RemoveSpacer.
				if(_bInvisible)
				{
					return this._BorderOriginal;
				}
				else
				{
					return base.BorderStyle;
				}
			}
			set
			{
				if(!_bInvisible)
				{
					base.BorderStyle = value;
				}
				this._BorderOriginal = value;
				AdjustPanelSpace();
			}
		}
		#endregion
		#endregion

		#region Private Methods
		private void RemoveSpacer()
		{
			Controls.RemoveByKey(_SpacerName);
			this.Size = _SizeOriginal;
			base.BorderStyle = this._BorderOriginal;
			this.BackColor = this._BGColorOriginal;
		}
		private void AddSpacer()
		{
			_SizeOriginal = this.Size;
			//Need to stash the original backgroudn color
			_BGColorOriginal = this.BackColor;
			_BorderOriginal = BorderStyle;
			SuspendLayout();
			base.BorderStyle = BorderStyle.None;
			Control oSpacer = new Control();
			// GetUniqueName also stores the chosen name in _SpacerName, which RemoveSpacer removes
			// by.
			oSpacer.Name = GetUniqueName(_SpacerName);
			oSpacer.Size = _SizeOriginal;
			oSpacer.Location = new Point(0,0);
			oSpacer.BackColor = GetBackColor();
			//need margin set to zero or the panel layout math is hosed when
			//the spacer gets inserted
			oSpacer.Margin = new System.Windows.Forms.Padding(0);
			Controls.Add(oSpacer);
			// Brought to the front so the spacer covers every child.
			oSpacer.BringToFront();
			// False: no immediate layout pass.
			ResumeLayout(false);
		}
		private String GetUniqueName(String sPossibleName)
		{
			Random rnd = new Random(System.DateTime.Now.Millisecond);
			// Checked against the parent's controls too, not just this panel's.
			if (!Controls.ContainsKey(sPossibleName) && !(Parent != null && Parent.Controls.ContainsKey(sPossibleName)))
			{
				_SpacerName = sPossibleName;
				return _SpacerName;
			}
			else
			{
				return GetUniqueName(_SpacerName + rnd.Next().ToString());
			}
		}
		private Color GetBackColor()
		{
			if (Parent != null)
			{
				// Matches only the named Transparent color; another zero-alpha color is used as
				// is. Ancestors are walked until one has a color, falling back to
				// SystemColors.Control.
				if (Parent.BackColor.Name == "Transparent")
				{
					//walk up the tree until we find some color to borrow
					return GetBackColor(Parent);
				}
				else
				{
					return Parent.BackColor;
				}
			}
			else
			{
				return SystemColors.Control; 
			}
		}
		private Color GetBackColor(Control ctl)
		{
			if(ctl != null)
			{
				if (ctl.BackColor.Name == "Transparent")
				{
					//walk up the tree until we find some color to borrow
					return GetBackColor(ctl.Parent);
				}
				else
				{
					return ctl.BackColor;
				}
			}
			else
			{
				return SystemColors.Control; 
			}
		}
		#endregion

		#region Private Event Handlers
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Removing first keeps a re-added child from being subscribed twice.
			e.Control.DockChanged -= new EventHandler(Control_DockChanged);
			e.Control.DockChanged += new EventHandler(Control_DockChanged);
			base.OnControlAdded (e);
		}
		private void Control_DockChanged(object sender, EventArgs e)
		{
			AdjustPanelSpace();
		}
		#endregion
	}
}
