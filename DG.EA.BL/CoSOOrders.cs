namespace DG.EA.BL
{
    /// <summary>The sales orders (SOOrders).</summary>
    public class CoSOOrders
    {
        /// <summary>What a sales order document is (SOOrders.BaseTypeID).</summary>
        public enum BaseType
        {
            Order = 1
        }
    }
}
