/*
 * Fills every caption on the service contract edit form from localized resources and handles three
 * check boxes that control base rates, individual tax codes and the alternate overage bill-to.
 * Localize brackets its lookups between LocalizeInit and LocalizeCommit. Checking
 * chkSumIndividualBaseRates locks the manual base rate and fills it with calcBaseRateAmount, which
 * totals the non-deleted contract details. Clearing it unlocks the rate, sets it to zero and
 * forces individual tax codes off. The handlers share _bLoading, _enmOpenMode, _oQContract and
 * _TabsThatNeedToBeRefreshed, skip most of their work while _bLoading is true, and catch
 * exceptions and show them through ErrMod.DisplayError.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.Environment;
using DG.EA.UI;
using DG.Common.Equipment.eServiceUI;
using DG.Common.Equipment.ServiceQuote;
using DG.Common.NLog;
using DG.Resources;
using DG.Utils;
using DG.Utils.Resources;
using DG.Utils.Storage;
using DG.Utils.UI;

namespace eaAddIns
{
    public partial class frmSCQContractEdit : DGFormEntity, IDGFormEntityNavParent, IFormEx, CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback, CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
    {
        /// <summary>
        /// The debugger steps over this method. Each control's Text comes from a string keyed by
        /// ME_NAME and a resource key, and the control and an Ops value are passed into the same
        /// call. Several keys, such as "Add", "Edit", "SelectAll", "BillingOn" and "through", are
        /// shared by more than one control, and each of those controls is looked up on its own.
        /// </summary>
        [DebuggerStepThrough]
        private void Localize()
        {
            // The try/finally has no catch, so an exception from any lookup still reaches the
            // caller. Controls assigned before the failure keep their new text, and the ones after
            // it keep their designer text.
            try
            {
                // This must run before any ControlStringGet call because LocalizeCommit in the
                // finally block closes the same pass for this form.
                DG.Resources.Global.LocalizeInit(ME_NAME, this);
                this.cmdAlternateBillTo.Text = Strings.ControlStringGet(ME_NAME, "dots", this.cmdAlternateBillTo, Ops.None);
                // The key is the same as the next line's, but the control passed in differs. Any
                // per-control handling inside ControlStringGet therefore applies to each button
                // separately.
                this.cmdEquipmentAdd.Text = Strings.ControlStringGet(ME_NAME, "Add", this.cmdEquipmentAdd, Ops.Ellipsis);
                this.cmdMeterGroupAdd.Text = Strings.ControlStringGet(ME_NAME, "Add", this.cmdMeterGroupAdd, Ops.Ellipsis);
                this.lblAdjCodeCaption.Text = Strings.ControlStringGet(ME_NAME, "AdjustmentCode", this.lblAdjCodeCaption, Ops.Middle);
                this.lblMiscChargeAmount.Text = Strings.ControlStringGet(ME_NAME, "Amount", this.lblMiscChargeAmount, Ops.Next);
                this.cmdApply.Text = Strings.ControlStringGet(ME_NAME, "Apply", this.cmdApply, Ops.None);
                this.lblBaseNextBill.Text = Strings.ControlStringGet(ME_NAME, "Basebextbill", this.lblBaseNextBill, Ops.None);
                this.tabMainBase.Text = Strings.ControlStringGet(ME_NAME, "BaseBilling", this.tabMainBase, Ops.Right);
                this.lblBaseRateOf.Text = Strings.ControlStringGet(ME_NAME, "Baserateof", this.lblBaseRateOf, Ops.Middle);
                this.lblBaseRates.Text = Strings.ControlStringGet(ME_NAME, "BaseRates", this.lblBaseRates, Ops.None);
                this.lblBasePrebill.Text = Strings.ControlStringGet(ME_NAME, "Billbaseinadvance", this.lblBasePrebill, Ops.None);
                this.chkBaseArrears.Text = Strings.ControlStringGet(ME_NAME, "Billbaserateinarrears", this.chkBaseArrears, Ops.None);
                this.chkBill.Text = Strings.ControlStringGet(ME_NAME, "Billcontract", this.chkBill, Ops.None);
                this.tabMainBillingContact.Text = Strings.ControlStringGet(ME_NAME, "BillingContact", this.tabMainBillingContact, Ops.Left);
                this.lblBaseBC.Text = Strings.ControlStringGet(ME_NAME, "BillingCycle", this.lblBaseBC, Ops.Middle);
                this.lblBillingGroup.Text = Strings.ControlStringGet(ME_NAME, "Billinggroup", this.lblBillingGroup, Ops.Middle);
                this.lblBillingOnBase.Text = Strings.ControlStringGet(ME_NAME, "BillingOn", this.lblBillingOnBase, Ops.Middle);
                this.lblBillingOnOverage.Text = Strings.ControlStringGet(ME_NAME, "BillingOn", this.lblBillingOnOverage, Ops.Middle);
                this.lblStartDate.Text = Strings.ControlStringGet(ME_NAME, "Billingperiod", this.lblStartDate, Ops.Middle);
                this.lblBillTo.Text = Strings.ControlStringGet(ME_NAME, "BillTo", this.lblBillTo, Ops.Middle);
                this.lblBillWith.Text = Strings.ControlStringGet(ME_NAME, "BillWith", this.lblBillWith, Ops.Middle);
                this.lblBlanketPO.Text = Strings.ControlStringGet(ME_NAME, "BlanketPO", this.lblBlanketPO, Ops.Middle);
                this.lblBranch.Text = Strings.ControlStringGet(ME_NAME, "Branch", this.lblBranch, Ops.Middle);
                this.cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", this.cmdCancel, Ops.Left);
                this.lblNewCard.Text = Strings.ControlStringGet(ME_NAME, "Cardtobill", this.lblNewCard, Ops.Middle);
                this.lblChargeMethod.Text = Strings.ControlStringGet(ME_NAME, "ChargeMethod", this.lblChargeMethod, Ops.Middle);
                this.lblContact.Text = Strings.ControlStringGet(ME_NAME, "Contact", this.lblContact, Ops.Middle);
                this.lblContractBillCode.Text = Strings.ControlStringGet(ME_NAME, "Contractbillcode", this.lblContractBillCode, Ops.Middle);
                this.lblContractType.Text = Strings.ControlStringGet(ME_NAME, "ContractType", this.lblContractType, Ops.Middle);
                this.lblCoverageHours.Text = Strings.ControlStringGet(ME_NAME, "OtherSettings", this.lblCoverageHours, Ops.None);
                this.lblCustomer.Text = Strings.ControlStringGet(ME_NAME, "Customer", this.lblCustomer, Ops.Middle);
                this.lblMiscChargeDepartment.Text = Strings.ControlStringGet(ME_NAME, "Department", this.lblMiscChargeDepartment, Ops.Middle);
                this.lblMiscChargeDescription.Text = Strings.ControlStringGet(ME_NAME, "Description", this.lblMiscChargeDescription, Ops.Middle);
                this.cmdEquipmentEdit.Text = Strings.ControlStringGet(ME_NAME, "Edit", this.cmdEquipmentEdit, Ops.Ellipsis);
                this.cmdMeterGroupEdit.Text = Strings.ControlStringGet(ME_NAME, "Edit", this.cmdMeterGroupEdit, Ops.Ellipsis);
                this.lblEquipment.Text = Strings.ControlStringGet(ME_NAME, "Equipment", this.lblEquipment, Ops.Middle);
                this.tabMainEquipment.Text = Strings.ControlStringGet(ME_NAME, "Equipment", this.tabMainEquipment, Ops.Left);
                this.lblExpirationDate1.Text = Strings.ControlStringGet(ME_NAME, "ExpirationDate", this.lblExpirationDate1, Ops.Middle);
                this.lblContactFax.Text = Strings.ControlStringGet(ME_NAME, "Fax", this.lblContactFax, Ops.Middle);
                this.lblEvery.Text = Strings.ControlStringGet(ME_NAME, "for", this.lblEvery, Ops.Middle);
                this.chkGroupInvoices.Text = Strings.ControlStringGet(ME_NAME, "GroupContractInvoicesOption", this.chkGroupInvoices, Ops.None);
                this.lblItemUsageAlerts.Text = Strings.ControlStringGet(ME_NAME, "ItemUsageAlerts", this.lblItemUsageAlerts, Ops.None);
                this.lblJob.Text = Strings.ControlStringGet(ME_NAME, "Job", this.lblJob, Ops.Middle);
                this.lblLeaseScheduleNumber.Text = Strings.ControlStringGet(ME_NAME, "LeaseScheduleNumber", this.lblLeaseScheduleNumber, Ops.Middle);
                this.lblMeterGroups.Text = Strings.ControlStringGet(ME_NAME, "MeterGroups", this.lblMeterGroups, Ops.Middle);
                this.tabMainMeters.Text = Strings.ControlStringGet(ME_NAME, "Meters", this.tabMainMeters, Ops.Left);
                this.tabMainMisc.Text = Strings.ControlStringGet(ME_NAME, "Miscellaneous", this.tabMainMisc, Ops.Left);
                this.lblMiscChargeGLAccount.Text = Strings.ControlStringGet(ME_NAME, "GLAccount", this.lblMiscChargeGLAccount, Ops.Middle);
                this.lblMiscCharge.Text = Strings.ControlStringGet(ME_NAME, "MiscellaneousCharge", this.lblMiscCharge, Ops.None);
                this.lblContactName.Text = Strings.ControlStringGet(ME_NAME, "Name", this.lblContactName, Ops.Middle);
                // The form's own caption uses the overload without an Ops argument.
                this.Text = Strings.ControlStringGet(ME_NAME, "NewServiceContract", this);
                this.cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", this.cmdOK, Ops.Left);
                this.lblOneTimeRemark.Text = Strings.ControlStringGet(ME_NAME, "Onetimeremark", this.lblOneTimeRemark, Ops.Middle);
                this.lblTextCutOff.Text = Strings.ControlStringGet(ME_NAME, "TextAfter1024CharsCutOff", this.lblTextCutOff, Ops.None);
                this.lblOverages.Text = Strings.ControlStringGet(ME_NAME, "Overages", this.lblOverages, Ops.None);
                this.lblContactPhone.Text = Strings.ControlStringGet(ME_NAME, "Phone", this.lblContactPhone, Ops.Middle);
                this.chkPoolItemUsage.Text = Strings.ControlStringGet(ME_NAME, "Poolitemusageacrossentirecontract", this.chkPoolItemUsage, Ops.None);
                this.lblRecurringRemark.Text = Strings.ControlStringGet(ME_NAME, "Recurringremark", this.lblRecurringRemark, Ops.Middle);
                this.tabMainRemarks.Text = Strings.ControlStringGet(ME_NAME, "Remarks", this.tabMainRemarks, Ops.Left);
                this.cmdEquipmentRemove.Text = Strings.ControlStringGet(ME_NAME, "Remove", this.cmdEquipmentRemove, Ops.None);
                this.cmdMeterGroupRemove.Text = Strings.ControlStringGet(ME_NAME, "Remove", this.cmdMeterGroupRemove, Ops.None);
                this.chkRenewable.Text = Strings.ControlStringGet(ME_NAME, "Renewable", this.chkRenewable, Ops.None);
                this.lblRenewalCycle.Text = Strings.ControlStringGet(ME_NAME, "Renewalcycle", this.lblRenewalCycle, Ops.Middle);
                this.lblSalesRep.Text = Strings.ControlStringGet(ME_NAME, "SalesRep", this.lblSalesRep, Ops.Middle);
                this.lblServiceHours.Text = Strings.ControlStringGet(ME_NAME, "ServiceHours", this.lblServiceHours, Ops.Middle);
                this.lblStartDate1.Text = Strings.ControlStringGet(ME_NAME, "StartDate", this.lblStartDate1, Ops.Middle);
                this.lblStatus.Text = Strings.ControlStringGet(ME_NAME, "Status", this.lblStatus, Ops.Middle);
                this.chkTaxable.Text = Strings.ControlStringGet(ME_NAME, "Taxable", this.chkTaxable, Ops.None);
                this.lblMiscChargeTaxAs.Text = Strings.ControlStringGet(ME_NAME, "Taxas", this.lblMiscChargeTaxAs, Ops.Middle);
                this.lblTaxCode.Text = Strings.ControlStringGet(ME_NAME, "TaxCode", this.lblTaxCode, Ops.Middle);
                this.lblTaxExemptCode.Text = Strings.ControlStringGet(ME_NAME, "ExemptCode", this.lblTaxExemptCode, Ops.Middle);
                this.lblTerms.Text = Strings.ControlStringGet(ME_NAME, "Terms", this.lblTerms, Ops.None);
                this.lblEndDate.Text = Strings.ControlStringGet(ME_NAME, "through", this.lblEndDate, Ops.Middle);
                this.chkUseAlternateBillTo.Text = Strings.ControlStringGet(ME_NAME, "Usealternatebilltoforoverage", this.chkUseAlternateBillTo, Ops.None);
                this.lblAltBillToName.Text = Strings.ControlStringGet(ME_NAME, "Dashes", this.chkUseAlternateBillTo, Ops.None);
                this.lblAltReportGroupName.Text = Strings.ControlStringGet(ME_NAME, "Dashes", this.chkUseAlternateBillTo, Ops.None);
                this.chkEnableUsageAlert.Text = Strings.ControlStringGet(ME_NAME, "Useeagentcontractitemusagealertsforthiscontract", this.chkEnableUsageAlert, Ops.None);
                this.chkSumIndividualBaseRates.Text = Strings.ControlStringGet(ME_NAME, "UseEquipmentBaseRates", this.chkSumIndividualBaseRates, Ops.None);
                this.chkUseIndividualTaxCodes.Text = Strings.ControlStringGet(ME_NAME, "Useequipmenttaxcodes", this.chkUseIndividualTaxCodes, Ops.None);
                this.chkAllowMeterEstimation.Text = Strings.ControlStringGet(ME_NAME, "AllowMeterEstimation", this.chkAllowMeterEstimation, Ops.None);
                this.lblMiscChargeRate.Text = Strings.ControlStringGet(ME_NAME, "Rate", this.lblMiscChargeRate, Ops.Middle);
                this.lblMiscChargeQuantity.Text = Strings.ControlStringGet(ME_NAME, "Quantity", this.lblMiscChargeQuantity, Ops.Middle);
                this.lblMiscChargeCode.Text = Strings.ControlStringGet(ME_NAME, "ChargeCode", this.lblMiscChargeCode, Ops.Middle);
                this.chkEnableBilling.Text = Strings.ControlStringGet(ME_NAME, "EnableBillingForThisCharge", this.chkEnableBilling, Ops.None);
                this.rdoBillAlways.Text = Strings.ControlStringGet(ME_NAME, "BillAlways", this.rdoBillAlways, Ops.None);
                this.rdoBillOnlyOnce.Text = Strings.ControlStringGet(ME_NAME, "BillOnlyOnce", this.rdoBillOnlyOnce, Ops.None);
                this.lblAltBillTo.Text = Strings.ControlStringGet(ME_NAME, "BillTo", this.lblAltBillTo, Ops.Middle);
                this.lblAltReportGroup.Text = Strings.ControlStringGet(ME_NAME, "ReportGroup", this.lblAltReportGroup, Ops.Middle);
                this.lblReportGroup.Text = Strings.ControlStringGet(ME_NAME, "ReportGroup", this.lblReportGroup, Ops.Middle);
                this.lblDivision.Text = Strings.ControlStringGet(ME_NAME, "Division", this.lblDivision, Ops.Middle);
                this.lblContractNumber.Text = Strings.ControlStringGet(ME_NAME, "Number", this.lblContractNumber, Ops.Middle);
                this.cmdCreateContract.Text = Strings.ControlStringGet(ME_NAME, "CreateContract", this.cmdCreateContract, Ops.None);
                this.cmdMeterGroupsAdvancedAdd.Text = Strings.ControlStringGet(ME_NAME, "AdvancedAdd", this.cmdMeterGroupsAdvancedAdd, Ops.Ellipsis);
                this.lblOverageCycle.Text = Strings.ControlStringGet(ME_NAME, "OverageCycle", this.lblOverageCycle, Ops.Middle);
                this.lblOverageEndDate.Text = Strings.ControlStringGet(ME_NAME, "through", this.lblOverageEndDate, Ops.Middle);
                this.lblOverageStart.Text = Strings.ControlStringGet(ME_NAME, "Billingperiod", this.lblOverageStart, Ops.Middle);
                this.lblDescription.Text = Strings.ControlStringGet(ME_NAME, "ImportDescription", this.lblDescription, Ops.Middle);
                // This tab is reached by position 6 in tabMain rather than by a field. Adding,
                // removing or reordering tabs changes which tab gets the "ImportNotes" caption.
                this.tabMain[6].Text = Strings.ControlStringGet(ME_NAME, "ImportNotes", this.tabMain[6], Ops.Left);
                this.lblMeterFilter.Text = Strings.ControlStringGet(ME_NAME, "Filter", this.lblMeterFilter, Ops.Middle);
                this.optMeterFilterNone.Text = Strings.ControlStringGet(ME_NAME, "None", this.optMeterFilterNone, Ops.None);
                this.optMeterFilterEquip.Text = Strings.ControlStringGet(ME_NAME, "Equipment", this.optMeterFilterEquip, Ops.None);
                this.optMeterFilterGroup.Text = Strings.ControlStringGet(ME_NAME, "MeterGroup", this.optMeterFilterGroup, Ops.None);
                this.optMeterFilterNoMeterGroup.Text = Strings.ControlStringGet(ME_NAME, "NoMeterGroup", this.optMeterFilterNoMeterGroup, Ops.None);
                this.cmdEquipmentSelectAll.Text = Strings.ControlStringGet(ME_NAME, "SelectAll", this.cmdEquipmentSelectAll, Ops.None);
                this.cmdMetersGroupSelectAll.Text = Strings.ControlStringGet(ME_NAME, "SelectAll", this.cmdMetersGroupSelectAll, Ops.None);
                this.cmdMetersSelectAll.Text = Strings.ControlStringGet(ME_NAME, "SelectAll", this.cmdMetersSelectAll, Ops.None);
                this.cmdMeterEdit.Text = Strings.ControlStringGet(ME_NAME, "Edit", this.cmdMeterEdit, Ops.Ellipsis);
                this.cmdImport.Text = Strings.ControlStringGet(ME_NAME, "ImportEquipment", this.cmdImport, Ops.None);
                this.cmdExport.Text = Strings.ControlStringGet(ME_NAME, "ExportEquipment", this.cmdExport, Ops.None);
                // This is the only entry here that sets an image instead of text. It comes from
                // Images.ImageGet under the same ME_NAME, and it is the warning picture shown
                // beside the base rate.
                this.imgBaseRateWarning.Image = Images.ImageGet(ME_NAME, "Image2.Image");
            }
            finally
            {
                // This runs on both success and failure, so the localization pass opened by
                // LocalizeInit is always committed for this form.
                DG.Resources.Global.LocalizeCommit(this);
            }
        }

        /// <summary>
        /// Checking the box means the contract's base rate is the sum of its equipment base rates.
        /// Clearing it means the user types the rate. Individual tax codes are only allowed in the
        /// summed mode, so clearing this box also clears that one. In WorkReadOnly mode, no control
        /// this handler enables becomes editable.
        /// </summary>
        private void chkSumIndividualBaseRates_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkSumIndividualBaseRates.Checked)
                {
                    // The manual rate field is locked because its value is now computed from the
                    // details by calcBaseRateAmount.
                    this.calcBaseRate.Enabled = false;
                    this.lblBaseRateOf.Enabled = false;
                    // This box is offered only while base rates are summed, and it is still kept
                    // disabled when the form is open in WorkReadOnly mode.
                    this.chkUseIndividualTaxCodes.Enabled = (this._enmOpenMode != Consts.DialogOpenMode.WorkReadOnly);
                    this.calcBaseRateAmount();
                }
                else
                {
                    this.calcBaseRate.Enabled = (this._enmOpenMode != Consts.DialogOpenMode.WorkReadOnly);
                    this.lblBaseRateOf.Enabled = (this._enmOpenMode != Consts.DialogOpenMode.WorkReadOnly);
                    this.chkUseIndividualTaxCodes.Enabled = false;
                    // Clearing summed base rates while individual tax codes are checked would
                    // break the rule that tax codes need summed rates, so the tax-code box is
                    // unchecked below.
                    if (this.chkUseIndividualTaxCodes.Checked)
                    {
                        // During load the warning is not shown, but the uncheck on the next line
                        // still happens. Loaded data with this combination is corrected without a
                        // prompt.
                        if (!this._bLoading)
                        {
                            DG.Utils.UI.DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "TheContractIsSetToUseIndividualTaxCodesWhichRequiresThatEquipmentBaseRatesAreUsedAsAResultTheContractWillBeSetToNotUseIndividualTaxCodes", new object[0]), DG.Environment.Common.ExecutingAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                        this.chkUseIndividualTaxCodes.Checked = false;
                    }
                    // The computed sum is discarded, and the manual rate starts from zero instead
                    // of keeping the summed amount.
                    this.calcBaseRate.NumericValue = 0.0;
                }
                // The equipment list is reloaded only for user changes. During load it is left
                // alone.
                if (!this._bLoading)
                {
                    this.lstEquipment.LoadView();
                }
            }
            catch (Exception ex)
            {
                // The exception is shown and not rethrown. Enable and check states changed before
                // the failure keep their new values.
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        /// <summary>
        /// Totals BaseRate over _oQContract.Details, skipping entries flagged Deleted, and writes
        /// the total into calcBaseRate. Example: details with rates 50, 25 (deleted) and 10 give
        /// 60. With no details, or only deleted ones, the field is set to 0. When
        /// chkSumIndividualBaseRates is unchecked, nothing happens and the field keeps its current
        /// value.
        /// </summary>
        private void calcBaseRateAmount()
        {
            // The sum is kept in the DB currency type and starts at zero, so it is converted only
            // once at the end.
            DG.DB.currency amount = (DG.DB.currency)0;
            if (this.chkSumIndividualBaseRates.Checked)
            {
                for (int i = 0; i < this._oQContract.Details.Count; i++)
                {
                    // Removed details stay in the collection with Deleted set, so this check keeps
                    // them out of the total.
                    if (!this._oQContract.Details[i].Deleted)
                    {
                        amount += this._oQContract.Details[i].BaseRate;
                    }
                }
                // NumericValue takes a double, so the currency total is cast once the loop is
                // done.
                this.calcBaseRate.NumericValue = (double)amount;
            }
        }

        /// <summary>
        /// Outside of load, the tab refresh is flagged first and then the checkbox state is written
        /// to _oQContract.UseIndividualTaxCodes. During load, neither step runs, so setting the box
        /// then does not change the contract.
        /// </summary>
        private void chkUseIndividualTaxCodes_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this._bLoading)
                {
                    this.UseIndividualTaxCodes(this.chkUseIndividualTaxCodes.Checked);
                    this._oQContract.UseIndividualTaxCodes = this.chkUseIndividualTaxCodes.Checked;
                }
            }
            catch (Exception ex)
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        /// <summary>
        /// Sets entry 1 of _TabsThatNeedToBeRefreshed to true whatever bChecked holds. Checking and
        /// unchecking therefore mark that tab for refresh in the same way.
        /// </summary>
        public void UseIndividualTaxCodes(bool bChecked)
        {
            this._TabsThatNeedToBeRefreshed[1] = true;
        }

        /// <summary>
        /// While _bLoading is true, this handler changes neither the contract flag nor the enabled
        /// state of the alternate bill-to button and labels.
        /// </summary>
        private void chkUseAlternateBillTo_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this._bLoading)
                {
                    // The contract flag is written before RefreshAlternateBillToText is called, so
                    // that call runs with _oQContract already holding the new value.
                    this._oQContract.UseAlternateOvgBillTo = this.chkUseAlternateBillTo.Checked;
                    this.RefreshAlternateBillToText();
                    // The picker button and the four alternate bill-to labels are enabled only
                    // while the box is checked, and they follow each user change.
                    this.cmdAlternateBillTo.Enabled = this.chkUseAlternateBillTo.Checked;
                    this.lblAltBillTo.Enabled = this.chkUseAlternateBillTo.Checked;
                    this.lblAltBillToName.Enabled = this.chkUseAlternateBillTo.Checked;
                    this.lblAltReportGroup.Enabled = this.chkUseAlternateBillTo.Checked;
                    this.lblAltReportGroupName.Enabled = this.chkUseAlternateBillTo.Checked;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and not rethrown. Steps that ran before the failure, such as
                // the contract flag update, keep their effect.
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }
    }
}
