using System;

namespace seller.importexport.core
{
    /// <summary>A seller's invoice: its number, date, taxes and the orders (lines) it bills.</summary>
    public class Invoice
    {
        public Invoice(string id)
        {
            Id = id;
            Tax = new tax[0];
            Orders = new InvoiceOrder[0];
        }

        public string Id { get; }
        public Seller Seller { get; set; }
        public DateTime Date { get; set; }
        public tax[] Tax { get; set; }
        public InvoiceOrder[] Orders { get; set; }
    }
}
