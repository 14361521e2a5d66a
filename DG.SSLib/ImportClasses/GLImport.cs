/*
 * Imports balanced journal entries from a sheet. Row checks look at the date and amounts, group
 * checks look at each Reference as a whole, and then each Reference is written as a header plus
 * its detail lines. Lines of one entry share a fate: if any line fails validation the others are
 * marked too, and a failure while writing rolls back the whole entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    /// <summary>
    /// "GL Import": journal entry lines (Date, Reference, Account, Description, Debit, Credit). The lines of one
    /// Reference make one journal entry, which must balance; each account must exist.
    /// </summary>
    public class GLImport : SheetImportExportBase
    {
        public const string SHEET_NAME = "GL Import";

        public GLImport() : base(SHEET_NAME)
        {
            Required.Add("Reference");
            Required.Add("Date");
            AddLookup("Account", "GLAccountID", "GLAccounts", "Account");
        }

        protected override string ValidateRow(SheetRow row)
        {
            if (row.Date("Date") == null) return "Date \"" + row.Text("Date") + "\" is not a date.";
            double dDebit = row.Number("Debit"), dCredit = row.Number("Credit");
            if (double.IsNaN(dDebit) || double.IsNaN(dCredit)) return "Debit and Credit must be amounts.";
            // Exactly one of the two amounts must be positive. Debit 50 with Credit 0 passes; 0
            // and 0, or 50 and 50, make both sides of the comparison equal and fail.
            if (dDebit < 0 || dCredit < 0 || (dDebit == 0) == (dCredit == 0)) return "A line has either a debit or a credit.";
            return null;
        }

        protected override void ValidateRows(List<SheetRow> lstRows)
        {
            // References compare case-insensitively, so "je1" and "JE1" form one entry. ImportRows
            // groups the same way, so both passes see the same entries.
            foreach (IGrouping<string, SheetRow> grp in lstRows.GroupBy(r => r.Text("Reference"), StringComparer.OrdinalIgnoreCase))
            {
                SQLString sql = new SQLString("SELECT COUNT(*) FROM GLJournalEntries WHERE Reference = [@Ref]");
                sql.addString("Ref", grp.Key);
                if (Connection.GetSingleDBValueInt(sql) > 0)
                {
                    // Lines that already carry an error keep their own message.
                    foreach (SheetRow r in grp.Where(x => x.Error == null)) r.Error = "Entry " + grp.Key + " is already entered.";
                    continue;
                }
                // Amounts are summed as decimal, so for example 0.1 + 0.2 on one side equals 0.3
                // on the other.
                decimal dDebit = grp.Sum(r => r.Error == null ? (decimal)r.Number("Debit") : 0);
                decimal dCredit = grp.Sum(r => r.Error == null ? (decimal)r.Number("Credit") : 0);
                // An entry with any failed line is refused even when it balances. The totals shown
                // then count only the lines without errors.
                if (grp.Any(r => r.Error != null) || dDebit != dCredit)
                    foreach (SheetRow r in grp.Where(x => x.Error == null))
                        r.Error = "Entry " + grp.Key + " does not balance (debits " + dDebit.ToString("0.00") + ", credits " + dCredit.ToString("0.00") + ").";
            }
        }

        /// <summary>Each entry is written whole in one transaction.</summary>
        protected override void ImportRows(List<SheetRow> lstRows)
        {
            foreach (IGrouping<string, SheetRow> grp in lstRows.GroupBy(r => r.Text("Reference"), StringComparer.OrdinalIgnoreCase))
            {
                SheetRow first = grp.First();
                try
                {
                    // Header and details share one transaction per entry, so other entries still
                    // go in when one fails.
                    Connection.BeginTrans("GLImport");
                    SQLString sql = new SQLString("INSERT INTO GLJournalEntries (Reference, EntryDate, Description) VALUES ([@Ref], [@Date], [@Desc])");
                    sql.addString("Ref", grp.Key);
                    sql.addDate("Date", first.Date("Date").Value);
                    sql.addString("Desc", first.Text("Description"));
                    Connection.ExecuteSQLString(sql);
                    // The new header's ID is read back as the highest JournalEntryID, right after
                    // its insert and inside the same transaction.
                    int iEntryID = Connection.GetSingleDBValueInt("SELECT MAX(JournalEntryID) FROM GLJournalEntries");
                    foreach (SheetRow r in grp)
                    {
                        sql = new SQLString("INSERT INTO GLJournalEntryDetails (JournalEntryID, GLAccountID, Description, Debit, Credit) VALUES ([@ID], [@Acct], [@Desc], [@Dr], [@Cr])");
                        sql.addInt("ID", iEntryID);
                        sql.addInt("Acct", (int)r.Fields["GLAccountID"]);
                        sql.addString("Desc", r.Text("Description"));
                        sql.addCurrency("Dr", (decimal)r.Number("Debit"));
                        sql.addCurrency("Cr", (decimal)r.Number("Credit"));
                        Connection.ExecuteSQLString(sql);
                    }
                    Connection.CommitTrans("GLImport");
                }
                catch (Exception ex)
                {
                    Connection.RollbackTrans("GLImport");
                    // Every line of the failed entry gets the exception message, and the loop
                    // moves on to the next Reference.
                    foreach (SheetRow r in grp) r.Error = ex.Message;
                }
            }
        }
    }
}
