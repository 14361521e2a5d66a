/*
 * Checks whether a seller supports invoice import and fetches that seller's invoices between two
 * dates.
 */
using System;
using System.Collections.Generic;

namespace seller.importexport.core.interfaces
{
    public interface IInvoiceImportService
    {
        bool CanImportInvoices(Seller seller);
        IEnumerable<Invoice> ImportInvoices(Seller seller, DateTime from, DateTime to);
    }
}
