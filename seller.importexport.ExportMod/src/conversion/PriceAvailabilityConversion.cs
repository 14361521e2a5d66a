/*
 * Builds host price-check records from vendor price items or from an error message. The error form
 * passes zero and empty strings, with the message as the last argument.
 */
using System;
using System.Collections.Generic;

using DG.Utils.LBI;

using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.eautomate;

namespace seller.importexport.ExportMod.conversion
{
    public static class PriceAvailabilityConversion
    {
        public static StockPriceCheckInfo ConvertTo_StockPriceCheckInfo(this IStockCostItem item)
        {
            StockPriceCheckInfo info = null;
            if (item != null)
            {
                int eautoId = 0;
                string eautoNumber = "";

                // Never filled, so every converted record carries an empty facility array.
                List<StockPriceCheckInfo.FacilityInfo> facilityinfo = new List<StockPriceCheckInfo.FacilityInfo>();

                // Only items of the vendor-system item type supply the host database id and
                // number; other items keep 0 and an empty string.
                if (item is EautoVendorItem)
                {
                    eautoId = ((EautoVendorItem)item).EautoDbId;
                    eautoNumber = ((EautoVendorItem)item).EautoNumber;
                }

                info = new StockPriceCheckInfo(eautoId,
                                               eautoNumber,
                                               item.Id,
                                               item.Unit.MachineFacingID,
                                               item.UnitCost.Amount,
                                               Convert.ToInt32(item.Quantity),
                                               facilityinfo.ToArray());
            }
            // A null item gives the same error-style record that
            // ConvertTo_StockPriceCheckInfo_FromErrorMessage builds, with a fixed message.
            return info ?? new StockPriceCheckInfo(0, "", "", "Item information could not be retrieved");
        }

        public static StockPriceCheckInfo ConvertTo_StockPriceCheckInfo_FromErrorMessage(string errormessage)
        {
            return new StockPriceCheckInfo(0, "", "", errormessage);
        }
    }
}
