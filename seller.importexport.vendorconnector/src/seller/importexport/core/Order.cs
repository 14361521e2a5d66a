using System;

namespace seller.importexport.core
{
    /// <summary>
    /// A purchase order as the buyer sends it to a seller. Two orders are the same order when their
    /// buyer references match.
    /// </summary>
    public class Order : IEquatable<Order>
    {
        public Reference Reference { get; set; }
        /// <summary>The buyer's order number as a seller's document quotes it (receipts, invoices).</summary>
        public string BuyerReference { get; set; }
        public Item[] Items { get; set; }
        public Buyer Buyer { get; set; }
        public Consumer Consumer { get; set; }
        public Contact BillTo { get; set; }
        public Contact ShipTo { get; set; }
        public ShippingCarrier Carrier { get; set; }
        public DateTime Date { get; set; }
        public DateTime ExpectedDate { get; set; }
        public string Remarks { get; set; }
        public bool OptionDropShip { get; set; }
        public bool OptionAllowBackorder { get; set; }
        public bool OptionAllowCostChanges { get; set; }
        public bool OptionAllowPartialShipments { get; set; }
        public bool OptionAllowSubstitutions { get; set; }
        /// <summary>The number of lines the order holds by its own count.</summary>
        public int CountEmbedded { get; set; }

        public bool Equals(Order other)
        {
            if (other == null) { return false; }
            return string.Equals(Key, other.Key);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Order);
        }

        public override int GetHashCode()
        {
            return (Key ?? "").GetHashCode();
        }

        private string Key
        {
            get { return Reference != null ? Reference.BuyerReference : BuyerReference; }
        }
    }
}
