/*
 * Checks whether a seller supports price and availability queries and fetches its quoted items.
 */
using System.Collections.Generic;

namespace seller.importexport.core.interfaces
{
    public interface IPriceAvailabilityService
    {
        bool CanGetPriceAndAvailability(Seller seller);
        IEnumerable<IStockCostItem> GetPriceAndAvailability(Seller seller);
    }
}
