/*
 * Checks whether a seller supports shipping receipt import and fetches its receipts between two
 * dates.
 */
using System;
using System.Collections.Generic;

namespace seller.importexport.core.interfaces
{
    public interface IShippingReceiptImportService
    {
        bool CanImportShippingReceipts(Seller seller);
        IEnumerable<ShippingReceipt> ImportShippingReceipts(Seller seller, DateTime from, DateTime to);
    }
}
