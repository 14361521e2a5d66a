/*
 * Declares two ways to obtain a wrapper: with no arguments, or from a given
 * VendorConnectorServiceConfiguration.
 */
namespace seller.importexport.vendorconnector.interfaces
{
    public interface IVendorConnectorServiceFactory
    {
        IVendorConnectorWrapper CreateVendorConnector();
        IVendorConnectorWrapper CreateVendorConnectorWithConfiguration(VendorConnectorServiceConfiguration configuration);
    }
}
