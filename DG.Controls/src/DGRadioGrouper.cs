using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace DG.Controls
{
	/// <summary>
	/// Adds GroupID to DGRadioButton and takes over checking for every registered button.
	/// </summary>
	[ProvideProperty("GroupID", typeof(DGRadioButton))]
	public class DGRadioGrouper : Component, IExtenderProvider
	{
		private class Props
		{
			public DGRadioButton btn;
			public int GroupID;
		}
		Dictionary<DGRadioButton, Props> _buddies = new Dictionary<DGRadioButton, Props>();
		public bool CanExtend(object extendee)
		{
			return (extendee is DGRadioButton && !(extendee is DGRadioGrouper));
        }
		public void SetGroupID(DGRadioButton btn, int ID)
		{
			Props p;
			if (_buddies.TryGetValue(btn, out p))
			{
				p.GroupID = ID;
			}
			else
			{
				p = new Props();
				p.GroupID = ID;
				p.btn = btn;
				btn.PreClick += new System.EventHandler(btn_Buddy_PreClick);
				// Checking is done in btn_Buddy_PreClick.
				btn.AutoCheck = false; //can'thandle the autocheck protocol, so we have to move this responsibility
				_buddies.Add(btn, p);
			}
		}
		public int GetGroupID(DGRadioButton btn)
		{
			Props p;
			if (_buddies.TryGetValue(btn, out p))
			{
				return p.GroupID;
			}
			else
			{
				// Unregistered buttons read as 0, the same as ungrouped.
				return 0;
			}
		}
		bool _bProtect = false;
		/// <summary>
		/// A click on an unchecked button checks it and unchecks either its positive group anywhere
		/// on the form, or group-0 buttons with the same parent. CheckedChanged fires only once all
		/// are set, for every affected button.
		/// </summary>
		private void btn_Buddy_PreClick(object sender, System.EventArgs e)
		{
			if (!_bProtect)
			{
				DGRadioButton btn = (DGRadioButton)sender;
				Props propsThis;
				if (!_buddies.TryGetValue(btn, out propsThis)) { return; }
				try
				{
					// Guards against re-entry through the fired events.
					_bProtect = true;
					if (!btn.Checked)
					{
						List<DGRadioButton> checkedBtns = new List<DGRadioButton>();
						btn.CheckedSetProtected(true);
						checkedBtns.Add(btn);
						foreach (KeyValuePair<DGRadioButton, Props> BTNPRO in _buddies)
						{
							if (!btn.Equals(BTNPRO.Value.btn))
							{
								if (propsThis.GroupID > 0 && propsThis.GroupID == BTNPRO.Value.GroupID)
								{
									//this and the button being clicked belong to the sme camp
									BTNPRO.Value.btn.CheckedSetProtected(false);
									checkedBtns.Add(BTNPRO.Value.btn);
								}
								else
								{
									if (propsThis.GroupID == 0 && BTNPRO.Value.GroupID == 0 && BTNPRO.Value.btn.Parent == btn.Parent)
									{
										BTNPRO.Value.btn.CheckedSetProtected(false);
										checkedBtns.Add(BTNPRO.Value.btn);
									}
								}
							}// end if not the button in question
						}//end foreach
						//fire the click events for all the buttons affected
						foreach (DGRadioButton b in checkedBtns)
						{
							b.FireCheckedChanged();
						}
					}// end if we are already checked, do nothing....
				}
				finally { _bProtect = false; }
			}
		}
    }
}
