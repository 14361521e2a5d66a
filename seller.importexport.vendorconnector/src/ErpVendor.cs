/*
 * Holds an ERP vendor whose equality and hash depend on Id alone, so Name and Description never
 * affect set or dictionary lookups.
 */
using System;

namespace seller.importexport.vendorconnector
{
    public class ErpVendor : IEquatable<ErpVendor>
    {
        public ErpVendor(string id, string name, string description)
        {
            Id = id; Name = name; Description = description;
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; }

        public bool Equals(ErpVendor other)
        {
            if (other == null) { return false; }
            // A null Id matches only a null Id; hashing treats null as an empty string, so the two
            // land on one hash without being equal.
            if (Id == null) { return other.Id == null; }
            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ErpVendor);
        }

        public override int GetHashCode()
        {
            return (Id ?? "").GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Name, Description);
        }
    }
}
