using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A meter on a contract (SCContractDetailMeters): a meter of a contract detail's equipment, in a meter group of
    /// the contract or among its available (ungrouped) meters.
    /// </summary>
    public class CoSCContractDetailMeter
    {
        public int ContractDetailMeterID = DG.DB.Utils.Basic.IDNull;
        public int MeterID = DG.DB.Utils.Basic.IDNull;
        public string MeterType = "";
        public int EquipmentID = DG.DB.Utils.Basic.IDNull;
        public CoSCContractDetail ContractDetail;
        public double ExpectedMonthlyVolume;
        public double ActualMonthlyVolume;
        public bool Active = true;
        public bool SequentialMeter;
        /// <summary>The meter group or available-meter list holding the meter; told when the meter changes.</summary>
        public ICoDirtyable Parent;

        internal void Save(int iContractID, int iContractMeterGroupID)
        {
            SQLStatement stmt = new SQLStatement("SCContractDetailMeters");
            stmt.addInt("ContractID", iContractID);
            stmt.addID("ContractDetailID", ContractDetail == null ? DG.DB.Utils.Basic.IDNull : ContractDetail.ContractDetailID);
            stmt.addID("ContractMeterGroupID", iContractMeterGroupID);
            stmt.addID("MeterID", MeterID);
            stmt.addID("EquipmentID", EquipmentID);
            stmt.addString("MeterType", MeterType);
            stmt.addDouble("ExpectedMonthlyVolume", ExpectedMonthlyVolume);
            stmt.addDouble("ActualMonthlyVolume", ActualMonthlyVolume);
            stmt.addBool("Active", Active);
            stmt.addBool("SequentialMeter", SequentialMeter);
            ContractDetailMeterID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
        }
    }
}
