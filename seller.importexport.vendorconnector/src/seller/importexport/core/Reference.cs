namespace seller.importexport.core
{
    /// <summary>The numbers each party gives one document or thing.</summary>
    public class Reference
    {
        public string BuyerReference { get; set; }
        public string SellerReference { get; set; }
        public string ConsumerReference { get; set; }
        public string DocumentReference { get; set; }
    }
}
