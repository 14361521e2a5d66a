namespace seller.importexport.core
{
    /// <summary>The end user the buyer orders for.</summary>
    public class Consumer : Contact
    {
        public Reference Reference { get; set; }
        public string Email { get; set; }
        public string TaxNumber { get; set; }
    }
}
