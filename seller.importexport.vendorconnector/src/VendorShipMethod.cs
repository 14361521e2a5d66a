/*
 * Describes a vendor ship method as Vendor, Carrier and ShipVia, compared by value across all
 * three using ordinal, case-sensitive string equality.
 */
using System;

namespace seller.importexport.vendorconnector
{
    /// <summary>
    /// This refers to a shipmethod that a vendor has shipped with in the past.
    /// </summary>
    public class VendorShipMethod : IEquatable<VendorShipMethod>
    {
        public VendorShipMethod(string vendor, string carrier, string shipvia)
        {
            Vendor = vendor; Carrier = carrier; ShipVia = shipvia;
        }

        /// <summary>
        /// These are settable but feed GetHashCode, so leave them unchanged while the instance is
        /// stored as a key in a set or dictionary.
        /// </summary>
        public string Vendor { get; set; }
        public string Carrier { get; set; }
        public string ShipVia { get; set; }

        public bool Equals(VendorShipMethod other)
        {
            if (other == null) { return false; }

            return StringsAreEqual(Vendor, other.Vendor) &&
                   StringsAreEqual(Carrier, other.Carrier) &&
                   StringsAreEqual(ShipVia, other.ShipVia);
        }

        private bool StringsAreEqual(string a, string b)
        {
            // Two nulls are equal; a null against a non-null is unequal either way round, since
            // a.Equals(null) returns false.
            return a == null && b == null || a != null && a.Equals(b);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VendorShipMethod);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                hash = (hash * 13) ^ (Vendor ?? "").GetHashCode();
                hash = (hash * 13) ^ (Carrier ?? "").GetHashCode();
                hash = (hash * 13) ^ (ShipVia ?? "").GetHashCode();
                return hash;
            }
        }

        public override string ToString()
        {
            // Prints ShipVia before Carrier; for example, vendor V1, carrier C1 and ship via S1
            // give "V1 - S1 - C1".
            return string.Format("{0} - {1} - {2}", Vendor, ShipVia, Carrier);
        }
    }
}
