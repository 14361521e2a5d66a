namespace seller.importexport.core.interfaces
{
    public interface IOrderExportService
    {
        bool CanExportOrder(Seller seller);
        /// <summary>Sends the order to the seller; the returned order carries the seller's order number in Reference.SellerReference.</summary>
        Order ExportOrder(Seller seller, Order order);
    }
}
