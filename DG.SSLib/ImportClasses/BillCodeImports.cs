/*
 * Keeps bill code coverage in one of two tables. Four subclasses each fix a coverage type, S or P,
 * and whether rows are by service code or by item. The constructor picks the lookups and the
 * table, and ValidateRow stamps the coverage type and turns Covered into a boolean. GetExportQuery
 * reads back only rows of the same type, with Covered shown as Y or N.
 */
namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// The coverage of a bill code's supplies (S) or parts (P) coverage codes: by service code
    /// (SCBillCodeServiceCodes) or, item by item, as exceptions (SCBillCodeItemExceptions). Covered is Y/N.
    /// </summary>
    public abstract class SCBillCodesCoverage : SheetImportExportBase
    {
        private readonly string _sCoverageType;
        private readonly bool _bItems;

        protected SCBillCodesCoverage(string sSheetName, string sCoverageType, bool bItems) : base(sSheetName)
        {
            _sCoverageType = sCoverageType;
            _bItems = bItems;
            AddLookup("BillCode", "BillCodeID", "SCBillCodes", "Description");
            if (bItems)
            {
                AddLookup("Item", "ItemID", "ICItems", "Item");
                // CoverageType is among the columns named to MapTable, though no sheet column
                // supplies it; ValidateRow sets it.
                MapTable("SCBillCodeItemExceptions", "BillCodeID", "CoverageType", "ItemID");
            }
            else
            {
                Required.Add("ServiceCode");
                MapTable("SCBillCodeServiceCodes", "BillCodeID", "CoverageType", "ServiceCode");
            }
        }

        protected override string ValidateRow(SheetRow row)
        {
            // Every row gets the subclass's type, so a supplies sheet writes only S rows and a
            // parts sheet only P rows.
            row.Fields["CoverageType"] = _sCoverageType;
            row.Fields["Covered"] = row.Bool("Covered");
            return null;
        }

        public override string GetExportQuery()
        {
            // Covered 1 becomes Y and anything else N, and the coverage type filter keeps S and P
            // rows on separate sheets.
            return _bItems
                ? "SELECT b.Description AS BillCode, i.Item, CASE WHEN x.Covered = 1 THEN 'Y' ELSE 'N' END AS Covered FROM SCBillCodeItemExceptions x " +
                  "JOIN SCBillCodes b ON b.BillCodeID = x.BillCodeID JOIN ICItems i ON i.ItemID = x.ItemID WHERE x.CoverageType = '" + _sCoverageType + "' ORDER BY b.Description, i.Item"
                : "SELECT b.Description AS BillCode, x.ServiceCode, CASE WHEN x.Covered = 1 THEN 'Y' ELSE 'N' END AS Covered FROM SCBillCodeServiceCodes x " +
                  "JOIN SCBillCodes b ON b.BillCodeID = x.BillCodeID WHERE x.CoverageType = '" + _sCoverageType + "' ORDER BY b.Description, x.ServiceCode";
        }
    }

    public class SCBillCodes_SuppliesCoverageCodes_ServiceCodes : SCBillCodesCoverage
    {
        public SCBillCodes_SuppliesCoverageCodes_ServiceCodes() : base("SuppliesCovCodes_ServiceCodes", "S", false) { }
    }

    public class SCBillCodes_PartsCoverageCodes_ServiceCodes : SCBillCodesCoverage
    {
        public SCBillCodes_PartsCoverageCodes_ServiceCodes() : base("PartsCovCodes_ServiceCodes", "P", false) { }
    }

    public class SCBillCodes_SuppliesCoverageCodes_ItemExceptions : SCBillCodesCoverage
    {
        public SCBillCodes_SuppliesCoverageCodes_ItemExceptions() : base("SuppliesCovCodes_ItemExceptions", "S", true) { }
    }

    public class SCBillCodes_PartsCoverageCodes_ItemExceptions : SCBillCodesCoverage
    {
        public SCBillCodes_PartsCoverageCodes_ItemExceptions() : base("PartsCovCodes_ItemExceptions", "P", true) { }
    }
}
