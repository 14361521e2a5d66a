/*
 * Shows a window that pulls shipping receipts or invoices from the vendor connector into a
 * checkable list, then turns the list into PO receipts or PO invoices. On load the list opens on
 * the shipping-receipt view and the toolbar is built. Every toolbar click goes to one handler,
 * which picks an action by the button's Name. Choosing the invoice option switches the list to the
 * invoice view, relabels the two action buttons and enables the cost choice. VendorConnectorImport
 * does the import work; this form picks the mode, refreshes the list after each call and saves the
 * list settings once when disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DG;
using DG.Environment;
using DG.Utils;
using DG.Utils.UI;
using DG.Resources;
using DG.EA.UI;



namespace VendorConnectorImportAddin {
    public class frmVendorConnectorImportMain : DGFormBase, solvoFen.IAddin {
        private const string ME_NAME = "frmVendorConnectorImportMain";
        /// <summary>
        /// Set after the first Dispose(true), so FormTerminate, and with it the list-settings save,
        /// runs at most once per form.
        /// </summary>
        private bool bTerminateCalled_Dispose;
        private IContainer components;
        private ToolTip toolTip1;
        private CustomFilteredList lstImport;
        private DG.Controls.DGRadioGrouper dgRadioGrouper1;
        private DG.Controls.DGRadioButton optShippingReceipt;
        private DG.Controls.DGRadioButton optInvoices;
        private DG.Controls.DGGroupBox gbPriceRecon;
        private DG.Controls.DGRadioButton optUsePOCost;
        private DG.Controls.DGRadioButton optUseInvoiceCost;
        public ToolStrip tbEditControls;

        public frmVendorConnectorImportMain() {        
            this.InitializeComponent();
            this.Localize();
        }

        #region FORM METHODS
        private void frmVendorConnectorImportMain_Load(Object sender, EventArgs e) {
            // The list starts on the shipping-receipt view to match optShippingReceipt, which
            // InitializeComponent checks; ModeChanged switches it to the invoice view key and
            // back.
            this.lstImport.Init("SH_VC_SHIPPINGRECEIPTS");
            // These override the false values set in InitializeComponent, so the list refreshes
            // when loaded and saves its default filter when unloaded.
            this.lstImport.RefreshListOnLoad = true;
            this.lstImport.SaveDefaultFilterOnUnload = true;
            ((DG.Controls.CustomLists.CustomVList)this.lstImport.List).CheckBoxes = true;
            this.lstImport.Go();

            // The toolbar must exist before ModeChanged runs, because ModeChanged looks up its
            // buttons by Name.
            this.InitToolbar();
        }

        private void FormTerminate() {
            // Runs only from Dispose, guarded so it happens once.
            this.lstImport.SaveSettings();
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void Localize() {
            // The try/finally pairs LocalizeCommit with LocalizeInit even if a string lookup
            // throws.
            try {
                Global.LocalizeInit(ME_NAME, this);

                this.Text = Strings.ControlStringGet(ME_NAME, "VendorConnectorImport", this, Ops.enmAutoLocalize.enmText);        
            } finally {
                Global.LocalizeCommit(this);
            }
        }

        void InitToolbar() {
            ToolStripButton btn = null;

            // Clearing first keeps a repeat call from adding the buttons twice.
            this.tbEditControls.Items.Clear();

            this.tbEditControls.ImageList = Images.ImageListGet(ME_NAME, "imgListsToolbar");

            //Pull From Vendor Connector Control
            btn = new ToolStripButton();
            this.tbEditControls.Items.Add(btn);

            // The Names set here are the keys that tbEditControls_ButtonClick switches on and
            // ModeChanged looks up, so renaming one here breaks both.
            btn.Name = "PullFromVendorConnector";

            // These captions fit the shipping-receipt mode; ModeChanged swaps text, image and
            // tooltip for the invoice mode and back.
            btn.Text = Strings.ControlStringGet(ME_NAME, "PullShippingReceipts", btn, Ops.enmAutoLocalize.enmText);
            btn.ImageKey = "Import";
            btn.ToolTipText = Strings.ControlStringGet(ME_NAME, "PullShippingReceiptsFromVendorConnector", btn, Ops.enmAutoLocalize.enmText);

            btn.Tag = "noload";
            btn.Overflow = ToolStripItemOverflow.AsNeeded;
            btn.TextImageRelation = TextImageRelation.ImageAboveText;
            btn = null;

            //Insert Button
            btn = new ToolStripButton();
            this.tbEditControls.Items.Add(btn);

            btn.Name = "Create";

            btn.Text = Strings.ControlStringGet(ME_NAME, "CreateReceipts", btn, Ops.enmAutoLocalize.enmText);
            btn.ImageKey = "Receive";
            btn.ToolTipText = Strings.ControlStringGet(ME_NAME, "CreatePOReceipts", btn, Ops.enmAutoLocalize.enmText);

            btn.Tag = "noload";
            btn.Overflow = ToolStripItemOverflow.AsNeeded;
            btn.TextImageRelation = TextImageRelation.ImageAboveText;
            btn = null;

            //Seperator
            ToolStripSeparator tsep = new ToolStripSeparator();
            this.tbEditControls.Items.Add(tsep);

            tsep.Name = "CloseSeparator";
            tsep.Text = "";

            tsep.Tag = "noloadnopopup";

            //Check All Button
            btn = new ToolStripButton();
            this.tbEditControls.Items.Add(btn);

            btn.Name = "CheckAll";

            btn.Text = Strings.ControlStringGet(ME_NAME, "CheckAll", btn, Ops.enmAutoLocalize.enmText);
            btn.ImageKey = "CheckAll";
            btn.ToolTipText = Strings.ControlStringGet(ME_NAME, "CheckAll", btn, Ops.enmAutoLocalize.enmText);

            btn.Tag = "noloadnopopupenabled";
            btn.Overflow = ToolStripItemOverflow.AsNeeded;
            btn.TextImageRelation = TextImageRelation.ImageAboveText;
            btn = null;

            //Un Check All Button
            btn = new ToolStripButton();
            this.tbEditControls.Items.Add(btn);

            btn.Name = "UnCheckAll";

            btn.Text = Strings.ControlStringGet(ME_NAME, "UnCheckAll", btn, Ops.enmAutoLocalize.enmText);
            btn.ImageKey = "UnCheckAll";
            btn.ToolTipText = Strings.ControlStringGet(ME_NAME, "UnCheckAll", btn, Ops.enmAutoLocalize.enmText);

            btn.Tag = "noloadnopopupenabled";
            btn.Overflow = ToolStripItemOverflow.AsNeeded;
            btn.TextImageRelation = TextImageRelation.ImageAboveText;
            btn = null;

            //Seperator
            tsep = new ToolStripSeparator();
            this.tbEditControls.Items.Add(tsep);

            tsep.Name = "CloseSeperator2";
            tsep.Text = "";

            tsep.Tag = "noloadnopopup";

            //Refresh Button
            btn = new ToolStripButton();
            this.tbEditControls.Items.Add(btn);

            btn.Name = "Refresh";

            btn.Text = Strings.ControlStringGet(ME_NAME, "RefreshList", btn, Ops.enmAutoLocalize.enmText);
            btn.ImageKey = "Refresh";
            btn.ToolTipText = Strings.ControlStringGet(ME_NAME, "RefreshList", btn, Ops.enmAutoLocalize.enmText);

            btn.Tag = "noloadnopopupenabled";
            btn.Overflow = ToolStripItemOverflow.AsNeeded;
            btn.TextImageRelation = TextImageRelation.ImageAboveText;
            btn = null;

            //Close Button
            btn = new ToolStripButton();
            this.tbEditControls.Items.Add(btn);

            btn.Name = "Close";

            btn.Text = Strings.ControlStringGet(ME_NAME, "Close", btn, Ops.enmAutoLocalize.enmText);
            btn.ImageKey = "Close";
            btn.ToolTipText = Strings.ControlStringGet(ME_NAME, "CloseWindow", btn, Ops.enmAutoLocalize.enmText);

            btn.Tag = "noloadnopopupenabled";
            btn.Overflow = ToolStripItemOverflow.AsNeeded;
            btn.TextImageRelation = TextImageRelation.ImageAboveText;
            btn = null;
        }
        
        /// <summary>
        /// Every clicked item lands here, separators included; names not listed fall to default and
        /// do nothing.
        /// </summary>
        private void tbEditControls_ButtonClick(object eventSender, ToolStripItemClickedEventArgs eventArgs) {
            ToolStripItem btn = eventArgs.ClickedItem;

            string strMessage = "";

            try {
                switch (btn.Name) {
                    case "PullFromVendorConnector":
                        // The mode radio picks which import routine runs; the list is then run
                        // again so newly pulled rows appear.
                        if (this.optShippingReceipt.Checked) {
                            VendorConnectorImport.RetrieveNewShippingReceipts(this);
                        } else {
                            VendorConnectorImport.RetrieveNewInvoices(this);
                        }

                        this.lstImport.Go();
                        break;
                    case "Create":
                        if (this.optShippingReceipt.Checked) {
                            strMessage = VendorConnectorImport.CreateReceipts(this.lstImport);
                        } else {
                            // Passes true when Use PO cost is checked and false otherwise, to set
                            // how invoice prices are reconciled.
                            strMessage = VendorConnectorImport.CreateInvoices(this.lstImport, this.optUsePOCost.Checked);
                        }

                        // The list is refreshed before any message box, so it is already current
                        // while the message is shown.
                        this.lstImport.Go();

                        // An empty message means there is nothing to report, so no box appears.
                        if (strMessage.Length > 0) {
                            DGMessagebox.Show(strMessage, Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        break;
                    case "CheckAll":
                        this.lstImport.CheckAll(true);
                        break;
                    case "UnCheckAll":
                        this.lstImport.CheckAll(false);
                        break;
                    case "Refresh":
                        this.lstImport.Go();                    
                        break;
                    case "Close":
                        FormManager.FormHide(this, DialogResult.OK);
                        break;
                    default:
                        break;
                }
            } catch (Exception mError) {
                // The cursor is reset before the error box so it is not left as a busy cursor if a
                // called routine changed it.
                Cursor.Current = Cursors.Default;

                DG.Utils.ErrMod.DisplayError(mError);
            }
        }

        /// <summary>
        /// Only this radio's change calls ModeChanged, while the shipping-receipt handler is empty.
        /// ModeChanged reads optShippingReceipt.Checked rather than the sender, so this one hook
        /// serves both directions.
        /// </summary>
        private void optInvoices_CheckedChanged(Object sender, EventArgs e) {
            this.ModeChanged();
        }

        private void optShippingReceipt_CheckedChanged(Object sender, EventArgs e) {
        }


        #endregion
        #region HELPER METHODS

        /// <summary>
        /// Brings the form into line with the current mode. It enables price reconciliation only
        /// for invoices, relabels the two action buttons found by Name, and reinitialises and
        /// reruns the list with the matching view key. If InitToolbar has not created those names,
        /// Items returns null and the next property set throws.
        /// </summary>
        private void ModeChanged() {
            bool bIsShippingReceipt = this.optShippingReceipt.Checked;
            
            this.gbPriceRecon.Enabled = !bIsShippingReceipt;

            ToolStripItem tsi = null;

            if(bIsShippingReceipt){
                tsi = this.tbEditControls.Items["PullFromVendorConnector"];

                tsi.Text = Strings.ControlStringGet(ME_NAME, "PullShippingReceipts", tsi, Ops.enmAutoLocalize.enmText);
                tsi.ImageKey = "Import";
                tsi.ToolTipText = Strings.ControlStringGet(ME_NAME, "PullShippingReceiptsFromVendorConnector", tsi, Ops.enmAutoLocalize.enmText);

                tsi = this.tbEditControls.Items["Create"];

                tsi.Text = Strings.ControlStringGet(ME_NAME, "CreateReceipts", tsi, Ops.enmAutoLocalize.enmText);
                tsi.ImageKey = "Receive";
                tsi.ToolTipText = Strings.ControlStringGet(ME_NAME, "CreatePOReceipts", tsi, Ops.enmAutoLocalize.enmText);

                this.lstImport.Init("SH_VC_SHIPPINGRECEIPTS");
                this.lstImport.Go();
            } else {
                tsi = this.tbEditControls.Items["PullFromVendorConnector"];

                tsi.Text = Strings.ControlStringGet(ME_NAME, "PullInvoices", tsi, Ops.enmAutoLocalize.enmText);
                tsi.ImageKey = "CreateEFT";
                tsi.ToolTipText = Strings.ControlStringGet(ME_NAME, "PullInvoicesFromVendorConnector", tsi, Ops.enmAutoLocalize.enmText);

                tsi = this.tbEditControls.Items["Create"];

                tsi.Text = Strings.ControlStringGet(ME_NAME, "CreateInvoices", tsi, Ops.enmAutoLocalize.enmText);
                tsi.ImageKey = "NewVendorInvoice";
                tsi.ToolTipText = Strings.ControlStringGet(ME_NAME, "CreatePOInvoices", tsi, Ops.enmAutoLocalize.enmText);

                this.lstImport.Init("SH_VENDORCONNECTOR_INVOICES");
                this.lstImport.Go();
            }

            tsi = null;

        }

        #endregion

        #region Dispose / Generated Code
        protected override void Dispose(bool Disposing) {
            if (Disposing) {
                // Dispose(true) can be called more than once; the flag keeps the settings save to
                // the first call.
                if (!bTerminateCalled_Dispose) {
                    FormTerminate();

                    bTerminateCalled_Dispose = true;
                }

                // components owns the ToolTip, so disposing it releases that too.
                if (components != null) {
                    components.Dispose();
                }
            }

            // The base class is disposed on every path, including finalizer-driven calls where
            // Disposing is false.
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Both radio pairs have AutoCheck off and are tied by dgRadioGrouper1 group IDs: 0 for the
        /// mode pair and 1 for the cost pair. gbPriceRecon starts disabled to match the default
        /// shipping-receipt mode.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new ToolTip(this.components);
            this.optShippingReceipt = new DG.Controls.DGRadioButton();
            this.optInvoices = new DG.Controls.DGRadioButton();
            this.lstImport = new DG.EA.UI.CustomFilteredList();
            this.dgRadioGrouper1 = new DG.Controls.DGRadioGrouper();
            this.optUsePOCost = new DG.Controls.DGRadioButton();
            this.optUseInvoiceCost = new DG.Controls.DGRadioButton();
            this.gbPriceRecon = new DG.Controls.DGGroupBox();
            this.tbEditControls = new ToolStrip();
            this.gbPriceRecon.SuspendLayout();
            this.SuspendLayout();
            this.optShippingReceipt.AutoCheck = false;
            this.optShippingReceipt.AutoSize = true;
            this.optShippingReceipt.Checked = true;
            this.dgRadioGrouper1.SetGroupID(this.optShippingReceipt, 0);
            this.optShippingReceipt.Location = new System.Drawing.Point(9, 47);
            this.optShippingReceipt.Name = "optShippingReceipt";
            this.optShippingReceipt.RightToModify = ((long)(0));
            this.optShippingReceipt.RightToView = ((long)(0));
            this.optShippingReceipt.Size = new System.Drawing.Size(131, 17);
            this.optShippingReceipt.TabIndex = 1;
            this.optShippingReceipt.TabStop = true;
            this.optShippingReceipt.Text = "Create PO Receipts";
            this.toolTip1.SetToolTip(this.optShippingReceipt, "Creates PO receipt based on shipping receipts from vendors");
            this.optShippingReceipt.UseVisualStyleBackColor = true;
            this.optShippingReceipt.CheckedChanged += new System.EventHandler(this.optShippingReceipt_CheckedChanged);
            this.optInvoices.AutoCheck = false;
            this.optInvoices.AutoSize = true;
            this.dgRadioGrouper1.SetGroupID(this.optInvoices, 0);
            this.optInvoices.Location = new System.Drawing.Point(146, 47);
            this.optInvoices.Name = "optInvoices";
            this.optInvoices.RightToModify = ((long)(0));
            this.optInvoices.RightToView = ((long)(0));
            this.optInvoices.Size = new System.Drawing.Size(129, 17);
            this.optInvoices.TabIndex = 2;
            this.optInvoices.TabStop = true;
            this.optInvoices.Text = "Create PO Invoices";
            this.toolTip1.SetToolTip(this.optInvoices, "Create PO Inovices based on invoice information from vendors");
            this.optInvoices.UseVisualStyleBackColor = true;
            this.optInvoices.CheckedChanged += new System.EventHandler(this.optInvoices_CheckedChanged);
            this.lstImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            this.lstImport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstImport.Location = new System.Drawing.Point(12, 68);
            this.lstImport.MinimumSize = new System.Drawing.Size(780, 200);
            this.lstImport.Name = "lstImport";
            this.lstImport.ReadOnly = false;
            this.lstImport.RefreshListOnLoad = false;
            this.lstImport.SaveDefaultFilterOnUnload = false;
            this.lstImport.SearchControlsMode = DG.Controls.Filter.enmSearchControlsMode.Both;
            this.lstImport.Size = new System.Drawing.Size(844, 496);
            this.lstImport.TabIndex = 3;
            this.optUsePOCost.AutoCheck = false;
            this.optUsePOCost.AutoSize = true;
            this.optUsePOCost.Checked = true;
            this.dgRadioGrouper1.SetGroupID(this.optUsePOCost, 1);
            this.optUsePOCost.Location = new System.Drawing.Point(19, 20);
            this.optUsePOCost.Name = "optUsePOCost";
            this.optUsePOCost.RightToModify = ((long)(0));
            this.optUsePOCost.RightToView = ((long)(0));
            this.optUsePOCost.Size = new System.Drawing.Size(97, 17);
            this.optUsePOCost.TabIndex = 0;
            this.optUsePOCost.TabStop = true;
            this.optUsePOCost.Text = "Use PO cost";
            this.optUsePOCost.UseVisualStyleBackColor = true;
            this.optUseInvoiceCost.AutoCheck = false;
            this.optUseInvoiceCost.AutoSize = true;
            this.dgRadioGrouper1.SetGroupID(this.optUseInvoiceCost, 1);
            this.optUseInvoiceCost.Location = new System.Drawing.Point(19, 39);
            this.optUseInvoiceCost.Name = "optUseInvoiceCost";
            this.optUseInvoiceCost.RightToModify = ((long)(0));
            this.optUseInvoiceCost.RightToView = ((long)(0));
            this.optUseInvoiceCost.Size = new System.Drawing.Size(116, 17);
            this.optUseInvoiceCost.TabIndex = 1;
            this.optUseInvoiceCost.TabStop = true;
            this.optUseInvoiceCost.Text = "Use invoice cost";
            this.optUseInvoiceCost.UseVisualStyleBackColor = true;
            this.gbPriceRecon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbPriceRecon.Controls.Add(this.optUsePOCost);
            this.gbPriceRecon.Controls.Add(this.optUseInvoiceCost);
            this.gbPriceRecon.Enabled = false;
            this.gbPriceRecon.Location = new System.Drawing.Point(13, 570);
            this.gbPriceRecon.Name = "gbPriceRecon";
            this.gbPriceRecon.Size = new System.Drawing.Size(161, 79);
            this.gbPriceRecon.TabIndex = 4;
            this.gbPriceRecon.TabStop = false;
            this.gbPriceRecon.Text = "Price reconciliation:";
            this.tbEditControls.CanOverflow = false;
            this.tbEditControls.GripStyle = ToolStripGripStyle.Hidden;
            this.tbEditControls.Location = new System.Drawing.Point(0, 0);
            this.tbEditControls.Name = "tbEditControls";
            this.tbEditControls.Size = new System.Drawing.Size(861, 25);
            this.tbEditControls.TabIndex = 0;
            this.tbEditControls.ItemClicked += new ToolStripItemClickedEventHandler(this.tbEditControls_ButtonClick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(861, 657);
            this.Controls.Add(this.tbEditControls);
            this.Controls.Add(this.gbPriceRecon);
            this.Controls.Add(this.optInvoices);
            this.Controls.Add(this.optShippingReceipt);
            this.Controls.Add(this.lstImport);
            this.MinimumSize = new System.Drawing.Size(824, 389);
            this.Name = "frmVendorConnectorImportMain";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VendorConnector Import";
            this.Load += new System.EventHandler(this.frmVendorConnectorImportMain_Load);
            this.gbPriceRecon.ResumeLayout(false);
            this.gbPriceRecon.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The explicit IAddin implementation forwards to the form's own modal ShowDialog and
        /// returns its result to the host.
        /// </summary>
        System.Windows.Forms.DialogResult solvoFen.IAddin.ShowDialog(System.Windows.Forms.IWin32Window owner) {
            return this.ShowDialog(owner);
        }
    }
}
