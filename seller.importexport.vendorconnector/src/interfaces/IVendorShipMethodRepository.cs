/*
 * Declares a single read returning VendorShipMethod entries.
 */
using System.Collections.Generic;

namespace seller.importexport.vendorconnector.interfaces
{
    public interface IVendorShipMethodRepository
    {
        IEnumerable<VendorShipMethod> GetVendorShipMethods();
    }
}
