/*
 * Finds the recurring entries due by a date and posts each one as a journal entry with its lines,
 * then moves its next date on. RetrieveList must run first: it fills the list of due IDs that
 * PostEntries walks, and that list stays as it is until the next RetrieveList. PostEntries checks
 * each entry for balance and period and then writes it in its own transaction. A refusal or a
 * failure therefore stops the run, but entries already posted stay posted.
 */
using System;
using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Recurring journal entries (GLRecurringEntries and their lines): the entries due are posted as journal
    /// entries (GLJournalEntries) and their next date moves on by their frequency.
    /// </summary>
    public class CoGLRecurringJournalEntries
    {
        /// <summary>When set, entries due in an earlier period post into the period given; otherwise such entries are refused.</summary>
        public bool AutoPostMode { get; set; }

        /// <summary>
        /// IDs of the due entries, in NextDate order. RetrieveList fills this list and PostEntries
        /// reads it.
        /// </summary>
        private readonly List<int> _lstDue = new List<int>();

        /// <summary>The active entries whose next date is on or before the date and not after their end date.</summary>
        public void RetrieveList(DateTime dtAsOf)
        {
            // Cleared first, so a second call gives only the entries due as of the new date, with
            // no duplicates from the previous call.
            _lstDue.Clear();
            SQLString sql = new SQLString("SELECT RecurringEntryID FROM GLRecurringEntries WHERE Active = 1 AND NextDate <= [@AsOf] " +
                "AND (EndDate IS NULL OR NextDate <= EndDate) ORDER BY NextDate, RecurringEntryID");
            sql.addDate("AsOf", dtAsOf);
            Results rs = null;
            try
            {
                if (Connection.GetResults(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        _lstDue.Add(rs.FieldValueInt("RecurringEntryID"));
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>Posts each retrieved entry once, dated dtPostDate in iPeriod; an entry whose lines do not balance is not posted.</summary>
        public void PostEntries(DateTime dtPostDate, int iPeriod)
        {
            CoGLConnection gl = CoConnection.Instance.GL;
            int iPostPeriod = gl.GetPostPeriod();
            foreach (int iID in _lstDue)
            {
                // Re-reads the entry, since it may have changed after RetrieveList. Diff is total
                // debit minus total credit: debits 100 and credits 100 give 0, while debits 100
                // and credits 90 give 10.
                SQLString chk = new SQLString("SELECT NextDate, (SELECT COALESCE(SUM(Debit), 0) - COALESCE(SUM(Credit), 0) FROM GLRecurringEntryDetails d WHERE d.RecurringEntryID = e.RecurringEntryID) AS Diff " +
                    "FROM GLRecurringEntries e WHERE RecurringEntryID = [@ID]");
                chk.addInt("ID", iID);
                DateTime dtNext;
                decimal dDiff;
                Results rs = null;
                try
                {
                    // An entry that is no longer found is passed over without error.
                    if (!Connection.GetResults(chk, out rs) || !rs.HasMoreRecords()) continue;
                    dtNext = Convert.ToDateTime(rs.FieldValue("NextDate"));
                    dDiff = Convert.ToDecimal(rs.FieldValue("Diff"));
                }
                finally { Connection.CloseResults(rs); }
                // A non-zero Diff skips the entry silently, and nothing is written for it.
                if (dDiff != 0) continue;
                // With post period 202403 and an entry due in February 2024 (period 202402), this
                // throws unless AutoPostMode is set. The throw also ends the loop for the
                // remaining entries.
                if (!AutoPostMode && gl.MakeDatePeriod(iPostPeriod, dtNext) < iPostPeriod)
                    throw new DG.Exceptions.ValidationFieldValueException("A recurring entry due " + dtNext.ToShortDateString() + " falls in a period before the post period.");

                bool bStarted = false;
                Connection.BeginTrans("GLRecurring", ref bStarted);
                try
                {
                    // The header must be inserted first, because the detail insert takes its
                    // JournalEntryID from LAST_INSERT_ID(), the key produced by this insert on the
                    // same connection.
                    SQLString ins = new SQLString("INSERT INTO GLJournalEntries (Reference, EntryDate, Description, Period, RecurringEntryID) " +
                        "SELECT Reference, [@Date], Description, [@Period], RecurringEntryID FROM GLRecurringEntries WHERE RecurringEntryID = [@ID]");
                    ins.addDate("Date", dtPostDate);
                    ins.addInt("Period", iPeriod);
                    ins.addInt("ID", iID);
                    Connection.Execute(ins);
                    SQLString det = new SQLString("INSERT INTO GLJournalEntryDetails (JournalEntryID, GLAccountID, Description, Debit, Credit) " +
                        "SELECT LAST_INSERT_ID(), GLAccountID, Description, Debit, Credit FROM GLRecurringEntryDetails WHERE RecurringEntryID = [@ID] ORDER BY DetailID");
                    det.addInt("ID", iID);
                    Connection.Execute(det);
                    // NextDate moves on by FrequencyMonths, so 15 January with 3 gives 15 April.
                    // LastPostedDate records the post date, not the due date.
                    SQLString upd = new SQLString("UPDATE GLRecurringEntries SET LastPostedDate = [@Date], NextDate = DATE_ADD(NextDate, INTERVAL FrequencyMonths MONTH), " +
                        "Active = CASE WHEN EndDate IS NOT NULL AND DATE_ADD(NextDate, INTERVAL FrequencyMonths MONTH) > EndDate THEN 0 ELSE Active END WHERE RecurringEntryID = [@ID]");
                    upd.addDate("Date", dtPostDate);
                    upd.addInt("ID", iID);
                    Connection.Execute(upd);
                    Connection.CommitTrans("GLRecurring", ref bStarted);
                }
                catch
                {
                    // Undoes only this entry's rows and rethrows, so the later entries in the list
                    // are not posted.
                    Connection.RollbackTrans("GLRecurring", ref bStarted);
                    throw;
                }
            }
        }
    }
}
