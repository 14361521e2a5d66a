namespace eaAddIns.SCCallProcedures
{
	partial class frmSCCallProceduresSelect
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///  Clean up any resources being used.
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
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkCustomer = new System.Windows.Forms.CheckBox();
			this.chkModel = new System.Windows.Forms.CheckBox();
			this.lblProcedures = new DG.Controls.DGLabel();
			this.lkupProcedures = new DG.Controls.DGLookup();
			this.txtProcedureDetails = new DG.Controls.DGTextbox();
			this.cmdCopyToClipboard = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.lblFilterBy = new DG.Controls.DGDividerLabel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.lkupProcedures)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkCustomer
			// 
			this.chkCustomer.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkCustomer.AutoSize = true;
			this.chkCustomer.Checked = true;
			this.chkCustomer.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tableLayoutPanel1.SetColumnSpan(this.chkCustomer, 6);
			this.chkCustomer.Location = new System.Drawing.Point(18, 27);
			this.chkCustomer.Name = "chkCustomer";
			this.chkCustomer.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.chkCustomer.Size = new System.Drawing.Size(82, 17);
			this.chkCustomer.TabIndex = 1;
			this.chkCustomer.Text = "[Customer]";
			this.chkCustomer.CheckStateChanged += new System.EventHandler(this.chkCustomer_CheckStateChanged);
			// 
			// chkModel
			// 
			this.chkModel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkModel.AutoSize = true;
			this.chkModel.Checked = true;
			this.chkModel.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tableLayoutPanel1.SetColumnSpan(this.chkModel, 6);
			this.chkModel.Location = new System.Drawing.Point(18, 50);
			this.chkModel.Name = "chkModel";
			this.chkModel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.chkModel.Size = new System.Drawing.Size(67, 17);
			this.chkModel.TabIndex = 4;
			this.chkModel.Text = "[Model]";
			this.chkModel.CheckStateChanged += new System.EventHandler(this.chkModel_CheckStateChanged);
			// 
			// lblProcedures
			// 
			this.lblProcedures.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblProcedures.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblProcedures, 2);
			this.lblProcedures.ForwardMouseEvents = false;
			this.lblProcedures.Location = new System.Drawing.Point(3, 75);
			this.lblProcedures.Name = "lblProcedures";
			this.lblProcedures.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblProcedures.Required = false;
			this.lblProcedures.ReserveSpace = false;
			this.lblProcedures.Size = new System.Drawing.Size(68, 17);
			this.lblProcedures.TabIndex = 8;
			this.lblProcedures.Text = "[Procedure]";
			this.lblProcedures.WordWrapWidth = 0;
			// 
			// lkupProcedures
			// 
			this.lkupProcedures.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lkupProcedures.Location = new System.Drawing.Point(77, 73);
			this.lkupProcedures.Name = "lkupProcedures";
			this.lkupProcedures.Size = new System.Drawing.Size(169, 21);
			this.lkupProcedures.TabIndex = 9;
			this.lkupProcedures.LookupID += new DG.Controls.DGLookup.DGLookupIDEventHandler(this.lkupProcedures_LookupID);
			// 
			// txtProcedureDetails
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.txtProcedureDetails, 7);
			this.txtProcedureDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtProcedureDetails.Location = new System.Drawing.Point(3, 100);
			this.txtProcedureDetails.Multiline = true;
			this.txtProcedureDetails.Name = "txtProcedureDetails";
			this.txtProcedureDetails.Size = new System.Drawing.Size(609, 253);
			this.txtProcedureDetails.TabIndex = 10;
			// 
			// cmdCopyToClipboard
			// 
			this.cmdCopyToClipboard.AutoSize = true;
			this.cmdCopyToClipboard.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.SetColumnSpan(this.cmdCopyToClipboard, 3);
			this.cmdCopyToClipboard.Location = new System.Drawing.Point(3, 359);
			this.cmdCopyToClipboard.Name = "cmdCopyToClipboard";
			this.cmdCopyToClipboard.Size = new System.Drawing.Size(210, 23);
			this.cmdCopyToClipboard.TabIndex = 11;
			this.cmdCopyToClipboard.Text = "[Close and copy procedures to clipboard]";
			this.cmdCopyToClipboard.UseVisualStyleBackColor = true;
			this.cmdCopyToClipboard.Click += new System.EventHandler(this.cmdCopyToClipboard_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.Location = new System.Drawing.Point(382, 359);
			this.cmdOK.MinimumSize = new System.Drawing.Size(60, 0);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(164, 23);
			this.cmdOK.TabIndex = 12;
			this.cmdOK.Text = "[Save procedures to call notes]";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdCancel.Location = new System.Drawing.Point(552, 359);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(60, 0);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(60, 23);
			this.cmdCancel.TabIndex = 13;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// lblFilterBy
			// 
			this.lblFilterBy.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.tableLayoutPanel1.SetColumnSpan(this.lblFilterBy, 3);
			this.lblFilterBy.LineColor = System.Drawing.SystemColors.ControlDark;
			this.lblFilterBy.Location = new System.Drawing.Point(3, 3);
			this.lblFilterBy.Name = "lblFilterBy";
			this.lblFilterBy.Required = false;
			this.lblFilterBy.ReserveSpace = false;
			this.lblFilterBy.Size = new System.Drawing.Size(243, 18);
			this.lblFilterBy.TabIndex = 0;
			this.lblFilterBy.TabStop = false;
			this.lblFilterBy.Text = "[Filter by]";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 7;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.lblFilterBy, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 6, 6);
			this.tableLayoutPanel1.Controls.Add(this.txtProcedureDetails, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.lkupProcedures, 2, 4);
			this.tableLayoutPanel1.Controls.Add(this.lblProcedures, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.chkCustomer, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.chkModel, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.cmdCopyToClipboard, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.cmdOK, 5, 6);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(615, 385);
			this.tableLayoutPanel1.TabIndex = 13;
			// 
			// frmSCCallProceduresSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(634, 399);
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSCCallProceduresSelect";
			this.Text = "Select call procedures";
			((System.ComponentModel.ISupportInitialize)(this.lkupProcedures)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
