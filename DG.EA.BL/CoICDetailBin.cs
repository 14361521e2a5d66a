namespace DG.EA.BL
{
    /// <summary>The part of a line's quantity bound for one warehouse, with what the order line already had there.</summary>
    public class CoICDetailBin
    {
        public int WarehouseID;
        public double OrigQuantity;
        public double CanceledQty;
        public double ReceivedQty;
        public double Quantity;
    }
}
