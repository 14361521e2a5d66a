/*
 * Reports whether a shipping receipt sequence holds anything, treating null like empty and giving
 * false for both.
 */
using System.Collections.Generic;
using System.Linq;

using seller.importexport.core;

namespace seller.importexport.ExportMod.conversion
{
    public static class ShipmentConversion
    {
        public static bool ConvertTo_Boolean(this IEnumerable<ShippingReceipt> shipments)
        {
            return shipments != null && shipments.Count() > 0;
        }
    }
}
