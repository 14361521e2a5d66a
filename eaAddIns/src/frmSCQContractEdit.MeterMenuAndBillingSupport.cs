/*
 * Drives the meter list's right-click menu and double-click, and the billing helpers of the
 * contract edit form. The meter menu moves selected meters into and out of meter groups held by
 * _oQContract and sets their expected monthly volume, refreshing the affected rows in lstMeters
 * and lstMeterGroups after each change. Other helpers relabel the period combo boxes between
 * singular and plural, work out the next billing dates shown in labels, show branch and division
 * lookups once, fill and clear the misc charge controls, and list required fields. SetBaseNextBill
 * stores _dBaseToBillDate before calling GetNextBillingDate, whose arrears path returns that
 * field, so that order matters.
 */
using System;
using System.Windows.Forms;
using DG;
using DG.Utils;
using DG.Utils.UI;
using DG.Exceptions;
using DG.Controls;
using DG.EA.BL;
using DG.DB.Utils;



namespace eaAddIns
{
    public partial class frmSCQContractEdit : DGFormEntity, IDGFormEntityNavParent
    {

        /// <summary>
        /// Only a right-click builds and shows the menu. Each item carries a string key, and the
        /// chosen key selects a case in the switch below; a key that matches no case does nothing.
        /// The menu is rebuilt on every click so its items reflect the current selection.
        /// </summary>
        private void lstMeters_MouseUp(System.Object sender,
           System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string strButtonClick = string.Empty;
                DG.Utils.UI.PopupMenu oMenu = null;

                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    oMenu = new DG.Utils.UI.PopupMenu();

                    oMenu.Init(lstMeters);

                    oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "AddToNewMeterGroup"), "AddToNewGroup");

                    // The add-to-selected-group case reads lstMeterGroups.SelectedRows[0], so that
                    // item is offered only while a group row is selected.
                    if (lstMeterGroups.SelectedRows.Count > 0)
                    {
                        oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "AddToSelectedMeterGroup"), "AddToSelectedGroup");
                    }

                    oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "RemoveFromMeterGroup"), "RemoveFromGroups");
                    oMenu.AddSeparator();
                    oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "GoToEquipment"), "GOTOEquipment");
                    oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "GoToMeterGroup"), "GOTOMeterGroup");
                    oMenu.AddSeparator();
                    oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "UpdateVolume"), "UpdateVolume");
                    oMenu.AddSeparator();

                    // Select All appears while any row is unselected, and Unselect All only when
                    // every row is selected. With an empty list both tests fail, so neither item
                    // is added.
                    if (lstMeters.SelectedRows.Count < lstMeters.Rows.Count)
                    {
                        oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "SelectAll"), "SelectAll");
                    }
                    else if (lstMeters.SelectedRows.Count > 0)
                    {
                        oMenu.AddPopUpItem(DG.Resources.Strings.StringGet(ME_NAME, "UnSelectAll"), "UnSelectAll");
                    }

                    strButtonClick = (string)oMenu.ShowPopupMenuAndReturnKey(e.X, e.Y);

                    switch (strButtonClick)
                    {
                        case "AddToNewGroup":
                            frmMeterGroup.Init(this, _oQContract, Consts.INDEX_INVALID, Consts.DialogOpenMode.New);

                            frmMeterGroup.ShowDialog(this);

                            // The target group is read from the group list's first selected row,
                            // not from the dialog, so a selected group row is needed here after
                            // the dialog closes with OK.
                            if (frmMeterGroup.DialogResult == DialogResult.OK)
                            {
                                int iMeterGroupColIndex = Consts.INDEX_INVALID;
                                // ObjectFromListItem fills iMeterGroupColIndex with the group's
                                // row index, which AddSelectedMetersToGroup uses for MeterAdd and
                                // for refreshing that row.
                                CoSCQContractMeterGroup oGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[0], ref iMeterGroupColIndex);
                                AddSelectedMetersToGroup(oGroup, iMeterGroupColIndex);
                                oGroup = null;
                            }
                            break;
                        case "AddToSelectedGroup":
                            int iSelectMeterGroupColIndex = Consts.INDEX_INVALID;
                            var selMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[0], ref iSelectMeterGroupColIndex);
                            AddSelectedMetersToGroup(selMeterGroup, iSelectMeterGroupColIndex);
                            selMeterGroup = null;
                            break;
                        case "RemoveFromGroups":

                            int iColIndex = Consts.INDEX_INVALID;
                            int iGroupPK = Consts.INDEX_INVALID;

                            // iColIndex is refilled by ObjectFromListItem for each selected meter
                            // and names the meter row to refresh.
                            for (int iii = 0; iii < lstMeters.SelectedRows.Count; iii++)
                            {
                                CoSCQContractDetailMeter oMeter = lstMeters.ObjectFromListItem(lstMeters.SelectedRows[iii], ref iColIndex);

                                iGroupPK = oMeter.QContractMeterGroupIndex;
                                CoSCQContractMeterGroup oGroup = oMeter.QContractMeterGroup;

                                // Meters that belong to no group are skipped. The group index is
                                // taken before MeterRemove so the old group's row can still be
                                // refreshed afterwards.
                                if (oGroup != null && iGroupPK != Consts.INDEX_INVALID)
                                {
                                    oGroup.MeterRemove(oMeter, iColIndex);
                                    lstMeters.Update(iColIndex);
                                    lstMeterGroups.Update(iGroupPK);

                                }
                                oMeter = null;
                            }
                            break;
                        case "UpdateVolume":
                            var frmVolume = new DG.EA.UI.frmCoNumeric();
                            frmVolume.lblLabel.Text = DG.Resources.Strings.StringGet(ME_NAME, "Volume", DG.Resources.Ops.Suffix);
                            frmVolume.Text = DG.Resources.Strings.StringGet(ME_NAME, "Volume");
                            frmVolume.ShowDialog(this);
                            // A cancelled volume dialog changes nothing, but the dialog is still
                            // unloaded below in both cases.
                            if (!FormManager.FormIsCanceled(frmVolume))
                            {
                                for (int iii = 0; iii < lstMeters.SelectedRows.Count; iii++)
                                {
                                    int iListIndex = Consts.INDEX_INVALID;
                                    int iMeterGroupPK = Consts.INDEX_INVALID;
                                    CoSCQContractDetailMeter oMeter = lstMeters.ObjectFromListItem(lstMeters.SelectedRows[iii], ref iListIndex);

                                    iMeterGroupPK = oMeter.QContractMeterGroupIndex;
                                    CoSCQContractMeterGroup oMeterGroup = null;

                                    // update old group first if it has one
                                    if (iMeterGroupPK != Consts.INDEX_INVALID)
                                    {
                                        oMeterGroup = oMeter.QContractMeterGroup;
                                        // The meter's old volume comes off the group total before
                                        // the meter is overwritten, and the new volume is added
                                        // back below, so the group changes by the difference.
                                        // Example: group 1000, meter 200, new value 350 gives 1000
                                        // - 200 = 800, then 800 + 350 = 1150.
                                        oMeterGroup.ExpectedMonthlyVolume = oMeterGroup.ExpectedMonthlyVolume - oMeter.ExpectedMonthlyVolume;
                                    }

                                    // Update MeterVolume
                                    oMeter.ExpectedMonthlyVolume = frmVolume.calcControl.NumericValue;

                                    // oMeterGroup is only assigned under the same test above, so
                                    // this repeated check keeps it from being used while still
                                    // null.
                                    if (iMeterGroupPK != Consts.INDEX_INVALID)
                                    {
                                        oMeterGroup.ExpectedMonthlyVolume = oMeterGroup.ExpectedMonthlyVolume + oMeter.ExpectedMonthlyVolume;
                                        lstMeterGroups.Update(iMeterGroupPK);
                                    }

                                    lstMeters.Update(iListIndex);
                                    oMeter = null;
                                    oMeterGroup = null;
                                }
                            }
                            FormManager.FormUnload(frmVolume);
                            frmVolume = null;
                            break;
                        case "GOTOMeterGroup":
                            // Only the first selected meter is used; a meter with no group passes
                            // INDEX_INVALID to SelectItemByID.
                            if (lstMeters.SelectedRows.Count > 0)
                            {
                                CoSCQContractDetailMeter oMeter = lstMeters.ObjectFromListItem(lstMeters.SelectedRows[0]);
                                lstMeterGroups.UnSelectAll();
                                lstMeterGroups.SelectItemByID(oMeter.QContractMeterGroupIndex);
                                oMeter = null;
                            }
                            break;
                        case "GOTOEquipment":
                            if (lstMeters.SelectedRows.Count > 0)
                            {
                                CoSCQContractDetailMeter oMeter = lstMeters.ObjectFromListItem(lstMeters.SelectedRows[0]);
                                // Switches to the tab at index 1 before selecting the meter's
                                // detail row in the equipment list.
                                tabMain.SelectTab(1);
                                lstEquipment.UnSelectAll();
                                lstEquipment.SelectItemByID(oMeter.QContractDetailIndex);
                                oMeter = null;
                            }
                            break;
                        case "SelectAll":
                            lstMeters.SelectAll();
                            break;
                        case "UnSelectAll":
                            lstMeters.UnSelectAll();
                            break;
                    }
                    oMenu = null;
                }
            }
            catch (System.Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }

        }

        private void lstMetersListSurface_DoubleClick(System.Object sender, System.EventArgs e)
        {
            try
            {
                EditMeter();
            }
            catch (System.Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }
        }

        #region Support Functions

        /// <summary>
        /// Returns the ratio of overage cycle months to base cycle months, times dblPercent. A
        /// group's own overage cycle replaces the contract's when given. Example: overage 6 months
        /// and base 3 months give 2, and dblPercent 50 then gives 100. With no base cycle the ratio
        /// is the overage month count. With no overage cycle the ratio stays 1. The lookups choose
        /// the branch, but the month counts come from _oQContract's cycle objects, which
        /// SetBaseNextBill and SetOverageNextBill keep in step with the lookups.
        /// </summary>
        private double GetCoveredCopiesMultipler(double dblPercent, CoSCBillingCycle oMeterGroupOverageCycle = null)
        {
            double dblRet = 1d;
            var oCycle = oMeterGroupOverageCycle != null ? oMeterGroupOverageCycle.NumberOfMonths() : _oQContract.OverageBillingCycle.NumberOfMonths();
            if ((lkupBaseBillingCycle.ID != Basic.IDNull) && (lkupOverageBillingCycle.ID != Basic.IDNull))
            {
                dblRet = oCycle / _oQContract.BaseBillingCycle.NumberOfMonths();
            }
            else if (lkupOverageBillingCycle.ID != Basic.IDNull)
            {
                dblRet = oCycle / 1;
            }
            return dblRet * dblPercent;
        }

        /// <summary>
        /// Adds each selected meter that has no group yet to oGroup and returns how many were
        /// added. Meters already in a group are skipped without notice. The group row is refreshed
        /// once after the loop, even when nothing was added.
        /// </summary>
        private int AddSelectedMetersToGroup(CoSCQContractMeterGroup oGroup, int iMeterGroupColIndex)
        {
            int iColIndex = Consts.INDEX_INVALID;
            int iCount = 0;

            for (int iii = 0; iii < lstMeters.SelectedRows.Count; iii++)
            {
                CoSCQContractDetailMeter oMeter = lstMeters.ObjectFromListItem(lstMeters.SelectedRows[iii], ref iColIndex);
                // Make sure that the equipment isn't associated with another group already
                if (oMeter.QContractMeterGroupIndex == Consts.INDEX_INVALID)
                {
                    oGroup.MeterAdd(iMeterGroupColIndex, oMeter, iColIndex);
                    lstMeters.Update(iColIndex);
                    oMeter = null;
                    iCount += 1;
                }
            }

            lstMeterGroups.Update(iMeterGroupColIndex);

            return iCount;
        }

        /// <summary>
        /// Rebuilds the pre-bill unit items only when the pre-bill count crosses between 1 and more
        /// than 1 compared with the last value seen. Example: last 1, now 3 gives plural labels;
        /// last 3, now 5 keeps the list as it is. Index 0 is always months and index 1 days, which
        /// GetNextBillingDate relies on.
        /// </summary>
        private void PopulatecboPreBill()
        {

            int iSelectedIndex = 0;
            if (calcBasePreBilling.NumericValue != Basic.IDNull)
            {
                if ((calcBasePreBilling.NumericValue > 1 && iBasePreBilling_PopulatecboPreBill <= 1) || (calcBasePreBilling.NumericValue == 1 && iBasePreBilling_PopulatecboPreBill > 1))
                {
                    // The selection is kept by index across the rebuild; -1 (nothing selected) is
                    // not restored.
                    iSelectedIndex = cboPreBill.SelectedIndex;
                    cboPreBill.Items.Clear();

                    if (calcBasePreBilling.NumericValue > 1)
                    {
                        cboPreBill.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Months"));
                        cboPreBill.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Days"));
                    }
                    else
                    {
                        cboPreBill.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Month"));
                        cboPreBill.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Day"));
                    }

                    if (iSelectedIndex >= 0)
                    {
                        cboPreBill.SelectedIndex = iSelectedIndex;
                    }
                }
                else if (cboPreBill.Items.Count == 0)
                {
                    cboPreBill.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Month"));
                    cboPreBill.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Day"));
                }
                // The remembered value is cast to int, so 1.5 is stored as 1 and counts as
                // singular at the next comparison.
                iBasePreBilling_PopulatecboPreBill = (int)calcBasePreBilling.NumericValue;
            }
            else if (cboPreBill.Items.Count == 0)
            {
                cboPreBill.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Month"));
                cboPreBill.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Day"));
            }
        }



        /// <summary>
        /// Same singular and plural relabelling as PopulatecboPreBill, for the base rate period
        /// unit, with the last seen count held in its own field.
        /// </summary>
        private void PopulatecboBaseRatePeriodType()
        {
            int iSelectedIndex = 0;

            bool blnEnable = true;

            if (calcBaseRatePeriod.NumericValue != Basic.IDNull)
            {
                if ((calcBaseRatePeriod.NumericValue > 1 && iBaseRatePeriod_PopulatecboBaseRatePeriodType <= 1) || (calcBaseRatePeriod.NumericValue == 1 && iBaseRatePeriod_PopulatecboBaseRatePeriodType > 1))
                {
                    iSelectedIndex = cboBaseRatePeriodType.SelectedIndex;
                    cboBaseRatePeriodType.Items.Clear();

                    if (calcBaseRatePeriod.NumericValue > 1)
                    {
                        cboBaseRatePeriodType.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Months"));
                        cboBaseRatePeriodType.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Days"));
                    }
                    else
                    {
                        cboBaseRatePeriodType.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Month"));
                        cboBaseRatePeriodType.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Day"));
                    }

                    if (iSelectedIndex >= 0)
                    {
                        iBaseRatePeriod_PopulatecboBaseRatePeriodType = (int)calcBaseRatePeriod.NumericValue;
                        cboBaseRatePeriodType.SelectedIndex = iSelectedIndex;
                    }
                }
                else if (cboBaseRatePeriodType.Items.Count == 0)
                {
                    cboBaseRatePeriodType.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Month"));
                    cboBaseRatePeriodType.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Day"));
                }

                iBaseRatePeriod_PopulatecboBaseRatePeriodType = (int)calcBaseRatePeriod.NumericValue;

            }
            else if (cboBaseRatePeriodType.Items.Count == 0)
            {
                cboBaseRatePeriodType.Items.Insert(0, DG.Resources.Strings.StringGet(ME_NAME, "Month"));
                cboBaseRatePeriodType.Items.Insert(1, DG.Resources.Strings.StringGet(ME_NAME, "Day"));
            }

            // Some configurations don't allow the billing cycle to changed after the Contract has been created
            if (_enmOpenMode != Consts.DialogOpenMode.Update)
            {
                // In Update mode the Enabled state set elsewhere is left as it is; in other modes
                // the combo is enabled.
                cboBaseRatePeriodType.Enabled = blnEnable;
            }
        }
        #endregion


        /// <summary>
        /// Runs its body only once per form, guarded by _BranchShown. When branching is hidden and
        /// no branch is chosen (ID below 0), the default branch is filled in, so the hidden lookup
        /// still satisfies the required check in IsReadyForConversion.
        /// </summary>
        private void ShowBranch()
        {
            bool bShowBranch = false;

            if (!_BranchShown)
            {
                _BranchShown = true;
                bShowBranch = DG.EA.BL.CoDBUtilities.cocn.GL.Branches.get_ShowBranching(Name, lkupBranch.Name);
                lkupBranch.ID = (lkupBranch.ID < 0) && (!bShowBranch) ? DG.EA.BL.CoDBUtilities.cocn.GL.Branches.DefaultBranchID : lkupBranch.ID;
                lkupBranch.Visible = bShowBranch;
                lblBranch.Visible = bShowBranch;
            }
        }

        /// <summary>
        /// Same run-once pattern as ShowBranch: a hidden division lookup with no value gets the
        /// main division ID, so it passes the required check.
        /// </summary>
        private void ShowDivision()
        {
            if (!_DivisionShown)
            {

                _DivisionShown = true;
                bool bShowDivision = DG.EA.BL.CoDBUtilities.cocn.GL.Divisions.ShowDivisions;
                lkupDivision.ID = (lkupDivision.ID < 0) && (!bShowDivision) ? DG.EA.BL.CoDBUtilities.cocn.GL.Divisions.MainDivisionID : lkupDivision.ID;
                lkupDivision.Visible = bShowDivision;
                lblDivision.Visible = bShowDivision;
            }
        }
        /// <summary>
        /// With no base cycle chosen, or a null start date, the labels are cleared and the billing
        /// line is hidden. Otherwise the contract's cycle ID is synced to the lookup, and
        /// _dBaseToBillDate is set to the start plus one cycle. The period-end label shows the day
        /// before that date. _dBaseToBillDate must be set before GetNextBillingDate runs, since its
        /// arrears path returns it.
        /// </summary>
        private void SetBaseNextBill()
        {
            DateTime dDate = Basic.DateNull;
            if (lkupBaseBillingCycle.ID != Basic.IDNull)
            {
                dDate = dtpBaseStart.Value;
            }

            if (Basic.IsDateNull(dDate))
            {
                lblBaseNextBill.Text = "";
                lblBillDateBaseValue.Text = "";
                lblBillingOnBase.Visible = false;
                return;
            }

            _oQContract.BaseBillingCycleID = lkupBaseBillingCycle.ID;
            _dBaseToBillDate = _oQContract.BaseBillingCycle.AddCycleCount(dDate, 1);

            lblBaseNextBill.Text = DG.Utils.Obsolete.Format.Co_FormatDate(_dBaseToBillDate.AddDays(-1));
            lblBillDateBaseValue.Text = GetNextBillingDate();
            lblBillingOnBase.Visible = true;
        }
        /// <summary>
        /// Works like SetBaseNextBill for the overage cycle, but it keeps the computed date only
        /// locally. The period-end label shows the day before the date one cycle on, and the
        /// billing label shows that date itself.
        /// </summary>
        private void SetOverageNextBill()
        {
            DateTime dDate = Basic.DateNull;
            if (lkupOverageBillingCycle.ID != Basic.IDNull)
            {
                dDate = dtpOverageStart.Value;
            }

            if (Basic.IsDateNull(dDate))
            {
                lblBillingOnOverage.Visible = false;
                lblBillDateOverageValue.Text = "";
                lblOverageNextBill.Text = "";
                return;
            }

            _oQContract.OverageBillingCycleID = lkupOverageBillingCycle.ID;
            dDate = _oQContract.OverageBillingCycle.AddCycleCount(dDate, 1);

            lblOverageNextBill.Text = DG.Utils.Obsolete.Format.Co_FormatDate(dDate.AddDays(-1));
            lblBillDateOverageValue.Text = dDate.ToLongDateString();
            lblBillingOnOverage.Visible = true;
        }
        private void SetNextAccrual(DateTime dDate)
        {

        }
        /// <summary>
        /// The unit labels are updated first, then the billing dates are worked out again from the
        /// new pre-bill count.
        /// </summary>
        private void calcBasePreBilling_ValueChange(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                PopulatecboPreBill();
                SetBillingDates();
            }

            catch (System.Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }

        }

        /// <summary>
        /// Billing in arrears returns _dBaseToBillDate, the end of the first base cycle, whatever
        /// the pre-bill count. Billing in advance returns the start date moved back by the pre-bill
        /// count, in months when unit index 0 is selected and in days otherwise, or the start
        /// itself when the count is 0 or less. A null start date gives an empty string. The count
        /// is cast to int, so 2.7 months moves back 2 months.
        /// </summary>
        string GetNextBillingDate()
        {

            DateTime dTemp = dtpBaseStart.Value;

            if (calcBasePreBilling.NumericValue > 0d)
            {
                if (cboPreBill.SelectedIndex == 0)
                {
                    //Months
                    if (chkBaseArrears.Checked == false)
                    {
                        if (!Basic.IsDateNull(dtpBaseStart.Value))
                        {
                            dTemp = dtpBaseStart.Value;
                            dTemp = dTemp.AddMonths(-(int)calcBasePreBilling.NumericValue);
                            return dTemp.ToLongDateString();
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return _dBaseToBillDate.ToLongDateString();
                    }
                }
                else
                {
                    if (chkBaseArrears.Checked == false)
                    {
                        if (!Basic.IsDateNull(dtpBaseStart.Value))
                        {
                            dTemp = dtpBaseStart.Value;
                            dTemp = dTemp.AddDays(-(int)calcBasePreBilling.NumericValue);
                            return dTemp.ToLongDateString();
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return _dBaseToBillDate.ToLongDateString();
                    }
                }
            }
            else
            {
                if (chkBaseArrears.Checked == false)
                {
                    if (!Basic.IsDateNull(dtpBaseStart.Value))
                    {
                        dTemp = dtpBaseStart.Value;
                        return dTemp.ToLongDateString();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return _dBaseToBillDate.ToLongDateString();
                }
            }
        }

        #region Misc Charge Controls

        void UpdateMiscChargeUI()
        {
        }
        /// <summary>
        /// The GL account is always required here; the department is required only when _bDeptReq
        /// is set.
        /// </summary>
        void MiscChargeAccountRequired()
        {
            lblMiscChargeGLAccount.Required = true;
            if (_bDeptReq)
            {
                lblMiscChargeDepartment.Required = true;
            }
            else
            {
                lblMiscChargeDepartment.Required = false;
            }
        }
        void MiscChargeAccountNotRequired()
        {
            lblMiscChargeGLAccount.Required = false;
            lblMiscChargeDepartment.Required = false;
        }

        /// <summary>
        /// Copies the contract's stored misc charge into the controls. The two radio buttons are
        /// set as opposites from MiscContinuous.
        /// </summary>
        void FillMiscChargeControls()
        {
            lkupMiscChargeCode.SetIDFireLookupID(_oQContract.MiscChargeCodeID);

            txtMiscChargeDescription.Text = _oQContract.MiscChargeDescription;
            calcMiscChargeQuantity.NumericValue = _oQContract.MiscChargeQuantity;
            calcMiscChargeRate.NumericValue = _oQContract.MiscChargeRate;

            rdoBillOnlyOnce.Checked = !_oQContract.MiscContinuous;
            rdoBillAlways.Checked = _oQContract.MiscContinuous;
        }
        /// <summary>
        /// Resets the misc charge to defaults: no code, zero quantity and rate, billed every time,
        /// billing enabled, first bill-with option. Setting Checked to the value it already has
        /// raises no CheckedChanged event, so the handler is called directly with null arguments to
        /// apply its dependent state either way. The amount is then recomputed from the zeroed
        /// fields.
        /// </summary>
        void ClearMiscCharge()
        {

            lkupMiscChargeCode.SetIDFireLookupID(Basic.IDNull);
            txtMiscChargeDescription.Text = "";
            calcMiscChargeQuantity.NumericValue = 0d;
            calcMiscChargeRate.NumericValue = 0d;

            rdoBillOnlyOnce.Checked = false;
            rdoBillAlways.Checked = true;

            chkEnableBilling.Checked = true;
            cboBillWith.SelectedIndex = 0;

            chkEnableBilling_CheckedChanged(null, null);

            UpdateMiscChargeAmount();
        }
        #endregion


        #region Control Event Handlers

        /// <summary>
        /// The form hides with OK only when ScreenValidateAndSave returns true; otherwise it stays
        /// open. Apply passes true instead and never closes the form.
        /// </summary>
        void cmdOK_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (ScreenValidateAndSave(false))
                {
                    FormManager.FormHide(this, DialogResult.OK);
                }
            }
            catch (System.Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }
        }
        void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Clears the last added ID before hiding, so a cancelled form reports no new
                // record through that field.
                _iIDLastAdded = Basic.IDNull;
                FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch (System.Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }
        }
        void cmdApply_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                ScreenValidateAndSave(true);
            }
            catch (System.Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }
        }
        #endregion

        #region Support Functions

        /// <summary>
        /// Collects the controls that must have a value, then checks them all in one call. The tax
        /// code and tax exempt code are added only under their flags, the latter only when the
        /// contract is not taxable. Misc charge code and rate are both required once either a
        /// nonzero rate or a code is present. An overage cycle is required when the contract has
        /// overage meter groups, and charge method ID 1 requires a customer charge account. Returns
        /// false if any listed control is empty.
        /// </summary>
        bool IsReadyForConversion()
        {
            bool bRet = true;

            CFieldRequired oCtlFldReq = new CFieldRequired();
            oCtlFldReq.AddControl(lkupBillTo, lblBillTo);
            oCtlFldReq.AddControl(lkupBillCode, lblContractBillCode);
            oCtlFldReq.AddControl(lkupContractCode, lblContractType);
            oCtlFldReq.AddControl(lkupBranch, lblBranch);
            oCtlFldReq.AddControl(lkupDivision, lblDivision);
            oCtlFldReq.AddControl(lkupReportGroup, lblReportGroup);

            if (_bReqTaxCode)
            {
                oCtlFldReq.AddControl(lkupTaxCode, lblTaxCode);
            }
            if (chkTaxable.Checked == false && _bTaxExemptCodeRequired)
            {
                oCtlFldReq.AddControl(lkupTaxExemptCode, lblTaxExemptCode);
            }

            if (calcMiscChargeRate.NumericValue != 0 || lkupMiscChargeCode.ID != Basic.IDNull)
            {
                oCtlFldReq.AddControl(lkupMiscChargeCode, lblMiscChargeCode);
                oCtlFldReq.AddControl(calcMiscChargeRate, lblMiscChargeRate);
            }

            if (lblBlanketPO.Required)
            {
                oCtlFldReq.AddControl(txtPONumber, lblBlanketPO);
            }

            if (_oQContract.HasOverageMeterGroups())
            {
                oCtlFldReq.AddControl(lkupOverageBillingCycle, lblOverageCycle);
            }

            if (lkupChargeMethod.ID == 1)
            {
                oCtlFldReq.AddControl(lkupCustomerChargeAccount, lblNewCard);
            }


            if (!oCtlFldReq.CheckRequiredControls())
            {
                oCtlFldReq = null;
                bRet = false;
            }
            return bRet;
        }
        #endregion
    }
}
