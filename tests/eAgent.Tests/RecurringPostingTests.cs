/*
 * Runs the recurring posting tasks. Type 20 posts due recurring journal entries and mails a report
 * of them, and type 19 posts due recurring vendor invoices as vouchers and mails a list of them.
 * Each test seeds recurring rows whose dates are relative to today. It then runs the task and
 * checks what was posted, what was skipped and how the next date moved.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class RecurringPostingTests
    {
        private readonly EngineFixture f;
        public RecurringPostingTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void RecurringJournalEntries_PostsBalancedDueEntriesAndMovesTheirDateOn()
        {
            f.Exec("INSERT INTO GLAccounts (GLAccountID, Account, Description) VALUES (8801, '6100', 'Rent'), (8802, '1000', 'Cash')");
            // RENT has been due since yesterday, ODD is due today, and LATER is due in five days.
            f.Exec("INSERT INTO GLRecurringEntries (RecurringEntryID, Reference, Description, NextDate, FrequencyMonths) VALUES " +
                   "(8801, 'RENT', 'Monthly rent', DATE_SUB(CURDATE(), INTERVAL 1 DAY), 1), (8802, 'ODD', 'Unbalanced', CURDATE(), 1), " +
                   "(8803, 'LATER', 'Not yet due', DATE_ADD(CURDATE(), INTERVAL 5 DAY), 1)");
            // ODD has a debit of 10 with no credit, so it is unbalanced and is not expected to
            // post; RENT balances 1500 against 1500.
            f.Exec("INSERT INTO GLRecurringEntryDetails (RecurringEntryID, GLAccountID, Debit, Credit) VALUES " +
                   "(8801, 8801, 1500, 0), (8801, 8802, 0, 1500), (8802, 8801, 10, 0), (8803, 8801, 5, 0), (8803, 8802, 0, 5)");
            f.UseReports();
            CoVWTask task = f.NewTask(20, "RecurJE", "Email", "controller@contoso.example");

            Assert.Equal("", f.Run(task));

            // The period is the year times 100 plus the month, so a run in March gives the year
            // followed by 03.
            int iPeriod = DateTime.Today.Year * 100 + DateTime.Today.Month;
            Assert.Equal(iPeriod, Convert.ToInt32(f.Value("SELECT Period FROM GLJournalEntries WHERE RecurringEntryID = 8801")));
            // Debits plus credits give 1500 + 1500 = 3000.
            Assert.Equal(3000m, Convert.ToDecimal(f.Value("SELECT SUM(d.Debit + d.Credit) FROM GLJournalEntryDetails d INNER JOIN GLJournalEntries e ON e.JournalEntryID = d.JournalEntryID WHERE e.RecurringEntryID = 8801")));
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM GLJournalEntries WHERE RecurringEntryID IN (8802, 8803)")));
            // The next date moves one month on from the old due date, not from today.
            Assert.Equal(DateTime.Today.AddDays(-1).AddMonths(1), Convert.ToDateTime(f.Value("SELECT NextDate FROM GLRecurringEntries WHERE RecurringEntryID = 8801")));
            // The report mailed holds the entries due, with their lines, as they stood before posting.
            string sReport = f.Attachment(task.TaskName);
            Assert.Contains("RENT\tMonthly rent\t", sReport);
            Assert.Contains("\t6100\tRent\t\t1500.0000\t0.0000", sReport);
            Assert.DoesNotContain("LATER", sReport);
        }

        [Fact]
        public void RecurringVendorInvoices_PostsDueVoucherIntoThePostPeriodAndMailsThem()
        {
            f.Exec("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (8901, 'V-8901', 'Landlord Ltd')");
            // The voucher was due 40 days ago, recurs every 3 months and ends in 10 days.
            f.Exec("INSERT INTO APRecurringVouchers (RecurringVoucherID, VendorID, Reference, Description, GLAccountID, Amount, NextDate, FrequencyMonths, EndDate) VALUES " +
                   "(8901, 8901, 'LEASE', 'Copier lease', 8801, 250, DATE_SUB(CURDATE(), INTERVAL 40 DAY), 3, DATE_ADD(CURDATE(), INTERVAL 10 DAY))");
            // Last month is closed, so the voucher due then posts into this month.
            f.Exec("DELETE FROM GLPeriods");
            // The closed period covers only the due date itself; the open current period runs from
            // yesterday to tomorrow.
            f.Exec("INSERT INTO GLPeriods (Period, StartDate, EndDate, Closed) VALUES " +
                   "(DATE_FORMAT(DATE_SUB(CURDATE(), INTERVAL 40 DAY), '%Y%m'), DATE_SUB(CURDATE(), INTERVAL 40 DAY), DATE_SUB(CURDATE(), INTERVAL 40 DAY), 1), " +
                   "(DATE_FORMAT(CURDATE(), '%Y%m'), DATE_SUB(CURDATE(), INTERVAL 1 DAY), DATE_ADD(CURDATE(), INTERVAL 1 DAY), 0)");
            CoVWTask task = f.NewTask(19, "RecurAP", "Email", "ap@contoso.example");

            // The finally block clears GLPeriods again, so these two periods do not reach other
            // tests that share the database.
            try { Assert.Equal("", f.Run(task)); }
            finally { f.Exec("DELETE FROM GLPeriods"); }

            // The expected invoice number is the reference, a dash, and the due date as yyyyMMdd.
            string sInvoice = "LEASE-" + DateTime.Today.AddDays(-40).ToString("yyyyMMdd");
            Assert.Equal(DateTime.Today.Year * 100 + DateTime.Today.Month, Convert.ToInt32(f.Value("SELECT Period FROM APVouchers WHERE RecurringVoucherID = 8901")));
            Assert.Equal(sInvoice, f.Value("SELECT InvoiceNumber FROM APVouchers WHERE RecurringVoucherID = 8901"));
            Assert.Equal(250m, Convert.ToDecimal(f.Value("SELECT d.Amount FROM APVoucherDetails d INNER JOIN APVouchers v ON v.VoucherID = d.VoucherID WHERE v.RecurringVoucherID = 8901")));
            // Three months on passes the end date: the recurring invoice is done.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT Active FROM APRecurringVouchers WHERE RecurringVoucherID = 8901")));
            // The mailed list shows the voucher's invoice number in its own table cell.
            Assert.Contains("<td>" + sInvoice + "</td>", f.Mail(task.TaskName));
        }
    }
}
