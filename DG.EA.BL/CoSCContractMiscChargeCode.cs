/*
 * Loads one miscellaneous charge code together with the names of its G/L account, department and
 * tax flag in a single joined query. It reads the first row into its fields, and it throws only
 * when the caller requires the code to exist.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A contract miscellaneous charge code (SCContractMiscChargeCodes) as a contract shows it: its description,
    /// the G/L account and department the charge posts to, and the tax flag it is taxed as.
    /// </summary>
    public class CoSCContractMiscChargeCode
    {
        /// <summary>
        /// Stays IDNull until a row is read, so ID tells a loaded code from one that was not found.
        /// </summary>
        private int _iID = DG.DB.Utils.Basic.IDNull;
        public string MiscChargeCode = "";
        public string Description = "";
        public int GLID = DG.DB.Utils.Basic.IDNull;
        public string GLAccountNumber = "";
        public string GLAccountName = "";
        public int DeptID = DG.DB.Utils.Basic.IDNull;
        public string DepartmentNumber = "";
        public string DepartmentName = "";
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        public string TaxFlagName = "";

        public int ID { get { return _iID; } }

        /// <summary>Loads the code; with bMustExist a missing code throws, else the object stays empty.</summary>
        public void Load(bool bMustExist, int iMiscChargeCodeID)
        {
            // The LEFT JOINs keep the code's row when its account, department or tax flag row is
            // absent. In that case only the joined name columns come back null.
            SQLString sql = new SQLString("SELECT m.MiscChargeCodeID, m.MiscChargeCode, m.Description, m.GLID, a.AccountNumber, a.Description AS AccountName, " +
                "m.DeptID, d.DeptNumber, d.Description AS DeptName, m.TaxFlag, t.TaxFlag AS TaxFlagName FROM SCContractMiscChargeCodes m " +
                "LEFT JOIN GLAccounts a ON a.GLAccountID = m.GLID LEFT JOIN GLDepts d ON d.DeptID = m.DeptID " +
                "LEFT JOIN SHTaxFlags t ON t.TaxFlagID = m.TaxFlag WHERE m.MiscChargeCodeID = [@ID]");
            sql.addInt("@ID", iMiscChargeCodeID);
            Results rs = null;
            try
            {
                // When the query fails or finds no row, no field is reset, so an object loaded
                // before keeps its earlier values. When bMustExist is set the method throws
                // instead.
                if (Connection.GetResults(sql, out rs) && rs.HasMoreRecords())
                {
                    _iID = rs.FieldValueInt("MiscChargeCodeID");
                    MiscChargeCode = rs.NZFieldValueString("MiscChargeCode");
                    Description = rs.NZFieldValueString("Description");
                    GLID = rs.NZFieldValueInt("GLID");
                    GLAccountNumber = rs.NZFieldValueString("AccountNumber");
                    GLAccountName = rs.NZFieldValueString("AccountName");
                    DeptID = rs.NZFieldValueInt("DeptID");
                    DepartmentNumber = rs.NZFieldValueString("DeptNumber");
                    DepartmentName = rs.NZFieldValueString("DeptName");
                    TaxFlagID = rs.NZFieldValueInt("TaxFlag");
                    TaxFlagName = rs.NZFieldValueString("TaxFlagName");
                }
                else if (bMustExist)
                    throw new DG.Exceptions.GeneralException("Miscellaneous charge code " + iMiscChargeCodeID + " does not exist.");
            }
            finally { Connection.CloseResults(rs); }
        }
    }
}
