/*
 * Routes item import work by sheet name. Import and Validate map the name to a
 * SheetImportExportBase subclass through GetSheetImportBase and call it. Export and Clear hand the
 * name straight to InventoryItemUtil. GetMIDBItems acts only for the vendor sheet. Sheet names
 * that the switch does not match make Import and Validate do nothing.
 */
namespace fenreTec
{
    using System;
    using System.Runtime.InteropServices;

    using DG.SSLib;
    using DG.SSLib.ImportClasses;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3238F0C-BB54-4e77-81D3-F1D693CF07A3")]
    public class SSIItemImport : ISSIItemImport
    {

        /// <summary>
        /// These strings must match the sheet names exactly: the switch compares them with
        /// case-sensitive ordinal equality, so editing a constant breaks the lookup for that sheet.
        /// </summary>
        public const string IC_ITEMS = "Insert and Update Items";
        public const string IC_ITEM_VENDORS = "Insert and Update Item Vendors";
        public const string IC_ITEM_PRICES = "Insert and Update Item Prices";
        public const string IC_ITEM_BIN_DEFAULTS = "Insert and Update Bin Defaults";
        public const string IC_ITEM_RELATED_ITEMS = "Insert and Update Related Items";
        public const string IC_ITEM_MINMAX = "Insert and Update Item MinMax";
        public const string IC_ITEM_CUSTOMER_PRICES = "Insert and Update Cust Prices";

        /// <summary>
        /// For example, "Insert and Update Item Prices" builds an ICItemPrices and runs its Import;
        /// an unmatched name returns null and nothing happens.
        /// </summary>
        public void Import(string sSheetName)
        {
            SheetImportExportBase Import = GetSheetImportBase(sSheetName);
            if (Import != null)
            {
                Import.Import();
            }
        }

        public void Validate(string sSheetName)
        {
            SheetImportExportBase Import = GetSheetImportBase(sSheetName);
            if (Import != null)
            {
                Import.Validate();
            }
        }

        public void Export(string sSheetName)
        {
            InventoryItemUtil.Export(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            InventoryItemUtil.ClearSheet(sSheetName);
        }
        
        /// <summary>
        /// Only the vendor sheet name triggers work; any other name returns without doing anything.
        /// </summary>
        public void GetMIDBItems(string sSheetName)
        {
            if (sSheetName == IC_ITEM_VENDORS)
            {
				ICItemsVendorInsertUpdate objVendor = new ICItemsVendorInsertUpdate();
				objVendor.GetMIDBItems();
            }
        }

        /// <summary>
        /// Builds a new instance on every call, so a Validate call and a later Import call on the
        /// same sheet use separate objects.
        /// </summary>
        private SheetImportExportBase GetSheetImportBase(string sSheetName)
        {
            SheetImportExportBase Import = null;
            switch (sSheetName)
            {
                case IC_ITEMS:
                    Import = new ICItemsInsertUpdate();
                    break;
                case IC_ITEM_VENDORS:
                    Import = new ICItemsVendorInsertUpdate();
                    break;
                case IC_ITEM_PRICES:
					Import = new ICItemPrices();
                    break;
                case IC_ITEM_BIN_DEFAULTS:
                    Import = new ICItemsBinDefaultsUpdate();
                    break;
                case IC_ITEM_RELATED_ITEMS:
                    Import = new ICItemRelatedItemsUpdate();
                    break;
                // The MinMax sheet maps to ICItemWarehouses, not to a class named after it.
                case IC_ITEM_MINMAX:
                    Import = new ICItemWarehouses();
                    break;
                case IC_ITEM_CUSTOMER_PRICES:
                    Import = new ICInsertUpdateCustPrices();
                    break;
            }
            return Import;
        }
    }
}
