/*
 * Holds one sales quote line; CoSOQuote.Insert sets its LineNumber, then calls Insert to write it
 * under the quote's ID and keep the new row's ID in QuoteDetailID.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A line of a sales quote (SOQuoteDetails).</summary>
    public class CoSOQuoteDetail : CoItemDetailBase
    {
        public int QuoteDetailID = DG.DB.Utils.Basic.IDNull;
        public int LineNumber;
        public int UMID = DG.DB.Utils.Basic.IDNull;
        public bool Stocked;
        public double ConvFactor = 1;
        public int DeptID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlag;
        public readonly CoPriceManager PriceManager;

        public CoSOQuoteDetail()
        {
            // The callback writes this line's Price, so a price set through the manager becomes
            // the line's price.
            PriceManager = new CoPriceManager(c => Price = c);
        }

        internal void Insert(int iQuoteID)
        {
            SQLStatement st = new SQLStatement("SOQuoteDetails");
            st.addInt("QuoteID", iQuoteID);
            st.addInt("LineNumber", LineNumber);
            st.addID("ItemID", ItemID);
            st.addString("Description", Description);
            st.addID("UMID", UMID);
            st.addBool("Stocked", Stocked);
            st.addDouble("Quantity", Quantity);
            st.addDouble("ConvFactor", ConvFactor);
            st.addCurrency("Price", Price);
            st.addID("DeptID", DeptID);
            st.addID("TaxFlagID", TaxFlagID);
            st.addInt("TaxFlag", TaxFlag);
            // Quantity and Price are stored as they stand; the amount is totalled only on the
            // quote.
            QuoteDetailID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
        }
    }
}
