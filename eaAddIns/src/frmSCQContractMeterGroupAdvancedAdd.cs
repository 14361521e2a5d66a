/*
 * Collects the settings for adding meter groups to a contract: a grouping option, a meter type
 * filter, overage and covered copies values, an optional override of the overage cycle and an
 * optional base amount. The constructor stores the contract and runs FormSetup, which fills the
 * lists, registers the lookups, sets the covered copies base multiplier and builds the two summary
 * panels. Each input handler ends in UpdateBaseRateMsg, which prices the covered copies at the
 * base rate and stores the result in _cBaseAmount. Leaving the base amount field runs
 * CalculateBaseRatePerCopy, which works from a typed amount back to a rate. cmdOK_Click closes the
 * dialog only after the required check passes, and the caller reads the choices from the public
 * properties and controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DG.Utils.UI;
using DG.Utils;
using DG.DB;
using DG.EA.UI;
using DG.EA.BL;
using DG.Controls;
using DG.Common.Utils;
using SWF = System.Windows.Forms;

namespace eaAddIns
{
	/// <summary>
	/// The contract passed in must not be null, because FormSetup reads its billing cycles without
	/// checking it.
	/// </summary>
	public class frmSCQContractMeterGroupAdvancedAdd : DGFormBase, IFormEx
	{
		#region " Variables "
		/// <summary>
		/// Key under which this form's strings, images, icon and localization are looked up.
		/// </summary>
		private const string ME_NAME = "frmSCQContractMeterGroupAdvancedAdd";
		private clsFormEXInterface _oFormEx;

		/// <summary>
		/// Only read here, for its billing cycles and its billing setup flags.
		/// </summary>
		private CoSCQContract _oQContract;
		/// <summary>
		/// Covered copies are multiplied by this factor and rounded to whole copies before the base
		/// rate is applied. It is set in FormSetup and again in SetCoveredCopiesBaseMultiplier.
		/// </summary>
		private double _dblCoveredCopiesBaseMultiplier;
		/// <summary>
		/// Last base amount computed from the rate, used to tell whether the user has since edited
		/// the amount.
		/// </summary>
		private currency _cBaseAmount = 0;
		#endregion

		public frmSCQContractMeterGroupAdvancedAdd(CoSCQContract QContract)
		{
			// Must run first, because FormSetup and the handlers it triggers use the controls
			// created here.
			InitializeComponent();

			// Assigned before FormSetup, because handlers raised during setup call
			// UpdateBaseRateMsg, and that method needs the contract.
			_oQContract = QContract;

			FormSetup();

		}

		/// <summary>
		/// Maps the checked grouping option to 1 to 5. It returns 0 when none is checked.
		/// </summary>
		public int SelectedOption
		{
			get
			{
				if (optByMeterType.Checked == true)
				{
					return 1;
				}
				if (optByMeter.Checked == true)
				{
					return 2;
				}
				if (optByEquipmentCodeAndMeterType.Checked == true)
				{
					return 3;
				}
				if (optByModelCategoryAndMeterType.Checked == true)
				{
					return 4;
				}
				if (optByModelAndMeterType.Checked == true)
				{
					return 5;
				}
				return 0;
			}
		}

		/// <summary>
		/// 0 is percent of expected copies and 1 is absolute, in the order the items are added in
		/// FormSetup.
		/// </summary>
		public int CoveredCopiesMethod
		{
			get
			{
				return cboCoveredCopiesMethod.SelectedIndex;
			}
		}

		/// <summary>
		/// Created on first use and released in FormTerminate.
		/// </summary>
		public clsFormEXInterface Ex
		{
			get
			{
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(0);
				}
				return _oFormEx;
			}
		}

		public void FormSetup()
		{
			this.Icon = DG.Resources.Images.IconGet(ME_NAME, "ico1EA");

			// The order of these items defines the index values tested against 0 and 1 throughout
			// the form. Selecting index 0 raises SelectedIndexChanged, which switches the covered
			// copies field to percent format.
			cboCoveredCopiesMethod.Items.Add(DG.Resources.Strings.StringGet(ME_NAME, "PercentOfExpectedCopies"));
			cboCoveredCopiesMethod.Items.Add(DG.Resources.Strings.StringGet(ME_NAME, "Absolute"));
			cboCoveredCopiesMethod.SelectedIndex = 0;

			calcCoveredCopies.NumericValue = 1;

			// Setup the LookupsHelper tools if appropriate.
			Ex.LookupsHelper.Init(this);
			// The helper must be initialized with the form before controls are registered. Each
			// lookup is then bound to its named list.
			Ex.LookupsHelper.AddLookupControl(lkupMeterType, "MT_METER_TYPES_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupOvgType, "SC_CONT_OVG_TYPE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupOverageMethod, "SC_OVERAGE_METHODS_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupBaseDistributionCode, "SC_CONT_BASE_DIST_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupOverageCycle, "SC_BILLCYCLE_ACTIVE", false);

			// Setup strings for the interface.
			Localize();

			// The offered rounding choices are 0, 1 and 2 digits. Setting Text to "2" selects that
			// item and raises SelectedIndexChanged, and GetRoundBaseAmountNoDigits later parses
			// this Text.
			cmbRoundBaseAmountTo.Items.Clear();
			cmbRoundBaseAmountTo.Items.Add("0");
			cmbRoundBaseAmountTo.Items.Add("1");
			cmbRoundBaseAmountTo.Items.Add("2");
			cmbRoundBaseAmountTo.Text = "2";

			// Grouping by meter type, option 1, is the default.
			optByMeterType.Checked = true;

			// A new meter group is used only to compute a multiplier. If either billing side is
			// not set up, the multiplier stays at the default of a new group.
			CoSCQContractMeterGroup oQCMeterGroup = new CoSCQContractMeterGroup();
			if (_oQContract.BaseBillingIsSetup && _oQContract.OverageBillingIsSetup)
			{
				// Cycle lengths are passed as total months plus days, so 1 year and 2 months
				// becomes 14.
				oQCMeterGroup.SetCoveredCopiesBaseMultiplier(_oQContract.BaseBillingCycle.Months + _oQContract.BaseBillingCycle.Years * 12, _oQContract.BaseBillingCycle.Days, _oQContract.OverageBillingCycle.Months + _oQContract.OverageBillingCycle.Years * 12, _oQContract.OverageBillingCycle.Days);
			}
			// The multiplier has to be set before UpdateBaseRateMsg below, because the summary's
			// base amount uses it.
			_dblCoveredCopiesBaseMultiplier = oQCMeterGroup.CoveredCopiesBaseMultiplier;

			// The designer leaves the checkbox unchecked, so the base amount controls start
			// disabled.
			EnableMeterGroupBaseAmountControls(chkBillMeterGroupBaseAmount.Checked);

			UpdateBaseRateMsg();

			// Restricts the override list to cycles that are whole multiples of the contract's
			// overage cycle, and leaves out the contract's own cycle. Cycles of length zero give 1
			// in the CASE, so they are excluded too. For example, a 3-month contract cycle allows
			// 6 or 12 months, and a 30-day cycle allows 60 or 90 days.
			if (_oQContract.OverageBillingCycleID != DG.DB.Utils.Basic.IDNull)
			{
				// A cycle with both days and months has no multiple here, so the constraint
				// matches no row.
				if (_oQContract.OverageBillingCycle.Days > 0 && _oQContract.OverageBillingCycle.NumberOfMonths() > 0)
				{
					Ex.LookupsHelper.SetAdditionalConstraintEx(lkupOverageCycle, " BillingCycleID = -1");
				}else if (_oQContract.OverageBillingCycle.Days > 0){
					Ex.LookupsHelper.SetAdditionalConstraintEx(lkupOverageCycle, " (CASE WHEN Days = 0 THEN 1 ELSE Days % " + _oQContract.OverageBillingCycle.Days.ToString() + " END) = 0 AND BillingCycleID <> " + _oQContract.OverageBillingCycle.ID.ToString());
				}else{
					Ex.LookupsHelper.SetAdditionalConstraintEx(lkupOverageCycle, " (CASE WHEN ((Years * 12) + Months) = 0 THEN 1 ELSE ((Years * 12) + Months) % " + _oQContract.OverageBillingCycle.NumberOfMonths().ToString() + " END) = 0 AND BillingCycleID <> " + _oQContract.OverageBillingCycle.ID.ToString());
				}
			}

			// Controls are disabled directly, since setting Checked to its current value does not
			// raise CheckedChanged.
			chkOverrideOverageCycle.Checked = false;
			lkupOverageCycle.Enabled = false;
			lblOverageCycle.Enabled = false;

			// Recomputes the multiplier through the same path the handlers use, now that the
			// override is off.
			SetCoveredCopiesBaseMultiplier();
		}

		/// <summary>
		/// Releases the helper created by Ex. A later access to Ex would create a new helper and
		/// call Init on it again.
		/// </summary>
		private void FormTerminate()
		{
			try
			{
				// Clear the lookups helper tools to free memory and avoid retaining objects in
				// long-running applications.
				if (_oFormEx != null)
				{
					_oFormEx.Clear();
					_oFormEx = null;
				}
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		#region " Form control events "
		private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Cancel the operation if any required fields are null.
				CFieldRequired oValidate = new CFieldRequired();
				// The meter type filter label is marked Required in the designer, so a meter type
				// is always demanded.
				oValidate.AddControl(lkupMeterType, lblMeterType);
				
				// The overage cycle is required only while an override is being set.
				if (lblOverageCycle.Required == true)
				{
					oValidate.AddControl(lkupOverageCycle, lblOverageCycle);
				}

				// When a required control is empty, the dialog stays open. Otherwise it is hidden
				// with OK.
				if (!oValidate.CheckRequiredControls())
				{
					oValidate = null;
					return;
				}
				oValidate = null;

				// Set the result and close the form.
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Escape also reaches this handler, because the button is the form's CancelButton,
				// and its CausesValidation is off so it works with invalid fields.
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}
		#endregion

		#region " Miscellaneous "
		[System.Diagnostics.DebuggerStepThrough]
		private void Localize()
		{
			try
			{
				// LocalizeInit is called before any control text is set. LocalizeCommit in the
				// finally block completes the pass.
				DG.Resources.Global.LocalizeInit(ME_NAME, this);

				optByMeter.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ByMeter", optByMeter);
				optByMeterType.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ByMeterType", optByMeterType);
				optByModelCategoryAndMeterType.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ByModelCategoryAndMeterType", optByModelCategoryAndMeterType);
				optByModelAndMeterType.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ByModelAndMeterType", optByModelAndMeterType);
				optByEquipmentCodeAndMeterType.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ByEquipmentCodeAndMeterType", optByEquipmentCodeAndMeterType);
				cmdCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, DG.Resources.Ops.AccessKey);
				Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "AutoCreateMeterGroupSettings", this);
				cmdOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", cmdOK, DG.Resources.Ops.AccessKey);
				lblCoveredCopies.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, DG.Resources.Ops.ColonPostfix);
				lblOverageMethod.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OverageMethod", lblOverageMethod, DG.Resources.Ops.ColonPostfix);
				lblOverageRateOf.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Overagerateof", lblOverageRateOf, DG.Resources.Ops.ColonPostfix);
				lblOvgType.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OverageDistributionCode", lblOvgType, DG.Resources.Ops.ColonPostfix);
				lblCreditRate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CreditRateOf", lblCreditRate, DG.Resources.Ops.ColonPostfix);
				lblCoveredCopiesMethod.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Method", lblCoveredCopiesMethod, DG.Resources.Ops.ColonPostfix);
				lblCoveredCopiesSection.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopiesSection, DG.Resources.Ops.AccessKey);
				lblMeterType.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "MeterTypeFilter", lblMeterType, DG.Resources.Ops.ColonPostfix);
				lblGroupBy.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "GroupBy", lblGroupBy, DG.Resources.Ops.AccessKey);
				chkBillMeterGroupBaseAmount.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BillMeterGroupBaseAmount", chkBillMeterGroupBaseAmount, DG.Resources.Ops.ColonPostfix);
				lblBaseRatePerCopy.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BaseRatePerCopy", lblBaseRatePerCopy, DG.Resources.Ops.ColonPostfix);
				lblRoundBaseAmountTo.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "RoundBaseAmountTo", lblRoundBaseAmountTo, DG.Resources.Ops.ColonPostfix);
				lblBaseDistributionCode.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BaseDistCode", lblBaseDistributionCode, DG.Resources.Ops.ColonPostfix);
				lblBaseAmountLabel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BaseAmount", lblBaseAmountLabel, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix);
				lblDecimalPlaces.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "DecimalPlaces", lblDecimalPlaces, DG.Resources.Ops.AccessKey);
				lblPerBaseBillingCycle.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "perbasebillingcycle", lblPerBaseBillingCycle, DG.Resources.Ops.AccessKey);
				lblOverageCycle.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OverageCycle", lblOverageCycle, DG.Resources.Ops.ColonPostfix);
				chkOverrideOverageCycle.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OverrideOverageCycle", chkOverrideOverageCycle, DG.Resources.Ops.ColonPostfix);

				// Both info panels show an icon beside their summary text.
				_Image_2.Image = DG.Resources.Images.ImageGet(ME_NAME, "Image2.Image");
				_Image_3.Image = DG.Resources.Images.ImageGet(ME_NAME, "Image2.Image");

			}
			finally
			{
				// Runs in finally so that localization is committed even if a string lookup
				// throws.
				DG.Resources.Global.LocalizeCommit(this);
			}
		}

		#endregion

		private void cboCoveredCopiesMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The format is reset before the controls are enabled, so the base amount field
			// becomes editable only after the method is already absolute.
			SetCoveredCopiesFormat();

			EnableMeterGroupBaseAmountControls(chkBillMeterGroupBaseAmount.Checked);
		}
		/// <summary>
		/// Switching method resets the value to 1.0, shown as 100%, for percent, or to 0 for
		/// absolute. A value typed under the other method is discarded.
		/// </summary>
		private void SetCoveredCopiesFormat()
		{
			if (cboCoveredCopiesMethod.SelectedIndex == 0)
			{
				calcCoveredCopies.TextFormat = DGCalc.DGCalcNumericFormat.ctfPercent;
                calcCoveredCopies.NumericValue = 1.0;
			}
			else
			{
				// Absolute counts are shown as whole numbers.
				calcCoveredCopies.TextFormat = DGCalc.DGCalcNumericFormat.ctfInteger_RoundUp;
                calcCoveredCopies.NumericValue = 0.0;
			}
		}

        private void frmSCQContractMeterGroupAdvancedAdd_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so keys pressed in any child control arrive here.
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.SCQContractMeterGroupAdvancedAdd);
        }

		private void chkBillMeterGroupBaseAmount_CheckedChanged(object sender, EventArgs e)
		{
			// When the box is cleared, UpdateBaseRateMsg leaves out the base amount line, and
			// _cBaseAmount and calcBaseAmount keep their last values.
			EnableMeterGroupBaseAmountControls(chkBillMeterGroupBaseAmount.Checked);
			UpdateBaseRateMsg();
		}

		/// <summary>
		/// The base amount field is editable only for the absolute method (index 1), because a rate
		/// is derived from it only there.
		/// </summary>
		private void EnableMeterGroupBaseAmountControls(bool bEnable)
		{
			lblBaseRatePerCopy.Enabled = bEnable;
			calcBaseRatePerCopy.Enabled = bEnable;
			lblRoundBaseAmountTo.Enabled = bEnable;
			cmbRoundBaseAmountTo.Enabled = bEnable;
			lblDecimalPlaces.Enabled = bEnable;
			lblPerBaseBillingCycle.Enabled = bEnable;
			// The base amount field and its label need both the checkbox and the absolute method.
			lblBaseAmountLabel.Enabled = cboCoveredCopiesMethod.SelectedIndex == 1 && bEnable;
			lblBaseDistributionCode.Enabled = bEnable;
			calcBaseAmount.Enabled = cboCoveredCopiesMethod.SelectedIndex == 1 && bEnable;
			lblPerBaseBillingCycle.Enabled = cboCoveredCopiesMethod.SelectedIndex == 1 && bEnable;
			lkupBaseDistributionCode.Enabled = bEnable;
		}

		/// <summary>
		/// Rebuilds both summary panels. The first shows the overage cycle and covered or minimum
		/// copies, and the second shows the base cycle and the group base amount. It also refreshes
		/// _cBaseAmount and calcBaseAmount, which CalculateBaseRatePerCopy compares against.
		/// </summary>
		private void UpdateBaseRateMsg()
		{
			// Handlers can run before a contract is assigned, and there is nothing to summarize
			// without one.
			if (_oQContract == null) return;

			// Both panels are cleared first, so a branch that adds nothing leaves its panel empty.
			lblBaseRateMsg.Text = "";
			lblBaseRateMsg2.Text = "";

			// The first builder holds the overage cycle and copies text, and the second holds the
			// base cycle and base amount text.
			StringBuilder oSB1 = new StringBuilder();
			StringBuilder oSB2 = new StringBuilder();

			// A picked override cycle is loaded from its ID for its description. Otherwise the
			// contract's own overage cycle is described.
			if (chkOverrideOverageCycle.Checked && lkupOverageCycle.ID != DG.DB.Utils.Basic.IDNull)
			{
				CoSCBillingCycle oQCycle = new CoSCBillingCycle();
				oQCycle.Load(lkupOverageCycle.ID);
				oSB1.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "OverageCycle", lblBaseRateMsg, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " " + oQCycle.Description + "\n");
				// Overage method 2 describes the copies as minimum copies, not covered copies.
				if (this.lkupOverageMethod.ID == 2)
				{
					// The [@CoveredCopies] placeholder is added here and replaced just below, once
					// the method is known.
					oSB1.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "MinimumCopies", lblCoveredCopies, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " [@CoveredCopies]");
				}else{
					oSB1.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " [@CoveredCopies]");
				}
				// In percent mode the value is a fraction, so 0.85 shows as "85%".
				if (cboCoveredCopiesMethod.SelectedIndex == 0)
				{
					oSB1.Replace("[@CoveredCopies]", Format.DoubleToString(calcCoveredCopies.NumericValue * 100, 0) + "% " + DG.Resources.Strings.ControlStringGet(ME_NAME, "OfExpectedCopies", lblCoveredCopies, DG.Resources.Ops.AccessKey));
				}else{
					// In absolute mode the count is shown with no decimals, so 1234.6 shows as
					// 1235 if DoubleToString rounds.
					oSB1.Replace("[@CoveredCopies]", Format.DoubleToString(calcCoveredCopies.NumericValue, 0));
				}

				oQCycle = null;
			}else if (_oQContract.OverageBillingCycle != null)
			{
				oSB1.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "OverageCycle", lblBaseRateMsg, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " " + _oQContract.OverageBillingCycle.Description + "\n");
				if (this.lkupOverageMethod.ID == 2)
				{
					oSB1.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "MinimumCopies", lblCoveredCopies, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " [@CoveredCopies]");
				}
				else
				{
					oSB1.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " [@CoveredCopies]");
				}
				if (cboCoveredCopiesMethod.SelectedIndex == 0)
				{
					oSB1.Replace("[@CoveredCopies]", Format.DoubleToString(calcCoveredCopies.NumericValue * 100, 0) + "% " + DG.Resources.Strings.ControlStringGet(ME_NAME, "OfExpectedCopies", lblCoveredCopies, DG.Resources.Ops.AccessKey));
				}
				else
				{
					oSB1.Replace("[@CoveredCopies]", Format.DoubleToString(calcCoveredCopies.NumericValue, 0));
				}
			}

			// Without both cycles there is no base line, and _cBaseAmount is not refreshed.
			if (_oQContract.BaseBillingCycle != null && _oQContract.OverageBillingCycle != null)
			{
				oSB2.Append(DG.Resources.Strings.ControlStringGet(ME_NAME, "BaseCycle", lblBaseRateMsg, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " " + _oQContract.BaseBillingCycle.Description);
				if (chkBillMeterGroupBaseAmount.Checked)
				{
					// In percent mode the fraction itself goes into the product. For example, 0.85
					// with a multiplier of 4 gives Math.Round(3.4) = 3 copies.
					_cBaseAmount = CalculateBaseAmount(calcBaseRatePerCopy.NumericValue, calcCoveredCopies.NumericValue, _dblCoveredCopiesBaseMultiplier);
					// The field is set to the computed amount so that it equals _cBaseAmount.
					// CalculateBaseRatePerCopy then does nothing unless the user types a different
					// amount.
					calcBaseAmount.NumericValue = (double)_cBaseAmount;
					oSB2.Append("\n" + DG.Resources.Strings.ControlStringGet(ME_NAME, "MeterGroupBase", lblBaseRateMsg, DG.Resources.Ops.AccessKey | DG.Resources.Ops.ColonPostfix) + " [@BaseAmount]");
					oSB2.Replace("[@BaseAmount]", currency.Format(_cBaseAmount));
				}
			}

			lblBaseRateMsg.Text = oSB1.ToString();
			lblBaseRateMsg2.Text = oSB2.ToString();

		}

		private void lkupOverageMethod_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				// Only method 3 uses a credit rate, so its field is hidden otherwise.
				if (e.iD == 2)
				{
					// The label wording follows the method, matching the wording used in the
					// summary panel.
					lblCoveredCopies.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "MinimumCopies", lblCoveredCopies, DG.Resources.Ops.ColonPostfix);
				}else{
					lblCoveredCopies.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CoveredCopies", lblCoveredCopies, DG.Resources.Ops.ColonPostfix);
				}

				if (e.iD == 3)
				{
					lblCreditRate.Visible = true;
					calcCreditRate.Visible = true;
				}else{
					lblCreditRate.Visible = false;
					calcCreditRate.Visible = false;
				}

				// Refreshed so that the summary switches between minimum copies and covered
				// copies.
				UpdateBaseRateMsg();
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		private void calcCoveredCopies_ValueChange(object sender, EventArgs e)
		{
			CalcEffectiveMeterBaseGroupAmount();
		}

		private void CalcEffectiveMeterBaseGroupAmount()
		{
			UpdateBaseRateMsg();
		}

		/// <summary>
		/// Base amount is the rate times covered copies scaled to the base cycle, with the copies
		/// rounded to whole units and the result rounded to the chosen digits. For example, rate
		/// 0.0123, 1000 copies and a multiplier of 2.5 give 2500 copies and 30.75.
		/// </summary>
		private currency CalculateBaseAmount(double dblBaseRatePerCopy, double dblCoveredCopies, double dblCoveredCopiesBaseMultiplier)
		{
			return (currency)(Math.Round(dblBaseRatePerCopy * Math.Round(dblCoveredCopies * dblCoveredCopiesBaseMultiplier, 0), GetRoundBaseAmountNoDigits()));
		}

		/// <summary>
		/// Text that cannot be parsed gives 0 digits.
		/// </summary>
		private int GetRoundBaseAmountNoDigits()
		{
			int iResult = 0;
			try
			{
				iResult = Convert.ToInt32(cmbRoundBaseAmountTo.Text);
			}
			catch
			{

			}
			return iResult;
		}

		private void calcBaseRatePerCopy_ValueChange(object sender, EventArgs e)
		{
			UpdateBaseRateMsg();
		}

		private void cmbRoundBaseAmountTo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateBaseRateMsg();
		}

		private void calcBaseAmount_Leave(object sender, EventArgs e)
		{
			try
			{
				// Runs when focus leaves the field, not on each keystroke, so the rate is derived
				// from the finished amount.
				CalculateBaseRatePerCopy();
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		/// <summary>
		/// Works back from a base amount typed by the user to a per-copy rate, so that
		/// CalculateBaseAmount on that rate gives the typed amount again. It only acts when the
		/// typed amount differs from _cBaseAmount, the value last computed here.
		/// </summary>
		private void CalculateBaseRatePerCopy()
		{
			// Brings the typed amount to currency precision before it is compared with the
			// computed amount.
			if ((currency)calcBaseAmount.NumericValue != Numeric.RoundCurrency((currency)calcBaseAmount.NumericValue))
			{
				calcBaseAmount.NumericValue = (double)(Numeric.RoundCurrency((currency)calcBaseAmount.NumericValue));
			}

			if ((currency)(calcBaseAmount.NumericValue) != _cBaseAmount)
			{
				// Kept in a local variable because changing the rounding setting below raises
				// SelectedIndexChanged. That runs UpdateBaseRateMsg, which rewrites calcBaseAmount
				// from the old rate.
				currency cBaseAmount = (currency)(calcBaseAmount.NumericValue);
				double d = 0;

				// With zero covered copies no rate can be derived, so the rate is set to 0.
				if (calcCoveredCopies.NumericValue != 0)
				{
					// Divides by the covered copies times the multiplier, rounded to whole units
					// as CalculateBaseAmount does, so that the loop below can reproduce the amount.
					d = (double)cBaseAmount / Math.Round(calcCoveredCopies.NumericValue * _dblCoveredCopiesBaseMultiplier, 0);

					int i = 0;
					bool done = true;
					double dbl= 0.0;
					
					i = GetRoundBaseAmountNoDigits();
					// A typed amount can carry more decimals than the rounding setting allows. The
					// digit count is raised until the amount keeps its value at that precision.
					// For example, with 12.50 and 0 digits, rounding gives 12, so the setting
					// moves to "1".
					if (i < 2)
					{
						// The loop continues while done is true, and a match sets done to false.
						// For example, 12.34 with a setting of 0 fails at 0 and 1 digits and stops
						// at 2.
						while (done == true)
						{
							if ((currency)Math.Round(calcBaseAmount.NumericValue, i) == cBaseAmount)
							{
								done = false;
							}else{
								i++;
							}
						}
						if (i != GetRoundBaseAmountNoDigits())
						{
							// Only a changed digit count is written back. The new setting then
							// governs the rounding in the rate search below.
							cmbRoundBaseAmountTo.Text = i.ToString();
						}
					}

					done = true;
					i = 0;

					// Tries rate precisions 0, 1, 2 and so on, and keeps the first one whose
					// recomputed amount equals the typed amount. For example, with 45.00, 1000
					// copies and a multiplier of 3, d is 0.015. The rate 0.02 gives 60, and 0.015
					// gives 45, so 0.015 is kept.
					while (done == true)
					{
						// Each pass tries the exact rate d rounded to i decimals, so coarser rates
						// are preferred when they still reproduce the amount.
						dbl = Math.Round(d, i);
						if (CalculateBaseAmount(dbl, calcCoveredCopies.NumericValue, _dblCoveredCopiesBaseMultiplier) == cBaseAmount)
						{
							done = false;
						}
						// i also advances after a match, so dbl, not Math.Round(d, i), holds the
						// rate that matched.
						i++;
					}
					d = dbl;
				}

				// With zero covered copies, d is still 0 here, so the rate is cleared.
				calcBaseRatePerCopy.NumericValue = d;

			}
		}

		private void lkupOverageCycle_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				// The multiplier is updated before the summary, because the summary's base amount
				// uses it.
				SetCoveredCopiesBaseMultiplier();
				UpdateBaseRateMsg();
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		/// <summary>
		/// Recomputes the base multiplier from the base cycle and from the override cycle when one
		/// is picked, otherwise from the contract's overage cycle. If either billing side is not
		/// set up, the multiplier is the default of a new meter group.
		/// </summary>
		private void SetCoveredCopiesBaseMultiplier()
		{
			// The billing meter group computes the multiplier. The contract meter group is used
			// only to turn the picked cycle ID into its OverageBillingCycle.
			CoSCBillingMeterGroup oOMBG = new CoSCBillingMeterGroup();
			CoSCQContractMeterGroup oQCMG = new CoSCQContractMeterGroup();

			if (_oQContract.BaseBillingIsSetup && _oQContract.OverageBillingIsSetup)
			{
				if (chkOverrideOverageCycle.Checked && lkupOverageCycle.ID != DG.DB.Utils.Basic.IDNull)
				{
					oQCMG.OverageBillingCycleID = lkupOverageCycle.ID;

					// Months and years are folded into months for both cycles. For example, a
					// 3-month base cycle with a 1-year override passes 3, 0, 12, 0.
					oOMBG.SetCoveredCopiesBaseMultiplier(_oQContract.BaseBillingCycle.Months + _oQContract.BaseBillingCycle.Years * 12, _oQContract.BaseBillingCycle.Days, oQCMG.OverageBillingCycle.Months + oQCMG.OverageBillingCycle.Years * 12, oQCMG.OverageBillingCycle.Days);
				}else{
					oOMBG.SetCoveredCopiesBaseMultiplier(_oQContract.BaseBillingCycle.Months + _oQContract.BaseBillingCycle.Years * 12, _oQContract.BaseBillingCycle.Days, _oQContract.OverageBillingCycle.Months + _oQContract.OverageBillingCycle.Years * 12, _oQContract.OverageBillingCycle.Days);
				}
			}
			// Read even when billing is not set up, so the multiplier falls back to the default of
			// a new billing meter group.
			_dblCoveredCopiesBaseMultiplier = oOMBG.CoveredCopiesBaseMultiplier;

			oOMBG = null;
			oQCMG = null;
		}

		private void chkOverrideOverageCycle_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// An override needs a contract overage cycle to be a multiple of. Clearing the box
				// re-enters this handler with Checked false, which disables the cycle controls.
				if (chkOverrideOverageCycle.Checked && _oQContract.OverageBillingCycleID == DG.DB.Utils.Basic.IDNull)
				{
					DGMessagebox.Show(DG.Resources.Strings.MessageStringGet(ME_NAME, "YouMustPickAnOverageCycleForTheContractBeforeYouCanPickAnOverrideForTheMeterGroups"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// The contract's OverageBillingCycleID is checked because the override list is
					// limited to multiples of that cycle.
					chkOverrideOverageCycle.Checked = false;
					return;
				}

				bool cycleEnabled = chkOverrideOverageCycle.Checked;

				lkupOverageCycle.Enabled = cycleEnabled;
				lblOverageCycle.Enabled = cycleEnabled;
				// Marking the label required makes cmdOK_Click demand an override cycle only while
				// the override is on.
				lblOverageCycle.Required = cycleEnabled;

				// The multiplier is updated before the summary so that both panels use the cycle
				// now in effect.
				SetCoveredCopiesBaseMultiplier();
				UpdateBaseRateMsg();
			}
			catch (Exception exc)
			{
				ErrMod.DisplayError(exc);
			}
		}

		#region " Windows Form Designer generated code "
		private System.ComponentModel.IContainer components;
		private DGRadioButton optByMeter;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		/// <summary>
		/// These controls are public, so code outside the form can read the entered values after
		/// OK.
		/// </summary>
		public DGButton cmdOK;
		public DGButton cmdCancel;
		private DGRadioButton optByMeterType;
		private DGRadioButton optByEquipmentCodeAndMeterType;
		private DGRadioButton optByModelCategoryAndMeterType;
		private DGRadioButton optByModelAndMeterType;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		public DGCalc calcCoveredCopies;
		public DGLabel lblOvgType;
		public DGLookup lkupOvgType;
		public DGLabel lblOverageMethod;
		public DGLookup lkupOverageMethod;
		private DGDividerLabel lblCoveredCopiesSection;
		public DGLabel lblCoveredCopies;
		public DGLabel lblCoveredCopiesMethod;
		public DGLabel lblOverageRateOf;
		private DGLabel lblCreditRate;
		public DGCalc calcOverageRate;
		public DGCalc calcCreditRate;
		private DGComboBox cboCoveredCopiesMethod;
		private DGLabel lblMeterType;
		public DGLookup lkupMeterType;
		private DGDividerLabel lblGroupBy;
		public DGCheckBox chkBillMeterGroupBaseAmount;
		private DGLabel lblBaseRatePerCopy;
		public DGCalc calcBaseRatePerCopy;
		private DGLabel lblRoundBaseAmountTo;
		public DGComboBox cmbRoundBaseAmountTo;
		private DGLabel lblDecimalPlaces;
		private DGLabel lblBaseAmountLabel;
		public DGCalc calcBaseAmount;
		private DGLabel lblPerBaseBillingCycle;
		private DGLabel lblBaseDistributionCode;
		public DGLookup lkupBaseDistributionCode;
		private DGInfoPanel dgInfoPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
		private System.Windows.Forms.PictureBox _Image_2;
		private DGLabel lblBaseRateMsg;
		private DGInfoPanel dgInfoPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
		private System.Windows.Forms.PictureBox _Image_3;
		private DGLabel lblBaseRateMsg2;
		public DGLabel lblOverageCycle;
		public DGLookup lkupOverageCycle;
		public DGCheckBox chkOverrideOverageCycle;

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container along with the form.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout inside tableLayoutPanel1 and attaches the event handlers used above.
		/// Because the handlers are attached here, changes that FormSetup makes to these controls
		/// already raise them.
		/// </summary>
		private void InitializeComponent()
		{
			this.optByMeter = new DGRadioButton();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.cmdOK = new DGButton();
			this.cmdCancel = new DGButton();
			this.optByMeterType = new DGRadioButton();
			this.optByEquipmentCodeAndMeterType = new DGRadioButton();
			this.optByModelCategoryAndMeterType = new DGRadioButton();
			this.optByModelAndMeterType = new DGRadioButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.dgInfoPanel2 = new DGInfoPanel();
			this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
			this._Image_3 = new System.Windows.Forms.PictureBox();
			this.lblBaseRateMsg2 = new DGLabel();
			this.dgInfoPanel1 = new DGInfoPanel();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this._Image_2 = new System.Windows.Forms.PictureBox();
			this.lblBaseRateMsg = new DGLabel();
			this.lblGroupBy = new DGDividerLabel();
			this.calcCoveredCopies = new DGCalc();
			this.calcCreditRate = new DGCalc();
			this.calcOverageRate = new DGCalc();
			this.lblCoveredCopies = new DGLabel();
			this.lblCoveredCopiesMethod = new DGLabel();
			this.lblCoveredCopiesSection = new DGDividerLabel();
			this.lkupOverageMethod = new DGLookup();
			this.lblOverageMethod = new DGLabel();
			this.lblOverageRateOf = new DGLabel();
			this.lblCreditRate = new DGLabel();
			this.cboCoveredCopiesMethod = new DGComboBox();
			this.lblMeterType = new DGLabel();
			this.lkupMeterType = new DGLookup();
			this.lblOvgType = new DGLabel();
			this.lkupOvgType = new DGLookup();
			this.lblBaseRatePerCopy = new DGLabel();
			this.calcBaseRatePerCopy = new DGCalc();
			this.lblRoundBaseAmountTo = new DGLabel();
			this.cmbRoundBaseAmountTo = new DGComboBox();
			this.lblDecimalPlaces = new DGLabel();
			this.lblBaseAmountLabel = new DGLabel();
			this.calcBaseAmount = new DGCalc();
			this.lblPerBaseBillingCycle = new DGLabel();
			this.lblBaseDistributionCode = new DGLabel();
			this.lkupBaseDistributionCode = new DGLookup();
			this.chkBillMeterGroupBaseAmount = new DGCheckBox();
			this.lblOverageCycle = new DGLabel();
			this.lkupOverageCycle = new DGLookup();
			this.chkOverrideOverageCycle = new DGCheckBox();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.dgInfoPanel2.SuspendLayout();
			this.tableLayoutPanel7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._Image_3)).BeginInit();
			this.dgInfoPanel1.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._Image_2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCoveredCopies)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCreditRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcOverageRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageMethod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupMeterType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOvgType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseRatePerCopy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseAmount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupBaseDistributionCode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageCycle)).BeginInit();
			this.SuspendLayout();
			// 
			// optByMeter
			// 
			this.optByMeter.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optByMeter, 2);
			this.optByMeter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optByMeter.Location = new System.Drawing.Point(15, 41);
			this.optByMeter.Margin = new System.Windows.Forms.Padding(0);
			this.optByMeter.Name = "optByMeter";
			this.optByMeter.RightToModify = 0L;
			this.optByMeter.RightToView = 0L;
			this.optByMeter.Size = new System.Drawing.Size(80, 17);
			this.optByMeter.TabIndex = 2;
			this.optByMeter.TabStop = true;
			this.optByMeter.Text = "By meter";
			this.optByMeter.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel4.AutoSize = true;
			this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel4.ColumnCount = 4;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel4, 8);
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel4.Controls.Add(this.cmdOK, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.cmdCancel, 2, 0);
			this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 465);
			this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 1;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel4.Size = new System.Drawing.Size(763, 24);
			this.tableLayoutPanel4.TabIndex = 35;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(617, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0L;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 0;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(693, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0L;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// optByMeterType
			// 
			this.optByMeterType.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optByMeterType, 2);
			this.optByMeterType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optByMeterType.Location = new System.Drawing.Point(15, 18);
			this.optByMeterType.Margin = new System.Windows.Forms.Padding(0);
			this.optByMeterType.Name = "optByMeterType";
			this.optByMeterType.RightToModify = 0L;
			this.optByMeterType.RightToView = 0L;
			this.optByMeterType.Size = new System.Drawing.Size(105, 17);
			this.optByMeterType.TabIndex = 1;
			this.optByMeterType.TabStop = true;
			this.optByMeterType.Text = "By meter type";
			this.optByMeterType.UseVisualStyleBackColor = true;
			// 
			// optByEquipmentCodeAndMeterType
			// 
			this.optByEquipmentCodeAndMeterType.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optByEquipmentCodeAndMeterType, 2);
			this.optByEquipmentCodeAndMeterType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optByEquipmentCodeAndMeterType.Location = new System.Drawing.Point(15, 64);
			this.optByEquipmentCodeAndMeterType.Margin = new System.Windows.Forms.Padding(0);
			this.optByEquipmentCodeAndMeterType.Name = "optByEquipmentCodeAndMeterType";
			this.optByEquipmentCodeAndMeterType.RightToModify = 0L;
			this.optByEquipmentCodeAndMeterType.RightToView = 0L;
			this.optByEquipmentCodeAndMeterType.Size = new System.Drawing.Size(205, 17);
			this.optByEquipmentCodeAndMeterType.TabIndex = 3;
			this.optByEquipmentCodeAndMeterType.TabStop = true;
			this.optByEquipmentCodeAndMeterType.Text = "By equipment code and meter type";
			this.optByEquipmentCodeAndMeterType.UseVisualStyleBackColor = true;
			// 
			// optByModelCategoryAndMeterType
			// 
			this.optByModelCategoryAndMeterType.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optByModelCategoryAndMeterType, 2);
			this.optByModelCategoryAndMeterType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optByModelCategoryAndMeterType.Location = new System.Drawing.Point(15, 87);
			this.optByModelCategoryAndMeterType.Margin = new System.Windows.Forms.Padding(0);
			this.optByModelCategoryAndMeterType.Name = "optByModelCategoryAndMeterType";
			this.optByModelCategoryAndMeterType.RightToModify = 0L;
			this.optByModelCategoryAndMeterType.RightToView = 0L;
			this.optByModelCategoryAndMeterType.Size = new System.Drawing.Size(203, 17);
			this.optByModelCategoryAndMeterType.TabIndex = 4;
			this.optByModelCategoryAndMeterType.TabStop = true;
			this.optByModelCategoryAndMeterType.Text = "By model category and meter type";
			this.optByModelCategoryAndMeterType.UseVisualStyleBackColor = true;
			// 
			// optByModelAndMeterType
			// 
			this.optByModelAndMeterType.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optByModelAndMeterType, 2);
			this.optByModelAndMeterType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optByModelAndMeterType.Location = new System.Drawing.Point(15, 110);
			this.optByModelAndMeterType.Margin = new System.Windows.Forms.Padding(0);
			this.optByModelAndMeterType.Name = "optByModelAndMeterType";
			this.optByModelAndMeterType.RightToModify = 0L;
			this.optByModelAndMeterType.RightToView = 0L;
			this.optByModelAndMeterType.Size = new System.Drawing.Size(157, 17);
			this.optByModelAndMeterType.TabIndex = 5;
			this.optByModelAndMeterType.TabStop = true;
			this.optByModelAndMeterType.Text = "By model and meter type";
			this.optByModelAndMeterType.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 8;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.dgInfoPanel2, 5, 18);
			this.tableLayoutPanel1.Controls.Add(this.dgInfoPanel1, 0, 18);
			this.tableLayoutPanel1.Controls.Add(this.lblGroupBy, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.calcCoveredCopies, 2, 14);
			this.tableLayoutPanel1.Controls.Add(this.optByModelAndMeterType, 1, 5);
			this.tableLayoutPanel1.Controls.Add(this.optByModelCategoryAndMeterType, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.optByMeter, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.optByMeterType, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.calcCreditRate, 2, 16);
			this.tableLayoutPanel1.Controls.Add(this.calcOverageRate, 2, 15);
			this.tableLayoutPanel1.Controls.Add(this.lblCoveredCopies, 1, 14);
			this.tableLayoutPanel1.Controls.Add(this.lblCoveredCopiesMethod, 1, 13);
			this.tableLayoutPanel1.Controls.Add(this.lblCoveredCopiesSection, 0, 12);
			this.tableLayoutPanel1.Controls.Add(this.lkupOverageMethod, 2, 11);
			this.tableLayoutPanel1.Controls.Add(this.lblOverageMethod, 0, 11);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 19);
			this.tableLayoutPanel1.Controls.Add(this.lblOverageRateOf, 0, 15);
			this.tableLayoutPanel1.Controls.Add(this.lblCreditRate, 0, 16);
			this.tableLayoutPanel1.Controls.Add(this.cboCoveredCopiesMethod, 2, 13);
			this.tableLayoutPanel1.Controls.Add(this.lblMeterType, 0, 7);
			this.tableLayoutPanel1.Controls.Add(this.lkupMeterType, 2, 7);
			this.tableLayoutPanel1.Controls.Add(this.optByEquipmentCodeAndMeterType, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblOvgType, 0, 17);
			this.tableLayoutPanel1.Controls.Add(this.lkupOvgType, 2, 17);
			this.tableLayoutPanel1.Controls.Add(this.lblBaseRatePerCopy, 5, 14);
			this.tableLayoutPanel1.Controls.Add(this.calcBaseRatePerCopy, 6, 14);
			this.tableLayoutPanel1.Controls.Add(this.lblRoundBaseAmountTo, 5, 15);
			this.tableLayoutPanel1.Controls.Add(this.cmbRoundBaseAmountTo, 6, 15);
			this.tableLayoutPanel1.Controls.Add(this.lblDecimalPlaces, 7, 15);
			this.tableLayoutPanel1.Controls.Add(this.lblBaseAmountLabel, 5, 16);
			this.tableLayoutPanel1.Controls.Add(this.calcBaseAmount, 6, 16);
			this.tableLayoutPanel1.Controls.Add(this.lblPerBaseBillingCycle, 7, 16);
			this.tableLayoutPanel1.Controls.Add(this.lblBaseDistributionCode, 5, 17);
			this.tableLayoutPanel1.Controls.Add(this.lkupBaseDistributionCode, 6, 17);
			this.tableLayoutPanel1.Controls.Add(this.chkBillMeterGroupBaseAmount, 4, 13);
			this.tableLayoutPanel1.Controls.Add(this.lblOverageCycle, 0, 10);
			this.tableLayoutPanel1.Controls.Add(this.lkupOverageCycle, 2, 10);
			this.tableLayoutPanel1.Controls.Add(this.chkOverrideOverageCycle, 0, 9);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 20;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(763, 489);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// dgInfoPanel2
			// 
			this.dgInfoPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.dgInfoPanel2.BackColor = System.Drawing.SystemColors.Info;
			this.dgInfoPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tableLayoutPanel1.SetColumnSpan(this.dgInfoPanel2, 3);
			this.dgInfoPanel2.Controls.Add(this.tableLayoutPanel7);
			this.dgInfoPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgInfoPanel2.ForwardMouseEvents = false;
			this.dgInfoPanel2.Location = new System.Drawing.Point(391, 398);
			this.dgInfoPanel2.MaintainSpace = false;
			this.dgInfoPanel2.Margin = new System.Windows.Forms.Padding(0, 10, 0, 2);
			this.dgInfoPanel2.Name = "dgInfoPanel2";
			this.dgInfoPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.dgInfoPanel2.Size = new System.Drawing.Size(372, 50);
			this.dgInfoPanel2.TabIndex = 34;
			// 
			// tableLayoutPanel7
			// 
			this.tableLayoutPanel7.AutoSize = true;
			this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel7.ColumnCount = 2;
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel7.Controls.Add(this._Image_3, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.lblBaseRateMsg2, 1, 0);
			this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel7.Location = new System.Drawing.Point(1, 1);
			this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			this.tableLayoutPanel7.RowCount = 3;
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel7.Size = new System.Drawing.Size(368, 46);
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
			this.lblBaseRateMsg2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBaseRateMsg2.AutoSize = true;
			this.lblBaseRateMsg2.Location = new System.Drawing.Point(19, 0);
			this.lblBaseRateMsg2.Margin = new System.Windows.Forms.Padding(0);
			this.lblBaseRateMsg2.Name = "lblBaseRateMsg2";
			this.lblBaseRateMsg2.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseRateMsg2.Required = false;
			this.lblBaseRateMsg2.ReserveSpace = false;
			this.lblBaseRateMsg2.RightToModify = 0L;
			this.lblBaseRateMsg2.RightToView = 0L;
			this.lblBaseRateMsg2.Size = new System.Drawing.Size(349, 17);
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
			this.tableLayoutPanel1.SetColumnSpan(this.dgInfoPanel1, 3);
			this.dgInfoPanel1.Controls.Add(this.tableLayoutPanel5);
			this.dgInfoPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgInfoPanel1.ForwardMouseEvents = false;
			this.dgInfoPanel1.Location = new System.Drawing.Point(0, 398);
			this.dgInfoPanel1.MaintainSpace = false;
			this.dgInfoPanel1.Margin = new System.Windows.Forms.Padding(0, 10, 0, 2);
			this.dgInfoPanel1.Name = "dgInfoPanel1";
			this.dgInfoPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.dgInfoPanel1.Size = new System.Drawing.Size(356, 50);
			this.dgInfoPanel1.TabIndex = 21;
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.AutoSize = true;
			this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel5.ColumnCount = 2;
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.Controls.Add(this._Image_2, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.lblBaseRateMsg, 1, 0);
			this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel5.Location = new System.Drawing.Point(1, 1);
			this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			this.tableLayoutPanel5.RowCount = 2;
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel5.Size = new System.Drawing.Size(352, 46);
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
			this.lblBaseRateMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBaseRateMsg.AutoSize = true;
			this.lblBaseRateMsg.Location = new System.Drawing.Point(19, 0);
			this.lblBaseRateMsg.Margin = new System.Windows.Forms.Padding(0);
			this.lblBaseRateMsg.Name = "lblBaseRateMsg";
			this.lblBaseRateMsg.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseRateMsg.Required = false;
			this.lblBaseRateMsg.ReserveSpace = false;
			this.lblBaseRateMsg.RightToModify = 0L;
			this.lblBaseRateMsg.RightToView = 0L;
			this.lblBaseRateMsg.Size = new System.Drawing.Size(333, 17);
			this.lblBaseRateMsg.TabIndex = 0;
			this.lblBaseRateMsg.Text = "[lblBaseRateMsg]";
			this.lblBaseRateMsg.WordWrapWidth = 290;
			// 
			// lblGroupBy
			// 
			this.lblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.SetColumnSpan(this.lblGroupBy, 3);
			this.lblGroupBy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblGroupBy.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblGroupBy.Location = new System.Drawing.Point(0, 0);
			this.lblGroupBy.Margin = new System.Windows.Forms.Padding(0);
			this.lblGroupBy.Name = "lblGroupBy";
			this.lblGroupBy.Required = false;
			this.lblGroupBy.ReserveSpace = false;
			this.lblGroupBy.RightToView = 0L;
			this.lblGroupBy.Size = new System.Drawing.Size(356, 18);
			this.lblGroupBy.TabIndex = 0;
			this.lblGroupBy.TabStop = false;
			this.lblGroupBy.Text = "[Group by]";
			// 
			// calcCoveredCopies
			// 
			this.calcCoveredCopies.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcCoveredCopies.CalculatorVisible = true;
			this.calcCoveredCopies.CanBeEmpty = false;
			this.calcCoveredCopies.CtlEnabled = -1;
			this.calcCoveredCopies.DecimalPlaces = 2;
			this.calcCoveredCopies.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.Round;
			this.calcCoveredCopies.Location = new System.Drawing.Point(155, 296);
			this.calcCoveredCopies.Margin = new System.Windows.Forms.Padding(0);
			this.calcCoveredCopies.MinimumSize = new System.Drawing.Size(60, 22);
			this.calcCoveredCopies.Name = "calcCoveredCopies";
			this.calcCoveredCopies.NumericMaxValue = 999999999999D;
			this.calcCoveredCopies.NumericMinValue = -999999999999D;
			this.calcCoveredCopies.NumericValue = 0D;
			this.calcCoveredCopies.Padding = new System.Windows.Forms.Padding(2);
			this.calcCoveredCopies.RightToModify = 0L;
			this.calcCoveredCopies.RightToView = 0L;
			this.calcCoveredCopies.Size = new System.Drawing.Size(117, 22);
			this.calcCoveredCopies.TabIndex = 17;
			this.calcCoveredCopies.TextFormat = DGCalc.DGCalcNumericFormat.ctfNumeric;
			this.calcCoveredCopies.UseThousandsSeparator = true;
			this.calcCoveredCopies.ValueChange += new System.EventHandler(this.calcCoveredCopies_ValueChange);
			// 
			// calcCreditRate
			// 
			this.calcCreditRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcCreditRate.CalculatorVisible = true;
			this.calcCreditRate.CanBeEmpty = false;
			this.calcCreditRate.CtlEnabled = -1;
			this.calcCreditRate.DecimalPlaces = 2;
			this.calcCreditRate.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.Round;
			this.calcCreditRate.Location = new System.Drawing.Point(155, 342);
			this.calcCreditRate.Margin = new System.Windows.Forms.Padding(0);
			this.calcCreditRate.MinimumSize = new System.Drawing.Size(60, 22);
			this.calcCreditRate.Name = "calcCreditRate";
			this.calcCreditRate.NumericMaxValue = 999999999999D;
			this.calcCreditRate.NumericMinValue = -999999999999D;
			this.calcCreditRate.NumericValue = 0D;
			this.calcCreditRate.Padding = new System.Windows.Forms.Padding(2);
			this.calcCreditRate.RightToModify = 0L;
			this.calcCreditRate.RightToView = 0L;
			this.calcCreditRate.Size = new System.Drawing.Size(117, 22);
			this.calcCreditRate.TabIndex = 21;
			this.calcCreditRate.TextFormat = DGCalc.DGCalcNumericFormat.ctfNumeric;
			this.calcCreditRate.UseThousandsSeparator = true;
			// 
			// calcOverageRate
			// 
			this.calcOverageRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcOverageRate.CalculatorVisible = true;
			this.calcOverageRate.CanBeEmpty = false;
			this.calcOverageRate.CtlEnabled = -1;
			this.calcOverageRate.DecimalPlaces = 2;
			this.calcOverageRate.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.Round;
			this.calcOverageRate.Location = new System.Drawing.Point(155, 319);
			this.calcOverageRate.Margin = new System.Windows.Forms.Padding(0);
			this.calcOverageRate.MinimumSize = new System.Drawing.Size(60, 22);
			this.calcOverageRate.Name = "calcOverageRate";
			this.calcOverageRate.NumericMaxValue = 999999999999D;
			this.calcOverageRate.NumericMinValue = -999999999999D;
			this.calcOverageRate.NumericValue = 0D;
			this.calcOverageRate.Padding = new System.Windows.Forms.Padding(2);
			this.calcOverageRate.RightToModify = 0L;
			this.calcOverageRate.RightToView = 0L;
			this.calcOverageRate.Size = new System.Drawing.Size(117, 22);
			this.calcOverageRate.TabIndex = 19;
			this.calcOverageRate.TextFormat = DGCalc.DGCalcNumericFormat.ctfNumeric;
			this.calcOverageRate.UseThousandsSeparator = true;
			// 
			// lblCoveredCopies
			// 
			this.lblCoveredCopies.AutoSize = true;
			this.lblCoveredCopies.BackColor = System.Drawing.Color.Transparent;
			this.lblCoveredCopies.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCoveredCopies.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoveredCopies.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCoveredCopies.Location = new System.Drawing.Point(15, 298);
			this.lblCoveredCopies.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblCoveredCopies.Name = "lblCoveredCopies";
			this.lblCoveredCopies.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblCoveredCopies.Required = false;
			this.lblCoveredCopies.ReserveSpace = true;
			this.lblCoveredCopies.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCoveredCopies.RightToModify = 0L;
			this.lblCoveredCopies.RightToView = 0L;
			this.lblCoveredCopies.Size = new System.Drawing.Size(105, 17);
			this.lblCoveredCopies.TabIndex = 16;
			this.lblCoveredCopies.Text = "[&Covered copies:]";
			this.lblCoveredCopies.WordWrapWidth = 0;
			// 
			// lblCoveredCopiesMethod
			// 
			this.lblCoveredCopiesMethod.AutoSize = true;
			this.lblCoveredCopiesMethod.BackColor = System.Drawing.Color.Transparent;
			this.lblCoveredCopiesMethod.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCoveredCopiesMethod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCoveredCopiesMethod.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCoveredCopiesMethod.Location = new System.Drawing.Point(15, 275);
			this.lblCoveredCopiesMethod.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblCoveredCopiesMethod.Name = "lblCoveredCopiesMethod";
			this.lblCoveredCopiesMethod.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblCoveredCopiesMethod.Required = false;
			this.lblCoveredCopiesMethod.ReserveSpace = true;
			this.lblCoveredCopiesMethod.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCoveredCopiesMethod.RightToModify = 0L;
			this.lblCoveredCopiesMethod.RightToView = 0L;
			this.lblCoveredCopiesMethod.Size = new System.Drawing.Size(67, 17);
			this.lblCoveredCopiesMethod.TabIndex = 14;
			this.lblCoveredCopiesMethod.Text = "[&Method:]";
			this.lblCoveredCopiesMethod.WordWrapWidth = 0;
			// 
			// lblCoveredCopiesSection
			// 
			this.lblCoveredCopiesSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.SetColumnSpan(this.lblCoveredCopiesSection, 3);
			this.lblCoveredCopiesSection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblCoveredCopiesSection.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblCoveredCopiesSection.Location = new System.Drawing.Point(0, 255);
			this.lblCoveredCopiesSection.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.lblCoveredCopiesSection.Name = "lblCoveredCopiesSection";
			this.lblCoveredCopiesSection.Required = false;
			this.lblCoveredCopiesSection.ReserveSpace = false;
			this.lblCoveredCopiesSection.RightToView = 0L;
			this.lblCoveredCopiesSection.Size = new System.Drawing.Size(356, 18);
			this.lblCoveredCopiesSection.TabIndex = 13;
			this.lblCoveredCopiesSection.TabStop = false;
			this.lblCoveredCopiesSection.Text = "[Covered Copies]";
			// 
			// lkupOverageMethod
			// 
			this.lkupOverageMethod.Location = new System.Drawing.Point(155, 222);
			this.lkupOverageMethod.Margin = new System.Windows.Forms.Padding(0);
			this.lkupOverageMethod.Name = "lkupOverageMethod";
			this.lkupOverageMethod.Padding = new System.Windows.Forms.Padding(2);
			this.lkupOverageMethod.RightToModify = 0L;
			this.lkupOverageMethod.RightToView = 0L;
			this.lkupOverageMethod.Size = new System.Drawing.Size(201, 21);
			this.lkupOverageMethod.TabIndex = 12;
			this.lkupOverageMethod.LookupID += new DGLookup.DGLookupIDEventHandler(this.lkupOverageMethod_LookupID);
			// 
			// lblOverageMethod
			// 
			this.lblOverageMethod.AutoSize = true;
			this.lblOverageMethod.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.SetColumnSpan(this.lblOverageMethod, 2);
			this.lblOverageMethod.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOverageMethod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOverageMethod.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOverageMethod.Location = new System.Drawing.Point(0, 222);
			this.lblOverageMethod.Margin = new System.Windows.Forms.Padding(0);
			this.lblOverageMethod.Name = "lblOverageMethod";
			this.lblOverageMethod.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOverageMethod.Required = false;
			this.lblOverageMethod.ReserveSpace = true;
			this.lblOverageMethod.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOverageMethod.RightToModify = 0L;
			this.lblOverageMethod.RightToView = 0L;
			this.lblOverageMethod.Size = new System.Drawing.Size(112, 17);
			this.lblOverageMethod.TabIndex = 11;
			this.lblOverageMethod.Text = "[&Overage method:]";
			this.lblOverageMethod.WordWrapWidth = 0;
			// 
			// lblOverageRateOf
			// 
			this.lblOverageRateOf.AutoSize = true;
			this.lblOverageRateOf.BackColor = System.Drawing.SystemColors.Control;
			this.tableLayoutPanel1.SetColumnSpan(this.lblOverageRateOf, 2);
			this.lblOverageRateOf.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOverageRateOf.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOverageRateOf.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOverageRateOf.Location = new System.Drawing.Point(0, 321);
			this.lblOverageRateOf.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblOverageRateOf.Name = "lblOverageRateOf";
			this.lblOverageRateOf.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOverageRateOf.Required = false;
			this.lblOverageRateOf.ReserveSpace = true;
			this.lblOverageRateOf.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOverageRateOf.RightToModify = 0L;
			this.lblOverageRateOf.RightToView = 0L;
			this.lblOverageRateOf.Size = new System.Drawing.Size(109, 17);
			this.lblOverageRateOf.TabIndex = 18;
			this.lblOverageRateOf.Text = "[&Overage rate of:]";
			this.lblOverageRateOf.WordWrapWidth = 0;
			// 
			// lblCreditRate
			// 
			this.lblCreditRate.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblCreditRate, 2);
			this.lblCreditRate.Location = new System.Drawing.Point(0, 344);
			this.lblCreditRate.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblCreditRate.Name = "lblCreditRate";
			this.lblCreditRate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblCreditRate.Required = false;
			this.lblCreditRate.ReserveSpace = true;
			this.lblCreditRate.RightToModify = 0L;
			this.lblCreditRate.RightToView = 0L;
			this.lblCreditRate.Size = new System.Drawing.Size(96, 17);
			this.lblCreditRate.TabIndex = 20;
			this.lblCreditRate.Text = "[&Credit rate of:]";
			this.lblCreditRate.WordWrapWidth = 0;
			// 
			// cboCoveredCopiesMethod
			// 
			this.cboCoveredCopiesMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCoveredCopiesMethod.FormattingEnabled = true;
			this.cboCoveredCopiesMethod.ItemHeight = 13;
			this.cboCoveredCopiesMethod.Location = new System.Drawing.Point(155, 273);
			this.cboCoveredCopiesMethod.Margin = new System.Windows.Forms.Padding(0);
			this.cboCoveredCopiesMethod.Name = "cboCoveredCopiesMethod";
			this.cboCoveredCopiesMethod.RightToModify = 0L;
			this.cboCoveredCopiesMethod.RightToView = 0L;
			this.cboCoveredCopiesMethod.Size = new System.Drawing.Size(201, 21);
			this.cboCoveredCopiesMethod.TabIndex = 12;
			this.cboCoveredCopiesMethod.SelectedIndexChanged += new System.EventHandler(this.cboCoveredCopiesMethod_SelectedIndexChanged);
			// 
			// lblMeterType
			// 
			this.lblMeterType.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblMeterType, 2);
			this.lblMeterType.Location = new System.Drawing.Point(0, 143);
			this.lblMeterType.Margin = new System.Windows.Forms.Padding(0);
			this.lblMeterType.Name = "lblMeterType";
			this.lblMeterType.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblMeterType.Required = true;
			this.lblMeterType.ReserveSpace = false;
			this.lblMeterType.RightToModify = 0L;
			this.lblMeterType.RightToView = 0L;
			this.lblMeterType.Size = new System.Drawing.Size(109, 17);
			this.lblMeterType.TabIndex = 6;
			this.lblMeterType.Text = "[Meter type filter:]";
			this.lblMeterType.WordWrapWidth = 0;
			// 
			// lkupMeterType
			// 
			this.lkupMeterType.Location = new System.Drawing.Point(155, 143);
			this.lkupMeterType.Margin = new System.Windows.Forms.Padding(0);
			this.lkupMeterType.Name = "lkupMeterType";
			this.lkupMeterType.Padding = new System.Windows.Forms.Padding(2);
			this.lkupMeterType.RightToModify = 0L;
			this.lkupMeterType.RightToView = 0L;
			this.lkupMeterType.Size = new System.Drawing.Size(201, 21);
			this.lkupMeterType.TabIndex = 7;
			// 
			// lblOvgType
			// 
			this.lblOvgType.AutoSize = true;
			this.lblOvgType.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.SetColumnSpan(this.lblOvgType, 2);
			this.lblOvgType.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOvgType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOvgType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOvgType.Location = new System.Drawing.Point(0, 367);
			this.lblOvgType.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblOvgType.Name = "lblOvgType";
			this.lblOvgType.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOvgType.Required = false;
			this.lblOvgType.ReserveSpace = true;
			this.lblOvgType.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOvgType.RightToModify = 0L;
			this.lblOvgType.RightToView = 0L;
			this.lblOvgType.Size = new System.Drawing.Size(155, 17);
			this.lblOvgType.TabIndex = 22;
			this.lblOvgType.Text = "[&Overage distribution code:]";
			this.lblOvgType.WordWrapWidth = 0;
			// 
			// lkupOvgType
			// 
			this.lkupOvgType.Location = new System.Drawing.Point(155, 365);
			this.lkupOvgType.Margin = new System.Windows.Forms.Padding(0);
			this.lkupOvgType.Name = "lkupOvgType";
			this.lkupOvgType.Padding = new System.Windows.Forms.Padding(2);
			this.lkupOvgType.RightToModify = 0L;
			this.lkupOvgType.RightToView = 0L;
			this.lkupOvgType.Size = new System.Drawing.Size(201, 21);
			this.lkupOvgType.TabIndex = 23;
			// 
			// lblBaseRatePerCopy
			// 
			this.lblBaseRatePerCopy.AutoSize = true;
			this.lblBaseRatePerCopy.Location = new System.Drawing.Point(391, 298);
			this.lblBaseRatePerCopy.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblBaseRatePerCopy.Name = "lblBaseRatePerCopy";
			this.lblBaseRatePerCopy.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseRatePerCopy.Required = false;
			this.lblBaseRatePerCopy.ReserveSpace = true;
			this.lblBaseRatePerCopy.RightToModify = 0L;
			this.lblBaseRatePerCopy.RightToView = 0L;
			this.lblBaseRatePerCopy.Size = new System.Drawing.Size(122, 17);
			this.lblBaseRatePerCopy.TabIndex = 25;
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
			this.calcBaseRatePerCopy.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.Round;
			this.calcBaseRatePerCopy.Location = new System.Drawing.Point(531, 296);
			this.calcBaseRatePerCopy.Margin = new System.Windows.Forms.Padding(0);
			this.calcBaseRatePerCopy.MinimumSize = new System.Drawing.Size(60, 21);
			this.calcBaseRatePerCopy.Name = "calcBaseRatePerCopy";
			this.calcBaseRatePerCopy.NumericMaxValue = 999999999999D;
			this.calcBaseRatePerCopy.NumericMinValue = -999999999999D;
			this.calcBaseRatePerCopy.NumericValue = 0D;
			this.calcBaseRatePerCopy.Padding = new System.Windows.Forms.Padding(2);
			this.calcBaseRatePerCopy.RightToModify = 0L;
			this.calcBaseRatePerCopy.RightToView = 0L;
			this.calcBaseRatePerCopy.Size = new System.Drawing.Size(94, 21);
			this.calcBaseRatePerCopy.TabIndex = 26;
			this.calcBaseRatePerCopy.TextFormat = DGCalc.DGCalcNumericFormat.ctfCurrency;
			this.calcBaseRatePerCopy.UseThousandsSeparator = true;
			this.calcBaseRatePerCopy.ValueChange += new System.EventHandler(this.calcBaseRatePerCopy_ValueChange);
			// 
			// lblRoundBaseAmountTo
			// 
			this.lblRoundBaseAmountTo.AutoSize = true;
			this.lblRoundBaseAmountTo.Location = new System.Drawing.Point(391, 321);
			this.lblRoundBaseAmountTo.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblRoundBaseAmountTo.Name = "lblRoundBaseAmountTo";
			this.lblRoundBaseAmountTo.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblRoundBaseAmountTo.Required = false;
			this.lblRoundBaseAmountTo.ReserveSpace = true;
			this.lblRoundBaseAmountTo.RightToModify = 0L;
			this.lblRoundBaseAmountTo.RightToView = 0L;
			this.lblRoundBaseAmountTo.Size = new System.Drawing.Size(140, 17);
			this.lblRoundBaseAmountTo.TabIndex = 27;
			this.lblRoundBaseAmountTo.Text = "[Round base amount to:]";
			this.lblRoundBaseAmountTo.WordWrapWidth = 0;
			// 
			// cmbRoundBaseAmountTo
			// 
			this.cmbRoundBaseAmountTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRoundBaseAmountTo.FormattingEnabled = true;
			this.cmbRoundBaseAmountTo.Location = new System.Drawing.Point(531, 319);
			this.cmbRoundBaseAmountTo.Margin = new System.Windows.Forms.Padding(0);
			this.cmbRoundBaseAmountTo.Name = "cmbRoundBaseAmountTo";
			this.cmbRoundBaseAmountTo.RightToModify = 0L;
			this.cmbRoundBaseAmountTo.RightToView = 0L;
			this.cmbRoundBaseAmountTo.Size = new System.Drawing.Size(94, 21);
			this.cmbRoundBaseAmountTo.TabIndex = 28;
			this.cmbRoundBaseAmountTo.SelectedIndexChanged += new System.EventHandler(this.cmbRoundBaseAmountTo_SelectedIndexChanged);
			// 
			// lblDecimalPlaces
			// 
			this.lblDecimalPlaces.AutoSize = true;
			this.lblDecimalPlaces.Location = new System.Drawing.Point(625, 321);
			this.lblDecimalPlaces.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDecimalPlaces.Name = "lblDecimalPlaces";
			this.lblDecimalPlaces.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDecimalPlaces.Required = false;
			this.lblDecimalPlaces.ReserveSpace = false;
			this.lblDecimalPlaces.RightToModify = 0L;
			this.lblDecimalPlaces.RightToView = 0L;
			this.lblDecimalPlaces.Size = new System.Drawing.Size(89, 17);
			this.lblDecimalPlaces.TabIndex = 29;
			this.lblDecimalPlaces.Text = "[decimal places]";
			this.lblDecimalPlaces.WordWrapWidth = 0;
			// 
			// lblBaseAmountLabel
			// 
			this.lblBaseAmountLabel.AutoSize = true;
			this.lblBaseAmountLabel.Location = new System.Drawing.Point(391, 344);
			this.lblBaseAmountLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 4);
			this.lblBaseAmountLabel.Name = "lblBaseAmountLabel";
			this.lblBaseAmountLabel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseAmountLabel.Required = false;
			this.lblBaseAmountLabel.ReserveSpace = true;
			this.lblBaseAmountLabel.RightToModify = 0L;
			this.lblBaseAmountLabel.RightToView = 0L;
			this.lblBaseAmountLabel.Size = new System.Drawing.Size(93, 17);
			this.lblBaseAmountLabel.TabIndex = 30;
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
			this.calcBaseAmount.IntegerRoundingMethod = DGCalc.DGCalcIntegerRoundingMethod.Round;
			this.calcBaseAmount.Location = new System.Drawing.Point(531, 342);
			this.calcBaseAmount.Margin = new System.Windows.Forms.Padding(0);
			this.calcBaseAmount.MinimumSize = new System.Drawing.Size(60, 21);
			this.calcBaseAmount.Name = "calcBaseAmount";
			this.calcBaseAmount.NumericMaxValue = 999999999999D;
			this.calcBaseAmount.NumericMinValue = -999999999999D;
			this.calcBaseAmount.NumericValue = 0D;
			this.calcBaseAmount.Padding = new System.Windows.Forms.Padding(2);
			this.calcBaseAmount.RightToModify = 0L;
			this.calcBaseAmount.RightToView = 0L;
			this.calcBaseAmount.Size = new System.Drawing.Size(94, 21);
			this.calcBaseAmount.TabIndex = 31;
			this.calcBaseAmount.TextFormat = DGCalc.DGCalcNumericFormat.ctfCurrency;
			this.calcBaseAmount.UseThousandsSeparator = true;
			this.calcBaseAmount.Leave += new System.EventHandler(this.calcBaseAmount_Leave);
			// 
			// lblPerBaseBillingCycle
			// 
			this.lblPerBaseBillingCycle.AutoSize = true;
			this.lblPerBaseBillingCycle.Location = new System.Drawing.Point(625, 344);
			this.lblPerBaseBillingCycle.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblPerBaseBillingCycle.Name = "lblPerBaseBillingCycle";
			this.lblPerBaseBillingCycle.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblPerBaseBillingCycle.Required = false;
			this.lblPerBaseBillingCycle.ReserveSpace = false;
			this.lblPerBaseBillingCycle.RightToModify = 0L;
			this.lblPerBaseBillingCycle.RightToView = 0L;
			this.lblPerBaseBillingCycle.Size = new System.Drawing.Size(110, 17);
			this.lblPerBaseBillingCycle.TabIndex = 32;
			this.lblPerBaseBillingCycle.Text = "[perbasebillingcycle]";
			this.lblPerBaseBillingCycle.WordWrapWidth = 0;
			// 
			// lblBaseDistributionCode
			// 
			this.lblBaseDistributionCode.AutoSize = true;
			this.lblBaseDistributionCode.Location = new System.Drawing.Point(391, 367);
			this.lblBaseDistributionCode.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblBaseDistributionCode.Name = "lblBaseDistributionCode";
			this.lblBaseDistributionCode.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBaseDistributionCode.Required = false;
			this.lblBaseDistributionCode.ReserveSpace = true;
			this.lblBaseDistributionCode.RightToModify = 0L;
			this.lblBaseDistributionCode.RightToView = 0L;
			this.lblBaseDistributionCode.Size = new System.Drawing.Size(136, 17);
			this.lblBaseDistributionCode.TabIndex = 33;
			this.lblBaseDistributionCode.Text = "[Base distribution code:]";
			this.lblBaseDistributionCode.WordWrapWidth = 0;
			// 
			// lkupBaseDistributionCode
			// 
			this.lkupBaseDistributionCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.SetColumnSpan(this.lkupBaseDistributionCode, 2);
			this.lkupBaseDistributionCode.Location = new System.Drawing.Point(531, 365);
			this.lkupBaseDistributionCode.Margin = new System.Windows.Forms.Padding(0);
			this.lkupBaseDistributionCode.Name = "lkupBaseDistributionCode";
			this.lkupBaseDistributionCode.Padding = new System.Windows.Forms.Padding(2);
			this.lkupBaseDistributionCode.RightToModify = 0L;
			this.lkupBaseDistributionCode.RightToView = 0L;
			this.lkupBaseDistributionCode.Size = new System.Drawing.Size(232, 21);
			this.lkupBaseDistributionCode.TabIndex = 34;
			// 
			// chkBillMeterGroupBaseAmount
			// 
			this.chkBillMeterGroupBaseAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkBillMeterGroupBaseAmount.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.chkBillMeterGroupBaseAmount, 4);
			this.chkBillMeterGroupBaseAmount.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkBillMeterGroupBaseAmount.Location = new System.Drawing.Point(374, 276);
			this.chkBillMeterGroupBaseAmount.Name = "chkBillMeterGroupBaseAmount";
			this.chkBillMeterGroupBaseAmount.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.chkBillMeterGroupBaseAmount.RightToModify = 0L;
			this.chkBillMeterGroupBaseAmount.RightToView = 0L;
			this.chkBillMeterGroupBaseAmount.Size = new System.Drawing.Size(187, 17);
			this.chkBillMeterGroupBaseAmount.TabIndex = 24;
			this.chkBillMeterGroupBaseAmount.Text = "[Bill meter group base amount]";
			this.chkBillMeterGroupBaseAmount.UseVisualStyleBackColor = true;
			this.chkBillMeterGroupBaseAmount.CheckedChanged += new System.EventHandler(this.chkBillMeterGroupBaseAmount_CheckedChanged);
			// 
			// lblOverageCycle
			// 
			this.lblOverageCycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblOverageCycle.AutoSize = true;
			this.lblOverageCycle.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.SetColumnSpan(this.lblOverageCycle, 2);
			this.lblOverageCycle.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblOverageCycle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOverageCycle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblOverageCycle.Location = new System.Drawing.Point(30, 203);
			this.lblOverageCycle.Margin = new System.Windows.Forms.Padding(30, 2, 0, 0);
			this.lblOverageCycle.Name = "lblOverageCycle";
			this.lblOverageCycle.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblOverageCycle.Required = false;
			this.lblOverageCycle.ReserveSpace = false;
			this.lblOverageCycle.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblOverageCycle.RightToModify = 0L;
			this.lblOverageCycle.RightToView = 0L;
			this.lblOverageCycle.Size = new System.Drawing.Size(94, 17);
			this.lblOverageCycle.TabIndex = 9;
			this.lblOverageCycle.Text = "[&Overage cycle:]";
			this.lblOverageCycle.WordWrapWidth = 0;
			// 
			// lkupOverageCycle
			// 
			this.lkupOverageCycle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lkupOverageCycle.Location = new System.Drawing.Point(155, 199);
			this.lkupOverageCycle.Margin = new System.Windows.Forms.Padding(0);
			this.lkupOverageCycle.Name = "lkupOverageCycle";
			this.lkupOverageCycle.Padding = new System.Windows.Forms.Padding(2);
			this.lkupOverageCycle.RightToModify = 0L;
			this.lkupOverageCycle.RightToView = 0L;
			this.lkupOverageCycle.Size = new System.Drawing.Size(201, 21);
			this.lkupOverageCycle.TabIndex = 10;
			this.lkupOverageCycle.LookupID += new DGLookup.DGLookupIDEventHandler(this.lkupOverageCycle_LookupID);
			// 
			// chkOverrideOverageCycle
			// 
			this.chkOverrideOverageCycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkOverrideOverageCycle.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.chkOverrideOverageCycle, 2);
			this.chkOverrideOverageCycle.Location = new System.Drawing.Point(6, 179);
			this.chkOverrideOverageCycle.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.chkOverrideOverageCycle.Name = "chkOverrideOverageCycle";
			this.chkOverrideOverageCycle.RightToModify = 0L;
			this.chkOverrideOverageCycle.RightToView = 0L;
			this.chkOverrideOverageCycle.Size = new System.Drawing.Size(146, 17);
			this.chkOverrideOverageCycle.TabIndex = 8;
			this.chkOverrideOverageCycle.Text = "[Override overage cycle]";
			this.chkOverrideOverageCycle.UseVisualStyleBackColor = true;
			this.chkOverrideOverageCycle.CheckedChanged += new System.EventHandler(this.chkOverrideOverageCycle_CheckedChanged);
			// 
			// frmSCQContractMeterGroupAdvancedAdd
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(813, 531);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSCQContractMeterGroupAdvancedAdd";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Add Meter Group Settings";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSCQContractMeterGroupAdvancedAdd_KeyUp);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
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
			((System.ComponentModel.ISupportInitialize)(this.calcCoveredCopies)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcCreditRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcOverageRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageMethod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupMeterType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOvgType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseRatePerCopy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.calcBaseAmount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupBaseDistributionCode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupOverageCycle)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
