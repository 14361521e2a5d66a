/*
 * Declares reading ERP vendors, reading and saving their mappings to sellers, and a Reset.
 */
using System.Collections.Generic;

namespace seller.importexport.vendorconnector.interfaces
{
    public interface IErpVendorRepository
    {
        IEnumerable<ErpVendor> GetErpVendors();

        IEnumerable<ErpVendorToSellerMapping> GetErpVendorToSellerMappings();

        void SaveErpVendorToSellerMappings(IEnumerable<ErpVendorToSellerMapping> mappings);

        void Reset();
    }
}
