/*
 * Builds vendor connector wrappers either from the configuration repository or from a
 * configuration the caller supplies; each call returns a new wrapper that the caller owns.
 */
using seller.importexport.vendorconnector.interfaces;
using seller.importexport.core.interfaces;

namespace seller.importexport.vendorconnector
{
    public class VendorConnectorServiceFactory : IVendorConnectorServiceFactory
    {
        private IVendorConnectorServiceConfigurationRepository _ConfigurationRepository { get; }

        public VendorConnectorServiceFactory(IVendorConnectorServiceConfigurationRepository configurationRepository)
        {
            _ConfigurationRepository = configurationRepository;
        }

        public IVendorConnectorWrapper CreateVendorConnector()
        {
            // The repository is read on every call, so a wrapper created later picks up
            // configuration changes made since the last one.
            return new VendorConnectorWrapper(_ConfigurationRepository.GetConfiguration());
        }

        public IVendorConnectorWrapper CreateVendorConnectorWithConfiguration(VendorConnectorServiceConfiguration configuration)
        {
            return new VendorConnectorWrapper(configuration);
        }
    }
}
