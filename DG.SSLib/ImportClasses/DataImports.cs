/*
 * Each class here sets up one master-data sheet in its constructor: the columns that must be
 * filled, the lookups that replace another record's code with its ID, and the target table with
 * the columns named after it. Reading and writing rows are left to the base class. Each export
 * query names its columns the way the sheet does, so an exported sheet can be imported again.
 */
namespace DG.SSLib.ImportClasses
{
    // The master-data sheets of the data migration workbook (SSIDataImportExport): each sheet, named after its table,
    // inserts or updates that table by its code column, with codes of other records turned into their IDs.

    public class APVendors : SheetImportExportBase
    {
        public APVendors() : base("APVendors")
        {
            Required.Add("VendorNumber");
            MapTableWithID("APVendors", "VendorID", "VendorNumber");
        }

        public override string GetExportQuery() { return "SELECT VendorNumber, VendorName, VendorAccountNumber FROM APVendors ORDER BY VendorNumber"; }
    }

    public class ICMakes : SheetImportExportBase
    {
        public ICMakes() : base("ICMakes")
        {
            Required.Add("Description");
            MapTable("ICMakes", "Description");
        }

        public override string GetExportQuery() { return "SELECT Description FROM ICMakes ORDER BY Description"; }
    }

    public class ICModels : SheetImportExportBase
    {
        public ICModels() : base("ICModels")
        {
            Required.Add("Model");
            // Make is resolved by the make's Description. The export's LEFT JOIN keeps models that
            // have no make.
            AddLookup("Make", "MakeID", "ICMakes", "Description", false);
            MapTable("ICModels", "Model");
        }

        public override string GetExportQuery()
        {
            return "SELECT m.Model, m.Description, k.Description AS Make FROM ICModels m LEFT JOIN ICMakes k ON k.MakeID = m.MakeID ORDER BY m.Model";
        }
    }

    /// <summary>The meters a model carries (MTModelMeters).</summary>
    public class MTModelMeters : SheetImportExportBase
    {
        public MTModelMeters() : base("MTModelMeters")
        {
            AddLookup("Model", "ModelID", "ICModels", "Model");
            AddLookup("MeterType", "MeterTypeID", "MTMeterTypes", "MeterType");
            // The pair of resolved IDs is passed in place of a code column.
            MapTable("MTModelMeters", "ModelID", "MeterTypeID");
        }

        public override string GetExportQuery()
        {
            // Inner joins leave out any link whose model or meter type is missing.
            return "SELECT m.Model, t.MeterType FROM MTModelMeters mm JOIN ICModels m ON m.ModelID = mm.ModelID " +
                   "JOIN MTMeterTypes t ON t.MeterTypeID = mm.MeterTypeID ORDER BY m.Model, t.MeterType";
        }
    }

    public class ICItems : ICItemsInsertUpdate
    {
        public ICItems() : base("ICItems")
        {
            // Adds the Model lookup on top of what the base item sheet sets up.
            AddLookup("Model", "ModelID", "ICModels", "Model", false);
        }
    }

    public class ARCustomers : SheetImportExportBase
    {
        public ARCustomers() : base("ARCustomers")
        {
            Required.Add("CustomerNumber");
            Required.Add("CustomerName");
            MapTable("ARCustomers", "CustomerNumber");
        }

        public override string GetExportQuery() { return "SELECT CustomerNumber, CustomerName, Phone1, CreditLimit, Active FROM ARCustomers ORDER BY CustomerNumber"; }
    }

    public class CMContacts : SheetImportExportBase
    {
        public CMContacts() : base("CMContacts")
        {
            Required.Add("Contact");
            // Contacts are given under their customer's number. The export returns it as Customer,
            // so the column lines up with this lookup.
            AddLookup("Customer", "CustomerID", "ARCustomers", "CustomerNumber");
            MapTable("CMContacts", "CustomerID", "Contact");
        }

        public override string GetExportQuery()
        {
            return "SELECT c.CustomerNumber AS Customer, k.Contact, k.Phone, k.Fax, k.Email FROM CMContacts k JOIN ARCustomers c ON c.CustomerID = k.CustomerID ORDER BY c.CustomerNumber, k.Contact";
        }
    }

    public class SCEquipments : SheetImportExportBase
    {
        public SCEquipments() : base("SCEquipments")
        {
            Required.Add("EquipmentNumber");
            AddLookup("Customer", "CustomerID", "ARCustomers", "CustomerNumber");
            AddLookup("Item", "ItemID", "ICItems", "Item", false);
            MapTable("SCEquipments", "EquipmentNumber");
        }

        public override string GetExportQuery()
        {
            // Customers are joined with an inner join and items with a LEFT JOIN. Machines without
            // an item therefore still appear, but those without a matching customer do not.
            return "SELECT e.EquipmentNumber, c.CustomerNumber AS Customer, i.Item, e.SerialNumber, e.Active FROM SCEquipments e " +
                   "JOIN ARCustomers c ON c.CustomerID = e.CustomerID LEFT JOIN ICItems i ON i.ItemID = e.ItemID ORDER BY e.EquipmentNumber";
        }
    }
}
