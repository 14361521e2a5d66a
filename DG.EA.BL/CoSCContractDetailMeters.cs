using System.Collections.Generic;

namespace DG.EA.BL
{
    /// <summary>The meters of a contract meter group, or the contract's available (ungrouped) meters.</summary>
    public class CoSCContractDetailMeters : ICoDirtyable
    {
        private readonly List<CoSCContractDetailMeter> _col = new List<CoSCContractDetailMeter>();
        private bool _bIsDirty;

        /// <summary>Meters in the list (active or not).</summary>
        public int MeterCount;
        /// <summary>Active meters in the list.</summary>
        public int ActiveMeterCount;
        /// <summary>The expected monthly volume of the active meters.</summary>
        public double ExpectedMonthlyVolume;

        public int Count { get { return _col.Count; } }
        public CoSCContractDetailMeter this[int i] { get { return _col[i]; } }

        public bool IsDirty
        {
            get { return _bIsDirty; }
            set { _bIsDirty = value; }
        }

        public int Add(CoSCContractDetailMeter oMeter)
        {
            _col.Add(oMeter);
            _bIsDirty = true;
            if (oMeter.Parent != null && oMeter.Parent != this)
                oMeter.Parent.IsDirty = true;
            return _col.Count;
        }

        /// <summary>Counts the meters and sums the expected volume of the active ones.</summary>
        public void ReCalculateCounts()
        {
            MeterCount = _col.Count;
            ActiveMeterCount = 0;
            ExpectedMonthlyVolume = 0;
            foreach (CoSCContractDetailMeter m in _col)
                if (m.Active)
                {
                    ActiveMeterCount++;
                    ExpectedMonthlyVolume += m.ExpectedMonthlyVolume;
                }
        }

        internal void Save(int iContractID, int iContractMeterGroupID)
        {
            foreach (CoSCContractDetailMeter m in _col)
                m.Save(iContractID, iContractMeterGroupID);
            _bIsDirty = false;
        }
    }
}
