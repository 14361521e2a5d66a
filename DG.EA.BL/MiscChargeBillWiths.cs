namespace DG.EA.BL
{
    /// <summary>Which billing a contract misc charge goes out with (bit flags: base 1, overage 2).</summary>
    public enum MiscChargeBillWiths
    {
        BASE = 1,
        OVERAGE = 2,
        BOTH = 3
    }
}
