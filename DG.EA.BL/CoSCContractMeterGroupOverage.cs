namespace DG.EA.BL
{
    /// <summary>One overage tier of a contract meter group (SCContractMeterGroupOverages): the rate up to RangeEnding copies.</summary>
    public class CoSCContractMeterGroupOverage
    {
        public int ContractMeterGroupOverageID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The tier's number within the group; tier 1 takes the contract's default tax code.</summary>
        public int DetailID;
        public double Rate;
        public double RangeEnding;
    }
}
