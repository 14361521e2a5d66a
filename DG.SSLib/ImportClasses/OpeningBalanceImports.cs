/*
 * Import and export sheets for opening balances and other migrated data: stock per item and
 * warehouse, open receivable and payable invoices, unearned balances, fixed assets and contract
 * leases. Each class names its sheet, resolves codes to IDs with AddLookup, lists required columns
 * and maps rows to a table by key columns. ValidateRow checks a row's numbers and dates and stores
 * converted or derived values in row.Fields under the table's column names. GetExportQuery reads
 * the table back with columns named as on the sheet.
 */
namespace DG.SSLib.ImportClasses
{
    // The opening-balance and remaining sheets of the data migration workbook (SSIDataImportExport).

    /// <summary>"OBInventory": quantity on hand and unit cost of an item in a warehouse (ICItemWarehouses).</summary>
    public class OBInventory : SheetImportExportBase
    {
        public OBInventory() : base("OBInventory")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Warehouse", "WarehouseID", "ICWarehouses", "Warehouse");
            Required.Add("Quantity");
            MapTable("ICItemWarehouses", "ItemID", "WarehouseID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            // UnitCost is not in Required, yet a value that is not a non-negative number refuses
            // the row.
            double dQty = row.Number("Quantity"), dCost = row.Number("UnitCost");
            if (double.IsNaN(dQty) || dQty < 0) return "Quantity must be a quantity.";
            if (double.IsNaN(dCost) || dCost < 0) return "UnitCost must be an amount.";
            // The sheet's Quantity is stored under the table's column name QtyOnHand.
            row.Fields["QtyOnHand"] = dQty;
            return null;
        }

        public override string GetExportQuery()
        {
            // Only stock that is not zero is exported, with QtyOnHand named Quantity as on the
            // sheet.
            return "SELECT i.Item, w.Warehouse, iw.QtyOnHand AS Quantity, iw.UnitCost FROM ICItemWarehouses iw JOIN ICItems i ON i.ItemID = iw.ItemID " +
                   "JOIN ICWarehouses w ON w.WarehouseID = iw.WarehouseID WHERE iw.QtyOnHand <> 0 ORDER BY i.Item, w.Warehouse";
        }
    }

    /// <summary>"OBAccountsReceivable": a customer's open invoice (ARInvoices), its amount all due.</summary>
    public class OBAccountsReceivable : SheetImportExportBase
    {
        public OBAccountsReceivable() : base("OBAccountsReceivable")
        {
            // The sheet's Customer code becomes the invoice's BillToID, looked up in ARCustomers
            // by CustomerNumber with CustomerID as the ID column.
            AddLookup("Customer", "BillToID", "ARCustomers", "CustomerNumber", true, "CustomerID");
            Required.Add("InvoiceNumber");
            // Keyed by InvoiceNumber, with InvoiceID as the table's ID column.
            MapTableWithID("ARInvoices", "InvoiceID", "InvoiceNumber");
        }

        protected override string ValidateRow(SheetRow row)
        {
            if (row.Date("Date") == null) return "Date \"" + row.Text("Date") + "\" is not a date.";
            double dAmount = row.Number("Amount");
            // Zero is refused but a negative amount passes, so credits can be entered.
            if (double.IsNaN(dAmount) || dAmount == 0) return "Amount must be an amount.";
            row.Fields["Date"] = row.Date("Date").Value;
            // DueDate is optional and falls back to the invoice date.
            row.Fields["DueDate"] = row.Date("DueDate") ?? row.Date("Date").Value;
            // Total and Due both get the amount, so the invoice starts fully open. Example: Amount
            // 250 gives Total 250 and Due 250.
            row.Fields["Total"] = dAmount;
            row.Fields["Due"] = dAmount;
            return null;
        }

        public override string GetExportQuery()
        {
            // Only invoices that still owe something are exported, with Due shown as Amount.
            return "SELECT c.CustomerNumber AS Customer, i.InvoiceNumber, i.[Date], i.DueDate, i.Due AS Amount FROM ARInvoices i " +
                   "JOIN ARCustomers c ON c.CustomerID = i.BillToID WHERE i.Due <> 0 ORDER BY c.CustomerNumber, i.InvoiceNumber";
        }
    }

    /// <summary>"OBAccountsPayable": a vendor's open invoice as a voucher (APVouchers).</summary>
    public class OBAccountsPayable : SheetImportExportBase
    {
        public OBAccountsPayable() : base("OBAccountsPayable")
        {
            AddLookup("Vendor", "VendorID", "APVendors", "VendorNumber");
            Required.Add("InvoiceNumber");
            // Keyed by vendor and invoice number, so two vendors may use the same invoice number.
            MapTableWithID("APVouchers", "VoucherID", "VendorID", "InvoiceNumber");
        }

        protected override string ValidateRow(SheetRow row)
        {
            if (row.Date("Date") == null) return "Date \"" + row.Text("Date") + "\" is not a date.";
            double dAmount = row.Number("Amount");
            if (double.IsNaN(dAmount) || dAmount == 0) return "Amount must be an amount.";
            row.Fields["Date"] = row.Date("Date").Value;
            row.Fields["Total"] = dAmount;
            // Example: invoice 4471 becomes voucher OB-4471. The OB- prefix is what GetExportQuery
            // filters on.
            row.Fields["VoucherNumber"] = "OB-" + row.Text("InvoiceNumber");
            return null;
        }

        public override string GetExportQuery()
        {
            return "SELECT v.VendorNumber AS Vendor, x.InvoiceNumber, x.[Date], x.Total AS Amount FROM APVouchers x " +
                   "JOIN APVendors v ON v.VendorID = x.VendorID WHERE x.VoucherNumber LIKE 'OB-%' ORDER BY v.VendorNumber, x.InvoiceNumber";
        }
    }

    /// <summary>Unearned (billed ahead) balances (SCUnearnedBalances) of a contract (C), equipment (E) or meter group (M).</summary>
    public abstract class OBUnearnedBalances : SheetImportExportBase
    {
        /// <summary>
        /// The balance type letter, C, E or M, fixed by each subclass.
        /// </summary>
        private readonly string _sType;

        protected OBUnearnedBalances(string sSheetName, string sType) : base(sSheetName)
        {
            _sType = sType;
            // Contract's lookup flag is false only for equipment balances, whose rows are resolved
            // by EquipmentNumber instead.
            AddLookup("Contract", "ContractID", "SCContracts", "ContractNumber", sType != "E");
            if (sType == "E") AddLookup("EquipmentNumber", "EquipmentID", "SCEquipments", "EquipmentNumber");
            // Only meter group balances require a MeterGroup.
            if (sType == "M") Required.Add("MeterGroup");
            Required.Add("Amount");
            // All four key columns are set in ValidateRow for every row, so the key is complete
            // whatever the type.
            MapTable("SCUnearnedBalances", "BalanceType", "ContractID", "EquipmentID", "MeterGroup");
        }

        protected override string ValidateRow(SheetRow row)
        {
            // Only a non-number is refused; zero and negative amounts pass.
            if (double.IsNaN(row.Number("Amount"))) return "Amount must be an amount.";
            row.Fields["BalanceType"] = _sType;
            // A ContractID or EquipmentID that no lookup set is stored as null, such as
            // EquipmentID on contract balances.
            if (!row.Fields.ContainsKey("ContractID")) row.Fields["ContractID"] = null;
            if (!row.Fields.ContainsKey("EquipmentID")) row.Fields["EquipmentID"] = null;
            // For types other than M, MeterGroup is stored as an empty string rather than null.
            row.Fields["MeterGroup"] = _sType == "M" ? row.Text("MeterGroup") : "";
            return null;
        }

        public override string GetExportQuery()
        {
            return "SELECT c.ContractNumber AS Contract, e.EquipmentNumber, u.MeterGroup, u.Amount FROM SCUnearnedBalances u " +
                   "LEFT JOIN SCContracts c ON c.ContractID = u.ContractID LEFT JOIN SCEquipments e ON e.EquipmentID = u.EquipmentID " +
                   "WHERE u.BalanceType = '" + _sType + "'";
        }
    }

    /// <summary>
    /// Each subclass fixes a sheet name and its balance type.
    /// </summary>
    public class OBUneanredBalances_Contract : OBUnearnedBalances
    {
        public OBUneanredBalances_Contract() : base("OBUnearnedBalances-Contract", "C") { }
    }

    public class OBUnearnedBalances_Equipment : OBUnearnedBalances
    {
        public OBUnearnedBalances_Equipment() : base("OBUnearnedBalances-EquipItem", "E") { }
    }

    public class OBUnearnedBalances_MeterGroup : OBUnearnedBalances
    {
        public OBUnearnedBalances_MeterGroup() : base("OBUnearnedBalances-MeterGroup", "M") { }
    }

    /// <summary>"GLAssets": fixed assets (GLAssets) with their asset account.</summary>
    public class GLAssets : SheetImportExportBase
    {
        public GLAssets() : base("GLAssets")
        {
            Required.Add("Asset");
            AddLookup("Account", "GLAccountID", "GLAccounts", "Account");
            MapTable("GLAssets", "Asset");
        }

        protected override string ValidateRow(SheetRow row)
        {
            // AcquiredDate is optional, but when present it must be a date, and it is stored
            // converted.
            if (row.Has("AcquiredDate") && row.Date("AcquiredDate") == null) return "AcquiredDate is not a date.";
            if (row.Has("AcquiredDate")) row.Fields["AcquiredDate"] = row.Date("AcquiredDate").Value;
            return double.IsNaN(row.Number("Cost")) ? "Cost must be an amount." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT a.Asset, a.Description, g.Account, a.AcquiredDate, a.Cost FROM GLAssets a JOIN GLAccounts g ON g.GLAccountID = a.GLAccountID ORDER BY a.Asset";
        }
    }

    /// <summary>"SCContractDetailLeases": the lease of a machine on a contract (SCContractDetailLeases).</summary>
    public class SCContractDetailLeases : SheetImportExportBase
    {
        public SCContractDetailLeases() : this("SCContractDetailLeases") { }

        /// <summary>
        /// The protected constructor takes another sheet name for a sheet of the same layout.
        /// </summary>
        protected SCContractDetailLeases(string sSheetName) : base(sSheetName)
        {
            AddLookup("Contract", "ContractID", "SCContracts", "ContractNumber");
            AddLookup("EquipmentNumber", "EquipmentID", "SCEquipments", "EquipmentNumber");
            Required.Add("LeaseCompany");
            MapTable("SCContractDetailLeases", "ContractID", "EquipmentID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            // StartDate and EndDate are optional. Each one present must be a date and is stored
            // converted.
            foreach (string s in new[] { "StartDate", "EndDate" })
            {
                if (row.Has(s) && row.Date(s) == null) return s + " is not a date.";
                if (row.Has(s)) row.Fields[s] = row.Date(s).Value;
            }
            // Checked only when both dates are present; equal dates pass.
            if (row.Has("StartDate") && row.Has("EndDate") && row.Date("EndDate") < row.Date("StartDate")) return "EndDate is before StartDate.";
            // Payment is not in Required, yet the row is refused unless Payment reads as a number.
            return double.IsNaN(row.Number("Payment")) ? "Payment must be an amount." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT c.ContractNumber AS Contract, e.EquipmentNumber, l.LeaseCompany, l.LeaseNumber, l.StartDate, l.EndDate, l.Payment " +
                   "FROM SCContractDetailLeases l JOIN SCContracts c ON c.ContractID = l.ContractID JOIN SCEquipments e ON e.EquipmentID = l.EquipmentID " +
                   "ORDER BY c.ContractNumber, e.EquipmentNumber";
        }
    }
}
