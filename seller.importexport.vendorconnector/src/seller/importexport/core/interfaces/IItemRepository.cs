using System.Collections.Generic;

namespace seller.importexport.core.interfaces
{
    public interface IItemRepository
    {
        /// <summary>The items the buyer buys from the seller.</summary>
        IEnumerable<Item> GetItems(Seller seller);
        Item GetItem(string id, Seller seller);
    }
}
