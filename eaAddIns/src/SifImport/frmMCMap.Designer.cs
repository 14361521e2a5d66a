namespace eaAddIns.SifImport
{
    partial class frmMCMap
    {
        private System.ComponentModel.IContainer components;
        private DG.Controls.DGLabel lblEquals;
        private DG.Controls.DGLabel lblMC;
        private DG.Controls.DGLabel lblVendor;
        private DG.Controls.DGLookup lkupMC;
        private DG.Controls.DGLookup lkupVendor;
        private DG.Controls.CustomLists.DBCustomList lstMCMap;
        private DG.Controls.DGButton cmdDone;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblEquals = new DG.Controls.DGLabel();
            this.lblMC = new DG.Controls.DGLabel();
            this.lblVendor = new DG.Controls.DGLabel();
            this.lkupMC = new DG.Controls.DGLookup();
            this.lkupVendor = new DG.Controls.DGLookup();
            this.lstMCMap = new DG.Controls.CustomLists.DBCustomList();
            this.cmdDone = new DG.Controls.DGButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.lkupMC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkupVendor)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblEquals
            // 
            this.lblEquals.AutoSize = true;
            this.lblEquals.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEquals.Location = new System.Drawing.Point(145, 17);
            this.lblEquals.Name = "lblEquals";
            this.lblEquals.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblEquals.Required = false;
            this.lblEquals.ReserveSpace = false;
            this.lblEquals.RightToModify = 0L;
            this.lblEquals.RightToView = 0L;
            this.lblEquals.Size = new System.Drawing.Size(37, 35);
            this.lblEquals.TabIndex = 2;
            this.lblEquals.Text = "=";
            this.lblEquals.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblEquals.WordWrapWidth = 0;
            // 
            // lblMC
            // 
            this.lblMC.AutoSize = true;
            this.lblMC.Location = new System.Drawing.Point(3, 0);
            this.lblMC.Name = "lblMC";
            this.lblMC.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblMC.Required = false;
            this.lblMC.ReserveSpace = false;
            this.lblMC.RightToModify = 0L;
            this.lblMC.RightToView = 0L;
            this.lblMC.Size = new System.Drawing.Size(113, 17);
            this.lblMC.TabIndex = 0;
            this.lblMC.Text = "[Manufacturer Code:]";
            this.lblMC.WordWrapWidth = 0;
            // 
            // lblVendor
            // 
            this.lblVendor.AutoSize = true;
            this.lblVendor.Location = new System.Drawing.Point(188, 0);
            this.lblVendor.Name = "lblVendor";
            this.lblVendor.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblVendor.Required = false;
            this.lblVendor.ReserveSpace = false;
            this.lblVendor.RightToModify = 0L;
            this.lblVendor.RightToView = 0L;
            this.lblVendor.Size = new System.Drawing.Size(56, 17);
            this.lblVendor.TabIndex = 3;
            this.lblVendor.Text = "[Vendor:]";
            this.lblVendor.WordWrapWidth = 0;
            // 
            // lkupMC
            // 
            this.lkupMC.Location = new System.Drawing.Point(3, 20);
            this.lkupMC.Name = "lkupMC";
            this.lkupMC.Padding = new System.Windows.Forms.Padding(2);
            this.lkupMC.RightToModify = 0L;
            this.lkupMC.RightToView = 0L;
            this.lkupMC.Size = new System.Drawing.Size(136, 22);
            this.lkupMC.TabIndex = 1;
            this.lkupMC.LookupID += new DG.Controls.DGLookup.DGLookupIDEventHandler(this.lkupMC_LookupID);
            this.lkupMC.MenuSelected += new DG.Controls.DGLookup.DGLookupMenuSelectedEventHandler(this.lkupMC_MenuSelected);
            // 
            // lkupVendor
            // 
            this.lkupVendor.Location = new System.Drawing.Point(188, 20);
            this.lkupVendor.Name = "lkupVendor";
            this.lkupVendor.Padding = new System.Windows.Forms.Padding(2);
            this.lkupVendor.RightToModify = 0L;
            this.lkupVendor.RightToView = 0L;
            this.lkupVendor.Size = new System.Drawing.Size(268, 22);
            this.lkupVendor.TabIndex = 4;
            this.lkupVendor.LookupID += new DG.Controls.DGLookup.DGLookupIDEventHandler(this.lkupVendor_LookupID);
            // 
            // lstMCMap
            // 
            this.lstMCMap.AllowColumnReorder = true;
            this.lstMCMap.AllowSorting = true;
            this.lstMCMap.BackColor = System.Drawing.SystemColors.Window;
            this.lstMCMap.CheckBoxes = false;
            this.lstMCMap.CheckColumnText = "";
            this.tableLayoutPanel1.SetColumnSpan(this.lstMCMap, 3);
            this.lstMCMap.EnableSorting = true;
            this.lstMCMap.HideColumnHeaders = false;
            this.lstMCMap.LinePad = 2;
            this.lstMCMap.Location = new System.Drawing.Point(3, 55);
            this.lstMCMap.MaintainSelection = true;
            this.lstMCMap.MultiSelect = false;
            this.lstMCMap.Name = "lstMCMap";
            this.lstMCMap.ReadOnly = false;
            this.lstMCMap.RightToView = 0L;
            this.lstMCMap.Size = new System.Drawing.Size(453, 275);
            this.lstMCMap.Sorting = default(DG.Controls.CustomLists.enmSortDirection);
            this.lstMCMap.SortKey = -1;
            this.lstMCMap.TabIndex = 5;
            this.lstMCMap.Text = "dbCustomList1";
            this.lstMCMap.VirtualListSize = 0;
            this.lstMCMap.SelectedIndexChanged += new System.EventHandler(this.lstMCMap_SelectedIndexChanged);
            this.lstMCMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstMCMap_MouseUp);
            // 
            // cmdDone
            // 
            this.cmdDone.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdDone.Location = new System.Drawing.Point(381, 336);
            this.cmdDone.Name = "cmdDone";
            this.cmdDone.RightToView = 0L;
            this.cmdDone.Size = new System.Drawing.Size(75, 23);
            this.cmdDone.TabIndex = 6;
            this.cmdDone.Text = "[Done]";
            this.cmdDone.UseVisualStyleBackColor = true;
            this.cmdDone.Click += new System.EventHandler(this.cmdDone_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cmdDone, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblMC, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblVendor, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lkupVendor, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lstMCMap, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lkupMC, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblEquals, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(459, 362);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // frmMCMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(476, 379);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMCMap";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage MC Map";
            this.Load += new System.EventHandler(this.frmMCMap_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmMCMap_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.lkupMC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkupVendor)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
