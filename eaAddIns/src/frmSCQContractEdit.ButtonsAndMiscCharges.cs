/*
 * Handles the contract edit form's buttons, lookups and value changes: the alternate bill-to
 * dialog, select-all toggles, meter editing, contract code defaults, miscellaneous charge display
 * and the base rate summary label. Every handler works on the shared _oQContract, and most return
 * early while _bLoading is set. UpdateMeterGroupBaseRate stores a meter group line in
 * _strMeterGroupBaseRateMsg, which UpdateBaseRateMsg then appends. So the meter group figure stays
 * unchanged until UpdateMeterGroupBaseRate runs again, even when the base rate controls change.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Environment;
using DG.Resources;
using DG.Utils;
using DG.Utils.Ext;
using DG.Utils.UI;
using Control = System.Windows.Forms.Control;

namespace eaAddIns
{
  public partial class frmSCQContractEdit : DGFormEntity, IDGFormEntityNavParent, DG.EA.UI.IFormEx, DG.Controls.CustomLists.CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, DG.Controls.CustomLists.CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback, DG.Controls.CustomLists.CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
	{
		//
		// Methods.-
		//

    private void cmdAlternateBillTo_Click(System.Object sender, System.EventArgs e)
    {
      try
      {
        //
        // Quick Exit Check.-
        //

        if (_bLoading)
        {
          // While _bLoading is set, the click does nothing.
          return;
        }

        //
        // Accept details.-
        //
        var oForm = new frmSCQContractEdit_AlternateBillTo();

        // When no alternate overage bill-to is in use yet, the contract's overage tax fields are
        // seeded from the main tax controls, so the dialog opens with the contract's current tax
        // settings.
        if (_oQContract.UseAlternateOvgBillTo == false)
        {
          _oQContract.OvgBillToTaxCodeID = lkupTaxCode.ID;
          _oQContract.OvgBillToTaxable = chkTaxable.Checked;
          _oQContract.OvgBillToTaxExemptCodeID = lkupTaxExemptCode.ID;
          _oQContract.OvgBillToUseIndividualTaxCodes = chkUseIndividualTaxCodes.Checked;
        }

        // The dialog receives _oQContract itself, and the checkbox is refreshed from that object
        // afterwards, so the dialog's choices are read back through the contract.
        oForm.Init(this, _oQContract, _bReqTaxCode, chkSumIndividualBaseRates.Checked);
        oForm.ShowDialog(this);
        // Only an accepted dialog updates the checkbox and the two labels; a cancel leaves this
        // form as it was.
        if (FormManager.FormIsCanceled(oForm) == false)
        {
          chkUseAlternateBillTo.Checked = _oQContract.UseAlternateOvgBillTo;
          FormManager.FormUnload(oForm);
          lblAltBillToName.Text = oForm.AlternateBillToName;
          // An empty name falls back to the localized "Dashes" string, so the label is never
          // blank.
          if (lblAltBillToName.Text.Length == 0)
          {
            lblAltBillToName.Text = Strings.ControlStringGet(ME_NAME, "Dashes", this.chkUseAlternateBillTo);
          }

          lblAltReportGroupName.Text = oForm.ReportDefinitionGroup;
          if (lblAltReportGroupName.Text.Length == 0)
          {
            lblAltReportGroupName.Text = Strings.ControlStringGet(ME_NAME, "Dashes", this.chkUseAlternateBillTo);
          }
        }

        oForm = null;
      }
      catch (Exception err)
      {
        ErrMod.DisplayError(err);
      }
    }

    private void cmdEquipmentSelectAll_Click(object sender, System.EventArgs e)
    {
      string strSelectAll = Strings.StringGet(ME_NAME, "SelectAll");
      // The button caption doubles as the toggle state. When it reads SelectAll, everything is
      // selected and the caption flips to UnSelectAll; otherwise everything is unselected and
      // SelectAll is restored. The test compares against the localized string, so the caption must
      // match StringGet exactly.
      if (cmdEquipmentSelectAll.Text == strSelectAll)
      {
        cmdEquipmentSelectAll.Text = Strings.ControlStringGet(ME_NAME, "UnSelectAll", this.cmdEquipmentSelectAll);
        lstEquipment.SelectAll();
      } else
      {
        cmdEquipmentSelectAll.Text = strSelectAll;
        lstEquipment.UnSelectAll();
      }
    }

    private void cmdMeterGroupsSelectAll_Click(object sender, System.EventArgs e)
    {
      String strSelectAll = Strings.StringGet(ME_NAME, "SelectAll");
      if (this.cmdMetersGroupSelectAll.Text == strSelectAll)
      {
        cmdMetersGroupSelectAll.Text = Strings.ControlStringGet(ME_NAME, "UnSelectAll", this.cmdMetersGroupSelectAll);
        lstMeterGroups.SelectAll();
      } else
      {
        cmdMetersGroupSelectAll.Text = strSelectAll;
        lstMeterGroups.UnSelectAll();
      }
      // Summary counts depend on the meter group selection, so they are recalculated after the
      // toggle.
      UpdateSummaryCounts();
    }

    private void cmdMetersSelectAll_Click(object sender, System.EventArgs e)
    {
      string strSelectAll = Strings.StringGet(ME_NAME, "SelectAll");
      if (cmdMetersSelectAll.Text == strSelectAll)
      {
        cmdMetersSelectAll.Text = Strings.ControlStringGet(ME_NAME, "UnSelectAll", this.cmdMetersSelectAll);
        lstMeters.SelectAll();
      } else
      {
        cmdMetersSelectAll.Text = strSelectAll;
        lstMeters.UnSelectAll();
      }
      // Summary counts depend on the meter selection as well.
      UpdateSummaryCounts();
    }

    private void cmdMeterEdit_Click(System.Object sender, System.EventArgs e)
    {
      EditMeter();
    }

    private void EditMeter()
    {
      // The selected list index is used directly as an index into AllMeters, so the list order
      // must match AllMeters. INDEX_INVALID means nothing is selected, and then no dialog opens.
      int I = lstMeters.SelectedItem();
      if (I != Consts.INDEX_INVALID)
      {
        CoSCQContractDetailMeter oMeter = _oQContract.Details.AllMeters[I];
        // Refreshed before the meter dialog opens, because the dialog receives the contract.
        UpdateContractClassForEquipmentAndMeterGroupUse();
        frmMeter.Init(this, I, _oQContract, oMeter, Consts.DialogOpenMode.Edit);
        frmMeter.ShowDialog(this);
        if (FormManager.FormIsCanceled(frmMeter))
        {
          return;
        }

        // After an accepted edit, a meter with a reading date passes its reading date and override
        // billing date to the other meters on the same equipment that already have a reading date.
        // Meters whose date is DateNull are left alone. Example: equipment meters 3, 5 and 7;
        // editing 5 with a date, 3 dated, 7 DateNull, so only 3 is updated.
        if (oMeter.ReadingDate != Basic.DateNull)
        {
          CoSCQContractDetail oEquipment = _oQContract.Details[oMeter.QContractDetailIndex];
          for (int J = 0, loopTo = oEquipment.Meters.Count - 1; J <= loopTo; J++)
          {
            // Meters on the equipment are held as indices into AllMeters, and the edited meter is
            // skipped by comparing indices.
            int iMeterIndex = oEquipment.Meters[J];
            if (iMeterIndex != I)
            {
              CoSCQContractDetailMeter oMeter1 = _oQContract.Details.AllMeters[iMeterIndex];
              if (oMeter1.ReadingDate != Basic.DateNull)
              {
                oMeter1.ReadingDate = oMeter.ReadingDate;
                oMeter1.OverrideBillingDate = oMeter.OverrideBillingDate;
                // Only the changed row is redrawn.
                lstMeters.Update(iMeterIndex);
              }
              oMeter1 = null;
            }
          }
        }
      }
    }

    private void cmdExport_Click(System.Object sender, System.EventArgs e)
    {
      try
      {
        // Export goes through the import form's static DoExport; any exception is shown to the
        // user, not rethrown.
        frmSCQContractImport.DoExport(this, _oQContract, false);
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    private void lkupContractCode_LookupID(System.Object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
    {
      try
      {
        // If changing contract code
        if (!_bLoading)
        {
          // Only a real change to a non-null code acts: selecting the same code again or clearing
          // the lookup leaves the contract untouched.
          if (e.iD != _oQContract.ContractCodeID && e.iD != Basic.IDNull)
          {
            // If previous contract code, ask if user wishes to have this form duplicate the new
            // contract code information.
            if (_oQContract.ContractCodeID != Basic.IDNull)
            {
              // With an existing code, the user chooses. Yes stores the new code and applies its
              // defaults; No puts the lookup back to the stored code, so the control and the
              // contract agree.
              if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "TheContractCodeHasChangedWouldYouLikeToResetTheDefaultsFromTheContractCode"), Common.ExecutingAppName, MessageBoxButtons.YesNo) == DialogResult.Yes)
              {
                _oQContract.ContractCodeID = lkupContractCode.ID;
                SetContractCodeDefaults();
              }
              else
              {
                lkupContractCode.ID = _oQContract.ContractCodeID;
              }
            } // No previous contract code so do it.
            else
            {
              _oQContract.ContractCodeID = lkupContractCode.ID;
              SetContractCodeDefaults();
            }
          }
        }
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    private void SetContractCodeDefaults()
    {
      // Defaults are copied only when the contract's ContractCode resolves to a non-null ID.
      if (_oQContract.ContractCode.ContractCodeID != Basic.IDNull)
      {
        lkupBillCode.ID = _oQContract.ContractCode.BillCodeID;
        chkBaseArrears.Checked = _oQContract.ContractCode.BaseArrears;
        lkupBaseBillingCycle.ID = _oQContract.ContractCode.BaseBillingCycleID;
        lkupReportGroup.ID = _oQContract.ContractCode.ReportDefinitionGroupID;
        // Pre-billing is kept either in days or in months. A days value other than IDNull wins and
        // selects combo index 1; otherwise the months value is used with index 0. Example:
        // BasePreBillNoDays = 10 gives 10 with index 1.
        if (_oQContract.ContractCode.BasePreBillNoDays != Basic.IDNull)
        {
          calcBasePreBilling.NumericValue = _oQContract.ContractCode.BasePreBillNoDays;
          cboPreBill.SelectedIndex = 1;
        }
        else
        {
          calcBasePreBilling.NumericValue = _oQContract.ContractCode.BasePreBillNoMonths;
          cboPreBill.SelectedIndex = 0;
        }

        chkRenewable.Checked = _oQContract.ContractCode.Renewable;
        lkupRenewalCycle.ID = _oQContract.ContractCode.RenewalCycleID;
        // Billing dates are recalculated last, after the cycle and pre-billing controls hold the
        // new defaults.
        SetBillingDates();
      }
    }

    private void frmSCQContractEdit_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Key presses are passed to the help system.
      HelpSystem.CaptureAppKeys(sender, e, 1000);
    }

    private void calcMiscChargeQuantity_ValueChange(object sender, System.EventArgs e)
    {
      UpdateMiscChargeAmount();
    }

    private void calcMiscChargeRate_ValueChange(object sender, System.EventArgs e)
    {
      UpdateMiscChargeAmount();
    }

    private void UpdateMiscChargeAmount()
    {
      // Shown only, never stored: rate times quantity in the current culture's currency format.
      // For example, 2.5 × 4 displays 10 as currency.
      lblMiscChargeAmountValue.Text = (calcMiscChargeRate.NumericValue * calcMiscChargeQuantity.NumericValue).ToString("c");
    }

    private void lkupMiscChargeCode_LookupID(object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
    {
      try
      {
        // The charge code is loaded again on every selection. GL account and department show as
        // "number - name" only when the number is non-empty and are otherwise blanked. The
        // description box is overwritten, replacing any typed text.
        var oCode = new CoSCContractMiscChargeCode();
        oCode.Load(false, lkupMiscChargeCode.ID);

        if (oCode.GLAccountNumber.Length > 0)
        {
          lblMiscChargeGLAccountValue.Text = oCode.GLAccountNumber + " - " + oCode.GLAccountName;
        }
        else
        {
          lblMiscChargeGLAccountValue.Text = "";
        }

        if (oCode.DepartmentNumber.Length > 0)
        {
          lblMiscChargeDepartmentValue.Text = oCode.DepartmentNumber + " - " + oCode.DepartmentName;
        }
        else
        {
          lblMiscChargeDepartmentValue.Text = "";
        }

        lblMiscChargeTaxAsValue.Text = oCode.TaxFlagName;
        txtMiscChargeDescription.Text = oCode.Description;
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    private void chkEnableBilling_CheckedChanged(object sender, System.EventArgs e)
    {
      try
      {
        // All four bill-with controls follow the checkbox together.
        lblBillWith.Enabled = chkEnableBilling.Checked;
        cboBillWith.Enabled = chkEnableBilling.Checked;
        rdoBillAlways.Enabled = chkEnableBilling.Checked;
        rdoBillOnlyOnce.Enabled = chkEnableBilling.Checked;
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    // re:BD951 - base amount calculation includes Managed Copies
    private void UpdateMeterGroupBaseRate()
    {
      // Sums base amounts for meter groups that have both BillMeterGroupBaseAmount and UseOverages
      // set.
      currency ca_meterGroupBaseRateTotal = (currency)0;
      bool fl_meterGroupHasBasePriceToInclude = false;

      if (_oQContract.ContractMeterGroups != null) {
        var oBillMeterGroup =  new CoSCBillingMeterGroup();
        // for culc base multiplier
        if (_oQContract.BaseBillingIsSetup && _oQContract.OverageBillingIsSetup) {
          oBillMeterGroup.SetCoveredCopiesBaseMultiplier(
            _oQContract.BaseBillingCycle.Months + _oQContract.BaseBillingCycle.Years * 12, _oQContract.BaseBillingCycle.Days,
            _oQContract.OverageBillingCycle.Months + _oQContract.OverageBillingCycle.Years * 12,  _oQContract.OverageBillingCycle.Days
          );
        }

        for (int i = 0; i < _oQContract.ContractMeterGroups.Count; i++) {
          CoSCQContractMeterGroup mg = _oQContract.ContractMeterGroups[i];
          if (mg.BillMeterGroupBaseAmount && mg.UseOverages) {
            fl_meterGroupHasBasePriceToInclude = true;
            // Each group is rounded to its own RoundBaseAmountDigits before it is added. Example:
            // rate 0.01 × 5000 copies × multiplier 3 gives 150.00 at 2 digits.
            ca_meterGroupBaseRateTotal += (currency)System.Math.Round(mg.BaseRatePerCopy * mg.CoveredCopies * oBillMeterGroup.CoveredCopiesBaseMultiplier, mg.RoundBaseAmountDigits);
          }
        }
      }

      // The line appears whenever at least one group qualified, even if the total is zero.
      if (fl_meterGroupHasBasePriceToInclude) {
        _strMeterGroupBaseRateMsg = Strings.StringGet(ME_NAME, "MeterGroupBase", Ops.Default) + " " + ca_meterGroupBaseRateTotal.ToString();
      } else {
        _strMeterGroupBaseRateMsg = "";
      }
      UpdateBaseRateMsg();
    }

    private void UpdateBaseRateMsg()
    {
      // Handlers can fire before a contract is assigned.
      if (_oQContract == null) {
        return;
      }
      // The label is cleared and then set to that empty text plus the message, so its text is
      // fully replaced.
      lblBaseRateMsg.Text = "";
      StringBuilder strMsg = new StringBuilder();
      currency ca_contractBaseRateTotal;
      // Without a base billing cycle, the label ends up empty and the meter group line is left
      // out.
      if (_oQContract.BaseBillingCycle.IsNotNull())
      {
        strMsg.Append(Strings.StringGet(ME_NAME, "Cycle", Ops.Default) + " " + _oQContract.BaseBillingCycle.Description + "\n");
        if (chkSumIndividualBaseRates.Checked == false)
        {
          // A placeholder is appended and then replaced with the formatted prorated amount.
          // CalcBaseProratedAmount takes dtpBaseStart as the start dates, _dBaseToBillDate as the
          // bill-to date, the cycle's months and days, and the rate period, period type and base
          // rate.
          strMsg.Append(Strings.StringGet(ME_NAME, "Base", Ops.Default) + " " + "[@BaseAmount]" ); // re:BD951
          ca_contractBaseRateTotal = DG.EA.BL.CoConnection.Instance.SC.CalcBaseProratedAmount(dtpBaseStart.Value, _dBaseToBillDate, 
          dtpBaseStart.Value, _dBaseToBillDate, dtpBaseStart.Value, _oQContract.BaseBillingCycle.NumberOfMonths(),
          _oQContract.BaseBillingCycle.Days, calcBaseRatePeriod.NumericValue, GetBaseRatePeriodType(), (currency)calcBaseRate.NumericValue);
          strMsg.Replace("[@BaseAmount]", currency.Format(ca_contractBaseRateTotal));
        }
        else
        {
          //re:BD951 - code changes inside else block
          strMsg.Append(Strings.StringGet(ME_NAME, "Base", Ops.Default) + " " + "[@BaseAmount]" );
          ca_contractBaseRateTotal = DG.EA.BL.CoConnection.Instance.SC.CalcBaseProratedAmount(dtpBaseStart.Value, _dBaseToBillDate, 
          dtpBaseStart.Value, _dBaseToBillDate, dtpBaseStart.Value, _oQContract.BaseBillingCycle.NumberOfMonths(),
          _oQContract.BaseBillingCycle.Days, calcBaseRatePeriod.NumericValue, GetBaseRatePeriodType(), (currency)calcBaseRate.NumericValue);
          strMsg.Replace("[@BaseAmount]", currency.Format(ca_contractBaseRateTotal));
        }
        // Appended on its own line; the text is the value UpdateMeterGroupBaseRate last stored.
        if (_strMeterGroupBaseRateMsg.Length > 0) {
          strMsg.Append("\n" + _strMeterGroupBaseRateMsg);
        }
      }
      else
      {
        strMsg.Append("");
      }
      lblBaseRateMsg.Text = lblBaseRateMsg.Text + strMsg.ToString();
    }

    private void calcBaseRate_ValueChange(object sender, EventArgs e)
    {
      try
      {
        if (_bLoading == false)
        {
          UpdateBaseRateMsg();
        }
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    private void calcBaseRatePeriod_ValueChange(object sender, EventArgs e)
    {
      try
      {
        if (_bLoading == false)
        {
          // The period type combo is repopulated first, and the message then reads its selection
          // through GetBaseRatePeriodType.
          PopulatecboBaseRatePeriodType();
          UpdateBaseRateMsg();
        }
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    private void RefreshAlternateBillToText()
    {
      try
      {
        // Code and description appear only when alternate bill-to is checked and the ID is set;
        // otherwise a literal "---" is shown, unlike the localized dashes used by the dialog
        // handler.
        if (chkUseAlternateBillTo.Checked)
        {
          if (_oQContract.OvgBillToID != Basic.IDNull)
          {
            var oCustomer = new CoARCustomer();
            lblAltBillToName.Text = oCustomer.GetCodeAndDescription(_oQContract.OvgBillToID);
            oCustomer = null;
          }
          else
          {
            lblAltBillToName.Text = "---";
          }

          if (_oQContract.OvgBillToReportDefinitionGroupID != Basic.IDNull)
          {
            var oGroup = new CoSHReportGroup();
            lblAltReportGroupName.Text = oGroup.GetCodeAndDescription(_oQContract.OvgBillToReportDefinitionGroupID);
            oGroup = null;
          }
          else
          {
            lblAltReportGroupName.Text = "---";
          }
        }
        else
        {
          lblAltBillToName.Text = "---";
          lblAltReportGroupName.Text = "---";
        }
      }
      catch (Exception e)
      {
        ErrMod.DisplayError(e);
      }
    }

    private void cboBaseRatePeriodType_SelectedIndexChanged(object sender, System.EventArgs eventArgs)
    {
      try
      {
        if (_bLoading == false)
        {
          PopulatecboBaseRatePeriodType();
          UpdateBaseRateMsg();
        }
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    private CoSCContract.enumBaseRatePeriodType GetBaseRatePeriodType()
    {
      // Index 0 means Month; any other index, including -1 when nothing is selected, means Cycle.
      return cboBaseRatePeriodType.SelectedIndex == 0 ? CoSCContract.enumBaseRatePeriodType.Month : CoSCContract.enumBaseRatePeriodType.Cycle;
    }

    private void chkTaxable_CheckStateChanged(System.Object sender, System.EventArgs e)
    {
      try
      {
        if (!_bLoading)
        {
          // A taxable contract disables the exempt code. The exempt code is required only when it
          // is enabled and _bTaxExemptCodeRequired is set; for example, unchecking Taxable with
          // that flag set makes the label required.
          _oQContract.Taxable = chkTaxable.Checked;
          lkupTaxExemptCode.Enabled = !chkTaxable.Checked;
          lblTaxExemptCode.Required = lkupTaxExemptCode.Enabled && _bTaxExemptCodeRequired;
        }
      }
      catch (Exception exc)
      {
        ErrMod.DisplayError(exc);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Designer components are released only on the disposing path; the base class is called in
      // both cases.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
