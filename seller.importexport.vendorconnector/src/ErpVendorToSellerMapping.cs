/*
 * Immutable pairing of an ErpVendor and a Seller, compared by value so the same pair built twice
 * is one entry in a set or dictionary.
 */
using System;
using seller.importexport.core;

namespace seller.importexport.vendorconnector
{
    /// <summary>
    /// One to one mapping of an ErpVendor to an internal Seller.
    /// </summary>
    public class ErpVendorToSellerMapping : IEquatable<ErpVendorToSellerMapping>
    {
        public ErpVendorToSellerMapping(ErpVendor erpVendor, Seller seller)
        {
            if (erpVendor == null) { throw new ArgumentNullException("erpVendor"); }
            if (seller == null) { throw new ArgumentNullException("seller"); }
            ErpVendor = erpVendor;
            Seller = seller;
        }

        public ErpVendor ErpVendor { get; }
        public Seller Seller { get; }

        public bool Equals(ErpVendorToSellerMapping other)
        {
            if (other == null) { return false; }
            // Both members are non-null by construction, so their Equals can be called directly;
            // the Seller side uses whatever equality Seller defines.
            return ErpVendor.Equals(other.ErpVendor) && Seller.Equals(other.Seller);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ErpVendorToSellerMapping);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same combining scheme as the ship method mapping: the vendor hash times
                // 13, XOR the seller hash.
                int hash = 0;
                hash = (hash * 13) ^ ErpVendor.GetHashCode();
                hash = (hash * 13) ^ Seller.GetHashCode();
                return hash;
            }
        }
    }
}
