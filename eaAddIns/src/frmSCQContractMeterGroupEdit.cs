/*
 * Edits one meter group of a service contract in a dialog: overage method, covered copies, rates,
 * distribution codes, an optional overage-cycle override and an optional base amount billed for
 * the group. Init picks the open mode, then ObjectLoad fetches or creates the group and
 * ObjectToScreen copies it to the controls. ScreenToObject copies the controls back on OK or
 * Apply. Between those, the event handlers keep two derived values in step: the covered-copies
 * base multiplier, worked out from the base and overage cycle lengths, and the base amount, which
 * equals rate per copy times covered copies times that multiplier. UpdateBaseRateMsg shows the
 * result in two info labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common = DG.Common.Utils;
using Env = DG.Environment;
using DG.EA.BL;
using DG.Utils.UI;
using DG.Controls;
using DG.Resources;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.EA.UI;

namespace eaAddIns{	
	public class frmSCQContractMeterGroupEdit:DGFormEntityChild, INavKeyEvents, IFormEx
	{	
		#region " Private Variables "
		/// <summary>
		/// Key passed to the string, image and localization helpers to find this form's resources.
		/// </summary>
		private const string ME_NAME = "frmSCQContractMeterGroupEdit";
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Created on first read of Ex and cleared in FormTerminate.
		/// </summary>
		private clsFormEXInterface _oFormEx;
		private const string FORM_KEY = @"Service\Contracts Equipment\";
		private CoSCQContract _oQContract;
		private CoSCQContractMeterGroup _oQContractMeterGroup;
		private bool _bLoading;
		
		/// <summary>
		/// Ratio between the base and overage billing cycles. CalculateBaseAmount and
		/// CalculateBaseRatePerCopy scale covered copies by it. SetCoveredCopiesBaseMultiplier sets
		/// it again whenever the cycle choice changes.
		/// </summary>
		private double _dblCoveredCopiesBaseMultiplier;
		/// <summary>
		/// Last base amount computed from the rate by UpdateBaseRateMsg. CalculateBaseRatePerCopy
		/// compares the edited amount with it to tell whether the user typed a new amount.
		/// </summary>
		private currency _cBaseAmount = 0;
		#endregion " Private Variables "
		
		/// <summary>
		/// Gives the form framework a fresh, uninitialised copy of this dialog.
		/// </summary>
		public override DGFormBase NewInstance
		{
            get 
            { return new frmSCQContractMeterGroupEdit(); }
        }
		#region " Initialization code (Do not modify) "
		public frmSCQContractMeterGroupEdit() : base()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion
		
		#region " C# additions to handle a stream of windows messages "
		/// <summary>
		/// Must be called before the form is shown. An invalid detail index always means add mode,
		/// whatever mode is passed in. Otherwise only ViewEditOnly is kept and every other mode
		/// becomes Edit.
		/// </summary>
		public void Init(frmSCQContractEdit frmParent, CoSCQContract oQContract, int nDetail, Consts.DialogOpenMode enmOpenMode)
		{
			_frmParent = frmParent;
			_oQContract = oQContract;
			_iDetailIndex = nDetail;
			
			if (nDetail == Consts.INDEX_INVALID)
			{
				_enmOpenMode = Consts.DialogOpenMode.AddNewValueFor;
			}
			else if (enmOpenMode == Consts.DialogOpenMode.ViewEditOnly)
			{
				_enmOpenMode = Consts.DialogOpenMode.ViewEditOnly;
			}
			else
			{
				_enmOpenMode = Consts.DialogOpenMode.Edit;
			}
			
			// ObjectLoad has to run first, because ObjectToScreen reads _oQContractMeterGroup.
			ObjectLoad();
			ObjectToScreen();
		}
		
		private void frmSCQContractDetail_Edit_KeyUp(System.Object eventSender, System.Windows.Forms.KeyEventArgs eventArgs)
		{
		}
		#endregion
		
		#region " IFormEx member functions"
		/// <summary>
		/// Navigation key events are forwarded to the form's own key-up handler.
		/// </summary>
		public void NavKeyUp(Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			frmSCQContractDetail_Edit_KeyUp(this, e);
		}
		#endregion
		
		/// <summary>
		/// Built lazily, so FormInitOnce and ObjectToScreen can use the lookups helper without a
		/// separate setup step.
		/// </summary>
		public clsFormEXInterface Ex
		{
			get 
			{
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(100004);
				}
				return _oFormEx;
			}
		}
		
		#region " Form subroutines and functions"
		/// <summary>
		/// One-time setup. It sets the icon and captions, binds each lookup to its list key, and
		/// fills the rounding combo with 0 to 2 decimal places. The default "2" is later
		/// overwritten by ObjectToScreen with the group's stored digits.
		/// </summary>
		public override void FormInitOnce()
		{
			try
			{
				//pick up ico
				this.Icon = Images.IconGet(ME_NAME, "ico1EA");
				//form localization
				Localize();
				
				Ex.LookupsHelper.Init(this);
				Ex.LookupsHelper.AddLookupControl(lkupOverageDistCode, "SC_CONT_OVG_TYPE_ACTIVE", false);
				Ex.LookupsHelper.AddLookupControl(lkupOverageMethod, "SC_OVERAGE_METHODS_ACTIVE", false);
				Ex.LookupsHelper.AddLookupControl(lkupBaseDistributionCode, "SC_CONT_BASE_DIST_ACTIVE", false);
				Ex.LookupsHelper.AddLookupControl(lkupOverageCycle, "SC_BILLCYCLE_ACTIVE", false);
				
				// Runs only after all four lookups are registered, so the final setup covers each
				// of them.
				Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
				
				cmbRoundBaseAmountTo.Items.Clear();
				cmbRoundBaseAmountTo.Items.Add("0");
				cmbRoundBaseAmountTo.Items.Add("1");
				cmbRoundBaseAmountTo.Items.Add("2");
				
				cmbRoundBaseAmountTo.Text = "2";
				
				return;
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		/// <summary>
		/// Drops the references to the parent, contract and group, and clears the Ex helper so it
		/// is rebuilt on next use.
		/// </summary>
		private void FormTerminate()
		{
			try
			{
				_frmParent = null;
				
				_oQContract = null;
				_oQContractMeterGroup = null;
				
				if (_oFormEx != null)
				{
					_oFormEx.Clear();
					_oFormEx = null;
				}
				return;
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		/// <summary>
		/// In add mode a blank group is created. Otherwise the group at _iDetailIndex is taken from
		/// the contract's ContractMeterGroups, so the index must be valid for that collection.
		/// </summary>
		protected override void ObjectLoad()
		{
			if (_iDetailIndex == Consts.INDEX_INVALID)
			{
				_oQContractMeterGroup = new CoSCQContractMeterGroup();
			}
			else
			{
				_oQContractMeterGroup = this._oQContract.ContractMeterGroups[_iDetailIndex];
			}
		}
		
		/// <summary>
		/// Fills the controls from the group, then sets mode-dependent state, the overage cycle
		/// lookup's filter and the override checkbox. It ends by recomputing the multiplier and the
		/// messages. Apply also runs it again for each new group.
		/// </summary>
		protected override void ObjectToScreen()
		{
			_bLoading = true;
			
			switch (_enmOpenMode)
			{
				case Consts.DialogOpenMode.AddNewValueFor :
					Forms.DisableControlsOnForm(this, true);
					break;
				case Consts.DialogOpenMode.Edit :
					Forms.DisableControlsOnForm(this, true);
					break;
			}
			
			txtOvgGroupName.Text = _oQContractMeterGroup.ContractMeterGroup;
			txtOvgGroupDesc.Text = _oQContractMeterGroup.Description;
			lkupOverageDistCode.ID = _oQContractMeterGroup.OverageTypeID;
			lkupOverageMethod.ID = _oQContractMeterGroup.OverageMethodID;
			lkupOverageMethod.SetIDFireLookupID(_oQContractMeterGroup.OverageMethodID);
			calcCoveredCopies.NumericValue = _oQContractMeterGroup.CoveredCopies;
			calcCreditRate.NumericValue = _oQContractMeterGroup.CreditRate;
			calcOverageRate.NumericValue = _oQContractMeterGroup.OverageRate;
			
			chkBillMeterGroupBaseAmount.Checked = _oQContractMeterGroup.BillMeterGroupBaseAmount;
			calcBaseRatePerCopy.NumericValue = _oQContractMeterGroup.BaseRatePerCopy;
			cmbRoundBaseAmountTo.Text = _oQContractMeterGroup.RoundBaseAmountDigits.ToString();
			calcBaseAmount.NumericValue = _oQContractMeterGroup.BaseAmount;
			
			lkupBaseDistributionCode.ID = _oQContractMeterGroup.BaseDistID;
			
			lkupOverageCycle.ID = _oQContractMeterGroup.OverageBillingCycleID;
			
			// The group's multiplier is refreshed only when both contract cycles exist. Each cycle
			// is passed as total months (years × 12 + months) plus days, so a 1-year base cycle
			// goes in as 12 months and 0 days.
			if (_oQContract.BaseBillingIsSetup && _oQContract.OverageBillingIsSetup)
			{
				_oQContractMeterGroup.SetCoveredCopiesBaseMultiplier(_oQContract.BaseBillingCycle.Months + (_oQContract.BaseBillingCycle.Years * 12), 
					_oQContract.BaseBillingCycle.Days, 
					_oQContract.OverageBillingCycle.Months + (_oQContract.OverageBillingCycle.Years * 12), _oQContract.OverageBillingCycle.Days);
			}
			
			_dblCoveredCopiesBaseMultiplier = _oQContractMeterGroup.CoveredCopiesBaseMultiplier;
			
			
			//use the display property to determine whether to show the apply button
			SetMultiAdd(_enmOpenMode == Consts.DialogOpenMode.AddNewValueFor);
			
			// Called again because the lookup IDs have just been assigned.
			Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
			
			switch (_enmOpenMode)
			{
				case Consts.DialogOpenMode.AddNewValueFor :
					this.Text = Strings.StringGet(ME_NAME, "AddContractMeterGroup");
					break;
				case Consts.DialogOpenMode.Edit :
					this.Text = Strings.StringGet(ME_NAME, "EditContractMeterGroup");
					break;
				case Consts.DialogOpenMode.ViewEditOnly :
					this.Text = Strings.StringGet(ME_NAME, "ViewContractMeterGroup");
					// View mode disables every control and then turns Cancel back on, so the
					// dialog can still be closed.
					Forms.DisableControlsOnForm(this);
					cmdCancel.Enabled = true;
					break;

			}
			
			// Without both contract cycles the base amount cannot be computed, so the option is
			// locked. If it was already checked, its input controls are disabled as well.
			if (!_oQContract.BaseBillingIsSetup || !_oQContract.OverageBillingIsSetup)
			{
				chkBillMeterGroupBaseAmount.Enabled = false;
				if (chkBillMeterGroupBaseAmount.Checked)
				{
					EnableMeterGroupBaseAmountControls(false);
				}
			}
			string strMessage = string.Empty;
			// If the group's overage cycle fails the contract's check, the user is warned and the
			// lookup is cleared. ScreenToObject then stores an empty ID unless the user picks
			// another cycle.
			if (!_oQContract.ValidateMeterGroupOverageCycles(_oQContractMeterGroup, ref strMessage))
			{
				DGMessagebox.Show(strMessage + " " + Strings.MessageStringGet(ME_NAME, "TheContractMeterGroupOverageCycleWillBeRemoved"), Env.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				lkupOverageCycle.ID = Basic.IDNull;
			}
			else
			{
				lkupOverageCycle.ID = this._oQContractMeterGroup.OverageBillingCycleID;
			}
			
			// Limits the cycles offered for an override to those that fit the contract's overage
			// cycle. With both days and months set, only BillingCycleID -1 is allowed.
			if (_oQContract.OverageBillingCycleID != Basic.IDNull)
			{
				if ((_oQContract.OverageBillingCycle.Days > 0) && (_oQContract.OverageBillingCycle.NumberOfMonths() > 0))
				{
					//+++ messy
					//** don't want users to be able to pick anything
					Ex.LookupsHelper.SetAdditionalConstraintEx(lkupOverageCycle, " BillingCycleID = -1");
				}
				else if (_oQContract.OverageBillingCycle.Days > 0)
				{
					// Keeps cycles whose Days is a whole multiple of the contract's days, except
					// the contract's own cycle. For a 7-day contract cycle, 14 days passes and 10
					// does not. Rows with 0 days map to 1, which is not 0, so they are left out.
					Ex.LookupsHelper.SetAdditionalConstraintEx(lkupOverageCycle, " (CASE WHEN Days = 0 THEN 1 ELSE Days % " + _oQContract.OverageBillingCycle.Days.ToString() + " END) = 0 AND BillingCycleID <> " + _oQContract.OverageBillingCycle.ID);
				}
				else
				{
					// Does the same using total months. For a 3-month contract cycle, 6 and 12
					// months pass, 4 does not, and 0-month rows are left out.
					Ex.LookupsHelper.SetAdditionalConstraintEx(lkupOverageCycle, " (CASE WHEN ((Years * 12) + Months) = 0 THEN 1 ELSE ((Years * 12) + Months) % " + _oQContract.OverageBillingCycle.NumberOfMonths() + " END) = 0 AND BillingCycleID <> " + _oQContract.OverageBillingCycle.ID);
				}
			}
			//** set chkOverrideOverageCycle
			if (_oQContractMeterGroup.OverageBillingCycleID != Basic.IDNull)
			{
				chkOverrideOverageCycle.Checked = true;
			}
			else
			{
				chkOverrideOverageCycle.Checked = false;
			}
			lkupOverageCycle.Enabled = chkOverrideOverageCycle.Checked;
			lblOverageCycle.Enabled = chkOverrideOverageCycle.Checked;
			
			// Recomputes the multiplier from the current override choice, replacing the value
			// copied from the group above.
			SetCoveredCopiesBaseMultiplier();
			EnableMeterGroupBaseAmountControls(chkBillMeterGroupBaseAmount.Checked);
			UpdateBaseRateMsg();
			
	   		this.InitialControl = txtOvgGroupName;
		}
		
		/// <summary>
		/// The Apply button appears only in add mode.
		/// </summary>
		private void SetMultiAdd(bool bMultiAdd)
		{
			cmdApply.Visible = bMultiAdd;
		}
		
		/// <summary>
		/// Returns false with a null object when a required field is empty or an exception is
		/// caught. On success it returns the same group instance and marks it dirty.
		/// </summary>
		protected override bool ScreenToObject(out Object oUpdatedObject)
		{
			bool ScreenToObject = false;
			oUpdatedObject = null;
			
			try
			{
				CFieldRequired FR = new CFieldRequired();
				
				FR.AddControl(txtOvgGroupName, lblOvgGroupName);
				
				// The overage cycle is required only while the override is checked, because
				// chkOverrideOverageCycle_CheckedChanged keeps lblOverageCycle.Required equal to
				// the checkbox.
				if (lblOverageCycle.Required)
				{
					FR.AddControl(lkupOverageCycle, lblOverageCycle);
				}
				if (!FR.CheckRequiredControls())
				{
					FR = null;
					return ScreenToObject;
				}
				
				FR = null;
				
				_oQContractMeterGroup.ContractMeterGroup = txtOvgGroupName.Text;
				_oQContractMeterGroup.Description = txtOvgGroupDesc.Text;
				_oQContractMeterGroup.OverageTypeID = lkupOverageDistCode.ID;
				_oQContractMeterGroup.OverageType = lkupOverageDistCode.CodeField;
				_oQContractMeterGroup.OverageMethodID = lkupOverageMethod.ID;
				_oQContractMeterGroup.OverageMethod = lkupOverageMethod.CodeField;
				_oQContractMeterGroup.CoveredCopies = calcCoveredCopies.NumericValue;
				_oQContractMeterGroup.CreditRate = calcCreditRate.NumericValue;
				_oQContractMeterGroup.OverageRate = calcOverageRate.NumericValue;
				if (chkOverrideOverageCycle.Checked)
				{
					_oQContractMeterGroup.OverageBillingCycleID = lkupOverageCycle.ID;
				}
				else
				{
					_oQContractMeterGroup.OverageBillingCycleID = Basic.IDNull;
				}
				_oQContractMeterGroup.BillMeterGroupBaseAmount = chkBillMeterGroupBaseAmount.Checked;
				// The base fields are stored only when the group bills a base amount. Otherwise
				// they are reset to rate 0, 2 digits, amount 0 and no distribution code.
				if (chkBillMeterGroupBaseAmount.Checked)
				{
					_oQContractMeterGroup.BaseRatePerCopy = calcBaseRatePerCopy.NumericValue;
					_oQContractMeterGroup.RoundBaseAmountDigits = Convert.ToInt32(cmbRoundBaseAmountTo.Text);
					_oQContractMeterGroup.BaseAmount = calcBaseAmount.NumericValue;
					// A hidden base distribution lookup stores an empty ID rather than its value.
					if (lkupBaseDistributionCode.Visible)
					{
						_oQContractMeterGroup.BaseDistID = lkupBaseDistributionCode.ID;
					}
					else
					{
						_oQContractMeterGroup.BaseDistID = Basic.IDNull;
					}
				}
				else
				{
					_oQContractMeterGroup.BaseRatePerCopy = 0;
					_oQContractMeterGroup.RoundBaseAmountDigits = 2;
					_oQContractMeterGroup.BaseAmount = 0;
					_oQContractMeterGroup.BaseDistID = Basic.IDNull;
				}
				
				_oQContractMeterGroup.IsDirty = true;
				
				ScreenToObject = true;
				oUpdatedObject = _oQContractMeterGroup;
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
			
			return ScreenToObject;
		}

		
		private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				// The dialog closes with OK only if validation and posting succeed. On failure it
				// stays open.
				if (ScreenValidateAndPost())
				{
					FormManager.FormHide(this, System.Windows.Forms.DialogResult.OK);
				}
				return;
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		/// <summary>
		/// The designer sets CausesValidation to false on this button, so Cancel closes even while
		/// a field holds invalid input.
		/// </summary>
		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, System.Windows.Forms.DialogResult.Cancel);
				
				return;
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		

		/// <summary>
		///Clicking the Apply button saves the meter group and reinitializes the form, 
		///so the user can add another meter group; its basically equivalent to clicking OK and then clicking the Add button again - but saves the user two clicks
		///</summary>
		private void cmdApply_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				// Setting the index back to invalid makes ObjectLoad create a new group, and
				// ObjectToScreen then redraws the form empty in add mode.
				if (ScreenValidateAndPost())
				{
					_iDetailIndex = Consts.INDEX_INVALID;
					_enmOpenMode = Consts.DialogOpenMode.AddNewValueFor;
					
					ObjectLoad();
					ObjectToScreen();
				}
				return;
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		
		/// <summary>
		/// Applies localized captions to the labels and buttons. LocalizeCommit sits in finally so
		/// it runs even if a lookup throws.
		/// </summary>
		private void Localize()
		{
			try
			{
				Global.LocalizeInit(ME_NAME, this);
				
				cmdApply.Text = Strings.ControlStringGet(ME_NAME, "Apply", cmdApply);
				cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.Transform);
				this.Text = Strings.ControlStringGet(ME_NAME, "ContractMeterGroup", this);
				lblCoveredCopies.Text = Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, Ops.ColonAppend);
				lblOvgGroupDesc.Text = Strings.ControlStringGet(ME_NAME, "Description", lblOvgGroupDesc, Ops.ColonAppend);
				lblOvgGroupName.Text = Strings.ControlStringGet(ME_NAME, "MeterGroup", lblOvgGroupName, Ops.ColonAppend);
				cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.Transform);
				Label3.Text = Strings.ControlStringGet(ME_NAME, "OverageMethod", Label3, Ops.ColonAppend);
				lblOverageRateOf.Text = Strings.ControlStringGet(ME_NAME, "Overagerateof", lblOverageRateOf, Ops.ColonAppend);
				lblOvgType.Text = Strings.ControlStringGet(ME_NAME, "OverageDistributionCode", lblOvgType, Ops.ColonAppend);
				lblCreditRate.Text = Strings.ControlStringGet(ME_NAME, "CreditRateOf", lblCreditRate, Ops.ColonAppend);
				lblPerOverage.Text = Strings.ControlStringGet(ME_NAME, "peroveragebillingcycle", lblPerOverage);
				
				// ******** base amount controls
				chkBillMeterGroupBaseAmount.Text = Strings.ControlStringGet(ME_NAME, "BillMeterGroupBaseAmount", chkBillMeterGroupBaseAmount, Ops.ColonAppend);
				lblBaseRatePerCopy.Text = Strings.ControlStringGet(ME_NAME, "BaseRatePerCopy", lblBaseRatePerCopy, Ops.ColonAppend);
				lblRoundBaseAmountTo.Text = Strings.ControlStringGet(ME_NAME, "RoundBaseAmountTo", lblRoundBaseAmountTo, Ops.ColonAppend);
				lblBaseDistributionCode.Text = Strings.ControlStringGet(ME_NAME, "BaseDistCode", lblBaseDistributionCode, Ops.ColonAppend);
				lblBaseAmountLabel.Text = Strings.ControlStringGet(ME_NAME, "BaseAmount", lblBaseAmountLabel, Ops.Append);
				lblDecimalPlaces.Text = Strings.ControlStringGet(ME_NAME, "DecimalPlaces", lblDecimalPlaces, Ops.Transform);
				lblPerBaseBillingCycle.Text = Strings.ControlStringGet(ME_NAME, "perbasebillingcycle", lblPerBaseBillingCycle, Ops.Transform);
				
				// ******** base amount controls
				
				
				//*** NB: OverageCycle Label captioned
				lblOverageCycle.Text = Strings.ControlStringGet(ME_NAME, "OverageCycle", lblOverageCycle, Ops.ColonAppend);
				chkOverrideOverageCycle.Text = Strings.ControlStringGet(ME_NAME, "OverrideOverageCycle", chkOverrideOverageCycle, Ops.ColonAppend);
				
				// Both info panels show the same image.
				_Image_2.Image = Images.ImageGet(ME_NAME, "Image2.Image");
				_Image_3.Image = Images.ImageGet(ME_NAME, "Image2.Image");
			}
			finally
			{
				Global.LocalizeCommit(this);
			}
			
			return;
		}
		
		#endregion " Form subroutines and functions"

		/// <summary>
		/// The form has KeyPreview set, so it sees keys before the focused control and can pass
		/// help keys to the help system with this dialog's context ID.
		/// </summary>
		private void frmSCQContractMeterGroupEdit_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.hidSCQContractDetailEdit);
		}
		#region " Base amount handling "
		/// <summary>
		/// Toggling base billing enables its inputs and recomputes the base amount and messages.
		/// </summary>
		private void chkBillMeterGroupBaseAmount_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			EnableMeterGroupBaseAmountControls(chkBillMeterGroupBaseAmount.Checked);
			UpdateBaseRateMsg();
		}
		
		private void EnableMeterGroupBaseAmountControls(bool bEnable)
		{
			lblBaseRatePerCopy.Enabled = bEnable;
			calcBaseRatePerCopy.Enabled = bEnable;
			lblRoundBaseAmountTo.Enabled = bEnable;
			cmbRoundBaseAmountTo.Enabled = bEnable;
			lblDecimalPlaces.Enabled = bEnable;
			lblPerBaseBillingCycle.Enabled = bEnable;
			lblBaseDistributionCode.Enabled = bEnable;
			lkupBaseDistributionCode.Enabled = bEnable;
			lblBaseAmountLabel.Enabled = bEnable;
			calcBaseAmount.Enabled = bEnable;
		}
		
		/// <summary>
		/// Builds the two info texts. The first names the overage cycle in force: the group's
		/// override when checked and picked, otherwise the contract's. It then shows covered copies
		/// as a whole number. The second names the base cycle and, while base billing is on,
		/// recomputes the base amount from the rate and stores it in both calcBaseAmount and
		/// _cBaseAmount.
		/// </summary>
		private void UpdateBaseRateMsg()
		{
			// Handlers can fire while the designer builds the form, before Init has set the
			// contract.
			if (_oQContract == null)
			{
				return;
			}
			
			lblBaseRateMsg.Text = "";
			lblBaseRateMsg2.Text = "";
			
			System.Text.StringBuilder strMsg = new System.Text.StringBuilder();
			System.Text.StringBuilder strMsg2 = new System.Text.StringBuilder();
			
			if (chkOverrideOverageCycle.Checked && (lkupOverageCycle.ID != Basic.IDNull) && (_oQContractMeterGroup != null) && (_oQContractMeterGroup.OverageBillingCycle != null))
			{
				strMsg.Append(Strings.ControlStringGet(ME_NAME, "OverageCycle", lblBaseRateMsg, Ops.Append) + " " + _oQContractMeterGroup.OverageBillingCycle.Description + "\n");
				// Overage method ID 2 uses the minimum-copies caption in place of the
				// covered-copies one.
				if (lkupOverageMethod.ID == 2)
				{
					strMsg.Append(Strings.ControlStringGet(ME_NAME, "MinimumCopies", lblCoveredCopies, Ops.Append) + " [@CoveredCopies]");
				}
				else
				{
					strMsg.Append(Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, Ops.Append) + " [@CoveredCopies]");
				}
				strMsg.Replace("[@CoveredCopies]", Common.Format.DoubleToString(this.calcCoveredCopies.NumericValue, 0));
			}
			else
			{
				if (_oQContract.OverageBillingCycle != null)
				{
					strMsg.Append(Strings.ControlStringGet(ME_NAME, "OverageCycle", lblBaseRateMsg, Ops.Append) + " " + _oQContract.OverageBillingCycle.Description + "\n");
					if (lkupOverageMethod.ID == 2)
					{
						strMsg.Append(Strings.ControlStringGet(ME_NAME, "MinimumCopies", lblCoveredCopies, Ops.Append) + " [@CoveredCopies]");
					}
					else
					{
						strMsg.Append(Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, Ops.Append) + " [@CoveredCopies]");
					}
					strMsg.Replace("[@CoveredCopies]", Common.Format.DoubleToString(this.calcCoveredCopies.NumericValue, 0));
				}
			}
			
			if ((_oQContract.BaseBillingCycle != null) && (_oQContract.OverageBillingCycle != null))
			{
				//** base cycle description
				strMsg2.Append(Strings.ControlStringGet(ME_NAME, "BaseCycle", lblBaseRateMsg, Ops.Append) + " " + _oQContract.BaseBillingCycle.Description);
				
				if (chkBillMeterGroupBaseAmount.Checked)
				{
					// This keeps the amount shown in the box equal to the amount derived from the
					// rate. A later Leave on the amount box can then tell a typed change from a
					// computed one.
					_cBaseAmount = CalculateBaseAmount(this.calcBaseRatePerCopy.NumericValue, this.calcCoveredCopies.NumericValue, this._dblCoveredCopiesBaseMultiplier);
					calcBaseAmount.NumericValue = (double)_cBaseAmount;
					
					strMsg2.Append("\n" + Strings.ControlStringGet(ME_NAME, "MeterGroupBase", lblBaseRateMsg, Ops.Append) + " [@BaseAmount]");
					strMsg2.Replace("[@BaseAmount]", currency.Format(_cBaseAmount));
				}
			}
			lblBaseRateMsg.Text += strMsg.ToString();
			lblBaseRateMsg2.Text += strMsg2.ToString();
		}
		
		/// <summary>
		/// Method ID 2 changes the copies caption, and only ID 3 shows the credit rate fields.
		/// Hidden credit rate values are still copied to the group by ScreenToObject.
		/// </summary>
		private void lkupOverageMethod_LookupID(System.Object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				if (e.iD == 2)
				{
					lblCoveredCopies.Text = Strings.ControlStringGet(ME_NAME, "MinimumCopies", lblCoveredCopies, Ops.ColonAppend);
				}
				else
				{
					lblCoveredCopies.Text = Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, Ops.ColonAppend);
				}
				
				if (e.iD == 3)
				{
					lblCreditRate.Visible = true;
					calcCreditRate.Visible = true;
				}
				else
				{
					lblCreditRate.Visible = false;
					calcCreditRate.Visible = false;
				}
				
				UpdateBaseRateMsg();
				
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		/// <summary>
		/// Editing the base amount by hand and leaving the box works out the matching rate per
		/// copy.
		/// </summary>
		private void calcBaseAmount_Leave(System.Object sender, System.EventArgs e)
		{
			try
			{
				CalculateBaseRatePerCopy();
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		/// <summary>
		/// Back-derives the rate from a typed amount. The amount is first rounded to currency. If
		/// it still equals _cBaseAmount nothing changes, and with zero covered copies the rate
		/// becomes 0.
		/// </summary>
		private void CalculateBaseRatePerCopy()
		{
			
			//** round base amount before calculating baseratepercopy with it
			if ((currency)calcBaseAmount.NumericValue != Numeric.RoundCurrency((currency)calcBaseAmount.NumericValue))
			{
				calcBaseAmount.NumericValue = (double)Numeric.RoundCurrency((currency)calcBaseAmount.NumericValue);
			}
			
			if ((currency)calcBaseAmount.NumericValue != _cBaseAmount)
			{
				currency cBaseAmount = (currency)calcBaseAmount.NumericValue;
				double dblBaseRatePerCopy = 0;
				if (this.calcCoveredCopies.NumericValue != 0)
				{
					dblBaseRatePerCopy = (double)cBaseAmount / (this.calcCoveredCopies.NumericValue * _dblCoveredCopiesBaseMultiplier);
					
					//** checks to see if we have the correct Round To if not corrects
					int iRoundTo = 0;
					bool bInLoop = true;
					int i = 0;
					double dblBrpc = 0;
					
					iRoundTo = GetRoundBaseAmountNoDigits();
					if (iRoundTo < 2)
					{
						while (bInLoop)
						{
							if ((currency)Math.Round(calcBaseAmount.NumericValue, iRoundTo) == cBaseAmount)
							{
								bInLoop = false;
							}
							else
							{
								iRoundTo++;
							}
						}
						if (iRoundTo != GetRoundBaseAmountNoDigits())
						{
							cmbRoundBaseAmountTo.Text = iRoundTo.ToString();
						}
					}

					
					// Finds the fewest decimals for the rate that still rebuild the same amount.
					// For an amount of 100 with 3000 copies and multiplier 1, the raw rate is
					// 0.0333…. Four decimals give 99.9, five give 99.99, and six give 99.999,
					// which rounds to 100.00, so the rate becomes 0.033333.
					bInLoop = true;
					i = 0;
					while (bInLoop)
					{
						dblBrpc = Math.Round(dblBaseRatePerCopy, i);
						if (CalculateBaseAmount(dblBrpc, this.calcCoveredCopies.NumericValue, this._dblCoveredCopiesBaseMultiplier) == cBaseAmount)
						{
							bInLoop = false;
						}
						i++;
					}
					
					dblBaseRatePerCopy = dblBrpc;
				}
				calcBaseRatePerCopy.NumericValue = dblBaseRatePerCopy;
			}
		}
		
		/// <summary>
		/// Amount = rate × (copies × multiplier rounded to whole copies), rounded to the selected
		/// digits. For example, a rate of 0.015 with 1000 copies and multiplier 3 gives 3000 copies
		/// and 45.00.
		/// </summary>
		private currency CalculateBaseAmount(double dblBaseRatePerCopy, double dblCoveredCopies, double dblCoveredCopiesBaseMultiplier)
		{
			return (currency) Math.Round(dblBaseRatePerCopy * Math.Round(dblCoveredCopies * dblCoveredCopiesBaseMultiplier, 0), GetRoundBaseAmountNoDigits());
		}
		
		/// <summary>
		/// Returns 0 when the combo text is not a number, for example when it is empty.
		/// </summary>
		private int GetRoundBaseAmountNoDigits()
		{
			int iNoDigits = 0;
			
			try
			{
				iNoDigits = Convert.ToInt32(cmbRoundBaseAmountTo.Text);
			}
			catch
			{
			}
			return iNoDigits;
		}
		
		/// <summary>
		/// Changes to the rate, the rounding digits or the covered copies all recompute the base
		/// amount through UpdateBaseRateMsg.
		/// </summary>
		private void calcBaseRatePerCopy_ValueChange(System.Object sender, System.EventArgs e)
		{
			CalcEffectiveMeterBaseGroupAmount();
		}
		
		private void CalcEffectiveMeterBaseGroupAmount()
		{
			UpdateBaseRateMsg();
		}
		
		private void cmbRoundBaseAmountTo_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			CalcEffectiveMeterBaseGroupAmount();
		}
		
		private void calcCoveredCopies_ValueChange(System.Object sender, System.EventArgs e)
		{
			CalcEffectiveMeterBaseGroupAmount();
		}
		#endregion " Base amount handling "
		
		#region " Overage cycle/Covered Copies handling "
		/// <summary>
		/// The picked ID is written to the group before the calls below, which read the group's
		/// overage cycle.
		/// </summary>
		private void lkupOverageCycle_LookupID(System.Object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				_oQContractMeterGroup.OverageBillingCycleID = lkupOverageCycle.ID;
				SetCoveredCopiesBaseMultiplier();
				UpdateBaseRateMsg();
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		
		/// <summary>
		/// Works the multiplier out on a fresh helper object. Both cycles are passed as total
		/// months plus days, using the group's override cycle when one is checked and picked,
		/// otherwise the contract's. When either contract cycle is missing, the helper's unset
		/// value is taken.
		/// </summary>
		private void SetCoveredCopiesBaseMultiplier()
		{
			//** get the CoveredCopiesBaseMultiplier
			CoSCBillingMeterGroup oCoSCBillingMeterGroup = new CoSCBillingMeterGroup();
			if (_oQContract.BaseBillingIsSetup && _oQContract.OverageBillingIsSetup)
			{
				if (chkOverrideOverageCycle.Checked && (lkupOverageCycle.ID != Basic.IDNull))
				{
					oCoSCBillingMeterGroup.SetCoveredCopiesBaseMultiplier(_oQContract.BaseBillingCycle.Months + (_oQContract.BaseBillingCycle.Years * 12), 
						_oQContract.BaseBillingCycle.Days, 
						_oQContractMeterGroup.OverageBillingCycle.Months + (_oQContractMeterGroup.OverageBillingCycle.Years * 12), _oQContractMeterGroup.OverageBillingCycle.Days);
				}
				else
				{
					oCoSCBillingMeterGroup.SetCoveredCopiesBaseMultiplier(_oQContract.BaseBillingCycle.Months + (_oQContract.BaseBillingCycle.Years * 12), 
						_oQContract.BaseBillingCycle.Days, 
						_oQContract.OverageBillingCycle.Months + (_oQContract.OverageBillingCycle.Years * 12), this._oQContract.OverageBillingCycle.Days);
				}
			}
			_dblCoveredCopiesBaseMultiplier = oCoSCBillingMeterGroup.CoveredCopiesBaseMultiplier;
			oCoSCBillingMeterGroup = null;
		}
		
		/// <summary>
		/// An override needs a contract overage cycle. Without one the user is warned and the box
		/// is unchecked. That change runs this handler again through the unchecked path before the
		/// return.
		/// </summary>
		private void chkOverrideOverageCycle_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			try
			{
				if (chkOverrideOverageCycle.Checked && (_oQContract.OverageBillingCycleID == Basic.IDNull))
				{
					DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "YouMustPickAnOverageCycleForTheContractBeforeYouCanPickAnOverrideForTheMeterGroups"), Env.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					chkOverrideOverageCycle.Checked = false;
					return;
				}
				
				lkupOverageCycle.Enabled = chkOverrideOverageCycle.Checked;
				lblOverageCycle.Enabled = chkOverrideOverageCycle.Checked;
				lblOverageCycle.Required = chkOverrideOverageCycle.Checked;
				// The group's cycle ID follows the checkbox at once, so the multiplier and
				// messages below use the right cycle.
				if (chkOverrideOverageCycle.Checked && (_oQContractMeterGroup != null))
				{
					_oQContractMeterGroup.OverageBillingCycleID = lkupOverageCycle.ID;
				}
				else if (_oQContractMeterGroup != null)
				{
					_oQContractMeterGroup.OverageBillingCycleID = Basic.IDNull;
				}
				
				SetCoveredCopiesBaseMultiplier();
				UpdateBaseRateMsg();
			}
			catch (Exception eX)
			{
				ErrMod.DisplayError(eX);
			}
		}
		#endregion " Overage cycle/Covered Copies handling "

		#region Windows Form Designer generated code

		private System.Windows.Forms.TableLayoutPanel TableLayoutControls;
		/// <summary>
		/// Its Required flag, set by the override checkbox, decides whether ScreenToObject requires
		/// the overage cycle lookup.
		/// </summary>
		public DG.Controls.DGLabel lblOverageCycle;
		private DG.Controls.DGInfoPanel dgInfoPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
		private System.Windows.Forms.PictureBox _Image_3;
		private DG.Controls.DGLabel lblBaseRateMsg2;
		private DG.Controls.DGInfoPanel dgInfoPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
		private System.Windows.Forms.PictureBox _Image_2;
		private DG.Controls.DGLabel lblBaseRateMsg;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		public System.Windows.Forms.Button cmdApply;
		public System.Windows.Forms.Button cmdOK;
		public System.Windows.Forms.Button cmdCancel;
		public DG.Controls.DGLabel lblOvgGroupName;
		public DG.Controls.DGLabel lblOvgGroupDesc;
		public System.Windows.Forms.TextBox txtOvgGroupName;
		public System.Windows.Forms.TextBox txtOvgGroupDesc;
		private DG.Controls.DGCheckBox chkBillMeterGroupBaseAmount;
		private DG.Controls.DGLabel lblBaseRatePerCopy;
		public DG.Controls.DGCalc calcBaseRatePerCopy;
		private DG.Controls.DGLabel lblRoundBaseAmountTo;
		private DG.Controls.DGComboBox cmbRoundBaseAmountTo;
		private DG.Controls.DGLabel lblDecimalPlaces;
		private DG.Controls.DGLabel lblBaseAmountLabel;
		public DG.Controls.DGCalc calcBaseAmount;
		private DG.Controls.DGLabel lblPerBaseBillingCycle;
		private DG.Controls.DGLabel lblBaseDistributionCode;
		public DG.Controls.DGLookup lkupBaseDistributionCode;
		public DG.Controls.DGLabel Label3;
		public DG.Controls.DGLookup lkupOverageMethod;
		public DG.Controls.DGLabel lblCoveredCopies;
		public DG.Controls.DGCalc calcCoveredCopies;
		public DG.Controls.DGLabel lblPerOverage;
		public DG.Controls.DGLabel lblOverageRateOf;
		public DG.Controls.DGCalc calcOverageRate;
		private DG.Controls.DGLabel lblCreditRate;
		public DG.Controls.DGCalc calcCreditRate;
		public DG.Controls.DGLabel lblOvgType;
		public DG.Controls.DGLookup lkupOverageDistCode;
		public DG.Controls.DGLookup lkupOverageCycle;
		private DG.Controls.DGCheckBox chkOverrideOverageCycle;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.TableLayoutControls = new System.Windows.Forms.TableLayoutPanel();
			this.lblOverageCycle = new DG.Controls.DGLabel();
			this.dgInfoPanel2 = new DG.Controls.DGInfoPanel();
			this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
			this._Image_3 = new System.Windows.Forms.PictureBox();
			this.lblBaseRateMsg2 = new DG.Controls.DGLabel();
			this.dgInfoPanel1 = new DG.Controls.DGInfoPanel();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this._Image_2 = new System.Windows.Forms.PictureBox();
			this.lblBaseRateMsg = new DG.Controls.DGLabel();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.cmdApply = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.lblOvgGroupName = new DG.Controls.DGLabel();
			this.lblOvgGroupDesc = new DG.Controls.DGLabel();
			this.txtOvgGroupName = new System.Windows.Forms.TextBox();
			this.txtOvgGroupDesc = new System.Windows.Forms.TextBox();
			this.chkBillMeterGroupBaseAmount = new DG.Controls.DGCheckBox();
			this.lblBaseRatePerCopy = new DG.Controls.DGLabel();
			this.calcBaseRatePerCopy = new DG.Controls.DGCalc();
			this.lblRoundBaseAmountTo = new DG.Controls.DGLabel();
			this.cmbRoundBaseAmountTo = new DG.Controls.DGComboBox();
			this.lblDecimalPlaces = new DG.Controls.DGLabel();
			this.lblBaseAmountLabel = new DG.Controls.DGLabel();
			this.calcBaseAmount = new DG.Controls.DGCalc();
			this.lblPerBaseBillingCycle = new DG.Controls.DGLabel();
			this.lblBaseDistributionCode = new DG.Controls.DGLabel();
			this.lkupBaseDistributionCode = new DG.Controls.DGLookup();
			this.Label3 = new DG.Controls.DGLabel();
			this.lkupOverageMethod = new DG.Controls.DGLookup();
			this.lblCoveredCopies = new DG.Controls.DGLabel();
			this.calcCoveredCopies = new DG.Controls.DGCalc();
			this.lblPerOverage = new DG.Controls.DGLabel();
			this.lblOverageRateOf = new DG.Controls.DGLabel();
			this.calcOverageRate = new DG.Controls.DGCalc();
			this.lblCreditRate = new DG.Controls.DGLabel();
			this.calcCreditRate = new DG.Controls.DGCalc();
			this.lblOvgType = new DG.Controls.DGLabel();
			this.lkupOverageDistCode = new DG.Controls.DGLookup();
			this.lkupOverageCycle = new DG.Controls.DGLookup();
			this.chkOverrideOverageCycle = new DG.Controls.DGCheckBox();
			this.TableLayoutControls.SuspendLayout();
			this.dgInfoPanel2.SuspendLayout();
			this.tableLayoutPanel7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._Image_3)).BeginInit();
			this.dgInfoPanel1.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._Image_2)).BeginInit();
			this.tableLayoutPanel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseRatePerCopy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseAmount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupBaseDistributionCode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageMethod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCoveredCopies)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcOverageRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCreditRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageDistCode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageCycle)).BeginInit();
			this.SuspendLayout();
			// 
			// TableLayoutControls
			// 
			this.TableLayoutControls.AutoSize = true;
			this.TableLayoutControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.TableLayoutControls.BackColor = System.Drawing.SystemColors.Control;
			this.TableLayoutControls.ColumnCount = 8;
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutControls.Controls.Add(this.lblOverageCycle, 0, 3);
			this.TableLayoutControls.Controls.Add(this.dgInfoPanel2, 5, 9);
			this.TableLayoutControls.Controls.Add(this.dgInfoPanel1, 0, 9);
			this.TableLayoutControls.Controls.Add(this.tableLayoutPanel4, 0, 10);
			this.TableLayoutControls.Controls.Add(this.lblOvgGroupName, 0, 0);
			this.TableLayoutControls.Controls.Add(this.lblOvgGroupDesc, 0, 1);
			this.TableLayoutControls.Controls.Add(this.txtOvgGroupName, 1, 0);
			this.TableLayoutControls.Controls.Add(this.txtOvgGroupDesc, 1, 1);
			this.TableLayoutControls.Controls.Add(this.chkBillMeterGroupBaseAmount, 4, 4);
			this.TableLayoutControls.Controls.Add(this.lblBaseRatePerCopy, 5, 5);
			this.TableLayoutControls.Controls.Add(this.calcBaseRatePerCopy, 6, 5);
			this.TableLayoutControls.Controls.Add(this.lblRoundBaseAmountTo, 5, 6);
			this.TableLayoutControls.Controls.Add(this.cmbRoundBaseAmountTo, 6, 6);
			this.TableLayoutControls.Controls.Add(this.lblDecimalPlaces, 7, 6);
			this.TableLayoutControls.Controls.Add(this.lblBaseAmountLabel, 5, 7);
			this.TableLayoutControls.Controls.Add(this.calcBaseAmount, 6, 7);
			this.TableLayoutControls.Controls.Add(this.lblPerBaseBillingCycle, 7, 7);
			this.TableLayoutControls.Controls.Add(this.lblBaseDistributionCode, 5, 8);
			this.TableLayoutControls.Controls.Add(this.lkupBaseDistributionCode, 6, 8);
			this.TableLayoutControls.Controls.Add(this.Label3, 0, 4);
			this.TableLayoutControls.Controls.Add(this.lkupOverageMethod, 1, 4);
			this.TableLayoutControls.Controls.Add(this.lblCoveredCopies, 0, 5);
			this.TableLayoutControls.Controls.Add(this.calcCoveredCopies, 1, 5);
			this.TableLayoutControls.Controls.Add(this.lblPerOverage, 2, 5);
			this.TableLayoutControls.Controls.Add(this.lblOverageRateOf, 0, 6);
			this.TableLayoutControls.Controls.Add(this.calcOverageRate, 1, 6);
			this.TableLayoutControls.Controls.Add(this.lblCreditRate, 0, 7);
			this.TableLayoutControls.Controls.Add(this.calcCreditRate, 1, 7);
			this.TableLayoutControls.Controls.Add(this.lblOvgType, 0, 8);
			this.TableLayoutControls.Controls.Add(this.lkupOverageDistCode, 1, 8);
			this.TableLayoutControls.Controls.Add(this.lkupOverageCycle, 1, 3);
			this.TableLayoutControls.Controls.Add(this.chkOverrideOverageCycle, 0, 2);
			this.TableLayoutControls.Location = new System.Drawing.Point(10, 20);
			this.TableLayoutControls.Margin = new System.Windows.Forms.Padding(0);
			this.TableLayoutControls.Name = "TableLayoutControls";
			this.TableLayoutControls.RowCount = 11;
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.TableLayoutControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TableLayoutControls.Size = new System.Drawing.Size(913, 321);
			this.TableLayoutControls.TabIndex = 0;
			// 
			// lblOverageCycle
			// 
			this.lblOverageCycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblOverageCycle.AutoSize = true;
			this.lblOverageCycle.BackColor = System.Drawing.Color.Transparent;
			this.lblOverageCycle.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOverageCycle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOverageCycle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOverageCycle.Location = new System.Drawing.Point(30, 86);
			this.lblOverageCycle.Margin = new System.Windows.Forms.Padding(30, 2, 0, 0);
			this.lblOverageCycle.Name = "lblOverageCycle";
			this.lblOverageCycle.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOverageCycle.Required = false;
			this.lblOverageCycle.ReserveSpace = false;
			this.lblOverageCycle.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOverageCycle.RightToModify = 0L;
			this.lblOverageCycle.RightToView = 0L;
			this.lblOverageCycle.Size = new System.Drawing.Size(94, 17);
			this.lblOverageCycle.TabIndex = 30;
			this.lblOverageCycle.Text = "[&Overage cycle:]";
			this.lblOverageCycle.WordWrapWidth = 0;
			// 
			// dgInfoPanel2
			// 
			this.dgInfoPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dgInfoPanel2.BackColor = System.Drawing.SystemColors.Info;
			this.dgInfoPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TableLayoutControls.SetColumnSpan(this.dgInfoPanel2, 3);
			this.dgInfoPanel2.Controls.Add(this.tableLayoutPanel7);
			this.dgInfoPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgInfoPanel2.ForwardMouseEvents = false;
			this.dgInfoPanel2.Location = new System.Drawing.Point(458, 230);
			this.dgInfoPanel2.MaintainSpace = false;
			this.dgInfoPanel2.Margin = new System.Windows.Forms.Padding(0, 10, 0, 2);
			this.dgInfoPanel2.Name = "dgInfoPanel2";
			this.dgInfoPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.dgInfoPanel2.Size = new System.Drawing.Size(455, 50);
			this.dgInfoPanel2.TabIndex = 28;
			// 
			// tableLayoutPanel7
			// 
			this.tableLayoutPanel7.AutoSize = true;
			this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel7.ColumnCount = 2;
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel7.Controls.Add(this._Image_3, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.lblBaseRateMsg2, 1, 0);
			this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel7.Location = new System.Drawing.Point(1, 1);
			this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			this.tableLayoutPanel7.RowCount = 3;
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel7.Size = new System.Drawing.Size(451, 46);
			this.tableLayoutPanel7.TabIndex = 0;
			// 
			// _Image_3
			// 
			this._Image_3.Cursor = System.Windows.Forms.Cursors.Default;
			this._Image_3.Location = new System.Drawing.Point(0, 0);
			this._Image_3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this._Image_3.Name = "_Image_3";
			this._Image_3.Size = new System.Drawing.Size(16, 16);
			this._Image_3.TabIndex = 100;
			this._Image_3.TabStop = false;
			// 
			// lblBaseRateMsg2
			// 
			this.lblBaseRateMsg2.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right));
			this.lblBaseRateMsg2.AutoSize = true;
			this.lblBaseRateMsg2.Location = new System.Drawing.Point(19, 0);
			this.lblBaseRateMsg2.Margin = new System.Windows.Forms.Padding(0);
			this.lblBaseRateMsg2.Name = "lblBaseRateMsg2";
			this.lblBaseRateMsg2.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseRateMsg2.Required = false;
			this.lblBaseRateMsg2.ReserveSpace = false;
			this.lblBaseRateMsg2.RightToModify = 0L;
			this.lblBaseRateMsg2.RightToView = 0L;
			this.lblBaseRateMsg2.Size = new System.Drawing.Size(432, 17);
			this.lblBaseRateMsg2.TabIndex = 0;
			this.lblBaseRateMsg2.Text = "[lblBaseRateMsg2]";
			this.lblBaseRateMsg2.WordWrapWidth = 290;
			// 
			// dgInfoPanel1
			// 
			this.dgInfoPanel1.AutoSize = true;
			this.dgInfoPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dgInfoPanel1.BackColor = System.Drawing.SystemColors.Info;
			this.dgInfoPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TableLayoutControls.SetColumnSpan(this.dgInfoPanel1, 3);
			this.dgInfoPanel1.Controls.Add(this.tableLayoutPanel5);
			this.dgInfoPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgInfoPanel1.ForwardMouseEvents = false;
			this.dgInfoPanel1.Location = new System.Drawing.Point(0, 230);
			this.dgInfoPanel1.MaintainSpace = false;
			this.dgInfoPanel1.Margin = new System.Windows.Forms.Padding(0, 10, 0, 2);
			this.dgInfoPanel1.Name = "dgInfoPanel1";
			this.dgInfoPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.dgInfoPanel1.Size = new System.Drawing.Size(428, 50);
			this.dgInfoPanel1.TabIndex = 15;
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.AutoSize = true;
			this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel5.ColumnCount = 2;
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.Controls.Add(this._Image_2, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.lblBaseRateMsg, 1, 0);
			this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel5.Location = new System.Drawing.Point(1, 1);
			this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			this.tableLayoutPanel5.RowCount = 2;
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel5.Size = new System.Drawing.Size(424, 46);
			this.tableLayoutPanel5.TabIndex = 0;
			// 
			// _Image_2
			// 
			this._Image_2.Cursor = System.Windows.Forms.Cursors.Default;
			this._Image_2.Location = new System.Drawing.Point(0, 0);
			this._Image_2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this._Image_2.Name = "_Image_2";
			this._Image_2.Size = new System.Drawing.Size(16, 16);
			this._Image_2.TabIndex = 100;
			this._Image_2.TabStop = false;
			// 
			// lblBaseRateMsg
			// 
			this.lblBaseRateMsg.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right));
			this.lblBaseRateMsg.AutoSize = true;
			this.lblBaseRateMsg.Location = new System.Drawing.Point(19, 0);
			this.lblBaseRateMsg.Margin = new System.Windows.Forms.Padding(0);
			this.lblBaseRateMsg.Name = "lblBaseRateMsg";
			this.lblBaseRateMsg.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseRateMsg.Required = false;
			this.lblBaseRateMsg.ReserveSpace = false;
			this.lblBaseRateMsg.RightToModify = 0L;
			this.lblBaseRateMsg.RightToView = 0L;
			this.lblBaseRateMsg.Size = new System.Drawing.Size(405, 17);
			this.lblBaseRateMsg.TabIndex = 0;
			this.lblBaseRateMsg.Text = "[lblBaseRateMsg]";
			this.lblBaseRateMsg.WordWrapWidth = 290;
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right));
			this.tableLayoutPanel4.AutoSize = true;
			this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel4.ColumnCount = 4;
			this.TableLayoutControls.SetColumnSpan(this.tableLayoutPanel4, 8);
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel4.Controls.Add(this.cmdApply, 3, 0);
			this.tableLayoutPanel4.Controls.Add(this.cmdOK, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.cmdCancel, 2, 0);
			this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 297);
			this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 1;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel4.Size = new System.Drawing.Size(913, 24);
			this.tableLayoutPanel4.TabIndex = 29;
			// 
			// cmdApply
			// 
			this.cmdApply.AutoSize = true;
			this.cmdApply.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdApply.BackColor = System.Drawing.SystemColors.Control;
			this.cmdApply.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdApply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdApply.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdApply.Location = new System.Drawing.Point(843, 0);
			this.cmdApply.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdApply.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdApply.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdApply.Name = "cmdApply";
			this.cmdApply.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdApply.Size = new System.Drawing.Size(70, 24);
			this.cmdApply.TabIndex = 2;
			this.cmdApply.Text = "[&Apply]";
			this.cmdApply.UseVisualStyleBackColor = false;
			this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(691, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 0;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(767, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// lblOvgGroupName
			// 
			this.lblOvgGroupName.AutoSize = true;
			this.lblOvgGroupName.BackColor = System.Drawing.Color.Transparent;
			this.lblOvgGroupName.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOvgGroupName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOvgGroupName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOvgGroupName.Location = new System.Drawing.Point(0, 2);
			this.lblOvgGroupName.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblOvgGroupName.Name = "lblOvgGroupName";
			this.lblOvgGroupName.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOvgGroupName.Required = true;
			this.lblOvgGroupName.ReserveSpace = true;
			this.lblOvgGroupName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOvgGroupName.RightToModify = 0L;
			this.lblOvgGroupName.RightToView = 0L;
			this.lblOvgGroupName.Size = new System.Drawing.Size(90, 17);
			this.lblOvgGroupName.TabIndex = 0;
			this.lblOvgGroupName.Text = "[&Meter group:]";
			this.lblOvgGroupName.WordWrapWidth = 0;
			// 
			// lblOvgGroupDesc
			// 
			this.lblOvgGroupDesc.AutoSize = true;
			this.lblOvgGroupDesc.BackColor = System.Drawing.Color.Transparent;
			this.lblOvgGroupDesc.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOvgGroupDesc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOvgGroupDesc.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOvgGroupDesc.Location = new System.Drawing.Point(0, 25);
			this.lblOvgGroupDesc.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblOvgGroupDesc.Name = "lblOvgGroupDesc";
			this.lblOvgGroupDesc.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOvgGroupDesc.Required = false;
			this.lblOvgGroupDesc.ReserveSpace = true;
			this.lblOvgGroupDesc.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOvgGroupDesc.RightToModify = 0L;
			this.lblOvgGroupDesc.RightToView = 0L;
			this.lblOvgGroupDesc.Size = new System.Drawing.Size(84, 17);
			this.lblOvgGroupDesc.TabIndex = 2;
			this.lblOvgGroupDesc.Text = "[&Description:]";
			this.lblOvgGroupDesc.WordWrapWidth = 0;
			// 
			// txtOvgGroupName
			// 
			this.txtOvgGroupName.AcceptsReturn = true;
			this.txtOvgGroupName.BackColor = System.Drawing.SystemColors.Window;
			this.TableLayoutControls.SetColumnSpan(this.txtOvgGroupName, 2);
			this.txtOvgGroupName.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtOvgGroupName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtOvgGroupName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtOvgGroupName.Location = new System.Drawing.Point(155, 0);
			this.txtOvgGroupName.Margin = new System.Windows.Forms.Padding(0);
			this.txtOvgGroupName.MaxLength = 64;
			this.txtOvgGroupName.Name = "txtOvgGroupName";
			this.txtOvgGroupName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtOvgGroupName.Size = new System.Drawing.Size(225, 21);
			this.txtOvgGroupName.TabIndex = 1;
			// 
			// txtOvgGroupDesc
			// 
			this.txtOvgGroupDesc.AcceptsReturn = true;
			this.txtOvgGroupDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtOvgGroupDesc.BackColor = System.Drawing.SystemColors.Window;
			this.TableLayoutControls.SetColumnSpan(this.txtOvgGroupDesc, 7);
			this.txtOvgGroupDesc.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtOvgGroupDesc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtOvgGroupDesc.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtOvgGroupDesc.Location = new System.Drawing.Point(155, 23);
			this.txtOvgGroupDesc.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
			this.txtOvgGroupDesc.MaxLength = 128;
			this.txtOvgGroupDesc.Name = "txtOvgGroupDesc";
			this.txtOvgGroupDesc.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtOvgGroupDesc.Size = new System.Drawing.Size(758, 21);
			this.txtOvgGroupDesc.TabIndex = 3;
			// 
			// chkBillMeterGroupBaseAmount
			// 
			this.chkBillMeterGroupBaseAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkBillMeterGroupBaseAmount.AutoSize = true;
			this.TableLayoutControls.SetColumnSpan(this.chkBillMeterGroupBaseAmount, 4);
			this.chkBillMeterGroupBaseAmount.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkBillMeterGroupBaseAmount.Location = new System.Drawing.Point(446, 108);
			this.chkBillMeterGroupBaseAmount.Name = "chkBillMeterGroupBaseAmount";
			this.chkBillMeterGroupBaseAmount.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.chkBillMeterGroupBaseAmount.RightToModify = 0L;
			this.chkBillMeterGroupBaseAmount.RightToView = 0L;
			this.chkBillMeterGroupBaseAmount.Size = new System.Drawing.Size(187, 17);
			this.chkBillMeterGroupBaseAmount.TabIndex = 16;
			this.chkBillMeterGroupBaseAmount.Text = "[Bill meter group base amount]";
			this.chkBillMeterGroupBaseAmount.UseVisualStyleBackColor = true;
			this.chkBillMeterGroupBaseAmount.CheckedChanged += new System.EventHandler(this.chkBillMeterGroupBaseAmount_CheckedChanged);
			// 
			// lblBaseRatePerCopy
			// 
			this.lblBaseRatePerCopy.AutoSize = true;
			this.lblBaseRatePerCopy.Location = new System.Drawing.Point(458, 130);
			this.lblBaseRatePerCopy.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblBaseRatePerCopy.Name = "lblBaseRatePerCopy";
			this.lblBaseRatePerCopy.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseRatePerCopy.Required = false;
			this.lblBaseRatePerCopy.ReserveSpace = true;
			this.lblBaseRatePerCopy.RightToModify = 0L;
			this.lblBaseRatePerCopy.RightToView = 0L;
			this.lblBaseRatePerCopy.Size = new System.Drawing.Size(122, 17);
			this.lblBaseRatePerCopy.TabIndex = 17;
			this.lblBaseRatePerCopy.Text = "[Base rate per copy:]";
			this.lblBaseRatePerCopy.WordWrapWidth = 0;
			// 
			// calcBaseRatePerCopy
			// 
			this.calcBaseRatePerCopy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcBaseRatePerCopy.CalculatorVisible = true;
			this.calcBaseRatePerCopy.CanBeEmpty = false;
			this.calcBaseRatePerCopy.CtlEnabled = -1;
			this.calcBaseRatePerCopy.DecimalPlaces = 6;
			this.calcBaseRatePerCopy.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Default;
			this.calcBaseRatePerCopy.Location = new System.Drawing.Point(598, 128);
			this.calcBaseRatePerCopy.Margin = new System.Windows.Forms.Padding(0);
			this.calcBaseRatePerCopy.MinimumSize = new System.Drawing.Size(60, 21);
			this.calcBaseRatePerCopy.Name = "calcBaseRatePerCopy";
			this.calcBaseRatePerCopy.NumericMaxValue = ((double)(999999999999));
			this.calcBaseRatePerCopy.NumericMinValue = -999999999999;
			this.calcBaseRatePerCopy.NumericValue = 0;
			this.calcBaseRatePerCopy.Padding = new System.Windows.Forms.Padding(2);
			this.calcBaseRatePerCopy.RightToModify = 0L;
			this.calcBaseRatePerCopy.RightToView = 0L;
			this.calcBaseRatePerCopy.Size = new System.Drawing.Size(94, 21);
			this.calcBaseRatePerCopy.TabIndex = 18;
			this.calcBaseRatePerCopy.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Decimal;
			this.calcBaseRatePerCopy.UseThousandsSeparator = true;
			this.calcBaseRatePerCopy.ValueChange += new System.EventHandler(this.calcBaseRatePerCopy_ValueChange);
			// 
			// lblRoundBaseAmountTo
			// 
			this.lblRoundBaseAmountTo.AutoSize = true;
			this.lblRoundBaseAmountTo.Location = new System.Drawing.Point(458, 153);
			this.lblRoundBaseAmountTo.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblRoundBaseAmountTo.Name = "lblRoundBaseAmountTo";
			this.lblRoundBaseAmountTo.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblRoundBaseAmountTo.Required = false;
			this.lblRoundBaseAmountTo.ReserveSpace = true;
			this.lblRoundBaseAmountTo.RightToModify = 0L;
			this.lblRoundBaseAmountTo.RightToView = 0L;
			this.lblRoundBaseAmountTo.Size = new System.Drawing.Size(140, 17);
			this.lblRoundBaseAmountTo.TabIndex = 20;
			this.lblRoundBaseAmountTo.Text = "[Round base amount to:]";
			this.lblRoundBaseAmountTo.WordWrapWidth = 0;
			// 
			// cmbRoundBaseAmountTo
			// 
			this.cmbRoundBaseAmountTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRoundBaseAmountTo.FormattingEnabled = true;
			this.cmbRoundBaseAmountTo.Location = new System.Drawing.Point(598, 151);
			this.cmbRoundBaseAmountTo.Margin = new System.Windows.Forms.Padding(0);
			this.cmbRoundBaseAmountTo.Name = "cmbRoundBaseAmountTo";
			this.cmbRoundBaseAmountTo.RightToModify = 0L;
			this.cmbRoundBaseAmountTo.RightToView = 0L;
			this.cmbRoundBaseAmountTo.Size = new System.Drawing.Size(94, 21);
			this.cmbRoundBaseAmountTo.TabIndex = 21;
			this.cmbRoundBaseAmountTo.SelectedIndexChanged += new System.EventHandler(this.cmbRoundBaseAmountTo_SelectedIndexChanged);
			// 
			// lblDecimalPlaces
			// 
			this.lblDecimalPlaces.AutoSize = true;
			this.lblDecimalPlaces.Location = new System.Drawing.Point(692, 153);
			this.lblDecimalPlaces.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDecimalPlaces.Name = "lblDecimalPlaces";
			this.lblDecimalPlaces.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDecimalPlaces.Required = false;
			this.lblDecimalPlaces.ReserveSpace = false;
			this.lblDecimalPlaces.RightToModify = 0L;
			this.lblDecimalPlaces.RightToView = 0L;
			this.lblDecimalPlaces.Size = new System.Drawing.Size(89, 17);
			this.lblDecimalPlaces.TabIndex = 22;
			this.lblDecimalPlaces.Text = "[decimal places]";
			this.lblDecimalPlaces.WordWrapWidth = 0;
			// 
			// lblBaseAmountLabel
			// 
			this.lblBaseAmountLabel.AutoSize = true;
			this.lblBaseAmountLabel.Location = new System.Drawing.Point(458, 176);
			this.lblBaseAmountLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 4);
			this.lblBaseAmountLabel.Name = "lblBaseAmountLabel";
			this.lblBaseAmountLabel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseAmountLabel.Required = false;
			this.lblBaseAmountLabel.ReserveSpace = true;
			this.lblBaseAmountLabel.RightToModify = 0L;
			this.lblBaseAmountLabel.RightToView = 0L;
			this.lblBaseAmountLabel.Size = new System.Drawing.Size(93, 17);
			this.lblBaseAmountLabel.TabIndex = 23;
			this.lblBaseAmountLabel.Text = "[Base amount:]";
			this.lblBaseAmountLabel.WordWrapWidth = 0;
			// 
			// calcBaseAmount
			// 
			this.calcBaseAmount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcBaseAmount.CalculatorVisible = true;
			this.calcBaseAmount.CanBeEmpty = false;
			this.calcBaseAmount.CtlEnabled = -1;
			this.calcBaseAmount.DecimalPlaces = 2;
			this.calcBaseAmount.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Default;
			this.calcBaseAmount.Location = new System.Drawing.Point(598, 174);
			this.calcBaseAmount.Margin = new System.Windows.Forms.Padding(0);
			this.calcBaseAmount.MinimumSize = new System.Drawing.Size(60, 21);
			this.calcBaseAmount.Name = "calcBaseAmount";
			this.calcBaseAmount.NumericMaxValue = ((double)(999999999999));
			this.calcBaseAmount.NumericMinValue = -999999999999;
			this.calcBaseAmount.NumericValue = 0;
			this.calcBaseAmount.Padding = new System.Windows.Forms.Padding(2);
			this.calcBaseAmount.RightToModify = 0L;
			this.calcBaseAmount.RightToView = 0L;
			this.calcBaseAmount.Size = new System.Drawing.Size(94, 21);
			this.calcBaseAmount.TabIndex = 24;
			this.calcBaseAmount.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Decimal;
			this.calcBaseAmount.UseThousandsSeparator = true;
			this.calcBaseAmount.Leave += new System.EventHandler(this.calcBaseAmount_Leave);
			// 
			// lblPerBaseBillingCycle
			// 
			this.lblPerBaseBillingCycle.AutoSize = true;
			this.lblPerBaseBillingCycle.Location = new System.Drawing.Point(692, 176);
			this.lblPerBaseBillingCycle.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblPerBaseBillingCycle.Name = "lblPerBaseBillingCycle";
			this.lblPerBaseBillingCycle.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblPerBaseBillingCycle.Required = false;
			this.lblPerBaseBillingCycle.ReserveSpace = false;
			this.lblPerBaseBillingCycle.RightToModify = 0L;
			this.lblPerBaseBillingCycle.RightToView = 0L;
			this.lblPerBaseBillingCycle.Size = new System.Drawing.Size(110, 17);
			this.lblPerBaseBillingCycle.TabIndex = 25;
			this.lblPerBaseBillingCycle.Text = "[perbasebillingcycle]";
			this.lblPerBaseBillingCycle.WordWrapWidth = 0;
			// 
			// lblBaseDistributionCode
			// 
			this.lblBaseDistributionCode.AutoSize = true;
			this.lblBaseDistributionCode.Location = new System.Drawing.Point(458, 199);
			this.lblBaseDistributionCode.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblBaseDistributionCode.Name = "lblBaseDistributionCode";
			this.lblBaseDistributionCode.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseDistributionCode.Required = false;
			this.lblBaseDistributionCode.ReserveSpace = true;
			this.lblBaseDistributionCode.RightToModify = 0L;
			this.lblBaseDistributionCode.RightToView = 0L;
			this.lblBaseDistributionCode.Size = new System.Drawing.Size(136, 17);
			this.lblBaseDistributionCode.TabIndex = 26;
			this.lblBaseDistributionCode.Text = "[Base distribution code:]";
			this.lblBaseDistributionCode.WordWrapWidth = 0;
			// 
			// lkupBaseDistributionCode
			// 
			this.lkupBaseDistributionCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.TableLayoutControls.SetColumnSpan(this.lkupBaseDistributionCode, 2);
			this.lkupBaseDistributionCode.Location = new System.Drawing.Point(598, 197);
			this.lkupBaseDistributionCode.Margin = new System.Windows.Forms.Padding(0);
			this.lkupBaseDistributionCode.Name = "lkupBaseDistributionCode";
			this.lkupBaseDistributionCode.Padding = new System.Windows.Forms.Padding(2);
			this.lkupBaseDistributionCode.RightToModify = 0L;
			this.lkupBaseDistributionCode.RightToView = 0L;
			this.lkupBaseDistributionCode.Size = new System.Drawing.Size(315, 21);
			this.lkupBaseDistributionCode.TabIndex = 27;
			// 
			// Label3
			// 
			this.Label3.AutoSize = true;
			this.Label3.BackColor = System.Drawing.Color.Transparent;
			this.Label3.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label3.Location = new System.Drawing.Point(0, 107);
			this.Label3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.Label3.Name = "Label3";
			this.Label3.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.Label3.Required = false;
			this.Label3.ReserveSpace = true;
			this.Label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label3.RightToModify = 0L;
			this.Label3.RightToView = 0L;
			this.Label3.Size = new System.Drawing.Size(112, 17);
			this.Label3.TabIndex = 4;
			this.Label3.Text = "[&Overage method:]";
			this.Label3.WordWrapWidth = 0;
			// 
			// lkupOverageMethod
			// 
			this.lkupOverageMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.TableLayoutControls.SetColumnSpan(this.lkupOverageMethod, 2);
			this.lkupOverageMethod.Location = new System.Drawing.Point(155, 105);
			this.lkupOverageMethod.Margin = new System.Windows.Forms.Padding(0);
			this.lkupOverageMethod.Name = "lkupOverageMethod";
			this.lkupOverageMethod.Padding = new System.Windows.Forms.Padding(2);
			this.lkupOverageMethod.RightToModify = 0L;
			this.lkupOverageMethod.RightToView = 0L;
			this.lkupOverageMethod.Size = new System.Drawing.Size(273, 21);
			this.lkupOverageMethod.TabIndex = 5;
			this.lkupOverageMethod.LookupID += new DG.Controls.DGLookup.DGLookupIDEventHandler(this.lkupOverageMethod_LookupID);
			// 
			// lblCoveredCopies
			// 
			this.lblCoveredCopies.AutoSize = true;
			this.lblCoveredCopies.BackColor = System.Drawing.Color.Transparent;
			this.lblCoveredCopies.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCoveredCopies.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoveredCopies.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCoveredCopies.Location = new System.Drawing.Point(0, 130);
			this.lblCoveredCopies.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblCoveredCopies.Name = "lblCoveredCopies";
			this.lblCoveredCopies.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblCoveredCopies.Required = false;
			this.lblCoveredCopies.ReserveSpace = true;
			this.lblCoveredCopies.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCoveredCopies.RightToModify = 0L;
			this.lblCoveredCopies.RightToView = 0L;
			this.lblCoveredCopies.Size = new System.Drawing.Size(105, 17);
			this.lblCoveredCopies.TabIndex = 6;
			this.lblCoveredCopies.Text = "[&Covered copies:]";
			this.lblCoveredCopies.WordWrapWidth = 0;
			// 
			// calcCoveredCopies
			// 
			this.calcCoveredCopies.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcCoveredCopies.CalculatorVisible = true;
			this.calcCoveredCopies.CanBeEmpty = false;
			this.calcCoveredCopies.CtlEnabled = -1;
			this.calcCoveredCopies.DecimalPlaces = 2;
			this.calcCoveredCopies.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Default;
			this.calcCoveredCopies.Location = new System.Drawing.Point(155, 128);
			this.calcCoveredCopies.Margin = new System.Windows.Forms.Padding(0);
			this.calcCoveredCopies.MinimumSize = new System.Drawing.Size(60, 22);
			this.calcCoveredCopies.Name = "calcCoveredCopies";
			this.calcCoveredCopies.NumericMaxValue = ((double)(999999999999));
			this.calcCoveredCopies.NumericMinValue = -999999999999;
			this.calcCoveredCopies.NumericValue = 0;
			this.calcCoveredCopies.Padding = new System.Windows.Forms.Padding(2);
			this.calcCoveredCopies.RightToModify = 0L;
			this.calcCoveredCopies.RightToView = 0L;
			this.calcCoveredCopies.Size = new System.Drawing.Size(118, 22);
			this.calcCoveredCopies.TabIndex = 7;
			this.calcCoveredCopies.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.OnlyInteger;
			this.calcCoveredCopies.UseThousandsSeparator = true;
			this.calcCoveredCopies.ValueChange += new System.EventHandler(this.calcCoveredCopies_ValueChange);
			// 
			// lblPerOverage
			// 
			this.lblPerOverage.AutoSize = true;
			this.lblPerOverage.BackColor = System.Drawing.Color.Transparent;
			this.lblPerOverage.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPerOverage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPerOverage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPerOverage.Location = new System.Drawing.Point(273, 130);
			this.lblPerOverage.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblPerOverage.Name = "lblPerOverage";
			this.lblPerOverage.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblPerOverage.Required = false;
			this.lblPerOverage.ReserveSpace = false;
			this.lblPerOverage.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblPerOverage.RightToModify = 0L;
			this.lblPerOverage.RightToView = 0L;
			this.lblPerOverage.Size = new System.Drawing.Size(136, 17);
			this.lblPerOverage.TabIndex = 8;
			this.lblPerOverage.Text = "[per overage billing cycle]";
			this.lblPerOverage.WordWrapWidth = 0;
			// 
			// lblOverageRateOf
			// 
			this.lblOverageRateOf.AutoSize = true;
			this.lblOverageRateOf.BackColor = System.Drawing.SystemColors.Control;
			this.lblOverageRateOf.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOverageRateOf.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOverageRateOf.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOverageRateOf.Location = new System.Drawing.Point(0, 153);
			this.lblOverageRateOf.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblOverageRateOf.Name = "lblOverageRateOf";
			this.lblOverageRateOf.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOverageRateOf.Required = false;
			this.lblOverageRateOf.ReserveSpace = true;
			this.lblOverageRateOf.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOverageRateOf.RightToModify = 0L;
			this.lblOverageRateOf.RightToView = 0L;
			this.lblOverageRateOf.Size = new System.Drawing.Size(109, 17);
			this.lblOverageRateOf.TabIndex = 9;
			this.lblOverageRateOf.Text = "[&Overage rate of:]";
			this.lblOverageRateOf.WordWrapWidth = 0;
			// 
			// calcOverageRate
			// 
			this.calcOverageRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcOverageRate.CalculatorVisible = true;
			this.calcOverageRate.CanBeEmpty = false;
			this.calcOverageRate.CtlEnabled = -1;
			this.calcOverageRate.DecimalPlaces = 6;
			this.calcOverageRate.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Default;
			this.calcOverageRate.Location = new System.Drawing.Point(155, 151);
			this.calcOverageRate.Margin = new System.Windows.Forms.Padding(0);
			this.calcOverageRate.MinimumSize = new System.Drawing.Size(60, 22);
			this.calcOverageRate.Name = "calcOverageRate";
			this.calcOverageRate.NumericMaxValue = ((double)(999999999999));
			this.calcOverageRate.NumericMinValue = -999999999999;
			this.calcOverageRate.NumericValue = 0;
			this.calcOverageRate.Padding = new System.Windows.Forms.Padding(2);
			this.calcOverageRate.RightToModify = 0L;
			this.calcOverageRate.RightToView = 0L;
			this.calcOverageRate.Size = new System.Drawing.Size(118, 22);
			this.calcOverageRate.TabIndex = 10;
			this.calcOverageRate.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Decimal;
			this.calcOverageRate.UseThousandsSeparator = true;
			// 
			// lblCreditRate
			// 
			this.lblCreditRate.AutoSize = true;
			this.lblCreditRate.Location = new System.Drawing.Point(0, 176);
			this.lblCreditRate.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblCreditRate.Name = "lblCreditRate";
			this.lblCreditRate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblCreditRate.Required = false;
			this.lblCreditRate.ReserveSpace = true;
			this.lblCreditRate.RightToModify = 0L;
			this.lblCreditRate.RightToView = 0L;
			this.lblCreditRate.Size = new System.Drawing.Size(96, 17);
			this.lblCreditRate.TabIndex = 11;
			this.lblCreditRate.Text = "[&Credit rate of:]";
			this.lblCreditRate.Visible = false;
			this.lblCreditRate.WordWrapWidth = 0;
			// 
			// calcCreditRate
			// 
			this.calcCreditRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcCreditRate.CalculatorVisible = true;
			this.calcCreditRate.CanBeEmpty = false;
			this.calcCreditRate.CtlEnabled = -1;
			this.calcCreditRate.DecimalPlaces = 2;
			this.calcCreditRate.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Default;
			this.calcCreditRate.Location = new System.Drawing.Point(155, 174);
			this.calcCreditRate.Margin = new System.Windows.Forms.Padding(0);
			this.calcCreditRate.MinimumSize = new System.Drawing.Size(60, 22);
			this.calcCreditRate.Name = "calcCreditRate";
			this.calcCreditRate.NumericMaxValue = ((double)(999999999999));
			this.calcCreditRate.NumericMinValue = -999999999999;
			this.calcCreditRate.NumericValue = 0;
			this.calcCreditRate.Padding = new System.Windows.Forms.Padding(2);
			this.calcCreditRate.RightToModify = 0L;
			this.calcCreditRate.RightToView = 0L;
			this.calcCreditRate.Size = new System.Drawing.Size(118, 22);
			this.calcCreditRate.TabIndex = 12;
			this.calcCreditRate.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Decimal;
			this.calcCreditRate.UseThousandsSeparator = true;
			this.calcCreditRate.Visible = false;
			// 
			// lblOvgType
			// 
			this.lblOvgType.AutoSize = true;
			this.lblOvgType.BackColor = System.Drawing.Color.Transparent;
			this.lblOvgType.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOvgType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOvgType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOvgType.Location = new System.Drawing.Point(0, 199);
			this.lblOvgType.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblOvgType.Name = "lblOvgType";
			this.lblOvgType.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOvgType.Required = false;
			this.lblOvgType.ReserveSpace = true;
			this.lblOvgType.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOvgType.RightToModify = 0L;
			this.lblOvgType.RightToView = 0L;
			this.lblOvgType.Size = new System.Drawing.Size(155, 17);
			this.lblOvgType.TabIndex = 13;
			this.lblOvgType.Text = "[&Overage distribution code:]";
			this.lblOvgType.WordWrapWidth = 0;
			// 
			// lkupOverageDistCode
			// 
			this.lkupOverageDistCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.TableLayoutControls.SetColumnSpan(this.lkupOverageDistCode, 2);
			this.lkupOverageDistCode.Location = new System.Drawing.Point(155, 197);
			this.lkupOverageDistCode.Margin = new System.Windows.Forms.Padding(0);
			this.lkupOverageDistCode.Name = "lkupOverageDistCode";
			this.lkupOverageDistCode.Padding = new System.Windows.Forms.Padding(2);
			this.lkupOverageDistCode.RightToModify = 0L;
			this.lkupOverageDistCode.RightToView = 0L;
			this.lkupOverageDistCode.Size = new System.Drawing.Size(273, 21);
			this.lkupOverageDistCode.TabIndex = 14;
			// 
			// lkupOverageCycle
			// 
			this.lkupOverageCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.TableLayoutControls.SetColumnSpan(this.lkupOverageCycle, 2);
			this.lkupOverageCycle.Location = new System.Drawing.Point(155, 82);
			this.lkupOverageCycle.Margin = new System.Windows.Forms.Padding(0);
			this.lkupOverageCycle.Name = "lkupOverageCycle";
			this.lkupOverageCycle.Padding = new System.Windows.Forms.Padding(2);
			this.lkupOverageCycle.RightToModify = 0L;
			this.lkupOverageCycle.RightToView = 0L;
			this.lkupOverageCycle.Size = new System.Drawing.Size(273, 21);
			this.lkupOverageCycle.TabIndex = 31;
			this.lkupOverageCycle.LookupID += new DG.Controls.DGLookup.DGLookupIDEventHandler(this.lkupOverageCycle_LookupID);
			// 
			// chkOverrideOverageCycle
			// 
			this.chkOverrideOverageCycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkOverrideOverageCycle.AutoSize = true;
			this.chkOverrideOverageCycle.Location = new System.Drawing.Point(6, 62);
			this.chkOverrideOverageCycle.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.chkOverrideOverageCycle.Name = "chkOverrideOverageCycle";
			this.chkOverrideOverageCycle.RightToModify = 0L;
			this.chkOverrideOverageCycle.RightToView = 0L;
			this.chkOverrideOverageCycle.Size = new System.Drawing.Size(146, 17);
			this.chkOverrideOverageCycle.TabIndex = 32;
			this.chkOverrideOverageCycle.Text = "[Override overage cycle]";
			this.chkOverrideOverageCycle.UseVisualStyleBackColor = true;
			this.chkOverrideOverageCycle.CheckedChanged += new System.EventHandler(this.chkOverrideOverageCycle_CheckedChanged);
			// 
			// frmSCQContractMeterGroupEdit
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(932, 353);
			this.Controls.Add(this.TableLayoutControls);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSCQContractMeterGroupEdit";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmSCQContractMeterGroupEdit";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSCQContractMeterGroupEdit_KeyUp);
			this.TableLayoutControls.ResumeLayout(false);
			this.TableLayoutControls.PerformLayout();
			this.dgInfoPanel2.ResumeLayout(false);
			this.dgInfoPanel2.PerformLayout();
			this.tableLayoutPanel7.ResumeLayout(false);
			this.tableLayoutPanel7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._Image_3)).EndInit();
			this.dgInfoPanel1.ResumeLayout(false);
			this.dgInfoPanel1.PerformLayout();
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._Image_2)).EndInit();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseRatePerCopy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseAmount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupBaseDistributionCode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageMethod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCoveredCopies)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcOverageRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCreditRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageDistCode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageCycle)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
