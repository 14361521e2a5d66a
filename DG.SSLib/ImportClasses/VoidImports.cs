/*
 * Voids contract billing invoices and contract accruals named on a sheet. In each class, the base
 * lookup first turns the sheet's number into an ID. ValidateRow then refuses records that cannot
 * be voided. ImportRow sets the void flag and the row's Reason with a direct UPDATE rather than
 * the base Upsert. GetExportQuery lists only records not yet voided, with an empty Reason column
 * to fill in.
 */
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// "Void Invoices": contract billing invoices (ARInvoices with a contract) named by InvoiceNumber are voided, with
    /// the row's Reason. An invoice that is not a contract billing, or is void already, is refused.
    /// </summary>
    public class SCBillingsVoid : SheetImportExportBase
    {
        public SCBillingsVoid() : base("Void Invoices")
        {
            // The lookup is required by default. A row with no InvoiceNumber, or with one that
            // ARInvoices lacks, fails before ValidateRow, so InvoiceID always holds the int that
            // was found.
            AddLookup("InvoiceNumber", "InvoiceID", "ARInvoices", "InvoiceNumber");
        }

        protected override string ValidateRow(SheetRow row)
        {
            SQLString sql = new SQLString("SELECT ContractID, Voided FROM ARInvoices WHERE InvoiceID = [@ID]");
            sql.addInt("ID", (int)row.Fields["InvoiceID"]);
            System.Data.DataTable dt = Common.GetDataTable(sql);
            // Rows[0] is present because the lookup has just found this InvoiceID; a null
            // ContractID marks an invoice that is not a contract billing.
            if (dt.Rows[0]["ContractID"] is System.DBNull) return "Invoice " + row.Text("InvoiceNumber") + " is not a contract billing.";
            if (System.Convert.ToBoolean(dt.Rows[0]["Voided"])) return "Invoice " + row.Text("InvoiceNumber") + " is void already.";
            return null;
        }

        protected override void ImportRow(SheetRow row)
        {
            // Runs only for rows that passed ValidateRow; a database error is caught by the base
            // ImportRows and becomes the row's Result.
            SQLString sql = new SQLString("UPDATE ARInvoices SET Voided = 1, VoidReason = [@Reason], Due = 0 WHERE InvoiceID = [@ID]");
            sql.addString("Reason", row.Text("Reason"));
            sql.addInt("ID", (int)row.Fields["InvoiceID"]);
            Connection.ExecuteSQLString(sql);
        }

        public override string GetExportQuery()
        {
            // The Contract, Date and Total columns are there for reference; on import only
            // InvoiceNumber and Reason are read back.
            return "SELECT i.InvoiceNumber, c.ContractNumber AS Contract, i.[Date], i.Total, '' AS Reason FROM ARInvoices i " +
                   "JOIN SCContracts c ON c.ContractID = i.ContractID WHERE i.Voided = 0 ORDER BY i.InvoiceNumber";
        }
    }

    /// <summary>"Void Accruals": contract accruals (SCAccruals) named by AccrualNumber are voided, with the row's Reason.</summary>
    public class SCAccrualsVoid : SheetImportExportBase
    {
        public SCAccrualsVoid() : base("Void Accruals")
        {
            AddLookup("AccrualNumber", "AccrualID", "SCAccruals", "AccrualNumber");
        }

        protected override string ValidateRow(SheetRow row)
        {
            SQLString sql = new SQLString("SELECT Voided FROM SCAccruals WHERE AccrualID = [@ID]");
            sql.addInt("ID", (int)row.Fields["AccrualID"]);
            // Reads Voided for the record the AccrualNumber lookup found; true refuses the row
            // with its error text, false lets it through.
            return Connection.GetSingleDBValueBool(sql) ? "Accrual " + row.Text("AccrualNumber") + " is void already." : null;
        }

        protected override void ImportRow(SheetRow row)
        {
            SQLString sql = new SQLString("UPDATE SCAccruals SET Voided = 1, VoidReason = [@Reason] WHERE AccrualID = [@ID]");
            sql.addString("Reason", row.Text("Reason"));
            sql.addInt("ID", (int)row.Fields["AccrualID"]);
            Connection.ExecuteSQLString(sql);
        }

        public override string GetExportQuery()
        {
            return "SELECT a.AccrualNumber, c.ContractNumber AS Contract, a.AccrualDate, a.Amount, '' AS Reason FROM SCAccruals a " +
                   "JOIN SCContracts c ON c.ContractID = a.ContractID WHERE a.Voided = 0 ORDER BY a.AccrualNumber";
        }
    }
}
