/*
 * Fills the quick-entry contract import form from the record held in _oQContract, which is copied
 * field by field into lookups, checkboxes, calculators and date pickers. The fill runs with
 * _bLoading raised, and a finally block clears it again even if a step throws. The equipment,
 * meter and meter-group lists are bound first. The open mode then decides the button captions,
 * whether the form is read-only and the title caption, and a completed record is forced into
 * view-only. GUIStateRestore and GUIStateSave use the same three settings paths, so list layouts
 * saved by one are found by the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DataRowEX = DG.DB.BL.DataRowEX;

using DGTextbox = DG.Controls.DGTextbox;
using DGLabel = DG.Controls.DGLabel;
using DGLookup = DG.Controls.DGLookup;
using DGCheckBox = DG.Controls.DGCheckBox;
using DGCalc = DG.Controls.DGCalc;
using DGNumeric = DG.Controls.DGNumeric;
using DGTab = DG.Controls.DGTab;
using DGComboBox = DG.Controls.DGComboBox;
using DGPictureBox = DG.Controls.DGPictureBox;
using DGButton = DG.Controls.DGButton;
using DGGroupBox = DG.Controls.DGGroupBox;
using DGDateTimePicker = DG.Controls.DGDateTimePicker;
using DGRadioButton = DG.Controls.DGRadioButton;
using DGCustomList = DG.Controls.CustomLists.CustomVList;

using coEx = DG.Utils.Exceptions;
using coConvert = DG.Utils.Obsolete.Conversion.ConvertNull;
using coConst = DG.Utils.Consts;
using coValidate = DG.Utils.Obsolete.Validate;
using coUI = DG.Utils.UI.Forms;

using coll = DG.Utils;
using coMsg = DG.Utils.UI;
using coColl = DG.Utils.Collections;
using coSet = DG.Utils.UI.MachineSettings;
using coTools = DG.DB.Utils.Tools;
using coMsgBox = DG.Utils.UI.DGMessagebox;
using coDB = DG.DB;
using DG.Controls.CustomLists;
using DG.DB.BL;
using DG.EA;
using DG.EA.BL;
using DG.EA.UI;

namespace eaAddIns
{
  /// <summary>
  /// Contract Edit - Quick Entry
  /// </summary>
  public partial class frmSCQContractEdit : DG.Utils.UI.DGFormEntity, DG.Utils.UI.IDGFormEntityNavParent, IFormEx
  {
    #region ObjectToScreen
    protected override void ObjectToScreen()
    {
      try
      {
        this._bLoading = true;

        // A new empty removed-details collection is created on every load, so details removed
        // before a reload are not carried into this one.
        _oRemovedDetails = new DG.Utils.CoCollection<CoSCQContractDetail>();

        this.tabMain.SelectFirstVisibleTab();

        // The first three tab slots are flagged for refresh after every load.
        _TabsThatNeedToBeRefreshed[0] = true;
        _TabsThatNeedToBeRefreshed[1] = true;
        _TabsThatNeedToBeRefreshed[2] = true;

        // The edit button needs exactly one selected equipment row, and the remove button also
        // needs the form not to be view-only.
        this.lstEquipment.Init(this, this._oQContract.Details);
        this.lstEquipment.InitView();
        this.cmdEquipmentEdit.Enabled = this.lstEquipment.SelectedRows.Count == 1;
        this.cmdEquipmentRemove.Enabled = this.lstEquipment.SelectedRows.Count == 1 && this._enmOpenMode != coConst.DialogOpenMode.ViewOnly;

        // The meter list is bound to the meters of all details, not to a single piece of
        // equipment.
        this.lstMeters.Init(this, this._oQContract.Details.AllMeters);
        this.lstMeters.InitView();

        this.lstMeterGroups.Init(this, this._oQContract.ContractMeterGroups);
        this.lstMeterGroups.InitView();

        switch (this._enmOpenMode)
        {
          case coConst.DialogOpenMode.SaveAndClose:
          case coConst.DialogOpenMode.NewRecord:
          case coConst.DialogOpenMode.EditRecord:
          case coConst.DialogOpenMode.OpenAsCopy:
            // A status ID of 2 shows the warning and changes the mode to ViewOnly. The mode switch
            // near the end then sees ViewOnly, disables the form and sets the view caption.
            if (this._oQContract.QContractStatusID == 2)
            {
              coMsgBox.Show(DG.Resources.Strings.StringGet(ME_NAME, "ThisContractImportRecordHasBeenCompletedAndCannotBeEdited"),
                                     DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              this._enmOpenMode = coConst.DialogOpenMode.ViewOnly;
            }
            else
              coUI.DisableControlsOnForm(this, true);

            this.cmdEquipmentEdit.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Edit", cmdEquipmentEdit, DG.Resources.Ops.AddFrom);
            this.cmdMeterGroupEdit.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Edit", cmdMeterGroupEdit, DG.Resources.Ops.AddFrom);
            this.cmdMeterEdit.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Edit", cmdMeterEdit, DG.Resources.Ops.AddFrom);
            break;

          case coConst.DialogOpenMode.ViewOnly:
            this.cmdEquipmentEdit.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "View", cmdEquipmentEdit);
            this.cmdMeterGroupEdit.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "View", cmdMeterGroupEdit);
            this.cmdMeterEdit.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "View", cmdMeterEdit);
            break;
        }

        this._bDeptReq = CoMain.IsDepartmentRequired();

        // Each Shown flag is cleared just before its Show call.
        this._BranchShown = false;
        this.ShowBranch();
        this._DivisionShown = false;
        this.ShowDivision();

        // Whether tax codes are required comes from the EZManufacturing settings value
        // "RequireTaxCodes", not from the contract.
        this._bReqTaxCode = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.EZManufacturing, "RequireTaxCodes");

        // This 1 is replaced by the contract's BaseRatePeriod further down.
        this.calcBaseRatePeriod.NumericValue = 1;

        this.txtContractMajor.Text = _oQContract.ContractNumber;

        this.lkupCustomer.ID = this._oQContract.CustomerID;
        // The customer ID is kept in a field as well as in the lookup.
        this._lCustomerID = this._oQContract.CustomerID;

        this.lkupBillTo.ID = this._oQContract.BillToID;

        // The bill-to address parts are gathered into _oAddress, and its StdAddress text is what
        // the label shows.
        this._oAddress.Attention = this._oQContract.BillToAttn;
        this._oAddress.Street = this._oQContract.BillToAddress;
        this._oAddress.City = this._oQContract.BillToCity;
        this._oAddress.State = this._oQContract.BillToState;
        this._oAddress.Zip = this._oQContract.BillToZip;
        this._oAddress.Country = this._oQContract.BillToCountry;
        this._oAddress.SyncWithSource = this._oQContract.SyncBillToAddress;
        this.lblAddressBillTo.Text = this._oAddress.StdAddress;

        this.txtDescription.Text = this._oQContract.Description;

        // The PO label is marked required from the selected bill-to's RequirePONum field.
        this.lblBlanketPO.Required = lkupBillTo.GetFieldValueBool("RequirePONum");

        this.chkUseAlternateBillTo.Checked = this._oQContract.UseAlternateOvgBillTo;
        // The handler is called directly with null arguments so the controls that depend on this
        // checkbox take their state now.
        this.chkUseAlternateBillTo_CheckedChanged(null, null);
        this.cmdAlternateBillTo.Enabled = this.chkUseAlternateBillTo.Checked;

        this.lkupBillCode.ID = this._oQContract.BillCodeID;

        this.lkupContractCode.ID = this._oQContract.ContractCodeID;
        // The Accrual flag is read from SCContractCodes for the contract's code, with the ID
        // joined into the filter text.
        this._bContractCodeAllowsAccruals = DG.DB.Connection.GetSingleDBValueNZBool("Accrual", "SCContractCodes", "ContractCodeID = " + this._oQContract.ContractCodeID);

        this.lkupBillGroup.ID = this._oQContract.BillGroupID;

        this.lkupSalesRep.ID = this._oQContract.SalesRepID;

        this.lkupReportGroup.ID = this._oQContract.ReportGroupID;

        this.lkupContact.ID = this._oQContract.ContactID;
        this.txtPONumber.Text = this._oQContract.PONumber;

        this.lkupTaxCode.ID = this._oQContract.TaxCodeID;
        this.chkTaxable.Checked = this._oQContract.Taxable;

        this.lkupTaxExemptCode.ID = this._oQContract.TaxExemptCodeID;
        // The exempt code is enabled only when the contract is not taxable. It is required only
        // when the contract is not taxable and _bTaxExemptCodeRequired is set.
        this.lkupTaxExemptCode.Enabled = !chkTaxable.Checked;
        this.lblTaxExemptCode.Required = !chkTaxable.Checked && _bTaxExemptCodeRequired;

        this.chkUseIndividualTaxCodes.Checked = this._oQContract.UseIndividualTaxCodes;

        this.chkAllowMeterEstimation.Checked = this._oQContract.AllowMeterEstimation;
        this.chkGroupInvoices.Checked = this._oQContract.GroupInvoices;

        this.dtpStart.Value = this._oQContract.StartDate;

        // The contract start date is passed as the second argument for the expiration picker.
        CoMain.SetDatePickerValue(this.dtpExpiration, this._oQContract.ExpDate, this._oQContract.StartDate);
        this.chkRenewable.Checked = this._oQContract.Renewable;
        this.chkPoolItemUsage.Checked = this._oQContract.PooledUsageLimit;

        this.chkEnableUsageAlert.Checked = this._oQContract.EnableAgentUsageAlert;
        // Pooled usage can be changed only when the usage alert is enabled.
        this.chkPoolItemUsage.Enabled = this._oQContract.EnableAgentUsageAlert;

        this.lkupRenewalCycle.ID = this._oQContract.RenewalCycleID;

        this.lkupServiceHourCode.ID = this._oQContract.ServiceHourCodeID;
        // Unlike the other lookups, the misc charge code is set with SetIDFireLookupID.
        this.lkupMiscChargeCode.SetIDFireLookupID(this._oQContract.MiscChargeCodeID);

        this.chkSumIndividualBaseRates.Checked = this._oQContract.SumIndividualBaseRates;

        // When base rates are summed per item, the base-rate calculator is disabled and not loaded
        // from the contract, and individual tax codes become selectable. Otherwise the calculator
        // is editable outside view-only mode and individual tax codes are disabled.
        if (this.chkSumIndividualBaseRates.Checked)
        {
          this.calcBaseRate.Enabled = false;
          this.chkUseIndividualTaxCodes.Enabled = true;
        }
        else
        {
          this.calcBaseRate.Enabled = (this._enmOpenMode != coConst.DialogOpenMode.ViewOnly);
          this.calcBaseRate.NumericValue = (double)this._oQContract.BaseRate;
          this.chkUseIndividualTaxCodes.Enabled = false;
        }

        this.calcBaseRatePeriod.NumericValue = (double)this._oQContract.BaseRatePeriod;

        this.chkBaseArrears.Checked = this._oQContract.BaseArrears;

        this.lkupBaseBillingCycle.ID = this._oQContract.BaseBillingCycleID;
        this.txtNotes.Text = this._oQContract.Notes;

        this.lkupStatus.ID = this._oQContract.QContractStatusID;
        CoMain.SetDatePickerValue(this.dtpBaseStart, this._oQContract.BaseStartBillingDate, this.dtpStart.Value);
        this.SetBaseNextBill();

        // A day count of zero selects months (index 0) and shows the month count. For example,
        // Days=0 and Months=3 gives index 0 and value 3, while Days=10 gives index 1 and value 10,
        // and the month count is then ignored.
        if (this._oQContract.BasePreBillingNoDays == 0)
        {
          cboPreBill.SelectedIndex = 0;
          calcBasePreBilling.NumericValue = this._oQContract.BasePreBillingNoMonths;
        }
        else
        {
          cboPreBill.SelectedIndex = 1;
          calcBasePreBilling.NumericValue = this._oQContract.BasePreBillingNoDays;
        }

        // The pre-bill combo is repopulated only when the count is above one.
        if (calcBasePreBilling.NumericValue > 1)
        {
          this.PopulatecboPreBill();
        }

        // The period-type items are cleared and refilled before an index is chosen, so the index
        // refers to a fresh list.
        this.cboBaseRatePeriodType.Items.Clear();
        this.PopulatecboBaseRatePeriodType();

        // Days selects the second entry ("Day"), any other period type the first ("Month"), as
        // GetBaseRatePeriodType reads them back.
        if (this._oQContract.BaseRatePeriodType == DG.EA.BL.CoSCContract.enumBaseRatePeriodType.Days)
        {
          this.cboBaseRatePeriodType.SelectedIndex = 1;
        }
        else
        {
          this.cboBaseRatePeriodType.SelectedIndex = 0;
        }

        // As with pre-billing, the period-type items are filled again only when the period is
        // above one.
        if (this.calcBaseRatePeriod.NumericValue > 1)
        {
          this.PopulatecboBaseRatePeriodType();
        }

        this.txtLeaseSchedule.Text = this._oQContract.LeaseSchedule;
        this.lkupOverageBillingCycle.ID = this._oQContract.OverageBillingCycleID;
        CoMain.SetDatePickerValue(this.dtpOverageStart, this._oQContract.OverageStartBillingDate, this.dtpStart.Value);
        this.SetOverageNextBill();
        this.lkupJob.ID = this._oQContract.JobID;
        this.lkupCustomerChargeAccount.ID = this._oQContract.ChargeAccountID;

        this.chkBill.Checked = this._oQContract.Bill;
        this.txtRemarks.Text = coConvert.Zns(this._oQContract.Remarks);
        this.txtOneTimeRemark.Text = this._oQContract.OneTimeRemark;

        // When branching is hidden, the default branch is always used instead of the contract's
        // branch. Divisions below follow the same rule with the main division.
        if (CoDBUtilities.cocn.GL.Branches.ShowBranching == false)
        {
          this.lkupBranch.ID = CoDBUtilities.cocn.GL.Branches.DefaultBranchID;
        }
        else
        {
          this.lkupBranch.ID = this._oQContract.BranchID;
        }

        if (CoDBUtilities.cocn.GL.Divisions.ShowDivisions == false)
        {
          this.lkupDivision.ID = CoDBUtilities.cocn.GL.Divisions.MainDivisionID;
        }
        else
        {
          this.lkupDivision.ID = this._oQContract.DivisionID;
        }

        this.lkupAdjCode.ID = this._oQContract.ContractAdjCodeID;

        this.UpdateMiscChargeUI();

        // A new record starts with cleared misc-charge controls, while other modes load the stored
        // values.
        if (this._enmOpenMode == coConst.DialogOpenMode.NewRecord)
          this.ClearMiscCharge();
        else
        {
          this.FillMiscChargeControls();
          this.chkEnableBilling.Checked = this._oQContract.MiscChargeBillingEnabled;
          this.chkEnableBilling_CheckedChanged(null, null);

          // Flags 1 to 3 map to combo indexes 0 to 2. Any other value leaves the current selection
          // as it is.
          switch (this._oQContract.MiscChargeBillCycleFlag)
          {
            case 1:
              this.cboBillWith.SelectedIndex = 0;
              break;

            case 2:
              this.cboBillWith.SelectedIndex = 1;
              break;

            case 3:
              this.cboBillWith.SelectedIndex = 2;
              break;
          }

          // Only AlwaysBill and OnceOnly check a radio button, and other frequencies leave both as
          // they were.
          switch (this._oQContract.BillFrequencyID)
          {
            case MiscChargeBillFrequencies.AlwaysBill:
              this.rdoBillAlways.Checked = true;
              break;

            case MiscChargeBillFrequencies.OnceOnly:
              this.rdoBillOnlyOnce.Checked = true;
              break;
          }
        }

        // The saved list layouts are restored here, after the three lists were initialized above.
        this.GUIStateRestore();

        this.lkupTerms.ID = this._oQContract.TermID;
        this.lkupChargeMethod.ID = this._oQContract.ChargeMethodID;
        this.txtContact.Text = this._oQContract.Contact;
        this.txtPhone.Text = this._oQContract.Phone;
        this.txtFax.Text = this._oQContract.Fax;

        this.SetBillingDates();

        this.SetChargeMethodControls();
        this.SetContactControls();

        // The contact lookup is limited to contacts of the chosen customer.
        Ex.LookupsHelper.SetAdditionalConstraintEx(lkupContact, "CustomerID = " + lkupCustomer.ID);

        // The meter filter is reset to None on every load.
        if (!this.optMeterFilterNone.Checked)
          this.optMeterFilterNone.Checked = true;

        // Make sure the post lookup flags is checked off
        Ex.LookupsHelper.DoPostFormLoadFinalSetUp();

        this.SetMultiAdd(this._bMultiAdd);
        CoMain.Co_EnableControl(this.txtContractMajor, true);

        // OpenAsCopy and SaveAndClose set no caption here, so _strTitleCaption keeps its earlier
        // value. ViewOnly disables every control and then turns Cancel back on so the form can
        // still be closed.
        switch (this._enmOpenMode)
        {
          case DG.Utils.Consts.DialogOpenMode.NewRecord:
            this._strTitleCaption = DG.Resources.Strings.StringGet(ME_NAME, "NewServiceContractImportRecord");
            break;

          case DG.Utils.Consts.DialogOpenMode.EditRecord:
            this._strTitleCaption = DG.Resources.Strings.StringGet(ME_NAME, "EditServiceContractImportRecord");
            break;

          case DG.Utils.Consts.DialogOpenMode.ViewOnly:
            this._strTitleCaption = DG.Resources.Strings.StringGet(ME_NAME, "ViewServiceContractImportRecord");
            coUI.DisableControlsOnForm(this);
            this.cmdCancel.Enabled = true;
            break;
        }

        this.SetTitleCaption();

        //set up form to for import
        if (this._enmOpenMode == DG.Utils.Consts.DialogOpenMode.NewRecord && _oQContract.Details.Count == 0)
        {
          // A new record without details starts the import at once.
          this.DoImport(true);
        }

        this.UpdateBaseRateMsg();

        this.UpdateMeterGroupBaseRate();

        // The customer lookup is set as the control that starts with focus.
        this.InitialControl = this.lkupCustomer;
      }
      finally
      {
        // Clearing the flag in finally means a failed load does not leave the form marked as
        // loading.
        this._bLoading = false;
      }
    }
    #endregion

    /// <summary>
    /// The Apply button is shown only when several records are added in a row.
    /// </summary>
    private void SetMultiAdd(bool bMultiAdd)
    {
      this.cmdApply.Visible = bMultiAdd;
    }

    /// <summary>
    /// Each list's state is read from a fixed path under Service\QContracts.
    /// </summary>
    private void GUIStateRestore()
    {
      coSet.RestoreListState("Service\\QContracts\\Equipment List", this.lstEquipment);
      coSet.RestoreListState("Service\\QContracts\\Meter List", this.lstMeters);
      coSet.RestoreListState("Service\\QContracts\\Meter Group List", this.lstMeterGroups);
    }

    /// <summary>
    /// The paths match those in GUIStateRestore, so a layout saved here is restored on the next
    /// load.
    /// </summary>
    private void GUIStateSave()
    {
      coSet.SaveListState("Service\\QContracts\\Equipment List", this.lstEquipment);
      coSet.SaveListState("Service\\QContracts\\Meter List", this.lstMeters);
      coSet.SaveListState("Service\\QContracts\\Meter Group List", this.lstMeterGroups);
    }
  }
}
