/*
 * Applies a lease company's payment to the open invoices of its lessees on the active sheet.
 * PreConfig lists those invoices and stores the lease company as a sheet property. The user keys
 * Payment and a Remittance order, and the other public methods clear, sort, hide helper columns,
 * refresh Due or write Unapplied. ImportARReceipts checks that the sheet belongs to the named
 * company, then hands the rows to LeaseReceipts, which only validates when PrePost is set and
 * otherwise posts one ARPayments receipt per customer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DG.DB;
using DG.SSLib.Excel;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// A lease company's payment of its lessees' contract invoices, keyed on the active sheet. PreConfig lists the open
    /// invoices of the contracts leased through the company (Invoice, Customer, Contract, LeaseNumber, Due, then the
    /// Payment and Remittance order the user keys, the Original order, Unapplied and Result); the lease company and
    /// the payment method are kept with the sheet. ImportARReceipts checks (PrePost) or posts the payments as receipts
    /// of each customer (ARPayments), lowering what the invoices owe; the part of a payment above what its invoice
    /// owes stays unapplied on the receipt.
    /// </summary>
    public class PostLeaseCoPayment
    {
        /// <summary>
        /// These are 1-based sheet columns. PreConfig's query fills columns 1 to 5 in the order of
        /// HEADERS, and COLUMNS is both the Result column and the width Sort reads.
        /// </summary>
        private const int COL_INVOICE = 1, COL_DUE = 5, COL_PAYMENT = 6, COL_REMITTANCE = 7, COL_ORIGINAL = 8, COL_UNAPPLIED = 9, COLUMNS = 10;
        private static readonly string[] HEADERS = { "Invoice", "Customer", "Contract", "LeaseNumber", "Due", "Payment", "Remittance", "Original", "Unapplied", "Result" };
        /// <summary>Columns not needed while keying a remittance.</summary>
        private static readonly int[] HELPER_COLUMNS = { 3, 4, COL_ORIGINAL };
        /// <summary>
        /// Sheet property names. PreConfig writes the lease company and CheckSheet checks it;
        /// SetPaymentMethod saves the method.
        /// </summary>
        private const string PROP_LEASE_COMPANY = "LeaseCompany", PROP_PAYMENT_METHOD = "PaymentMethod";

        private static Worksheet Sheet { get { return Application.ActiveSheet; } }

        /// <summary>Lists the lease company's open invoices on the sheet; gives the payment methods to choose from.</summary>
        public string[] PreConfig(string LeaseCompany)
        {
            // Lists invoices that have something due and are not voided, on contracts with a lease
            // from the company. Grouping keeps one row per invoice when a contract has several
            // such leases, and the row shows the lowest lease number.
            SQLString sql = new SQLString("SELECT i.InvoiceNumber AS Invoice, c.CustomerNumber AS Customer, k.ContractNumber AS Contract, " +
                "MIN(l.LeaseNumber) AS LeaseNumber, i.Due FROM ARInvoices i JOIN SCContracts k ON k.ContractID = i.ContractID " +
                "JOIN SCContractDetailLeases l ON l.ContractID = k.ContractID JOIN ARCustomers c ON c.CustomerID = i.BillToID " +
                "WHERE l.LeaseCompany = [@LC] AND i.Due > 0 AND i.Voided = 0 GROUP BY i.InvoiceNumber, c.CustomerNumber, k.ContractNumber, i.Due ORDER BY i.InvoiceNumber");
            sql.addString("LC", LeaseCompany);
            DataTable dt = Common.GetDataTable(sql);
            Worksheet ws = Sheet;
            // Rows are cleared from the header row down before the headers and the new list are
            // written.
            ws.ClearRows(1);
            for (int c = 0; c < HEADERS.Length; c++) ws.SetValue(1, c + 1, HEADERS[c]);
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                for (int c = 0; c < dt.Columns.Count; c++) ws.SetValue(r + 2, c + 1, dt.Rows[r][c]);
                // Original gets the listing position 1, 2, 3 ..., which OriginalSort and
                // GetOriginal use to restore this order.
                ws.SetValue(r + 2, COL_ORIGINAL, r + 1);
            }
            // Stored with the sheet so later calls can refuse a sheet listed for another company.
            ws.SetSheetProperty(PROP_LEASE_COMPANY, LeaseCompany);
            return Common.GetDataTable("SELECT Description FROM ARPaymentMethods ORDER BY PaymentMethodID").Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToArray();
        }

        /// <summary>Empties what the user keyed (Payment, Remittance) and what the tool wrote (Unapplied, Result).</summary>
        public void ClearData()
        {
            Worksheet ws = Sheet;
            // The list is taken to end at the last row with a Due value.
            int iLast = ws.LastRow(2, COL_DUE);
            for (int r = 2; r <= iLast; r++)
                foreach (int c in new[] { COL_PAYMENT, COL_REMITTANCE, COL_UNAPPLIED, COLUMNS })
                    ws.SetValue(r, c, null);
        }

        public void HideColumns()
        {
            foreach (int c in HELPER_COLUMNS) Sheet.SetColumnHidden(c, true);
        }

        public void UnhideAll()
        {
            Sheet.UnhideAll();
        }

        /// <summary>Selects the Payment cell of the first invoice not yet paid.</summary>
        public void CellFocus()
        {
            Worksheet ws = Sheet;
            int iLast = ws.LastRow(2, COL_DUE);
            int r = 2;
            while (r <= iLast && ws.GetText(r, COL_PAYMENT).Length > 0) r++;
            ws.Select(r, COL_PAYMENT);
        }

        /// <summary>Writes beside each payment what it pays above what its invoice owes.</summary>
        public void SetUnapplied(string LeaseCompany)
        {
            Worksheet ws = CheckSheet(LeaseCompany);
            int iLast = ws.LastRow(2, COL_DUE);
            for (int r = 2; r <= iLast; r++)
            {
                double dPayment = Number(ws.GetValue(r, COL_PAYMENT)), dDue = Number(ws.GetValue(r, COL_DUE));
                // Example: Payment 120 on Due 100 writes 20, and a payment up to the Due clears
                // the cell. Text that is not a number counts as 0.
                ws.SetValue(r, COL_UNAPPLIED, dPayment > dDue ? (object)Math.Round(dPayment - dDue, 2) : null);
            }
        }

        public void OriginalSort() { Sort(COL_ORIGINAL); }

        /// <summary>The rows in the order of the remittance (rows without one last).</summary>
        public void RemittanceSort() { Sort(COL_REMITTANCE); }

        public void InvoiceSort() { Sort(COL_INVOICE); }

        /// <summary>Back to the listed order, with what each invoice owes now.</summary>
        public void GetOriginal()
        {
            OriginalSort();
            Worksheet ws = Sheet;
            int iLast = ws.LastRow(2, COL_DUE);
            for (int r = 2; r <= iLast; r++)
            {
                SQLString sql = new SQLString("SELECT Due FROM ARInvoices WHERE InvoiceNumber = [@Inv]");
                sql.addString("Inv", ws.GetText(r, COL_INVOICE));
                // Reads each invoice's Due from the database again, so after posting the sheet
                // shows what remains.
                ws.SetValue(r, COL_DUE, Convert.ToDouble(Connection.GetSingleDBValue(sql)));
            }
        }

        public void SetPaymentMethod(int PmtMethod)
        {
            SQLString sql = new SQLString("SELECT COUNT(*) FROM ARPaymentMethods WHERE PaymentMethodID = [@ID]");
            sql.addInt("ID", PmtMethod);
            if (Connection.GetSingleDBValueInt(sql) == 0) throw new DG.Exceptions.InformationalException("There is no payment method " + PmtMethod + ".");
            // Saved on the sheet, after being checked against ARPaymentMethods, for
            // ImportARReceipts to use when it gets no method.
            Sheet.SetSheetProperty(PROP_PAYMENT_METHOD, PmtMethod.ToString());
        }

        public void ImportARReceipts(bool PrePost, int PmtMethod, string LeaseCompany)
        {
            // Refuses a sheet listed for another company before anything is read.
            CheckSheet(LeaseCompany);
            // A method of 0 or less falls back to the saved one. A missing or unreadable property
            // leaves 0, which the next line refuses.
            if (PmtMethod <= 0) int.TryParse(Sheet.GetSheetProperty(PROP_PAYMENT_METHOD), out PmtMethod);
            if (PmtMethod <= 0) throw new DG.Exceptions.InformationalException("Choose a payment method.");
            LeaseReceipts oReceipts = new LeaseReceipts(LeaseCompany, PmtMethod);
            // With PrePost only validation runs; otherwise the receipts are posted.
            if (PrePost) oReceipts.Validate();
            else oReceipts.Import();
        }

        private static Worksheet CheckSheet(string sLeaseCompany)
        {
            Worksheet ws = Sheet;
            if (!string.Equals(ws.GetSheetProperty(PROP_LEASE_COMPANY), sLeaseCompany, StringComparison.OrdinalIgnoreCase))
                throw new DG.Exceptions.InformationalException("The sheet does not hold the invoices of " + sLeaseCompany + ".");
            return ws;
        }

        private static double Number(object o)
        {
            double d;
            // Cell values may arrive as double or int. Anything else is parsed as
            // invariant-culture text, and what does not parse counts as 0. Example: "12.50" gives
            // 12.5, and "abc" gives 0.
            return o is double ? (double)o : o is int ? (int)o : double.TryParse(Worksheet.ToText(o), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private static void Sort(int iCol)
        {
            Worksheet ws = Sheet;
            // Rows from row 2 are read COLUMNS wide, sorted on the chosen column and written back
            // in place. OrderBy keeps the current order among equal keys. Example: Remittance
            // values 3, text, empty and 1 come out as 1, 3, text, empty.
            List<object[]> lst = ws.ReadRows(2, COLUMNS);
            // Numbers before text, each in its own order; empty cells last.
            List<object[]> lstSorted = lst.OrderBy(a => a[iCol - 1] == null ? 2 : a[iCol - 1] is string ? 1 : 0)
                .ThenBy(a => a[iCol - 1] is string || a[iCol - 1] == null ? 0 : Number(a[iCol - 1]))
                .ThenBy(a => Worksheet.ToText(a[iCol - 1]), StringComparer.OrdinalIgnoreCase).ToList();
            ws.WriteRows(2, lstSorted);
        }

        /// <summary>The rows with a payment, as receipts of each customer.</summary>
        private class LeaseReceipts : SheetImportExportBase
        {
            private readonly string _sLeaseCompany;
            private readonly int _iMethod;

            public LeaseReceipts(string sLeaseCompany, int iMethod) : base(string.Empty)
            {
                _sLeaseCompany = sLeaseCompany;
                _iMethod = iMethod;
                // Only Invoice is looked up. ValidateRow reads the customer from the invoice
                // itself.
                AddLookup("Invoice", "InvoiceID", "ARInvoices", "InvoiceNumber");
            }

            /// <summary>
            /// Replaces the base class's text for imported rows with Posted.
            /// </summary>
            protected override string ImportedText { get { return "Posted"; } }

            protected override string ValidateRow(SheetRow row)
            {
                // Rows with no Payment are skipped rather than refused, so only invoices with a
                // keyed payment are posted.
                row.Skip = !row.Has("Payment");
                if (row.Skip) return null;
                double dPayment = row.Number("Payment");
                if (double.IsNaN(dPayment) || dPayment <= 0) return "Payment must be above zero.";
                SQLString sql = new SQLString("SELECT BillToID, Due FROM ARInvoices WHERE InvoiceID = [@ID]");
                sql.addInt("ID", (int)row.Fields["InvoiceID"]);
                // The invoice's current Due and bill-to customer come from the database, not from
                // the sheet's Due column.
                DataRow dr = Common.GetDataTable(sql).Rows[0];
                decimal dDue = Convert.ToDecimal(dr["Due"]);
                if (dDue <= 0) return "Invoice " + row.Text("Invoice") + " is paid already.";
                row.Fields["CustomerID"] = Convert.ToInt32(dr["BillToID"]);
                // Applied is capped at what the invoice owes. Example: Due 100 and Payment 120
                // give Applied 100, leaving 20 unapplied on the receipt.
                row.Fields["Applied"] = Math.Min(dDue, (decimal)dPayment);
                return null;
            }

            protected override void ImportRows(List<SheetRow> lstRows)
            {
                // Each customer gets one receipt, each in its own transaction.
                foreach (IGrouping<int, SheetRow> grp in lstRows.GroupBy(r => (int)r.Fields["CustomerID"]))
                {
                    bool bStarted = false;
                    try
                    {
                        Connection.BeginTrans("LeasePayment", ref bStarted);
                        // Example: one customer paying 120 on Due 100 and 50 on Due 80 gets a
                        // receipt of 170, with 150 applied and 20 unapplied.
                        decimal dTotal = grp.Sum(r => (decimal)r.Number("Payment")), dApplied = grp.Sum(r => (decimal)r.Fields["Applied"]);
                        SQLString sql = new SQLString("INSERT INTO ARPayments (CustomerID, CheckNumber, PaymentDate, Amount, PaymentMethodID, Unapplied) " +
                            "VALUES ([@Cust], [@Ref], [@Date], [@Amount], [@Method], [@Unapplied])");
                        sql.addInt("Cust", grp.Key);
                        // The lease company's name goes in CheckNumber as the receipt's reference,
                        // and the receipt is dated today.
                        sql.addString("Ref", _sLeaseCompany, 50);
                        sql.addDate("Date", DateTime.Today);
                        sql.addCurrency("Amount", dTotal);
                        sql.addInt("Method", _iMethod);
                        sql.addCurrency("Unapplied", dTotal - dApplied);
                        Connection.ExecuteSQLString(sql);
                        // The new receipt's ID is taken as the highest PaymentID, read inside the
                        // transaction right after the insert.
                        int iPaymentID = Connection.GetSingleDBValueInt("SELECT MAX(PaymentID) FROM ARPayments");
                        foreach (SheetRow r in grp)
                        {
                            sql = new SQLString("INSERT INTO ARPaymentDetails (PaymentID, InvoiceID, Amount) VALUES ([@Pay], [@Inv], [@Amount])");
                            sql.addInt("Pay", iPaymentID);
                            sql.addInt("Inv", (int)r.Fields["InvoiceID"]);
                            sql.addCurrency("Amount", (decimal)r.Fields["Applied"]);
                            Connection.ExecuteSQLString(sql);
                            // Each invoice's Due is lowered by the applied amount only, so an
                            // overpayment never takes it below zero.
                            sql = new SQLString("UPDATE ARInvoices SET Due = Due - [@Amount] WHERE InvoiceID = [@Inv]");
                            sql.addCurrency("Amount", (decimal)r.Fields["Applied"]);
                            sql.addInt("Inv", (int)r.Fields["InvoiceID"]);
                            Connection.ExecuteSQLString(sql);
                        }
                        Connection.CommitTrans("LeasePayment", ref bStarted);
                    }
                    catch (Exception ex)
                    {
                        Connection.RollbackTrans("LeasePayment", ref bStarted);
                        // A failure undoes this customer's receipt, details and Due changes and
                        // marks each of its rows with the message; other customers are still
                        // posted.
                        foreach (SheetRow r in grp) r.Error = ex.Message;
                    }
                }
            }
        }
    }
}
