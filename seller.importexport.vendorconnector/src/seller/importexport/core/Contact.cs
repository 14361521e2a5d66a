/*
 * Holds a party's name, address, phone and remarks as plain settable values.
 */
namespace seller.importexport.core
{
    public class Contact
    {
        public string Name { get; set; }
        public Address Address { get; set; }
        public string Phone { get; set; }
        public string Remarks { get; set; }
    }
}
