namespace DG.EA.BL
{
    /// <summary>The work orders (SCWorkOrders): each read from the database when asked for.</summary>
    public class CoSCWorkOrders
    {
        /// <summary>The work order with its open calls.</summary>
        public CoSCWorkOrder Item(int iWorkOrderID)
        {
            CoSCWorkOrder o = new CoSCWorkOrder();
            o.Load(iWorkOrderID);
            return o;
        }
    }
}
