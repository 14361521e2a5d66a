/*
 * Init copies the contract's OvgBillTo fields into the lookups, checkboxes and a private address
 * object, and EnableControls enables the editable fields only while the use-alternate box is
 * checked. Choosing a customer in the bill-to lookup refills the address, terms and charge method
 * from that customer and clears the charge account. OK checks the required fields, writes every
 * field back to the contract, fills the two display-name properties and hides the form with
 * DialogResult.OK. Init has to run before OK is pressed, because cmdOK_Click writes to the
 * contract Init stores.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.DB.Utils;
using DG.EA.BL;
using DG.EA.UI;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;

namespace eaAddIns
{
	/// <summary>
	/// The alternate bill-to of a quoted contract's overage invoices (frmSCQContractEdit's "..." button): the
	/// customer billed, its address, terms, charge method and account, tax settings and report group. It
	/// edits the OvgBillTo fields of the contract directly; Cancel leaves them as they were.
	/// </summary>
	public class frmSCQContractEdit_AlternateBillTo : DGFormBase, IFormEx
	{
		private const string ME_NAME = "frmSCQContractEdit_AlternateBillTo";
		private clsFormEXInterface _oFormEx;
		private CoSCQContract _oQContract;
		private bool _bReqTaxCode;
		/// <summary>
		/// Set only in cmdOK_Click, so after Cancel both names still read "".
		/// </summary>
		private string _sAlternateBillToName = "";
		private string _sReportDefinitionGroup = "";

		private DGCheckBox chkUseAlternateBillTo;
		private DGLabel lblBillTo, lblAddress, lblTerms, lblChargeMethod, lblChargeAccount, lblTaxCode, lblTaxExemptCode, lblReportGroup;
		private DGLookup lkupBillTo, lkupTerms, lkupChargeMethod, lkupChargeAccount, lkupTaxCode, lkupTaxExemptCode, lkupReportGroup;
		private DGCheckBox chkTaxable, chkUseIndividualTaxCodes;
		private DGButton cmdOK, cmdCancel;
		/// <summary>
		/// Holds the address between Init, the bill-to lookup and OK; lblAddress only displays it.
		/// Name is set only when a bill-to is chosen and is never written to the contract.
		/// </summary>
		private CoAddress _oAddress = new CoAddress();

		public frmSCQContractEdit_AlternateBillTo()
		{
			InitializeComponent();
		}

		public override DGFormBase NewInstance { get { return new frmSCQContractEdit_AlternateBillTo(); } }

		public clsFormEXInterface Ex
		{
			// Created on first use, so the LookupsHelper calls in Init are what create it.
			get
			{
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(100001);
				}
				return _oFormEx;
			}
		}

		/// <summary>The alternate bill-to's code and name after OK ("" when none).</summary>
		public string AlternateBillToName { get { return _sAlternateBillToName; } }

		/// <summary>The alternate report group's name after OK ("" when none).</summary>
		public string ReportDefinitionGroup { get { return _sReportDefinitionGroup; } }

		/// <summary>
		/// bReqTaxCode marks the tax code as required, and cmdOK_Click enforces that only while the
		/// alternate bill-to is in use.
		/// </summary>
		public void Init(frmSCQContractEdit frmParent, CoSCQContract oQContract, bool bReqTaxCode, bool bSumIndividualBaseRates)
		{
			_oQContract = oQContract;
			_bReqTaxCode = bReqTaxCode;

			Ex.LookupsHelper.Init(this);
			Ex.LookupsHelper.AddLookupControl(lkupBillTo, "AR_CUSTOMER_BILLTO_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupTerms, "SH_TERM_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupChargeMethod, "AR_CHARGE_METHODS", false);
			Ex.LookupsHelper.AddLookupControl(lkupChargeAccount, "AR_CHARGE_ACCOUNTS", false);
			Ex.LookupsHelper.AddLookupControl(lkupTaxCode, "SH_TAXCODE_ACTIVE", false);
			Ex.LookupsHelper.AddLookupControl(lkupTaxExemptCode, "SH_TAX_EXEMPT_CODE_ACTIVE", true);
			Ex.LookupsHelper.AddLookupControl(lkupReportGroup, "SH_REPORT_GROUPS", false);

			// CheckedChanged fires only when this value actually changes, so EnableControls may
			// not run here.
			chkUseAlternateBillTo.Checked = _oQContract.UseAlternateOvgBillTo;
			lkupBillTo.ID = _oQContract.OvgBillToID;
			_oAddress.Attention = _oQContract.OvgBillToAttn;
			_oAddress.Street = _oQContract.OvgBillToAddress;
			_oAddress.City = _oQContract.OvgBillToCity;
			_oAddress.State = _oQContract.OvgBillToState;
			_oAddress.Zip = _oQContract.OvgBillToZip;
			_oAddress.Country = _oQContract.OvgBillToCountry;
			_oAddress.SyncWithSource = _oQContract.SyncOvgBillToAddress;
			lblAddress.Text = _oAddress.StdAttnAddress;
			lkupTerms.ID = _oQContract.OvgBillToTermID;
			lkupChargeMethod.ID = _oQContract.OvgBillToChargeMethodID;
			lkupChargeAccount.ID = _oQContract.OvgBillToChargeAccountID;
			lkupTaxCode.ID = _oQContract.OvgBillToTaxCodeID;
			chkTaxable.Checked = _oQContract.OvgBillToTaxable;
			lkupTaxExemptCode.ID = _oQContract.OvgBillToTaxExemptCodeID;
			chkUseIndividualTaxCodes.Checked = _oQContract.OvgBillToUseIndividualTaxCodes;
			// Equipment tax codes exist only when the equipment base rates are summed.
			chkUseIndividualTaxCodes.Enabled = bSumIndividualBaseRates;
			lkupReportGroup.ID = _oQContract.OvgBillToReportDefinitionGroupID;
			lblTaxCode.Required = _bReqTaxCode;
			// Runs after every value is loaded, so the enabled states match the contract even when
			// setting chkUseAlternateBillTo.Checked changed nothing and raised no event.
			EnableControls();
		}

		private void EnableControls()
		{
			// Unchecked disables all seven controls and the exempt code. Checked and taxable
			// leaves only the exempt code disabled. Checked and not taxable enables it as well.
			// chkUseIndividualTaxCodes is left out, so only Init sets its state.
			bool bUse = chkUseAlternateBillTo.Checked;
			foreach (Control c in new Control[] { lkupBillTo, lkupTerms, lkupChargeMethod, lkupChargeAccount, lkupTaxCode, chkTaxable, lkupReportGroup })
			{
				c.Enabled = bUse;
			}
			lkupTaxExemptCode.Enabled = bUse && !chkTaxable.Checked;
			// This only marks the label; the actual check happens in cmdOK_Click.
			lblBillTo.Required = bUse;
		}

		private void lkupBillTo_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				if (lkupBillTo.ID != Basic.IDNull)
				{
					// The bill-to's address, terms and charge method become the defaults.
					_oAddress.Name = lkupBillTo.GetFieldValueString("CustomerName");
					_oAddress.Attention = lkupBillTo.GetFieldValueString("Attn");
					_oAddress.Street = lkupBillTo.GetFieldValueString("Address");
					_oAddress.City = lkupBillTo.GetFieldValueString("City");
					_oAddress.State = lkupBillTo.GetFieldValueString("State");
					_oAddress.Zip = lkupBillTo.GetFieldValueString("Zip");
					_oAddress.Country = lkupBillTo.GetFieldValueString("Country");
					_oAddress.SyncWithSource = true;
					lkupTerms.ID = lkupBillTo.GetFieldValueIntNz("TermID");
					lkupChargeMethod.ID = lkupBillTo.GetFieldValueIntNz("ChargeMethodID");
					lblAddress.Text = _oAddress.StdAttnAddress;
				}
				else
				{
					lblAddress.Text = "";
				}
				// Runs in both branches, so any change of bill-to, including clearing it, drops
				// the chosen charge account.
				lkupChargeAccount.ID = Basic.IDNull;
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				CFieldRequired oFieldReq = new CFieldRequired();
				// With the box unchecked nothing is required, so OK succeeds even with no bill-to.
				if (chkUseAlternateBillTo.Checked)
				{
					oFieldReq.AddControl(lkupBillTo, lblBillTo);
					if (_bReqTaxCode)
					{
						oFieldReq.AddControl(lkupTaxCode, lblTaxCode);
					}
				}
				if (!oFieldReq.CheckRequiredControls())
				{
					return;
				}

				// Every field is written even when the alternate bill-to is off, so the values
				// loaded in Init are kept.
				_oQContract.UseAlternateOvgBillTo = chkUseAlternateBillTo.Checked;
				_oQContract.OvgBillToID = lkupBillTo.ID;
				_oQContract.OvgBillToAttn = _oAddress.Attention;
				_oQContract.OvgBillToAddress = _oAddress.Street;
				_oQContract.OvgBillToCity = _oAddress.City;
				_oQContract.OvgBillToState = _oAddress.State;
				_oQContract.OvgBillToZip = _oAddress.Zip;
				_oQContract.OvgBillToCountry = _oAddress.Country;
				_oQContract.SyncOvgBillToAddress = _oAddress.SyncWithSource;
				_oQContract.OvgBillToTermID = lkupTerms.ID;
				_oQContract.OvgBillToChargeMethodID = lkupChargeMethod.ID;
				_oQContract.OvgBillToChargeAccountID = lkupChargeAccount.ID;
				_oQContract.OvgBillToTaxCodeID = lkupTaxCode.ID;
				_oQContract.OvgBillToTaxable = chkTaxable.Checked;
				// A taxable setup stores IDNull as its exempt code, whatever the disabled lookup
				// still holds.
				_oQContract.OvgBillToTaxExemptCodeID = chkTaxable.Checked ? Basic.IDNull : lkupTaxExemptCode.ID;
				_oQContract.OvgBillToUseIndividualTaxCodes = chkUseIndividualTaxCodes.Checked;
				_oQContract.OvgBillToReportDefinitionGroupID = lkupReportGroup.ID;

				// For example, a chosen customer gives its code and description from CoARCustomer,
				// while IDNull gives "". Report groups work the same way.
				_sAlternateBillToName = lkupBillTo.ID != Basic.IDNull ? new CoARCustomer().GetCodeAndDescription(lkupBillTo.ID) : "";
				_sReportDefinitionGroup = lkupReportGroup.ID != Basic.IDNull ? new CoSHReportGroup().GetCodeAndDescription(lkupReportGroup.ID) : "";
				// The form is hidden rather than closed, so the caller can still read
				// AlternateBillToName and ReportDefinitionGroup.
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// Nothing is copied to _oQContract on this path.
			FormManager.FormHide(this, DialogResult.Cancel);
		}

		private void InitializeComponent()
		{
			var tbl = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Location = new Point(12, 12), Name = "tblMain" };
			var pnlButtons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			chkUseAlternateBillTo = new DGCheckBox { Name = "chkUseAlternateBillTo", Text = "Use alternate bill-to for overage", AutoSize = true };
			lblBillTo = new DGLabel { Name = "lblBillTo", Text = "Bill to:", AutoSize = true, Anchor = AnchorStyles.Left };
			lblAddress = new DGLabel { Name = "lblAddress", Text = "", AutoSize = false, Size = new Size(260, 52) };
			lblTerms = new DGLabel { Name = "lblTerms", Text = "Terms:", AutoSize = true, Anchor = AnchorStyles.Left };
			lblChargeMethod = new DGLabel { Name = "lblChargeMethod", Text = "Charge method:", AutoSize = true, Anchor = AnchorStyles.Left };
			lblChargeAccount = new DGLabel { Name = "lblChargeAccount", Text = "Card to bill:", AutoSize = true, Anchor = AnchorStyles.Left };
			lblTaxCode = new DGLabel { Name = "lblTaxCode", Text = "Tax code:", AutoSize = true, Anchor = AnchorStyles.Left };
			lblTaxExemptCode = new DGLabel { Name = "lblTaxExemptCode", Text = "Exempt code:", AutoSize = true, Anchor = AnchorStyles.Left };
			lblReportGroup = new DGLabel { Name = "lblReportGroup", Text = "Report group:", AutoSize = true, Anchor = AnchorStyles.Left };
			lkupBillTo = new DGLookup { Name = "lkupBillTo", Size = new Size(220, 21) };
			lkupTerms = new DGLookup { Name = "lkupTerms", Size = new Size(220, 21) };
			lkupChargeMethod = new DGLookup { Name = "lkupChargeMethod", Size = new Size(220, 21) };
			lkupChargeAccount = new DGLookup { Name = "lkupChargeAccount", Size = new Size(220, 21) };
			lkupTaxCode = new DGLookup { Name = "lkupTaxCode", Size = new Size(220, 21) };
			lkupTaxExemptCode = new DGLookup { Name = "lkupTaxExemptCode", Size = new Size(220, 21) };
			lkupReportGroup = new DGLookup { Name = "lkupReportGroup", Size = new Size(220, 21) };
			chkTaxable = new DGCheckBox { Name = "chkTaxable", Text = "Taxable", AutoSize = true };
			chkUseIndividualTaxCodes = new DGCheckBox { Name = "chkUseIndividualTaxCodes", Text = "Use equipment tax codes", AutoSize = true };
			cmdOK = new DGButton { Name = "cmdOK", Text = "OK" };
			cmdCancel = new DGButton { Name = "cmdCancel", Text = "Cancel" };
			chkUseAlternateBillTo.CheckedChanged += (s, e) => EnableControls();
			chkTaxable.CheckedChanged += (s, e) => EnableControls();
			lkupBillTo.LookupID += lkupBillTo_LookupID;
			cmdOK.Click += cmdOK_Click;
			cmdCancel.Click += cmdCancel_Click;
			pnlButtons.Controls.AddRange(new Control[] { cmdCancel, cmdOK });
			tbl.Controls.Add(chkUseAlternateBillTo, 0, 0);
			tbl.SetColumnSpan(chkUseAlternateBillTo, 2);
			int iRow = 1;
			foreach (var pair in new Control[][] {
				new Control[] { lblBillTo, lkupBillTo }, new Control[] { new Label { AutoSize = true }, lblAddress },
				new Control[] { lblTerms, lkupTerms }, new Control[] { lblChargeMethod, lkupChargeMethod },
				new Control[] { lblChargeAccount, lkupChargeAccount }, new Control[] { lblTaxCode, lkupTaxCode },
				new Control[] { chkTaxable, chkUseIndividualTaxCodes }, new Control[] { lblTaxExemptCode, lkupTaxExemptCode },
				new Control[] { lblReportGroup, lkupReportGroup } })
			{
				tbl.Controls.Add(pair[0], 0, iRow);
				tbl.Controls.Add(pair[1], 1, iRow);
				iRow++;
			}
			tbl.Controls.Add(pnlButtons, 0, iRow);
			tbl.SetColumnSpan(pnlButtons, 2);
			Controls.Add(tbl);
			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = ME_NAME;
			Text = "Alternate Bill-To";
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
