/*
 * Keeps a contract's misc charge details in insertion order, with indexed access.
 */
using System.Collections.Generic;

namespace DG.EA.BL
{
    /// <summary>The misc charges of a contract.</summary>
    public class CoSCContractMiscCharges
    {
        private readonly List<CoSCMiscChargeDetail> _col = new List<CoSCMiscChargeDetail>();

        public int Count { get { return _col.Count; } }
        public CoSCMiscChargeDetail this[int i] { get { return _col[i]; } }

        /// <summary>
        /// Returns the new count, which is the added charge's index plus one.
        /// </summary>
        public int Add(CoSCMiscChargeDetail oCharge)
        {
            _col.Add(oCharge);
            return _col.Count;
        }
    }
}
