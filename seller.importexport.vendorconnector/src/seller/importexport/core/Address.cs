/*
 * Plain holder for a postal address; every part is an independent string property that starts as
 * null.
 */
namespace seller.importexport.core
{
    public class Address
    {
        public string Attention { get; set; }
        public string Street { get; set; }
        public string AlternateLocation { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }
}
