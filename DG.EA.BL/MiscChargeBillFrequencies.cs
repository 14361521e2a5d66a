namespace DG.EA.BL
{
    /// <summary>How often a contract misc charge is billed (SCContractMiscCharges.BillFrequencyID); the spellings the callers use share a value.</summary>
    public enum MiscChargeBillFrequencies
    {
        Recurring = 1, AlwaysBill = 1,
        OneTime = 2, ONETIME = 2, OnceOnly = 2
    }
}
