/*
 * Lets the user either turn vendor shipping notices into PO receipts or turn vendor invoice data
 * into PO invoices, working from one checkbox list of import rows. Load points the list at the ASN
 * list key, fills it and builds the toolbar. Each toolbar click is routed by the button's Name to
 * a PSNImport static method, and the list is rerun afterwards. ModeChanged swaps the list key and
 * relabels the two mode-dependent buttons by looking them up by Name, so it depends on InitToolbar
 * having run first. Disposing the form saves the list's settings once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.Controls.Filter;
using DG.Controls.CustomLists;
using DG.Environment;
using DG.EA.UI;
using DG.Utils;
using DG.Utils.UI;
using DG.Resources;
using DG.Controls;

namespace eaAddIns.PSNImport
{
    public partial class frmPSNImportMain : DGFormBase
    {
        /// <summary>
        /// Serves as the form's Name (assigned in the designer) and as the resource key for every
        /// localized string and image list lookup, so renaming it changes which resources are
        /// found.
        /// </summary>
        private const string ME_NAME = "frmPSNImportMain";

        #region Constructor & Dispose

        #region  Constructor and Initialization

        /// <summary>
        /// Localize must come after InitializeComponent because it reads and localizes the controls
        /// that call creates.
        /// </summary>
        public frmPSNImportMain()
        {

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Localize form and its controls
            Localize();
        }

        #endregion

        #region  Terminate

        /// <summary>
        /// Set after the first FormTerminate so that a repeated Dispose(true) does not save the
        /// list settings a second time.
        /// </summary>
        private bool bTerminateCalled_Dispose;

        /// <summary>
        /// Managed cleanup (saving settings, disposing designer components) runs only when
        /// Disposing is true; base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {

                if ((!bTerminateCalled_Dispose))
                {
                    FormTerminate();
                    bTerminateCalled_Dispose = true;
                }

                // Required by the Windows Form Designer
                if ((components != null))
                {
                    components.Dispose();
                }

            }
            base.Dispose(Disposing);
        }

        #endregion

        #endregion Constructor & Dispose

        #region " Events "

        /// <summary>
        /// Order matters: Init selects the list by key before its flags and checkboxes are set, Go
        /// then fills it, and the toolbar is built last.
        /// </summary>
        private void frmPSNImportMain_Load(object sender, EventArgs e)
        {
            // The ASN list key matches optASN being checked by default in the designer;
            // ModeChanged uses the same key when switching back to ASN mode.
            lstImport.Init("SH_PSN_ASN_FOR_OPEN_POS");
            lstImport.RefreshListOnLoad = true;
            lstImport.SaveDefaultFilterOnUnload = true;
            ((CustomVList)lstImport.List).CheckBoxes = true;
            lstImport.Go();
            InitToolbar();
        }

        /// <summary>
        /// Runs from Dispose, guarded so it happens at most once per form.
        /// </summary>
        private void FormTerminate()
        {
            lstImport.SaveSettings();
        }

        #endregion Event

        #region Localization

        private void Localize()
        {
            // The finally keeps LocalizeCommit paired with LocalizeInit even when a string lookup
            // throws.
            try
            {
                DG.Resources.Global.LocalizeInit(ME_NAME, this);

                Text = Strings.ControlStringGet(ME_NAME, "PSNImport", this);

            }
            finally
            {
                DG.Resources.Global.LocalizeCommit(this);
            }

        }

        #endregion Localization

        #region Toolbar Functions

        /// <summary>
        /// Clearing first means a second call rebuilds the toolbar instead of adding duplicate
        /// buttons. The button Names are the keys the click handler switches on and ModeChanged
        /// looks up, and the texts set here are the ASN-mode ones.
        /// </summary>
        private void InitToolbar()
        {
            ToolStripButton oTool = null;

            this.tbEditControls.Items.Clear();

            tbEditControls.ImageList = Images.ImageListGet(ME_NAME, "imgListsToolbar");
            oTool = new ToolStripButton();
            tbEditControls.Items.Add(oTool);
            oTool.Name = "PullFromPSN";
            oTool.Text = Strings.ControlStringGet(ME_NAME, "PullASNs", oTool);
            oTool.ImageKey = "Import";
            oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "PullASNDataFromPSN", oTool);
            oTool.Tag = "noload";
            oTool.Overflow = ToolStripItemOverflow.AsNeeded;
            oTool.TextImageRelation = TextImageRelation.ImageAboveText;
            oTool = null;

            oTool = new ToolStripButton();
            tbEditControls.Items.Add(oTool);
            oTool.Name = "Create";
            oTool.Text = Strings.ControlStringGet(ME_NAME, "CreateReceipts", oTool);
            oTool.ImageKey = "Receive";
            oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "CreatePOReceipts", oTool);
            oTool.Tag = "noload";
            oTool.Overflow = ToolStripItemOverflow.AsNeeded;
            oTool.TextImageRelation = TextImageRelation.ImageAboveText;
            oTool = null;

            ToolStripSeparator oToolSep;
            oToolSep = new ToolStripSeparator();
            tbEditControls.Items.Add(oToolSep);
            oToolSep.Name = "CloseSeparator";
            oToolSep.Text = "";
            oToolSep.Tag = "noloadnopopup";

            oTool = new ToolStripButton();
            tbEditControls.Items.Add(oTool);
            oTool.Name = "CheckAll";
            oTool.Text = Strings.ControlStringGet(ME_NAME, "CheckAll", oTool);
            oTool.ImageKey = "CheckAll";
            oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "CheckAll", oTool);
            oTool.Tag = "noloadnopopupenabled";
            oTool.Overflow = ToolStripItemOverflow.AsNeeded;
            oTool.TextImageRelation = TextImageRelation.ImageAboveText;
            oTool = null;

            oTool = new ToolStripButton();
            tbEditControls.Items.Add(oTool);
            oTool.Name = "UnCheckAll";
            oTool.Text = Strings.ControlStringGet(ME_NAME, "UnCheckAll", oTool);
            oTool.ImageKey = "UnCheckAll";
            oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "UnCheckAll", oTool);
            oTool.Tag = "noloadnopopupenabled";
            oTool.Overflow = ToolStripItemOverflow.AsNeeded;
            oTool.TextImageRelation = TextImageRelation.ImageAboveText;
            oTool = null;

            oToolSep = new ToolStripSeparator();
            tbEditControls.Items.Add(oToolSep);
            oToolSep.Name = "CloseSeperator2";
            oToolSep.Text = "";
            oToolSep.Tag = "noloadnopopup";

            oTool = new ToolStripButton();
            tbEditControls.Items.Add(oTool);
            oTool.Name = "Refresh";
            oTool.Text = Strings.ControlStringGet(ME_NAME, "RefreshList", oTool);
            oTool.ImageKey = "Refresh";
            oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "RefreshList", oTool);
            oTool.Tag = "noloadnopopupenabled";
            oTool.Overflow = ToolStripItemOverflow.AsNeeded;
            oTool.TextImageRelation = TextImageRelation.ImageAboveText;
            oTool = null;

            oTool = new ToolStripButton();
            tbEditControls.Items.Add(oTool);
            oTool.Name = "Close";
            oTool.Text = Strings.ControlStringGet(ME_NAME, "Close", oTool);
            oTool.ImageKey = "Close";
            oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "CloseWindow", oTool);
            oTool.Tag = "noloadnopopupenabled";
            oTool.Overflow = ToolStripItemOverflow.AsNeeded;
            oTool.TextImageRelation = TextImageRelation.ImageAboveText;
            oTool = null;

        }

        /// <summary>
        /// Dispatches on the clicked item's Name; a name with no case, such as a separator's, does
        /// nothing. Any exception resets the cursor and is shown to the user instead of leaving the
        /// event handler.
        /// </summary>
        private void tbEditControls_ButtonClick(object eventSender, System.Windows.Forms.ToolStripItemClickedEventArgs eventArgs)
        {
            ToolStripItem oTool = eventArgs.ClickedItem;
            string msg = "";
            try
            {
                switch (oTool.Name)
                {
                    case "PullFromPSN":
                        // The pull follows the current mode, and Go reruns the list so newly
                        // retrieved rows appear.
                        if (optASN.Checked)
                        {
                            PSNImport.RetrieveNewASNs(this);
                        }
                        else
                        {
                            PSNImport.RetrieveNewInvoices(this);
                        }
                        lstImport.Go();
                        break;
                    case "Create":
                        if (optASN.Checked) //this is the radio button for Receipt processing.
                        {
                            // The returned message is shown only when it is non-empty; an empty
                            // string means nothing is displayed.
                            msg = PSNImport.CreateReceipts(lstImport);
                        }
                        else
                        {
                            // Invoice mode passes the three choices from the option group boxes:
                            // true for PO cost rather than invoice cost, and true where freight is
                            // expensed rather than capitalized, once for warehouse orders and once
                            // for drop ship orders.
                            msg = PSNImport.CreateInvoices(lstImport, optUsePOCost.Checked, optExpFreightWH.Checked, optExpFreightDS.Checked);
                        }
                        lstImport.Go();
                        if (msg.Length > 0)
                        {
                            DGMessagebox.Show(msg, DG.Environment.Common.ExecutingAppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                        break;
                    case "CheckAll":
                        lstImport.CheckAll(true);
                        break;
                    case "UnCheckAll":
                        lstImport.CheckAll(false);
                        break;
                    case "Refresh":
                        lstImport.Go();
                        break;
                    case "Close":
                        // Hides the form through FormManager with an OK result rather than closing
                        // it here.
                        FormManager.FormHide(this, DialogResult.OK);
                        break;
                }
            }
            catch (Exception expt)
            {
                Cursor.Current = Cursors.Default;
                ErrMod.DisplayError(expt);
            }
        }

        #endregion Toolbar Functions

        /// <summary>
        /// This handler is the only path into ModeChanged; optASN and optInvoices share radio group
        /// 0 in the designer.
        /// </summary>
        private void optInvoices_CheckedChanged(object sender, EventArgs e)
        {
            ModeChanged();
        }

        /// <summary>
        /// Reads the mode from optASN, so it must run after the radio state has settled.
        /// </summary>
        private void ModeChanged()
        {
            bool bIsASN;
            bIsASN = optASN.Checked;
            // The option group boxes are editable only in invoice mode, which matches the designer
            // starting them disabled for the default ASN mode.
            gbPriceRecon.Enabled = !bIsASN;
            gbTermDiscount.Enabled = !bIsASN;
            gbFreight.Enabled = !bIsASN;

            ToolStripItem oTool = null;

            if (bIsASN)
            {
                // The string indexer returns null when no item has this name, so the toolbar must
                // already be built by InitToolbar.
                oTool = this.tbEditControls.Items["PullFromPSN"];
                oTool.Text = Strings.ControlStringGet(ME_NAME, "PullASNs", oTool);
                oTool.ImageKey = "Import";
                oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "PullASNDataFromPSN", oTool);
                oTool = this.tbEditControls.Items["Create"];
                oTool.Text = Strings.ControlStringGet(ME_NAME, "CreateReceipts", oTool);
                oTool.ImageKey = "Receive";
                oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "CreatePOReceipts", oTool);

                // Reinitializing with the ASN key and running Go reloads the list for receipt
                // processing.
                lstImport.Init("SH_PSN_ASN_FOR_OPEN_POS");
                lstImport.Go();
            }
            else
            {
                oTool = this.tbEditControls.Items["PullFromPSN"];
                oTool.Text = Strings.ControlStringGet(ME_NAME, "PullInvoices", oTool);
                oTool.ImageKey = "CreateEFT";
                oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "PullInvoiceDataFromPSN", oTool);
                oTool = this.tbEditControls.Items["Create"];
                oTool.Text = Strings.ControlStringGet(ME_NAME, "CreateInvoices", oTool);
                oTool.ImageKey = "NewVendorInvoice";
                oTool.ToolTipText = Strings.ControlStringGet(ME_NAME, "CreatePOInvoices", oTool);

                // Invoice mode switches the list to the invoice key before rerunning it.
                lstImport.Init("SH_PSN_INVOICES");
                lstImport.Go();
            }
            oTool = null;
        }

        /// <summary>
        /// Left empty; mode switches reach ModeChanged only through optInvoices_CheckedChanged.
        /// </summary>
        private void optASN_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
