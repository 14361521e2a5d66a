/*
 * Three static classes each pick, by sheet name, the importer whose export query fills that sheet
 * and hand it to Common.Export; ClearSheet passes the name straight to Common.ClearSheet. Each
 * Export leaves the importer null for a name its switch does not know. The shared Known helper
 * turns that null into an informational error rather than passing it on.
 */
using DG.SSLib.ImportClasses;

namespace DG.SSLib
{
    // Export and clearing of the sheets of the item contract rate, bill code and void workbooks, each sheet by its name.

    public static class ItemContractRatesUtil
    {
        public static void Export(string sSheetName)
        {
            SheetImportExportBase oSheet = null;
            switch (sSheetName)
            {
                case "Insert And Update Item Rates": oSheet = new ICItemsContractRateUpdate(); break;
                case "Insert And Update Item Rate Ove": oSheet = new ICItemsContractRateOverridesInsertUpdate(); break;
            }
            // The case labels must match the sheet names exactly, including case; any other text
            // reaches Known as null and is refused.
            Common.Export(Known(oSheet, sSheetName), -1, -1);
        }

        public static void ClearSheet(string sSheetName) { Common.ClearSheet(sSheetName); }

        /// <summary>
        /// Shared by the bill code and void sheet classes below; it returns oSheet unchanged when
        /// one was found.
        /// </summary>
        internal static SheetImportExportBase Known(SheetImportExportBase oSheet, string sSheetName)
        {
            if (oSheet == null) throw new DG.Exceptions.InformationalException("The sheet \"" + sSheetName + "\" cannot be exported.");
            return oSheet;
        }
    }

    public static class SCBillCodesUtil
    {
        public static void Export(string sSheetName)
        {
            SheetImportExportBase oSheet = null;
            switch (sSheetName)
            {
                case "SuppliesCovCodes_ServiceCodes": oSheet = new SCBillCodes_SuppliesCoverageCodes_ServiceCodes(); break;
                case "PartsCovCodes_ServiceCodes": oSheet = new SCBillCodes_PartsCoverageCodes_ServiceCodes(); break;
                case "SuppliesCovCodes_ItemExceptions": oSheet = new SCBillCodes_SuppliesCoverageCodes_ItemExceptions(); break;
                case "PartsCovCodes_ItemExceptions": oSheet = new SCBillCodes_PartsCoverageCodes_ItemExceptions(); break;
            }
            Common.Export(ItemContractRatesUtil.Known(oSheet, sSheetName), -1, -1);
        }

        public static void ClearSheet(string sSheetName) { Common.ClearSheet(sSheetName); }
    }

    public static class SCBillingsAndAccrualsUtil
    {
        public static void Export(string sSheetName)
        {
            SheetImportExportBase oSheet = null;
            switch (sSheetName)
            {
                // These names are the same ones SCBillingsVoid and SCAccrualsVoid pass to their
                // base as SheetName.
                case "Void Invoices": oSheet = new SCBillingsVoid(); break;
                case "Void Accruals": oSheet = new SCAccrualsVoid(); break;
            }
            Common.Export(ItemContractRatesUtil.Known(oSheet, sSheetName), -1, -1);
        }

        public static void ClearSheet(string sSheetName) { Common.ClearSheet(sSheetName); }
    }
}
