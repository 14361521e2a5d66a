using System;
using System.Windows.Forms;
using DG.Controls;

namespace eaAddIns.PSNImport
{
	partial class frmPSNASNPullParams
	{
		private System.ComponentModel.IContainer components;
		private DGLabel lblFromDate;
		internal DGDateTimePicker dtpFromDate;
		private DGLabel lblToDate;
		internal DGDateTimePicker dtpToDate;
		internal DGCheckBox chkAllVendors;
		internal DGLookup lkupVendors;
		private DGLabel lblVendor;
		private DGButton cmdCancel;
		private DGButton cmdOK;
		private TableLayoutPanel tableLayoutPanel1;

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			this.dtpFromDate = new DGDateTimePicker();
			this.dtpToDate = new DGDateTimePicker();
			this.lblFromDate = new DGLabel();
			this.lblToDate = new DGLabel();
			this.chkAllVendors = new DGCheckBox();
			this.lkupVendors = new DGLookup();
			this.lblVendor = new DGLabel();
			this.cmdCancel = new DGButton();
			this.cmdOK = new DGButton();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.lkupVendors)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtpFromDate
			// 
			this.dtpFromDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.tableLayoutPanel1.SetColumnSpan(this.dtpFromDate, 4);
			this.dtpFromDate.CustomFormat = DGDateTimePickerCustomFormat.DD_MMM_YYYY;
			this.dtpFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpFromDate.Location = new System.Drawing.Point(85, 61);
			this.dtpFromDate.MinimumSize = new System.Drawing.Size(100, 20);
			this.dtpFromDate.Name = "dtpFromDate";
			this.dtpFromDate.RightToModify = ((long)(0));
			this.dtpFromDate.RightToView = ((long)(0));
			this.dtpFromDate.Size = new System.Drawing.Size(100, 20);
			this.dtpFromDate.TabIndex = 4;
			// 
			// dtpToDate
			// 
			this.dtpToDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.tableLayoutPanel1.SetColumnSpan(this.dtpToDate, 4);
			this.dtpToDate.CustomFormat = DGDateTimePickerCustomFormat.DD_MMM_YYYY;
			this.dtpToDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpToDate.Location = new System.Drawing.Point(85, 87);
			this.dtpToDate.MinimumSize = new System.Drawing.Size(100, 20);
			this.dtpToDate.Name = "dtpToDate";
			this.dtpToDate.RightToModify = ((long)(0));
			this.dtpToDate.RightToView = ((long)(0));
			this.dtpToDate.Size = new System.Drawing.Size(100, 20);
			this.dtpToDate.TabIndex = 6;
			// 
			// lblFromDate
			// 
			this.lblFromDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblFromDate.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblFromDate, 2);
			this.lblFromDate.Location = new System.Drawing.Point(3, 62);
			this.lblFromDate.Name = "lblFromDate";
			this.lblFromDate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblFromDate.Required = false;
			this.lblFromDate.ReserveSpace = false;
			this.lblFromDate.RightToModify = ((long)(0));
			this.lblFromDate.RightToView = ((long)(0));
			this.lblFromDate.Size = new System.Drawing.Size(63, 17);
			this.lblFromDate.TabIndex = 3;
			this.lblFromDate.Text = "From date:";
			this.lblFromDate.WordWrapWidth = 0;
			// 
			// lblToDate
			// 
			this.lblToDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblToDate.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblToDate, 2);
			this.lblToDate.Location = new System.Drawing.Point(3, 88);
			this.lblToDate.Name = "lblToDate";
			this.lblToDate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblToDate.Required = false;
			this.lblToDate.ReserveSpace = false;
			this.lblToDate.RightToModify = ((long)(0));
			this.lblToDate.RightToView = ((long)(0));
			this.lblToDate.Size = new System.Drawing.Size(53, 17);
			this.lblToDate.TabIndex = 5;
			this.lblToDate.Text = "To date:";
			this.lblToDate.WordWrapWidth = 0;
			// 
			// chkAllVendors
			// 
			this.chkAllVendors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkAllVendors.AutoSize = true;
			this.chkAllVendors.Checked = true;
			this.chkAllVendors.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tableLayoutPanel1.SetColumnSpan(this.chkAllVendors, 6);
			this.chkAllVendors.Location = new System.Drawing.Point(3, 3);
			this.chkAllVendors.Name = "chkAllVendors";
			this.chkAllVendors.RightToModify = ((long)(0));
			this.chkAllVendors.RightToView = ((long)(0));
			this.chkAllVendors.Size = new System.Drawing.Size(104, 17);
			this.chkAllVendors.TabIndex = 0;
			this.chkAllVendors.Text = "All PSN Vendors";
			this.chkAllVendors.UseVisualStyleBackColor = true;
			this.chkAllVendors.CheckedChanged += new System.EventHandler(this.chkAllVendors_CheckedChanged);
			// 
			// lkupVendors
			// 
			this.lkupVendors.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lkupVendors.CausesValidation = false;
			this.tableLayoutPanel1.SetColumnSpan(this.lkupVendors, 3);
			this.lkupVendors.Enabled = false;
			this.lkupVendors.Location = new System.Drawing.Point(85, 26);
			this.lkupVendors.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.lkupVendors.Name = "lkupVendors";
			this.lkupVendors.Padding = new System.Windows.Forms.Padding(2);
			this.lkupVendors.RightToModify = ((long)(0));
			this.lkupVendors.RightToView = ((long)(0));
			this.lkupVendors.Size = new System.Drawing.Size(179, 22);
			this.lkupVendors.TabIndex = 2;
			// 
			// lblVendor
			// 
			this.lblVendor.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblVendor.AutoSize = true;
			this.lblVendor.Location = new System.Drawing.Point(23, 27);
			this.lblVendor.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
			this.lblVendor.Name = "lblVendor";
			this.lblVendor.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblVendor.Required = false;
			this.lblVendor.ReserveSpace = true;
			this.lblVendor.RightToModify = ((long)(0));
			this.lblVendor.RightToView = ((long)(0));
			this.lblVendor.Size = new System.Drawing.Size(56, 17);
			this.lblVendor.TabIndex = 1;
			this.lblVendor.Text = "Vendor:";
			this.lblVendor.WordWrapWidth = 0;
			// 
			// cmdCancel
			// 
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.CausesValidation = false;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(197, 125);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 15, 0, 5);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = ((long)(0));
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 8;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(121, 125);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 15, 0, 5);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = ((long)(0));
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 7;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 6;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.Controls.Add(this.chkAllVendors, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.cmdOK, 4, 5);
			this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 5, 5);
			this.tableLayoutPanel1.Controls.Add(this.lkupVendors, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.dtpToDate, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblFromDate, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.dtpFromDate, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblToDate, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblVendor, 1, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 7);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 6;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(267, 154);
			this.tableLayoutPanel1.TabIndex = 9;
			// 
			// frmPSNASNPullParams
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(283, 165);
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPSNASNPullParams";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmPSNASNPullParams";
			this.Load += new System.EventHandler(this.frmPSNASNPullParams_Load);
			((System.ComponentModel.ISupportInitialize)(this.lkupVendors)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
