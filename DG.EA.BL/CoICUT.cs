namespace DG.EA.BL
{
    /// <summary>Inventory utilities: how the item usage summary groups usage when it works out minimums.</summary>
    public class CoICUT
    {
        public enum enumGroupByInfo
        {
            /// <summary>Usage of all warehouses together; the minimum goes to each warehouse of the item.</summary>
            enumGroupByItemID = 1,
            /// <summary>Usage and minimum per warehouse.</summary>
            enumGroupByItemWarehouseID = 2
        }
    }
}
