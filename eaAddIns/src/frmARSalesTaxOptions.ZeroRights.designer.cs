namespace eaAddIns
{
    partial class frmARSalesTaxOptions
    {
        #region Windows Form Designer generated code
        [System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.optTaxCycles = new DG.Controls.DGRadioButton();
			this.optDatePeriod = new DG.Controls.DGRadioButton();
			this.txtVendorInvoice = new DG.Controls.DGTextbox();
			this.txtDescription = new DG.Controls.DGTextbox();
			this.lblTaxAdjustments = new DG.Controls.DGDividerLabel();
			this.lblTaxPaymentMethod = new DG.Controls.DGDividerLabel();
			this.optCashBased = new DG.Controls.DGRadioButton();
			this.optAccrualBased = new DG.Controls.DGRadioButton();
			this.lblVendorInvoiceInformation = new DG.Controls.DGDividerLabel();
			this.lblVendorInvoice = new DG.Controls.DGLabel();
			this.lblDescription = new DG.Controls.DGLabel();
			this.lblDepartment = new DG.Controls.DGLabel();
			this.lkupAdjAccount = new DG.Controls.DGLookup();
			this.lblAdjAccount = new DG.Controls.DGLabel();
			this.lkupDept = new DG.Controls.DGLookup();
			this.lkupBranch = new DG.Controls.DGLookup();
			this.lkupDivisions = new DG.Controls.DGLookup();
			this.lblBranch = new DG.Controls.DGLabel();
			this.lblDivision = new DG.Controls.DGLabel();
			this.chkCashBasedIngorePartialPayments = new DG.Controls.DGCheckBox();
			this.lblCutOffMethod = new DG.Controls.DGDividerLabel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.cmdCancel = new DG.Controls.DGButton();
			this.cmdOK = new DG.Controls.DGButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lkupAdjAccount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupDept)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupBranch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupDivisions)).BeginInit();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 4;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 16);
			this.tableLayoutPanel1.Controls.Add(this.txtVendorInvoice, 3, 7);
			this.tableLayoutPanel1.Controls.Add(this.txtDescription, 3, 8);
			this.tableLayoutPanel1.Controls.Add(this.lblTaxAdjustments, 0, 10);
			this.tableLayoutPanel1.Controls.Add(this.lblTaxPaymentMethod, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.optCashBased, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.optAccrualBased, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblVendorInvoiceInformation, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.lblVendorInvoice, 1, 7);
			this.tableLayoutPanel1.Controls.Add(this.lblDescription, 1, 8);
			this.tableLayoutPanel1.Controls.Add(this.lblDepartment, 1, 12);
			this.tableLayoutPanel1.Controls.Add(this.lkupAdjAccount, 3, 11);
			this.tableLayoutPanel1.Controls.Add(this.lblAdjAccount, 1, 11);
			this.tableLayoutPanel1.Controls.Add(this.lkupDept, 3, 12);
			this.tableLayoutPanel1.Controls.Add(this.lkupBranch, 3, 13);
			this.tableLayoutPanel1.Controls.Add(this.lkupDivisions, 3, 14);
			this.tableLayoutPanel1.Controls.Add(this.lblBranch, 1, 13);
			this.tableLayoutPanel1.Controls.Add(this.lblDivision, 1, 14);
			this.tableLayoutPanel1.Controls.Add(this.chkCashBasedIngorePartialPayments, 2, 4);
			this.tableLayoutPanel1.Controls.Add(this.lblCutOffMethod, 0, 15);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 3, 18);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 20;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(447, 411);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 4;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 4);
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.optTaxCycles, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.optDatePeriod, 1, 1);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 329);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 2);
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(441, 40);
			this.tableLayoutPanel2.TabIndex = 1;
			// 
			// optTaxCycles
			// 
			this.optTaxCycles.AutoSize = true;
			this.tableLayoutPanel2.SetColumnSpan(this.optTaxCycles, 2);
			this.optTaxCycles.Location = new System.Drawing.Point(15, 0);
			this.optTaxCycles.Margin = new System.Windows.Forms.Padding(0);
			this.optTaxCycles.Name = "optTaxCycles";
			this.optTaxCycles.RightToModify = 0L;
			this.optTaxCycles.RightToView = 0L;
			this.optTaxCycles.Size = new System.Drawing.Size(95, 17);
			this.optTaxCycles.TabIndex = 20;
			this.optTaxCycles.Text = "[Tax cycles]";
			this.optTaxCycles.UseVisualStyleBackColor = true;
			this.optTaxCycles.CheckedChanged += new System.EventHandler(this.optTaxCycles_CheckedChanged);
			// 
			// optDatePeriod
			// 
			this.optDatePeriod.AutoSize = true;
			this.optDatePeriod.Checked = true;
			this.tableLayoutPanel2.SetColumnSpan(this.optDatePeriod, 2);
			this.optDatePeriod.Location = new System.Drawing.Point(15, 20);
			this.optDatePeriod.Margin = new System.Windows.Forms.Padding(0);
			this.optDatePeriod.Name = "optDatePeriod";
			this.optDatePeriod.RightToModify = 0L;
			this.optDatePeriod.RightToView = 0L;
			this.optDatePeriod.Size = new System.Drawing.Size(128, 17);
			this.optDatePeriod.TabIndex = 19;
			this.optDatePeriod.TabStop = true;
			this.optDatePeriod.Text = "[By date or period]";
			this.optDatePeriod.UseVisualStyleBackColor = true;
			this.optDatePeriod.CheckedChanged += new System.EventHandler(this.optDatePeriod_CheckedChanged);
			// 
			// txtVendorInvoice
			// 
			this.txtVendorInvoice.AcceptsReturn = true;
			this.txtVendorInvoice.BackColor = System.Drawing.SystemColors.Window;
			this.txtVendorInvoice.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtVendorInvoice.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtVendorInvoice.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtVendorInvoice.Location = new System.Drawing.Point(127, 135);
			this.txtVendorInvoice.Margin = new System.Windows.Forms.Padding(0);
			this.txtVendorInvoice.MaxLength = 255;
			this.txtVendorInvoice.Name = "txtVendorInvoice";
			this.txtVendorInvoice.RightToModify = 0L;
			this.txtVendorInvoice.RightToView = 0L;
			this.txtVendorInvoice.Size = new System.Drawing.Size(231, 21);
			this.txtVendorInvoice.TabIndex = 5;
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
			this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDescription.Location = new System.Drawing.Point(127, 158);
			this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
			this.txtDescription.MaxLength = 255;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtDescription.RightToModify = 0L;
			this.txtDescription.RightToView = 0L;
			this.txtDescription.Size = new System.Drawing.Size(231, 21);
			this.txtDescription.TabIndex = 7;
			// 
			// lblTaxAdjustments
			// 
			this.lblTaxAdjustments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.SetColumnSpan(this.lblTaxAdjustments, 4);
			this.lblTaxAdjustments.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblTaxAdjustments.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblTaxAdjustments.Location = new System.Drawing.Point(0, 191);
			this.lblTaxAdjustments.Margin = new System.Windows.Forms.Padding(0);
			this.lblTaxAdjustments.Name = "lblTaxAdjustments";
			this.lblTaxAdjustments.Required = false;
			this.lblTaxAdjustments.ReserveSpace = false;
			this.lblTaxAdjustments.RightToView = 0L;
			this.lblTaxAdjustments.Size = new System.Drawing.Size(447, 17);
			this.lblTaxAdjustments.TabIndex = 8;
			this.lblTaxAdjustments.TabStop = false;
			this.lblTaxAdjustments.Text = "[Tax adjustments]";
			// 
			// lblTaxPaymentMethod
			// 
			this.lblTaxPaymentMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTaxPaymentMethod.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.SetColumnSpan(this.lblTaxPaymentMethod, 4);
			this.lblTaxPaymentMethod.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblTaxPaymentMethod.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblTaxPaymentMethod.Location = new System.Drawing.Point(0, 20);
			this.lblTaxPaymentMethod.Margin = new System.Windows.Forms.Padding(0);
			this.lblTaxPaymentMethod.Name = "lblTaxPaymentMethod";
			this.lblTaxPaymentMethod.Required = false;
			this.lblTaxPaymentMethod.ReserveSpace = false;
			this.lblTaxPaymentMethod.RightToView = 0L;
			this.lblTaxPaymentMethod.Size = new System.Drawing.Size(447, 18);
			this.lblTaxPaymentMethod.TabIndex = 0;
			this.lblTaxPaymentMethod.TabStop = false;
			this.lblTaxPaymentMethod.Text = "[Tax payment method]";
			// 
			// optCashBased
			// 
			this.optCashBased.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optCashBased, 2);
			this.optCashBased.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optCashBased.Location = new System.Drawing.Point(15, 61);
			this.optCashBased.Margin = new System.Windows.Forms.Padding(0);
			this.optCashBased.Name = "optCashBased";
			this.optCashBased.RightToModify = 0L;
			this.optCashBased.RightToView = 0L;
			this.optCashBased.Size = new System.Drawing.Size(101, 17);
			this.optCashBased.TabIndex = 2;
			this.optCashBased.Text = "[Cash based]";
			this.optCashBased.UseVisualStyleBackColor = true;
			this.optCashBased.CheckedChanged += new System.EventHandler(this.optCashBased_CheckedChanged);
			// 
			// optAccrualBased
			// 
			this.optAccrualBased.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.optAccrualBased, 2);
			this.optAccrualBased.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optAccrualBased.Location = new System.Drawing.Point(15, 38);
			this.optAccrualBased.Margin = new System.Windows.Forms.Padding(0);
			this.optAccrualBased.Name = "optAccrualBased";
			this.optAccrualBased.RightToModify = 0L;
			this.optAccrualBased.RightToView = 0L;
			this.optAccrualBased.Size = new System.Drawing.Size(112, 17);
			this.optAccrualBased.TabIndex = 1;
			this.optAccrualBased.Text = "[Accrual based]";
			this.optAccrualBased.UseVisualStyleBackColor = true;
			this.optAccrualBased.CheckedChanged += new System.EventHandler(this.optAccrualBased_CheckedChanged);
			// 
			// lblVendorInvoiceInformation
			// 
			this.lblVendorInvoiceInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblVendorInvoiceInformation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.SetColumnSpan(this.lblVendorInvoiceInformation, 4);
			this.lblVendorInvoiceInformation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblVendorInvoiceInformation.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblVendorInvoiceInformation.Location = new System.Drawing.Point(0, 117);
			this.lblVendorInvoiceInformation.Margin = new System.Windows.Forms.Padding(0);
			this.lblVendorInvoiceInformation.Name = "lblVendorInvoiceInformation";
			this.lblVendorInvoiceInformation.Required = false;
			this.lblVendorInvoiceInformation.ReserveSpace = false;
			this.lblVendorInvoiceInformation.RightToView = 0L;
			this.lblVendorInvoiceInformation.Size = new System.Drawing.Size(447, 18);
			this.lblVendorInvoiceInformation.TabIndex = 3;
			this.lblVendorInvoiceInformation.TabStop = false;
			this.lblVendorInvoiceInformation.Text = "[Vendor invoice information]";
			// 
			// lblVendorInvoice
			// 
			this.lblVendorInvoice.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblVendorInvoice.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblVendorInvoice, 2);
			this.lblVendorInvoice.Location = new System.Drawing.Point(15, 139);
			this.lblVendorInvoice.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblVendorInvoice.Name = "lblVendorInvoice";
			this.lblVendorInvoice.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblVendorInvoice.Required = true;
			this.lblVendorInvoice.ReserveSpace = true;
			this.lblVendorInvoice.RightToModify = 0L;
			this.lblVendorInvoice.RightToView = 0L;
			this.lblVendorInvoice.Size = new System.Drawing.Size(103, 17);
			this.lblVendorInvoice.TabIndex = 4;
			this.lblVendorInvoice.Text = "[Vendor Invoice:]";
			this.lblVendorInvoice.WordWrapWidth = 0;
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDescription.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblDescription, 2);
			this.lblDescription.Location = new System.Drawing.Point(15, 162);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDescription.Required = true;
			this.lblDescription.ReserveSpace = true;
			this.lblDescription.RightToModify = 0L;
			this.lblDescription.RightToView = 0L;
			this.lblDescription.Size = new System.Drawing.Size(84, 17);
			this.lblDescription.TabIndex = 6;
			this.lblDescription.Text = "[Description:]";
			this.lblDescription.WordWrapWidth = 0;
			// 
			// lblDepartment
			// 
			this.lblDepartment.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblDepartment, 2);
			this.lblDepartment.Location = new System.Drawing.Point(15, 236);
			this.lblDepartment.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDepartment.Name = "lblDepartment";
			this.lblDepartment.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDepartment.Required = true;
			this.lblDepartment.ReserveSpace = true;
			this.lblDepartment.RightToModify = 0L;
			this.lblDepartment.RightToView = 0L;
			this.lblDepartment.Size = new System.Drawing.Size(84, 17);
			this.lblDepartment.TabIndex = 11;
			this.lblDepartment.Text = "[Department]";
			this.lblDepartment.WordWrapWidth = 0;
			// 
			// lkupAdjAccount
			// 
			this.lkupAdjAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lkupAdjAccount.Location = new System.Drawing.Point(127, 211);
			this.lkupAdjAccount.Margin = new System.Windows.Forms.Padding(0);
			this.lkupAdjAccount.Name = "lkupAdjAccount";
			this.lkupAdjAccount.Padding = new System.Windows.Forms.Padding(2);
			this.lkupAdjAccount.RightToModify = 0L;
			this.lkupAdjAccount.RightToView = 0L;
			this.lkupAdjAccount.Size = new System.Drawing.Size(320, 21);
			this.lkupAdjAccount.TabIndex = 10;
			// 
			// lblAdjAccount
			// 
			this.lblAdjAccount.AutoEllipsis = true;
			this.lblAdjAccount.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblAdjAccount, 2);
			this.lblAdjAccount.Location = new System.Drawing.Point(15, 213);
			this.lblAdjAccount.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblAdjAccount.Name = "lblAdjAccount";
			this.lblAdjAccount.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblAdjAccount.Required = true;
			this.lblAdjAccount.ReserveSpace = true;
			this.lblAdjAccount.RightToModify = 0L;
			this.lblAdjAccount.RightToView = 0L;
			this.lblAdjAccount.Size = new System.Drawing.Size(66, 17);
			this.lblAdjAccount.TabIndex = 9;
			this.lblAdjAccount.Text = "[Account]";
			this.lblAdjAccount.WordWrapWidth = 0;
			// 
			// lkupDept
			// 
			this.lkupDept.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lkupDept.Location = new System.Drawing.Point(127, 234);
			this.lkupDept.Margin = new System.Windows.Forms.Padding(0);
			this.lkupDept.Name = "lkupDept";
			this.lkupDept.Padding = new System.Windows.Forms.Padding(2);
			this.lkupDept.RightToModify = 0L;
			this.lkupDept.RightToView = 0L;
			this.lkupDept.Size = new System.Drawing.Size(320, 21);
			this.lkupDept.TabIndex = 12;
			// 
			// lkupBranch
			// 
			this.lkupBranch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lkupBranch.Location = new System.Drawing.Point(127, 257);
			this.lkupBranch.Margin = new System.Windows.Forms.Padding(0);
			this.lkupBranch.Name = "lkupBranch";
			this.lkupBranch.Padding = new System.Windows.Forms.Padding(2);
			this.lkupBranch.RightToModify = 0L;
			this.lkupBranch.RightToView = 0L;
			this.lkupBranch.Size = new System.Drawing.Size(320, 21);
			this.lkupBranch.TabIndex = 14;
			// 
			// lkupDivisions
			// 
			this.lkupDivisions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lkupDivisions.Location = new System.Drawing.Point(127, 280);
			this.lkupDivisions.Margin = new System.Windows.Forms.Padding(0);
			this.lkupDivisions.Name = "lkupDivisions";
			this.lkupDivisions.Padding = new System.Windows.Forms.Padding(2);
			this.lkupDivisions.RightToModify = 0L;
			this.lkupDivisions.RightToView = 0L;
			this.lkupDivisions.Size = new System.Drawing.Size(320, 21);
			this.lkupDivisions.TabIndex = 16;
			// 
			// lblBranch
			// 
			this.lblBranch.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblBranch, 2);
			this.lblBranch.Location = new System.Drawing.Point(15, 259);
			this.lblBranch.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblBranch.Name = "lblBranch";
			this.lblBranch.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblBranch.Required = true;
			this.lblBranch.ReserveSpace = true;
			this.lblBranch.RightToModify = 0L;
			this.lblBranch.RightToView = 0L;
			this.lblBranch.Size = new System.Drawing.Size(60, 17);
			this.lblBranch.TabIndex = 13;
			this.lblBranch.Text = "[Branch]";
			this.lblBranch.WordWrapWidth = 0;
			// 
			// lblDivision
			// 
			this.lblDivision.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblDivision, 2);
			this.lblDivision.Location = new System.Drawing.Point(15, 282);
			this.lblDivision.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDivision.Name = "lblDivision";
			this.lblDivision.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDivision.Required = true;
			this.lblDivision.ReserveSpace = true;
			this.lblDivision.RightToModify = 0L;
			this.lblDivision.RightToView = 0L;
			this.lblDivision.Size = new System.Drawing.Size(63, 17);
			this.lblDivision.TabIndex = 15;
			this.lblDivision.Text = "[Division]";
			this.lblDivision.WordWrapWidth = 0;
			// 
			// chkCashBasedIngorePartialPayments
			// 
			this.chkCashBasedIngorePartialPayments.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.chkCashBasedIngorePartialPayments, 2);
			this.chkCashBasedIngorePartialPayments.Location = new System.Drawing.Point(33, 87);
			this.chkCashBasedIngorePartialPayments.Name = "chkCashBasedIngorePartialPayments";
			this.chkCashBasedIngorePartialPayments.RightToModify = 0L;
			this.chkCashBasedIngorePartialPayments.RightToView = 0L;
			this.chkCashBasedIngorePartialPayments.Size = new System.Drawing.Size(239, 17);
			this.chkCashBasedIngorePartialPayments.TabIndex = 3;
			this.chkCashBasedIngorePartialPayments.Text = "[Do not pay taxes for partially paid invoices]";
			this.chkCashBasedIngorePartialPayments.UseVisualStyleBackColor = true;
			// 
			// lblCutOffMethod
			// 
			this.lblCutOffMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblCutOffMethod.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.SetColumnSpan(this.lblCutOffMethod, 4);
			this.lblCutOffMethod.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblCutOffMethod.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblCutOffMethod.Location = new System.Drawing.Point(3, 306);
			this.lblCutOffMethod.Name = "lblCutOffMethod";
			this.lblCutOffMethod.Required = false;
			this.lblCutOffMethod.ReserveSpace = false;
			this.lblCutOffMethod.RightToView = 0L;
			this.lblCutOffMethod.Size = new System.Drawing.Size(441, 17);
			this.lblCutOffMethod.TabIndex = 18;
			this.lblCutOffMethod.TabStop = false;
			this.lblCutOffMethod.Text = "Cut off method";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 5;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.cmdCancel, 3, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdOK, 2, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(295, 387);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(152, 24);
			this.tableLayoutPanel3.TabIndex = 17;
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(82, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0L;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(6, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0L;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 0;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// frmARSalesTaxOptions
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(479, 442);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(11, 28);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmARSalesTaxOptions";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[Sales tax options]";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmARSalesTaxOptions_KeyUp);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.lkupAdjAccount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupDept)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupBranch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkupDivisions)).EndInit();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
		private System.ComponentModel.IContainer components;
    	public System.Windows.Forms.ToolTip ToolTip1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DG.Controls.DGLabel lblDescription;
		private DG.Controls.DGLabel lblVendorInvoice;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private DG.Controls.DGButton cmdCancel;
		private DG.Controls.DGButton cmdOK;
		private DG.Controls.DGTextbox txtDescription;
		private DG.Controls.DGTextbox txtVendorInvoice;
		private DG.Controls.DGRadioButton optAccrualBased;
		private DG.Controls.DGRadioButton optCashBased;
		private DG.Controls.DGDividerLabel lblTaxAdjustments;
		private DG.Controls.DGDividerLabel lblTaxPaymentMethod;
		private DG.Controls.DGDividerLabel lblVendorInvoiceInformation;
		private DG.Controls.DGLabel lblDepartment;
		private DG.Controls.DGLookup lkupAdjAccount;
		private DG.Controls.DGLabel lblAdjAccount;
		private DG.Controls.DGLookup lkupDept;
		private DG.Controls.DGLookup lkupBranch;
		private DG.Controls.DGLookup lkupDivisions;
		private DG.Controls.DGLabel lblBranch;
		private DG.Controls.DGLabel lblDivision;
		private DG.Controls.DGCheckBox chkCashBasedIngorePartialPayments;
		private DG.Controls.DGDividerLabel lblCutOffMethod;
		private DG.Controls.DGRadioButton optDatePeriod;
		private DG.Controls.DGRadioButton optTaxCycles;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
