using System;
using System.Windows.Forms;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Resources;
using DG.Utils.UI;

namespace eaAddIns
{
	/// <summary>
	/// The save side of the editor: the screen back into _oQContract (the reverse of ObjectToScreen),
	/// the save, and the delete.
	/// </summary>
	public partial class frmSCQContractEdit
	{
		protected override bool ScreenToObject()
		{
			CFieldRequired oFieldReq = new CFieldRequired();
			oFieldReq.AddControl(lkupCustomer, lblCustomer);
			if (!oFieldReq.CheckRequiredControls())
			{
				return false;
			}

			// The fields the equipment and meter group rules read (customer, dates, cycles, base rate, codes,
			// branch and division, the billing start dates kept only with their cycles) go over as the child
			// editors get them; the rest of the screen follows.
			UpdateContractClassForEquipmentAndMeterGroupUse();

			_oQContract.ContractNumber = txtContractMajor.Text;
			_oQContract.BillToID = lkupBillTo.ID;
			_oQContract.BillToAttn = _oAddress.Attention;
			_oQContract.BillToAddress = _oAddress.Street;
			_oQContract.BillToCity = _oAddress.City;
			_oQContract.BillToState = _oAddress.State;
			_oQContract.BillToZip = _oAddress.Zip;
			_oQContract.BillToCountry = _oAddress.Country;
			_oQContract.SyncBillToAddress = _oAddress.SyncWithSource;
			_oQContract.Description = txtDescription.Text;
			_oQContract.UseAlternateOvgBillTo = chkUseAlternateBillTo.Checked;
			_oQContract.ContractCodeID = lkupContractCode.ID;
			_oQContract.BillGroupID = lkupBillGroup.ID;
			_oQContract.SalesRepID = lkupSalesRep.ID;
			_oQContract.ReportGroupID = lkupReportGroup.ID;
			_oQContract.ContactID = lkupContact.ID;
			_oQContract.PONumber = txtPONumber.Text;
			_oQContract.TaxCodeID = lkupTaxCode.ID;
			_oQContract.Taxable = chkTaxable.Checked;
			_oQContract.TaxExemptCodeID = lkupTaxExemptCode.ID;
			_oQContract.AllowMeterEstimation = chkAllowMeterEstimation.Checked;
			_oQContract.GroupInvoices = chkGroupInvoices.Checked;
			_oQContract.PooledUsageLimit = chkPoolItemUsage.Checked;
			_oQContract.EnableAgentUsageAlert = chkEnableUsageAlert.Checked;
			// Index 0 counts the pre-billing lead in months, index 1 in days (as ObjectToScreen reads it).
			if (cboPreBill.SelectedIndex == 1)
			{
				_oQContract.BasePreBillingNoDays = (int)calcBasePreBilling.NumericValue;
				_oQContract.BasePreBillingNoMonths = 0;
			}
			else
			{
				_oQContract.BasePreBillingNoMonths = (int)calcBasePreBilling.NumericValue;
				_oQContract.BasePreBillingNoDays = 0;
			}
			_oQContract.Notes = txtNotes.Text;
			_oQContract.QContractStatusID = lkupStatus.ID;
			_oQContract.LeaseSchedule = txtLeaseSchedule.Text;
			_oQContract.JobID = lkupJob.ID;
			_oQContract.ChargeAccountID = lkupCustomerChargeAccount.ID;
			_oQContract.Bill = chkBill.Checked;
			_oQContract.Remarks = txtRemarks.Text;
			_oQContract.OneTimeRemark = txtOneTimeRemark.Text;
			_oQContract.ContractAdjCodeID = lkupAdjCode.ID;

			_oQContract.MiscChargeDescription = txtMiscChargeDescription.Text;
			_oQContract.MiscChargeQuantity = calcMiscChargeQuantity.NumericValue;
			_oQContract.MiscChargeRate = calcMiscChargeRate.NumericValue;
			_oQContract.MiscContinuous = rdoBillAlways.Checked;
			_oQContract.MiscChargeBillingEnabled = chkEnableBilling.Checked;
			// Indexes 0 to 2 are the flags 1 to 3 (base, overage, base and overage).
			if (cboBillWith.SelectedIndex >= 0)
			{
				_oQContract.MiscChargeBillCycleFlag = cboBillWith.SelectedIndex + 1;
			}
			if (rdoBillAlways.Checked)
			{
				_oQContract.BillFrequencyID = MiscChargeBillFrequencies.AlwaysBill;
			}
			else if (rdoBillOnlyOnce.Checked)
			{
				_oQContract.BillFrequencyID = MiscChargeBillFrequencies.OnceOnly;
			}

			_oQContract.TermID = lkupTerms.ID;
			_oQContract.ChargeMethodID = lkupChargeMethod.ID;
			_oQContract.Contact = txtContact.Text;
			_oQContract.Phone = txtPhone.Text;
			_oQContract.Fax = txtFax.Text;
			return true;
		}

		protected override bool ObjectSave()
		{
			string sMessage = "";
			if (!_oQContract.PrepareAndValidateNewEquipmentForSave(ref sMessage))
			{
				DGMessagebox.Show(sMessage, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			_iID = _oQContract.Save();
			GUIStateSave();
			return true;
		}

		protected override void ObjectPostSave()
		{
			_iIDLastAdded = _iID;
		}

		protected override bool EntityDelete()
		{
			if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToDeleteTheItemnameItemtext", Strings.StringGet(ME_NAME, "Record"), _oQContract.ContractNumber),
					Strings.StringGet(ME_NAME, "AreYouSure"), MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return false;
			}
			_oQContract.Delete(_iID);
			return true;
		}

		/// <summary>
		/// The equipment list's right-click menu: Update Item sets an item on the selected lines (UpdateItem, which
		/// offers the DQM device-item bulk update).
		/// </summary>
		private void lstEquipment_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button != MouseButtons.Right)
				{
					return;
				}
				PopupMenu oPopupMenu = new PopupMenu();
				oPopupMenu.Init(lstEquipment);
				oPopupMenu.AddPopUpItem(Strings.StringGet(ME_NAME, "UpdateItem"), "UpdateItem");
				if (oPopupMenu.ShowPopupMenuAndReturnKey(e.X, e.Y) == "UpdateItem")
				{
					UpdateItem();
				}
			}
			catch (Exception oException)
			{
				DG.Utils.ErrMod.DisplayError(oException);
			}
		}
	}
}
