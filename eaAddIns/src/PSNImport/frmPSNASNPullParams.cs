/*
 * Dialog that collects a vendor choice and a from/to date range, then closes with OK or Cancel for
 * the caller to read. The all-vendors box starts checked, which keeps the vendor lookup disabled.
 * Clearing the box enables the lookup and marks its label as required. OK hides the form only when
 * validation passes, and validation asks for a vendor only while the box is clear. On load, the
 * lookup is bound through the Ex helper.
 */
using System;
using System.Windows.Forms;

using DG.Controls;
using DG.Utils;
using DG.Utils.UI;
using DG.EA.UI;

namespace eaAddIns.PSNImport
{
	public partial class frmPSNASNPullParams : DGFormBase, IFormEx
	{
		private const string ME_NAME = nameof(frmPSNASNPullParams);

		private clsFormEXInterface _oFormEx;

		#region Constructor

		public frmPSNASNPullParams() : base()
		{
			InitializeComponent();

			Localize();
		}
		#endregion


		public clsFormEXInterface Ex
		{
			get
			{
				// The helper is built on first access and reused after that, so the Load handler
				// and any other callers share one instance.
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(0);
				}
				return _oFormEx;
			}
		}

		private void Localize()
		{
			try
			{
				DG.Resources.Global.LocalizeInit(ME_NAME, this);

				chkAllVendors.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "AllPSNVendors", chkAllVendors);
				lblVendor.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Vendor", lblVendor, DG.Resources.Ops.Colon);
				lblFromDate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "FromDate", lblFromDate, DG.Resources.Ops.Colon);
				lblToDate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ToDate", lblToDate, DG.Resources.Ops.Colon);

				cmdOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", cmdOK, DG.Resources.Ops.Brackets);
				cmdCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, DG.Resources.Ops.Brackets);
			}
			finally
			{
				// This sits in finally so the commit still runs if a string lookup throws.
				DG.Resources.Global.LocalizeCommit(this);
			}
		}

		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				// If validation fails, the form stays open.
				if (ValidateScreen())
				{
					FormManager.FormHide(this, DialogResult.OK);
				}
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private bool ValidateScreen()
		{
			// With all vendors selected, no vendor is needed, so the required check is skipped.
			if (!chkAllVendors.Checked)
			{
				CFieldRequired oReqFields = new CFieldRequired();
				oReqFields.AddControl(lkupVendors, lblVendor);

				if (!oReqFields.CheckRequiredControls())
					return false;
			}

			return true;
		}

		private void chkAllVendors_CheckedChanged(object sender, EventArgs e)
		{
			lblVendor.Required = !chkAllVendors.Checked;
			lkupVendors.Enabled = !chkAllVendors.Checked;
		}

		private void frmPSNASNPullParams_Load(object sender, EventArgs e)
		{
			Ex.LookupsHelper.Init(this);
			Ex.LookupsHelper.AddLookupControl(lkupVendors, "AP_PSN_VENDORS", false);
		}
	}
}
