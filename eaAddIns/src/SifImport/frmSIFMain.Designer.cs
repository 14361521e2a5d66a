namespace eaAddIns.SifImport
{
    partial class frmSIFMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (_frmItemDefaults != null))
            {
                _frmItemDefaults.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.txtSifFile = new DG.Controls.DGTextbox();
            this.lblSifFile = new DG.Controls.DGLabel();
            this.lkupCustomers = new DG.Controls.DGLookup();
            this.lblCustomers = new DG.Controls.DGLabel();
            this.lkupContacts = new DG.Controls.DGLookup();
            this.lblContacts = new DG.Controls.DGLabel();
            this.chkOverrideBranch = new DG.Controls.DGCheckBox();
            this.lkupBranch = new DG.Controls.DGLookup();
            this.lblBranch = new DG.Controls.DGLabel();
            this.chkOverrideDept = new DG.Controls.DGCheckBox();
            this.lkupDepartment = new DG.Controls.DGLookup();
            this.lblDepartment = new DG.Controls.DGLabel();
            this.chkSpecifySONumber = new DG.Controls.DGCheckBox();
            this.txtSONumber = new DG.Controls.DGTextbox();
            this.lblSONumber = new DG.Controls.DGLabel();
            this.chkSpecifyPONumber = new DG.Controls.DGCheckBox();
            this.txtPONumber = new DG.Controls.DGTextbox();
            this.lblPONumber = new DG.Controls.DGLabel();
            this.chkMarkAsBackOrdered = new DG.Controls.DGCheckBox();
            this.cmdBrowse = new DG.Controls.DGButton();
            this.cmdDefaults = new DG.Controls.DGButton();
            this.cmdMCMap = new DG.Controls.DGButton();
            this.cmdImport = new DG.Controls.DGButton();
            this.cmdClose = new DG.Controls.DGButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSifFile
            // 
            this.lblSifFile.AutoSize = true;
            this.lblSifFile.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSifFile.Name = "lblSifFile";
            this.lblSifFile.Text = "SIF file:";
            this.txtSifFile.Name = "txtSifFile";
            this.txtSifFile.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblSifFile, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSifFile, 1, 0);
            // 
            // lkupCustomers
            // 
            this.lblCustomers.AutoSize = true;
            this.lblCustomers.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCustomers.Name = "lblCustomers";
            this.lblCustomers.Text = "Customer:";
            this.lkupCustomers.Name = "lkupCustomers";
            this.lkupCustomers.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblCustomers, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lkupCustomers, 1, 1);
            // 
            // lkupContacts
            // 
            this.lblContacts.AutoSize = true;
            this.lblContacts.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblContacts.Name = "lblContacts";
            this.lblContacts.Text = "Contact:";
            this.lkupContacts.Name = "lkupContacts";
            this.lkupContacts.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblContacts, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lkupContacts, 1, 2);
            // 
            // chkOverrideBranch
            // 
            this.chkOverrideBranch.AutoSize = true;
            this.chkOverrideBranch.Name = "chkOverrideBranch";
            this.chkOverrideBranch.Text = "Override the branch";
            this.tableLayoutPanel1.Controls.Add(this.chkOverrideBranch, 0, 3);
            this.tableLayoutPanel1.SetColumnSpan(this.chkOverrideBranch, 2);
            // 
            // lkupBranch
            // 
            this.lblBranch.AutoSize = true;
            this.lblBranch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBranch.Name = "lblBranch";
            this.lblBranch.Text = "Branch:";
            this.lkupBranch.Name = "lkupBranch";
            this.lkupBranch.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblBranch, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lkupBranch, 1, 4);
            // 
            // chkOverrideDept
            // 
            this.chkOverrideDept.AutoSize = true;
            this.chkOverrideDept.Name = "chkOverrideDept";
            this.chkOverrideDept.Text = "Override the department";
            this.tableLayoutPanel1.Controls.Add(this.chkOverrideDept, 0, 5);
            this.tableLayoutPanel1.SetColumnSpan(this.chkOverrideDept, 2);
            // 
            // lkupDepartment
            // 
            this.lblDepartment.AutoSize = true;
            this.lblDepartment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDepartment.Name = "lblDepartment";
            this.lblDepartment.Text = "Department:";
            this.lkupDepartment.Name = "lkupDepartment";
            this.lkupDepartment.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblDepartment, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lkupDepartment, 1, 6);
            // 
            // chkSpecifySONumber
            // 
            this.chkSpecifySONumber.AutoSize = true;
            this.chkSpecifySONumber.Name = "chkSpecifySONumber";
            this.chkSpecifySONumber.Text = "Specify the order number";
            this.tableLayoutPanel1.Controls.Add(this.chkSpecifySONumber, 0, 7);
            this.tableLayoutPanel1.SetColumnSpan(this.chkSpecifySONumber, 2);
            // 
            // txtSONumber
            // 
            this.lblSONumber.AutoSize = true;
            this.lblSONumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSONumber.Name = "lblSONumber";
            this.lblSONumber.Text = "Order number:";
            this.txtSONumber.Name = "txtSONumber";
            this.txtSONumber.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblSONumber, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.txtSONumber, 1, 8);
            // 
            // chkSpecifyPONumber
            // 
            this.chkSpecifyPONumber.AutoSize = true;
            this.chkSpecifyPONumber.Name = "chkSpecifyPONumber";
            this.chkSpecifyPONumber.Text = "Specify the customer PO number";
            this.tableLayoutPanel1.Controls.Add(this.chkSpecifyPONumber, 0, 9);
            this.tableLayoutPanel1.SetColumnSpan(this.chkSpecifyPONumber, 2);
            // 
            // txtPONumber
            // 
            this.lblPONumber.AutoSize = true;
            this.lblPONumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPONumber.Name = "lblPONumber";
            this.lblPONumber.Text = "Customer PO number:";
            this.txtPONumber.Name = "txtPONumber";
            this.txtPONumber.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblPONumber, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.txtPONumber, 1, 10);
            // 
            // chkMarkAsBackOrdered
            // 
            this.chkMarkAsBackOrdered.AutoSize = true;
            this.chkMarkAsBackOrdered.Name = "chkMarkAsBackOrdered";
            this.chkMarkAsBackOrdered.Text = "Mark the lines back-ordered";
            this.tableLayoutPanel1.Controls.Add(this.chkMarkAsBackOrdered, 0, 11);
            this.tableLayoutPanel1.SetColumnSpan(this.chkMarkAsBackOrdered, 2);
            // cmdBrowse
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(90, 23);
            this.cmdBrowse.Text = "Browse...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            this.tableLayoutPanel1.Controls.Add(this.cmdBrowse, 0, 12);
            // cmdDefaults
            this.cmdDefaults.Name = "cmdDefaults";
            this.cmdDefaults.Size = new System.Drawing.Size(90, 23);
            this.cmdDefaults.Text = "Defaults...";
            this.cmdDefaults.UseVisualStyleBackColor = true;
            this.cmdDefaults.Click += new System.EventHandler(this.cmdDefaults_Click);
            this.tableLayoutPanel1.Controls.Add(this.cmdDefaults, 1, 12);
            // cmdMCMap
            this.cmdMCMap.Name = "cmdMCMap";
            this.cmdMCMap.Size = new System.Drawing.Size(90, 23);
            this.cmdMCMap.Text = "MC mapping...";
            this.cmdMCMap.UseVisualStyleBackColor = true;
            this.cmdMCMap.Click += new System.EventHandler(this.cmdMCMap_Click);
            this.tableLayoutPanel1.Controls.Add(this.cmdMCMap, 2, 12);
            // cmdImport
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Size = new System.Drawing.Size(90, 23);
            this.cmdImport.Text = "Import";
            this.cmdImport.UseVisualStyleBackColor = true;
            this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
            this.tableLayoutPanel1.Controls.Add(this.cmdImport, 3, 12);
            // cmdClose
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(90, 23);
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            this.tableLayoutPanel1.Controls.Add(this.cmdClose, 4, 12);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.RowCount = 13;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // frmSIFMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSIFMain";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SIF Import";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSIFMain_KeyUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal DG.Controls.DGTextbox txtSifFile;
        private DG.Controls.DGLabel lblSifFile;
        internal DG.Controls.DGLookup lkupCustomers;
        private DG.Controls.DGLabel lblCustomers;
        internal DG.Controls.DGLookup lkupContacts;
        private DG.Controls.DGLabel lblContacts;
        internal DG.Controls.DGCheckBox chkOverrideBranch;
        internal DG.Controls.DGLookup lkupBranch;
        private DG.Controls.DGLabel lblBranch;
        internal DG.Controls.DGCheckBox chkOverrideDept;
        internal DG.Controls.DGLookup lkupDepartment;
        private DG.Controls.DGLabel lblDepartment;
        internal DG.Controls.DGCheckBox chkSpecifySONumber;
        internal DG.Controls.DGTextbox txtSONumber;
        private DG.Controls.DGLabel lblSONumber;
        internal DG.Controls.DGCheckBox chkSpecifyPONumber;
        internal DG.Controls.DGTextbox txtPONumber;
        private DG.Controls.DGLabel lblPONumber;
        internal DG.Controls.DGCheckBox chkMarkAsBackOrdered;
        private DG.Controls.DGButton cmdBrowse;
        private DG.Controls.DGButton cmdDefaults;
        private DG.Controls.DGButton cmdMCMap;
        private DG.Controls.DGButton cmdImport;
        private DG.Controls.DGButton cmdClose;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
