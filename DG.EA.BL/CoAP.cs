/*
 * Holds one vendors collection, created with the object and exposed read-only.
 */
namespace DG.EA.BL
{
    /// <summary>Accounts payable: its vendors.</summary>
    public class CoAP
    {
        private readonly CoAPVendors _vendors = new CoAPVendors();
        public CoAPVendors Vendors { get { return _vendors; } }
    }
}
