/*
 * Builds VendorShipMethod entries from the wrapper's ShippingCarrier array, copying Vendor,
 * Carrier and ShipViaCode from each. A new wrapper is created and disposed per call. Any exception
 * is swallowed, so the caller gets the entries collected before the failure, possibly none.
 */
using seller.importexport.vendorconnector.com.fenrara.vc;
using seller.importexport.vendorconnector.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace seller.importexport.vendorconnector.repositories
{
    public class VcVendorShipMethodRepository
        : VendorConnectorRepository
        , IVendorShipMethodRepository
    {
        public VcVendorShipMethodRepository(IVendorConnectorServiceFactory vendorconnectorServiceFactory)
            : base(vendorconnectorServiceFactory)
        {
        }

        public IEnumerable<VendorShipMethod> GetVendorShipMethods()
        {
            var result = new List<VendorShipMethod>();
            try
            {
                using (var vendorconnector = _VendorConnectorServiceFactory.CreateVendorConnector())
                {
                    // A null array is not guarded here: Select throws ArgumentNullException, which
                    // the catch turns into an empty result.
                    foreach (var vendorShipMethod in vendorconnector.getShipMethodsForVendors()
                        .Select(x => new VendorShipMethod(x.Vendor, x.Carrier, x.ShipViaCode)))
                    {
                        result.Add(vendorShipMethod);
                    }
                }
            }
            catch { }
            return result;
        }
    }
}
