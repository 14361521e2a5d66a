namespace seller.importexport.core
{
    /// <summary>A currency by its ISO code; Default is the dealer's own.</summary>
    public class currency
    {
        public static readonly currency Default = new currency("USD");

        public currency(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
