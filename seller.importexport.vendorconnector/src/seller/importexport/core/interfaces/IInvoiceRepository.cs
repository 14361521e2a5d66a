using System.Collections.Generic;

namespace seller.importexport.core.interfaces
{
    public interface IInvoiceRepository
    {
        /// <summary>Stores the invoices; returns the number of records added.</summary>
        int SaveInvoices(IEnumerable<Invoice> invoices);
    }
}
