namespace seller.importexport.core
{
    /// <summary>The part of an invoice that bills one purchase order.</summary>
    public class InvoiceOrder
    {
        public string BuyerReference { get; set; }
        public Item[] Items { get; set; }
    }
}
