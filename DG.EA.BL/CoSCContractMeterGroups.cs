/*
 * Keeps a contract's meter groups in insertion order, with indexed access.
 */
using System.Collections.Generic;

namespace DG.EA.BL
{
    /// <summary>The meter groups of a contract.</summary>
    public class CoSCContractMeterGroups
    {
        private readonly List<CoSCContractMeterGroup> _col = new List<CoSCContractMeterGroup>();

        public int Count { get { return _col.Count; } }
        public CoSCContractMeterGroup this[int i] { get { return _col[i]; } }

        /// <summary>
        /// Returns the new count, which is the added group's index plus one.
        /// </summary>
        public int Add(CoSCContractMeterGroup oGroup)
        {
            _col.Add(oGroup);
            return _col.Count;
        }
    }
}
