/*
 * Merges duplicate records named on the active sheet: each row's From record is folded into its To
 * record by pointing every listed reference column at To and then deleting From. MergeSheet holds
 * the shared steps as overrides of the base sheet import. Both codes are looked up to IDs,
 * ValidateRow refuses a self-merge, ValidateRows refuses a To that another row merges away, and
 * ImportRow does one row's updates and delete in its own transaction. The three subclasses only
 * fix the table, its ID and code columns, and the list of "Table.Column" references to move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// A merge sheet (the active sheet): each row merges the record From into the record To (both by code): every
    /// reference to From is moved to To, then From is deleted. A record cannot be merged into itself, and a record
    /// merged away in one row cannot be the To of another.
    /// </summary>
    public abstract class MergeSheet : SheetImportExportBase
    {
        /// <summary>
        /// Fixed at construction and read by every ImportRow: the table whose records are merged
        /// and its ID column.
        /// </summary>
        private readonly string _sTable, _sIDColumn;
        private readonly string[] _asReferences;

        /// <param name="asReferences">"Table.Column" of every reference to the record; those the database lacks are passed over.</param>
        protected MergeSheet(string sTable, string sIDColumn, string sCodeColumn, params string[] asReferences) : base(string.Empty)
        {
            _sTable = sTable;
            _sIDColumn = sIDColumn;
            _asReferences = asReferences;
            // From and To are resolved against the same table and code column into FromID and
            // ToID, which the checks and updates below read.
            AddLookup("From", "FromID", sTable, sCodeColumn, true, sIDColumn);
            AddLookup("To", "ToID", sTable, sCodeColumn, true, sIDColumn);
        }

        public void Merge()
        {
            // Merge is the name callers use; it runs the same Import as any other sheet.
            Import();
        }

        protected override string ValidateRow(SheetRow row)
        {
            return (int)row.Fields["FromID"] == (int)row.Fields["ToID"] ? "A record cannot be merged into itself." : null;
        }

        protected override void ValidateRows(List<SheetRow> lstRows)
        {
            // Only rows that passed ValidateRow count. Example: rows 10→20 and 20→30 give From IDs
            // {10, 20}. The first row's To, 20, is in that set, so that row is refused while 20→30
            // stays valid, and no row targets a record another row deletes.
            HashSet<int> setFrom = new HashSet<int>(lstRows.Where(r => r.Error == null).Select(r => (int)r.Fields["FromID"]));
            foreach (SheetRow r in lstRows.Where(r => r.Error == null && setFrom.Contains((int)r.Fields["ToID"])))
                r.Error = r.Text("To") + " is itself merged away on this sheet.";
        }

        protected override void ImportRow(SheetRow row)
        {
            // Each row is its own transaction: the reference updates and the delete commit
            // together or not at all.
            bool bStarted = false;
            try
            {
                Connection.BeginTrans("Merge", ref bStarted);
                foreach (string sRef in _asReferences)
                {
                    string[] a = sRef.Split('.');
                    // A reference whose table or column the database lacks is skipped rather than
                    // failing the row.
                    if (!TableExists(a[0]) || !TableColumns(a[0]).Contains(a[1])) continue;
                    SQLString sql = new SQLString("UPDATE " + a[0] + " SET " + a[1] + " = [@To] WHERE " + a[1] + " = [@From]");
                    sql.addInt("To", (int)row.Fields["ToID"]);
                    sql.addInt("From", (int)row.Fields["FromID"]);
                    Connection.ExecuteSQLString(sql);
                }
                // From is deleted only after every listed reference has moved to To.
                SQLString sqlDelete = new SQLString("DELETE FROM " + _sTable + " WHERE " + _sIDColumn + " = [@From]");
                sqlDelete.addInt("From", (int)row.Fields["FromID"]);
                Connection.ExecuteSQLString(sqlDelete);
                Connection.CommitTrans("Merge", ref bStarted);
            }
            catch (Exception)
            {
                // Undoes this row's partial updates and rethrows, so the failure reaches the
                // import with nothing half-merged.
                Connection.RollbackTrans("Merge", ref bStarted);
                throw;
            }
        }

        /// <summary>
        /// Any error from TableColumns, such as a missing table, is read as the table not existing.
        /// </summary>
        private static bool TableExists(string sTable)
        {
            try
            {
                TableColumns(sTable);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class ICItemMerge : MergeSheet
    {
        public ICItemMerge() : base("ICItems", "ItemID", "Item", "ICItemVendors.ItemID", "ICItemWarehouses.ItemID", "ICItemPrices.ItemID",
            "ICItemCustomerPrices.ItemID", "ICRelatedItems.ItemID", "ICRelatedItems.RelatedItemID", "ICItemContractRates.ItemID",
            "ICItemContractRateOverrides.ItemID", "SCBillCodeItemExceptions.ItemID", "POOrderDetails.ItemID", "SCEquipments.ItemID",
            "SCContractItems.ItemID", "ICRequestDetails.ItemID", "ICTransfers.ItemID", "ICSerialNumbers.ItemID") { }
    }

    public class ARCustomerMerge : MergeSheet
    {
        /// <summary>
        /// ARCustomers.ParentCustomerID points the table at itself, so customers under From get To
        /// as their parent.
        /// </summary>
        public ARCustomerMerge() : base("ARCustomers", "CustomerID", "CustomerNumber", "ARInvoices.BillToID", "ARPayments.CustomerID", "CMContacts.CustomerID",
            "SCEquipments.CustomerID", "SCContracts.CustomerID", "SCCalls.CustomerID", "ICItemCustomerPrices.CustomerID", "ARCustomers.ParentCustomerID") { }
    }

    /// <summary>Contacts have no code of their own: From and To are ContactIDs, and both must belong to one customer.</summary>
    public class CMContactMerge : MergeSheet
    {
        /// <summary>
        /// ContactID serves as both the ID column and the code column, so the sheet names contacts
        /// by their IDs.
        /// </summary>
        public CMContactMerge() : base("CMContacts", "ContactID", "ContactID", "SCEquipments.ContactID", "SCEquipments.MeterContactID",
            "SCContracts.ContactID", "ARCustomers.ContactID", "ARCustomers.ShippingContactID", "MTReadingRequestContacts.ContactID") { }

        protected override string ValidateRow(SheetRow row)
        {
            // COALESCE counts a contact without a customer as customer 0. Example: From under
            // customer 5 and To without a customer give two distinct values, so the merge is
            // refused. Two contacts that both lack a customer give one value and go on to the
            // self-merge check.
            SQLString sql = new SQLString("SELECT COUNT(DISTINCT COALESCE(CustomerID, 0)) FROM CMContacts WHERE ContactID IN ([@From], [@To])");
            sql.addInt("From", (int)row.Fields["FromID"]);
            sql.addInt("To", (int)row.Fields["ToID"]);
            return Connection.GetSingleDBValueInt(sql) > 1 ? "The two contacts belong to different customers." : base.ValidateRow(row);
        }
    }
}
