using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
namespace eaAddIns
{
	public partial class frmSCQContractBulkImport : DG.Utils.UI.DGFormBase
	{
		
        private void InitializeComponent()
        {
            this.optImportFromExcel = new DG.Controls.DGRadioButton();
            this.optImportFromText = new DG.Controls.DGRadioButton();
            this.lblExcelFilePath = new DG.Controls.DGLabel();
            this.cmdOpenExcelFile = new DG.Controls.DGButton();
            this.txtExcelFile = new DG.Controls.DGTextbox();
            this.lblContractFilePath = new DG.Controls.DGLabel();
            this.cmdOpenContractsFile = new DG.Controls.DGButton();
            this.txtContractsFile = new DG.Controls.DGTextbox();
            this.lblEquipmentFilePath = new DG.Controls.DGLabel();
            this.cmdOpenEquipmentFile = new DG.Controls.DGButton();
            this.txtEquipmentFile = new DG.Controls.DGTextbox();
            this.lblMeterGroupsFilePath = new DG.Controls.DGLabel();
            this.cmdOpenMeterGroupsFile = new DG.Controls.DGButton();
            this.txtMeterGroupsFile = new DG.Controls.DGTextbox();
            this.lblDetailMetersFilePat = new DG.Controls.DGLabel();
            this.cmdOpenDetailMetersFile = new DG.Controls.DGButton();
            this.txtDetailMetersFile = new DG.Controls.DGTextbox();
            this.lblIssuesFilePath = new DG.Controls.DGLabel();
            this.cmdOpenIssuesFile = new DG.Controls.DGButton();
            this.txtIssuesfile = new DG.Controls.DGTextbox();
            this.cmdOK = new DG.Controls.DGButton();
            this.cmdCancel = new DG.Controls.DGButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkImportOnlyIfNoErrors = new DG.Controls.DGCheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // optImportFromExcel
            // 
            this.optImportFromExcel.AutoSize = true;
            this.optImportFromExcel.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.optImportFromExcel, 5);
            this.optImportFromExcel.Location = new System.Drawing.Point(3, 3);
            this.optImportFromExcel.Name = "optImportFromExcel";
            this.optImportFromExcel.RightToModify = 0L;
            this.optImportFromExcel.RightToView = 0L;
            this.optImportFromExcel.Size = new System.Drawing.Size(189, 17);
            this.optImportFromExcel.TabIndex = 0;
            this.optImportFromExcel.TabStop = true;
            this.optImportFromExcel.Text = "[Import from an Excel workbook]";
            this.optImportFromExcel.UseVisualStyleBackColor = true;
            this.optImportFromExcel.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // optImportFromText
            // 
            this.optImportFromText.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.optImportFromText, 5);
            this.optImportFromText.Location = new System.Drawing.Point(3, 97);
            this.optImportFromText.Name = "optImportFromText";
            this.optImportFromText.RightToModify = 0L;
            this.optImportFromText.RightToView = 0L;
            this.optImportFromText.Size = new System.Drawing.Size(198, 17);
            this.optImportFromText.TabIndex = 4;
            this.optImportFromText.TabStop = true;
            this.optImportFromText.Text = "[Import from tab-delimited text files]";
            this.optImportFromText.UseVisualStyleBackColor = true;
            this.optImportFromText.CheckedChanged += new System.EventHandler(this.option_CheckedChanged);
            // 
            // lblExcelFilePath
            // 
            this.lblExcelFilePath.AutoSize = true;
            this.lblExcelFilePath.Location = new System.Drawing.Point(20, 25);
            this.lblExcelFilePath.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblExcelFilePath.Name = "lblExcelFilePath";
            this.lblExcelFilePath.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblExcelFilePath.Required = false;
            this.lblExcelFilePath.ReserveSpace = false;
            this.lblExcelFilePath.RightToModify = 0L;
            this.lblExcelFilePath.RightToView = 0L;
            this.lblExcelFilePath.Size = new System.Drawing.Size(62, 17);
            this.lblExcelFilePath.TabIndex = 1;
            this.lblExcelFilePath.Text = "[File path:]";
            this.lblExcelFilePath.WordWrapWidth = 0;
            // 
            // cmdOpenExcelFile
            // 
            this.cmdOpenExcelFile.AutoSize = true;
            this.cmdOpenExcelFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOpenExcelFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOpenExcelFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOpenExcelFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOpenExcelFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOpenExcelFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOpenExcelFile.Location = new System.Drawing.Point(398, 23);
            this.cmdOpenExcelFile.Margin = new System.Windows.Forms.Padding(0);
            this.cmdOpenExcelFile.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdOpenExcelFile.MinimumSize = new System.Drawing.Size(35, 21);
            this.cmdOpenExcelFile.Name = "cmdOpenExcelFile";
            this.cmdOpenExcelFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOpenExcelFile.RightToView = 0L;
            this.cmdOpenExcelFile.Size = new System.Drawing.Size(35, 21);
            this.cmdOpenExcelFile.TabIndex = 3;
            this.cmdOpenExcelFile.Text = "...";
            this.cmdOpenExcelFile.UseVisualStyleBackColor = false;
            this.cmdOpenExcelFile.Click += new System.EventHandler(this.cmdOpenExcelFile_Click);
            // 
            // txtExcelFile
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtExcelFile, 2);
            this.txtExcelFile.Location = new System.Drawing.Point(92, 23);
            this.txtExcelFile.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.txtExcelFile.Name = "txtExcelFile";
            this.txtExcelFile.RightToModify = 0L;
            this.txtExcelFile.RightToView = 0L;
            this.txtExcelFile.Size = new System.Drawing.Size(289, 20);
            this.txtExcelFile.TabIndex = 2;
            // 
            // lblContractFilePath
            // 
            this.lblContractFilePath.AutoSize = true;
            this.lblContractFilePath.Location = new System.Drawing.Point(20, 119);
            this.lblContractFilePath.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblContractFilePath.Name = "lblContractFilePath";
            this.lblContractFilePath.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblContractFilePath.Required = false;
            this.lblContractFilePath.ReserveSpace = false;
            this.lblContractFilePath.RightToModify = 0L;
            this.lblContractFilePath.RightToView = 0L;
            this.lblContractFilePath.Size = new System.Drawing.Size(62, 17);
            this.lblContractFilePath.TabIndex = 5;
            this.lblContractFilePath.Text = "[File path:]";
            this.lblContractFilePath.WordWrapWidth = 0;
            // 
            // cmdOpenContractsFile
            // 
            this.cmdOpenContractsFile.AutoSize = true;
            this.cmdOpenContractsFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOpenContractsFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOpenContractsFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOpenContractsFile.Enabled = false;
            this.cmdOpenContractsFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOpenContractsFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOpenContractsFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOpenContractsFile.Location = new System.Drawing.Point(398, 117);
            this.cmdOpenContractsFile.Margin = new System.Windows.Forms.Padding(0);
            this.cmdOpenContractsFile.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdOpenContractsFile.MinimumSize = new System.Drawing.Size(35, 21);
            this.cmdOpenContractsFile.Name = "cmdOpenContractsFile";
            this.cmdOpenContractsFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOpenContractsFile.RightToView = 0L;
            this.cmdOpenContractsFile.Size = new System.Drawing.Size(35, 21);
            this.cmdOpenContractsFile.TabIndex = 7;
            this.cmdOpenContractsFile.Text = "...";
            this.cmdOpenContractsFile.UseVisualStyleBackColor = false;
            this.cmdOpenContractsFile.Click += new System.EventHandler(this.FileBrowse_Click);
            // 
            // txtContractsFile
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtContractsFile, 2);
            this.txtContractsFile.Enabled = false;
            this.txtContractsFile.Location = new System.Drawing.Point(92, 117);
            this.txtContractsFile.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.txtContractsFile.Name = "txtContractsFile";
            this.txtContractsFile.RightToModify = 0L;
            this.txtContractsFile.RightToView = 0L;
            this.txtContractsFile.Size = new System.Drawing.Size(289, 20);
            this.txtContractsFile.TabIndex = 6;
            // 
            // lblEquipmentFilePath
            // 
            this.lblEquipmentFilePath.AutoSize = true;
            this.lblEquipmentFilePath.Location = new System.Drawing.Point(20, 140);
            this.lblEquipmentFilePath.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblEquipmentFilePath.Name = "lblEquipmentFilePath";
            this.lblEquipmentFilePath.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblEquipmentFilePath.Required = false;
            this.lblEquipmentFilePath.ReserveSpace = false;
            this.lblEquipmentFilePath.RightToModify = 0L;
            this.lblEquipmentFilePath.RightToView = 0L;
            this.lblEquipmentFilePath.Size = new System.Drawing.Size(62, 17);
            this.lblEquipmentFilePath.TabIndex = 8;
            this.lblEquipmentFilePath.Text = "[File path:]";
            this.lblEquipmentFilePath.WordWrapWidth = 0;
            // 
            // cmdOpenEquipmentFile
            // 
            this.cmdOpenEquipmentFile.AutoSize = true;
            this.cmdOpenEquipmentFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOpenEquipmentFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOpenEquipmentFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOpenEquipmentFile.Enabled = false;
            this.cmdOpenEquipmentFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOpenEquipmentFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOpenEquipmentFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOpenEquipmentFile.Location = new System.Drawing.Point(398, 138);
            this.cmdOpenEquipmentFile.Margin = new System.Windows.Forms.Padding(0);
            this.cmdOpenEquipmentFile.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdOpenEquipmentFile.MinimumSize = new System.Drawing.Size(35, 21);
            this.cmdOpenEquipmentFile.Name = "cmdOpenEquipmentFile";
            this.cmdOpenEquipmentFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOpenEquipmentFile.RightToView = 0L;
            this.cmdOpenEquipmentFile.Size = new System.Drawing.Size(35, 21);
            this.cmdOpenEquipmentFile.TabIndex = 10;
            this.cmdOpenEquipmentFile.Text = "...";
            this.cmdOpenEquipmentFile.UseVisualStyleBackColor = false;
            this.cmdOpenEquipmentFile.Click += new System.EventHandler(this.FileBrowse_Click);
            // 
            // txtEquipmentFile
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtEquipmentFile, 2);
            this.txtEquipmentFile.Enabled = false;
            this.txtEquipmentFile.Location = new System.Drawing.Point(92, 138);
            this.txtEquipmentFile.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.txtEquipmentFile.Name = "txtEquipmentFile";
            this.txtEquipmentFile.RightToModify = 0L;
            this.txtEquipmentFile.RightToView = 0L;
            this.txtEquipmentFile.Size = new System.Drawing.Size(289, 20);
            this.txtEquipmentFile.TabIndex = 9;
            // 
            // lblMeterGroupsFilePath
            // 
            this.lblMeterGroupsFilePath.AutoSize = true;
            this.lblMeterGroupsFilePath.Location = new System.Drawing.Point(20, 161);
            this.lblMeterGroupsFilePath.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblMeterGroupsFilePath.Name = "lblMeterGroupsFilePath";
            this.lblMeterGroupsFilePath.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblMeterGroupsFilePath.Required = false;
            this.lblMeterGroupsFilePath.ReserveSpace = false;
            this.lblMeterGroupsFilePath.RightToModify = 0L;
            this.lblMeterGroupsFilePath.RightToView = 0L;
            this.lblMeterGroupsFilePath.Size = new System.Drawing.Size(62, 17);
            this.lblMeterGroupsFilePath.TabIndex = 11;
            this.lblMeterGroupsFilePath.Text = "[File path:]";
            this.lblMeterGroupsFilePath.WordWrapWidth = 0;
            // 
            // cmdOpenMeterGroupsFile
            // 
            this.cmdOpenMeterGroupsFile.AutoSize = true;
            this.cmdOpenMeterGroupsFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOpenMeterGroupsFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOpenMeterGroupsFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOpenMeterGroupsFile.Enabled = false;
            this.cmdOpenMeterGroupsFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOpenMeterGroupsFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOpenMeterGroupsFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOpenMeterGroupsFile.Location = new System.Drawing.Point(398, 159);
            this.cmdOpenMeterGroupsFile.Margin = new System.Windows.Forms.Padding(0);
            this.cmdOpenMeterGroupsFile.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdOpenMeterGroupsFile.MinimumSize = new System.Drawing.Size(35, 21);
            this.cmdOpenMeterGroupsFile.Name = "cmdOpenMeterGroupsFile";
            this.cmdOpenMeterGroupsFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOpenMeterGroupsFile.RightToView = 0L;
            this.cmdOpenMeterGroupsFile.Size = new System.Drawing.Size(35, 21);
            this.cmdOpenMeterGroupsFile.TabIndex = 13;
            this.cmdOpenMeterGroupsFile.Text = "...";
            this.cmdOpenMeterGroupsFile.UseVisualStyleBackColor = false;
            this.cmdOpenMeterGroupsFile.Click += new System.EventHandler(this.FileBrowse_Click);
            // 
            // txtMeterGroupsFile
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtMeterGroupsFile, 2);
            this.txtMeterGroupsFile.Enabled = false;
            this.txtMeterGroupsFile.Location = new System.Drawing.Point(92, 159);
            this.txtMeterGroupsFile.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.txtMeterGroupsFile.Name = "txtMeterGroupsFile";
            this.txtMeterGroupsFile.RightToModify = 0L;
            this.txtMeterGroupsFile.RightToView = 0L;
            this.txtMeterGroupsFile.Size = new System.Drawing.Size(289, 20);
            this.txtMeterGroupsFile.TabIndex = 12;
            // 
            // lblDetailMetersFilePat
            // 
            this.lblDetailMetersFilePat.AutoSize = true;
            this.lblDetailMetersFilePat.Location = new System.Drawing.Point(20, 182);
            this.lblDetailMetersFilePat.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblDetailMetersFilePat.Name = "lblDetailMetersFilePat";
            this.lblDetailMetersFilePat.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblDetailMetersFilePat.Required = false;
            this.lblDetailMetersFilePat.ReserveSpace = false;
            this.lblDetailMetersFilePat.RightToModify = 0L;
            this.lblDetailMetersFilePat.RightToView = 0L;
            this.lblDetailMetersFilePat.Size = new System.Drawing.Size(62, 17);
            this.lblDetailMetersFilePat.TabIndex = 14;
            this.lblDetailMetersFilePat.Text = "[File path:]";
            this.lblDetailMetersFilePat.WordWrapWidth = 0;
            // 
            // cmdOpenDetailMetersFile
            // 
            this.cmdOpenDetailMetersFile.AutoSize = true;
            this.cmdOpenDetailMetersFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOpenDetailMetersFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOpenDetailMetersFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOpenDetailMetersFile.Enabled = false;
            this.cmdOpenDetailMetersFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOpenDetailMetersFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOpenDetailMetersFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOpenDetailMetersFile.Location = new System.Drawing.Point(398, 180);
            this.cmdOpenDetailMetersFile.Margin = new System.Windows.Forms.Padding(0);
            this.cmdOpenDetailMetersFile.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdOpenDetailMetersFile.MinimumSize = new System.Drawing.Size(35, 21);
            this.cmdOpenDetailMetersFile.Name = "cmdOpenDetailMetersFile";
            this.cmdOpenDetailMetersFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOpenDetailMetersFile.RightToView = 0L;
            this.cmdOpenDetailMetersFile.Size = new System.Drawing.Size(35, 21);
            this.cmdOpenDetailMetersFile.TabIndex = 16;
            this.cmdOpenDetailMetersFile.Text = "...";
            this.cmdOpenDetailMetersFile.UseVisualStyleBackColor = false;
            this.cmdOpenDetailMetersFile.Click += new System.EventHandler(this.FileBrowse_Click);
            // 
            // txtDetailMetersFile
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtDetailMetersFile, 2);
            this.txtDetailMetersFile.Enabled = false;
            this.txtDetailMetersFile.Location = new System.Drawing.Point(92, 180);
            this.txtDetailMetersFile.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.txtDetailMetersFile.Name = "txtDetailMetersFile";
            this.txtDetailMetersFile.RightToModify = 0L;
            this.txtDetailMetersFile.RightToView = 0L;
            this.txtDetailMetersFile.Size = new System.Drawing.Size(289, 20);
            this.txtDetailMetersFile.TabIndex = 15;
            // 
            // lblIssuesFilePath
            // 
            this.lblIssuesFilePath.AutoSize = true;
            this.lblIssuesFilePath.Location = new System.Drawing.Point(20, 253);
            this.lblIssuesFilePath.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblIssuesFilePath.Name = "lblIssuesFilePath";
            this.lblIssuesFilePath.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblIssuesFilePath.Required = false;
            this.lblIssuesFilePath.ReserveSpace = false;
            this.lblIssuesFilePath.RightToModify = 0L;
            this.lblIssuesFilePath.RightToView = 0L;
            this.lblIssuesFilePath.Size = new System.Drawing.Size(62, 17);
            this.lblIssuesFilePath.TabIndex = 17;
            this.lblIssuesFilePath.Text = "[File path:]";
            this.lblIssuesFilePath.WordWrapWidth = 0;
            // 
            // cmdOpenIssuesFile
            // 
            this.cmdOpenIssuesFile.AutoSize = true;
            this.cmdOpenIssuesFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOpenIssuesFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOpenIssuesFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOpenIssuesFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOpenIssuesFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOpenIssuesFile.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOpenIssuesFile.Location = new System.Drawing.Point(398, 251);
            this.cmdOpenIssuesFile.Margin = new System.Windows.Forms.Padding(0);
            this.cmdOpenIssuesFile.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdOpenIssuesFile.MinimumSize = new System.Drawing.Size(35, 21);
            this.cmdOpenIssuesFile.Name = "cmdOpenIssuesFile";
            this.cmdOpenIssuesFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOpenIssuesFile.RightToView = 0L;
            this.cmdOpenIssuesFile.Size = new System.Drawing.Size(35, 21);
            this.cmdOpenIssuesFile.TabIndex = 19;
            this.cmdOpenIssuesFile.Text = "...";
            this.cmdOpenIssuesFile.UseVisualStyleBackColor = false;
            this.cmdOpenIssuesFile.Click += new System.EventHandler(this.FileBrowse_Click);
            // 
            // txtIssuesfile
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtIssuesfile, 2);
            this.txtIssuesfile.Location = new System.Drawing.Point(92, 251);
            this.txtIssuesfile.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.txtIssuesfile.Name = "txtIssuesfile";
            this.txtIssuesfile.RightToModify = 0L;
            this.txtIssuesfile.RightToView = 0L;
            this.txtIssuesfile.Size = new System.Drawing.Size(289, 20);
            this.txtIssuesfile.TabIndex = 18;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Right;
            this.cmdOK.AutoSize = true;
            this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(328, 292);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 20, 0, 3);
            this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.RightToView = 0L;
            this.cmdOK.Size = new System.Drawing.Size(70, 24);
            this.cmdOK.TabIndex = 20;
            this.cmdOK.Text = "[OK]";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Right;
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.CausesValidation = false;
            this.tableLayoutPanel1.SetColumnSpan(this.cmdCancel, 2);
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(12, 339);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 20, 0, 3);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.RightToView = 0L;
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 21;
            this.cmdCancel.Text = "[Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20f));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240f));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.optImportFromExcel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.lblExcelFilePath, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtExcelFile, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenIssuesFile, 4, 9);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenExcelFile, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtIssuesfile, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.optImportFromText, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblContractFilePath, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenDetailMetersFile, 4, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblDetailMetersFilePat, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenMeterGroupsFile, 4, 6);
            this.tableLayoutPanel1.Controls.Add(this.txtDetailMetersFile, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.txtContractsFile, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenContractsFile, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtMeterGroupsFile, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblEquipmentFilePath, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblMeterGroupsFilePath, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.txtEquipmentFile, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenEquipmentFile, 4, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblIssuesFilePath, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 3, 10);
            this.tableLayoutPanel1.Controls.Add(this.chkImportOnlyIfNoErrors, 1, 10);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 16, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(433, 339);
            this.tableLayoutPanel1.TabIndex = 39;
            // 
            // chkImportOnlyIfNoErrors
            // 
            this.chkImportOnlyIfNoErrors.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkImportOnlyIfNoErrors.AutoSize = true;
            this.chkImportOnlyIfNoErrors.Checked = true;
            this.chkImportOnlyIfNoErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tableLayoutPanel1.SetColumnSpan(this.chkImportOnlyIfNoErrors, 2);
            this.chkImportOnlyIfNoErrors.Location = new System.Drawing.Point(23, 299);
            this.chkImportOnlyIfNoErrors.Name = "chkImportOnlyIfNoErrors";
            this.chkImportOnlyIfNoErrors.RightToModify = 0L;
            this.chkImportOnlyIfNoErrors.RightToView = 0L;
            this.chkImportOnlyIfNoErrors.Size = new System.Drawing.Size(180, 17);
            this.chkImportOnlyIfNoErrors.TabIndex = 22;
            this.chkImportOnlyIfNoErrors.Text = "[Import only if no errors detected]";
            this.chkImportOnlyIfNoErrors.UseVisualStyleBackColor = true;
            // 
            // frmSCQContractBulkImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(512, 338);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = ME_NAME;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Bulk Import Settings";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
