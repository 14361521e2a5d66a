/*
 * Builds the seller list by asking a newly created wrapper for its comma-separated vendor list and
 * turning each non-empty name into a core.Seller. Any exception, including one from creating the
 * wrapper, returns whatever was collected so far, so callers get an empty or partial list instead
 * of an error.
 */
using seller.importexport.vendorconnector.com.fenrara.vc;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace seller.importexport.vendorconnector.repositories
{
    public class VcVendorSellerRepository
        : VendorConnectorRepository
        , IVendorSellerRepository
    {
        public VcVendorSellerRepository(IVendorConnectorServiceFactory vendorconnectorServiceFactory)
            : base(vendorconnectorServiceFactory)
        {
        }

        public IEnumerable<core.Seller> GetVendorSellers()
        {
            var result = new List<core.Seller>();
            try
            {
                using (var vendorconnector = _VendorConnectorServiceFactory.CreateVendorConnector())
                {
                    // A null list becomes empty and gives no sellers. For example, "A,,B" gives
                    // sellers A and B because empty entries are dropped; spaces are not trimmed.
                    foreach (var vendorSeller in (vendorconnector.getVendorList() ?? "")
                        .Split(new[] { ",", }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(x => new core.Seller(x)))
                    {
                        result.Add(vendorSeller);
                    }
                }
            }
            catch { }
            return result;
        }
    }
}
