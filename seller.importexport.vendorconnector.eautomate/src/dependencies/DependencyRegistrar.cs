using seller.importexport.core.dependencies;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.eautomate.db;
using seller.importexport.vendorconnector.eautomate.repositories;
using seller.importexport.vendorconnector.interfaces;

namespace seller.importexport.vendorconnector.eautomate.dependencies
{
    /// <summary>
    /// Wires the repositories over the company database. Their configuration (connection string, export
    /// module) is supplied at run time by the module's entry points.
    /// </summary>
    public class DependencyRegistrar : _DependencyRegistrar
    {
        public DependencyRegistrar(IDependencyContainer container) : base(container)
        {
        }

        public override void Register()
        {
            _Container.Register<IDbConnectionFactory, DbConnectionFactory>();

            _Container.Register<IOrderRepository, EautoOrderRepository>();
            _Container.Register<ISellerRepository, EautoSellerRepository>();
            _Container.Register<IItemRepository, EautoItemRepository>();
            _Container.Register<IShippingReceiptRepository, EautoShippingReceiptRepository>();
            _Container.Register<IInvoiceRepository, EautoInvoiceRepository>();

            _Container.Register<IErpVendorRepository, EautoErpVendorRepository>();
            _Container.Register<IErpShipMethodRepository, EautoErpShipMethodRepository>();
            _Container.Register<IVendorConnectorServiceConfigurationRepository, EautoVendorConnectorServiceConfigurationRepository>();
        }
    }
}
