using System.Collections.Generic;

namespace DG.EA.BL
{
    /// <summary>The equipment details of a contract, and its meters that are in no meter group (AvailableMeters).</summary>
    public class CoSCContractDetails
    {
        private readonly List<CoSCContractDetail> _col = new List<CoSCContractDetail>();
        private readonly CoSCContractDetailMeters _availableMeters = new CoSCContractDetailMeters();

        public int Count { get { return _col.Count; } }
        public CoSCContractDetail this[int i] { get { return _col[i]; } }
        public CoSCContractDetailMeters AvailableMeters { get { return _availableMeters; } }

        public int Add(CoSCContractDetail oDetail)
        {
            _col.Add(oDetail);
            return _col.Count;
        }
    }
}
