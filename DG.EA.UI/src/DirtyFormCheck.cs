using System;
using DG.Utils;
using DG.Utils.UI;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DG.Controls;
using System.Collections.Generic;
using DG.Controls.CustomLists;
using static DG.Utils.Consts;
using System.Drawing;

namespace DG.EA.UI
{

    //=========================================================

    /// <summary>
    /// Monitors for changes so that the OK and Cancel buttons are activated when there is a change pending.
    /// </summary>
    public class DirtyFormCheck
    {

		private const string ME_NAME = "DirtyFormCheck";
		
		private ArrayList _colFirstTimeIn = null;
		private ArrayList _colForCheckingChanges = null;
		private bool _blnDirty = false;

		private DGFormBase _frm;
		private Button _cmdOK;
		private Button _cmdCancel;

		private System.Windows.Forms.Panel _fraMsg;
		private DialogOpenMode _enmOpenMode = DialogOpenMode.eUnknown;
		
		private bool _bDontCheckListView = false;
		

        //-------------
        /// <summary>Stores the form, buttons and message frame to be monitored
        /// </summary>
        public void Init(DGFormBase frm, Button cmdOK, Button cmdCancel, System.Windows.Forms.Panel fraMsg)
        {
            
            this._frm = frm;
			this._cmdOK = cmdOK;
			this._cmdCancel = cmdCancel;
			
			// A null frame leaves any earlier frame in place instead of clearing it.
			if (fraMsg != null)
            {
                this._fraMsg = fraMsg;
            }

            this._blnDirty = false;
			if (cmdOK != null)
				_cmdOK.Enabled = false;
			if (cmdCancel != null)
				_frm.AcceptButton = _cmdCancel;
        }

		public void Init(DGFormBase frm, Button cmdOK, Button cmdCancel) {
            Init(frm, cmdOK, cmdCancel, null);
        }
        public void Init(DGFormBase frm, Button cmdOK)
        {
            Init(frm, cmdOK, null, null);
        }
        public void Init(DGFormBase frm)
        {
            Init(frm, null);
        }

		//-----------------
		private ArrayList GetControlValuesOnForm(bool bDontCheckListView)
		{
			ArrayList colRetVal = null;
			Object sText = null;
			
			if (this._frm != null)
			{
				try
				{
					colRetVal = new ArrayList();

					Dictionary<string, Control> ctrls = DG.Utils.UI.Forms.GetNestedControlsOnForm(_frm);
					foreach (KeyValuePair<string, Control> thisItem in ctrls) {
						Control oControl = thisItem.Value;
						// Controls inside _oAttributeInnerControls are left out of the snapshot. A
						// top-level control with no parent would throw here; the catch then
						// returns only a partial list.
						if (oControl.Parent.Name != "_oAttributeInnerControls") {
							if (oControl is TextBox || oControl is System.Windows.Forms.ComboBox) {
								// Each entry is "name-->:value", for example "txtAmt-->:12.50", so
								// comparing strings compares both the control and its value.
								sText = oControl.Name + "-->:" + oControl.Text;
								colRetVal.Add(sText);
							} else if (oControl is DGLookup) {
								sText = oControl.Name + "-->:" + ((DGLookup)oControl).ID;
								colRetVal.Add(sText);
							} else if (oControl is DGDateTimePicker) {
								sText = oControl.Name + "-->:" + ((DGDateTimePicker)oControl).GetDatePickerValue();
								colRetVal.Add(sText);
							} else if (oControl is DateTimePicker) {
								sText = oControl.Name + "-->:" + ((DateTimePicker)oControl).Value;
								colRetVal.Add(sText);
							} else if (oControl is CheckBox) {
								sText = oControl.Name + "-->:" + ((CheckBox)oControl).Checked;
								colRetVal.Add(sText);
							} else if (oControl is RadioButton) {
								sText = oControl.Name + "-->:" + ((RadioButton)oControl).Checked;
								colRetVal.Add(sText);
							} else if (oControl is DGCalc) {
								sText = oControl.Name + "-->:" + ((DGCalc)oControl).Value;
								colRetVal.Add(sText);
							} else if (oControl is CustomList && !bDontCheckListView) {
								sText = oControl.Name + "-->:" + ((CustomList)oControl).Rows.Count;
								colRetVal.Add(sText);
								// This uses the control's ToString, not its Name, as the prefix;
								// it is the same in both snapshots, so comparisons still match.
								sText = oControl + "_Rows-->:";
								for (int i = 0; i < ((CustomList)oControl).Rows.Count; i++) {
									for (int j = 0; j < ((CustomList)oControl).Columns.Count; j++) {
										sText = Convert.ToString(sText)
													+ oControl.Name + ":RowField:" + i + ":" + j + "-->:" + ((CustomList)oControl).Rows[i].Fields[j].Text;
									}
									sText = Convert.ToString(sText) + oControl.Name + ":RowChecked" + i + "-->:" + ((CustomList)oControl).Rows[i].Checked;
								}
								colRetVal.Add(sText);
							}
						}
					}
					
					// Sorting makes the order fixed, so two snapshots line up by index when the
					// controls are the same.
					colRetVal.Sort();
				
				} catch (Exception exc) {
					// On failure the partial list is still returned, not null.
					Console.WriteLine(exc.Message);
				}
			}
			return colRetVal;
		}

		//--------------------
		private ArrayList GetControlValuesOnForm()
		{
			return GetControlValuesOnForm(false);
		}
		
		//--------------------
		public bool CheckForDirty()
		{
			bool bRetVal = false;

			
			// Only CopyAdd compares snapshots; Add and Edit always count as dirty, and any other
			// mode never does.
			if (_enmOpenMode == DialogOpenMode.eCopyAdd)
			{
				//Get a copy of all of the controls on the form at this time
				this._colForCheckingChanges = this.GetControlValuesOnForm(this._bDontCheckListView);

				if (_colFirstTimeIn != null)
				{
		 			for (int i = 0; i < _colFirstTimeIn.Count; i++)
					{
                         // Assumes both snapshots are the same length; if controls were removed,
                         // this index runs past the end and throws.
                         bRetVal = !(_colFirstTimeIn[i].Equals(_colForCheckingChanges[i]));
                       
			            // Make sure we only keep //
						// checking until we find a difference //

						if (bRetVal){
                            break;
                        }
					}
				}
			}
			else if (_enmOpenMode == DialogOpenMode.eAdd) {
				bRetVal = true;

			} else if (_enmOpenMode == DialogOpenMode.eEdit) {
				bRetVal = true;
			}
				
			return bRetVal;
		}

		//-------
		private void OutputDifferenceForDebug(int iDex)
		{
			int i;
			int n;
			
			int iStart = iDex;
	        if (iDex > 2)
	        {
	            // Starts two entries before the first difference for context, but only when the
	            // index is above 2.
	            iDex = iDex - 2;
	        }

			n = Math.Min(_colFirstTimeIn.Count, _colForCheckingChanges.Count);
	 		for (i = iDex; i < n;i++)
			{
            }
		        

			if (_colFirstTimeIn.Count < _colForCheckingChanges.Count) {
				for (i = n; i < _colForCheckingChanges.Count ; i++) {
				}
		           
			} else if (_colFirstTimeIn.Count > _colForCheckingChanges.Count) {
				for (i = n; i < _colFirstTimeIn.Count; i++) {
				}
			}
		}
		
		//--------------
        public void DirtyStateReset(DialogOpenMode enmOpenMode)
        {
			DirtyStateReset(enmOpenMode, false);
		}
		public void DirtyStateReset(DialogOpenMode enmOpenMode, bool bDontCheckListView)
		{
			 // Reset the mode
			_enmOpenMode = enmOpenMode;
			_bDontCheckListView = bDontCheckListView;

			// The baseline snapshot is taken only for CopyAdd; other modes keep any earlier one
			// unused.
			if (_enmOpenMode == DialogOpenMode.eCopyAdd)
			{
				//This gets all of the data that may be edited within the form
				this._colFirstTimeIn = GetControlValuesOnForm(bDontCheckListView);
			}
			
            //Hid the dirty form messaging frame.
			if (_fraMsg != null)
				_fraMsg.Visible = false;

            //Clear the dirty bit flag so that we know changes have not yet been made.
            _blnDirty = false;

	        //When its a repeated add nothing is dirty so the Ok needs to be disabled
			if (_enmOpenMode == DialogOpenMode.eCopyAdd || _enmOpenMode == DialogOpenMode.eAddFromSearch)
			{
				if (_cmdOK != null)
					_cmdOK.Enabled = false;
				// Setting the accept button depends on Cancel existing, but it sets the form's
				// accept button, so _frm must be set.
				if (_cmdCancel != null)
					_frm.AcceptButton = _cmdCancel;

            } else {	            
	            //In either Edit, New mode the Ok needs to be enabled.
	            if (_cmdOK != null) {
					_cmdOK.Enabled = true;						
					_frm.AcceptButton = _cmdOK;
	            }
	        }
		}

		//--------
        public void SetButtonsAndFrame(bool blnDirty)
        {
			if (_frm != null)
			{
				//Have to test for for Dirty to Dirty transitions (otherwise pointless becuase it is always set to false)
				if (blnDirty == true)
            	{
     		    	//Once its dirty then always display OK and say dirty
	                if (_cmdOK != null)
						_cmdOK.Enabled = true;
					
					// Checks Cancel but sets the accept button to OK, which is null here if no OK
					// button was given.
					if (_cmdCancel != null)
						_frm.AcceptButton = _cmdOK;

					if (_fraMsg != null) {
						// The notice frame uses the system Info color each time it is shown.
						_fraMsg.BackColor = SystemColors.Info;
						_fraMsg.Visible = true;
					}

            	}
				//Have to test for false to false transitions
        		else
				{

					if (_cmdOK != null)
						_cmdOK.Enabled = false;
					if (_cmdCancel != null)
						_frm.AcceptButton = _cmdCancel;

					if (_fraMsg != null)
						_fraMsg.Visible = false;
				}
                
	        }
        }

		//-----------------------
		public DirtyFormCheck() : base()
		{
			try {
			} catch (Exception ex) {
                ErrMod.DisplayError(ex);
			}
		}
		//------------
		/// <summary> Releases the references to the form and its controls </summary>
		public void Dispose() {
			try {
				_frm = null;
				_cmdOK = null;
				_cmdCancel = null;
				_fraMsg = null;

			} catch (Exception ex) {
				ErrMod.DisplayError(ex);
			}
		}

		~DirtyFormCheck() {
			try {
				this.Dispose();
			} catch (Exception ex) {
				ErrMod.DisplayError(ex);
			}
		}

	}

}
