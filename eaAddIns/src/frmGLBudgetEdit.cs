/*
 * Shows and edits one GL budget (number, name, active flag) and also handles two commands for
 * other forms: "Details" opens a list of the budget's detail rows, and "BudgetSetup" runs a setup
 * dialog and then shows those details. ObjectLoad builds a CoGLBudget from _iID, ObjectToScreen
 * copies it into the controls and sets the caption by open mode, ScreenToObject checks the input
 * and copies it back, and ObjectSave persists it. ScreenValidateAndSave runs these in that order.
 * OK saves and hides the form; Apply saves and reloads a blank budget. Typing in the number box
 * sets _blnBudgetChanged, which decides whether the duplicate-number query runs.
 */
using System;
using System.Windows.Forms;
using DG.Utils;
using DG.Utils.UI;
using static DG.Utils.Consts;
using DG.EA.UI;
using DG.DB.Utils;
using Resource = DG.Resources;
using DG.Resources;
using DG.DB;

namespace eaAddIns
{
	internal partial class frmGLBudgetEdit : DGFormEntity, DG.EA.UI.IFormEx
	{
		#region Form Capabilities
		
		private const string ME_NAME = "frmGLBudgetEdit";
		
		private DG.EA.UI.clsFormEXInterface _oFormEx = null;

		public static int GetFormCaps()
		{
			// Mask that GetFormCapsEx hands to AssignFormCapsByMask and also returns.
			return 295;
		}

		public static int GetFormCapsEx(DG.Utils.UI.CoOtherFormCaps objOtherFormCaps, DG.Utils.UI.CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
		{
			CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
			objOtherFormCaps.AddSeparator();
			// The keys "Details" and "BudgetSetup" must match the case labels in OtherCommand, or
			// the menu items do nothing.
			objOtherFormCaps.Add("Details", Strings.ControlStringGet(ME_NAME, "Details", "FormCaps_Text"), "SalesInvoices", Strings.ControlStringGet(ME_NAME, "Details", "FormCaps_ToolTip"), CoOtherFormCaps.enmFormCapsAppliesTo.fcRecordSelected);
			objOtherFormCaps.AddSeparator();
			objOtherFormCaps.Add("BudgetSetup",  Strings.ControlStringGet(ME_NAME, "BudgetSetup", "FormCaps_Text"),"CreateList", Strings.ControlStringGet(ME_NAME, "AutomaticallySetUpDetailsForTheSelectedBudget", "FormCaps_ToolTip"), CoOtherFormCaps.enmFormCapsAppliesTo.fcRecordSelected);

			return GetFormCaps();
		}
		
		public override int OtherCommand(DGFormBase frmParent, string strKey, int lItemID)
		{
			int functionReturnValue = 0;
			// Stored so Details can use it as the owner when it shows the list modally.
			_frmParent = frmParent;
			
			switch (strKey)
			{
				case "Details":
					return Details(frmParent, lItemID);
				case  "BudgetSetup":
					// With no record selected, BudgetSetup only warns and the method returns 0.
					if (lItemID > 0)
					{
						return BudgetSetup(frmParent, lItemID);
					}
					else
					{
						DGMessagebox.Show(Strings.MessageStringGet(ME_NAME,"YouMustSelectABudgetToSetup"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					
					break;
			}
			return functionReturnValue;
		}
		
		
		public int Details(DGFormBase frmParent, int lItemID)
		{
			int functionReturnValue = 0;
			
			DG.DB.Utils.Core.CheckRights("GLBudgets", DG.DB.Utils.Core.CO_RIGHTS_ENUM.coRIGHTS_VIEW);
			
			frmListModalEz frmDetails = new frmListModalEz();
			// Loads the budget so its number and name can go into the list caption below.
			_iID = lItemID;
			ObjectLoad();
			
			clsFormInitParam prm = new clsFormInitParam();
			prm.ControlName = "lkupBudget";
			prm.ControlType = 1;
			prm.ParamType = 1;
			prm.Value = lItemID;
			prm.SourceControlName = "";
			prm.FormID = 0;
			
			frmDetails.RefreshListOnLoad = true;
			frmDetails.ShowInTaskbar = true;
			frmDetails.ShowExtendedFormCaps = true;
			// The list is filtered to rows with p.BudgetID equal to lItemID, and prm passes
			// lItemID as the value for the control named lkupBudget. For number "B1" and name
			// "Main", the caption ends in " [B1 : Main]".
			frmDetails.Init(this, "GL_BUDGET_DETAILS", Strings.StringGet(ME_NAME, "BudgetDetailsFor") + " [" + _oBudget.BudgetNumber + " : " + _oBudget.BudgetName + "]", "p.BudgetID = " + lItemID.ToString(), "", prm);
			
			frmDetails.ShowDialog(_frmParent);
			DG.Utils.UI.FormManager.FormUnload(frmDetails);
			frmDetails = null;
			return functionReturnValue;
		}
		
		public int BudgetSetup(DGFormBase frmParent, int lItemID)
		{
			int functionReturnValue = 0;
			
			DG.DB.Utils.Core.CheckRights("GLBudgets", DG.DB.Utils.Core.CO_RIGHTS_ENUM.coRIGHTS_UPDATE);

			frmGLBudgetSetup frmDetails = new frmGLBudgetSetup();
			frmDetails.Init(lItemID);

			frmDetails.ShowDialog();
			// Any result other than Cancel opens the detail list, so the rows the setup produced
			// can be seen.
			if (frmDetails.DialogResult != DialogResult.Cancel)
			{
				Details(frmParent, lItemID); // Displays the results of the wizard
			}
			
			DG.Utils.UI.FormManager.FormUnload(frmDetails);
			return functionReturnValue;
		}
		
		
		public override DGFormBase NewInstance
		{
			get
			{
				return new frmGLBudgetEdit();
			}
		}
		
		public override bool SupportsReuse
		{
			get
			{
				return true;
			}
		}
		#endregion
		
		

		public int GetHelpContextID // Returns the help context ID of the form
		{
			get
			{
				return (int)DG.Utils.UI.HelpSystem.ContextIDs.cidFormGLBudgetEdit;
			}
		}

		public DG.EA.UI.clsFormEXInterface Ex
		{
			get
			{
				// Created on first use; OpenMode is copied on every get, so it always matches the
				// form's current mode.
				if (_oFormEx == null)
				{
					_oFormEx = new DG.EA.UI.clsFormEXInterface();
					_oFormEx.Init(DG.DB.Utils.enmFormTasks.ftCFGGLBudgets);
				}
				_oFormEx.OpenMode = _enmOpenMode;
				return _oFormEx;
			}
		}

		/// <summary>
		/// Set by txtBudget_TextChanged and cleared at the end of ObjectToScreen and after a
		/// passing duplicate check, so only the user's edits make ScreenToObject query for
		/// duplicates.
		/// </summary>
		private bool _blnBudgetChanged;
		private CoGLBudget _oBudget;
		
		public override void FormInitOnce()
		{
			// Actions to be performed just once on first opening the form
			Icon = Resource.Images.IconGet(ME_NAME, "ico1EA");
		}
		
		protected override string[] SecuredObjectGet()
		{
			string[] functionReturnValue = new string[] {"GLBudgets"};
			return functionReturnValue;
		}
		
		private void SetMultiAdd(bool bMultiAdd)
		{
			
			cmdApply.Visible = bMultiAdd;
		}
		
		protected override void ObjectLoad()
		{
			
			// An IDNull id gives an empty budget for adding; any other id loads the stored record.
			if (_iID != DG.DB.Utils.Basic.IDNull)
			{
				_oBudget = new CoGLBudget();
				_oBudget.Load(_iID);
			}
			else
			{
				_oBudget = new CoGLBudget();
			}
		}
		
		protected override void ObjectToScreen()
		{
			
			switch (_enmOpenMode)
			{
				case DialogOpenMode.coAddNew:
					Forms.DisableControlsOnForm(this, true);
					// The Apply button is shown only when adding in multi-add mode; every other
					// mode hides it.
					SetMultiAdd(_bMultiAdd);
					break;
					
				case DialogOpenMode.coEdit:
				case DialogOpenMode.coDelete:
				case DialogOpenMode.coIdle:
					Forms.DisableControlsOnForm(this, true);
					SetMultiAdd(false);
					break;
			}
			
			txtBudget.Text = _oBudget.BudgetNumber;
			txtDescription.Text = _oBudget.BudgetName;
			chkActive.Checked = _oBudget.Active;
			
			// Setting txtBudget.Text above raises TextChanged and sets the flag, so it must be
			// cleared after the controls are filled.
			_blnBudgetChanged = false;

			switch (_enmOpenMode)
			{
				case DialogOpenMode.coAddNew:
					Text = Strings.StringGet(ME_NAME, "NewBudget");
					break;

				case DialogOpenMode.coEdit:
					Text = Strings.StringGet(ME_NAME, "EditBudget");
					break;

                // View mode is absent from the first switch; here it sets the caption and disables
                // the controls. Delete and idle modes keep the current caption.
                case DialogOpenMode.coView:
                    Text = Strings.StringGet(ME_NAME, "ViewBudget");
                    Forms.DisableControlsOnForm(this);
					break;
			}
		}
		
		protected override bool ObjectSave()
		{
			
			_oBudget.Save();
			return true;
		}
		
		protected override void ObjectPostSave()
		{
			// Replaces the _iID value stored in ScreenValidateAndSave, so a newly added budget
			// reports the id it was saved under.
			_iIDLastAdded = _oBudget.ID;
		}
		
		protected override bool EntityDelete()
		{
			string argstrTitle = Strings.StringGet(ME_NAME, "AreYouSure");
			string strItemName = Strings.StringGet(ME_NAME, "Record");

			// The record is deleted by _iID only on Yes; No returns false and nothing changes.
			if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME,"AreYouSureYouWantToDeleteTheItemnameItemtext", strItemName, _oBudget.BudgetNumber + " : " + _oBudget.BudgetName), argstrTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_oBudget.Delete(_iID);
				return true;
			}

			return false;
		}
		
		private void cmdApply_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				ScreenValidateAndSave(true);
			}
			catch (System.Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		
		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				// Cleared so the caller sees that no record was added.
				_iIDLastAdded = DG.DB.Utils.Basic.IDNull;
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (System.Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		
		private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				if (ScreenValidateAndSave(false))
				{
					FormManager.FormHide(this, DialogResult.OK);
				}
			}
			catch (System.Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		
		protected override bool ScreenToObject()
		{
			CFieldRequired ctlRequired = new CFieldRequired();
			ctlRequired.AddControl(txtBudget, lblBudget);
			ctlRequired.AddControl(txtDescription, lblDescription);

			// Both number and name are required; if either is empty, nothing is checked or copied
			// further.
			if (!ctlRequired.CheckRequiredControls())
			{
				return false;
			}


			if (_blnBudgetChanged)
			{
				// Looks for another GLBudgets row with the same number, leaving out this record's
				// own id. If one is found, the save stops and focus goes back to the number box.
				// The flag stays set, so the next attempt checks again.
				if (DG.DB.Connection.GetSingleDBValueNZInt("BudgetID", "GLBudgets", "BudgetNumber=" + DG.DB.Utils.Basic.SQLQuotedString(txtBudget.Text) + " AND BudgetID <> " + _iID.ToString()) != DG.DB.Utils.Basic.IDNull)
				{
					DGMessagebox.Show(Strings.MessageStringGet(ME_NAME,"ThisBudgetIsAlreadyInUse"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txtBudget.Focus();
					return false;
				}
				else
				{
					_blnBudgetChanged = false;
				}
			}


			_oBudget.BudgetNumber = txtBudget.Text;
			_oBudget.BudgetName = txtDescription.Text;
			_oBudget.Active = chkActive.Checked;


			return true;
		}
		
		protected virtual bool ScreenValidateAndSave(bool bApplyClicked)
		{
			
			
			try
			{
				
				
				Cursor.Current = Cursors.WaitCursor;
				if (!ScreenToObject())
				{
					return false;
				}
				
				if (!ObjectSave())
				{
					return false;
				}
				
				
				// For a new record this is still IDNull; ObjectPostSave then overwrites it with
				// the saved id.
				_iIDLastAdded = _iID;
				
				try
				{
					ObjectPostSave();
				}
				catch (System.Exception exc)
				{
					// A failure here is shown to the user, but the save has already happened and
					// still counts as a success.
					ErrMod.DisplayError(exc);
				}
				
				if (bApplyClicked)
				{
					// Resets to a blank budget so the next one can be entered. _enmOpenMode is not
					// changed here, and ObjectToScreen clears _blnBudgetChanged.
					_iID = DG.DB.Utils.Basic.IDNull;
					ObjectLoad();
					ObjectToScreen();
				}
				
				return true;
			}
			finally
			{
				// Runs on every exit path, including the early false returns and exceptions, so
				// the wait cursor is always reset.
				Cursor.Current = Cursors.Default;
			}
		}

		private void txtBudget_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				_blnBudgetChanged = true;
			}
			catch (System.Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		private void FormTerminate()
		{
			// Called once from Dispose, which guards it with bTerminateCalled_Dispose; it drops
			// the parent reference and clears the lazily created Ex helper.
			_frmParent = null;
			if (_oFormEx != null)
			{
				_oFormEx.Clear();
				_oFormEx = null;
			}
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void Localize()
		{
			try
			{
				// Runs from the constructor after InitializeComponent, so every control it sets
				// already exists; LocalizeCommit in finally runs even if a lookup throws.
				Resource.Global.LocalizeInit(ME_NAME, this);

				chkActive.Text = Strings.ControlStringGet(ME_NAME, "Active", chkActive);
				Text = Strings.ControlStringGet(ME_NAME, "NewBudget", this);
				cmdApply.Text = Strings.ControlStringGet(ME_NAME, "Apply", cmdApply);
				cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.soDecode);
				lblBudget.Text = Strings.ControlStringGet(ME_NAME, "BudgetNumber", lblBudget, Ops.soStripQuotes);
				lblDescription.Text = Strings.ControlStringGet(ME_NAME, "BudgetName", lblDescription, Ops.soStripQuotes);
				cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.soDecode);
			}
			finally
			{
				DG.Resources.Global.LocalizeCommit(this);
			}
		}

		private void frmGLBudgetEdit_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{

			// KeyPreview is on, so keys pressed in any child control reach this handler with the
			// form's help context id.
			DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.cidGLBudgetEdit);
		}
	}
}
