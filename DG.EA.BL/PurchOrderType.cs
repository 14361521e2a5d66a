namespace DG.EA.BL
{
    /// <summary>Which purchase order a receipt is loaded from.</summary>
    public enum PurchOrderType { Auto = 0 }
}
