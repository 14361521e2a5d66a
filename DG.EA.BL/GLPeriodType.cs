namespace DG.EA.BL
{
    /// <summary>The slots of eaAddIns.CoMain.g_aPeriods.</summary>
    public enum GLPeriodType { Open = 1 }
}
