/*
 * Two sheet imports for item rates: default rates by contract type, and override rates for one
 * contract. Each resolves the item and the contract type or contract through lookups, and refuses
 * a Rate that is not a number or is below zero. Each maps its rows onto its table by item and the
 * second key, and its export query gives the same columns back, sorted by item.
 */
namespace DG.SSLib.ImportClasses
{
    /// <summary>"Insert And Update Item Rates": an item's rate for a contract type (ICItemContractRates).</summary>
    public class ICItemsContractRateUpdate : SheetImportExportBase
    {
        public ICItemsContractRateUpdate() : base("Insert And Update Item Rates")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("ContractType", "ContractTypeID", "SCContractTypes", "Description");
            Required.Add("Rate");
            // ItemID and ContractTypeID are the columns named to MapTable, so each such pair holds
            // one rate.
            MapTable("ICItemContractRates", "ItemID", "ContractTypeID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            // Zero is accepted, so an item can be rated at nothing; NaN or a negative rate gives
            // the message.
            return double.IsNaN(row.Number("Rate")) || row.Number("Rate") < 0 ? "Rate must be an amount." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, t.Description AS ContractType, r.Rate FROM ICItemContractRates r JOIN ICItems i ON i.ItemID = r.ItemID " +
                   "JOIN SCContractTypes t ON t.ContractTypeID = r.ContractTypeID ORDER BY i.Item, t.Description";
        }
    }

    /// <summary>"Insert And Update Item Rate Ove(rrides)": an item's rate on one contract (ICItemContractRateOverrides).</summary>
    public class ICItemsContractRateOverridesInsertUpdate : SheetImportExportBase
    {
        public ICItemsContractRateOverridesInsertUpdate() : base("Insert And Update Item Rate Ove")
        {
            AddLookup("Item", "ItemID", "ICItems", "Item");
            AddLookup("Contract", "ContractID", "SCContracts", "ContractNumber");
            Required.Add("Rate");
            // Same pattern as the contract type rates, keyed by ItemID and ContractID instead.
            MapTable("ICItemContractRateOverrides", "ItemID", "ContractID");
        }

        protected override string ValidateRow(SheetRow row)
        {
            return double.IsNaN(row.Number("Rate")) || row.Number("Rate") < 0 ? "Rate must be an amount." : null;
        }

        public override string GetExportQuery()
        {
            return "SELECT i.Item, c.ContractNumber AS Contract, r.Rate FROM ICItemContractRateOverrides r JOIN ICItems i ON i.ItemID = r.ItemID " +
                   "JOIN SCContracts c ON c.ContractID = r.ContractID ORDER BY i.Item, c.ContractNumber";
        }
    }
}
