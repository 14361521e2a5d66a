/*
 * Shows and saves the sales tax options kept in the add-in registry subkey. The constructor builds
 * and localizes the controls, and Init then runs FormSetup, which loads stored values under the
 * _bLoading guard. The radio-button handlers raise _bDeleteQueue once the user changes the payment
 * method or the cut-off method. cmdOK_Click checks the required fields and writes every setting
 * back. If the flag is set, it then empties the three queue tables before hiding the form with an
 * OK result.
 */
using System;
using System.Windows.Forms;

namespace eaAddIns
{
    internal partial class frmARSalesTaxOptions : DG.Utils.UI.DGFormEntity, DG.EA.UI.IFormEx
    {
        /// <summary>
        /// Key for resource string lookups in Localize and in the warning message of
        /// CutOffMethodChanged.
        /// </summary>
        private const string ME_NAME = "frmARSalesTaxOptions";
        /// <summary>
        /// Created lazily by Ex and released by FormTerminate.
        /// </summary>
        private DG.EA.UI.clsFormEXInterface _oFormEx;
        /// <summary>
        /// True while FormSetup assigns check states, so the CheckedChanged events those
        /// assignments raise are not treated as user edits.
        /// </summary>
        private bool _bLoading;
        /// <summary>
        /// Set by a user change of payment or cut-off method, telling cmdOK_Click to clear the
        /// queue tables; each FormSetup call resets it to false.
        /// </summary>
        private bool _bDeleteQueue;
        public Label[] lblReq = new Label[2];

        public frmARSalesTaxOptions()
        {
            // InitializeComponent must run first, because Localize overwrites the Text of the
            // controls it creates.
            InitializeComponent();
            Localize();
        }

        public void Init(DG.Utils.UI.DGFormBase frmParent)
        {
            // Init must be called before the form is used, because FormSetup reads the database
            // and registry and registers lookups through Ex.
            _frmParent = frmParent;
            FormSetup();
        }

        public DG.EA.UI.clsFormEXInterface Ex
        {
            get
            {
                // Built once and tied to this form's identifier; later calls return the same
                // instance until FormTerminate clears it.
                if (_oFormEx == null)
                {
                    _oFormEx = new DG.EA.UI.clsFormEXInterface();
                    _oFormEx.Init(CoConsts.SH_IO_frmARSalesTaxOptions);
                }
                return _oFormEx;
            }
        }

        private void cmdCancel_Click(object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Hides the form without writing any setting; an exception is shown to the user
                // instead of propagating.
                DG.Utils.UI.FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch (Exception ex)
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        private void cmdOK_Click(object eventSender, EventArgs eventArgs)
        {
            try
            {
                DG.Utils.UI.CFieldRequired required = new DG.Utils.UI.CFieldRequired();
                required.AddControl(txtVendorInvoice, lblVendorInvoice);
                required.AddControl(txtDescription, lblDescription);
                required.AddControl(lkupAdjAccount, lblAdjAccount);
                required.AddControl(lkupBranch, lblBranch);
                required.AddControl(lkupDivisions, lblDivision);
                // The department lookup is checked only when its label is marked required, unlike
                // the other four controls.
                if (lblDepartment.Required)
                {
                    required.AddControl(lkupDept, lblDepartment);
                }
                // If any registered control is empty, nothing is saved and the dialog stays open.
                if (!required.CheckRequiredControls())
                {
                    return;
                }

                DG.DB.Utils.Core.SetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjGLID", lkupAdjAccount.ID);
                DG.DB.Utils.Core.SetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjBranchID", lkupBranch.ID);
                DG.DB.Utils.Core.SetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDeptID", lkupDept.ID);
                DG.DB.Utils.Core.SetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDivisionID", lkupDivisions.ID);
                // Cash-based is stored as the inverse of the accrual option, not read from
                // optCashBased.
                DG.DB.Utils.Core.SetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxMethodIsCashBased", !optAccrualBased.Checked);
                // Stored true only when cash based and the box is checked. For example, accrual
                // chosen with the box still checked stores false.
                DG.DB.Utils.Core.SetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCashBasedIngorePartialPayments", !optAccrualBased.Checked & chkCashBasedIngorePartialPayments.Checked);
                DG.DB.Utils.Core.SetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxDefaultDescription", txtDescription.Text);
                DG.DB.Utils.Core.SetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxDefaultVendorInvoiceNumber", txtVendorInvoice.Text);
                DG.DB.Utils.Core.SetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCycles", optTaxCycles.Checked);

                // Runs after all registry writes, so if the delete throws, the new settings are
                // already saved, the error is shown and the form stays open. The detail tables are
                // deleted before the voucher table in one batch.
                if (_bDeleteQueue)
                {
                    DG.DB.Connection.Execute("DELETE FROM APQVoucherARTaxDetails DELETE FROM APQVoucherDetails DELETE FROM APQVouchers");
                }
                DG.Utils.UI.FormManager.FormHide(this, DialogResult.OK);
            }
            catch (Exception ex)
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }

        /// <summary>
        /// Drops the parent reference and clears the helper; a later Ex access builds a fresh one.
        /// </summary>
        private void FormTerminate()
        {
            _frmParent = null;
            if (_oFormEx != null)
            {
                _oFormEx.Clear();
                _oFormEx = null;
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void Localize()
        {
            try
            {
                // LocalizeCommit sits in finally, so the commit always runs after LocalizeInit,
                // even if a string lookup throws.
                DG.Resources.Global.LocalizeInit(ME_NAME, this);
                lblVendorInvoice.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "VendorInvoice", lblVendorInvoice, DG.Resources.Ops.AddColon);
                lblDescription.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Description", lblDescription, DG.Resources.Ops.AddColon);
                this.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Options", this, DG.Resources.Ops.NoColon);
                cmdCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, DG.Resources.Ops.NoColon);
                optAccrualBased.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "AccrualBased", optAccrualBased);
                optCashBased.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CashBased", optCashBased);
                cmdOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", cmdOK, DG.Resources.Ops.NoColon);
                lblTaxPaymentMethod.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "TaxPaymentMethod", lblTaxPaymentMethod, DG.Resources.Ops.NoColon);
                lblVendorInvoiceInformation.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "VendorInvoiceInformation", lblVendorInvoiceInformation, DG.Resources.Ops.NoColon);
                lblTaxAdjustments.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Taxadjustment", lblTaxAdjustments, DG.Resources.Ops.NoColon);
                lblDepartment.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Department", lblDepartment);
                lblBranch.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Branch", lblBranch);
                lblDivision.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Division", lblDivision);
                lblAdjAccount.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Account", lblAdjAccount);
                chkCashBasedIngorePartialPayments.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "DoNotPayTaxesForPartiallyPaidInvoices", chkCashBasedIngorePartialPayments);
                optDatePeriod.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ByDateOrPeriod", optDatePeriod);
                optTaxCycles.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "TaxCycles", optTaxCycles);
            }
            finally
            {
                DG.Resources.Global.LocalizeCommit(this);
            }
        }

        public override void FormInitOnce()
        {
        }

        public void FormSetup()
        {
            // Both flags are set before any control changes, so the handlers triggered below
            // neither mark the queue nor show the warning.
            _bLoading = true;
            _bDeleteQueue = false;

            // When any tax detail rows exist, the payment-method radios and the partial-payment
            // box are disabled, and the stored method cannot be changed here.
            if (DG.DB.Connection.GetSingleDBValueNZInt("COUNT(*)", "APVoucherARTaxDetails", "") != 0)
            {
                optAccrualBased.Enabled = false;
                optCashBased.Enabled = false;
                chkCashBasedIngorePartialPayments.Enabled = false;
            }

            txtDescription.Text = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxDefaultDescription");
            txtVendorInvoice.Text = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxDefaultVendorInvoiceNumber");

            // Lookups are registered before their IDs are assigned from the registry.
            Ex.LookupsHelper.Init(this);
            Ex.LookupsHelper.AddLookupControl(lkupAdjAccount, "GL_ACCOUNTS_ACTIVE", false);
            Ex.LookupsHelper.AddLookupControl(lkupBranch, "GL_BRANCHES", false);
            Ex.LookupsHelper.AddLookupControl(lkupDept, "GL_DEPT_ACTIVE", false);
            Ex.LookupsHelper.AddLookupControl(lkupDivisions, "GL_DIVISIONS_ACTIVE", false);

            lkupAdjAccount.ID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjGLID");
            lkupBranch.ID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjBranchID");
            lkupDept.ID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDeptID");
            lkupDivisions.ID = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjDivisionID");

            // Each radio pair is set from one stored bool, the second as its negation. Setting
            // them raises CheckedChanged, which recomputes the checkbox's Enabled state.
            optCashBased.Checked = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxMethodIsCashBased");
            optAccrualBased.Checked = !optCashBased.Checked;
            chkCashBasedIngorePartialPayments.Checked = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCashBasedIngorePartialPayments");
            optTaxCycles.Checked = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCycles");
            optDatePeriod.Checked = !optTaxCycles.Checked;

            // From here on, any check change counts as a user edit.
            _bLoading = false;
        }

        private void optAccrualBased_CheckedChanged(object sender, EventArgs e)
        {
            if (!_bLoading)
            {
                // A single switch fires this handler and optCashBased_CheckedChanged (one
                // unchecks, one checks); both only set the flag.
                _bDeleteQueue = true;
            }
            // The checkbox is usable only when cash based is chosen and that option is enabled.
            // This keeps it disabled when FormSetup locked the method because tax details exist.
            chkCashBasedIngorePartialPayments.Enabled = optCashBased.Checked && optCashBased.Enabled;
        }

        private void optCashBased_CheckedChanged(object sender, EventArgs e)
        {
            if (!_bLoading)
            {
                _bDeleteQueue = true;
            }
            // Same rule as the accrual handler, so the result does not depend on which of the
            // pair's events fires last.
            chkCashBasedIngorePartialPayments.Enabled = optCashBased.Checked && optCashBased.Enabled;
        }

        private void optDatePeriod_CheckedChanged(object sender, EventArgs e)
        {
            CutOffMethodChanged();
        }

        private void optTaxCycles_CheckedChanged(object sender, EventArgs e)
        {
            CutOffMethodChanged();
        }

        private void CutOffMethodChanged()
        {
            // The warning appears at most once per session and not at all if a payment-method
            // change already set the flag. Switching options fires both handlers, and the second
            // call sees the flag already set.
            if (!_bLoading && !_bDeleteQueue)
            {
                DG.Utils.UI.DGMessagebox.Show(DG.Resources.Strings.MessageStringGet(ME_NAME, "CauseDeleteTaxUtilityQue", new object[0]), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                _bDeleteQueue = true;
            }
        }

        private void frmARSalesTaxOptions_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so key releases in any child control reach here and go to the help
            // system with this form's context ID.
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.ARSalesTaxOptions);
        }
    }
}
