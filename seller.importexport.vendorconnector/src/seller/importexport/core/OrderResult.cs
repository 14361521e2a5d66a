namespace seller.importexport.core
{
    /// <summary>The outcome of sending an order.</summary>
    public class OrderResult
    {
    }
}
