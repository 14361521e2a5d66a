namespace DG.EA.BL
{
    /// <summary>The service contracts (SCContracts): each read from the database when asked for.</summary>
    public class CoSCContracts
    {
        /// <summary>
        /// The condition (on SCContracts c) of the contracts to accrue on the date: not terminated, the next accrual
        /// due by then and unearned revenue left.
        /// </summary>
        public string AccruableCriteria(System.DateTime dtDate)
        {
            return "c.Terminated IS NULL AND c.BaseNextAccrualDate <= '" + dtDate.ToString("yyyy-MM-dd") + "' AND c.UnearnedBalance > 0";
        }

        public CoSCContract this[int iContractID]
        {
            get
            {
                CoSCContract c = new CoSCContract();
                c.Load(iContractID);
                return c;
            }
        }
    }
}
