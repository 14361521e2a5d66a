using System;

namespace seller.importexport.core
{
    /// <summary>A seller's shipping receipt (advance ship notice): the orders and lines it ships.</summary>
    public class ShippingReceipt
    {
        public ShippingReceipt(string id)
        {
            Id = id;
            Orders = new Order[0];
        }

        public string Id { get; }
        public Seller Seller { get; set; }
        public DateTime Date { get; set; }
        public Order[] Orders { get; set; }
    }
}
