/*
 * Maps each item sheet's name to the importer that handles it, and exports or clears a sheet by
 * that name.
 */
using DG.SSLib.ImportClasses;

namespace DG.SSLib
{
    /// <summary>Export and clearing of the item sheets, each sheet by its name.</summary>
    public static class InventoryItemUtil
    {
        public static SheetImportExportBase GetImporter(string sSheetName)
        {
            switch (sSheetName)
            {
                case "Insert and Update Items": return new ICItemsInsertUpdate();
                case "Insert and Update Item Vendors": return new ICItemsVendorInsertUpdate();
                case "Insert and Update Item Prices": return new ICItemPrices();
                case "Insert and Update Bin Defaults": return new ICItemsBinDefaultsUpdate();
                case "Insert and Update Related Items": return new ICItemRelatedItemsUpdate();
                case "Insert and Update Item MinMax": return new ICItemWarehouses();
                case "Insert and Update Cust Prices": return new ICInsertUpdateCustPrices();
            }
            // Reached only when no case matches. The match is exact and case-sensitive, so a
            // renamed sheet lands here and neither Export nor any other caller of GetImporter gets
            // an importer.
            throw new DG.Exceptions.InformationalException("\"" + sSheetName + "\" is not an item sheet.");
        }

        /// <summary>Writes the records of the sheet's table into it.</summary>
        public static void Export(string sSheetName)
        {
            Common.Export(GetImporter(sSheetName), -1, -1);
        }

        public static void ClearSheet(string sSheetName)
        {
            // Clearing needs no importer, so any name is passed straight on, even one GetImporter
            // would refuse.
            Common.ClearSheet(sSheetName);
        }
    }
}
