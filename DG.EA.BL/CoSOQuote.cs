/*
 * Holds a sales quote in memory and stores it through Insert in one transaction. Insert numbers
 * the quote when its number is "(Next)" or empty, totals its lines into Amount, and inserts the
 * SOQuotes row as posted. It then inserts each line with the new QuoteID, numbering the lines from
 * 1 in Details order. A failure rolls back everything and rethrows.
 */
using System;
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>A sales quote (SOQuotes) with its lines; CoSO.PostQuote numbers and stores it.</summary>
    public class CoSOQuote
    {
        public int QuoteID = DG.DB.Utils.Basic.IDNull;
        /// <summary>"(Next)" takes the next quote number.</summary>
        public string QuoteNumber = "";
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public int BillToID = DG.DB.Utils.Basic.IDNull;
        public int LocationID = DG.DB.Utils.Basic.IDNull;
        public string ShipToAttn = "";
        public string ShipToAddress = "";
        public string ShipToCity = "";
        public string ShipToState = "";
        public string ShipToZip = "";
        public string ShipToCountry = "";
        public string MailToAttn = "";
        public string MailToName = "";
        public string MailToAddress = "";
        public string MailToCity = "";
        public string MailToState = "";
        public string MailToZip = "";
        public string MailToCountry = "";
        public bool Taxable;
        public DateTime TransDate = DG.DB.Utils.Basic.DateNull;
        public DateTime DueDate = DG.DB.Utils.Basic.DateNull;
        public string Description = "";
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public int SalesRepID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int ARBranchID = DG.DB.Utils.Basic.IDNull;
        public int TermID = DG.DB.Utils.Basic.IDNull;
        public string PONumber = "";
        /// <summary>
        /// Readonly collection; lines from CreateQuoteDetail go here and are stored in this order.
        /// </summary>
        public readonly CoCollection<CoSOQuoteDetail> Details = new CoCollection<CoSOQuoteDetail>();

        /// <summary>A new line for this quote; the caller adds it to Details.</summary>
        public CoSOQuoteDetail CreateQuoteDetail()
        {
            // The new line is not added to Details here.
            return new CoSOQuoteDetail();
        }

        /// <summary>Inserts the quote and its lines (numbered in order) in one transaction; gives the QuoteID.</summary>
        internal int Insert()
        {
            bool bStarted = false;
            // BeginTrans sets bStarted, and the same flag goes back to CommitTrans or
            // RollbackTrans under the same name.
            Connection.BeginTrans("CoSOQuote.Insert", ref bStarted);
            try
            {
                // Any other QuoteNumber is stored exactly as given.
                if (QuoteNumber == "(Next)" || QuoteNumber.Length == 0)
                    QuoteNumber = DG.DB.Utils.Core.GetRegCounterEZ(DG.DB.Utils.Core.REG_SUBKEY_ENUM.SALESORDERS, "NextQuoteNumber");
                currency cAmount = 0;
                // Amount is the sum of Price × Quantity for each line, rounded to cents per line,
                // with no tax or freight: 2 at 10.125 and 3 at 0.333 give 20.25 + 1.00 = 21.25.
                foreach (CoSOQuoteDetail d in Details)
                    cAmount += (currency)Math.Round((double)d.Price * d.Quantity, 2);
                SQLStatement st = new SQLStatement("SOQuotes");
                st.addString("QuoteNumber", QuoteNumber);
                st.addID("CustomerID", CustomerID);
                st.addID("BillToID", BillToID);
                st.addID("LocationID", LocationID);
                st.addString("ShipToAttn", ShipToAttn);
                st.addString("ShipToAddress", ShipToAddress);
                st.addString("ShipToCity", ShipToCity);
                st.addString("ShipToState", ShipToState);
                st.addString("ShipToZip", ShipToZip);
                st.addString("ShipToCountry", ShipToCountry);
                st.addString("MailToAttn", MailToAttn);
                st.addString("MailToName", MailToName);
                st.addString("MailToAddress", MailToAddress);
                st.addString("MailToCity", MailToCity);
                st.addString("MailToState", MailToState);
                st.addString("MailToZip", MailToZip);
                st.addString("MailToCountry", MailToCountry);
                st.addBool("Taxable", Taxable);
                st.addDateTime("TransDate", TransDate);
                st.addDateTime("DueDate", DueDate);
                st.addString("Description", Description);
                st.addID("TaxCodeID", TaxCodeID);
                st.addID("SalesRepID", SalesRepID);
                st.addID("BranchID", BranchID);
                st.addID("ARBranchID", ARBranchID);
                st.addID("TermID", TermID);
                st.addString("PONumber", PONumber);
                st.addCurrency("Amount", cAmount);
                // Every quote stored by this method is marked posted.
                st.addBool("Posted", true);
                // The insert returns the new row's ID, which each line needs as its QuoteID.
                QuoteID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
                int iLine = 0;
                foreach (CoSOQuoteDetail d in Details)
                {
                    // Overwrites any LineNumber set earlier, so the lines are stored as 1, 2, … in
                    // Details order.
                    d.LineNumber = ++iLine;
                    d.Insert(QuoteID);
                }
                Connection.CommitTrans("CoSOQuote.Insert", ref bStarted);
            }
            catch
            {
                // The rollback undoes the quote row and any lines already inserted; the exception
                // then reaches the caller.
                Connection.RollbackTrans("CoSOQuote.Insert", bStarted);
                throw;
            }
            // Returns the same ID that is kept in QuoteID.
            return QuoteID;
        }
    }
}
