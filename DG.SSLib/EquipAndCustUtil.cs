using DG.SSLib.ImportClasses;

namespace DG.SSLib
{
    /// <summary>
    /// The equipment and customer hierarchy workbook: exports a hierarchy sheet ("ARCustomers" or "SCEquipments"),
    /// and validates or updates the machines' customer assignments of a sheet (EquipmentNumber, Customer).
    /// </summary>
    public class EquipAndCustUtil : ISheetExport
    {
        public EquipAndCustUtil() : this(string.Empty) { }

        public EquipAndCustUtil(string sSheetName)
        {
            SheetName = sSheetName ?? string.Empty;
        }

        public string SheetName { get; private set; }

        public string GetExportQuery()
        {
            switch (SheetName)
            {
                case "ARCustomers": return new CustomersHierarchy().GetExportQuery();
                case "SCEquipments": return new EquipmentHierarchy().GetExportQuery();
            }
            return "SELECT e.EquipmentNumber, c.CustomerNumber AS Customer FROM SCEquipments e LEFT JOIN ARCustomers c ON c.CustomerID = e.CustomerID ORDER BY e.EquipmentNumber";
        }

        public void UpdateAssignments(string sSheetName)
        {
            new EquipmentCustomerAssignments(sSheetName).Import();
        }

        public void ValidateAssignments(string sSheetName)
        {
            new EquipmentCustomerAssignments(sSheetName).Validate();
        }

        public static void ClearSheet(string sSheetName)
        {
            Common.ClearSheet(sSheetName);
        }
    }
}
