using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>The item of each machine (active sheet: EquipmentNumber, Item): SCEquipments.ItemID.</summary>
    public class EquipItemUpdate : SheetImportExportBase
    {
        public EquipItemUpdate() : base(string.Empty)
        {
            AddLookup("EquipmentNumber", "EquipmentID", "SCEquipments", "EquipmentNumber");
            AddLookup("Item", "ItemID", "ICItems", "Item");
            MapTable("SCEquipments", "EquipmentID");
        }

        public void Update()
        {
            Import();
        }
    }

    /// <summary>The model of each item (active sheet: Item, Model): ICItems.ModelID.</summary>
    public class ModelUpdateUtil : SheetImportExportBase
    {
        public ModelUpdateUtil() : base(string.Empty)
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Model", "ModelID", "ICModels", "Model");
            MapTable("ICItems", "ItemID");
        }
    }

    /// <summary>Equipment records from the active sheet, as the SCEquipments migration sheet takes them.</summary>
    public class SCEquipmentUtil : SCEquipments
    {
        public SCEquipmentUtil()
        {
            SheetName = string.Empty;
        }
    }

    /// <summary>Contract leases from the active sheet, as the SCContractDetailLeases migration sheet takes them.</summary>
    public class SCContractLeasesImport : SCContractDetailLeases
    {
        public SCContractLeasesImport() : base(string.Empty) { }
    }

    /// <summary>
    /// The bin an item is kept in, in a warehouse it is stocked in (sheet: Item, Warehouse, Bin): ICItemWarehouses.DefaultBin.
    /// Unlike the bin defaults sheet it adds no stocking record.
    /// </summary>
    public class InventoryBinUpdate : SheetImportExportBase
    {
        public InventoryBinUpdate() : base(string.Empty)
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            Required.Add("Bin");
        }

        public void Update(string sSheetName)
        {
            SheetName = sSheetName;
            Import();
        }

        public void Validate(string sSheetName)
        {
            SheetName = sSheetName;
            Validate();
        }

        public static void ClearSheet(string sSheetName)
        {
            Common.ClearSheet(sSheetName);
        }

        protected override string ValidateRow(SheetRow row)
        {
            return Inventory.ItemWarehouseID(row) == 0 ? "Item " + row.Text("Item") + " is not stocked in warehouse " + row.Text("Warehouse") + "." : null;
        }

        protected override void ImportRow(SheetRow row)
        {
            SQLString sql = new SQLString("UPDATE ICItemWarehouses SET DefaultBin = [@Bin] WHERE ItemWarehouseID = [@ID]");
            sql.addString("Bin", row.Text("Bin"));
            sql.addInt("ID", Inventory.ItemWarehouseID(row));
            Connection.ExecuteSQLString(sql);
        }
    }
}
