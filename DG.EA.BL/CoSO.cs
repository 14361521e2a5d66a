namespace DG.EA.BL
{
    /// <summary>Sales orders: posting quotes.</summary>
    public class CoSO
    {
        /// <summary>Numbers the quote ("(Next)") and stores it posted with its lines; gives its QuoteID.</summary>
        public int PostQuote(CoSOQuote quote)
        {
            return quote.Insert();
        }
    }
}
