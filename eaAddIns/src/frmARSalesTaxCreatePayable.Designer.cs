namespace eaAddIns
{
    partial class frmARSalesTaxCreatePayable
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
            this.dtpDate = new DG.Controls.DGDateTimePicker();
            this.dtpDueDate = new DG.Controls.DGDateTimePicker();
            this.txtBatch = new DG.Controls.DGTextbox();
            this.optUseVendorTerms = new DG.Controls.DGRadioButton();
            this.optDueDate = new DG.Controls.DGRadioButton();
            this.chkPrint = new DG.Controls.DGCheckBox();
            this.cmdCancel = new DG.Controls.DGButton();
            this.cmdOK = new DG.Controls.DGButton();
            this.lblDate = new DG.Controls.DGLabel();
            this.lblBatch = new DG.Controls.DGLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtpDate
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dtpDate, 3);
            this.dtpDate.CustomFormat = DG.Controls.DGDateTimePickerCustomFormat.Medium;
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDate.Location = new System.Drawing.Point(48, 0);
            this.dtpDate.Margin = new System.Windows.Forms.Padding(0);
            this.dtpDate.MaximumSize = new System.Drawing.Size(4, 21);
            this.dtpDate.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.RightToModify = ((long)(0));
            this.dtpDate.RightToView = ((long)(0));
            this.dtpDate.Size = new System.Drawing.Size(100, 21);
            this.dtpDate.TabIndex = 1;
            // 
            // dtpDueDate
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dtpDueDate, 3);
            this.dtpDueDate.CustomFormat = DG.Controls.DGDateTimePickerCustomFormat.Medium;
            this.dtpDueDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDueDate.Location = new System.Drawing.Point(89, 89);
            this.dtpDueDate.Margin = new System.Windows.Forms.Padding(0);
            this.dtpDueDate.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpDueDate.Name = "dtpDueDate";
            this.dtpDueDate.RightToModify = ((long)(0));
            this.dtpDueDate.RightToView = ((long)(0));
            this.dtpDueDate.Size = new System.Drawing.Size(100, 21);
            this.dtpDueDate.TabIndex = 6;
            // 
            // txtBatch
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtBatch, 3);
            this.txtBatch.Location = new System.Drawing.Point(48, 23);
            this.txtBatch.Margin = new System.Windows.Forms.Padding(0);
            this.txtBatch.Name = "txtBatch";
            this.txtBatch.RightToModify = ((long)(0));
            this.txtBatch.RightToView = ((long)(0));
            this.txtBatch.Size = new System.Drawing.Size(100, 21);
            this.txtBatch.TabIndex = 3;
            // 
            // optUseVendorTerms
            // 
            this.optUseVendorTerms.AutoSize = true;
            this.optUseVendorTerms.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.optUseVendorTerms, 5);
            this.optUseVendorTerms.Location = new System.Drawing.Point(0, 66);
            this.optUseVendorTerms.Margin = new System.Windows.Forms.Padding(0);
            this.optUseVendorTerms.Name = "optUseVendorTerms";
            this.optUseVendorTerms.RightToModify = ((long)(0));
            this.optUseVendorTerms.RightToView = ((long)(0));
            this.optUseVendorTerms.Size = new System.Drawing.Size(227, 17);
            this.optUseVendorTerms.TabIndex = 4;
            this.optUseVendorTerms.TabStop = true;
            this.optUseVendorTerms.Text = "[Calculate due date from vendor terms]";
            this.optUseVendorTerms.UseVisualStyleBackColor = true;
            // 
            // optDueDate
            // 
            this.optDueDate.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.optDueDate, 2);
            this.optDueDate.Location = new System.Drawing.Point(0, 89);
            this.optDueDate.Margin = new System.Windows.Forms.Padding(0);
            this.optDueDate.Name = "optDueDate";
            this.optDueDate.RightToModify = ((long)(0));
            this.optDueDate.RightToView = ((long)(0));
            this.optDueDate.Size = new System.Drawing.Size(89, 17);
            this.optDueDate.TabIndex = 5;
            this.optDueDate.Text = "[Due date]";
            this.optDueDate.UseVisualStyleBackColor = true;
            this.optDueDate.CheckedChanged += new System.EventHandler(this.optDueDate_CheckedChanged);
            // 
            // chkPrint
            // 
            this.chkPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkPrint.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkPrint, 2);
            this.chkPrint.Location = new System.Drawing.Point(0, 134);
            this.chkPrint.Margin = new System.Windows.Forms.Padding(0);
            this.chkPrint.Name = "chkPrint";
            this.chkPrint.RightToModify = ((long)(0));
            this.chkPrint.RightToView = ((long)(0));
            this.chkPrint.Size = new System.Drawing.Size(56, 17);
            this.chkPrint.TabIndex = 7;
            this.chkPrint.Text = "[Print]";
            this.chkPrint.UseVisualStyleBackColor = true;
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
            this.cmdCancel.Location = new System.Drawing.Point(171, 127);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.RightToView = ((long)(0));
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 9;
            this.cmdCancel.Text = "[Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = false;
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
            this.cmdOK.Location = new System.Drawing.Point(95, 127);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
            this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.RightToView = ((long)(0));
            this.cmdOK.Size = new System.Drawing.Size(70, 24);
            this.cmdOK.TabIndex = 8;
            this.cmdOK.Text = "[OK]";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(0, 2);
            this.lblDate.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblDate.Name = "lblDate";
            this.lblDate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblDate.Required = false;
            this.lblDate.ReserveSpace = false;
            this.lblDate.RightToModify = ((long)(0));
            this.lblDate.RightToView = ((long)(0));
            this.lblDate.Size = new System.Drawing.Size(44, 17);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "[Date]";
            this.lblDate.WordWrapWidth = ((short)(0));
            // 
            // lblBatch
            // 
            this.lblBatch.AutoSize = true;
            this.lblBatch.Location = new System.Drawing.Point(0, 25);
            this.lblBatch.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblBatch.Name = "lblBatch";
            this.lblBatch.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblBatch.Required = false;
            this.lblBatch.ReserveSpace = false;
            this.lblBatch.RightToModify = ((long)(0));
            this.lblBatch.RightToView = ((long)(0));
            this.lblBatch.Size = new System.Drawing.Size(48, 17);
            this.lblBatch.TabIndex = 2;
            this.lblBatch.Text = "[Batch]";
            this.lblBatch.WordWrapWidth = ((short)(0));
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 4, 5);
            this.tableLayoutPanel1.Controls.Add(this.dtpDueDate, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.optDueDate, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblBatch, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.optUseVendorTerms, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtBatch, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDate, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkPrint, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.dtpDate, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(241, 151);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // frmARSalesTaxCreatePayable
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(284, 216);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmARSalesTaxCreatePayable";
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmARSalesTaxCreatePayable";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmARSalesTaxCreatePayables_KeyUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DG.Controls.DGDateTimePicker dtpDate;
        private DG.Controls.DGDateTimePicker dtpDueDate;
        private DG.Controls.DGTextbox txtBatch;
        private DG.Controls.DGRadioButton optUseVendorTerms;
        private DG.Controls.DGRadioButton optDueDate;
        private DG.Controls.DGCheckBox chkPrint;
        private DG.Controls.DGButton cmdCancel;
        private DG.Controls.DGButton cmdOK;
        private DG.Controls.DGLabel lblDate;
        private DG.Controls.DGLabel lblBatch;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
