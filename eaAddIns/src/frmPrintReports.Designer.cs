namespace eaAddIns
{
	partial class frmPrintReports
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkSalesTaxExemptions = new DG.Controls.DGCheckBox();
			this.optGroupByVendor = new DG.Controls.DGRadioButton();
			this.optGroupByTaxAuthority = new DG.Controls.DGRadioButton();
			this.chkSalesTaxByAuthority = new DG.Controls.DGCheckBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.cmdCancel = new DG.Controls.DGButton();
			this.cmdOK = new DG.Controls.DGButton();
			this.chkVatSummaryByTxnType = new DG.Controls.DGCheckBox();
			this.chkVatSummaryByRate = new DG.Controls.DGCheckBox();
			this.dgRadioGrouper1 = new DG.Controls.DGRadioGrouper();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkSalesTaxExemptions
			// 
			this.chkSalesTaxExemptions.AutoSize = true;
			this.tableLayoutPanel3.SetColumnSpan(this.chkSalesTaxExemptions, 3);
			this.chkSalesTaxExemptions.Location = new System.Drawing.Point(0, 0);
			this.chkSalesTaxExemptions.Margin = new System.Windows.Forms.Padding(0);
			this.chkSalesTaxExemptions.Name = "chkSalesTaxExemptions";
			this.chkSalesTaxExemptions.RightToModify = 0L;
			this.chkSalesTaxExemptions.RightToView = 0L;
			this.chkSalesTaxExemptions.Size = new System.Drawing.Size(136, 17);
			this.chkSalesTaxExemptions.TabIndex = 0;
			this.chkSalesTaxExemptions.Text = "[Sales tax exemptions]";
			this.chkSalesTaxExemptions.UseVisualStyleBackColor = true;
			this.chkSalesTaxExemptions.Visible = false;
			this.chkSalesTaxExemptions.CheckedChanged += new System.EventHandler(this.chkSalesTaxExemptions_CheckedChanged);
			// 
			// optGroupByVendor
			// 
			this.optGroupByVendor.AutoCheck = false;
			this.optGroupByVendor.AutoSize = true;
			this.optGroupByVendor.Checked = true;
			this.tableLayoutPanel3.SetColumnSpan(this.optGroupByVendor, 3);
			this.optGroupByVendor.Location = new System.Drawing.Point(20, 23);
			this.optGroupByVendor.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.optGroupByVendor.Name = "optGroupByVendor";
			this.optGroupByVendor.RightToModify = 0L;
			this.optGroupByVendor.RightToView = 0L;
			this.optGroupByVendor.Size = new System.Drawing.Size(126, 17);
			this.optGroupByVendor.TabIndex = 1;
			this.optGroupByVendor.TabStop = true;
			this.optGroupByVendor.Text = "[Group by vendor]";
			this.optGroupByVendor.UseVisualStyleBackColor = true;
			this.optGroupByVendor.Visible = false;
			// 
			// optGroupByTaxAuthority
			// 
			this.optGroupByTaxAuthority.AutoCheck = false;
			this.optGroupByTaxAuthority.AutoSize = true;
			this.tableLayoutPanel3.SetColumnSpan(this.optGroupByTaxAuthority, 3);
			this.optGroupByTaxAuthority.Location = new System.Drawing.Point(20, 46);
			this.optGroupByTaxAuthority.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.optGroupByTaxAuthority.Name = "optGroupByTaxAuthority";
			this.optGroupByTaxAuthority.RightToModify = 0L;
			this.optGroupByTaxAuthority.RightToView = 0L;
			this.optGroupByTaxAuthority.Size = new System.Drawing.Size(155, 17);
			this.optGroupByTaxAuthority.TabIndex = 2;
			this.optGroupByTaxAuthority.Text = "[Group by tax authority]";
			this.optGroupByTaxAuthority.UseVisualStyleBackColor = true;
			this.optGroupByTaxAuthority.Visible = false;
			// 
			// chkSalesTaxByAuthority
			// 
			this.chkSalesTaxByAuthority.AutoSize = true;
			this.tableLayoutPanel3.SetColumnSpan(this.chkSalesTaxByAuthority, 3);
			this.chkSalesTaxByAuthority.Location = new System.Drawing.Point(0, 69);
			this.chkSalesTaxByAuthority.Margin = new System.Windows.Forms.Padding(0);
			this.chkSalesTaxByAuthority.Name = "chkSalesTaxByAuthority";
			this.chkSalesTaxByAuthority.RightToModify = 0L;
			this.chkSalesTaxByAuthority.RightToView = 0L;
			this.chkSalesTaxByAuthority.Size = new System.Drawing.Size(140, 17);
			this.chkSalesTaxByAuthority.TabIndex = 3;
			this.chkSalesTaxByAuthority.Text = "[Sales tax by authority]";
			this.chkSalesTaxByAuthority.UseVisualStyleBackColor = true;
			this.chkSalesTaxByAuthority.Visible = false;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 3;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.cmdCancel, 2, 6);
			this.tableLayoutPanel3.Controls.Add(this.chkSalesTaxByAuthority, 0, 3);
			this.tableLayoutPanel3.Controls.Add(this.cmdOK, 1, 6);
			this.tableLayoutPanel3.Controls.Add(this.optGroupByTaxAuthority, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.chkSalesTaxExemptions, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.optGroupByVendor, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.chkVatSummaryByTxnType, 0, 4);
			this.tableLayoutPanel3.Controls.Add(this.chkVatSummaryByRate, 0, 5);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 7;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(222, 177);
			this.tableLayoutPanel3.TabIndex = 0;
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
			this.cmdCancel.Location = new System.Drawing.Point(152, 153);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0L;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 5;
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
			this.cmdOK.Location = new System.Drawing.Point(76, 153);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0L;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// chkVatSummaryByTxnType
			// 
			this.chkVatSummaryByTxnType.AutoSize = true;
			this.tableLayoutPanel3.SetColumnSpan(this.chkVatSummaryByTxnType, 3);
			this.chkVatSummaryByTxnType.Location = new System.Drawing.Point(0, 92);
			this.chkVatSummaryByTxnType.Margin = new System.Windows.Forms.Padding(0);
			this.chkVatSummaryByTxnType.Name = "chkVatSummaryByTxnType";
			this.chkVatSummaryByTxnType.RightToModify = 0L;
			this.chkVatSummaryByTxnType.RightToView = 0L;
			this.chkVatSummaryByTxnType.Size = new System.Drawing.Size(196, 17);
			this.chkVatSummaryByTxnType.TabIndex = 6;
			this.chkVatSummaryByTxnType.Text = "[VAT summary by transaction type]";
			this.chkVatSummaryByTxnType.UseVisualStyleBackColor = true;
			this.chkVatSummaryByTxnType.Visible = false;
			// 
			// chkVatSummaryByRate
			// 
			this.chkVatSummaryByRate.AutoSize = true;
			this.tableLayoutPanel3.SetColumnSpan(this.chkVatSummaryByRate, 3);
			this.chkVatSummaryByRate.Location = new System.Drawing.Point(0, 115);
			this.chkVatSummaryByRate.Margin = new System.Windows.Forms.Padding(0);
			this.chkVatSummaryByRate.Name = "chkVatSummaryByRate";
			this.chkVatSummaryByRate.RightToModify = 0L;
			this.chkVatSummaryByRate.RightToView = 0L;
			this.chkVatSummaryByRate.Size = new System.Drawing.Size(137, 17);
			this.chkVatSummaryByRate.TabIndex = 7;
			this.chkVatSummaryByRate.Text = "[VAT summary by rate]";
			this.chkVatSummaryByRate.UseVisualStyleBackColor = true;
			this.chkVatSummaryByRate.Visible = false;
			// 
			// frmPrintReports
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(245, 213);
			this.Controls.Add(this.tableLayoutPanel3);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPrintReports";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[Print Reports]";
			this.Shown += new System.EventHandler(this.frmPrintReports_Shown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmPrintReports_KeyUp);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DG.Controls.DGCheckBox chkSalesTaxExemptions;
		private DG.Controls.DGRadioButton optGroupByVendor;
		private DG.Controls.DGRadioButton optGroupByTaxAuthority;
		private DG.Controls.DGCheckBox chkSalesTaxByAuthority;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private DG.Controls.DGButton cmdCancel;
		private DG.Controls.DGButton cmdOK;
		private DG.Controls.DGCheckBox chkVatSummaryByTxnType;
		private DG.Controls.DGRadioGrouper dgRadioGrouper1;
		private DG.Controls.DGCheckBox chkVatSummaryByRate;
	}
}
