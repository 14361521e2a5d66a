/*
 * Lets the user choose which tax reports to print for a batch. Init stores the parent form, mode
 * flag, filter and batch, then FormSetup reads the consumption tax type from the registry. On
 * Shown that type decides which option groups become visible, since the designer hides every
 * option and leaves only the buttons. cmdOK_Click then runs each checked report whose tax type
 * matches and hides the form with OK. Init must therefore run before the form is shown.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Resources;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.UI;

namespace eaAddIns
{
	public partial class frmPrintReports : DGFormBase, IFormEx
	{
		#region Local Members

		private const string ME_NAME = "frmPrintReports";
		private clsFormEXInterface _oFormEx;
		private string _sBatch = string.Empty;
		private string _sWhere = string.Empty;
		private bool _bQMode = true;
		private DGFormBase _frmParent;
		/// <summary>
		/// Set only by FormSetup; both the Shown handler and cmdOK_Click branch on it.
		/// </summary>
		private TaxConsumptionTypes _oTaxConsumptionType;
        			
		#endregion Local Members

		#region Constructor
		public frmPrintReports()
		{
			// This call is required by the designer.
			InitializeComponent();

			// Add any initialization after the InitializeComponent() call.
			Localize();
		}
		#endregion Constructor

		#region Event Handlers

		/// <summary>
		/// The two group-by radio buttons only apply to the exemptions report, so they are enabled
		/// only while that box is checked.
		/// </summary>
		private void chkSalesTaxExemptions_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				optGroupByTaxAuthority.Enabled = chkSalesTaxExemptions.Checked;
				optGroupByVendor.Enabled = chkSalesTaxExemptions.Checked;
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		#endregion

		#region Methods

		public void Init(
			DGFormBase frmParent, bool bQMode, string sWhere, string sBatch)
		{
			_bQMode = bQMode;
			_sWhere = sWhere;
			_sBatch = sBatch;
			_frmParent = frmParent;
			// Reads the tax type now, so the Shown handler and OK use the registry value as of
			// Init.
			FormSetup();
		}

		#region Interfaces
		public clsFormEXInterface Ex
		{
			get
			{
				// Created on first access; after FormTerminate clears it, the next access builds a
				// fresh instance.
				if (_oFormEx == null)
				{
					// Create interface if there isn't already one.
					_oFormEx = new clsFormEXInterface();
				}

				return _oFormEx;
			}
		}
		#endregion
		
		#region Form Events
		private void cmdCancel_Click(object eventSender, EventArgs eventArgs)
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

		private void cmdOK_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				// Passed by ref to every report call in turn; nothing here reads the returned
				// text.
				string sRetMessage = string.Empty; 
				if (_oTaxConsumptionType == TaxConsumptionTypes.SalesTax ||
					_oTaxConsumptionType == TaxConsumptionTypes.Both)
				{
					if (chkSalesTaxByAuthority.Checked)
					{
						CoMain.g_rptrpf.AR.SalesTaxByAuthority(_frmParent, _sBatch, _sWhere, _bQMode, RPF.CoRPReportDirect.ReportDestination.PrinterTemp, ref sRetMessage);
					}

					if (chkSalesTaxExemptions.Checked)
					{
						// Grouping argument: tax authority selected gives 0, otherwise vendor
						// gives 1.
						CoMain.g_rptrpf.AR.SalesTaxExemptions(_frmParent, _sBatch, _sWhere, _bQMode, (optGroupByTaxAuthority.Checked ? 0 : 1), RPF.CoRPReportDirect.ReportDestination.PrinterTemp, ref sRetMessage);
					}
				}

				// With Both, this block runs after the sales tax block, so up to four reports can
				// print in one click.
				if (_oTaxConsumptionType == TaxConsumptionTypes.VAT ||
					_oTaxConsumptionType == TaxConsumptionTypes.Both)
				{
					if (chkVatSummaryByTxnType.Checked)
					{
						CoMain.g_rptrpf.AP.VatSummaryByTxnType(_frmParent, _sBatch, _sWhere, _bQMode, RPF.CoRPReportDirect.ReportDestination.PrinterTemp, ref sRetMessage);
					}

					if (chkVatSummaryByRate.Checked)
					{
						CoMain.g_rptrpf.AP.VatSummaryByRate(_frmParent, _sBatch, _sWhere, _bQMode, RPF.CoRPReportDirect.ReportDestination.PrinterTemp, ref sRetMessage);
					}
				}

				// Runs even when no box was checked, so the dialog closes with OK after printing
				// nothing.
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void FormTerminate()
		{
			if (_oFormEx != null)
			{
				// Clear interface
				_oFormEx.Clear();
				_oFormEx = null;
			}
		}

		#endregion

		#region Expermental

		[DebuggerStepThrough]
		private void Localize()
		{
			// There is no catch, so a localization failure reaches the constructor. The finally
			// still commits whatever was set between init and commit.
			try
			{
				DG.Resources.Global.LocalizeInit(
					ME_NAME, this);

				chkSalesTaxExemptions.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "SalesTaxExemptions", chkSalesTaxExemptions);
				chkSalesTaxByAuthority.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "SalesTaxByAuthority", chkSalesTaxByAuthority);
				optGroupByTaxAuthority.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "GroupByTaxAuthority", optGroupByTaxAuthority);
				optGroupByVendor.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "GroupByVendor", optGroupByVendor);

				Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "PrintReports", this, Ops.NoMnemonic);
				cmdCancel.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "Cancel", cmdCancel, Ops.NoMnemonic);
				cmdOK.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "OK", cmdOK, Ops.NoMnemonic);

				chkVatSummaryByTxnType.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "VatSummaryByTransactionType", chkVatSummaryByTxnType);
				chkVatSummaryByRate.Text = DG.Resources.Strings.ControlStringGet(
					ME_NAME, "VatSummaryByRate", chkVatSummaryByRate);
			}
			finally
			{
				DG.Resources.Global.LocalizeCommit(this);
			}
		}
		#endregion Expermental

		public override void FormInitOnce()
		{
		}

		public void FormSetup()
		{
			// The stored integer is cast straight to the enum. A value matching no case hits the
			// default branch on Shown, so no options appear and OK prints nothing.
			_oTaxConsumptionType = (TaxConsumptionTypes)Core.GetRegValueEZInt(
				Core.REG_SUBKEY_ENUM.eAddIns, "ConsumptionTaxType");
		}

        private void SetUpForSalesTax()
        {
            chkSalesTaxExemptions.Visible = true;
            optGroupByVendor.Visible = true;
            optGroupByTaxAuthority.Visible = true;
            chkSalesTaxByAuthority.Visible = true;

			chkSalesTaxByAuthority.Checked = true;
			// Setting Checked raises CheckedChanged, which enables the two group-by radio buttons.
			chkSalesTaxExemptions.Checked = true;

			// The VAT rows (up to the button row) are changed to AUTO SIZE
			// for proper screen layout.
			for (int nRowStyle = 4;
				 nRowStyle < tableLayoutPanel3.RowStyles.Count - 1;
				 nRowStyle++)
			{
				// With seven rows this touches rows 4 and 5, the VAT rows. Auto sizing lets the
				// hidden rows collapse instead of keeping their fixed 23-pixel height; the button
				// row stays as it is.
				tableLayoutPanel3.RowStyles[nRowStyle].SizeType = SizeType.AutoSize;
			}
        }

		private void SetUpForVAT()
		{
			chkVatSummaryByTxnType.Visible = true;
			chkVatSummaryByRate.Visible = true;

			// The sales tax rows are changed to AUTO SIZE for proper
			// screen layout.
			for (int nRowStyle = 0;
				 nRowStyle < 4;
				 nRowStyle++)
			{
				// Rows 0 to 3 hold the sales tax controls. With Both, this follows
				// SetUpForSalesTax, so all option rows end up auto sized.
				tableLayoutPanel3.RowStyles[nRowStyle].SizeType = SizeType.AutoSize;
			}
		}

		private void frmPrintReports_Shown(object sender, EventArgs e)
		{
			try
			{
				switch(_oTaxConsumptionType)
				{
					case TaxConsumptionTypes.NoConsumptionTax:
						break;
					case TaxConsumptionTypes.SalesTax:
						SetUpForSalesTax();
						break;
					case TaxConsumptionTypes.VAT:
						SetUpForVAT();
						break;
					case TaxConsumptionTypes.Both:
						SetUpForSalesTax();
						SetUpForVAT();
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}
		#endregion

		private void frmPrintReports_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so keys released in child controls also reach this help hook.
			HelpSystem.CaptureAppKeys(sender, e,
				HelpSystem.ContextIDs.PrintReports);
		}


	}
}
