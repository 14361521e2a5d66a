/*
 * Handles the meter and meter-group lists' drag and drop, the import and bulk meter-group dialogs,
 * and the chain of lookup updates that follows a customer, bill-to, charge method or contact
 * change on the contract edit form. A drag starts in a MouseMove handler and ends in
 * lstMeterGroups_DragDrop, which either links meters into a group or merges whole groups, then
 * reloads both views. Changing the customer queries its bill-to, then runs FireBillToIDChange
 * (which refreshes charge method controls) and FireContactIDChange, and finally rebuilds the
 * title. All of these read or write the shared _oQContract, and bill-to changes also use _oAddress
 * and the _bLoading flag. UpdateContractClassForEquipmentAndMeterGroupUse must run before the
 * import dialog opens so that _oQContract carries the current header values.
 */
using DG.DB;
using DG.DB.DA;
using DG.DB.Utils;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.Resources;
using DG.EA.BL;
using DG.EA.UI;
using DG.Utils;
using DG.Utils.UI;
using System;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;


namespace eaAddIns
{
	public partial class frmSCQContractEdit
		: DGFormEntity
		, IDGFormEntityNavParent
		, IFormEx
		, CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback
		, CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback
		, CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
	{

		#region Local Functions

		/// <summary>
		/// Finds the row under the pointer and handles the drop according to which list the dragged
		/// row came from. Exceptions are shown to the user and not rethrown, and in that case the
		/// views are not reloaded.
		/// </summary>
		private void lstMeterGroups_DragDrop(object eventSender, DragEventArgs eventArgs)
		{

			try {

				// Calculate whether we're over a row
				Point oPoint = new Point(eventArgs.X, eventArgs.Y);
				// DragEventArgs carries screen coordinates, so they must be converted to
				// list-client coordinates before GetRowAt can match a row.
				oPoint = lstMeterGroups.PointToClient(oPoint);
				ListRow oListRow = lstMeterGroups.GetRowAt(oPoint.Y);

				// Get what's being dragged & who it's being dragged onto (includes some basic validity checking)
				ListRow oDroppedRow = DG.Controls.CustomLists.Utils.GetDragDataRow(eventArgs.Data);
				// A drop on blank space, or a row dropped onto itself, does nothing.
				if(!((oListRow is null) || ReferenceEquals(oListRow, oDroppedRow))) {

					// Get the meter group that's moused over
					int iTargetGroupIndex = Consts.INDEX_INVALID;
					// Also fills iTargetGroupIndex, the group's position in the contract, which
					// MeterAdd needs.
					CoSCQContractMeterGroup oTargetGroup = lstMeterGroups.ObjectFromListItem(oListRow, ref iTargetGroupIndex);

					int iDroppedCount = 0;
					// A row from lstMeters links meters into the group, and a row from
					// lstMeterGroups merges groups. A row from any other list leaves the count at
					// 0, so nothing reloads.
					if(ReferenceEquals(oDroppedRow.ParentList, lstMeters)) {
						// Meter(s) being dragged onto a group
						iDroppedCount = AddSelectedMetersToGroup(oTargetGroup, iTargetGroupIndex);                      // Dragged meters
					}
					else if(ReferenceEquals(oDroppedRow.ParentList, lstMeterGroups)) {
						// Group(s) being dragged onto a group
						iDroppedCount = MergeIntoMeterGroup(lstMeterGroups.SelectedRows, oTargetGroup, iTargetGroupIndex);
					}

					// If we're successful, we MUST reload
					if(iDroppedCount > 0) {
						// Group membership shows in both lists, so both are reloaded after any
						// successful drop.
						lstMeters.LoadView();
						lstMeterGroups.LoadView();
					}

					// Clean up
					oTargetGroup = null;
				}

			}
			catch(Exception e) {
				ErrMod.DisplayError(e);
			}

		}

		/// <summary>
		/// Starts a drag only while the left button is down, something is selected and the pointer
		/// is over a row. Only the first selected row is sent, because the drop handler reads the
		/// full selection itself. Meters use the Link effect and groups use Move.
		/// </summary>
		private void lstMeters_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && lstMeters.SelectedRows.Count > 0 && !(lstMeters.GetRowAt(e.Y) is null)) {
				// Pull this row off to send as the payload
				ListRow oRow = lstMeters.SelectedRows[0];
				DoDragDrop(oRow, DragDropEffects.Link);
			}
		}

		private void lstMeterGroups_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && lstMeterGroups.SelectedRows.Count > 0 && !(lstMeterGroups.GetRowAt(e.Y) is null)) {
				// Pull this row off to send as the payload
				ListRow oRow = lstMeterGroups.SelectedRows[0];
				DoDragDrop(oRow, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Moves every meter of every selected group into oTargetGroup and returns how many meters
		/// moved. For example, two selected groups holding 3 and 2 meters return 5. Selected groups
		/// that are already empty add 0.
		/// </summary>
		private int MergeIntoMeterGroup(CustomVList.SelectedListRowCollection selectedListRowCollection, CoSCQContractMeterGroup oTargetGroup, int iTargetGroupIndex)
		{

			int iMergeCount = 0;
			int iGroupIndex = Consts.INDEX_INVALID;
			int iMeterIndex = Consts.INDEX_INVALID;
			CoSCQContractMeterGroup oSourceGroup = null;
			CoSCQContractDetailMeter oMeter = null;

			foreach(ListRow oRow in selectedListRowCollection) {

				// For each selected group...
				oSourceGroup = lstMeterGroups.ObjectFromListItem(oRow, ref iGroupIndex);
				// Walks from the end, so if MeterRemove shrinks Meters, the positions not yet
				// visited stay valid.
				for(int iIndex = oSourceGroup.Meters.Count - 1; iIndex >= 0; iIndex--) {

					// Move each meter and update the display list, incrementing the merge counter
					iMeterIndex = oSourceGroup.Meters[iIndex];
					oMeter = _oQContract.Details.AllMeters[iMeterIndex];
					oSourceGroup.MeterRemove(oMeter, iMeterIndex);
					oTargetGroup.MeterAdd(iTargetGroupIndex, oMeter, iMeterIndex);
					lstMeters.Update(iMeterIndex);
					iMergeCount++;

				}

				// Refreshes the source group's row once all its meters have been moved out.
				lstMeterGroups.Update(iGroupIndex);

			}

			oMeter = null;
			oSourceGroup = null;

			return iMergeCount;

		}

		private void cmdImport_Click(object sender, EventArgs e)
		{
			DoImport(false);
		}

		/// <summary>
		/// Opens the import dialog, owned by _frmParent when started from the New button and by
		/// this form otherwise. If it is accepted, copies any imported customer into the lookups
		/// and reloads all three lists. The dialog is unloaded whether or not it was cancelled.
		/// </summary>
		private void DoImport(bool bTriggeredFromNewButton)
		{

			frmSCQContractImport frmImport = new frmSCQContractImport();

			// The dialog receives _oQContract, so the contract is first refreshed from the form's
			// controls.
			UpdateContractClassForEquipmentAndMeterGroupUse();
			if(bTriggeredFromNewButton) {
				frmImport.Init(_frmParent, lkupCustomer.ID, _oQContract, bTriggeredFromNewButton);
				frmImport.ShowDialog(_frmParent);
			}
			else {
				frmImport.Init(this, lkupCustomer.ID, _oQContract, bTriggeredFromNewButton);
				frmImport.ShowDialog(this);
			}

			if(!FormManager.FormIsCanceled(frmImport)) {

				// Adopts the imported customer only when the form had none, so a customer already
				// chosen is kept.
				if(lkupCustomer.ID == Basic.IDNull && _oQContract.CustomerID != Basic.IDNull) {
					lkupCustomer.ID = _oQContract.CustomerID;
					FireCustomerIDChange();

					// FireCustomerIDChange has already set a bill-to from the customer record. An
					// imported bill-to, when present, overrides it and the bill-to cascade runs
					// again.
					if(_oQContract.BillToID != Basic.IDNull) {
						lkupBillTo.ID = _oQContract.BillToID;
					}

					FireBillToIDChange();
				}

				lstEquipment.LoadView();
				lstMeters.LoadView();
				lstMeterGroups.LoadView();
				this.UpdateSummaryCounts();

			}

			FormManager.FormUnload(frmImport);
			frmImport = null;

		}

		/// <summary>
		/// Count labels come from localized format strings filled with each list's ListCount. Edit
		/// buttons need exactly one selected row, and Remove buttons also need a mode other than
		/// Browse, so a multi-row selection disables all of them.
		/// </summary>
		private void UpdateSummaryCounts()
		{
			lblEquipment.Text = Strings.StringGet(ME_NAME, "EquipmentEquipmentCount", 0, lstEquipment.ListCount);
			lblMeters.Text = Strings.StringGet(ME_NAME, "MetersMetersCount", 0, lstMeters.ListCount);
			lblMeterGroups.Text = Strings.StringGet(ME_NAME, "MeterGroupsMeterGroupsCount", 0, lstMeterGroups.ListCount);
			cmdEquipmentEdit.Enabled = lstEquipment.SelectedRows.Count == 1;
			cmdEquipmentRemove.Enabled = lstEquipment.SelectedRows.Count == 1 && _enmOpenMode != Consts.DialogOpenMode.Browse;
			cmdMeterEdit.Enabled = lstMeters.SelectedRows.Count == 1;
			cmdMeterGroupEdit.Enabled = lstMeterGroups.SelectedRows.Count == 1;
			cmdMeterGroupRemove.Enabled = lstMeterGroups.SelectedRows.Count == 1 && _enmOpenMode != Consts.DialogOpenMode.Browse;
		}

		/// <summary>
		/// Bulk-assigns ungrouped meters to groups. An overage billing cycle is required first.
		/// Every meter that is not deleted, has no group and matches the chosen meter type gets a
		/// group name built from the selected option. It is then routed to an existing group with
		/// that name, or to a new group built from the dialog's settings. Both views reload even if
		/// the dialog was cancelled.
		/// </summary>
		private void cmdMeterGroupsAdvancedAdd_Click(object sender, EventArgs e)
		{

			// Ensure we have an overage billing cycle selected.
			var refIsRequired = new CFieldRequired();
			refIsRequired.AddControl(lkupOverageBillingCycle, lblOverageCycle);
			if(!refIsRequired.CheckRequiredControls()) {
				return;
			}

			// Launch the contract group advanced add modal
			frmSCQContractMeterGroupAdvancedAdd frmAdvancedAdd = new frmSCQContractMeterGroupAdvancedAdd(_oQContract);
			frmAdvancedAdd.ShowDialog(this);

			if(!FormManager.FormIsCanceled(frmAdvancedAdd)) {

				int iOption = frmAdvancedAdd.SelectedOption;

				// Process all meters
				for(int iAllMetersIndex = 0; iAllMetersIndex < _oQContract.Details.AllMeters.Count; iAllMetersIndex++) {

					CoSCQContractDetailMeter oMeter = _oQContract.Details.AllMeters[iAllMetersIndex];

					// If the meter is not deleted, ungrouped, and of the selected type...
					if(!oMeter.Deleted && oMeter.QContractMeterGroupIndex == Consts.INDEX_INVALID && oMeter.MeterTypeID == frmAdvancedAdd.lkupMeterType.ID) {

						// Determine the group name
						int iQContractMeterGroupIndex = Consts.INDEX_INVALID;
						CoSCQContractMeterGroup oMeterGroup = null;
						// Option 1 uses the type alone; 2 adds model and serial; 3 adds the
						// equipment code; 4 adds the model category; 5 adds the model. For
						// example, option 5 with type "Black" and model "X" gives "Black - X". Any
						// other option leaves the name empty, so all matching meters share one
						// empty-named group.
						string strContractMeterGroup = "";
						if(iOption == 1) {
							strContractMeterGroup = oMeter.MeterType;
						}
						else if(iOption == 2) {
							strContractMeterGroup = oMeter.MeterType + " - " + oMeter.QContractDetail.Model + " - " + oMeter.QContractDetail.SerialNumber;
						} else if(iOption == 3) {
							strContractMeterGroup = oMeter.MeterType + " - " + oMeter.QContractDetail.ItemEquipmentCode;
						}
						else if(iOption == 4) {
							strContractMeterGroup = oMeter.MeterType + " - " + oMeter.QContractDetail.ModelCategory;
						}
						else if(iOption == 5) {
							strContractMeterGroup = oMeter.MeterType + " - " + oMeter.QContractDetail.Model;
						}
						oMeterGroup = null;

						// Determine the group for routing the meter
						if(iOption != 2) {
							// Try to find an existing group for routing
							for(int iIndex = 0; iIndex < _oQContract.ContractMeterGroups.Count; iIndex++) {
								oMeterGroup = (CoSCQContractMeterGroup)_oQContract.ContractMeterGroups[iIndex];
								// Deleted groups are never reused. The name test is C# string
								// equality, which is exact and case-sensitive.
								if(oMeterGroup.Deleted == false && oMeterGroup.ContractMeterGroup == strContractMeterGroup) {
									iQContractMeterGroupIndex = iIndex;
									break;
								}
								else {
									oMeterGroup = null;
								}
							}
						}

						// Create the meter group (if it doesn't exist)
						if(oMeterGroup is null) {
							oMeterGroup = new CoSCQContractMeterGroup();
							oMeterGroup.ContractMeterGroup = strContractMeterGroup;
							oMeterGroup.Description = strContractMeterGroup;
							oMeterGroup.OverageMethodID = frmAdvancedAdd.lkupOverageMethod.ID;
							oMeterGroup.OverageMethod = frmAdvancedAdd.lkupOverageMethod.CodeField;
							oMeterGroup.OverageTypeID = frmAdvancedAdd.lkupOvgType.ID;
							oMeterGroup.OverageType = frmAdvancedAdd.lkupOvgType.CodeField;
							oMeterGroup.OverageRate = frmAdvancedAdd.calcOverageRate.NumericValue;
							oMeterGroup.CreditRate = frmAdvancedAdd.calcCreditRate.NumericValue;
							// With covered-copies method 1 the dialog's value is stored directly.
							// Method 0 is calculated per meter further below.
							if(frmAdvancedAdd.CoveredCopiesMethod == 1) {
								oMeterGroup.CoveredCopies = frmAdvancedAdd.calcCoveredCopies.NumericValue;
							}
							oMeterGroup.BillMeterGroupBaseAmount = frmAdvancedAdd.chkBillMeterGroupBaseAmount.Checked;
							if(frmAdvancedAdd.chkBillMeterGroupBaseAmount.Checked) {
								oMeterGroup.BaseRatePerCopy = frmAdvancedAdd.calcBaseRatePerCopy.NumericValue;
								// The rounding digit count is parsed from the combo box's
								// displayed text.
								oMeterGroup.RoundBaseAmountDigits = Convert.ToInt32(frmAdvancedAdd.cmbRoundBaseAmountTo.Text);
								oMeterGroup.BaseAmount = frmAdvancedAdd.calcBaseAmount.NumericValue;
								oMeterGroup.BaseDistID = frmAdvancedAdd.lkupBaseDistributionCode.ID;
							}
							else {
								// Without base billing, the base fields are reset and rounding
								// falls back to 2 digits.
								oMeterGroup.BaseRatePerCopy = 0;
								oMeterGroup.RoundBaseAmountDigits = 2;
								oMeterGroup.BaseAmount = 0;
								oMeterGroup.BaseDistID = Basic.IDNull;
							}
							oMeterGroup.IsDirty = true;
							_oQContract.ContractMeterGroups.Add(oMeterGroup);
							// The new group is appended, so its index is the last position;
							// MeterAdd needs this index.
							iQContractMeterGroupIndex = _oQContract.ContractMeterGroups.Count - 1;

							if(frmAdvancedAdd.chkOverrideOverageCycle.Checked) {
								oMeterGroup.OverageBillingCycleID = frmAdvancedAdd.lkupOverageCycle.ID;
							}
							else {
								oMeterGroup.OverageBillingCycleID = Basic.IDNull;
							}
						}

						// Add the meter to the meter group.
						oMeterGroup.MeterAdd(iQContractMeterGroupIndex, oMeter, iAllMetersIndex);
						// Recomputed after every added meter, so CoveredCopies tracks the group's
						// growing ExpectedMonthlyVolume. Without the cycle override the multiplier
						// gets a null cycle; with it, the group's own cycle. For example, a volume
						// of 1,250 with a multiplier of 3 gives 3,750.
						if(frmAdvancedAdd.CoveredCopiesMethod == 0 && !frmAdvancedAdd.chkOverrideOverageCycle.Checked) {
							oMeterGroup.CoveredCopies = Math.Round(oMeterGroup.ExpectedMonthlyVolume * this.GetCoveredCopiesMultipler(frmAdvancedAdd.calcCoveredCopies.NumericValue, null));
						}
						else if(frmAdvancedAdd.CoveredCopiesMethod == 0 && frmAdvancedAdd.chkOverrideOverageCycle.Checked) {
							oMeterGroup.CoveredCopies = Math.Round(oMeterGroup.ExpectedMonthlyVolume * this.GetCoveredCopiesMultipler(frmAdvancedAdd.calcCoveredCopies.NumericValue, oMeterGroup.OverageBillingCycle));
						}

					}

					oMeter = null;

				}

			}

			// Runs on both accept and cancel.
			lstMeters.LoadView();
			lstMeterGroups.LoadView();
			this.UpdateSummaryCounts();

			FormManager.FormUnload(frmAdvancedAdd);
			frmAdvancedAdd = null;

		}

		private void lkupBillTo_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try {
				FireBillToIDChange();
			}
			catch(Exception ex) {
				ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// When a bill-to is chosen, copies its address into _oAddress and resets terms, charge
		/// method and the blanket PO requirement. While _bLoading is set, the contract's BillToID
		/// and the charge account are left untouched. The charge-account constraint is rebuilt on
		/// every call. Clearing the bill-to empties the label but leaves _oAddress holding its old
		/// values.
		/// </summary>
		private void FireBillToIDChange()
		{

			// Update the address based on the lookup
			if(lkupBillTo.ID != Basic.IDNull) {

				// Populate the address data structure
				_oAddress.Name = lkupBillTo.GetFieldValueString("CustomerName");
				_oAddress.Attention = lkupBillTo.GetFieldValueString("Attn");
				_oAddress.Street = lkupBillTo.GetFieldValueString("Address");
				_oAddress.City = lkupBillTo.GetFieldValueString("City");
				_oAddress.State = lkupBillTo.GetFieldValueString("State");
				_oAddress.Zip = lkupBillTo.GetFieldValueString("Zip");
				_oAddress.Country = lkupBillTo.GetFieldValueString("Country");
				_oAddress.SyncWithSource = true;

				// Reset terms and what not based on the lookup
				lkupTerms.ID = lkupBillTo.GetFieldValueIntNz("TermID");
				lkupChargeMethod.ID = lkupBillTo.GetFieldValueIntNz("ChargeMethodID");
				// Calls the handler directly so the credit-card controls follow the new charge
				// method.
				lkupChargeMethod_LookUpID(lkupChargeMethod, new DGLookup.DGLookupIDEventArgs(lkupChargeMethod.ID));
				lblBlanketPO.Required = lkupBillTo.GetFieldValueBool("RequirePONum");

			}

			// Only update the charge account if loading has finished
			if(!_bLoading) {
				// Clears the charge account only when the bill-to really changed, so reselecting
				// the same bill-to keeps the chosen account.
				if(_oQContract.BillToID != lkupBillTo.ID) {
					lkupCustomerChargeAccount.ID = Basic.IDNull;
					_oQContract.BillToID = lkupBillTo.ID;
				}
			}

			// Other changes based on the ID change
			this.SetChargeAccountConstraint();

			if(lkupBillTo.ID != Basic.IDNull) {
				lblAddressBillTo.Text = _oAddress.StdAttnAddress;
			}
			else {
				lblAddressBillTo.Text = "";
			}

		}

		private void lkupChargeMethod_LookUpID(object eventSender, DGLookup.DGLookupIDEventArgs eventArgs)
		{
			try {
				this.SetChargeMethodControls();
			}
			catch(Exception e) {
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// The card controls also need a bill-to, because the charge-account lookup is constrained
		/// to that bill-to's customer.
		/// </summary>
		private void SetChargeMethodControls()
		{
			//If the charge method is set to CreditCard and the Bill To lookup has been assigned:
			if(lkupChargeMethod.ID == 1 && lkupBillTo.ID != Basic.IDNull) {
				lblNewCard.Visible = true;
				lkupCustomerChargeAccount.Visible = true;
			} else {
				lblNewCard.Visible = false;
				lkupCustomerChargeAccount.Visible = false;
			}
		}

		private void SetChargeAccountConstraint()
		{
			// The constraint embeds lkupBillTo.ID as it stands, including when no bill-to is set.
			lkupCustomerChargeAccount.SetConstraintEx("ca.CustomerID = (" + lkupBillTo.ID + ")");
		}

		private void lkupContact_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try {
				FireContactIDChange();
			}
			catch(Exception ex) {
				ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// Fills the contact fields from the chosen contact, or clears them when there is none.
		/// SetContactControls then locks these fields for a chosen contact and unlocks them for
		/// manual entry otherwise.
		/// </summary>
		private void FireContactIDChange()
		{
			if(lkupContact.ID == Basic.IDNull) {
				txtContact.Text = "";
				txtPhone.Text = "";
				txtFax.Text = "";
			}
			else {
				txtContact.Text = lkupContact.GetFieldValueString("PrefFullName");
				txtPhone.Text = lkupContact.GetFieldValueString("Phone1");
				txtFax.Text = lkupContact.GetFieldValueString("Fax");
			}
			this.SetContactControls();
		}

		private void SetContactControls()
		{
			if(lkupContact.ID == Basic.IDNull) {
				CoMain.Co_EnableControl(txtContact, true);
				CoMain.Co_EnableControl(txtPhone, true);
				CoMain.Co_EnableControl(txtFax, true);
			}
			else {
				CoMain.Co_EnableControl(txtContact, false);
				CoMain.Co_EnableControl(txtPhone, false);
				CoMain.Co_EnableControl(txtFax, false);
			}
		}

		/// <summary>
		/// Applies the customer's defaults to the whole header. Reselecting the customer already
		/// applied asks for confirmation, and answering No returns before anything changes, the
		/// title included. The contract's CustomerID is updated, and equipment reloaded only if the
		/// list has rows, only when the customer actually differs. Clearing the customer resets
		/// every dependent lookup.
		/// </summary>
		private void FireCustomerIDChange()
		{

			Results oResults = null;

			if(lkupCustomer.ID != Basic.IDNull) {
				// _lCustomerID holds the last customer whose defaults were applied, so equality
				// means the same customer was picked again.
				if(_lCustomerID == lkupCustomer.ID && _lCustomerID != Basic.IDNull) {
					if(DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToResetAllInformationThatDefaultsFromTheCustomerSuchAsBillToCustomerContactPoNumberTaxCodeBranchSalesRepAndTerms"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
						return;
					}
				}
				if(lkupCustomer.ID != _oQContract.CustomerID) {
					_oQContract.CustomerID = lkupCustomer.ID;
					if(lstEquipment.ListCount > 0) {
						lstEquipment.LoadView();
					}
				}
				_lCustomerID = lkupCustomer.ID;
				txtPONumber.Text = lkupCustomer.GetFieldValueString("BlanketPO");
				cmdEquipmentAdd.Enabled = _enmOpenMode != Consts.DialogOpenMode.Browse;
				// ISNULL makes a customer without its own bill-to fall back to itself. When the
				// query returns no row, the lookup also falls back to the customer ID.
				Connection.GetResults("SELECT BillToID = ISNULL(BillToID,CustomerID) "
					+ "FROM ARCustomers WHERE CustomerID = " + lkupCustomer.ID.ToString(), out oResults);
				if(oResults.HasMoreRecords()) {
					lkupBillTo.ID = oResults.FieldValueInt("BilltoID");
				}
				else {
					lkupBillTo.ID = lkupCustomer.ID;
				}
				Connection.CloseResults(oResults);

				// Must follow the bill-to assignment, because it reads lkupBillTo to fill the
				// address, terms and charge method.
				FireBillToIDChange();

				lkupTaxCode.ID = lkupCustomer.GetFieldValueIntNz("TaxCodeID");
				chkTaxable.Checked = lkupCustomer.GetFieldValueBool("Taxable");
				lkupTaxExemptCode.ID = lkupCustomer.GetFieldValueIntNz("TaxExemptCodeID");
				// The tax-exempt code is editable only for non-taxable customers, and required
				// only when _bTaxExemptCodeRequired is also set.
				lkupTaxExemptCode.Enabled = !chkTaxable.Checked;
				lblTaxExemptCode.Required = !chkTaxable.Checked && _bTaxExemptCodeRequired;
				lkupBranch.ID = Core.ResolveBranchID(lkupCustomer.GetFieldValueIntNz("BranchID"), lkupCustomer.GetFieldValueBool("ShowInAllBranches"));
				lkupSalesRep.ID = lkupCustomer.GetFieldValueIntNz("SalesRepID");
				lkupContact.ID = lkupCustomer.GetFieldValueIntNz("DecisionContactID");
				FireContactIDChange();
			}
			else {
				cmdEquipmentAdd.Enabled = false;
				lkupBillTo.ID = Basic.IDNull;
				FireBillToIDChange();
				lkupTaxCode.ID = Basic.IDNull;
				lkupTaxExemptCode.ID = Basic.IDNull;
				lkupBranch.ID = Basic.IDNull;
				lkupSalesRep.ID = Basic.IDNull;
				lkupContact.ID = Basic.IDNull;
				FireContactIDChange();
				_oQContract.CustomerID = Basic.IDNull;
				if(lstEquipment.ListCount > 0) {
					lstEquipment.LoadView();
				}
			}

			// This change will update the constraint on the contact lookup--and only if we will force it to do so AFTER all of the above...
			this.Ex.LookupsHelper.SetAdditionalConstraintEx(lkupContact, "CustomerID = " + _lCustomerID);

			SetTitleCaption();

		}

		private void lkupCustomer_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try {
				FireCustomerIDChange();
			}
			catch(Exception ex) {
				ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// Picks one of four captions depending on whether the contract major text is blank and a
		/// customer is set. For example, caption "Contract", ID 42, major "A100" and customer
		/// "C1"/"Name" give "Contract &lt;42&gt;  - A100 - [#C1 - Name]", with a double space from
		/// the two joined pieces.
		/// </summary>
		private void SetTitleCaption()
		{

			string strContractDisplay;

			strContractDisplay = " <" + _oQContract.QContractID + "> ";
			if(txtContractMajor.Text == "" && lkupCustomer.ID == Basic.IDNull) {
				this.Text = _strTitleCaption + strContractDisplay;
			}
			else if(txtContractMajor.Text == "" && lkupCustomer.ID != Basic.IDNull) {
				this.Text = _strTitleCaption + strContractDisplay + " - " + "[#" + lkupCustomer.GetFieldValueString("CustomerNumber") + " - " +
					lkupCustomer.GetFieldValueString("CustomerName") + "]";
			}
			else if(txtContractMajor.Text != "" && lkupCustomer.ID == Basic.IDNull) {
				this.Text = _strTitleCaption + strContractDisplay + " - " + txtContractMajor.Text;
			}
			else {
				this.Text = _strTitleCaption + strContractDisplay + " - " + txtContractMajor.Text + " - " + "[#" + lkupCustomer.GetFieldValueString("CustomerNumber") + " - " +
					lkupCustomer.GetFieldValueString("CustomerName") + "]";
			}

		}

		/// <summary>
		/// Copies the header controls into _oQContract so that dialogs working on the contract see
		/// the current values. Each start billing date is kept only when its cycle is chosen and
		/// otherwise set to Basic.DateNull. Always returns true.
		/// </summary>
		private bool UpdateContractClassForEquipmentAndMeterGroupUse()
		{

			_oQContract.CustomerID = lkupCustomer.ID;
			_oQContract.StartDate = dtpStart.Value;
			_oQContract.ExpDate = CoMain.GetDatePickerValue(dtpExpiration, CoMain.CenturyAdvance.NextCentury);
			_oQContract.BaseBillingCycleID = lkupBaseBillingCycle.ID;
			_oQContract.OverageBillingCycleID = lkupOverageBillingCycle.ID;
			_oQContract.BaseArrears = chkBaseArrears.Checked;
			_oQContract.SumIndividualBaseRates = chkSumIndividualBaseRates.Checked;
			_oQContract.BaseRate = (currency)calcBaseRate.NumericValue;
			_oQContract.BaseRatePeriod = (int)calcBaseRatePeriod.NumericValue;
			_oQContract.BaseRatePeriodType = GetBaseRatePeriodType();
			_oQContract.UseIndividualTaxCodes = chkUseIndividualTaxCodes.Checked;
			_oQContract.Renewable = chkRenewable.Checked;
			_oQContract.RenewalCycleID = lkupRenewalCycle.ID;
			_oQContract.ServiceHourCodeID = lkupServiceHourCode.ID;
			_oQContract.MiscChargeCodeID = lkupMiscChargeCode.ID;
			_oQContract.BillCodeID = lkupBillCode.ID;
			_oQContract.BranchID = lkupBranch.ID;
			_oQContract.DivisionID = lkupDivision.ID;

			if(_oQContract.BaseBillingCycleID != Basic.IDNull) {
				_oQContract.BaseStartBillingDate = dtpBaseStart.Value;
			}
			else {
				_oQContract.BaseStartBillingDate = Basic.DateNull;
			}

			if(_oQContract.OverageBillingCycleID != Basic.IDNull) {
				_oQContract.OverageStartBillingDate = dtpOverageStart.Value;
			}
			else {
				_oQContract.OverageStartBillingDate = Basic.DateNull;
			}

			return true;

		}

		#endregion

	}

}
