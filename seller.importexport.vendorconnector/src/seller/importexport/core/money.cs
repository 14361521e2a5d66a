/*
 * Holds a read-only amount and currency; Empty, which is zero in currency.Default, is what tax
 * falls back to when given no amount.
 */
namespace seller.importexport.core
{
    /// <summary>An amount in a currency.</summary>
    public class money
    {
        public static readonly money Empty = new money(0m, currency.Default);

        public money(decimal amount, currency currency)
        {
            Amount = amount;
            Currency = currency;
        }

        public decimal Amount { get; }
        public currency Currency { get; }
    }
}
