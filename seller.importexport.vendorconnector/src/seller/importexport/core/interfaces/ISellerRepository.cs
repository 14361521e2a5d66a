namespace seller.importexport.core.interfaces
{
    public interface ISellerRepository
    {
        /// <summary>The seller a vendor of the buyer is mapped to.</summary>
        Seller GetSeller(string id);
        /// <summary>The seller of a purchase order's vendor.</summary>
        Seller GetSellerForOrder(string id);
    }
}
