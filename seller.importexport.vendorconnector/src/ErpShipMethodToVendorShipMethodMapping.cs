/*
 * Pairs one ErpShipMethod with one VendorShipMethod as an immutable value that equals another only
 * when both sides are equal by their own Equals, so duplicate mappings collapse in a set.
 */
using System;

namespace seller.importexport.vendorconnector
{
    public class ErpShipMethodToVendorShipMethodMapping : IEquatable<ErpShipMethodToVendorShipMethodMapping>
    {
        public ErpShipMethodToVendorShipMethodMapping(ErpShipMethod erpShipMethod, VendorShipMethod vendorShipMethod)
        {
            if (erpShipMethod == null) { throw new ArgumentNullException("erpShipMethod"); }
            if (vendorShipMethod == null) { throw new ArgumentNullException("vendorShipMethod"); }
            ErpShipMethod = erpShipMethod;
            VendorShipMethod = vendorShipMethod;
        }

        public ErpShipMethod ErpShipMethod { get; }
        public VendorShipMethod VendorShipMethod { get; }

        public bool Equals(ErpShipMethodToVendorShipMethodMapping other)
        {
            if (other == null) { return false; }
            // The members need no null checks here because the constructor rejects null for both.
            return ErpShipMethod.Equals(other.ErpShipMethod) && VendorShipMethod.Equals(other.VendorShipMethod);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ErpShipMethodToVendorShipMethodMapping);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starting at zero makes the first step just the ERP hash; for example, hashes 5
                // and 3 give (5*13)^3 = 65^3 = 66.
                int hash = 0;
                hash = (hash * 13) ^ ErpShipMethod.GetHashCode();
                hash = (hash * 13) ^ VendorShipMethod.GetHashCode();
                return hash;
            }
        }
    }
}
