namespace DG.EA.BL
{
    /// <summary>A G/L period (the active periods of each module are kept in eaAddIns.CoMain.g_aPeriods).</summary>
    public class CoGLPeriod
    {
        /// <summary>The period number (yyyyMM).</summary>
        public int Period;
    }
}
