namespace seller.importexport.core
{
    /// <summary>How an order ships: the ship method's name and its code.</summary>
    public class ShippingCarrier
    {
        public ShippingCarrier(string name, string code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; }
        public string Code { get; }
    }
}
