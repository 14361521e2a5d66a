/*
 * Lets the user edit a mapping from e-automate vendors (APVendors rows) to vendor names returned
 * by a web service, stored in SHExportModulePOProcessorVendorMap. Init must be called after
 * construction: it stores the connection string and parent form, then fills the list view from the
 * map table and fills both combo boxes, one from the database and one from the service's
 * comma-separated list, using the token, pass key and URL typed into the parent form. Add and
 * Remove change only the list view. OK checks that no e-automate vendor appears twice, then
 * replaces the table contents in one transaction. Each list row keeps the APVendors ID in its Tag
 * and the service vendor name in its second subitem's Tag.
 */
using System;
using DG.DB.SqlClient;
using System.Windows.Forms;

namespace POProcessorPOExport
{
    public partial class frmVendorMapping
    {
        /// <summary>
        /// Combo item that displays "number - name" and carries the APVendors ID; GetHashCode
        /// returns that ID, which cmdAdd_Click reads to build and compare row tags.
        /// </summary>
        private class ComboVendor
        {
            private string Vendor;
            private int VendorID;

            public ComboVendor(string sVendor, int iVendorID)
            {
                this.Vendor = sVendor;
                this.VendorID = iVendorID;
            }

            public override string ToString()
            {
                return this.Vendor;
            }

            public override int GetHashCode()
            {
                return this.VendorID;
            }
        }

        private string m_sConnString;
        /// <summary>
        /// Parent form whose text boxes supply the credentials and service URL for LoadVendors.
        /// </summary>
        private frmConfig _frmParent;

        public frmVendorMapping()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both loads run at once, so a database or service error is raised from this call.
        /// </summary>
        public void Init(string ConnectionString, frmConfig frmParent)
        {
            this.m_sConnString = ConnectionString;
            this._frmParent = frmParent;

            this.LoadList();
            this.LoadVendors();
        }

        private void LoadList()
        {
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            System.Data.DataSet ds = new System.Data.DataSet();

            cn = new SqlConnection(this.m_sConnString);
            // Because of the inner join, map rows whose vendor ID has no APVendors row are not
            // listed, and since SaveList deletes every row first, the next save drops them.
            da = new SqlDataAdapter("SELECT v.VendorID, v.VendorNumber, v.VendorName, p.POProcessorVendor FROM SHExportModulePOProcessorVendorMap p INNER JOIN APVendors v ON p.eautomateVendorID = v.VendorID", cn);

            cn.Open();
            da.Fill(ds, "Table1");
            cn.Close();

            ListViewItem itmx = null;
            foreach (System.Data.DataRow rw in ds.Tables[0].Rows)
            {
                itmx = new ListViewItem();
                itmx.Text = (string)rw["VendorNumber"] + " - " + (string)rw["VendorName"];
                // The boxed int ID; ValidateList and cmdAdd_Click compare rows by this value.
                itmx.Tag = (int)rw["VendorID"];

                itmx.SubItems.Add((string)rw["POProcessorVendor"]);
                // SaveList reads the service vendor name from this tag, not from the subitem text.
                itmx.SubItems[1].Tag = (string)rw["POProcessorVendor"];

                this.lstVendorMap.Items.Add(itmx);
            }
        }

        private void LoadVendors()
        {
            SqlConnection cn = null;
            SqlDataAdapter da = null;
            System.Data.DataSet ds = new System.Data.DataSet();

            // Clearing first keeps a repeated call from doubling the entries.
            this.cmbEAutoVendors.Items.Clear();
            this.cmbPOProcessorVendors.Items.Clear();

            cn = new SqlConnection(this.m_sConnString);
            cn.Open();
            da = new SqlDataAdapter("SELECT * FROM APVendors", cn);
            da.Fill(ds, "Table1");

            foreach (System.Data.DataRow rw in ds.Tables[0].Rows)
            {
                this.cmbEAutoVendors.Items.Add(new ComboVendor((string)rw["VendorNumber"] + " - " + (string)rw["VendorName"], (int)rw["VendorID"]));
            }

            cn.Close();

            frmWait frm = null;
            POProcessorPOExport.com.fenrara.vc.VendorConnector proxy = null;

            try
            {
                proxy = new POProcessorPOExport.com.fenrara.vc.VendorConnector();

                frm = new frmWait();
                frm.SetMessage("Loading vendor information from the vendor connector.");
                frm.Show();
                // Lets the wait form paint before the blocking service call.
                Application.DoEvents();

                string sToken = this._frmParent.txtDealerAuthToken.Text;
                string sPassKey = this._frmParent.txtPassKey.Text;
                proxy.Url = this._frmParent.txtVendorConnector.Text;
                string sList = proxy.getVendorList(sToken, sPassKey);
                // For example "A,B,,C" gives three entries, because RemoveEmptyEntries drops the
                // empty piece; surrounding spaces are kept.
                var aList = sList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string sV in aList)
                {
                    this.cmbPOProcessorVendors.Items.Add(sV);
                }
            }
            finally
            {
                // Runs whether or not the service call fails, so the wait form is hidden in both
                // cases.
                frm.Hide();
                frm = null;
                proxy = null;
            }
        }

        /// <summary>
        /// Compares each pair of rows once (j starts after i) by their ID tags; object.Equals
        /// compares the boxed ints by value. It stops at the first match, so tags 5, 7, 5 report
        /// the text of row 0.
        /// </summary>
        private bool ValidateList()
        {
            bool bValid = false;
            bool bDupe = false;
            string sDupe = "";

            int i = 0;
            int j = 0;
            for (i = 0; i < this.lstVendorMap.Items.Count; i++)
            {
                for (j = i + 1; j < this.lstVendorMap.Items.Count; j++)
                {
                    if (object.Equals(this.lstVendorMap.Items[i].Tag, this.lstVendorMap.Items[j].Tag))
                    {
                        bDupe = true;
                        sDupe = this.lstVendorMap.Items[i].Text;
                        break;
                    }
                }
                if (bDupe)
                {
                    break;
                }
            }

            if (bDupe)
            {
                MessageBox.Show("e-automate vendor '" + sDupe + "' is listed more than once.", "Duplicate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bValid = false;
            }
            else
            {
                bValid = true;
            }

            return bValid;
        }

        /// <summary>
        /// Deletes every map row, then inserts one per list row, all in one transaction: if any
        /// insert fails the delete is rolled back too, the old mapping stays, and the exception is
        /// rethrown to the caller.
        /// </summary>
        private void SaveList()
        {
            SqlConnection cn = null;
            SqlCommand cmd = null;

            cn = new SqlConnection(this.m_sConnString);

            cn.Open();
            SqlTransaction tx = cn.BeginTransaction();
            try
            {
                cmd = new SqlCommand("DELETE FROM SHExportModulePOProcessorVendorMap", cn, tx);
                cmd.ExecuteNonQuery();

                int i = 0;
                for (i = 0; i < this.lstVendorMap.Items.Count; i++)
                {
                    cmd = new SqlCommand("INSERT INTO SHExportModulePOProcessorVendorMap (eautomateVendorID, POProcessorVendor) VALUES (@eautomateVendorID, @POProcessorVendor)", cn, tx);
                    cmd.Parameters.AddWithValue("@eautomateVendorID", this.lstVendorMap.Items[i].Tag);
                    cmd.Parameters.AddWithValue("@POProcessorVendor", this.lstVendorMap.Items[i].SubItems[1].Tag.ToString());
                    cmd.ExecuteNonQuery();
                }

                tx.Commit();
            }
            catch
            {
                tx.Rollback();
                throw;
            }
            finally
            {
                cn.Close();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closing a modal form keeps the instance alive. Edits to the list are not written to the database.
            this.Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // If SaveList throws, Close is skipped and the form stays open with the user's edits.
            if (this.ValidateList())
            {
                this.SaveList();

                this.Close();
            }
        }

        private void RemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row can be selected.
            if (this.lstVendorMap.SelectedItems.Count > 0)
            {
                this.lstVendorMap.SelectedItems[0].Remove();
            }
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            int i = 0;
            bool bFound = false;

            // Nothing happens unless both combo boxes have a selection.
            if (this.cmbEAutoVendors.SelectedItem != null && this.cmbPOProcessorVendors.SelectedItem != null)
            {                
                for (i = 0; i < this.lstVendorMap.Items.Count; i++)
                {
                    // Matching is by ID, so each e-automate vendor maps to only one service
                    // vendor, while one service vendor may be used by several.
                    if ((int)(this.lstVendorMap.Items[i].Tag) == this.cmbEAutoVendors.SelectedItem.GetHashCode())
                    {
                        MessageBox.Show("e-automate vendor has already been assigned.\nRemove it from the list first to reassign it.", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    ListViewItem itmx = null;

                    itmx = new ListViewItem();
                    itmx.Text = this.cmbEAutoVendors.SelectedItem.ToString();
                    // Stored as an int so it matches the tags set in LoadList.
                    itmx.Tag = this.cmbEAutoVendors.SelectedItem.GetHashCode();

                    itmx.SubItems.Add(this.cmbPOProcessorVendors.SelectedItem.ToString());
                    itmx.SubItems[1].Tag = this.cmbPOProcessorVendors.SelectedItem.ToString();

                    this.lstVendorMap.Items.Add(itmx);
                }             
            }
        }
    }
}
