/*
 * Modal, read-only viewer for a DataSet. On load it lists every table name in the DataSet's own
 * order and selects the first. Each change of selection then rebinds the grid to the table with
 * that name. A DataSet with no tables leaves both the box and the grid empty.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace eaAddIns.ItemCatalogImport
{
	/// <summary>
	/// Shows the catalog an import loaded: one table of the DataSet at a time (items "I" first,
	/// then cross references, pricing and the lists), picked in the box above the grid.
	/// </summary>
	internal class frmItems : Form
	{
		private const string ME_NAME = "frmItems";

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ComboBox cbTable;
		private System.Windows.Forms.DataGridView dgvRows;
		private System.Windows.Forms.Button btnClose;

		private DataSet _dsCatalog;

		/// <summary>Shows the loaded catalog modally over owner (null for none).</summary>
		public static void ShowImport(DataSet dsCatalog, IWin32Window owner)
		{
			// ShowDialog does not dispose the form when it closes; the using block does.
			using (frmItems frm = new frmItems(dsCatalog))
			{
				frm.ShowDialog(owner);
			}
		}

		private frmItems(DataSet dsCatalog)
		{
			_dsCatalog = dsCatalog;
			InitializeComponent();
		}

		private void frmItems_Load(object sender, EventArgs e)
		{
			cbTable.Items.Clear();
			foreach (DataTable table in _dsCatalog.Tables)
			{
				cbTable.Items.Add(table.TableName);
			}
			if (0 < cbTable.Items.Count)
			{
				// Setting the index raises SelectedIndexChanged, which binds the first table;
				// without it, the grid stays empty until a table is picked.
				cbTable.SelectedIndex = 0;
			}
		}

		private void cbTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Looks the table up by the name the box holds, so the grid shows the DataSet's live
			// table, not a copy.
			dgvRows.DataSource = _dsCatalog.Tables[(string)cbTable.SelectedItem];
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.cbTable = new System.Windows.Forms.ComboBox();
			this.dgvRows = new System.Windows.Forms.DataGridView();
			this.btnClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvRows)).BeginInit();
			this.SuspendLayout();
			//
			// cbTable
			//
			this.cbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTable.Location = new System.Drawing.Point(12, 12);
			this.cbTable.Name = "cbTable";
			this.cbTable.Size = new System.Drawing.Size(200, 21);
			this.cbTable.TabIndex = 0;
			this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
			//
			// dgvRows
			//
			this.dgvRows.AllowUserToAddRows = false;
			this.dgvRows.AllowUserToDeleteRows = false;
			this.dgvRows.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvRows.Location = new System.Drawing.Point(12, 40);
			this.dgvRows.Name = "dgvRows";
			this.dgvRows.ReadOnly = true;
			this.dgvRows.Size = new System.Drawing.Size(760, 380);
			this.dgvRows.TabIndex = 1;
			//
			// btnClose
			//
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(697, 428);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			//
			// frmItems
			//
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(784, 461);
			this.Controls.Add(this.cbTable);
			this.Controls.Add(this.dgvRows);
			this.Controls.Add(this.btnClose);
			this.Name = ME_NAME;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Imported Catalog Items";
			this.Load += new System.EventHandler(this.frmItems_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgvRows)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
