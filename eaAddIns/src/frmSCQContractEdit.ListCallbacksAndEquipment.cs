/*
 * Shows a contract's equipment, meter groups and meters in custom bound lists, and keeps them in
 * step with the child edit dialogs and the meter filter options. Each list calls back into this
 * form with messages: an init message builds its columns, load and add row messages write one row
 * per object, and add and insert messages change the backing collection. Button, double-click,
 * filter and selection handlers open the dialogs or set _SelectedQContractDetailIndex and
 * _SelectedQContractMeterGroupIndex, then reload lstMeters, whose row callback reads those indices
 * and the filter options. Equipment changes set _TabsThatNeedToBeRefreshed[2], so the meter tab
 * reloads only when it is next shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;
using DG.DB.Utils;
using DG.Controls.CustomLists;
using DG.EA.UI;

namespace eaAddIns {
public partial class frmSCQContractEdit : DGFormEntity, IDGFormEntityNavParent, IFormEx, CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback, CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
{
	/// <summary>
	/// Row and column provider for lstMeters. The result is -1 for init and row messages,
	/// Consts.INDEX_INVALID after an add, and 0 for insert. Init adds 17 columns. Each row message
	/// writes exactly 17 fields in the same order, so a column added here needs a matching FieldAdd
	/// at the same position below.
	/// </summary>
	public int OnCustomBoundListCallback(object sender, CustomBoundList<CoSCQContractDetailMeter>.ListCallbackEventArgs args)
	{
		var cList = (CustomBoundList<CoSCQContractDetailMeter>)sender;
		int nRtn = -1;
		string sCurrentKey = string.Empty;
		CoSCQContractDetailMeter oMeter = null;
		bool bAdd = false;

		// handle the event
		switch (args.Message)
		{
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_INIT:
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Warnings"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Item"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Make"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Model"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "EquipmentNumber"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "SerialNumber"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Meter"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "MeterGroup"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Volume"), 100, enmSortTypes.stDouble);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "MeterDate"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "MeterDisplay"), 100, enmSortTypes.stDouble);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "MeterOverrideBillingDate"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "MeterIsEstimate"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "Location"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "LocationRemarks"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "EquipmentCode"), 100);
				lstMeters.ColumnAdd(Strings.StringGet(ME_NAME, "ModelCategory"), 100);

				cList = null;
				break;
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_LOADROW:
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_ADDROW:
				oMeter = args.CurrentObject;
				sCurrentKey = args.CurrentKey;

				// Picks whether an added row is shown. A deleted meter is never added, and if none
				// of the four filter options is checked bAdd stays false. For example, with the
				// equipment filter on and _SelectedQContractDetailIndex 3, a meter whose
				// QContractDetailIndex is 5 is skipped.
				if (oMeter.Deleted)
				{
					bAdd = false;
				}
				else if (optMeterFilterNone.Checked == true)
				{
					bAdd = true;
				}
				else if (optMeterFilterNoMeterGroup.Checked == true)
				{
					if (oMeter.QContractMeterGroupIndex == Consts.INDEX_INVALID)
					{
						bAdd = true;
					}
					else
					{
						bAdd = false;
					}

				}
				else if (optMeterFilterEquip.Checked == true)
				{
					if (_SelectedQContractDetailIndex == oMeter.QContractDetailIndex)
					{
						bAdd = true;
					}
					else
					{
						bAdd = false;
					}
				}
				else if (optMeterFilterGroup.Checked == true)
				{
					if (_SelectedQContractMeterGroupIndex == oMeter.QContractMeterGroupIndex)
					{
						bAdd = true;
					}
					else
					{
						bAdd = false;
					}
				}
				// The non-short-circuit | lets a load row message always rewrite an existing row,
				// even if the filter or the Deleted flag would reject it. Only add row messages
				// are gated by bAdd. For example, a refreshed meter that no longer matches the
				// group filter keeps its row with updated values instead of losing it.
				if (bAdd | args.Message == CoLVCollectionEnums.COLVC_MSG.COLVC_LOADROW)
				{
					if (args.Message == CoLVCollectionEnums.COLVC_MSG.COLVC_ADDROW)
					{
						cList.RowAdd(sCurrentKey);
					}
					else
					{
						cList.SetRowForUpdate(args.CurrentKey);
					}

					cList.FieldAdd(oMeter.GetWarnings(_oQContract));
					cList.FieldAdd(oMeter.QContractDetail.Item);
					cList.FieldAdd(oMeter.QContractDetail.Make);
					cList.FieldAdd(oMeter.QContractDetail.Model);
					cList.FieldAdd(oMeter.QContractDetail.EquipmentNumber);
					cList.FieldAdd(oMeter.QContractDetail.SerialNumber);
					cList.FieldAdd(oMeter.MeterType);
					// A meter with no group still takes one blank field, so the columns after it
					// stay aligned.
					if (oMeter.QContractMeterGroup == null)
					{
						cList.FieldAddBlanks(1);
					}
					else
					{
						cList.FieldAdd(oMeter.QContractMeterGroup.ContractMeterGroup);
					}
					cList.FieldAdd(oMeter.ExpectedMonthlyVolume);
					if (Basic.IsDateNull(oMeter.ReadingDate))
					{
						cList.FieldAdd("");
					}
					else
					{
						cList.FieldAdd(oMeter.ReadingDate);
					}
					// Display and estimate both key off ReadingDate, not their own values. A meter
					// with no reading date shows blanks in the date, display and estimate columns.
					// The override billing date column is tested on its own date.
					if (Basic.IsDateNull(oMeter.ReadingDate))
					{
						cList.FieldAdd("");
					}
					else
					{
						cList.FieldAdd(oMeter.MeterDisplay);
					}
					if (Basic.IsDateNull(oMeter.OverrideBillingDate))
					{
						cList.FieldAdd("");
					}
					else
					{
						cList.FieldAdd(oMeter.OverrideBillingDate);
					}
					if (Basic.IsDateNull(oMeter.ReadingDate))
					{
						cList.FieldAdd("");
					}
					else
					{
						cList.FieldAdd(oMeter.ReadingIsEstimate);
					}
					cList.FieldAdd(oMeter.QContractDetail.LocationNumber);
					cList.FieldAdd(oMeter.QContractDetail.Location);
					cList.FieldAdd(oMeter.QContractDetail.ItemEquipmentCode);
					cList.FieldAdd(oMeter.QContractDetail.ModelCategory);
					cList.RowCommit();
				}
				oMeter = null;
				break;
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_GET_INDEX_BY_ID:
				throw new NotImplementedException("IndexByID not implemented");
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_GET_ID:
				throw new NotImplementedException("GetID not implemented");
			// Add appends the object to the list's backing collection and reports
			// Consts.INDEX_INVALID rather than a position.
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_ADD:
				nRtn = Consts.INDEX_INVALID;
				cList.Col.Add(args.CurrentObject);
				break;
			// For meters, insert only returns 0. Neither the collection nor the rows change.
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_INSERT:
				nRtn = 0;
				break;
		}

		return nRtn;
	}

	/// <summary>
	/// Row and column provider for lstMeterGroups, using the same message protocol as the meter
	/// callback: init builds 11 columns, and each row message writes 11 fields in column order.
	/// </summary>
	public int OnCustomBoundListCallback(object sender, CustomBoundList<CoSCQContractMeterGroup>.ListCallbackEventArgs args)
	{
		var cList = (CustomBoundList<CoSCQContractMeterGroup>)sender;
		int nRtn = -1;

		string sCurrentKey = string.Empty;
		CoSCQContractMeterGroup oMeterGroup = null;
		bool bAdd = false;

		// handle the event
		switch (args.Message)
		{
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_INIT:
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Status"), 100);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Warnings"), 100);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "MeterGroup"), 100);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Method"), 100);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Type"), 100);
				// These two columns use the ColumnAdd overload without a width argument. The other
				// columns pass 100.
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "CoveredCopies"), enmSortTypes.stDouble);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "ExpectedVolume"), enmSortTypes.stDouble);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Overagerate"), 100, enmSortTypes.stDouble);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "CreditRate"), 100, enmSortTypes.stDouble);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "MeterCount"), 100, enmSortTypes.stDouble);
				lstMeterGroups.ColumnAdd(Strings.StringGet(ME_NAME, "OverageCycle"), 100, enmSortTypes.stDouble);
				cList = null;
				break;
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_LOADROW:
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_ADDROW:
				oMeterGroup = args.CurrentObject;
				sCurrentKey = args.CurrentKey;

				// Unlike the meter list, a deleted group is skipped for both add and load row
				// messages, so an existing row of a deleted group is not refreshed.
				if (oMeterGroup.Deleted)
				{
					bAdd = false;
				}
				else
				{
					bAdd = true;
				}

				if (bAdd)
				{
					if (args.Message == CoLVCollectionEnums.COLVC_MSG.COLVC_ADDROW)
					{
						cList.RowAdd(sCurrentKey);
					}
					else
					{
						cList.SetRowForUpdate(args.CurrentKey);
					}
					// Status and warnings are computed against the current contract _oQContract,
					// so they can change when other contract data changes without the group itself
					// changing.
					cList.FieldAdd(oMeterGroup.GetStatus(_oQContract));
					cList.FieldAdd(oMeterGroup.GetWarnings(_oQContract));
					cList.FieldAdd(oMeterGroup.ContractMeterGroup);
					cList.FieldAdd(oMeterGroup.OverageMethod);
					cList.FieldAdd(oMeterGroup.OverageType);
					cList.FieldAdd(oMeterGroup.CoveredCopies);
					cList.FieldAdd(oMeterGroup.ExpectedMonthlyVolume);
					cList.FieldAdd(oMeterGroup.OverageRate);
					cList.FieldAdd(oMeterGroup.CreditRate);
					cList.FieldAdd(oMeterGroup.Meters.Count);
					// The billing cycle name is read only when a cycle ID is set. Otherwise the
					// field is a single space, which keeps the column count at 11.
					if (oMeterGroup.OverageBillingCycleID != Basic.IDNull)
					{
						cList.FieldAdd(oMeterGroup.OverageBillingCycle.BillingCycle);
					}
					else
					{
						cList.FieldAdd(" ");
					}
					cList.RowCommit();
				}
				oMeterGroup = null;
				break;
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_GET_INDEX_BY_ID:
				throw new NotImplementedException("IndexByID not implemented");
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_GET_ID:
				throw new NotImplementedException("GetID not implemented");
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_ADD:
				nRtn = Consts.INDEX_INVALID;
				cList.Col.Add(args.CurrentObject);
				break;
			// Insert is used here to remove the current group. RemoveMe drops the group at
			// ColIndex from the collection, passing the contract, and then the view row at LVIndex
			// is removed, so the collection and the visible rows stay in step.
			case DG.Utils.UI.CoLVCollectionEnums.COLVC_MSG.COLVC_INSERT:
				((CoSCQContractMeterGroups)(object)cList.Col).RemoveMe(cList.ColIndex, _oQContract);
				nRtn = 0;
				cList.Rows.RemoveAt((int)cList.LVIndex);
				break;
		}

		return nRtn;
	}



	/// <summary>
	/// frmDetailNav_ChildObjectAdd
	/// Handles the ChildObjectAdd event of the frmDGFormEntityNavParent control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="args">The <see cref="DG.Utils.UI.FormEntityChildChangedEventArgs">FormEntityChildChangedEventArgs</see> instance containing the event data.</param>
	/// <remarks></remarks>
	public void frmDGFormEntityNavParent_ChildObjectAdd(object sender, DGFormEntityChild.ChildObjectAddArgs args)
	{
		// Adds a newly created child object to the list that matches the dialog type and returns
		// its list index through args.Index. A sender of any other type leaves the index at 0.
		int _Index = 0;

		if (sender is frmSCQContractDetailEdit)
		{
			_Index = lstEquipment.Add((CoSCQContractDetail)args.oNewObj);
			// New equipment can bring new meters, so the meter tab (index 2) is flagged to reload
			// its groups and meters when next selected.
			_TabsThatNeedToBeRefreshed[2] = true;
		}
		else if (sender is frmSCQContractMeterGroupEdit)
		{
			_Index = lstMeterGroups.Add((CoSCQContractMeterGroup)args.oNewObj);

		}

		args.Index = _Index;
	}


	/// <summary>
	/// frmDetailNav_ChildObjectChanged
	/// Handles the ChildObjectChanged event of the frmDGFormEntityNavParent control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="args">The <see cref="DG.Utils.UI.FormEntityChildChangedEventArgs">FormEntityChildChangedEventArgs</see> instance containing the event data.</param>
	/// <remarks></remarks>
	public void frmDGFormEntityNavParent_ChildObjectChanged(object sender, DGFormEntityChild.ChildObjectChangedArgs args)
	{
		// Refreshes the changed row in the list for the sender's type. Equipment changes also
		// reselect the row and flag the meter tab, because the meter rows copy equipment fields
		// such as make and serial number.
		if (sender is frmSCQContractDetailEdit)
		{
			lstEquipment.Update(args.Index);
			lstEquipment.SelectItemByID(args.Index, true);
			_TabsThatNeedToBeRefreshed[2] = true;

		}
		else if (sender is frmSCQContractMeterGroupEdit)
		{
			lstMeterGroups.Update(args.Index);
		}
		else if (sender is frmSCQContractMeterEdit)
		{
			lstMeters.Update(args.Index);
		}

	}

	/// <summary>
	/// Handles the SetNextChildIndex event of the frmDGFormEntityNavParent control.
	/// </summary>
	public void frmDGFormEntityNavParent_SetNextChildIndex(object sender, DGFormEntityChild.SetNextChildIndexArgs args)
	{
		// Moves the child dialog to the next row in the list's current sort order. The handler
		// deselects the current row, selects the next one, and reports that row's display position
		// and the row count, so the dialog can show a position such as 3 of 10. Senders other than
		// the equipment and meter group dialogs leave args unchanged.
		if (sender is frmSCQContractDetailEdit)
		{
			lstEquipment.ListItem(args.CurIndex).Selected = false;
			args.NextIndex = lstEquipment.NextItemSorted(args.CurIndex);
			lstEquipment.ListItem(args.NextIndex).Selected = true;
			args.NavIndex = lstEquipment.ListItem(args.NextIndex).Index;
			args.NavTotal = lstEquipment.ListCount;
		}
		else if (sender is frmSCQContractMeterGroupEdit)
		{
			lstMeterGroups.ListItem(args.CurIndex).Selected = false;
			args.NextIndex = lstMeterGroups.NextItemSorted(args.CurIndex);
			lstMeterGroups.ListItem(args.NextIndex).Selected = true;
			args.NavIndex = lstMeterGroups.ListItem(args.NextIndex).Index;
			args.NavTotal = lstMeterGroups.ListCount;
		}
	}

	/// <summary>
	/// Handles the SetPreviousChildIndex event of the frmDGFormEntityNavParent control.
	/// </summary>
	public void frmDGFormEntityNavParent_SetPreviousChildIndex(object sender, DGFormEntityChild.SetPreviousChildIndexArgs args)
	{
		// Mirrors the next-row handler, stepping back through the sorted rows instead.
		if (sender is frmSCQContractDetailEdit)
		{
			lstEquipment.ListItem(args.CurIndex).Selected = false;
			args.PrevIndex = lstEquipment.PreviousItemSorted(args.CurIndex);
			lstEquipment.ListItem(args.PrevIndex).Selected = true;
			args.NavIndex = lstEquipment.ListItem(args.PrevIndex).Index;
			args.NavTotal = lstEquipment.ListCount;
		}
		else if (sender is frmSCQContractMeterGroupEdit)
		{
			lstMeterGroups.ListItem(args.CurIndex).Selected = false;
			args.PrevIndex = lstMeterGroups.PreviousItemSorted(args.CurIndex);
			lstMeterGroups.ListItem(args.PrevIndex).Selected = true;
			args.NavIndex = lstMeterGroups.ListItem(args.PrevIndex).Index;
			args.NavTotal = lstMeterGroups.ListCount;
		}
	}

	/// <summary>
	/// Handles the SetCurrentChildIndex event of the frmDGFormEntityNavParent control.
	/// </summary>
	public void frmDGFormEntityNavParent_SetCurrentChildIndex(object sender, DGFormEntityChild.SetCurrentChildIndexArgs args)
	{
		// Reports the position and total for the row the dialog opened on, without changing the
		// selection.
		if (sender is frmSCQContractDetailEdit)
		{
			args.NavIndex = lstEquipment.ListItem(args.CurIndex).Index;
			args.NavTotal = lstEquipment.ListCount;
		}
		else if (sender is frmSCQContractMeterGroupEdit)
		{
			args.NavIndex = lstMeterGroups.ListItem(args.CurIndex).Index;
			args.NavTotal = lstMeterGroups.ListCount;
		}
	}


	/// <summary>
	/// Opens the equipment dialog to create a new item (index INDEX_INVALID, OpenNew). Rate and
	/// summary updates run only if the dialog was not cancelled. Any exception is shown to the user
	/// instead of being thrown further.
	/// </summary>
	private void cmdEquipmentAdd_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			// The contract is brought up to date before the dialog's Init receives _oQContract.
			UpdateContractClassForEquipmentAndMeterGroupUse();
			frmDetail.Init(this, _oQContract, Consts.INDEX_INVALID, Consts.DialogOpenMode.OpenNew);
			frmDetail.ShowDialog(this);
			if (!FormManager.FormIsCanceled(frmDetail))
			{
				calcBaseRateAmount();
				UpdateMeterGroupBaseRate();
				UpdateSummaryCounts();
			}
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	private void cmdEquipmentEdit_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			EquipmentEdit();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	/// <summary>
	/// Does nothing when no row is selected. If this form was opened as view-then-edit, the dialog
	/// opens the same way; otherwise it opens for editing. Unlike adding, a saved edit recalculates
	/// rates but does not update summary counts.
	/// </summary>
	private void EquipmentEdit()
	{
		int nIndex = lstEquipment.SelectedItem();
		if (nIndex != Consts.INDEX_INVALID)
		{
			UpdateContractClassForEquipmentAndMeterGroupUse();
			frmDetail.Init(this, _oQContract, nIndex, _enmOpenMode == Consts.DialogOpenMode.OpenViewThenEdit ? Consts.DialogOpenMode.OpenViewThenEdit : Consts.DialogOpenMode.OpenEdit);
			frmDetail.ShowDialog(this);
			if (!FormManager.FormIsCanceled(frmDetail))
			{
				calcBaseRateAmount();
				UpdateMeterGroupBaseRate();
			}
		}
	}

	private void lstEquipment_DoubleClick(object sender, System.EventArgs e)
	{
		try
		{
			EquipmentEdit();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	private void lstMeterGroups_DoubleClick(object sender, System.EventArgs e)
	{
		try
		{
			MeterGroupEdit();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	/// <summary>
	/// Summary counts are updated even when the meter group dialog is cancelled.
	/// </summary>
	private void cmdMeterGroupAdd_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			UpdateContractClassForEquipmentAndMeterGroupUse();
			frmMeterGroup.Init(this, _oQContract, Consts.INDEX_INVALID, Consts.DialogOpenMode.OpenNew);
			frmMeterGroup.ShowDialog(this);
			UpdateSummaryCounts();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	private void cmdMeterGroupEdit_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			MeterGroupEdit();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}
	/// <summary>
	/// The group dialog always opens in edit mode, whatever this form's own open mode. The base
	/// rate is updated after the dialog closes, cancelled or not.
	/// </summary>
	private void MeterGroupEdit()
	{
		int nIndex = lstMeterGroups.SelectedItem();
		if (nIndex != Consts.INDEX_INVALID)
		{
			UpdateContractClassForEquipmentAndMeterGroupUse();

			frmMeterGroup.Init(this, _oQContract, nIndex, Consts.DialogOpenMode.OpenEdit);
			frmMeterGroup.ShowDialog(this);
			UpdateMeterGroupBaseRate();
		}
	}

	/// <summary>
	/// Meters are reloaded after the removal because each meter row shows its group name and the
	/// no-group filter depends on group membership.
	/// </summary>
	private void cmdMeterGroupRemove_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			lstMeterGroups.RemoveSelected();
			lstMeters.LoadView();
			UpdateSummaryCounts();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	/// <summary>
	/// Only this option's handler is skipped while _bLoading is set. The other three reload the
	/// meters whenever their checked state changes.
	/// </summary>
	private void optMeterFilterNone_CheckedChanged(System.Object sender, System.EventArgs e)
	{
		if (!_bLoading)
		{
			MetersFilterByNone();
		}
	}

	private void optMeterFilterNoMeterGroup_CheckedChanged(System.Object sender, System.EventArgs e)
	{
		MeterFilterNoMeterGroup();
	}

	private void optMeterFilterEquip_CheckedChanged(System.Object sender, System.EventArgs e)
	{
		MetersFilterByEquip();
	}

	private void optMeterFilterGroup_CheckedChanged(System.Object sender, System.EventArgs e)
	{
		MetersFilterByMeterGroup();
	}

	//' tab filter
	private void MetersFilterByNone()
	{
		lstMeters.LoadView();
		UpdateSummaryCounts();

	}

	private void MeterFilterNoMeterGroup()
	{
		lstMeters.LoadView();
		UpdateSummaryCounts();

	}

	/// <summary>
	/// Uses the first selected equipment row and maps its view position to its collection index,
	/// which the meter callback compares with each meter's QContractDetailIndex. With no selection
	/// the index is INDEX_INVALID, so only meters whose detail index is also INDEX_INVALID pass the
	/// equipment filter.
	/// </summary>
	private void MetersFilterByEquip()
	{
		if (lstEquipment.SelectedRows.Count > 0)
		{
			_SelectedQContractDetailIndex = lstEquipment.GetColIndexFromLVIndex(lstEquipment.SelectedRows[0].Index);
		}
		else
		{
			_SelectedQContractDetailIndex = Consts.INDEX_INVALID;
		}
		lstMeters.LoadView();
		UpdateSummaryCounts();
	}

	/// <summary>
	/// Same approach as the equipment filter, using the first selected meter group row.
	/// </summary>
	private void MetersFilterByMeterGroup()
	{

		if (lstMeterGroups.SelectedRows.Count > 0)
		{
			_SelectedQContractMeterGroupIndex = lstMeterGroups.GetColIndexFromLVIndex(lstMeterGroups.SelectedRows[0].Index);
		}
		else
		{
			_SelectedQContractMeterGroupIndex = Consts.INDEX_INVALID;
		}
		lstMeters.LoadView();
		UpdateSummaryCounts();
	}


	/// <summary>
	/// Refilters meters only when the group filter is active. The select-all button reads SelectAll
	/// while some rows are unselected (for example 3 of 5) and UnSelectAll once all are selected (5
	/// of 5, or 0 of 0 in an empty list).
	/// </summary>
	private void lstMeterGroups_SelectedIndexChanged(System.Object sender, System.EventArgs e)
	{
		if (optMeterFilterGroup.Checked == true)
		{
			MetersFilterByMeterGroup();
		}

		if (lstMeterGroups.SelectedRows.Count < lstMeterGroups.Rows.Count)
		{
			cmdMetersGroupSelectAll.Text = Strings.ControlStringGet(ME_NAME, "SelectAll", cmdMetersGroupSelectAll);
		}
		else
		{
			cmdMetersGroupSelectAll.Text = Strings.ControlStringGet(ME_NAME, "UnSelectAll", cmdMetersGroupSelectAll);
		}
		UpdateSummaryCounts();
	}

	/// <summary>
	/// Equipment counterpart of the meter group selection handler: it refilters meters when the
	/// equipment filter is active and toggles the equipment select-all caption.
	/// </summary>
	private void lstEquipment_SelectedIndexChanged(System.Object sender, System.EventArgs e)
	{
		if (optMeterFilterEquip.Checked == true)
		{
			MetersFilterByEquip();
		}

		if (lstEquipment.SelectedRows.Count < lstEquipment.Rows.Count)
		{
			cmdEquipmentSelectAll.Text = Strings.ControlStringGet(ME_NAME, "SelectAll", cmdEquipmentSelectAll);
		}
		else
		{
			cmdEquipmentSelectAll.Text = Strings.ControlStringGet(ME_NAME, "UnSelectAll", cmdEquipmentSelectAll);
		}
		UpdateSummaryCounts();
	}

	/// <summary>
	/// Equipment removal updates counts and meter group base rates. It does not reload the meter
	/// list or flag the meter tab.
	/// </summary>
	private void cmdEquipmentRemove_Click(System.Object eventSender, System.EventArgs eventArgs)
	{
		try
		{
			lstEquipment.RemoveSelected();
			UpdateSummaryCounts();
			UpdateMeterGroupBaseRate();
		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	/// <summary>
	/// Reloads a tab's lists only when its flag is set, then clears the flag so later switches to
	/// the same tab do not reload again. Tab 1 reloads equipment; tab 2 reloads meter groups and
	/// then meters. Other tab indices are ignored.
	/// </summary>
	private void tabMain_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
	{
		switch (tabMain.SelectedIndex)
		{
			case 1:
				if (_TabsThatNeedToBeRefreshed[1] == true)
				{
					lstEquipment.LoadView();
					UpdateSummaryCounts();
					_TabsThatNeedToBeRefreshed[1] = false;
				}
				break;
			case 2:
				if (_TabsThatNeedToBeRefreshed[2] == true)
				{
					lstMeterGroups.LoadView();
					lstMeters.LoadView();
					UpdateSummaryCounts();
					_TabsThatNeedToBeRefreshed[2] = false;
				}
				break;
		}

	}

	/// <summary>
	/// Allows a drop only when the drag data carries a list row and the pointer is over an existing
	/// meter group row. The drag coordinates are screen based, so they are converted to client
	/// coordinates before the row lookup, which uses only Y.
	/// </summary>
	private void lstMeterGroups_DragOver(object eventSender, System.Windows.Forms.DragEventArgs eventArgs)
	{
		try
		{
			// Starting from None means that drag data without a row, and any exception, both leave
			// the drop refused.
			eventArgs.Effect = System.Windows.Forms.DragDropEffects.None;
			if (DG.Controls.CustomLists.Utils.GetDragDataRow(eventArgs.Data) != null)
			{
				var dPoint = new Point();
				dPoint.X = eventArgs.X;
				dPoint.Y = eventArgs.Y;
				dPoint = lstMeterGroups.PointToClient(dPoint);

				if (lstMeterGroups.GetRowAt(dPoint.Y) != null)
				{
					eventArgs.Effect = eventArgs.AllowedEffect;
				}
				else
				{
					eventArgs.Effect = System.Windows.Forms.DragDropEffects.None;
				}
			}

		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}

	/// <summary>
	/// On entry the effect is set from the pointer's row alone. The drag data is not checked, and
	/// when no row is under the pointer the effect is left as it arrived; DragOver then applies the
	/// data check.
	/// </summary>
	private void lstMeterGroups_DragEnter(object eventSender, System.Windows.Forms.DragEventArgs eventArgs)
	{
		try
		{
			var dPoint = new Point();
			dPoint.X = eventArgs.X;
			dPoint.Y = eventArgs.Y;
			dPoint = lstMeterGroups.PointToClient(dPoint);

			if (lstMeterGroups.GetRowAt(dPoint.Y) != null)
			{
				eventArgs.Effect = eventArgs.AllowedEffect;
			}

		}
		catch (Exception ex)
		{
			ErrMod.DisplayError(ex);
		}
	}
}
}
