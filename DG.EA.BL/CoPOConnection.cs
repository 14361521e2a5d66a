namespace DG.EA.BL
{
    /// <summary>Purchasing operations of CoConnection.Instance.PO.</summary>
    public class CoPOConnection
    {
        public CoPOOrder CreateOrder() { return new CoPOOrder(); }
    }
}
