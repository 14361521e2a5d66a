/*
 * Returns the vendor connector's stored configuration to its defaults by calling Reset on three
 * repositories that it receives through its constructor. The constructor rejects null for each
 * one, so ResetConfiguration can call all three without checks. The repositories are held in
 * private auto-properties that only the constructor assigns, and the service keeps no other state.
 */
using System;

using seller.importexport.vendorconnector.configuration.interfaces;
using seller.importexport.vendorconnector.interfaces;
using seller.importexport.core.interfaces;

namespace seller.importexport.vendorconnector.configuration.services
{
    /// <summary>
    /// Service for intialising the standard configuration.
    /// </summary>
    public class ResetConfigurationService : IResetConfigurationService
    {
        #region Backing Members


        private IVendorConnectorServiceConfigurationRepository _VendorConnectorServiceConfigurationRepository { get; set; }
        private IErpShipMethodRepository _ErpShipMethodRepository { get; set; }
        private IErpVendorRepository _ErpVendorRepository { get; set; }


        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vendorConnectorServiceConfigurationRepository">Vendor connector service configuration
        /// repository.</param>
        /// <param name="erpShipMethodRepository">ERP ship method repository.</param>
        /// <param name="erpVendorRepository">ERP vendor repository.</param>
        public ResetConfigurationService
            (
                IVendorConnectorServiceConfigurationRepository vendorConnectorServiceConfigurationRepository,
                IErpShipMethodRepository erpShipMethodRepository,
                IErpVendorRepository erpVendorRepository
            )
        {
            // Checking each argument here makes a missing dependency fail when the service is
            // built, with the parameter named, rather than as a NullReferenceException at the
            // first reset.
            if (vendorConnectorServiceConfigurationRepository == null) { throw new ArgumentNullException("vendorConnectorServiceConfigurationRepository"); }
            if (erpShipMethodRepository == null) { throw new ArgumentNullException("erpShipMethodRepository"); }
            if (erpVendorRepository == null) { throw new ArgumentNullException("erpVendorRepository"); }

            _VendorConnectorServiceConfigurationRepository = vendorConnectorServiceConfigurationRepository;
            _ErpShipMethodRepository = erpShipMethodRepository;
            _ErpVendorRepository = erpVendorRepository;
        }

        #endregion

        /// <summary>
        /// Resets the storage to defaults.
        /// </summary>
        public void ResetConfiguration()
        {
            // The resets run in this order with no catch, so if one throws, the repositories after
            // it keep their current data and the exception reaches the caller.
            _VendorConnectorServiceConfigurationRepository.Reset();
            _ErpShipMethodRepository.Reset();
            _ErpVendorRepository.Reset();
        }
    }
}
