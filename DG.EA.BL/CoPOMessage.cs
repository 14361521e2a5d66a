namespace DG.EA.BL
{
    /// <summary>The message printed on a purchase order (POOrders.POMessage); saved only when Dirty.</summary>
    public class CoPOMessage
    {
        public string Message = "";
        public bool Dirty;
    }
}
