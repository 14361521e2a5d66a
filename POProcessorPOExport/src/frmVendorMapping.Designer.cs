namespace POProcessorPOExport
{
    partial class frmVendorMapping : global::System.Windows.Forms.Form
    {
        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;

        internal global::System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
        internal global::System.Windows.Forms.ComboBox cmbEAutoVendors;
        internal global::System.Windows.Forms.Button cmdCancel;
        internal global::System.Windows.Forms.Button cmdOK;
        internal global::System.Windows.Forms.Button cmdAdd;

        internal global::System.Windows.Forms.Label Label2;
        internal global::System.Windows.Forms.Label Label1;

        internal global::System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;

        internal global::System.Windows.Forms.ListView lstVendorMap;
        internal global::System.Windows.Forms.ColumnHeader chEAutoVendors;
        internal global::System.Windows.Forms.ColumnHeader chPOProcessorVendors;
        internal global::System.Windows.Forms.ComboBox cmbPOProcessorVendors;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.RemoveToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.cmbEAutoVendors = new global::System.Windows.Forms.ComboBox();
            this.cmdCancel = new global::System.Windows.Forms.Button();
            this.cmdOK = new global::System.Windows.Forms.Button();
            this.cmdAdd = new global::System.Windows.Forms.Button();
            this.Label2 = new global::System.Windows.Forms.Label();
            this.Label1 = new global::System.Windows.Forms.Label();
            this.ContextMenuStrip1 = new global::System.Windows.Forms.ContextMenuStrip(this.components);
            this.lstVendorMap = new global::System.Windows.Forms.ListView();
            this.chEAutoVendors = new global::System.Windows.Forms.ColumnHeader();
            this.chPOProcessorVendors = new global::System.Windows.Forms.ColumnHeader();
            this.cmbPOProcessorVendors = new global::System.Windows.Forms.ComboBox();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            //RemoveToolStripMenuItem
            //
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            this.RemoveToolStripMenuItem.Size = new global::System.Drawing.Size(124, 22);
            this.RemoveToolStripMenuItem.Text = "Remove";
            this.RemoveToolStripMenuItem.Click += new global::System.EventHandler(this.RemoveToolStripMenuItem_Click);
            //
            //cmbEAutoVendors
            //
            this.cmbEAutoVendors.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEAutoVendors.FormattingEnabled = true;
            this.cmbEAutoVendors.Location = new global::System.Drawing.Point(13, 220);
            this.cmbEAutoVendors.Name = "cmbEAutoVendors";
            this.cmbEAutoVendors.Size = new global::System.Drawing.Size(224, 21);
            this.cmbEAutoVendors.TabIndex = 2;
            //
            //cmdCancel
            //
            this.cmdCancel.Location = new global::System.Drawing.Point(448, 254);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new global::System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new global::System.EventHandler(this.cmdCancel_Click);
            //
            //cmdOK
            //
            this.cmdOK.Location = new global::System.Drawing.Point(366, 254);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new global::System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 6;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new global::System.EventHandler(this.cmdOK_Click);
            //
            //cmdAdd
            //
            this.cmdAdd.Location = new global::System.Drawing.Point(448, 219);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new global::System.Drawing.Size(75, 23);
            this.cmdAdd.TabIndex = 5;
            this.cmdAdd.Text = "Add";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new global::System.EventHandler(this.cmdAdd_Click);
            //
            //Label2
            //
            this.Label2.AutoSize = true;
            this.Label2.Location = new global::System.Drawing.Point(246, 205);
            this.Label2.Name = "Label2";
            this.Label2.Size = new global::System.Drawing.Size(116, 13);
            this.Label2.TabIndex = 3;
            this.Label2.Text = "PO Processor vendors:";
            //
            //Label1
            //
            this.Label1.AutoSize = true;
            this.Label1.Location = new global::System.Drawing.Point(13, 205);
            this.Label1.Name = "Label1";
            this.Label1.Size = new global::System.Drawing.Size(104, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "e-automate vendors:";
            //
            //ContextMenuStrip1
            //
            this.ContextMenuStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] { this.RemoveToolStripMenuItem });
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.Size = new global::System.Drawing.Size(125, 26);
            //
            //lstVendorMap
            //
            this.lstVendorMap.Columns.AddRange(new global::System.Windows.Forms.ColumnHeader[] { this.chEAutoVendors, this.chPOProcessorVendors });
            this.lstVendorMap.ContextMenuStrip = this.ContextMenuStrip1;
            this.lstVendorMap.FullRowSelect = true;
            this.lstVendorMap.Location = new global::System.Drawing.Point(12, 18);
            this.lstVendorMap.MultiSelect = false;
            this.lstVendorMap.Name = "lstVendorMap";
            this.lstVendorMap.Size = new global::System.Drawing.Size(512, 183);
            this.lstVendorMap.TabIndex = 0;
            this.lstVendorMap.UseCompatibleStateImageBehavior = false;
            this.lstVendorMap.View = global::System.Windows.Forms.View.Details;
            //
            //chEAutoVendors
            //
            this.chEAutoVendors.Text = "e-automate Vendors";
            this.chEAutoVendors.Width = 125;
            //
            //chPOProcessorVendors
            //
            this.chPOProcessorVendors.Text = "PO Processor Vendors";
            this.chPOProcessorVendors.Width = 143;
            //
            //cmbPOProcessorVendors
            //
            this.cmbPOProcessorVendors.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPOProcessorVendors.FormattingEnabled = true;
            this.cmbPOProcessorVendors.Location = new global::System.Drawing.Point(246, 220);
            this.cmbPOProcessorVendors.Name = "cmbPOProcessorVendors";
            this.cmbPOProcessorVendors.Size = new global::System.Drawing.Size(195, 21);
            this.cmbPOProcessorVendors.TabIndex = 4;
            //
            //frmVendorMapping
            //
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(537, 285);
            this.Controls.Add(this.cmbEAutoVendors);
            this.Controls.Add(this.cmbPOProcessorVendors);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.lstVendorMap);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVendorMapping";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vendor Mapping";
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
