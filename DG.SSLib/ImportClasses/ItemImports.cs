namespace DG.SSLib.ImportClasses
{
    // The item sheets of the item import workbook: each sheet's rows insert or update one table, keyed by its item
    // (and vendor, warehouse, price level, customer ...), the sheet naming items, vendors and warehouses by code.

    /// <summary>"Insert and Update Items": ICItems by Item.</summary>
    public class ICItemsInsertUpdate : SheetImportExportBase
    {
        public ICItemsInsertUpdate() : this("Insert and Update Items") { }

        protected ICItemsInsertUpdate(string sSheetName) : base(sSheetName)
        {
            Required.Add("Item");
            MapTable("ICItems", "Item");
        }

        public override string GetExportQuery()
        {
            return "SELECT Item, Description, Active FROM ICItems ORDER BY Item";
        }
    }

    /// <summary>"Insert and Update Item Vendors": ICItemVendors by item and vendor.</summary>
    public class ICItemsVendorInsertUpdate : SheetImportExportBase
    {
        public ICItemsVendorInsertUpdate() : base("Insert and Update Item Vendors")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Vendor", "VendorID", "APVendors", "VendorNumber");
            MapTable("ICItemVendors", "ItemID", "VendorID");
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, v.VendorNumber AS Vendor, iv.mfgNumber FROM ICItemVendors iv JOIN ICItems i ON i.ItemID = iv.ItemID " +
                   "JOIN APVendors v ON v.VendorID = iv.VendorID ORDER BY i.Item, v.VendorNumber";
        }

        /// <summary>Lists on the sheet the active items that have no vendor yet, for the vendors to be filled in.</summary>
        public void GetMIDBItems()
        {
            Excel.Worksheet ws = Excel.Application.GetSheet(SheetName);
            Common.WriteTable(ws, Common.GetDataTable("SELECT i.Item, '' AS Vendor, '' AS mfgNumber FROM ICItems i WHERE i.Active = 1 AND " +
                "NOT EXISTS (SELECT 1 FROM ICItemVendors iv WHERE iv.ItemID = i.ItemID) ORDER BY i.Item"), 1, 1);
        }
    }

    /// <summary>"Insert and Update Item Prices": ICItemPrices by item and price level.</summary>
    public class ICItemPrices : SheetImportExportBase
    {
        public ICItemPrices() : base("Insert and Update Item Prices")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            Required.Add("PriceLevel");
            Required.Add("Price");
            MapTable("ICItemPrices", "ItemID", "PriceLevel");
        }

        protected override string ValidateRow(SheetRow row)
        {
            return double.IsNaN(row.Number("Price")) || row.Number("Price") < 0 ? "Price must be an amount." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, p.PriceLevel, p.Price FROM ICItemPrices p JOIN ICItems i ON i.ItemID = p.ItemID ORDER BY i.Item, p.PriceLevel";
        }
    }

    /// <summary>"Insert and Update Bin Defaults": the default bin of an item in a warehouse (ICItemWarehouses).</summary>
    public class ICItemsBinDefaultsUpdate : SheetImportExportBase
    {
        public ICItemsBinDefaultsUpdate() : base("Insert and Update Bin Defaults")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            Required.Add("DefaultBin");
            MapTable("ICItemWarehouses", "ItemID", "WarehouseID");
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, w.Warehouse, iw.DefaultBin FROM ICItemWarehouses iw JOIN ICItems i ON i.ItemID = iw.ItemID " +
                   "JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID ORDER BY i.Item, w.Warehouse";
        }
    }

    /// <summary>"Insert and Update Related Items": ICRelatedItems, an item and an item related to it.</summary>
    public class ICItemRelatedItemsUpdate : SheetImportExportBase
    {
        public ICItemRelatedItemsUpdate() : base("Insert and Update Related Items")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("RelatedItem", "RelatedItemID", "ICItems", "Item", true, "ItemID");
            MapTable("ICRelatedItems", "ItemID", "RelatedItemID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            return (int)row.Fields["ItemID"] == (int)row.Fields["RelatedItemID"] ? "An item cannot be related to itself." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, r.Item AS RelatedItem FROM ICRelatedItems ri JOIN ICItems i ON i.ItemID = ri.ItemID " +
                   "JOIN ICItems r ON r.ItemID = ri.RelatedItemID ORDER BY i.Item, r.Item";
        }
    }

    /// <summary>"Insert and Update Item MinMax": StockMin/StockMax of an item in a warehouse (ICItemWarehouses).</summary>
    public class ICItemWarehouses : SheetImportExportBase
    {
        public ICItemWarehouses() : base("Insert and Update Item MinMax")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            MapTable("ICItemWarehouses", "ItemID", "WarehouseID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            double dMin = row.Number("StockMin"), dMax = row.Number("StockMax");
            if (double.IsNaN(dMin) || double.IsNaN(dMax) || dMin < 0) return "StockMin and StockMax must be quantities.";
            return dMax < dMin ? "StockMax is below StockMin." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, w.Warehouse, iw.StockMin, iw.StockMax FROM ICItemWarehouses iw JOIN ICItems i ON i.ItemID = iw.ItemID " +
                   "JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID ORDER BY i.Item, w.Warehouse";
        }
    }

    /// <summary>"Insert and Update Cust Prices": ICItemCustomerPrices, an item's price for one customer.</summary>
    public class ICInsertUpdateCustPrices : SheetImportExportBase
    {
        public ICInsertUpdateCustPrices() : base("Insert and Update Cust Prices")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Customer", "CustomerID", "ARCustomers", "CustomerNumber");
            Required.Add("Price");
            MapTable("ICItemCustomerPrices", "ItemID", "CustomerID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            return double.IsNaN(row.Number("Price")) || row.Number("Price") < 0 ? "Price must be an amount." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, c.CustomerNumber AS Customer, p.Price FROM ICItemCustomerPrices p JOIN ICItems i ON i.ItemID = p.ItemID " +
                   "JOIN ARCustomers c ON c.CustomerID = p.CustomerID ORDER BY i.Item, c.CustomerNumber";
        }
    }
}
