namespace seller.importexport.vendorconnector.configuration
{
	public partial class frmShippingMapping : System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		internal System.Windows.Forms.ComboBox cmbEAutoShippingMethods;
		internal System.Windows.Forms.ColumnHeader chEAutoShippingMethods;
		internal System.Windows.Forms.ColumnHeader chPOProcessorShippingMethods;
		internal System.Windows.Forms.ComboBox cmbPOProcessorShippingMethods;
		internal System.Windows.Forms.Button cmdAdd;
		internal System.Windows.Forms.Button cmdCancel;
		internal System.Windows.Forms.Button cmdOK;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.Label Label2;
		internal System.Windows.Forms.ListView lstShippingMap;
		internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
		internal System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cmbEAutoShippingMethods = new System.Windows.Forms.ComboBox();
            this.chEAutoShippingMethods = new System.Windows.Forms.ColumnHeader();
            this.chPOProcessorShippingMethods = new System.Windows.Forms.ColumnHeader();
            this.cmbPOProcessorShippingMethods = new System.Windows.Forms.ComboBox();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.lstShippingMap = new System.Windows.Forms.ListView();
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbEAutoShippingMethods
            // 
            this.cmbEAutoShippingMethods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEAutoShippingMethods.FormattingEnabled = true;
            this.cmbEAutoShippingMethods.Location = new System.Drawing.Point(5, 290);
            this.cmbEAutoShippingMethods.Name = "cmbEAutoShippingMethods";
            this.cmbEAutoShippingMethods.Size = new System.Drawing.Size(244, 21);
            this.cmbEAutoShippingMethods.TabIndex = 2;
            // 
            // chEAutoShippingMethods
            // 
            this.chEAutoShippingMethods.Text = "e-automate Shipping Methods";
            this.chEAutoShippingMethods.Width = 175;
            // 
            // chPOProcessorShippingMethods
            // 
            this.chPOProcessorShippingMethods.Text = "VendorConnector Shipping Methods";
            this.chPOProcessorShippingMethods.Width = 250;
            // 
            // cmbPOProcessorShippingMethods
            // 
            this.cmbPOProcessorShippingMethods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPOProcessorShippingMethods.FormattingEnabled = true;
            this.cmbPOProcessorShippingMethods.Location = new System.Drawing.Point(256, 290);
            this.cmbPOProcessorShippingMethods.Name = "cmbPOProcessorShippingMethods";
            this.cmbPOProcessorShippingMethods.Size = new System.Drawing.Size(280, 21);
            this.cmbPOProcessorShippingMethods.TabIndex = 4;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Location = new System.Drawing.Point(544, 289);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(75, 23);
            this.cmdAdd.TabIndex = 5;
            this.cmdAdd.Text = "Add";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(544, 324);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(462, 324);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 6;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(5, 275);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(148, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "e-automate shipping methods:";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(256, 275);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(160, 13);
            this.Label2.TabIndex = 3;
            this.Label2.Text = "VendorConnector shipping methods:";
            // 
            // lstShippingMap
            // 
            this.lstShippingMap.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chEAutoShippingMethods,
            this.chPOProcessorShippingMethods});
            this.lstShippingMap.ContextMenuStrip = this.ContextMenuStrip1;
            this.lstShippingMap.FullRowSelect = true;
            this.lstShippingMap.Location = new System.Drawing.Point(4, 3);
            this.lstShippingMap.MultiSelect = false;
            this.lstShippingMap.Name = "lstShippingMap";
            this.lstShippingMap.Size = new System.Drawing.Size(617, 267);
            this.lstShippingMap.TabIndex = 0;
            this.lstShippingMap.UseCompatibleStateImageBehavior = false;
            this.lstShippingMap.View = System.Windows.Forms.View.Details;
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RemoveToolStripMenuItem});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.Size = new System.Drawing.Size(118, 26);
            // 
            // RemoveToolStripMenuItem
            // 
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            this.RemoveToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.RemoveToolStripMenuItem.Text = "Remove";
            this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.RemoveToolStripMenuItem_Click);
            // 
            // frmShippingMapping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(627, 353);
            this.Controls.Add(this.cmbEAutoShippingMethods);
            this.Controls.Add(this.cmbPOProcessorShippingMethods);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.lstShippingMap);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShippingMapping";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Shipping Method Mapping";
            this.Shown += new System.EventHandler(this.frmShippingMapping_Shown);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

	}

}
