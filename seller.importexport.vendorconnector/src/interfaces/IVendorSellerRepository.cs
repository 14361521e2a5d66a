/*
 * Declares a single read returning sellers as core.Seller objects.
 */
using System.Collections.Generic;

namespace seller.importexport.vendorconnector.interfaces
{
    public interface IVendorSellerRepository
    {
        IEnumerable<core.Seller> GetVendorSellers();
    }
}
