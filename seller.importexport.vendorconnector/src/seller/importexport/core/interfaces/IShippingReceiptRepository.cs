using System.Collections.Generic;

namespace seller.importexport.core.interfaces
{
    public interface IShippingReceiptRepository
    {
        /// <summary>Stores the receipts; returns the number of records added.</summary>
        int SaveShippingReceipts(IEnumerable<ShippingReceipt> shippingreceipts);
    }
}
