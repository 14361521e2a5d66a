namespace seller.importexport.core
{
    /// <summary>A tax by its code, with the amount charged when known.</summary>
    public class tax
    {
        public static readonly tax Empty = new tax("");

        public tax(string code, money amount = null)
        {
            Code = code;
            Amount = amount ?? money.Empty;
        }

        public string Code { get; }
        public money Amount { get; }
    }
}
