namespace DG.EA.BL
{
    /// <summary>A vendor of an item and the number the vendor knows it by (ICItemVendors).</summary>
    public class CoICItemVendor
    {
        public int VendorID;
        public string VendorItemNumber = "";
    }
}
