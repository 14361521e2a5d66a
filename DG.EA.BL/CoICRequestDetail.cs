namespace DG.EA.BL
{
    /// <summary>A line of an inventory request: an item wanted in a warehouse bin.</summary>
    public class CoICRequestDetail
    {
        public int ItemID;
        public double Quantity;
        public string UM = "";
        public int WarehouseID;
        public int BinID;
    }
}
