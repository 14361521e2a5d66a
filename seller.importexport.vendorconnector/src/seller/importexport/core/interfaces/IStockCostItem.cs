namespace seller.importexport.core.interfaces
{
    /// <summary>An item with the cost and quantity a seller quotes for it.</summary>
    public interface IStockCostItem
    {
        string Id { get; }
        UnitMeasure Unit { get; }
        money UnitCost { get; }
        decimal Quantity { get; }
    }
}
