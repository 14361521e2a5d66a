/*
 * Turns recurring vendor invoices into A/P vouchers. RetrieveList must run first: it fills a
 * private list of the rows due by a given date. ReportAutoPostedEntries renders that list, and
 * PostEntries writes a voucher for each entry. The list stays as it is until the next
 * RetrieveList. Each entry is posted in its own transaction, so entries before a failure stay
 * committed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Recurring vendor invoices (APRecurringVouchers): each one due becomes a voucher (APVouchers with one line to its
    /// expense account) and its next date moves on by its frequency.
    /// </summary>
    public class CoAPVoucherRecurring
    {
        /// <summary>When set, vouchers due in an earlier period post into the period given; otherwise such vouchers are refused.</summary>
        public bool AutoPostMode { get; set; }

        /// <summary>
        /// A snapshot of one due recurring row. Vendor and Invoice are display text built at
        /// retrieval.
        /// </summary>
        private class Due { public int ID; public string Vendor; public string Invoice; public DateTime Next; public decimal Amount; }
        private readonly List<Due> _lstDue = new List<Due>();

        /// <summary>
        /// Replaces the list with active rows whose NextDate is on or before dtAsOf and not past
        /// EndDate. A null EndDate means the row has no end. Rows are ordered by date, then ID.
        /// </summary>
        public void RetrieveList(DateTime dtAsOf)
        {
            _lstDue.Clear();
            SQLString sql = new SQLString("SELECT r.RecurringVoucherID, r.Reference, r.NextDate, r.Amount, v.VendorNumber, v.VendorName FROM APRecurringVouchers r " +
                "INNER JOIN APVendors v ON v.VendorID = r.VendorID WHERE r.Active = 1 AND r.NextDate <= [@AsOf] AND (r.EndDate IS NULL OR r.NextDate <= r.EndDate) " +
                "ORDER BY r.NextDate, r.RecurringVoucherID");
            sql.addDate("AsOf", dtAsOf);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                    {
                        DateTime dtNext = Convert.ToDateTime(rs.FieldValue("NextDate"));
                        _lstDue.Add(new Due
                        {
                            ID = rs.FieldValueInt("RecurringVoucherID"),
                            Vendor = rs.FieldValueString("VendorNumber") + " " + rs.FieldValueString("VendorName"),
                            Invoice = rs.FieldValueString("Reference") + "-" + dtNext.ToString("yyyyMMdd"),
                            Next = dtNext,
                            Amount = Convert.ToDecimal(rs.FieldValue("Amount"))
                        });
                    }
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>The retrieved vouchers as an HTML table (vendor, invoice number, due date, amount) with their total.</summary>
        public string ReportAutoPostedEntries()
        {
            // An empty list returns a plain sentence instead of a table.
            if (_lstDue.Count == 0)
                return "No recurring vendor invoices were due.";
            StringBuilder sb = new StringBuilder("<table><tr><th>Vendor</th><th>Invoice</th><th>Date</th><th>Amount</th></tr>");
            decimal dTotal = 0;
            foreach (Due d in _lstDue)
            {
                // Vendor and invoice text is HTML-encoded. Amounts use two decimals with the
                // current culture's separator.
                sb.Append("<tr><td>" + System.Net.WebUtility.HtmlEncode(d.Vendor) + "</td><td>" + System.Net.WebUtility.HtmlEncode(d.Invoice) + "</td><td>" +
                    d.Next.ToString("M/d/yyyy") + "</td><td>" + d.Amount.ToString("0.00") + "</td></tr>");
                dTotal += d.Amount;
            }
            // The total sums the unrounded amounts, so it can differ in the last digit from the
            // sum of the shown rows.
            sb.Append("<tr><td>Total</td><td></td><td></td><td>" + dTotal.ToString("0.00") + "</td></tr></table>");
            return sb.ToString();
        }

        /// <summary>
        /// Posts every retrieved entry, dated dtPostDate and posted into iPeriod. The entry's own
        /// NextDate is used only for the period check.
        /// </summary>
        public void PostEntries(DateTime dtPostDate, int iPeriod)
        {
            CoGLConnection gl = CoConnection.Instance.GL;
            int iPostPeriod = gl.GetPostPeriod();
            foreach (Due d in _lstDue)
            {
                // Outside AutoPostMode, the whole loop stops when MakeDatePeriod puts an entry's
                // NextDate before the post period. Entries already posted stay committed.
                if (!AutoPostMode && gl.MakeDatePeriod(iPostPeriod, d.Next) < iPostPeriod)
                    throw new DG.Exceptions.ValidationFieldValueException("The recurring invoice " + d.Invoice + " falls in a period before the post period.");
                bool bStarted = false;
                Connection.BeginTrans("APRecurring", ref bStarted);
                try
                {
                    // The new VoucherID is one more than the highest existing ID. The same number
                    // is used as the voucher number.
                    int iVoucherID = Convert.ToInt32(Connection.GetSingleDBValue("SELECT COALESCE(MAX(VoucherID), 0) + 1 FROM APVouchers"));
                    // Copies the vendor, amount and RecurringVoucherID from the recurring row in
                    // one INSERT...SELECT.
                    SQLString ins = new SQLString("INSERT INTO APVouchers (VoucherID, VendorID, InvoiceNumber, VoucherNumber, `Date`, Total, Period, RecurringVoucherID) " +
                        "SELECT [@VoucherID], VendorID, [@Invoice], [@VoucherNumber], [@Date], Amount, [@Period], RecurringVoucherID FROM APRecurringVouchers WHERE RecurringVoucherID = [@ID]");
                    ins.addInt("VoucherID", iVoucherID);
                    ins.addString("Invoice", d.Invoice, 30);
                    ins.addString("VoucherNumber", iVoucherID.ToString());
                    ins.addDate("Date", dtPostDate);
                    ins.addInt("Period", iPeriod);
                    ins.addInt("ID", d.ID);
                    Connection.Execute(ins);
                    // Writes one expense line from the row's account, amount and description.
                    SQLString det = new SQLString("INSERT INTO APVoucherDetails (VoucherID, GLAccountID, Amount, Description) " +
                        "SELECT [@VoucherID], GLAccountID, Amount, Description FROM APRecurringVouchers WHERE RecurringVoucherID = [@ID]");
                    det.addInt("VoucherID", iVoucherID);
                    det.addInt("ID", d.ID);
                    Connection.Execute(det);
                    // Records the post date and moves NextDate on by FrequencyMonths months. The
                    // CASE may set Active to 0 when EndDate is set.
                    SQLString upd = new SQLString("UPDATE APRecurringVouchers SET LastPostedDate = [@Date], NextDate = DATE_ADD(NextDate, INTERVAL FrequencyMonths MONTH), " +
                        "Active = CASE WHEN EndDate IS NOT NULL AND DATE_ADD(NextDate, INTERVAL FrequencyMonths MONTH) > EndDate THEN 0 ELSE Active END WHERE RecurringVoucherID = [@ID]");
                    upd.addDate("Date", dtPostDate);
                    upd.addInt("ID", d.ID);
                    Connection.Execute(upd);
                    Connection.CommitTrans("APRecurring", ref bStarted);
                }
                catch
                {
                    Connection.RollbackTrans("APRecurring", ref bStarted);
                    throw;
                }
            }
        }
    }
}
