/*
 * Handles three editing actions of the contract editor form: auditing equipment details against
 * their source transactions, assigning a new inventory item to selected equipment rows, and the
 * right-click bulk-update menu of the meter group list. A fourth handler keeps the meters
 * select-all button caption in step with the selection. Each action reads the selected rows of a
 * list, resolves each row to its object inside _oQContract through ObjectFromListItem, changes
 * that object, marks it dirty and redraws the row with Update or reloads whole lists with
 * LoadView. Values come from modal lookup, numeric or checklist dialogs, and changes are made only
 * when the dialog is not cancelled.
 */
using System;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Audit;
using DG.DB.Contracts;
using DG.DB.Inventory;
using DG.DB.ServiceCalls;
using DG.EA.UI;
using DG.Environment;
using DG.Resources;
using DG.Utils;
using DG.Utils.Conversion;
using DG.Utils.UI;
using DG.Controls.CustomLists;
using System.Collections.Generic;
using DG.DB.Utils;
using DG.EA;
using DG.DB.Inventory.WarrantyCounting;

namespace eaAddIns
{
  #region frmSCQContractEdit --------------------------------------------------
  /// <summary>
  /// Contracts editor form.
  /// </summary>
  public partial class frmSCQContractEdit : DGFormEntity, DG.Utils.UI.IDGFormEntityNavParent, DG.EA.UI.IFormEx,
    CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, 
    CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback,
    CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
  {

    #region Private methods

    /// <summary>
    /// Collects detail indexes, asks _oQContract.Details.UpdateFromSourceTransactions for a
    /// proposed replacement for each one, and lets the user confirm the proposals in a checklist
    /// before they are copied onto the existing details. Returns false only when the user cancels
    /// the checklist. In every other case, including when there is nothing to audit or nothing
    /// changed, it returns true.
    /// </summary>
    private bool AuditAgainstSourceTransactions(bool bTriggeredOnConvertingToContract)
    {
      List<int> cqContractDetailIndexList = new List<int>();
      // A conversion audits every non-deleted detail without looking at the list. A manual audit
      // uses only the rows selected in lstEquipment, and these may include details at any index.
      if (bTriggeredOnConvertingToContract == true)
      {
        //Get all details that are not deleted so they can be audited.
        for (int iIndex = 0; iIndex < _oQContract.Details.Count; iIndex++)
        {
          if (_oQContract.Details[iIndex].Deleted == false)
          {
            cqContractDetailIndexList.Add(iIndex);
          }
        } // for (int iIndex = 0; iIndex < _oQContract.Details.Count; iIndex++)
      }
      else
      {
        for (int i = 0; i < lstEquipment.SelectedRows.Count; i++)
        {
          int iIndex = DG.Utils.Consts.INDEX_INVALID;
          // The ref argument receives the position of the row's detail in _oQContract.Details, and
          // that position is what gets queued.
          lstEquipment.ObjectFromListItem(lstEquipment.SelectedRows[i], ref iIndex);
          cqContractDetailIndexList.Add(iIndex);

        } // for (int i = 0; i < lstEquipment.SelectedRows.Count; i++)
      }

      // An empty index list skips everything, with no message, and the method returns true.
      if (cqContractDetailIndexList.Count > 0)
      {
        int iNumberOfInstalledEquipmentUpdated = 0;
        // A proposal's position in this list becomes its checklist row key, so the two must stay
        // in the same order.
        List<CoSCQContractDetail> oContractDetailsToShowOnForm = new List<CoSCQContractDetail>(); //Holds the updated details

        for (int i = 0; i < cqContractDetailIndexList.Count; i++)
        {
          int iIndex = cqContractDetailIndexList[i];
          CoSCQContractDetail oInstalledEquipment = _oQContract.Details[iIndex];
          CoSCQContractDetail oNewInstalledEquipment = null;

          // A true result means the source transactions differ from the detail. The returned
          // object carries TempIndex, which points back at the original detail, and TempAction,
          // which holds "Remove" or another action shown in the first column.
          if (_oQContract.Details.UpdateFromSourceTransactions(iIndex, out oNewInstalledEquipment))
          {
            oContractDetailsToShowOnForm.Add(oNewInstalledEquipment);
            iNumberOfInstalledEquipmentUpdated++;
          }
          oNewInstalledEquipment = null;

        }  // for (int i = 0; i < cqContractDetailIndexList.Count; i++)

        // When no detail produced a proposal, the else-if below shows "no updates" only for a
        // manual audit, so the conversion path stays silent.
        if (iNumberOfInstalledEquipmentUpdated > 0)
        {
          frmCoListViewSelect oSelectForm = new frmCoListViewSelect();
          oSelectForm.lstList.Rows.Clear();
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "Action", Ops.ForceText), 70);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "Item", Ops.ForceText), 100);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "Make", Ops.ForceText), 100);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "Model", Ops.ForceText), 100);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "Equipment", Ops.ForceText), 100);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "SerialNumber", Ops.ForceText), 120);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "NewSerialNumber", Ops.ForceText), 120);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "DQMQuote", Ops.ForceText), 80);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "SalesOrder", Ops.ForceText), 80);
          oSelectForm.lstList.ColumnAdd(Strings.StringGet(ME_NAME, "Invoice", Ops.ForceText), 80);
          oSelectForm.lstList.CheckBoxes = true;
          for (int i = 0; i < oContractDetailsToShowOnForm.Count; i++)
          {
            CoSCQContractDetail oNewInstalledEquipment = oContractDetailsToShowOnForm[i];
            // The grid shows the item, make, model and references of the existing detail, next to
            // the action and the new serial number of the proposal.
            CoSCQContractDetail oInstalledEquipment = _oQContract.Details[oNewInstalledEquipment.TempIndex];
            // The key encodes i, the proposal's index in oContractDetailsToShowOnForm. KeyToID
            // reverses it later, so the rows can be read back in any order.
            oSelectForm.lstList.RowAdd(DG.Utils.Conversion.General.IDToKey(i));
            oSelectForm.lstList.FieldAdd(oNewInstalledEquipment.TempAction);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.Item);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.Make);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.Model);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.EquipmentNumberForList);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.SerialNumber);
            oSelectForm.lstList.FieldAdd(oNewInstalledEquipment.SerialNumber);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.ConfigQuoteName);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.SONumber);
            oSelectForm.lstList.FieldAdd(oInstalledEquipment.InvoiceNumber);
            // Every proposal starts checked, so confirming without changes applies all of them.
            oSelectForm.lstList.RowCommit().Checked = true;
          } //for (int i = 0; i < oContractDetailsToShowOnForm.Count; i++)
          oSelectForm.InitAndShow(this, Strings.StringGet(ME_NAME, "AuditAgainstSourceTransactionsCheckTheEquipmentYouWantToUpdateRemove"), 400, 1000);
          if (FormManager.FormIsCanceled(oSelectForm) == false)
          {
            // The counter is reset so that the final message counts only the rows the user left
            // checked, not every proposal found.
            iNumberOfInstalledEquipmentUpdated = 0;
            //Go through the list items and update the checked ones.
            for (int iIndex = 0; iIndex < oSelectForm.lstList.Rows.Count; iIndex++)
            {
              if (oSelectForm.lstList.Rows[iIndex].Checked)
              {
                // Maps the checked row back to its proposal through the decoded key, and then to
                // the live detail through TempIndex.
                CoSCQContractDetail oNewInstalledEquipment = oContractDetailsToShowOnForm[DG.Utils.Conversion.General.KeyToID(oSelectForm.lstList.Rows[iIndex].Name)];
                CoSCQContractDetail oExistingInstalledEquipment = _oQContract.Details[oNewInstalledEquipment.TempIndex];
                //oNewInstalledEquipment contains the attributes of SCQ Equipment detail record.
                if (oNewInstalledEquipment.TempAction == "Remove")
                {
                  // A "Remove" proposal deletes the detail by its index. The code below still
                  // writes the source references onto the removed object through the reference
                  // fetched above.
                  _oQContract.Details.Remove(oNewInstalledEquipment.TempIndex);
                }
                else
                {
                  oExistingInstalledEquipment.SerialNumber = oNewInstalledEquipment.SerialNumber;
                  oExistingInstalledEquipment.Quantity = oNewInstalledEquipment.Quantity;
                  // BaseRate is rebuilt from the unit rate and the new quantity and rounded to two
                  // decimals. For example, UnitBaseRate 12.50 with Quantity 3 gives 37.50. When
                  // UnitBaseRate is 0, the existing BaseRate is kept.
                  if (oExistingInstalledEquipment.UnitBaseRate != 0)
                    oExistingInstalledEquipment.BaseRate = (DG.DB.currency)Math.Round((double)oExistingInstalledEquipment.UnitBaseRate * oExistingInstalledEquipment.Quantity, 2);
                }
                oExistingInstalledEquipment.SONumber = oNewInstalledEquipment.SONumber;
                oExistingInstalledEquipment.InvoiceNumber = oNewInstalledEquipment.InvoiceNumber;
                oExistingInstalledEquipment.SODetailBinID = oNewInstalledEquipment.SODetailBinID;
                oExistingInstalledEquipment.FulfillDetailBinID = oNewInstalledEquipment.FulfillDetailBinID;
                // For checked rows of either action the link to an equipment record is cleared:
                // EquipmentID becomes IDNull and the number becomes empty.
                oExistingInstalledEquipment.EquipmentID = DG.DB.Utils.Basic.IDNull;
                oExistingInstalledEquipment.EquipmentNumber = "";
                oExistingInstalledEquipment.IsDirty = true;
                iNumberOfInstalledEquipmentUpdated++;
              }
            } // for (int iIndex = 0; iIndex < oSelectForm.lstList.Rows.Count; iIndex++)
          }
          else
          {
            // Cancelling the checklist returns false, and none of the proposals is applied.
            return false;
          }


          FormManager.FormUnload(oSelectForm);

          if (iNumberOfInstalledEquipmentUpdated > 0)
          {
            // FindIDs runs on the whole detail collection before the three lists are reloaded from
            // it. The summary counts are then recomputed, because details may have been removed.
            _oQContract.Details.FindIDs(_oQContract);
            lstEquipment.LoadView();
            lstMeters.LoadView();
            lstMeterGroups.LoadView();
            UpdateSummaryCounts();
            // The count passed in is the number of checked rows applied, removals included.
            DGMessagebox.Show(Strings.StringGet(ME_NAME, "CountEquipmentWereUpdated", Ops.None, iNumberOfInstalledEquipmentUpdated.ToString()), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
        else if (bTriggeredOnConvertingToContract == false)
        {
          DGMessagebox.Show(Strings.StringGet(ME_NAME, "NoUpdatesWereFound"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      return true;
    }

    /// <summary>
    /// Lets the user pick an item from the IC_ITEM_EQUIPCODE_ACTIVE lookup. It then reads that
    /// item's model, make, serialized flag, equipment code and model category, and writes them onto
    /// each selected equipment row that has no EquipmentID. When DQM is installed, it also gathers
    /// SA device items that match a row's former make and model but point at a different item, and
    /// offers them for a bulk update.
    /// </summary>
    private void UpdateItem()
    {
      frmCoLookupSelect oForm = new frmCoLookupSelect();
      oForm.Init("Item", "Item:", "IC_ITEM_EQUIPCODE_ACTIVE", "");
      oForm.ShowDialog(this);
      if (FormManager.FormIsCanceled(oForm) == false)
      {
        SQLString oSQL = new SQLString();
        Results oData = null;
        // These defaults (IDNull, empty strings, false) stay in place when the query below returns
        // no data.
        int iModelID = DG.DB.Utils.Basic.IDNull;
        int iMakeID = DG.DB.Utils.Basic.IDNull;
        string sModel = "";
        string sMake = "";
        bool bSerialized = false;
        int iEquipmentCodeID = DG.DB.Utils.Basic.IDNull;
        string sEquipmentCode = "";
        int iModelCategoryID = DG.DB.Utils.Basic.IDNull;
        string sModelCategory = "";
        int iDeviceItemID = DG.DB.Utils.Basic.IDNull;
        string sDeviceMake  = "";
        string sDeviceModel = "";

        // Model, category and make are inner joins, while the equipment code is a left join and
        // may be null. The code-related fields are therefore read with the NZ variants.
        oSQL.Append("SELECT m.ModelID, m.Model, ma.MakeID, ma.Make, i.Serialized, ec.EquipmentCodeID, ec.EquipmentCode, mc.ModelCategoryID, mc.ModelCategory ");
        oSQL.Append(" FROM ICItems i ");
        oSQL.Append("     INNER JOIN ICModels m ON m.ModelID = i.ModelID");
        oSQL.Append("     INNER JOIN ICModelCategories mc ON mc.ModelCategoryID = m.ModelCategoryID");
        oSQL.Append("     INNER JOIN ICMakes ma ON ma.MakeID = m.MakeID");
        oSQL.Append("     LEFT JOIN ICEquipmentCodes ec ON ec.EquipmentCodeID = i.EquipmentCodeID");
        oSQL.Append(" WHERE i.ItemID = [@ItemID]");
        oSQL.addInt("@ItemID", oForm.LookupID);
        if (Connection.ExecuteSQLStringWithRs(oSQL, out oData))
        {
          iModelID = oData.FieldValueInt("ModelID");
          iMakeID = oData.FieldValueInt("MakeID");
          sModel = oData.FieldValueString("Model");
          sMake = oData.FieldValueString("Make");
          bSerialized = oData.FieldValueBool("Serialized");
          iEquipmentCodeID = oData.NZFieldValueInt("EquipmentCodeID");
          sEquipmentCode = oData.NZFieldValueString("EquipmentCode");
          iModelCategoryID = oData.NZFieldValueInt("ModelCategoryID");
          sModelCategory = oData.NZFieldValueString("ModelCategory");
        }
        // The results are closed whether or not the query succeeded.
        Connection.CloseResults(oData);

        // Holds one entry per distinct DeviceItemID, so rows that share a make and model do not
        // load the same device item twice.
        List<CoSADeviceItem> oSADeviceItems = new List<CoSADeviceItem>();

        //Load up the device item if one was found based on the make / model.
        for (int i = 0; i < lstEquipment.SelectedRows.Count; i++)
        {
          int iIndex = DG.Utils.Consts.INDEX_INVALID;
          CoSCQContractDetail oEquipmentItem = lstEquipment.ObjectFromListItem(lstEquipment.SelectedRows[i], ref iIndex);
          // Rows already linked to an equipment record are skipped entirely, including the device
          // item search.
          if (oEquipmentItem.EquipmentID == DG.DB.Utils.Basic.IDNull)
          {
            // The row's current make and model are captured before they are overwritten. The
            // device item search therefore matches what the row showed before the new item was
            // applied.
            sDeviceMake = oEquipmentItem.Make;
            sDeviceModel = oEquipmentItem.Model;
            //Refresh on the fly. Main reason for doing this was if person change the make / model text box for an existing item. It still sets the MakeID / ModelID to NULL
            //and that is why we need to do this refresh on the fly.
            oEquipmentItem.ItemID = oForm.LookupID;
            oEquipmentItem.Item = oForm.LookupCodeField;
            oEquipmentItem.ItemSerialized = bSerialized;
            oEquipmentItem.ModelID = iModelID;
            oEquipmentItem.Model = sModel;
            oEquipmentItem.MakeID = iMakeID;
            oEquipmentItem.Make = sMake;
            oEquipmentItem.ItemEquipmentCodeID = iEquipmentCodeID;
            oEquipmentItem.ItemEquipmentCode = sEquipmentCode;
            oEquipmentItem.ModelCategoryID = iModelCategoryID;
            oEquipmentItem.ModelCategory = sModelCategory;
            oEquipmentItem.IsDirty = true;
            // Meters depend on the model, so they are resynced for this detail right after the
            // model changes. The row is then redrawn, and entry 2 of _TabsThatNeedToBeRefreshed is
            // flagged.
            _oQContract.Details.ReSyncEquipmentMeters(oEquipmentItem, _oQContract, iIndex);
            lstEquipment.Update(iIndex);
            _TabsThatNeedToBeRefreshed[2] = true;

            if (CoMain.IsDQMInstalled())
            {
              DG.DB.Command oCommand = new DG.DB.Command();
              oCommand.SetProcedure("SC_QContract_FindSADeviceItems");
              oCommand.AddString("@vs_Make", sDeviceMake);
              oCommand.AddString("@vs_Model", sDeviceModel);
              // oData is reused here, and it is closed after each row's procedure call.
              if (Connection.ExecuteCommandWithRs(oCommand, out oData))
              {
                iDeviceItemID = oData.FieldValueInt("DeviceItemID");
                // Only a device item whose ItemID differs from the chosen item is a candidate. One
                // already on the chosen item needs no update.
                if (oData.NZFieldValueInt("ItemID") != oForm.LookupID)
                {
                  if (oSADeviceItems.Find(p => p.DeviceItemID == iDeviceItemID) == null)
                  {
                    CoSADeviceItem oSADeviceItem = new CoSADeviceItem();
                    oSADeviceItem.Load(iDeviceItemID);
                    oSADeviceItems.Add(oSADeviceItem);
                  }
                }
              }
              Connection.CloseResults(oData);
            }
          }
        }

        // The bulk update dialog appears only when at least one candidate was found. After OK,
        // only the items the dialog reports in SelectedItems are saved.
        if (oSADeviceItems.Count > 0)
        {
          frmSADeviceItemBulkUpdate oItemForm = new frmSADeviceItemBulkUpdate();
          oItemForm.Init(oSADeviceItems, oForm.LookupID, oForm.LookupCodeField);
          oItemForm.ShowDialog(this);
          if (FormManager.FormIsCanceled(oItemForm) == false)
          {
            foreach (CoSADeviceItem oSADeviceItem in oItemForm.SelectedItems)
            {
              oSADeviceItem.Save();
            }
          }
          FormManager.FormUnload(oItemForm);

        }

      }
      FormManager.FormUnload(oForm);
    }
    /// <summary>
    /// On a right click, builds a popup menu for lstMeterGroups. Each update option opens a lookup
    /// or numeric dialog and, unless it is cancelled, writes the chosen value onto every selected
    /// meter group, marks it dirty and redraws its row. Any exception is passed to
    /// ErrMod.DisplayError instead of propagating.
    /// </summary>
    private void lstMeterGroups_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        string sPopupMenuKey = string.Empty;
        PopupMenu oPopupMenu = null;
        if (e.Button == MouseButtons.Right)
        {
          oPopupMenu = new PopupMenu();
          oPopupMenu.Init(lstMeterGroups);
          oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateMethod"), "UpdateMethod");
          oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateOverageDistributionCode"), "UpdateOverageDistributionCode");
          oPopupMenu.AddSeparator();
          oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateCoveredCopiesAbsolute"), "UpdateCoveredCopiesAbsolute");
          oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateCoveredCopiesPercent"), "UpdateCoveredCopiesPercent");
          oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateOverageRate"), "UpdateOverageRate");
          oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateCreditRate"), "UpdateCreditRate");
          oPopupMenu.AddSeparator();
          // "Select all" is offered while any row is unselected, and "Unselect all" only when
          // every row is selected. An empty list offers neither, because both 0 < 0 and 0 > 0 are
          // false.
          if (lstMeterGroups.SelectedRows.Count < lstMeterGroups.Rows.Count)
            oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "SelectAll"), "SelectAll");
          else if (lstMeterGroups.SelectedRows.Count > 0)
            oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UnSelectAll"), "UnSelectAll");

          // Returns the key of the chosen entry. A key that matches no case leaves the switch
          // without doing anything.
          sPopupMenuKey = oPopupMenu.ShowPopupMenuAndReturnKey(e.X, e.Y);
          switch (sPopupMenuKey)
          {
            case "UpdateMethod":
              frmCoLookupSelect oFormMethod = new frmCoLookupSelect();
              oFormMethod.Init("Method", "Method:", "SC_OVERAGE_METHODS_ACTIVE", "");
              oFormMethod.ShowDialog(this);
              if (FormManager.FormIsCanceled(oFormMethod) == false)
              {
                for (int i = 0; i < lstMeterGroups.SelectedRows.Count; i++)
                {
                  int iIndex = DG.Utils.Consts.INDEX_INVALID;
                  CoSCQContractMeterGroup oMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[i], ref iIndex);
                  // The display code and its ID are set together from the same lookup, so the two
                  // cannot disagree.
                  oMeterGroup.OverageMethod = oFormMethod.LookupCodeField;
                  oMeterGroup.OverageMethodID = oFormMethod.LookupID;
                  oMeterGroup.IsDirty = true;
                  lstMeterGroups.Update(iIndex);
                }
              }
              FormManager.FormUnload(oFormMethod);
              break;
            case "UpdateOverageDistributionCode":
              string sOverageDistributionCode = Strings.StringGet(ME_NAME, "OverageDistributionCode");
              frmCoLookupSelect oODCForm = new frmCoLookupSelect();
              // The localized caption is reused as the dialog title, and with a colon added as the
              // field label.
              oODCForm.Init(sOverageDistributionCode,
                sOverageDistributionCode + ":", "SC_CONT_OVG_DIST_ACTIVE", "");
              oODCForm.ShowDialog(this);
              if (FormManager.FormIsCanceled(oODCForm) == false)
              {
                for (int i = 0; i < lstMeterGroups.SelectedRows.Count; i++)
                {
                  int iIndex = DG.Utils.Consts.INDEX_INVALID;
                  CoSCQContractMeterGroup oMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[i], ref iIndex);
                  oMeterGroup.OverageType = oODCForm.LookupCodeField;
                  oMeterGroup.OverageTypeID = oODCForm.LookupID;
                  oMeterGroup.IsDirty = true;
                  lstMeterGroups.Update(iIndex);
                }
              } // if (FormManager.FormIsCanceled(oODCForm) == false) {}
              FormManager.FormUnload(oODCForm);
              break;
            case "UpdateCoveredCopiesAbsolute":
              frmCoNumeric oNCoveredCopies = new frmCoNumeric();
              oNCoveredCopies.lblLabel.Text = Strings.StringGet(ME_NAME, "CoveredCopies", Ops.ForceTextCap);
              oNCoveredCopies.Text = Strings.StringGet(ME_NAME, "CoveredCopies", Ops.ForceTextCap);
              oNCoveredCopies.ShowDialog(this);
              if (FormManager.FormIsCanceled(oNCoveredCopies) == false)
              {
                for (int i = 0; i < lstMeterGroups.SelectedRows.Count; i++)
                {
                  int iIndex = DG.Utils.Consts.INDEX_INVALID;
                  CoSCQContractMeterGroup oMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[i], ref iIndex);
                  // Absolute mode writes the same number onto every selected group, whatever its
                  // expected volume.
                  oMeterGroup.CoveredCopies = oNCoveredCopies.calcControl.NumericValue;
                  oMeterGroup.IsDirty = true;
                  lstMeterGroups.Update(iIndex);
                }
              }
              FormManager.FormUnload(oNCoveredCopies);
              break;
            case "UpdateCoveredCopiesPercent":
              frmCoNumeric oPCoveredCopies = new frmCoNumeric();
              oPCoveredCopies.lblLabel.Text = Strings.StringGet(ME_NAME, "PercentOfExpectedCopies", Ops.ForceTextCap);
              oPCoveredCopies.Text = Strings.StringGet(ME_NAME, "AutoSetCoveredCopies");
              // Percent formatting only changes how the entry is shown. GetCoveredCopiesMultipler
              // turns the entered value into the factor applied below.
              oPCoveredCopies.calcControl.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Percent;
              oPCoveredCopies.ShowDialog(this);
              if (FormManager.FormIsCanceled(oPCoveredCopies) == false)
              {
                for (int i = 0; i < lstMeterGroups.SelectedRows.Count; i++)
                {
                  int iIndex = DG.Utils.Consts.INDEX_INVALID;
                  CoSCQContractMeterGroup oMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[i], ref iIndex);
                  // Covered copies are computed per group from that group's own
                  // ExpectedMonthlyVolume and rounded to a whole number. For example, a factor of
                  // 0.8 on a volume of 1234 gives 987.2, which rounds to 987.
                  oMeterGroup.CoveredCopies = Math.Round(oMeterGroup.ExpectedMonthlyVolume *
                    GetCoveredCopiesMultipler(oPCoveredCopies.calcControl.NumericValue, null));
                  oMeterGroup.IsDirty = true;
                  lstMeterGroups.Update(iIndex);
                }
              }
              FormManager.FormUnload(oPCoveredCopies);
              break;
            case "UpdateOverageRate":
              frmCoNumeric oORate = new frmCoNumeric();
              oORate.lblLabel.Text = Strings.StringGet(ME_NAME, "OverageRate", Ops.ForceTextCap);
              oORate.Text = Strings.StringGet(ME_NAME, "OverageRate", Ops.ForceText);
              oORate.ShowDialog(this);
              if (FormManager.FormIsCanceled(oORate) == false)
              {
                for (int i = 0; i < lstMeterGroups.SelectedRows.Count; i++)
                {
                  int iIndex = DG.Utils.Consts.INDEX_INVALID;
                  CoSCQContractMeterGroup oMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[i], ref iIndex);
                  // The entered number is copied unchanged onto each selected group's overage
                  // rate.
                  oMeterGroup.OverageRate = oORate.calcControl.NumericValue;
                  oMeterGroup.IsDirty = true;
                  lstMeterGroups.Update(iIndex);
                }
              }
              FormManager.FormUnload(oORate);
              break;
            case "UpdateCreditRate":
              frmCoNumeric oCrRate = new frmCoNumeric();
              oCrRate.lblLabel.Text = Strings.StringGet(ME_NAME, "CreditRate", Ops.FirstCapOnly);
              oCrRate.Text = Strings.StringGet(ME_NAME, "CreditRate");
              oCrRate.ShowDialog(this);
              if (FormManager.FormIsCanceled(oCrRate) == false)
              {
                for (int i = 0; i < lstMeterGroups.SelectedRows.Count; i++)
                {
                  int iIndex = DG.Utils.Consts.INDEX_INVALID;
                  CoSCQContractMeterGroup oMeterGroup = lstMeterGroups.ObjectFromListItem(lstMeterGroups.SelectedRows[i], ref iIndex);
                  // The credit rate is set the same way as the overage rate: the same entered
                  // value goes onto each selected group.
                  oMeterGroup.CreditRate = oCrRate.calcControl.NumericValue;
                  oMeterGroup.IsDirty = true;
                  lstMeterGroups.Update(iIndex);
                }
              }
              FormManager.FormUnload(oCrRate);
              break;
            case "SelectAll":
              lstMeterGroups.SelectAll();
              break;
            case "UnSelectAll":
              lstMeterGroups.UnSelectAll();
              break;
          }

          oPopupMenu = null;
        }
      }
      catch (Exception oException)
      {
        // Errors from any menu action, including those thrown inside the dialogs, are reported
        // here, and the form stays open.
        ErrMod.DisplayError(oException);
      }
    }

    /// <summary>
    /// Sets the meters button caption to "Select all" while some rows are unselected, and to
    /// "Unselect all" otherwise. An empty list therefore shows "Unselect all". The summary counts
    /// are refreshed on every selection change.
    /// </summary>
    private void lstMeters_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (lstMeters.SelectedRows.Count < lstMeters.Rows.Count)
        cmdMetersSelectAll.Text = Strings.ControlStringGet(ME_NAME, "SelectAll", cmdEquipmentSelectAll);
      else
        cmdMetersSelectAll.Text = Strings.ControlStringGet(ME_NAME, "UnSelectAll", cmdEquipmentSelectAll);
      UpdateSummaryCounts();
    }
    #endregion
  }
}
#endregion
