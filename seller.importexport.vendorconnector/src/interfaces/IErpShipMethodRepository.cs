/*
 * Declares reading ERP ship methods, reading and saving their mappings to vendor ship methods, and
 * a Reset.
 */
using System.Collections.Generic;

namespace seller.importexport.vendorconnector.interfaces
{
    public interface IErpShipMethodRepository
    {
        IEnumerable<ErpShipMethod> GetErpShipMethods();

        IEnumerable<ErpShipMethodToVendorShipMethodMapping> GetErpShipMethodToVendorShipMethodMappings();

        void SaveErpShipMethodToVendorShipMethodMappings(IEnumerable<ErpShipMethodToVendorShipMethodMapping> mappings);

        void Reset();
    }
}
