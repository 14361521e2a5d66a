/*
 * Lets the user pair e-automate vendors with VendorConnector sellers and save those pairs through
 * the ERP vendor repository. When the form is shown it fills the e-automate vendor combo, fills
 * the seller combo behind a wait form, and then loads the saved mappings, dropping any whose
 * seller is not in that combo. Each row keeps the ErpVendor in the item Tag and the Seller in the
 * second subitem's Tag. OK validates and saves the list before hiding the form; Cancel only hides
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using seller.importexport.vendorconnector.interfaces;

namespace seller.importexport.vendorconnector.configuration
{
    public partial class frmVendorMapping
    {
        private IErpVendorRepository _ErpVendorRepository { get; set; }
        private IVendorSellerRepository _VendorSellerRepository { get; set; }

        /// <summary>
        /// A null repository throws ArgumentNullException before any control is created.
        /// </summary>
        public frmVendorMapping(IErpVendorRepository erpVendorRepository, IVendorSellerRepository vendorSellerRepository)
        {
            if (erpVendorRepository == null)
                throw new ArgumentNullException("erpVendorRepository");
            if (vendorSellerRepository == null)
                throw new ArgumentNullException("vendorSellerRepository");

            _ErpVendorRepository = erpVendorRepository;
            _VendorSellerRepository = vendorSellerRepository;

            InitializeComponent();
        }

        /// <summary>
        /// LoadList filters against the seller combo, so LoadVendorSellers must run before it.
        /// </summary>
        private void frmVendorMapping_Shown(object sender, System.EventArgs e)
        {
            LoadErpVendors();
            LoadVendorSellers();
            LoadList();
        }

        private void LoadErpVendors()
        {
            cmbEAutoVendors.Items.Clear();
            var erpVendors = _ErpVendorRepository.GetErpVendors();

            // With no vendors the combo stays cleared and a warning is shown, but the seller combo
            // and mappings are still loaded.
            if (erpVendors.Count() == 0)
            {
                MessageBox.Show("No e-automate vendors are mapped to use this export module.", "Invalid Configuration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            foreach (var erpVendor in erpVendors)
                cmbEAutoVendors.Items.Add(erpVendor);
        }

        private void LoadVendorSellers()
        {
            using (var waitForm = new frmWait())
            {
                try
                {
                    waitForm.SetMessage("Loading vendor information from the vendor connector.");
                    waitForm.Show();
                    // Gives the wait form a chance to paint before the blocking repository call.
                    Application.DoEvents();

                    cmbPOProcessorVendors.Items.Clear();
                    foreach (var vendorSeller in _VendorSellerRepository.GetVendorSellers())
                    {
                        cmbPOProcessorVendors.Items.Add(vendorSeller);
                    }
                }
                finally
                {
                    // Hides the wait form even if loading throws; the using block disposes it
                    // afterwards.
                    waitForm.Hide();
                }
            }
        }

        /// <summary>
        /// Linear scan with Seller.Equals; items that are not Seller cast to null and never match.
        /// </summary>
        private bool SellerExistsInCombo(importexport.core.Seller seller)
        {
            foreach (var item in this.cmbPOProcessorVendors.Items)
            {
                if (seller.Equals(item as importexport.core.Seller))
                    return true;
            }
            
            return false;
        }

        private void LoadList()
        {
            lstVendorMap.Items.Clear();
            foreach (var mapping in _ErpVendorRepository.GetErpVendorToSellerMappings())
            {
                // Mappings whose seller is not offered are skipped, so they are not shown and not
                // included when SaveList runs.
                if (!SellerExistsInCombo(mapping.Seller))
                    continue;

                var item = new ListViewItem();
                item.Text = mapping.ErpVendor.ToString();
                item.Tag = mapping.ErpVendor;
                item.SubItems.Add(new ListViewItem.ListViewSubItem { Text = mapping.Seller.ToString(), Tag = mapping.Seller });
                lstVendorMap.Items.Add(item);
            }
        }

        /// <summary>
        /// Each e-automate vendor may appear only once in the whole list, whatever its seller; Add
        /// only blocks an identical pair, so V1 to S1 and V1 to S2 can both be added but OK then
        /// rejects the second row.
        /// </summary>
        private bool ValidateList()
        {
            //Eauto vendor explicitly listed only once.
            var eAutoVendors = new HashSet<ErpVendor>();
            foreach (ListViewItem item in lstVendorMap.Items)
            {
                var eAutoVendor = item.Tag as ErpVendor;
                if (eAutoVendor != null)
                {
                    if (!eAutoVendors.Contains(eAutoVendor))
                    {
                        eAutoVendors.Add(eAutoVendor);
                    }
                    else
                    {
                        MessageBox.Show(string.Format("e-automate vendor '{0}' is listed more than once.", eAutoVendor.ToString()), "Duplicate", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }
            return true;
        }

        private void SaveList()
        {
            var mappings = new List<ErpVendorToSellerMapping>();
            foreach (ListViewItem item in lstVendorMap.Items)
            {
                var erpVendor = item.Tag as ErpVendor;
                var vendorSeller = item.SubItems[1].Tag as importexport.core.Seller;

                // Rows missing either Tag are left out of the saved set.
                if (erpVendor != null && vendorSeller != null)
                    mappings.Add(new ErpVendorToSellerMapping(erpVendor, vendorSeller));
            }

            _ErpVendorRepository.SaveErpVendorToSellerMappings(mappings);
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (!ValidateList())
                return;
            
            // Saving happens only after validation passes; the form is then hidden, not closed.
            SaveList();
            this.Hide();
        }

        private void RemoveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // MultiSelect is off, so only the one selected row is removed.
            if (lstVendorMap.SelectedItems.Count > 0)
                lstVendorMap.SelectedItems[0].Remove();
        }

        private void cmdAdd_Click(object sender, System.EventArgs e)
        {
            var erpVendor = cmbEAutoVendors.SelectedItem as ErpVendor;
            var vendorSeller = cmbPOProcessorVendors.SelectedItem as importexport.core.Seller;

            if (erpVendor == null || vendorSeller == null)
                return;

            foreach (ListViewItem item in lstVendorMap.Items)
            {
                // Blocks only an exact vendor and seller pair already in the list; the same vendor
                // with a different seller is accepted here and caught later by ValidateList.
                if (erpVendor.Equals(item.Tag) && vendorSeller.Equals(item.SubItems[1].Tag))
                {
                    MessageBox.Show("e-automate vendor has already been assigned.\nRemove it from the list first to reassign it.", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            var newItem = new ListViewItem();
            newItem.Text = erpVendor.ToString();
            newItem.Tag = erpVendor;
            newItem.SubItems.Add(new ListViewItem.ListViewSubItem() { Text = vendorSeller.ToString(), Tag = vendorSeller });
            lstVendorMap.Items.Add(newItem);
        }
    }
}
