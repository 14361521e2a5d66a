/*
 * Turns a quoted service contract into a real contract from this edit form, and keeps the
 * billing-date pickers and their enabled state in step with the start date, the billing cycles and
 * the arrears box. The create-contract click runs a rights check, form validation, a copy of the
 * screen into _oQContract and an audit. It then runs readiness checks that collect reasons and
 * warnings, a series of Yes/No prompts and a duplicate contract-number lookup before
 * ConvertToContract and Save. The date, lookup and arrears handlers all funnel into
 * SetBillingDates; the start-date, base-start, overage-start and arrears handlers do nothing there
 * while _bLoading is set, but the two cycle lookups call it regardless. The equipment list
 * callback builds the columns and fills one row per detail item that is not deleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.BL;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Environment;
using DG.Resources;
using DG.Utils;
using DialogOpenMode = DG.Utils.Consts.DialogOpenMode;
using DG.Utils.UI;

namespace eaAddIns
{
    public partial class frmSCQContractEdit : DGFormEntity, IDGFormEntityNavParent, DG.EA.UI.IFormEx, CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback, CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
    {
        #region Methods
        private void cmdCreateContract_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs before any validation or saving; its return value is not used here.
                DG.DB.Utils.Core.CheckRights("SCContracts", DG.DB.Utils.Core.CO_RIGHTS_ENUM.adding);
                // The && chain short-circuits left to right, so ScreenToObject only copies the
                // screen into _oQContract after the class update and readiness check both return
                // true; any false ends the click with no message from this method.
                if (this.UpdateContractClassForEquipmentAndMeterGroupUse() && this.IsReadyForConversion() && this.ScreenToObject())
                {
                    // A failed audit against the source transactions stops the click before any
                    // readiness prompt is shown.
                    if (!AuditAgainstSourceTransactions(true))
                        return;


                    StringBuilder sReasons = new StringBuilder();
                    StringBuilder sWarnings = new StringBuilder(); // There could be warnings i.e. contract not expiring and yet contract has expiration setting
                    bool bContinue = true;
                    // Whether the expiration picker is checked is passed in so the readiness check
                    // can judge the expiration setting; on failure sReasons holds the text shown
                    // in the else branch, and on success sWarnings may still be filled.
                    if (_oQContract.IsReadyForConversionToContract(false, ((DateTimePicker)dtpExpiration).Checked, sReasons, sWarnings))
                    {

                        string sContractButtonInfoType = null; // No risk - at least one of the checks below will set it
                        string sContractInfo = null; // No risk - at least one of the checks below will set it

                        if (sWarnings.Length > 0)
                        {
                            // Button2 makes No the default, so pressing Enter on the warnings
                            // prompt cancels the creation.
                            if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQConfirmCreateContractWithWarnings", sWarnings.ToString()), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            {
                                bContinue = false;
                            }

                        }

                        // Only runs when no expiration date is ticked, and only prompts when the
                        // EA registry value WarnOnContractsIfNoExpDate is true; answering No also
                        // moves focus to the expiration picker.
                        if (bContinue && !((DateTimePicker)dtpExpiration).Checked)
                        {

                            if (DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.EA, "WarnOnContractsIfNoExpDate"))
                            {
                                if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "ThisContractHasNoExpirationSettingsAreYouSureThisIsWhatYouWant"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                {

                                    // give focus to the expiration date
                                    CoMain.Co_SetFocusToControl(dtpExpiration);
                                    bContinue = false;
                                }


                            }
                        }

                        if (bContinue)
                        {
                            // A null, empty or "(next)" number in any letter case means the next
                            // number is to be allocated, so the final prompt is built with "major"
                            // and "(Next)" instead of a concrete number.
                            if (_oQContract._sContractNumber == null || _oQContract._sContractNumber.Length == 0 || _oQContract._sContractNumber.ToUpper() == "(NEXT)")
                            {
                                sContractButtonInfoType = "major";
                                sContractInfo = "(Next)";
                            }
                            else
                            {
                                sContractButtonInfoType = "number";
                                // A dash third from the end is taken as an existing minor suffix:
                                // "1234-02" is used as is, while "1234" becomes "1234-01"; a
                                // number shorter than three characters always gets "-01" added.
                                if (_oQContract._sContractNumber.Length >= 3 && _oQContract._sContractNumber[_oQContract._sContractNumber.Length - 3] == '-')
                                {
                                    sContractInfo =  _oQContract._sContractNumber;
                                    
                                }
                                else
                                {
                                    sContractInfo = _oQContract._sContractNumber+"-01";
                                }

                                // Looks up a ContractID whose ContractNumber equals the quoted
                                // candidate; any result other than IDNull means the number is
                                // taken, so the user is told and creation stops.
                                if(DG.DB.Connection.GetSingleDBValueNZInt("ContractID", "SCContracts", "ContractNumber =" + DG.DB.Utils.Basic.SQLQuotedString(sContractInfo)) !=  DG.DB.Utils.Basic.IDNull)
                                {
                                    DGMessagebox.Show(DG.Resources.Strings.MessageStringGet(ME_NAME, "ThisContactNumberIsAlreadyInUse"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    bContinue = false;
                                }
                                
                            }
                        }
                        // The info type and number chosen above are substituted into the
                        // confirmation text, and only a Yes answer lets creation go ahead.
                        if (bContinue)
                            bContinue = DGMessagebox.Show(DG.Resources.Strings.MessageStringGet(ME_NAME, "AreYouCertainYouWishToCreateContractFromSCQContracts", sContractButtonInfoType, sContractInfo), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

                        if (bContinue)
                        {
                            int newContractId = DG.DB.Utils.Basic.IDNull;
                            string errorMsg = "";
                            // ConvertToContract reports problems through errorMsg; a non-empty
                            // message is shown and the method returns before anything is saved.
                            CoSCContract newContractObj = _oQContract.ConvertToContract(ref errorMsg);
                            if (errorMsg.Length > 0)
                            {
                                DGMessagebox.Show(errorMsg, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }

                            // Save returns the new contract's ID; the link back from the quote is
                            // only written when that ID is not IDNull.
                            newContractId = newContractObj.Save();
                            if (newContractId != DG.DB.Utils.Basic.IDNull)
                            {
                                _oQContract.SaveConvertedContractID(newContractId);
                            }

                            
                            // The created number is shown as ContractMajor-ContractMinor, then the
                            // form is hidden with DialogResult.OK.
                            DGMessagebox.Show(Strings.StringGet(ME_NAME, "ContractHasBeenCreated", Ops.Subst, newContractObj.ContractMajor + "-" + newContractObj.ContractMinor), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            FormManager.FormHide(this, DialogResult.OK);
                        }



                    }
                    else
                    {
                        DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQThisContractIsNotReadyForConversionToContract", sReasons.ToString()), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception thrown anywhere in the create flow, including from the database
                // calls, lands here and is shown to the user.
                ErrMod.DisplayError(exp);
            }
        }

        private bool PerformCreateContractFromImport()
        {
            return false;
        }

        #region Class events
        private void dtpStart_ValueChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The start date is copied to the quote object even while loading; the expiration
                // and billing recalculation below only run outside loading.
                _oQContract.StartDate = dtpStart.Value;

                if (!_bLoading)
                {
                    System.DateTime dtmExpDate = DG.DB.Utils.Basic.DateNull;
                    // Sets the flag that tells SetBillingDates to copy the new start into the base
                    // and overage start pickers.
                    _bStartDateChanged = true;

                    // With a renewal cycle chosen the expiration is the start plus one cycle;
                    // without one it is the start plus one year, e.g. a start on the 15th of a
                    // month gives the 15th of that month a year later.
                    if (lkupRenewalCycle.ID != DG.DB.Utils.Basic.IDNull)
                    {
                        dtmExpDate = _oQContract.RenewalCycle.AddCycle(dtpStart.Value);
                    }
                    else
                    {
                        dtmExpDate = dtpStart.Value.AddYears(1);
                    }

                    // The branches differ only in the first value: DateNull while the expiration
                    // box is unchecked, the computed date once it is checked; the computed date is
                    // the second value in both.
                    if (dtpExpiration.Checked == false)
                    {
                        CoMain.SetDatePickerValue(dtpExpiration, DG.DB.Utils.Basic.DateNull, dtmExpDate);
                    }
                    else
                    {
                        CoMain.SetDatePickerValue(dtpExpiration, dtmExpDate, dtmExpDate);
                    }
                    SetBillingDates();
                }
            }
            catch (System.Exception exp)
            {
                DG.Utils.ErrMod.DisplayError(exp);
            }
        }

        /// <summary>
        /// Recomputes next-bill dates for the base and overage cycles, enables or disables their
        /// controls based on the chosen cycles, the arrears box and the open mode, then resets
        /// picker ranges and the base-rate message.
        /// </summary>
        private void SetBillingDates()
        {
            if (this._bStartDateChanged)
            {
                // The flag is cleared before the pickers are set, so a call that comes back in
                // through their ValueChanged handlers does not copy the start date again.
                _bStartDateChanged = false;
                CoMain.SetDatePickerValue(dtpBaseStart, dtpStart.Value);
                CoMain.SetDatePickerValue(dtpOverageStart, dtpStart.Value);
            }
            // With no base billing cycle the base next-bill date is still refreshed, but every
            // base-start, arrears and pre-billing control is disabled.
            if (lkupBaseBillingCycle.ID == DG.DB.Utils.Basic.IDNull)
            {
                this.SetBaseNextBill();
                lblStartDate.Enabled = false;
                dtpBaseStart.Enabled = false;
                lblEndDate.Enabled = false;
                chkBaseArrears.Enabled = false;
                calcBasePreBilling.Enabled = false;
                cboPreBill.Enabled = false;
                lblBasePrebill.Enabled = false;
            }
            else
            {
                // With a base cycle the start, end and arrears controls are editable unless the
                // form was opened read-only.
                lblStartDate.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                dtpBaseStart.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                lblEndDate.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                chkBaseArrears.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                // The chosen cycle ID is stored on _oQContract here, which the base-cycle lookup
                // handler relies on when it reads BaseBillingCycle afterwards.
                this._oQContract.BaseBillingCycleID = lkupBaseBillingCycle.ID;
                if (lkupBaseBillingCycle.ID != DG.DB.Utils.Basic.IDNull)
                {
                    SetBaseNextBill();
                    // Billing in arrears leaves nothing to pre-bill, so the pre-billing controls
                    // are enabled only when arrears is off and the form is not read-only.
                    if (!chkBaseArrears.Checked)
                    {
                        calcBasePreBilling.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                        lblBasePrebill.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                        CoMain.Co_EnableControl(cboPreBill, !(_enmOpenMode == DialogOpenMode.Read));
                    }
                    else
                    {
                        calcBasePreBilling.Enabled = false;
                        lblBasePrebill.Enabled = false;
                        CoMain.Co_EnableControl(cboPreBill, false);
                    }
                }
                else
                {
                    SetBaseNextBill();
                    calcBasePreBilling.Enabled = false;
                    lblBasePrebill.Enabled = false;
                    cboPreBill.Enabled = false;
                }
            }
            // Overage Billng Cycle
            if (lkupOverageBillingCycle.ID == DG.DB.Utils.Basic.IDNull)
            {
                // With no overage cycle the overage next-bill date is still refreshed and the
                // overage start, end and meter-estimation controls are disabled.
                SetOverageNextBill();
                lblOverageStart.Enabled = false;
                dtpOverageStart.Enabled = false;
                lblOverageEndDate.Enabled = false;
                chkAllowMeterEstimation.Enabled = false;
            }
            else
            {
                lblOverageStart.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                dtpOverageStart.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                lblOverageEndDate.Enabled = !(_enmOpenMode == DialogOpenMode.Read);
                if (lkupOverageBillingCycle.ID != DG.DB.Utils.Basic.IDNull)
                {
                    // The overage cycle ID is written to _oQContract before the overage next-bill
                    // date is computed from it.
                    this._oQContract.OverageBillingCycleID = lkupOverageBillingCycle.ID;
                    SetOverageNextBill();
                }
                else
                {
                    SetOverageNextBill();
                }
                chkAllowMeterEstimation.Enabled = true;
            }
            // Sets the pickers' safe ranges: the start within five years either side of now, the
            // expiration from the start to five years after it, and the base and overage starts
            // within one month of the start, e.g. a start on the 10th allows the 10th of the
            // previous through the 10th of the next month.
            this.dtpStart.SetAutoSafeRangeValidation(System.DateTime.Now.AddYears(-5), System.DateTime.Now.AddYears(5));
            this.dtpExpiration.SetAutoSafeRangeValidation(dtpStart.Value, dtpStart.Value.AddYears(5));
            this.dtpBaseStart.SetAutoSafeRangeValidation(dtpStart.Value.AddMonths(-1), dtpStart.Value.AddMonths(1)); ;
            this.dtpOverageStart.SetAutoSafeRangeValidation(dtpStart.Value.AddMonths(-1), dtpStart.Value.AddMonths(1));
            // Runs after both cycles are settled so the base-rate message reflects the current
            // choices.
            UpdateBaseRateMsg();
        }

        /// <summary>
        /// Unlike the date handlers, this runs SetBillingDates even while the form is loading.
        /// </summary>
        private void lkupOverageBillingCycle_LookupID(object eventSender, DG.Controls.DGLookup.DGLookupIDEventArgs eventArgs)
        {
            try
            {
                this.SetBillingDates();
            }
            catch (System.Exception exp)
            {
                DG.Utils.ErrMod.DisplayError(exp);
            }
        }

        /// <summary>
        /// SetBillingDates runs first so the new cycle ID is already stored on _oQContract when
        /// BaseBillingCycle is read below; the period-type switch only happens outside loading.
        /// </summary>
        private void lkupBaseBillingCycle_LookupID(object eventSender, DG.Controls.DGLookup.DGLookupIDEventArgs eventArgs)
        {
            try
            {
                this.SetBillingDates();

                if (_bLoading == false && _oQContract.BaseBillingCycle != null)
                {
                    // If the number of days is not zero, then switch to days
                    if (this._oQContract.BaseBillingCycle.Days != 0)
                    {
                        // Index 1 is the entry this code uses for days and index 0 for months; a
                        // 30-day cycle moves a months-based rate to days with a period of 30.
                        if (this.GetBaseRatePeriodType() == CoSCContract.enumBaseRatePeriodType.Months)
                            cboBaseRatePeriodType.SelectedIndex = 1;
                        
                        calcBaseRatePeriod.NumericValue = _oQContract.BaseBillingCycle.Days;
                        
                    }
                    else if (GetBaseRatePeriodType() == CoSCContract.enumBaseRatePeriodType.Days && _oQContract.BaseBillingCycle.Days == 0)
                    {
                        // If the original contract was based in days and this one moves to months you need to change it over
                        cboBaseRatePeriodType.SelectedIndex = 0;
                        // A cycle with no days under a days-based rate switches back to months
                        // with a period of 1.
                        this.calcBaseRatePeriod.NumericValue = 1;
                       
                    }


                }


               

            }
            catch (System.Exception exp)
            {
                DG.Utils.ErrMod.DisplayError(exp);
            }
        }

        /// <summary>
        /// Ignored while loading so that filling the form does not trigger recalculation.
        /// </summary>
        private void dtpBaseStart_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (_bLoading == false)
                {
                    this.SetBillingDates();
                }
            }
            catch (System.Exception exp)
            {
                DG.Utils.ErrMod.DisplayError(exp);
            }
        }

        /// <summary>
        /// Ignored while loading, like the base start handler.
        /// </summary>
        private void dtpOverageStart_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (_bLoading == false)
                {
                    this.SetBillingDates();
                }
            }
            catch (System.Exception exp)
            {
                DG.Utils.ErrMod.DisplayError(exp);
            }
        }
        /// <summary>
        /// Toggling arrears reruns SetBillingDates, which enables or disables the pre-billing
        /// controls.
        /// </summary>
        private void chkBaseArrears_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (_bLoading == false)
                {
                    this.SetBillingDates();
                }
            }
            catch (System.Exception exp)
            {
                DG.Utils.ErrMod.DisplayError(exp);
            }
        }
        #endregion
        #region Callback: Script
        /// <summary>
        /// Serves the equipment list's messages; it returns -1 by default, INDEX_INVALID for the
        /// add-to-index message and 0 after a row removal.
        /// </summary>
        public int OnCustomBoundListCallback(object sender, CustomBoundList<CoSCQContractDetail>.ListCallbackEventArgs args)
        {
            DG.Controls.CustomLists.CustomBoundList<CoSCQContractDetail> objBox = (DG.Controls.CustomLists.CustomBoundList<CoSCQContractDetail>)sender;
            System.Int32 iRet = -1;
            string sKey = System.String.Empty;
            CoSCQContractDetail item = null;
            bool bEquipmentEnabled = false;

            switch (args.Message)
            {
                case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_MSG_LIST_INIT:
                    // Columns are matched to fields by position, so this order must stay in step
                    // with the FieldAdd calls in the row case; there are 23 of each.
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Status", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Warnings", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Item", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Make", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Model", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "EquipmentNumber", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "SerialNumber", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "BaseRate", DG.Resources.Ops.Normal), 100, enmSortTypes.Numeric);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Location", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Address", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "City", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "State", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Zip", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "LocationRemarks", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "TaxCode", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "MeterCount", DG.Resources.Ops.Normal), 100, enmSortTypes.Numeric);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "DQMQuote", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "SalesOrder", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Invoice", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "EquipmentCode", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "ModelCategory", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "EnteredBy", DG.Resources.Ops.Normal), 100);
                    lstEquipment.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "EnteredTime", DG.Resources.Ops.Normal), 100, enmSortTypes.Date);
                    break;
                case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_MSG_LOADROW:
                case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_MSG_ADDROW:
                    // Load and add share this code; the message decides whether a new row is added
                    // or an existing one is updated.
                    item = (CoSCQContractDetail)args.CurrentObject;
                    sKey = (System.String)args.CurrentKey;
                    // Deleted items produce no row at all, neither added nor updated.
                    if (item.Deleted == true)
                    {
                        bEquipmentEnabled = false;
                    }
      
                        else
                    {
                        bEquipmentEnabled = true;
                    }
                    // Called for every loaded or added item, deleted or not, before any row is
                    // written.
                    UpdateContractClassForEquipmentAndMeterGroupUse();
                    if (bEquipmentEnabled)
                    {
                        if (args.Message == DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_MSG_ADDROW)
                        {
                            objBox.RowAdd(sKey);
                        }
                        else
                        {
                            objBox.SetRowForUpdate(args.CurrentKey);
                        }

                        // This could be made configurable if clints find a need to change it
                        objBox.FieldAdd(item.GetStatus(true, _oQContract));
                        // Status and warnings are computed against the whole quote contract, not
                        // the item alone.
                        objBox.FieldAdd(item.GetWarnings(_oQContract));
                        objBox.FieldAdd(item.Item);
                        objBox.FieldAdd(item.Make);
                        objBox.FieldAdd(item.Model);
                        objBox.FieldAdd(item.EquipmentNumberForList); // Need to use numberforlist because not all items qualify to have equipment numbers
                        objBox.FieldAdd(item.SerialNumber);
                        // The base rate column stays blank unless individual base rates are being
                        // summed.
                        if (chkSumIndividualBaseRates.Checked)
                        {
                            objBox.FieldAdd(item.BaseRate);
                        }
                        else
                        {
                            objBox.FieldAdd("");
                        }

                        // The Location column shows the location number, while the LocationRemarks
                        // column shows the item's Location text.
                        objBox.FieldAdd(item.LocationNumber);
                        objBox.FieldAdd(item.Address);
                        objBox.FieldAdd(item.City);
                        objBox.FieldAdd(item.State);
                        objBox.FieldAdd(item.Zip);
                        objBox.FieldAdd(item.Location);
                        // The tax code shows when either the screen box or the overage bill-to
                        // setting calls for individual tax codes; otherwise the cell is blank.
                        if (chkUseIndividualTaxCodes.Checked || _oQContract.OvgBillToUseIndividualTaxCodes)
                        {
                            objBox.FieldAdd(item.TaxCode);
                        }
                        else
                        {
                            objBox.FieldAdd("");
                        }

                        // Meter count fills the numeric-sorted MeterCount column.
                        objBox.FieldAdd(item.Meters.Count);
                        objBox.FieldAdd(item.ConfigQuoteName);
                        objBox.FieldAdd(item.SONumber);
                        objBox.FieldAdd(item.InvoiceNumber);
                        objBox.FieldAdd(item.ItemEquipmentCode);
                        objBox.FieldAdd(item.ModelCategory);
                        objBox.FieldAdd(item.CreatorID);

                        objBox.FieldAdd(item.CreateDate, true);
                        // The row is committed only after all 23 fields are added.
                        objBox.RowCommit();
                    }
                    break;
                case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_MSG_ADDCOLTOINDEX:
                    iRet = DG.Utils.Consts.INDEX_INVALID;
                    // The object is appended to the backing collection.
                    objBox.Col.Add(args.CurrentObject);
                    break;
                case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_MSG_REMOVEROW:
                    // Removes the item from the backing collection at ColIndex and the visible row
                    // at LVIndex, and marks tab entry 2 for a later refresh.
                    objBox.Col.Remove(objBox.ColIndex);
                    _TabsThatNeedToBeRefreshed[2] = true;
                    iRet = 0;
                    objBox.Rows.RemoveAt(objBox.LVIndex);
                    break;
            }

            return iRet;
        }
        #endregion Callback: Script

        #endregion Methods
    }
}
