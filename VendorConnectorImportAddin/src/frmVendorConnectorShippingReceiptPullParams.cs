/*
 * A fixed dialog built in code that collects a vendor choice and a date range for one export
 * module. The constructor places the controls, wires their events and localizes the text. On Load,
 * the vendor lookup is registered through Ex and limited to vendors of that module. Unchecking All
 * Vendors enables the lookup and marks its label required. OK closes the dialog only when All
 * Vendors is checked or the required check on the lookup passes.
 */
using System;
using System.Windows.Forms;

using DG.Controls;
using DG.Utils;
using DG.Utils.UI;
using DG.EA.UI;

namespace VendorConnectorImportAddin {
    /// <summary>
    /// Which vendors of the export module and which dates to pull shipping receipts or invoices for
    /// (006's frmPSNASNPullParams does the same for the PSN module).
    /// </summary>
    public class frmVendorConnectorShippingReceiptPullParams : DGFormBase, IFormEx {
        private const string ME_NAME = nameof(frmVendorConnectorShippingReceiptPullParams);
        /// <summary>
        /// The export module id, used on Load to constrain the vendor lookup.
        /// </summary>
        private readonly int _iExportModuleID;
        /// <summary>
        /// Created on first use by the Ex property.
        /// </summary>
        private clsFormEXInterface _oFormEx;

        /// <summary>
        /// Starts checked, which is why lkupVendors starts disabled. The two stay in step
        /// afterwards only through the CheckedChanged handler.
        /// </summary>
        public DGCheckBox chkAllVendors = new DGCheckBox { Name = "chkAllVendors", Checked = true, AutoSize = true, Location = new System.Drawing.Point(12, 12) };
        public DGLabel lblVendor = new DGLabel { Name = "lblVendor", AutoSize = true, Location = new System.Drawing.Point(12, 40) };
        public DGLookup lkupVendors = new DGLookup { Name = "lkupVendors", Enabled = false, Location = new System.Drawing.Point(85, 37), Size = new System.Drawing.Size(220, 20) };
        public DGLabel lblFromDate = new DGLabel { Name = "lblFromDate", AutoSize = true, Location = new System.Drawing.Point(12, 68) };
        public DGDateTimePicker dtpFromDate = new DGDateTimePicker { Name = "dtpFromDate", Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(85, 65), Size = new System.Drawing.Size(100, 20) };
        public DGLabel lblToDate = new DGLabel { Name = "lblToDate", AutoSize = true, Location = new System.Drawing.Point(12, 94) };
        public DGDateTimePicker dtpToDate = new DGDateTimePicker { Name = "dtpToDate", Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(85, 91), Size = new System.Drawing.Size(100, 20) };
        public DGButton cmdOK = new DGButton { Name = "cmdOK", Location = new System.Drawing.Point(149, 125) };
        public DGButton cmdCancel = new DGButton { Name = "cmdCancel", Location = new System.Drawing.Point(230, 125) };

        public frmVendorConnectorShippingReceiptPullParams(int iExportModuleID) {
            _iExportModuleID = iExportModuleID;
            this.Name = ME_NAME;
            this.ClientSize = new System.Drawing.Size(320, 160);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.AddRange(new Control[] { chkAllVendors, lblVendor, lkupVendors, lblFromDate, dtpFromDate, lblToDate, dtpToDate, cmdOK, cmdCancel });
            this.AcceptButton = cmdOK;
            this.CancelButton = cmdCancel;
            // Keeps the lookup enabled and its label required exactly when All Vendors is
            // unchecked. The handler runs only on a change, so the starting state comes from the
            // field initializers.
            chkAllVendors.CheckedChanged += (s, e) => { lblVendor.Required = !chkAllVendors.Checked; lkupVendors.Enabled = !chkAllVendors.Checked; };
            // With All Vendors checked the lookup is not validated at all. Otherwise a failed
            // ValidateScreen leaves the dialog open.
            cmdOK.Click += (s, e) => { if (chkAllVendors.Checked || ValidateScreen()) FormManager.FormHide(this, DialogResult.OK); };
            cmdCancel.Click += (s, e) => FormManager.FormHide(this, DialogResult.Cancel);
            // Lookups are set up on Load, not in the constructor. The module id is appended to the
            // base constraint as text: for module 7 the constraint reads "v.ExportModuleId = 7".
            this.Load += (s, e) => {
                Ex.LookupsHelper.Init(this);
                Ex.LookupsHelper.AddLookupControl(lkupVendors, "AP_VC_VENDORS", false);
                lkupVendors.AddBaseConstraint("ExportModule", "v.ExportModuleId = " + _iExportModuleID);
            };
            // Runs last, once every control exists and has been added to the form.
            Localize();
        }

        public clsFormEXInterface Ex {
            get {
                // Created and initialized with 0 on first access; in this form the Load handler is
                // the first to reach it.
                if (_oFormEx == null) {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(0);
                }
                return _oFormEx;
            }
        }

        /// <summary>True unless the dialog was closed with OK.</summary>
        public bool FormIsCanceled() {
            // Any result other than OK counts as canceled, whether Cancel or the None a form has
            // before a result is set.
            return this.DialogResult != DialogResult.OK;
        }

        private void Localize() {
            // The try/finally makes LocalizeCommit run even if a string lookup throws.
            try {
                DG.Resources.Global.LocalizeInit(ME_NAME, this);
                chkAllVendors.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "AllVendors", chkAllVendors);
                // Labels ask for the Colon operation and buttons for Brackets, while the checkbox
                // passes no operation.
                lblVendor.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Vendor", lblVendor, DG.Resources.Ops.Colon);
                lblFromDate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "FromDate", lblFromDate, DG.Resources.Ops.Colon);
                lblToDate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ToDate", lblToDate, DG.Resources.Ops.Colon);
                cmdOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", cmdOK, DG.Resources.Ops.Brackets);
                cmdCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, DG.Resources.Ops.Brackets);
            } finally {
                DG.Resources.Global.LocalizeCommit(this);
            }
        }

        private bool ValidateScreen() {
            // Only the vendor lookup is checked, paired with its label.
            CFieldRequired oReqFields = new CFieldRequired();
            oReqFields.AddControl(lkupVendors, lblVendor);
            return oReqFields.CheckRequiredControls();
        }
    }
}
