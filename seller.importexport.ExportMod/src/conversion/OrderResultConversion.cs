/*
 * Turns an order result into a success flag: true for any non-null result.
 */
using seller.importexport.core;

namespace seller.importexport.ExportMod.conversion
{
    public static class OrderResultConversion
    {
        public static bool ConvertTo_Boolean(this OrderResult orderresult)
        {
            return orderresult != null;
        }
    }
}
