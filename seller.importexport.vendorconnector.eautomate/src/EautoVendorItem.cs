/*
 * Extends the core item with the external database id and number, and the number defaults to empty
 * when null. Equality and the hash code combine the base item comparison with the database id.
 */
using System;

namespace seller.importexport.vendorconnector.eautomate
{
    // Simple type to link domain Item type to Eauto external components
    public class EautoVendorItem : seller.importexport.core.Item, IEquatable<EautoVendorItem>
    {
        public EautoVendorItem(string vendorid = null, seller.importexport.core.UnitMeasure unitOfMeasure = null, int eautodbid = 0, string eautonumber = null) : base(vendorid, unitOfMeasure)
        {
            EautoDbId = eautodbid;
            EautoNumber = eautonumber ?? "";
        }

        public int EautoDbId { get; }

        public string EautoNumber { get; }

        public bool Equals(EautoVendorItem other)
        {
            return base.Equals(other) && this.EautoDbId.Equals(other.EautoDbId);
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as EautoVendorItem);
        }
        public override int GetHashCode()
        {
            // The base hash is multiplied by 13 before the XOR, so equal base and id hashes do not
            // simply cancel to zero.
            return (base.GetHashCode() * 13) ^ this.EautoDbId.GetHashCode();
        }
    }
}
