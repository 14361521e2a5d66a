/*
 * Posts payments in three passes over the rows. ValidateRow checks each line against its invoice
 * and records what the invoice owes. ValidateRows checks the lines of one invoice together against
 * that amount. ImportRows writes one payment per customer and check, in its own transaction,
 * together with the lowered Due of each invoice it pays. MailFinanceRemit reuses all of this
 * without the Customer lookup, so the customer comes from the invoice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// Customer payments posted to invoices (active sheet: Customer, CheckNumber, Date, InvoiceNumber, Amount): the
    /// lines of one customer's check make one payment (ARPayments, ARPaymentDetails) and lower what the invoices
    /// still owe (ARInvoices.Due). An invoice must be the customer's, not void, and owe at least what the sheet pays
    /// on it.
    /// </summary>
    public class ARPostPayments : SheetImportExportBase
    {
        public ARPostPayments() : base(string.Empty)
        {
            AddLookup("Customer", "CustomerID", "ARCustomers", "CustomerNumber");
            Init();
        }

        /// <summary>
        /// Skips the Customer lookup. The flag's value is not used; it only selects this
        /// constructor.
        /// </summary>
        protected ARPostPayments(bool bNoCustomer) : base(string.Empty)
        {
            Init();
        }

        private void Init()
        {
            AddLookup("InvoiceNumber", "InvoiceID", "ARInvoices", "InvoiceNumber");
            Required.Add("CheckNumber");
            Required.Add("Date");
            Required.Add("Amount");
        }

        public void PostPayments()
        {
            Import();
        }

        protected override string ValidateRow(SheetRow row)
        {
            double dAmount = row.Number("Amount");
            // Zero, negative and non-numeric amounts are refused.
            if (double.IsNaN(dAmount) || dAmount <= 0) return "Amount must be above zero.";
            if (row.Date("Date") == null) return "Date \"" + row.Text("Date") + "\" is not a date.";
            SQLString sql = new SQLString("SELECT BillToID, Due, Voided FROM ARInvoices WHERE InvoiceID = [@ID]");
            sql.addInt("ID", (int)row.Fields["InvoiceID"]);
            DataRow dr = Common.GetDataTable(sql).Rows[0];
            int iBillTo = dr["BillToID"] is DBNull ? 0 : Convert.ToInt32(dr["BillToID"]);
            // Without a Customer column the invoice's bill-to customer is taken, so the next check
            // always passes. An invoice without a bill-to gives 0.
            if (!row.Fields.ContainsKey("CustomerID")) row.Fields["CustomerID"] = iBillTo;
            if (iBillTo != (int)row.Fields["CustomerID"]) return "Invoice " + row.Text("InvoiceNumber") + " is not this customer's.";
            if (Convert.ToBoolean(dr["Voided"])) return "Invoice " + row.Text("InvoiceNumber") + " is void.";
            // Kept on the row for ValidateRows, which needs what the invoice owed before any of
            // the sheet's lines.
            row.Fields["Due"] = Convert.ToDecimal(dr["Due"]);
            return null;
        }

        protected override void ValidateRows(List<SheetRow> lstRows)
        {
            // Lines already in error are left out, and the rest are grouped by invoice and taken
            // in sheet order. With 100 due and lines of 60 and 50, 40 is left after the first
            // line; the second brings it to -10 and is marked. A line that brings the balance to
            // exactly 0 passes.
            foreach (IGrouping<int, SheetRow> grp in lstRows.Where(r => r.Error == null).GroupBy(r => (int)r.Fields["InvoiceID"]))
            {
                decimal dLeft = (decimal)grp.First().Fields["Due"];
                foreach (SheetRow r in grp)
                {
                    dLeft -= (decimal)r.Number("Amount");
                    if (dLeft < 0) r.Error = "Invoice " + r.Text("InvoiceNumber") + " owes less than is paid on it.";
                }
            }
        }

        protected override void ImportRows(List<SheetRow> lstRows)
        {
            // The check number is grouped as written, case and all. All lines of one customer's
            // check share one payment, which takes the first line's date and the sum of the
            // amounts.
            foreach (var grp in lstRows.GroupBy(r => new { Customer = (int)r.Fields["CustomerID"], Check = r.Text("CheckNumber") }))
            {
                bool bStarted = false;
                try
                {
                    Connection.BeginTrans("ARPayment", ref bStarted);
                    SQLString sql = new SQLString("INSERT INTO ARPayments (CustomerID, CheckNumber, PaymentDate, Amount) VALUES ([@Cust], [@Check], [@Date], [@Amount])");
                    sql.addInt("Cust", grp.Key.Customer);
                    sql.addString("Check", grp.Key.Check);
                    sql.addDate("Date", grp.First().Date("Date").Value);
                    sql.addCurrency("Amount", grp.Sum(r => (decimal)r.Number("Amount")));
                    Connection.ExecuteSQLString(sql);
                    // The new payment's ID is read back as the highest PaymentID after the insert.
                    int iPaymentID = Connection.GetSingleDBValueInt("SELECT MAX(PaymentID) FROM ARPayments");
                    foreach (SheetRow r in grp)
                    {
                        sql = new SQLString("INSERT INTO ARPaymentDetails (PaymentID, InvoiceID, Amount) VALUES ([@Pay], [@Inv], [@Amount])");
                        sql.addInt("Pay", iPaymentID);
                        sql.addInt("Inv", (int)r.Fields["InvoiceID"]);
                        sql.addCurrency("Amount", (decimal)r.Number("Amount"));
                        Connection.ExecuteSQLString(sql);
                        // Due falls by each line's amount as its detail is written, inside the
                        // same transaction.
                        sql = new SQLString("UPDATE ARInvoices SET Due = Due - [@Amount] WHERE InvoiceID = [@Inv]");
                        sql.addCurrency("Amount", (decimal)r.Number("Amount"));
                        sql.addInt("Inv", (int)r.Fields["InvoiceID"]);
                        Connection.ExecuteSQLString(sql);
                    }
                    Connection.CommitTrans("ARPayment", ref bStarted);
                }
                catch (Exception ex)
                {
                    // The payment, its details and the Due changes are all undone, and every line
                    // of the check carries the error.
                    Connection.RollbackTrans("ARPayment", ref bStarted);
                    foreach (SheetRow r in grp) r.Error = ex.Message;
                }
            }
        }
    }

    /// <summary>
    /// A finance company's remittance (active sheet: CheckNumber, Date, InvoiceNumber, Amount): one check pays the
    /// invoices of several customers; each invoice's own customer is paid.
    /// </summary>
    public class MailFinanceRemit : ARPostPayments
    {
        public MailFinanceRemit() : base(true) { }
    }
}
