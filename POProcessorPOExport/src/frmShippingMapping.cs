/*
 * Dialog that edits the mapping between local ship methods (SHShipMethods) and shipping carriers
 * returned by the vendor connector web service, stored in SHExportModulePOProcessorShipMethodMap.
 * Init must be called before showing: it fetches carriers with the URL and credentials typed in
 * the parent frmConfig, lists saved map rows whose carrier was returned, then fills both combos.
 * Add and the Remove menu edit only the list; OK checks for duplicates and rewrites the whole
 * table, while Cancel writes nothing. Each list item holds the ship method ID in Tag and a
 * ShippingCarrier in SubItems[1].Tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DG.DB.SqlClient;
using System.Windows.Forms;

namespace POProcessorPOExport
{
	public class frmShippingMapping : System.Windows.Forms.Form
	{
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
                if ((components != null)) {
                    components.Dispose();
                }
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
		private string m_sConnString;
		private frmConfig _frmParent;
		/// <summary>
		/// Filled by GetCarriers; LoadList and LoadShipMethods both read it, so it must be loaded
		/// first.
		/// </summary>
		private List<ShippingCarrier> _cShippingCarriers;
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            cmbEAutoShippingMethods = new System.Windows.Forms.ComboBox();
            chEAutoShippingMethods = new System.Windows.Forms.ColumnHeader();
            chPOProcessorShippingMethods = new System.Windows.Forms.ColumnHeader();
            cmbPOProcessorShippingMethods = new System.Windows.Forms.ComboBox();
            cmdAdd = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            Label1 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            lstShippingMap = new System.Windows.Forms.ListView();
            RemoveToolStripMenuItem = new ToolStripMenuItem();
            ContextMenuStrip1 = new ContextMenuStrip(components);
            ContextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // cmbEAutoShippingMethods
            // 
            cmbEAutoShippingMethods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbEAutoShippingMethods.FormattingEnabled = true;
            cmbEAutoShippingMethods.Location = new System.Drawing.Point(5, 290);
            cmbEAutoShippingMethods.Name = "cmbEAutoShippingMethods";
            cmbEAutoShippingMethods.Size = new System.Drawing.Size(244, 21);
            cmbEAutoShippingMethods.TabIndex = 2;
            // 
            // chEAutoShippingMethods
            // 
            chEAutoShippingMethods.Text = "e-automate Shipping Methods";
            chEAutoShippingMethods.Width = 175;
            // 
            // chPOProcessorShippingMethods
            // 
            chPOProcessorShippingMethods.Text = "PO Processor Shipping Methods";
            chPOProcessorShippingMethods.Width = 250;
            // 
            // cmbPOProcessorShippingMethods
            // 
            cmbPOProcessorShippingMethods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbPOProcessorShippingMethods.FormattingEnabled = true;
            cmbPOProcessorShippingMethods.Location = new System.Drawing.Point(256, 290);
            cmbPOProcessorShippingMethods.Name = "cmbPOProcessorShippingMethods";
            cmbPOProcessorShippingMethods.Size = new System.Drawing.Size(280, 21);
            cmbPOProcessorShippingMethods.TabIndex = 4;
            // 
            // cmdAdd
            // 
            cmdAdd.Location = new System.Drawing.Point(544, 289);
            cmdAdd.Name = "cmdAdd";
            cmdAdd.Size = new System.Drawing.Size(75, 23);
            cmdAdd.TabIndex = 5;
            cmdAdd.Text = "Add";
            cmdAdd.UseVisualStyleBackColor = true;
            cmdAdd.Click += new System.EventHandler(cmdAdd_Click);
            // 
            // cmdCancel
            // 
            cmdCancel.Location = new System.Drawing.Point(544, 324);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(75, 23);
            cmdCancel.TabIndex = 7;
            cmdCancel.Text = "Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            // 
            // cmdOK
            // 
            cmdOK.Location = new System.Drawing.Point(462, 324);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(75, 23);
            cmdOK.TabIndex = 6;
            cmdOK.Text = "OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(5, 275);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(148, 13);
            Label1.TabIndex = 1;
            Label1.Text = "e-automate shipping methods:";
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new System.Drawing.Point(256, 275);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(160, 13);
            Label2.TabIndex = 3;
            Label2.Text = "PO Processor shipping methods:";
            // 
            // lstShippingMap
            // 
            lstShippingMap.Columns.AddRange(new ColumnHeader[] {
            chEAutoShippingMethods,
            chPOProcessorShippingMethods});
            lstShippingMap.ContextMenuStrip = ContextMenuStrip1;
            lstShippingMap.FullRowSelect = true;
            lstShippingMap.Location = new System.Drawing.Point(4, 3);
            lstShippingMap.MultiSelect = false;
            lstShippingMap.Name = "lstShippingMap";
            lstShippingMap.Size = new System.Drawing.Size(617, 267);
            lstShippingMap.TabIndex = 0;
            lstShippingMap.UseCompatibleStateImageBehavior = false;
            lstShippingMap.View = System.Windows.Forms.View.Details;
            // 
            // RemoveToolStripMenuItem
            // 
            RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            RemoveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            RemoveToolStripMenuItem.Text = "Remove";
            RemoveToolStripMenuItem.Click += new System.EventHandler(RemoveToolStripMenuItem_Click);
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            RemoveToolStripMenuItem});
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.Size = new System.Drawing.Size(125, 26);
            // 
            // frmShippingMapping
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(627, 353);
            Controls.Add(cmbEAutoShippingMethods);
            Controls.Add(cmbPOProcessorShippingMethods);
            Controls.Add(cmdAdd);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(Label1);
            Controls.Add(Label2);
            Controls.Add(lstShippingMap);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmShippingMapping";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Shipping Method Mapping";
            ContextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

		public frmShippingMapping()
		{
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Combo entry that shows the ship method text and carries its ID. Equals is not
		/// overridden, so instances compare by reference.
		/// </summary>
		class ComboShipMethod
		{
			
			private string ShipMethod;
			
			private int ShipMethodID;
			
			public ComboShipMethod(string sShipMethod, int iShipMethodID)
			{
				ShipMethod = sShipMethod;
				ShipMethodID = iShipMethodID;
			}
			
			public override string ToString()
			{
				return ShipMethod;
			}
			
			/// <summary>
			/// The ID is exposed here; cmdAdd_Click reads it back through GetHashCode to set and
			/// compare list item Tags.
			/// </summary>
			public override int GetHashCode()
			{
				return ShipMethodID;
			}
		}

		/// <summary>
		/// Wraps one service carrier. LoadList matches saved rows to it on Vendor, ShipViaCode and
		/// Carrier together.
		/// </summary>
		class ShippingCarrier
		{

            public ShippingCarrier(com.fenrara.vc.ShippingCarrier sc)
			{
				_sc = sc;
			}
			
			public ShippingCarrier(string sVendor, string sShipViaCode, string sCarrier)
			{
                _sc = new com.fenrara.vc.ShippingCarrier();
				_sc.ShipViaCode = sShipViaCode;
				_sc.Carrier = sCarrier;
				_sc.Vendor = sVendor;
			}
			
			public override string ToString()
			{
				// Example: Vendor "A", ShipViaCode "X1", Carrier "C" display as "A-X1 - C".
				// LoadList builds the same text by hand, so loaded and added rows look alike.
				return _sc.Vendor + "-" + _sc.ShipViaCode + " - " + _sc.Carrier;
			}
			
			private com.fenrara.vc.ShippingCarrier _sc;

			public string Vendor
			{
				get { return _sc.Vendor; }
				set { _sc.Vendor = value; }
			}
			
			public string ShipViaCode
			{
				get { return _sc.ShipViaCode; }
				set { _sc.ShipViaCode = value; }
			}
			
			public string Carrier
			{
				get { return _sc.Carrier; }
				set { _sc.Carrier = value; }
			}
		}
		
		public void Init(string ConnectionString, frmConfig frmParent)
		{
			m_sConnString = ConnectionString;
			_frmParent = frmParent;
			// Order matters: GetCarriers fills the carrier list that LoadList searches and
			// LoadShipMethods shows.
			GetCarriers();
			LoadList();
			LoadShipMethods();
		}
		
		private void GetCarriers()
		{
            frmWait oFrmWait = null;
            com.fenrara.vc.VendorConnector vc = null;

			try
			{
				oFrmWait = new frmWait();
				oFrmWait.SetMessage("Loading shipping information from the vendor connector.");
				oFrmWait.Show();
				// Lets the wait form paint before the blocking web call.
				Application.DoEvents();

                vc = new com.fenrara.vc.VendorConnector();
				// Reads the parent's text boxes rather than saved settings, so unsaved edits in
				// frmConfig are used.
				string sDealerAuthToken = _frmParent.txtDealerAuthToken.Text;
				string sDealerPassKey = _frmParent.txtPassKey.Text;
				vc.Url = _frmParent.txtVendorConnector.Text;

				_cShippingCarriers = new List<ShippingCarrier>();
                // A service failure propagates out of Init after the finally block hides the wait
                // form.
                com.fenrara.vc.ShippingCarrier[] shipCarriers = vc.getShipMethodsForVendors(sDealerAuthToken, sDealerPassKey);
				foreach (com.fenrara.vc.ShippingCarrier shipCarrier in shipCarriers)
				{
					_cShippingCarriers.Add(new ShippingCarrier(shipCarrier));
				}
			}
			finally
			{
				// Unload the form
				oFrmWait.Hide();

				//Close frmWait
				oFrmWait = null;
                // Clearing the references only releases them; the wait form is hidden, not closed.
                vc = null;
			}
		}

		private void LoadList()
		{
            SqlConnection conn = null;
            SqlDataAdapter da = null;
			DataSet ds = new DataSet();

			conn = new SqlConnection(m_sConnString);
            // The inner join drops map rows whose ship method no longer exists in ShShipMethods.
            da = new SqlDataAdapter("SELECT p.eautomateShipMethodID, p.POProcessorShipViaCode, p.POProcessorCarrier, p.POProcessorVendor, s.ShipMethod, s.Description FROM SHExportModulePOProcessorShipMethodMap p INNER JOIN ShShipMethods s ON p.eautomateShipMethodID = s.ShipMethodID", conn);
			conn.Open();
			da.Fill(ds, "Table1");
			conn.Close();

			ListViewItem item = null;
			ShippingCarrier sc = null;
			
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				// Rows whose carrier the service did not return are skipped. Because SaveList
				// rewrites the table, such rows are gone after OK.
				sc = _cShippingCarriers.Find(p => 
					p.Vendor == (string)dr["POProcessorVendor"] &&
					p.ShipViaCode == (string)dr["POProcessorShipViaCode"] &&
					p.Carrier == (string)dr["POProcessorCarrier"]);
				if (sc != null)
				{
					item = new ListViewItem();
					item.Text = (string)dr["ShipMethod"] + " - " + (string)dr["Description"];
					// The boxed int ID; ValidateList compares it with object.Equals, and
					// cmdAdd_Click unboxes it.
					item.Tag = (int)dr["eautomateShipMethodID"];
					
					item.SubItems.Add((string)dr["POProcessorVendor"] + "-" + (string)dr["POProcessorShipViaCode"] + " - " + (string)dr["POProcessorCarrier"]);
					item.SubItems[1].Tag = sc;
					lstShippingMap.Items.Add(item);
				}
			}
		}
		
		private void LoadShipMethods()
		{
            SqlConnection conn = null;
            SqlDataAdapter da = null;
			DataSet ds = new DataSet();


			cmbEAutoShippingMethods.Items.Clear();
			cmbPOProcessorShippingMethods.Items.Clear();
			conn = new SqlConnection(m_sConnString);
			// Opened explicitly, so Fill leaves it open until the Close after the loop.
			conn.Open();
            da = new SqlDataAdapter("SELECT * FROM SHShipMethods", conn);
			da.Fill(ds, "Table1");
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				// Same "ShipMethod - Description" text that LoadList uses for item.Text.
				cmbEAutoShippingMethods.Items.Add(new ComboShipMethod((string) dr["ShipMethod"] + " - " + (string) dr["Description"], (int) dr["ShipMethodID"]));
			}
			conn.Close();
			
			foreach (ShippingCarrier sc in _cShippingCarriers)
			{
				cmbPOProcessorShippingMethods.Items.Add(sc);
			}
		}
		
		/// <summary>
		/// Compares each item with every later one. Two items clash when they have the same ship
		/// method ID and vendor, whatever their ShipViaCode or Carrier. Example: ID 7 mapped to
		/// vendor A through two carriers is a duplicate. It stops at the first clash, shows it and
		/// returns false; an empty list returns true.
		/// </summary>
		private bool ValidateList()
		{
			bool ValidateList = false;
			bool bDup = false;
			string sShipMethodDup = "";
			string sVendorDup = "";
			
			int i = 0;
			int j = 0;
			
			for (i = 0; i <= lstShippingMap.Items.Count - 1; i++)
			{
				for (j = i + 1; j <= lstShippingMap.Items.Count - 1; j++)
				{
					if (object.Equals(lstShippingMap.Items[i].Tag, lstShippingMap.Items[j].Tag) && ((ShippingCarrier) lstShippingMap.Items[i].SubItems[1].Tag).Vendor == ((ShippingCarrier) lstShippingMap.Items[j].SubItems[1].Tag).Vendor)
					{
						bDup = true;
						sShipMethodDup = lstShippingMap.Items[i].Text;
						sVendorDup = ((ShippingCarrier) lstShippingMap.Items[i].SubItems[1].Tag).Vendor;
						break;
					}
				}
				if (bDup)
				{
					break;
				}
			}
			
			if (bDup)
			{
				MessageBox.Show("e-automate shipping method '" + sShipMethodDup + "' is listed more than once for vendor " + sVendorDup + ".", "Duplicate", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				ValidateList = false;
			}
			else
			{
				ValidateList = true;
			}
			
			return ValidateList;
		}
		
		private void SaveList()
		{
			var conn = new SqlConnection(m_sConnString);
			// Every save deletes all rows and reinserts the list, so the list becomes the whole
			// map.
			var cmd = new SqlCommand("DELETE FROM SHExportModulePOProcessorShipMethodMap", conn);
			conn.Open();
			try
			{
				// The DELETE and all INSERTs share this transaction; if any statement throws,
				// Commit is not reached and the exception leaves through the finally.
				var tran = conn.BeginTransaction();
				cmd.Transaction = tran;
				cmd.ExecuteNonQuery();

				for (var i = 0; i <= lstShippingMap.Items.Count - 1; i++)
				{
					var sc = (ShippingCarrier) lstShippingMap.Items[i].SubItems[1].Tag;
					var insertCmd = new SqlCommand("INSERT INTO SHExportModulePOProcessorShipMethodMap (eautomateShipMethodID, POProcessorShipViaCode, POProcessorCarrier, POProcessorVendor) VALUES (@ShipMethodID, @ShipViaCode, @Carrier, @Vendor)", conn, tran);
					insertCmd.Parameters.AddWithValue("@ShipMethodID", lstShippingMap.Items[i].Tag);
					// Null carrier fields are stored as empty strings.
					insertCmd.Parameters.AddWithValue("@ShipViaCode", sc.ShipViaCode ?? "");
					insertCmd.Parameters.AddWithValue("@Carrier", sc.Carrier ?? "");
					insertCmd.Parameters.AddWithValue("@Vendor", sc.Vendor ?? "");
					insertCmd.ExecuteNonQuery();
				}

				tran.Commit();
			}
			finally
			{
				conn.Close();
			}
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Closing a modal form ends ShowDialog. Nothing is written, so edits to the list are
			// dropped.
			this.Close();
		}
		
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			if (ValidateList())
			{
				// If validation fails, or SaveList throws, Close is not reached and the dialog
				// stays open.
				SaveList();
				this.Close();
			}
		}
		
		private void RemoveToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (lstShippingMap.SelectedItems.Count > 0)
			{
				// MultiSelect is off, so at most one item is selected.
				lstShippingMap.SelectedItems[0].Remove();
			}
		}
		
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			
			int i = 0;
			bool bInvalid = false;
			
			// Does nothing unless both combos have a selection.
			if (cmbEAutoShippingMethods.SelectedItem != null && cmbPOProcessorShippingMethods.SelectedItem != null)
			{
				for (i = 0; i <= lstShippingMap.Items.Count - 1; i++)
				{
					// Same rule as ValidateList: the same ship method ID with the same vendor is
					// refused.
					if ((int) lstShippingMap.Items[i].Tag == cmbEAutoShippingMethods.SelectedItem.GetHashCode() && ((ShippingCarrier) lstShippingMap.Items[i].SubItems[1].Tag).Vendor == ((ShippingCarrier) cmbPOProcessorShippingMethods.SelectedItem).Vendor)
					{
						MessageBox.Show("e-automate shipping method has already been assigned for this vendor.\nRemove it from the list first to reassign it.", "Invalid", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						bInvalid = true;
						break;
					}
				}
				
				if (!bInvalid)
				{
					ListViewItem newListItem = null;
					newListItem = new ListViewItem();
					newListItem.Text = cmbEAutoShippingMethods.SelectedItem.ToString();
					// GetHashCode returns the ship method ID held by ComboShipMethod.
					newListItem.Tag = cmbEAutoShippingMethods.SelectedItem.GetHashCode();
					newListItem.SubItems.Add(cmbPOProcessorShippingMethods.SelectedItem.ToString());
					newListItem.SubItems[1].Tag = (ShippingCarrier) cmbPOProcessorShippingMethods.SelectedItem;
					lstShippingMap.Items.Add(newListItem);
				}
			}
		}
	}
}
