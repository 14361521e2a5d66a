namespace eaAddIns.PSNImport
{
    partial class frmPSNImportMain : DG.Utils.UI.DGFormBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.optASN = new DG.Controls.DGRadioButton();
            this.optInvoices = new DG.Controls.DGRadioButton();
            this.lstImport = new DG.EA.UI.CustomFilteredList();
            this.dgRadioGrouper1 = new DG.Controls.DGRadioGrouper();
            this.optUsePOCost = new DG.Controls.DGRadioButton();
            this.optUseInvoiceCost = new DG.Controls.DGRadioButton();
            this.optExpFreightDS = new DG.Controls.DGRadioButton();
            this.optExpFreightWH = new DG.Controls.DGRadioButton();
            this.optCapFreightWH = new DG.Controls.DGRadioButton();
            this.optCapFreightDS = new DG.Controls.DGRadioButton();
            this.gbPriceRecon = new DG.Controls.DGGroupBox();
            this.gbTermDiscount = new DG.Controls.DGGroupBox();
            this.chkExcludeFreight = new DG.Controls.DGCheckBox();
            this.chkExcludeMiscItems = new DG.Controls.DGCheckBox();
            this.gbFreight = new DG.Controls.DGGroupBox();
            this.lblDropShip = new DG.Controls.DGLabel();
            this.lblWarehouse = new DG.Controls.DGLabel();
            this.tbEditControls = new System.Windows.Forms.ToolStrip();
            this.gbPriceRecon.SuspendLayout();
            this.gbTermDiscount.SuspendLayout();
            this.gbFreight.SuspendLayout();
            this.SuspendLayout();
            // 
            // optASN
            // 
            this.optASN.AutoCheck = false;
            this.optASN.AutoSize = true;
            this.optASN.Checked = true;
            this.dgRadioGrouper1.SetGroupID(this.optASN, 0);
            this.optASN.Location = new System.Drawing.Point(9, 47);
            this.optASN.Name = "optASN";
            this.optASN.RightToModify = ((long)(0));
            this.optASN.RightToView = ((long)(0));
            this.optASN.Size = new System.Drawing.Size(131, 17);
            this.optASN.TabIndex = 1;
            this.optASN.TabStop = true;
            this.optASN.Text = "Create PO Receipts";
            this.toolTip1.SetToolTip(this.optASN, "Creates PO receipt based on advanced shipping notices from vendors");
            this.optASN.UseVisualStyleBackColor = true;
            this.optASN.CheckedChanged += new System.EventHandler(this.optASN_CheckedChanged);
            // 
            // optInvoices
            // 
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
            // 
            // lstImport
            // 
            this.lstImport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstImport.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstImport.Location = new System.Drawing.Point(12, 68);
            this.lstImport.MinimumSize = new System.Drawing.Size(780, 200);
            this.lstImport.Name = "lstImport";
            this.lstImport.ReadOnly = false;
            this.lstImport.RefreshListOnLoad = false;
            this.lstImport.SaveDefaultFilterOnUnload = false;
            this.lstImport.SearchControlsMode = DG.Controls.Filter.enmSearchControlsMode.BothTabs;
            this.lstImport.Size = new System.Drawing.Size(844, 496);
            this.lstImport.TabIndex = 3;
            // 
            // optUsePOCost
            // 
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
            // 
            // optUseInvoiceCost
            // 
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
            // 
            // optExpFreightDS
            // 
            this.optExpFreightDS.AutoCheck = false;
            this.optExpFreightDS.AutoSize = true;
            this.optExpFreightDS.Checked = true;
            this.dgRadioGrouper1.SetGroupID(this.optExpFreightDS, 3);
            this.optExpFreightDS.Location = new System.Drawing.Point(150, 50);
            this.optExpFreightDS.Name = "optExpFreightDS";
            this.optExpFreightDS.RightToModify = ((long)(0));
            this.optExpFreightDS.RightToView = ((long)(0));
            this.optExpFreightDS.Size = new System.Drawing.Size(78, 17);
            this.optExpFreightDS.TabIndex = 5;
            this.optExpFreightDS.TabStop = true;
            this.optExpFreightDS.Text = "Expense";
            this.optExpFreightDS.UseVisualStyleBackColor = true;
            // 
            // optExpFreightWH
            // 
            this.optExpFreightWH.AutoCheck = false;
            this.optExpFreightWH.AutoSize = true;
            this.optExpFreightWH.Checked = true;
            this.dgRadioGrouper1.SetGroupID(this.optExpFreightWH, 2);
            this.optExpFreightWH.Location = new System.Drawing.Point(30, 50);
            this.optExpFreightWH.Name = "optExpFreightWH";
            this.optExpFreightWH.RightToModify = ((long)(0));
            this.optExpFreightWH.RightToView = ((long)(0));
            this.optExpFreightWH.Size = new System.Drawing.Size(78, 17);
            this.optExpFreightWH.TabIndex = 2;
            this.optExpFreightWH.TabStop = true;
            this.optExpFreightWH.Text = "Expense";
            this.optExpFreightWH.UseVisualStyleBackColor = true;
            // 
            // optCapFreightWH
            // 
            this.optCapFreightWH.AutoCheck = false;
            this.optCapFreightWH.AutoSize = true;
            this.dgRadioGrouper1.SetGroupID(this.optCapFreightWH, 2);
            this.optCapFreightWH.Location = new System.Drawing.Point(30, 32);
            this.optCapFreightWH.Name = "optCapFreightWH";
            this.optCapFreightWH.RightToModify = ((long)(0));
            this.optCapFreightWH.RightToView = ((long)(0));
            this.optCapFreightWH.Size = new System.Drawing.Size(82, 17);
            this.optCapFreightWH.TabIndex = 1;
            this.optCapFreightWH.TabStop = true;
            this.optCapFreightWH.Text = "Capitalize";
            this.optCapFreightWH.UseVisualStyleBackColor = true;
            // 
            // optCapFreightDS
            // 
            this.optCapFreightDS.AutoCheck = false;
            this.optCapFreightDS.AutoSize = true;
            this.dgRadioGrouper1.SetGroupID(this.optCapFreightDS, 3);
            this.optCapFreightDS.Location = new System.Drawing.Point(150, 32);
            this.optCapFreightDS.Name = "optCapFreightDS";
            this.optCapFreightDS.RightToModify = ((long)(0));
            this.optCapFreightDS.RightToView = ((long)(0));
            this.optCapFreightDS.Size = new System.Drawing.Size(82, 17);
            this.optCapFreightDS.TabIndex = 4;
            this.optCapFreightDS.TabStop = true;
            this.optCapFreightDS.Text = "Capitalize";
            this.optCapFreightDS.UseVisualStyleBackColor = true;
            // 
            // gbPriceRecon
            // 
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
            // 
            // gbTermDiscount
            // 
            this.gbTermDiscount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbTermDiscount.Controls.Add(this.chkExcludeFreight);
            this.gbTermDiscount.Controls.Add(this.chkExcludeMiscItems);
            this.gbTermDiscount.Enabled = false;
            this.gbTermDiscount.Location = new System.Drawing.Point(581, 558);
            this.gbTermDiscount.Name = "gbTermDiscount";
            this.gbTermDiscount.Size = new System.Drawing.Size(161, 79);
            this.gbTermDiscount.TabIndex = 5;
            this.gbTermDiscount.TabStop = false;
            this.gbTermDiscount.Text = "Terms discount:";
            this.gbTermDiscount.Visible = false;
            // 
            // chkExcludeFreight
            // 
            this.chkExcludeFreight.AutoSize = true;
            this.chkExcludeFreight.Location = new System.Drawing.Point(23, 43);
            this.chkExcludeFreight.Name = "chkExcludeFreight";
            this.chkExcludeFreight.RightToModify = ((long)(0));
            this.chkExcludeFreight.RightToView = ((long)(0));
            this.chkExcludeFreight.Size = new System.Drawing.Size(96, 17);
            this.chkExcludeFreight.TabIndex = 1;
            this.chkExcludeFreight.Text = "Exclude freight";
            this.chkExcludeFreight.UseVisualStyleBackColor = true;
            // 
            // chkExcludeMiscItems
            // 
            this.chkExcludeMiscItems.AutoSize = true;
            this.chkExcludeMiscItems.Location = new System.Drawing.Point(23, 20);
            this.chkExcludeMiscItems.Name = "chkExcludeMiscItems";
            this.chkExcludeMiscItems.RightToModify = ((long)(0));
            this.chkExcludeMiscItems.RightToView = ((long)(0));
            this.chkExcludeMiscItems.Size = new System.Drawing.Size(115, 17);
            this.chkExcludeMiscItems.TabIndex = 0;
            this.chkExcludeMiscItems.Text = "Exclude misc items";
            this.chkExcludeMiscItems.UseVisualStyleBackColor = true;
            // 
            // gbFreight
            // 
            this.gbFreight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbFreight.Controls.Add(this.optExpFreightDS);
            this.gbFreight.Controls.Add(this.lblDropShip);
            this.gbFreight.Controls.Add(this.lblWarehouse);
            this.gbFreight.Controls.Add(this.optExpFreightWH);
            this.gbFreight.Controls.Add(this.optCapFreightWH);
            this.gbFreight.Controls.Add(this.optCapFreightDS);
            this.gbFreight.Enabled = false;
            this.gbFreight.Location = new System.Drawing.Point(185, 570);
            this.gbFreight.Name = "gbFreight";
            this.gbFreight.Size = new System.Drawing.Size(249, 79);
            this.gbFreight.TabIndex = 6;
            this.gbFreight.TabStop = false;
            this.gbFreight.Text = "Freight:";
            // 
            // lblDropShip
            // 
            this.lblDropShip.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDropShip.AutoSize = true;
            this.lblDropShip.Location = new System.Drawing.Point(139, 15);
            this.lblDropShip.Name = "lblDropShip";
            this.lblDropShip.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblDropShip.Required = false;
            this.lblDropShip.ReserveSpace = false;
            this.lblDropShip.RightToModify = ((long)(0));
            this.lblDropShip.RightToView = ((long)(0));
            this.lblDropShip.Size = new System.Drawing.Size(93, 17);
            this.lblDropShip.TabIndex = 3;
            this.lblDropShip.Text = "Drop ship orders:";
            this.lblDropShip.WordWrapWidth = 0;
            // 
            // lblWarehouse
            // 
            this.lblWarehouse.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWarehouse.AutoSize = true;
            this.lblWarehouse.Location = new System.Drawing.Point(15, 15);
            this.lblWarehouse.Name = "lblWarehouse";
            this.lblWarehouse.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblWarehouse.Required = false;
            this.lblWarehouse.ReserveSpace = false;
            this.lblWarehouse.RightToModify = ((long)(0));
            this.lblWarehouse.RightToView = ((long)(0));
            this.lblWarehouse.Size = new System.Drawing.Size(103, 17);
            this.lblWarehouse.TabIndex = 0;
            this.lblWarehouse.Text = "Warehouse orders:";
            this.lblWarehouse.WordWrapWidth = 0;
            // 
            // tbEditControls
            // 
            this.tbEditControls.CanOverflow = false;
            this.tbEditControls.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbEditControls.Location = new System.Drawing.Point(0, 0);
            this.tbEditControls.Name = "tbEditControls";
            this.tbEditControls.Size = new System.Drawing.Size(861, 25);
            this.tbEditControls.TabIndex = 0;
            this.tbEditControls.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tbEditControls_ButtonClick);
            // 
            // frmPSNImportMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(861, 657);
            this.Controls.Add(this.tbEditControls);
            this.Controls.Add(this.gbFreight);
            this.Controls.Add(this.gbTermDiscount);
            this.Controls.Add(this.gbPriceRecon);
            this.Controls.Add(this.optInvoices);
            this.Controls.Add(this.optASN);
            this.Controls.Add(this.lstImport);
            this.MinimumSize = new System.Drawing.Size(824, 389);
            this.Name = ME_NAME;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PSN Import";
            this.Load += new System.EventHandler(this.frmPSNImportMain_Load);
            this.gbPriceRecon.ResumeLayout(false);
            this.gbPriceRecon.PerformLayout();
            this.gbTermDiscount.ResumeLayout(false);
            this.gbTermDiscount.PerformLayout();
            this.gbFreight.ResumeLayout(false);
            this.gbFreight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private DG.EA.UI.CustomFilteredList lstImport;
        private DG.Controls.DGRadioGrouper dgRadioGrouper1;
        private DG.Controls.DGRadioButton optASN;
        private DG.Controls.DGRadioButton optInvoices;
        private DG.Controls.DGGroupBox gbPriceRecon;
        private DG.Controls.DGGroupBox gbTermDiscount;
        private DG.Controls.DGGroupBox gbFreight;
        private DG.Controls.DGRadioButton optUsePOCost;
        private DG.Controls.DGRadioButton optUseInvoiceCost;
        private DG.Controls.DGCheckBox chkExcludeFreight;
        private DG.Controls.DGCheckBox chkExcludeMiscItems;
        private DG.Controls.DGRadioButton optExpFreightDS;
        private DG.Controls.DGLabel lblDropShip;
        private DG.Controls.DGLabel lblWarehouse;
        private DG.Controls.DGRadioButton optExpFreightWH;
        private DG.Controls.DGRadioButton optCapFreightWH;
        private DG.Controls.DGRadioButton optCapFreightDS;
        public System.Windows.Forms.ToolStrip tbEditControls;
    }
}
