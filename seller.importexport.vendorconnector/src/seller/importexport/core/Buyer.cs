namespace seller.importexport.core
{
    /// <summary>The party that orders (the dealer).</summary>
    public class Buyer : Contact
    {
        public Reference Reference { get; set; }
        public string Email { get; set; }
        public string TaxNumber { get; set; }
    }
}
