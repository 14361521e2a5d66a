using seller.importexport.vendorconnector.interfaces;
using System;
using System.Linq;

namespace seller.importexport.vendorconnector.services
{
    /// <summary>
    /// Mother class for VendorConnector service layer classes.
    /// </summary>
    public abstract class VendorConnectorService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vendorconnectorServiceFactory">The factory to create instances of VendorConnector services.</param>
        public VendorConnectorService(IVendorConnectorServiceFactory vendorconnectorServiceFactory)
        {
            // The connector is created once here and kept for the life of this service; every call
            // through it shares that one instance.
            _VendorConnector = vendorconnectorServiceFactory.CreateVendorConnector();
        }

        /// <summary>
        /// Provides access to VendorConnector.
        /// </summary>
        protected IVendorConnectorWrapper _VendorConnector { get; }

        /// <summary>
        /// Determines if the seller passes the privileges test for the function and privileges associated to an integration service invocation.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="seller">The seller.</param>
        /// <returns>True if <paramref name="seller"/> passes the privileges test for the function; otherwise, false.</returns>
        protected bool CanExecuteFunction(string functionName, core.Seller seller)
        {
            // A missing seller, or one with a blank id, is refused before the remote service is
            // asked.
            if (seller == null)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(seller.Id))
            {
                return false;
            }
            // A null reply counts as an empty list, so the answer is false. Each comma-separated
            // name becomes a seller, and the match uses Seller.Equals.
            return ((_VendorConnector.getVendorListByFunction(functionName) ?? "")
                .Split(new[] { ",", }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => new core.Seller(x)))
                .Any(x => x.Equals(seller));
        }
    }
}
