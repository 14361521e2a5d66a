namespace DG.EA.BL
{
    /// <summary>
    /// A contract meter group as billing sees it. A group's covered copies are per overage cycle; its base
    /// amount is billed per base cycle, so it counts the covered copies of as many overage cycles as fit in
    /// one base cycle (CoveredCopiesBaseMultiplier: base quarterly, overage monthly gives 3).
    /// </summary>
    public class CoSCBillingMeterGroup
    {
        private double _dblCoveredCopiesBaseMultiplier = 1;

        /// <summary>Overage cycles per base cycle; 1 until SetCoveredCopiesBaseMultiplier is called.</summary>
        public double CoveredCopiesBaseMultiplier
        {
            get { return _dblCoveredCopiesBaseMultiplier; }
        }

        /// <summary>
        /// Sets the multiplier from the two cycle lengths (months, with years folded in, and days). Cycles
        /// of whole months compare by months; cycles with days compare by days (a month counted as 30).
        /// A cycle of no length leaves the multiplier at 1.
        /// </summary>
        public void SetCoveredCopiesBaseMultiplier(int iBaseMonths, int iBaseDays, int iOverageMonths, int iOverageDays)
        {
            double dblBase;
            double dblOverage;
            if (iBaseDays == 0 && iOverageDays == 0)
            {
                dblBase = iBaseMonths;
                dblOverage = iOverageMonths;
            }
            else
            {
                dblBase = iBaseMonths * 30 + iBaseDays;
                dblOverage = iOverageMonths * 30 + iOverageDays;
            }
            _dblCoveredCopiesBaseMultiplier = (dblBase > 0 && dblOverage > 0) ? dblBase / dblOverage : 1;
        }
    }
}
