using DG.EA.BL;

namespace AutotaskDataSet
{
    /// <summary>A service call of the work order being built, with the Autotask contract whose labor it takes.</summary>
    public class EACallCollectionData
    {
        public CoSCCall Call;
        public int ATContractID;
    }

    /// <summary>An activity code override of a bill code's labor code, with its rates.</summary>
    public class EAActivityCodeData
    {
        public string ActivityCode;
        public int ActivityCodeID;
        public int TaxFlag;
        public int TaxFlagID;
        public double LaborRate;
        public double OvertimeRate;
    }
}
