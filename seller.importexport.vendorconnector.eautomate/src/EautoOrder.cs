/*
 * An order that carries the external database id and number alongside the core order data. The
 * number doubles as the buyer reference, and equality and hashing add the database id to the base
 * order's comparison.
 */
using System;

namespace seller.importexport.vendorconnector.eautomate
{
    public class EautoOrder : seller.importexport.core.Order, IEquatable<EautoOrder>
    {
        EautoOrder() : this(0, null)
        {
        }

        public EautoOrder(int eautodbid = 0, string eautonumber = null)
        {
            EautoDbId = eautodbid;
            // Null becomes an empty string, so the BuyerReference set below is never null.
            EautoNumber = eautonumber ?? "";

            Reference = new seller.importexport.core.Reference();
            Reference.BuyerReference = EautoNumber;
        }

        public int EautoDbId { get; }

        public string EautoNumber { get; }

        public bool Equals(EautoOrder other)
        {
            return base.Equals(other) && this.EautoDbId.Equals(other.EautoDbId);
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as EautoOrder);
        }
        public override int GetHashCode()
        {
            return (base.GetHashCode() * 13) ^ this.EautoDbId.GetHashCode();
        }
    }
}
