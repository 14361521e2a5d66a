/*
 * Base for the Vc repositories, holding the injected factory from which each creates a wrapper per
 * call. A null factory surfaces only inside their try blocks, where it yields an empty list.
 */
using seller.importexport.vendorconnector.interfaces;

namespace seller.importexport.vendorconnector.repositories
{
    public abstract class VendorConnectorRepository
    {
        public VendorConnectorRepository(IVendorConnectorServiceFactory vendorconnectorServiceFactory)
        {
            _VendorConnectorServiceFactory = vendorconnectorServiceFactory;
        }

        /// <summary>
        /// Provides access to VendorConnectorServiceFactory.
        /// </summary>
        protected IVendorConnectorServiceFactory _VendorConnectorServiceFactory { get; }
    }
}
