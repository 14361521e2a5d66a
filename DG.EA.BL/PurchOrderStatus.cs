namespace DG.EA.BL
{
    /// <summary>Status of a purchase order.</summary>
    public enum PurchOrderStatus { Open = 0 }
}
