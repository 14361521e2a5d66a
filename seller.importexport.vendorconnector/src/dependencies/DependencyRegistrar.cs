/*
 * Wires the vendor connector implementation into the dependency container. Core import, export and
 * price services map to Vc service classes, and this module's factory and repositories map to
 * their concrete types. The constructor records IVendorConnectorServiceConfigurationRepository as
 * required, while Register maps only the other interfaces.
 */
using seller.importexport.core.dependencies;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;

namespace seller.importexport.vendorconnector.dependencies
{
    public class DependencyRegistrar
        : _DependencyRegistrar
    {
        public DependencyRegistrar(IDependencyContainer container)
            : base(container)
        {
            // Added to the list kept by the base class; Register below does not register this
            // interface itself.
            _RequiredTypes.AddRange(new List<Type>()
            {
                typeof(IVendorConnectorServiceConfigurationRepository),
            });
        }

        /// <summary>
        /// Performs the registration of the dependencies of the current implementation.
        /// </summary>
        public override void Register()
        {
            // Registrations of core.
            _Container.Register<IInvoiceImportService, importexport.vendorconnector.services.VcInvoiceImportService>();
            _Container.Register<IOrderExportService, importexport.vendorconnector.services.VcOrderExportService>();
            _Container.Register<IPriceAvailabilityService, importexport.vendorconnector.services.VcPriceAvailabilityService>();
            _Container.Register<IShippingReceiptImportService, importexport.vendorconnector.services.VcShippingReceiptImportService>();

            // Registrations of the current implementation.
            _Container.Register<IVendorConnectorServiceFactory, VendorConnectorServiceFactory>();
            // Both repositories registered here take IVendorConnectorServiceFactory in their
            // constructors, which is registered on the line above.
            _Container.Register<IVendorSellerRepository, importexport.vendorconnector.repositories.VcVendorSellerRepository>();
            _Container.Register<IVendorShipMethodRepository, importexport.vendorconnector.repositories.VcVendorShipMethodRepository>();
        }
    }
}
