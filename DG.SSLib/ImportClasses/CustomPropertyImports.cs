/*
 * Stores and exports custom property values for the five record tables in the sheet-name map, one
 * sheet per table. The base constructor checks the sheet name, picks the table's code and ID
 * columns, and adds a lookup that turns each row's code into the record's ID under RecordID. Both
 * layouts check names against the table's defined properties, which are loaded once and cached.
 * Every accepted value is written through SaveValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// Custom property values of records (SHCustomPropertyValues), the sheet named after the records' table
    /// (ARCustomers, SCEquipments, ICItems, APVendors, SCContracts), the record named by its code. Only the properties
    /// defined for that table (SHCustomProperties) are taken. Two layouts: one property per row (Property, Value:
    /// CustomProperties), or one property per column (CustomProps).
    /// </summary>
    public abstract class CustomPropertySheet : SheetImportExportBase
    {
        /// <summary>
        /// Maps a sheet name to its code column and ID column, in that order. Keys compare
        /// case-insensitively, so "arcustomers" finds the customer table.
        /// </summary>
        private static readonly Dictionary<string, string[]> s_tables = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "ARCustomers", new[] { "CustomerNumber", "CustomerID" } },
            { "SCEquipments", new[] { "EquipmentNumber", "EquipmentID" } },
            { "ICItems", new[] { "Item", "ItemID" } },
            { "APVendors", new[] { "VendorNumber", "VendorID" } },
            { "SCContracts", new[] { "ContractNumber", "ContractID" } },
        };

        protected readonly string CodeColumn, IDColumn;
        private HashSet<string> _setProperties;

        protected CustomPropertySheet(string sSheetName) : base(sSheetName)
        {
            string[] a;
            // A null name is looked up as the empty string. That is not a key, so it ends in the
            // same informational exception as any other unknown name.
            if (!s_tables.TryGetValue(sSheetName ?? "", out a))
                throw new DG.Exceptions.InformationalException("\"" + sSheetName + "\" is not a table with custom properties.");
            CodeColumn = a[0];
            IDColumn = a[1];
            // The code column on the sheet is resolved in the table of the same name. The record's
            // ID lands in row.Fields["RecordID"], which both layouts read when saving.
            AddLookup(CodeColumn, "RecordID", sSheetName, CodeColumn, true, IDColumn);
        }

        /// <summary>The properties defined for the sheet's table.</summary>
        protected HashSet<string> Properties
        {
            get
            {
                // The query runs on first use only and its result is kept for the life of the
                // instance. Property names then match case-insensitively in both layouts.
                if (_setProperties == null)
                {
                    SQLString sql = new SQLString("SELECT PropertyName FROM SHCustomProperties WHERE TableName = [@Table]");
                    sql.addString("Table", SheetName);
                    _setProperties = new HashSet<string>(Common.GetDataTable(sql).Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]), StringComparer.OrdinalIgnoreCase);
                }
                return _setProperties;
            }
        }

        protected void SaveValue(int iRecordID, string sProperty, string sValue)
        {
            // TableName, RecordID and PropertyName are passed as the key columns, so a second
            // value for the same record and property targets the same row.
            Upsert("SHCustomPropertyValues", null, new[] { "TableName", "RecordID", "PropertyName" }, new Dictionary<string, object>
            {
                { "TableName", SheetName }, { "RecordID", iRecordID }, { "PropertyName", sProperty }, { "PropertyValue", sValue }
            });
        }
    }

    /// <summary>One property per row: the record's code, Property, Value.</summary>
    public class CustomPropertyRows : CustomPropertySheet
    {
        public CustomPropertyRows(string sSheetName) : base(sSheetName)
        {
            Required.Add("Property");
        }

        protected override string ValidateRow(SheetRow row)
        {
            return Properties.Contains(row.Text("Property")) ? null : "Property \"" + row.Text("Property") + "\" is not defined for " + SheetName + ".";
        }

        protected override void ImportRow(SheetRow row)
        {
            SaveValue((int)row.Fields["RecordID"], row.Text("Property"), row.Text("Value"));
        }

        public override string GetExportQuery()
        {
            return "SELECT t." + CodeColumn + ", v.PropertyName AS Property, v.PropertyValue AS Value FROM SHCustomPropertyValues v JOIN " + SheetName +
                   " t ON t." + IDColumn + " = v.RecordID WHERE v.TableName = '" + SheetName + "' ORDER BY t." + CodeColumn + ", v.PropertyName";
        }
    }

    /// <summary>One property per column: the record's code, then a column named after each property.</summary>
    public class CustomPropsInsertUpdate : CustomPropertySheet
    {
        public CustomPropsInsertUpdate(string sSheetName) : base(sSheetName) { }

        protected override string ValidateRow(SheetRow row)
        {
            // Every sheet column other than the code column must be a defined property. The first
            // unknown one found is the one named in the message.
            string sUnknown = row.Values.Keys.FirstOrDefault(k => !string.Equals(k, CodeColumn, StringComparison.OrdinalIgnoreCase) && !Properties.Contains(k));
            return sUnknown == null ? null : "Property \"" + sUnknown + "\" is not defined for " + SheetName + ".";
        }

        protected override void ImportRow(SheetRow row)
        {
            // Only keys that are defined properties are saved, so the code column itself is
            // skipped.
            foreach (string sProperty in row.Values.Keys.Where(k => Properties.Contains(k)))
                SaveValue((int)row.Fields["RecordID"], sProperty, row.Text(sProperty));
        }

        public override string GetExportQuery()
        {
            // Pivots the values into one column per property, sorted by name. For properties Color
            // and Size it adds MAX(CASE WHEN v.PropertyName = 'Color' ...) AS [Color] and the same
            // for Size. A quote in a name is doubled for the string literal, and a closing bracket
            // is doubled for the column alias.
            string sColumns = string.Concat(Properties.OrderBy(p => p).Select(p => ", MAX(CASE WHEN v.PropertyName = '" + p.Replace("'", "''") +
                "' THEN v.PropertyValue END) AS [" + p.Replace("]", "]]") + "]"));
            // The inner join lists only records that have at least one value for this table.
            return "SELECT t." + CodeColumn + sColumns + " FROM " + SheetName + " t JOIN SHCustomPropertyValues v ON v.RecordID = t." + IDColumn +
                   " AND v.TableName = '" + SheetName + "' GROUP BY t." + CodeColumn + " ORDER BY t." + CodeColumn;
        }
    }
}
