/*
 * Runs the SIF import from a dialog. cmdImport_Click checks the file and the customer. RunImport
 * then has sifUtils parse the file into a sifItems list and gets a vendor for each manufacturer
 * code. It then resolves the item IDs and creates the documents whose boxes are ticked on the
 * defaults form. One frmItemDefaults instance is created lazily and shared by the Defaults button
 * and the import, so values set there carry over to later imports in the session; the designer's
 * Dispose releases it. Errors are shown in a message box, and the wait cursor is reset in every
 * case.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DG.EA.UI;
using DG.Utils.UI;

namespace eaAddIns.SifImport
{
    /// <summary>
    /// The SIF import (MainForm "SIFImportTool"): the file, the customer and the overrides of this
    /// import. Import parses the file, asks for the vendor of each manufacturer code with no mapping,
    /// finds or creates the items and then creates the documents chosen on the defaults.
    /// </summary>
    public partial class frmSIFMain : DGFormBase, IFormEx
    {
        private const string ME_NAME = "frmSIFMain";
        clsFormEXInterface _oFormEx = null;
        /// <summary>
        /// Created on first use by ItemDefaults and kept for the form's lifetime; the designer's
        /// Dispose disposes it.
        /// </summary>
        private frmItemDefaults _frmItemDefaults = null;

        public frmSIFMain()
        {
            InitializeComponent();
            FormSetup();
        }

        /// <summary>
        /// Built lazily, so FormSetup's first access creates it with the NoDataNoAdd style before
        /// any lookup is registered.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(FormEx.Styles.NoDataNoAdd);
                }
                return _oFormEx;
            }
        }

        /// <summary>The defaults of this session, shown by Defaults and read by the import.</summary>
        internal frmItemDefaults ItemDefaults
        {
            get
            {
                // Reusing one instance keeps the dialog's values for RunImport; a new instance
                // would start again from the defaults form's own FormSetup values.
                if (_frmItemDefaults == null)
                    _frmItemDefaults = new frmItemDefaults();
                return _frmItemDefaults;
            }
        }

        private void FormSetup()
        {
            this.Ex.LookupsHelper.Init(this);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupCustomers, "AR_CUSTOMERS_SIF", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupContacts, "CM_CONTACTS", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupBranch, "GL_BRANCHES", false);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupDepartment, "GL_DEPT_ACTIVE", false);
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "SIF files (*.sif)|*.sif|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtSifFile.Text = dlg.FileName;
            }
        }

        private void cmdDefaults_Click(object sender, EventArgs e)
        {
            // Not unloaded afterwards: the defaults' OK button only hides the form, so the
            // instance and its values survive for the import.
            ItemDefaults.ShowDialog(this);
        }

        private void cmdMCMap_Click(object sender, EventArgs e)
        {
            frmMCMap frm = new frmMCMap();
            try
            {
                frm.ShowDialog(this);
            }
            finally
            {
                // Unloaded in finally so the mapping dialog is released even if ShowDialog throws.
                FormManager.FormUnload(frm);
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            FormManager.FormHide(this, DialogResult.Cancel);
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            // File.Exists is false for an empty or invalid path, so an untouched text box is also
            // caught here.
            if (!File.Exists(txtSifFile.Text))
            {
                DGMessagebox.Show(this, "Choose the SIF file to import.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // IDNull means no customer was picked in the lookup.
            if (lkupCustomers.ID == DG.DB.Utils.Basic.IDNull)
            {
                DGMessagebox.Show(this, "Choose the customer.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // A false result means the user cancelled a vendor prompt, so no success message
                // is shown; exceptions from any step land in the catch below.
                if (RunImport())
                    DGMessagebox.Show(this, "The SIF file was imported.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                DGMessagebox.Show(this, "The import failed.\r\n\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>The import of the file on the form; false when the user cancelled it at a missing mapping.</summary>
        internal bool RunImport()
        {
            frmItemDefaults defaults = ItemDefaults;
            sifItems items = new sifItems(defaults);
            sifUtils utils = new sifUtils(defaults);
            utils.ParseFile(txtSifFile.Text, items);

            // Every manufacturer code needs its vendor before items and POs are made.
            for (int i = 0; i < items.Count; i++)
            {
                // A positive result from checkVendorMap means the code already has a mapping; zero
                // or less opens the prompt.
                if (items[i].checkVendorMap() > 0)
                    continue;
                frmGetMissingVendor frm = new frmGetMissingVendor();
                try
                {
                    // sifIndex tells the prompt which item it serves; Init gets that item's
                    // manufacturer code and the vendor lookup to offer.
                    frm.sifIndex = i;
                    frm.Init(items[i].strMC, "AP_VENDOR_ACTIVE");
                    // Any result other than OK ends the import here, before any item ID is
                    // resolved or document created.
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return false;
                }
                finally
                {
                    FormManager.FormUnload(frm);
                }
            }

            // A separate pass, so a cancel in the loop above leaves no items resolved.
            for (int i = 0; i < items.Count; i++)
                items[i].getItemID();

            // Documents are made in this order: quote, order, service calls, POs, job, each only
            // when its box is ticked; orders and POs start ticked.
            if (defaults.chkSOQuotes.Checked)
                utils.CreateSOQuote(this, items);
            if (defaults.chkSOOrders.Checked)
            {
                utils.createSO(this, items);
                // The SIF file is attached only when an order was created, right after it.
                utils.AttachSifToSO(this);
            }
            if (defaults.chkServiceCalls.Checked)
                utils.createServiceCalls(this, items);
            if (defaults.chkPOOrders.Checked)
                utils.createPOs(this, items);
            if (defaults.chkCreateJob.Checked)
                utils.CreateJob(this);
            return true;
        }

        private void frmSIFMain_KeyUp(object sender, KeyEventArgs e)
        {
            HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.CSF_SifImport);
        }
    }
}
