/*
 * Loads one contract code's row from SCContractCodes into public fields holding the defaults a new
 * contract takes. ID and ContractCodeID both return the same private ID, which stays IDNull until
 * a row has been read. bMustExist decides whether a missing code throws or leaves the object as it
 * was.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A contract code (SCContractCodes) with the defaults it gives a new contract.</summary>
    public class CoSCContractCode
    {
        /// <summary>
        /// Stays IDNull when no row is found, so callers can test ID after a Load without
        /// bMustExist.
        /// </summary>
        private int _iID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public int BaseDistributionCodeID = DG.DB.Utils.Basic.IDNull;
        // The defaults the quoted-contract editor copies when a contract code is picked (read by Load).
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;
        public bool BaseArrears;
        public int BaseBillingCycleID = DG.DB.Utils.Basic.IDNull;
        public int ReportDefinitionGroupID = DG.DB.Utils.Basic.IDNull;
        public int BasePreBillNoDays;
        public int BasePreBillNoMonths;
        public bool Renewable;
        public int RenewalCycleID = DG.DB.Utils.Basic.IDNull;

        public int ID { get { return _iID; } }
        public int ContractCodeID { get { return _iID; } }

        /// <summary>Loads the code; with bMustExist a missing code throws, else the object stays empty.</summary>
        public void Load(int iContractCodeID, bool bMustExist)
        {
            SQLString sql = new SQLString("SELECT ContractCodeID, Description, BaseDistributionCodeID, BillCodeID, BaseArrears, BaseBillingCycleID, " +
                "ReportDefinitionGroupID, BasePreBillNoDays, BasePreBillNoMonths, Renewable, RenewalCycleID FROM SCContractCodes WHERE ContractCodeID = [@ID]");
            sql.addInt("@ID", iContractCodeID);
            Results rs = null;
            try
            {
                // A failed query is treated the same as a missing row. Without bMustExist, a
                // reused object keeps the values set by an earlier Load.
                if (Connection.GetResults(sql, out rs) && rs.HasMoreRecords())
                {
                    // Only ContractCodeID uses FieldValueInt; all the other columns go through the
                    // NZ accessors.
                    _iID = rs.FieldValueInt("ContractCodeID");
                    Description = rs.NZFieldValueString("Description");
                    BaseDistributionCodeID = rs.NZFieldValueInt("BaseDistributionCodeID");
                    BillCodeID = rs.NZFieldValueInt("BillCodeID");
                    BaseArrears = rs.NZFieldValueBool("BaseArrears");
                    BaseBillingCycleID = rs.NZFieldValueInt("BaseBillingCycleID");
                    ReportDefinitionGroupID = rs.NZFieldValueInt("ReportDefinitionGroupID");
                    BasePreBillNoDays = rs.NZFieldValueInt("BasePreBillNoDays");
                    BasePreBillNoMonths = rs.NZFieldValueInt("BasePreBillNoMonths");
                    Renewable = rs.NZFieldValueBool("Renewable");
                    RenewalCycleID = rs.NZFieldValueInt("RenewalCycleID");
                }
                else if (bMustExist)
                    throw new DG.Exceptions.GeneralException("Contract code " + iContractCodeID + " does not exist.");
            }
            finally { Connection.CloseResults(rs); }
        }
    }
}
