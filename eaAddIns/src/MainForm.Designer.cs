namespace eaAddIns
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblAddIn = new System.Windows.Forms.Label();
            this.lblRecordID = new System.Windows.Forms.Label();
            this.txtRecordID = new System.Windows.Forms.TextBox();
            this.cboAddIn = new System.Windows.Forms.ComboBox();
            this.tblMain = new System.Windows.Forms.TableLayoutPanel();
            this.tblMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdOK.AutoSize = true;
            this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOK.Location = new System.Drawing.Point(215, 56);
            this.cmdOK.MinimumSize = new System.Drawing.Size(56, 0);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(56, 23);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblAddIn
            // 
            this.lblAddIn.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAddIn.AutoSize = true;
            this.lblAddIn.Location = new System.Drawing.Point(3, 7);
            this.lblAddIn.Name = "lblAddIn";
            this.lblAddIn.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblAddIn.Size = new System.Drawing.Size(43, 13);
            this.lblAddIn.TabIndex = 1;
            this.lblAddIn.Text = "Addin:";
            // 
            // lblRecordID
            // 
            this.lblRecordID.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRecordID.AutoSize = true;
            this.lblRecordID.Location = new System.Drawing.Point(3, 33);
            this.lblRecordID.Name = "lblRecordID";
            this.lblRecordID.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblRecordID.Size = new System.Drawing.Size(65, 13);
            this.lblRecordID.TabIndex = 2;
            this.lblRecordID.Text = "Record ID:";
            // 
            // txtRecordID
            // 
            this.txtRecordID.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtRecordID.Location = new System.Drawing.Point(74, 30);
            this.txtRecordID.Name = "txtRecordID";
            this.txtRecordID.Size = new System.Drawing.Size(47, 20);
            this.txtRecordID.TabIndex = 4;
            // 
            // cboAddIn
            // 
            this.cboAddIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tblMain.SetColumnSpan(this.cboAddIn, 2);
            this.cboAddIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAddIn.FormattingEnabled = true;
            this.cboAddIn.Items.AddRange(new object[] {
            "ItemContractRates",
            "SCQContracts",
            "SCQContractStatuses",
            "eaUserManagement",
            "Analytics",
            "CCVaultTool",
            "SCCallProcedures"});
            this.cboAddIn.Location = new System.Drawing.Point(74, 3);
            this.cboAddIn.Name = "cboAddIn";
            this.cboAddIn.Size = new System.Drawing.Size(197, 21);
            this.cboAddIn.TabIndex = 5;
            // 
            // tblMain
            // 
            this.tblMain.AutoSize = true;
            this.tblMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblMain.ColumnCount = 3;
            this.tblMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblMain.Controls.Add(this.lblAddIn, 0, 0);
            this.tblMain.Controls.Add(this.cmdOK, 2, 2);
            this.tblMain.Controls.Add(this.lblRecordID, 0, 1);
            this.tblMain.Controls.Add(this.txtRecordID, 1, 1);
            this.tblMain.Controls.Add(this.cboAddIn, 1, 0);
            this.tblMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblMain.Location = new System.Drawing.Point(3, 3);
            this.tblMain.Name = "tblMain";
            this.tblMain.RowCount = 3;
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMain.Size = new System.Drawing.Size(274, 83);
            this.tblMain.TabIndex = 6;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(280, 89);
            this.Controls.Add(this.tblMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ME_NAME;
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Text = "AddIn Test Screen";
            this.tblMain.ResumeLayout(false);
            this.tblMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label lblAddIn;
        private System.Windows.Forms.Label lblRecordID;
        private System.Windows.Forms.TextBox txtRecordID;
        private System.Windows.Forms.ComboBox cboAddIn;
        private System.Windows.Forms.TableLayoutPanel tblMain;
    }
}
