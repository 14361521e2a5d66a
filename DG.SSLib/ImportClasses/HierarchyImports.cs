using System.Collections.Generic;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// A parent assignment within one table (customers under a parent customer, equipment under a parent machine):
    /// the row's record and its parent, both by code; an empty parent removes it. A record cannot sit under itself or
    /// under one of its own descendants.
    /// </summary>
    public abstract class ParentHierarchy : SheetImportExportBase
    {
        private readonly string _sTable, _sIDColumn, _sCodeColumn, _sParentIDColumn, _sParentColumn;

        protected ParentHierarchy(string sSheetName, string sTable, string sIDColumn, string sCodeColumn, string sParentIDColumn, string sParentColumn)
            : base(sSheetName)
        {
            _sTable = sTable;
            _sIDColumn = sIDColumn;
            _sCodeColumn = sCodeColumn;
            _sParentIDColumn = sParentIDColumn;
            _sParentColumn = sParentColumn;
            AddLookup(sCodeColumn, sIDColumn, sTable, sCodeColumn);
            AddLookup(sParentColumn, sParentIDColumn, sTable, sCodeColumn, false, sIDColumn);
        }

        protected override string ValidateRow(SheetRow row)
        {
            if (!row.Fields.ContainsKey(_sParentIDColumn)) return null;
            int iID = (int)row.Fields[_sIDColumn];
            HashSet<int> setSeen = new HashSet<int>();
            for (int iParent = (int)row.Fields[_sParentIDColumn]; iParent != 0 && setSeen.Add(iParent); iParent = ParentOf(iParent))
                if (iParent == iID) return row.Text(_sCodeColumn) + " cannot be placed under itself or under one of its own.";
            return null;
        }

        private int ParentOf(int iID)
        {
            SQLString sql = new SQLString("SELECT " + _sParentIDColumn + " FROM " + _sTable + " WHERE " + _sIDColumn + " = [@ID]");
            sql.addInt("ID", iID);
            return Connection.GetSingleDBValueInt(sql);
        }

        protected override void ImportRow(SheetRow row)
        {
            SQLString sql = new SQLString("UPDATE " + _sTable + " SET " + _sParentIDColumn + " = [@Parent] WHERE " + _sIDColumn + " = [@ID]");
            object oParent;
            sql.addInt("Parent", row.Fields.TryGetValue(_sParentIDColumn, out oParent) ? (int?)(int)oParent : null);
            sql.addInt("ID", (int)row.Fields[_sIDColumn]);
            Connection.ExecuteSQLString(sql);
        }

        public override string GetExportQuery()
        {
            return "SELECT t." + _sCodeColumn + ", p." + _sCodeColumn + " AS " + _sParentColumn + " FROM " + _sTable + " t LEFT JOIN " + _sTable +
                   " p ON p." + _sIDColumn + " = t." + _sParentIDColumn + " ORDER BY t." + _sCodeColumn;
        }
    }

    /// <summary>"ARCustomers" of the hierarchy workbook: CustomerNumber, ParentCustomer.</summary>
    public class CustomersHierarchy : ParentHierarchy
    {
        public CustomersHierarchy() : base("ARCustomers", "ARCustomers", "CustomerID", "CustomerNumber", "ParentCustomerID", "ParentCustomer") { }
    }

    /// <summary>"SCEquipments" of the hierarchy workbook: EquipmentNumber, ParentEquipment.</summary>
    public class EquipmentHierarchy : ParentHierarchy
    {
        public EquipmentHierarchy() : base("SCEquipments", "SCEquipments", "EquipmentID", "EquipmentNumber", "ParentEquipmentID", "ParentEquipment") { }
    }

    /// <summary>The customer each machine is assigned to (a sheet of EquipmentNumber, Customer): SCEquipments.CustomerID.</summary>
    public class EquipmentCustomerAssignments : SheetImportExportBase
    {
        public EquipmentCustomerAssignments(string sSheetName) : base(sSheetName)
        {
            AddLookup("EquipmentNumber", "EquipmentID", "SCEquipments", "EquipmentNumber");
            AddLookup("Customer", "CustomerID", "ARCustomers", "CustomerNumber");
            MapTable("SCEquipments", "EquipmentID");
        }
    }
}
