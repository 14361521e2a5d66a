using System;

namespace seller.importexport.core
{
    /// <summary>
    /// A selling party (a vendor as the vendor service names it). Identity is the Id, compared ordinally.
    /// </summary>
    public class Seller : IEquatable<Seller>
    {
        public static readonly Seller Empty = new Seller("");

        public Seller(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool Equals(Seller other)
        {
            if (other == null) { return false; }
            if (Id == null) { return other.Id == null; }
            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Seller);
        }

        public override int GetHashCode()
        {
            return (Id ?? "").GetHashCode();
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
