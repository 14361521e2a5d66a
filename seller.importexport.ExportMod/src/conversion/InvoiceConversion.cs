/*
 * Reports whether an invoice sequence has any items; null and empty both give false.
 */
using System.Collections.Generic;
using System.Linq;

using seller.importexport.core;

namespace seller.importexport.ExportMod.conversion
{
    public static class InvoiceConversion
    {
        public static bool ConvertTo_Boolean(this IEnumerable<Invoice> invoices)
        {
            return invoices != null && invoices.Count() > 0;
        }
    }
}
