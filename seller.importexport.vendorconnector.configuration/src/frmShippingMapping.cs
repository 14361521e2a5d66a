/*
 * Lets the user build a list pairing e-automate ship methods with VendorConnector ship methods and
 * save it through the ERP ship method repository. When the form is shown it fills the e-automate
 * combo, fills the vendor combo with only those ship methods whose vendor is a seller already
 * mapped to an e-automate vendor, and then loads the saved mappings. Each list row keeps the
 * ErpShipMethod in the item Tag and the VendorShipMethod in the second subitem's Tag, and
 * validation, saving and adding all read those Tags. OK validates and saves the whole list, then
 * hides the form; Cancel only hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using seller.importexport.vendorconnector.interfaces;

namespace seller.importexport.vendorconnector.configuration
{
    public partial class frmShippingMapping
    {
        private IErpShipMethodRepository _ErpShipMethodRepository { get; }
        private IVendorShipMethodRepository _VendorShipMethodRepository { get; set; }
        private IErpVendorRepository _ErpVendorRepository { get; }

        /// <summary>
        /// Each repository is checked before InitializeComponent runs, so a null one throws
        /// ArgumentNullException and no controls are built.
        /// </summary>
        public frmShippingMapping(IErpShipMethodRepository erpShipMethodRepository, IVendorShipMethodRepository vendorShipMethodRepository, IErpVendorRepository erpVendorRepository)
        {
            if (erpShipMethodRepository == null)
                throw new ArgumentNullException("erpShipMethodRepository");
            if (vendorShipMethodRepository == null)
                throw new ArgumentNullException("vendorShipMethodRepository");
            if (erpVendorRepository == null)
                throw new ArgumentNullException("erpVendorRepository");

            _ErpShipMethodRepository = erpShipMethodRepository;
            _VendorShipMethodRepository = vendorShipMethodRepository;
            _ErpVendorRepository = erpVendorRepository;

            InitializeComponent();
        }

        /// <summary>
        /// The order matters: LoadList keeps only mappings whose vendor ship method is in the
        /// vendor combo, so that combo must be filled first.
        /// </summary>
        private void frmShippingMapping_Shown(object sender, System.EventArgs e)
        {
            LoadErpShipMethods();
            LoadVendorShipMethods();
            LoadList();
        }

        private void LoadErpShipMethods()
        {
            cmbEAutoShippingMethods.Items.Clear();
            foreach (var erpShipMethod in _ErpShipMethodRepository.GetErpShipMethods())
            {
                cmbEAutoShippingMethods.Items.Add(erpShipMethod);
            }
        }

        private void LoadVendorShipMethods()
        {
            var erpVendorToSellerMappings = _ErpVendorRepository.GetErpVendorToSellerMappings();
            if (erpVendorToSellerMappings.Count() == 0)
            {
                // On an empty mapping set this returns before the vendor combo is cleared or
                // filled, so on first show the combo stays empty and LoadList adds no rows.
                MessageBox.Show("No e-automate vendors are mapped to VendorConnector vendors.", "Invalid Configuration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            using (var waitForm = new frmWait())
            {
                try
                {
                    waitForm.SetMessage("Loading shipping information from the vendor connector.");
                    waitForm.Show();
                    // Lets the wait form paint before the repository call blocks the UI thread.
                    Application.DoEvents();

                    cmbPOProcessorShippingMethods.Items.Clear();
                    foreach (var vendorShipMethod in _VendorShipMethodRepository.GetVendorShipMethods())
                    {
                        // Keeps a vendor ship method only if its Vendor equals the Seller.Id of
                        // some vendor mapping; with mapped seller Ids A and B, a method whose
                        // Vendor is C is left out.
                        if (erpVendorToSellerMappings.Any(x => x.Seller.Id.Equals(vendorShipMethod.Vendor)))
                            cmbPOProcessorShippingMethods.Items.Add(vendorShipMethod);
                    }
                }
                finally
                {
                    // Runs even if the repository call throws, and the using block then disposes
                    // the wait form.
                    waitForm.Hide();
                }
            }
        }

        /// <summary>
        /// Linear scan using VendorShipMethod.Equals; combo items of another type become null
        /// through the as cast and never match.
        /// </summary>
        private bool VendorShipMethodExistsInCombo(VendorShipMethod shipmethod)
        {
            foreach (var item in this.cmbPOProcessorShippingMethods.Items)
            {
                if (shipmethod.Equals(item as VendorShipMethod))
                    return true;
            }
            
            return false;
        }

        private void LoadList()
        {
            lstShippingMap.Items.Clear();
            foreach (var mapping in _ErpShipMethodRepository.GetErpShipMethodToVendorShipMethodMappings())
            {
                // Saved mappings whose vendor ship method is not offered are neither shown nor
                // part of what SaveList later passes to the repository.
                if (!VendorShipMethodExistsInCombo(mapping.VendorShipMethod))
                    continue;

                var item = new ListViewItem();
                item.Text = mapping.ErpShipMethod.ToString();
                item.Tag = mapping.ErpShipMethod;
                item.SubItems.Add(new ListViewItem.ListViewSubItem { Text = mapping.VendorShipMethod.ToString(), Tag = mapping.VendorShipMethod });
                lstShippingMap.Items.Add(item);
            }
        }

        /// <summary>
        /// Groups rows by vendor id, so one e-automate method may appear under several vendors but
        /// only once per vendor; two rows of Ground for vendor A fail on the second with a message
        /// and false, while Ground for A and Ground for B pass. Rows missing either Tag are
        /// skipped.
        /// </summary>
        private bool ValidateList()
        {
            //Eauto ship explicitly listed only once per vendor.
            var erpVendorWarehouseshipMethods = new Dictionary<string, HashSet<ErpShipMethod>>();
            foreach (ListViewItem item in lstShippingMap.Items)
            {
                var eauto = item.Tag as ErpShipMethod;
                var vendorshipMethod = item.SubItems[1].Tag as VendorShipMethod;
                if (eauto == null || vendorshipMethod == null)
                    continue;

                var vendorId = vendorshipMethod.Vendor;
                if (!erpVendorWarehouseshipMethods.ContainsKey(vendorId))
                    erpVendorWarehouseshipMethods.Add(vendorId, new HashSet<ErpShipMethod>());

                if (!erpVendorWarehouseshipMethods[vendorId].Contains(eauto))
                {
                    erpVendorWarehouseshipMethods[vendorId].Add(eauto);
                }
                else
                {
                    MessageBox.Show(string.Format("e-automate shipping method '{0}' is listed more than once for vendor {1}.", eauto.ToString(), vendorId), "Duplicate", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds mappings from the row Tags in list order and hands the whole set to the
        /// repository in one call; rows missing either Tag are left out.
        /// </summary>
        private void SaveList()
        {
            var mappings = new List<ErpShipMethodToVendorShipMethodMapping>();
            foreach (ListViewItem item in lstShippingMap.Items)
            {
                var eauto = item.Tag as ErpShipMethod;
                var vendorshipMethod = item.SubItems[1].Tag as VendorShipMethod;
                if (eauto == null || vendorshipMethod == null)
                    continue;

                mappings.Add(new ErpShipMethodToVendorShipMethodMapping(eauto, vendorshipMethod));
            }
            _ErpShipMethodRepository.SaveErpShipMethodToVendorShipMethodMappings(mappings);
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            // Hides without saving, so edits made in the list are not written to the repository.
            this.Hide();
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            // A failed validation keeps the form open so the user can remove the duplicate row.
            if (!ValidateList())
                return;
            
            SaveList();
            this.Hide();
        }

        private void RemoveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected and only that row is removed.
            if (lstShippingMap.SelectedItems.Count > 0)
                lstShippingMap.SelectedItems[0].Remove();
        }

        /// <summary>
        /// Refuses a pair when the chosen e-automate method is already in a row for the same
        /// vendor, whatever that row's vendor ship method is, which keeps the per-vendor rule
        /// ValidateList checks.
        /// </summary>
        private void cmdAdd_Click(object sender, System.EventArgs e)
        {
            var eauto = cmbEAutoShippingMethods.SelectedItem as ErpShipMethod;
            var vendorshipMethod = cmbPOProcessorShippingMethods.SelectedItem as VendorShipMethod;
            // Does nothing unless both combos have a selection.
            if (eauto == null || vendorshipMethod == null)
                return;

            foreach (ListViewItem item in lstShippingMap.Items)
            {
                var tVendorshipMethod = item.SubItems[1].Tag as VendorShipMethod;
                if (tVendorshipMethod != null && eauto.Equals(item.Tag) && vendorshipMethod.Vendor.Equals(tVendorshipMethod.Vendor))
                {
                    MessageBox.Show("e-automate shipping method has already been assigned for this vendor.\nRemove it from the list first to reassign it.", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            var newItem = new ListViewItem();
            newItem.Text = eauto.ToString();
            newItem.Tag = eauto;
            newItem.SubItems.Add(new ListViewItem.ListViewSubItem { Text = vendorshipMethod.ToString(), Tag = vendorshipMethod });
            lstShippingMap.Items.Add(newItem);
        }
    }
}
