/*
 * Holds one misc charge of a contract and writes it to SCContractMiscCharges through Save, which
 * inserts when MiscChargeID is unset and updates that row otherwise, stamping the app user and the
 * server time on each write.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A misc charge of a contract (SCContractMiscCharges): a charge code billed once or on every billing, with the base and/or overage billing.</summary>
    public class CoSCMiscChargeDetail
    {
        /// <summary>
        /// IDNull marks a charge that is not yet in the database; Save sets the ID from the insert,
        /// so later saves update that same row.
        /// </summary>
        public int MiscChargeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The contract (ContractID).</summary>
        public int ParentID = DG.DB.Utils.Basic.IDNull;
        public int ChargeCodeID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public double Quantity = 1;
        public double Rate;
        public MiscChargeBillFrequencies BillFrequencyID = MiscChargeBillFrequencies.Recurring;
        public MiscChargeBillWiths BillWithID = MiscChargeBillWiths.BASE;
        public bool BillingEnabled = true;

        /// <summary>Writes the charge (a new row when it has no ID); returns its ID.</summary>
        public int Save()
        {
            SQLStatement stmt = new SQLStatement("SCContractMiscCharges");
            stmt.addInt("ContractID", ParentID);
            stmt.addInt("ChargeCodeID", ChargeCodeID);
            stmt.addString("Description", Description);
            stmt.addDouble("Quantity", Quantity);
            stmt.addDouble("Rate", Rate);
            stmt.addInt("BillFrequencyID", (int)BillFrequencyID);
            stmt.addInt("BillWithID", (int)BillWithID);
            stmt.addBool("BillingEnabled", BillingEnabled);
            stmt.addString("UpdatorID", DG.Environment.Common.AppUserName);
            // GETDATE() goes in as a prepared expression, so the stamp comes from the database
            // server's clock rather than the client's.
            stmt.addPreparedString("LastUpdate", "GETDATE()");
            if (MiscChargeID == DG.DB.Utils.Basic.IDNull)
            {
                // Only an insert sets CreatorID, so updates keep the first creator while UpdatorID
                // changes on every save.
                stmt.addString("CreatorID", DG.Environment.Common.AppUserName);
                MiscChargeID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
            }
            else
            {
                stmt.Where.Append("MiscChargeID = [@MiscChargeID]");
                stmt.Where.addInt("@MiscChargeID", MiscChargeID);
                Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Update, false);
            }
            return MiscChargeID;
        }
    }
}
