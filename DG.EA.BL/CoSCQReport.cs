/*
 * Holds a call's service report. Load reads the SCQReports amounts and the SCQReportLabor lines,
 * RecalcTotals and CalcTax rework the labor and tax amounts from those lines, and Save or SaveNew
 * writes the header and then each line under the call's ID. LaborAmount is never read from the
 * header; it is always summed from the loaded lines. CalcTax uses the line amounts as they stand,
 * so RecalcTotals must run first after hours or rates change, or the tax is worked on stale
 * amounts.
 */
using System;
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// The service report of a call (SCQReports): what the call is billed for. The labor amount is the sum of its labor
    /// lines; the tax is worked out from the call's tax code on the materials and the taxed labor.
    /// </summary>
    public class CoSCQReport
    {
        public int CallID = DG.DB.Utils.Basic.IDNull;
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        public currency TravelBase;
        public currency TravelAmount;
        public currency MiscAmount;
        public currency LaborAmount;
        public currency MaterialAmount;
        public currency TaxAmount;
        public currency MileageAmount;
        /// <summary>
        /// The list object is fixed; Load empties and refills it rather than replacing it.
        /// </summary>
        public readonly CoSCQReportLabors Labors = new CoSCQReportLabors();

        /// <summary>The report's whole amount.</summary>
        public currency Total
        {
            // For example, TravelBase 10, LaborAmount 50, MaterialAmount 40, TaxAmount 7.20 and
            // the rest 0 give 107.20.
            get { return TravelBase + TravelAmount + MiscAmount + LaborAmount + MaterialAmount + TaxAmount + MileageAmount; }
        }

        internal void Load(int iCallID, int iTaxCodeID)
        {
            CallID = iCallID;
            TaxCodeID = iTaxCodeID;
            SQLString sql = new SQLString("SELECT TravelBase, TravelAmount, MiscAmount, MaterialAmount, TaxAmount, MileageAmount FROM SCQReports WHERE CallID = [@CallID]");
            sql.addInt("CallID", iCallID);
            Results rs = null;
            try
            {
                // Without a SCQReports row, the amounts keep the values they already had; only
                // CallID and TaxCodeID are set.
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    TravelBase = rs.NZFieldValueCurrency("TravelBase");
                    TravelAmount = rs.NZFieldValueCurrency("TravelAmount");
                    MiscAmount = rs.NZFieldValueCurrency("MiscAmount");
                    MaterialAmount = rs.NZFieldValueCurrency("MaterialAmount");
                    TaxAmount = rs.NZFieldValueCurrency("TaxAmount");
                    MileageAmount = rs.NZFieldValueCurrency("MileageAmount");
                }
            }
            finally { Connection.CloseResults(rs); }

            // Cleared first so that a repeated Load doesn't stack the lines on top of those
            // already held.
            Labors.Clear();
            sql = new SQLString("SELECT LaborID, TechnicianID, ActivityCodeID, TaxFlagID, LaborHours, LaborRate, Amount FROM SCQReportLabor WHERE CallID = [@CallID] ORDER BY LaborID");
            sql.addInt("CallID", iCallID);
            try
            {
                // LaborID is read without a null default as each line's key, and ORDER BY LaborID
                // keeps the lines in a stable order for index access.
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        Labors.Add(new CoSCQReportLabor
                        {
                            LaborID = rs.FieldValueInt("LaborID"),
                            TechnicianID = rs.NZFieldValueInt("TechnicianID"),
                            ActivityCodeID = rs.NZFieldValueInt("ActivityCodeID"),
                            TaxFlagID = rs.NZFieldValueInt("TaxFlagID"),
                            LaborHours = rs.NZFieldValueDouble("LaborHours"),
                            LaborRate = rs.NZFieldValueCurrency("LaborRate"),
                            Amount = rs.NZFieldValueCurrency("Amount")
                        });
            }
            finally { Connection.CloseResults(rs); }
            LaborAmount = SumLabor();
        }

        private currency SumLabor()
        {
            // Adds the line amounts as they stand; with no lines the labor amount is 0.
            currency c = 0;
            for (int i = 0; i < Labors.Count; i++) c += Labors[i].Amount;
            return c;
        }

        /// <summary>Each labor line's amount from its hours and rate, and the labor amount from the lines.</summary>
        public void RecalcTotals()
        {
            for (int i = 0; i < Labors.Count; i++) Labors[i].RecalcAmount();
            LaborAmount = SumLabor();
        }

        /// <summary>
        /// The tax of the report: each tax of the call's tax code at its rate on the materials and on the labor lines that
        /// carry a tax flag. A call without a tax code is not taxed.
        /// </summary>
        public void CalcTax()
        {
            // A labor line counts as taxed when it has any tax flag. For example, materials of
            // 100, a flagged line of 50 and an unflagged line of 30 give a taxed base of 150.
            currency cTaxed = MaterialAmount;
            for (int i = 0; i < Labors.Count; i++)
                if (Labors[i].TaxFlagID != DG.DB.Utils.Basic.IDNull) cTaxed += Labors[i].Amount;
            currency cTax = 0;
            if (TaxCodeID != DG.DB.Utils.Basic.IDNull)
            {
                CoShTaxDetails oTaxes = CoConnection.Instance.SH.GetTaxDetails(TaxCodeID);
                // Each tax is rounded to cents on its own before adding, with Math.Round's default
                // round-half-to-even; rates 0.06 and 0.01 on 150 give 9.00 + 1.50 = 10.50.
                for (int t = 0; t < oTaxes.Count; t++)
                    cTax += (currency)Math.Round((double)cTaxed * oTaxes[t].Rate, 2);
            }
            // Overwritten even without a tax code, so a call without one ends with 0 tax.
            TaxAmount = cTax;
        }

        #region Autotask import: the report of a new call
        /// <summary>
        /// Only SaveNew writes these two and TaxCodeID; Save leaves those columns untouched.
        /// </summary>
        public int ContractID = DG.DB.Utils.Basic.IDNull;
        public int BillCodeID = DG.DB.Utils.Basic.IDNull;

        /// <summary>The bill code the report's labor is billed under (its ID).</summary>
        public int BillCode
        {
            get { return BillCodeID; }
        }

        /// <summary>Takes the bill code (SCBillCodes) for the report; an unknown one leaves none.</summary>
        public void LoadBillCode(int iBillCodeID)
        {
            // The ID is read back from SCBillCodes, so a code is kept only when a matching row
            // exists.
            BillCodeID = Connection.GetSingleDBValueNZInt("BillCodeID", "SCBillCodes", "BillCodeID = " + iBillCodeID);
        }

        /// <summary>Inserts the report of a new call (SCQReports) and its labor lines.</summary>
        internal void SaveNew()
        {
            // Inserts without checking for an existing row, so it suits only a call with no report
            // yet; the call ID is the key, so no new ID is read back.
            SQLStatement st = new SQLStatement("SCQReports");
            st.addInt("CallID", CallID);
            st.addID("ContractID", ContractID);
            st.addID("BillCodeID", BillCodeID);
            st.addID("TaxCodeID", TaxCodeID);
            st.addCurrency("TravelBase", TravelBase);
            st.addCurrency("TravelAmount", TravelAmount);
            st.addCurrency("MiscAmount", MiscAmount);
            st.addCurrency("LaborAmount", LaborAmount);
            st.addCurrency("MaterialAmount", MaterialAmount);
            st.addCurrency("TaxAmount", TaxAmount);
            st.addCurrency("MileageAmount", MileageAmount);
            Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, false);
            for (int i = 0; i < Labors.Count; i++) Labors[i].SaveNew(CallID);
        }
        #endregion

        internal void Save()
        {
            SQLString sel = new SQLString("SELECT COUNT(*) FROM SCQReports WHERE CallID = [@CallID]");
            sel.addInt("CallID", CallID);
            // A count of 0 picks the INSERT; any other count updates the rows for CallID.
            SQLString sql = new SQLString(Connection.GetSingleDBValueNZInt(sel) == 0
                ? "INSERT INTO SCQReports (CallID, TravelBase, TravelAmount, MiscAmount, LaborAmount, MaterialAmount, TaxAmount, MileageAmount) " +
                  "VALUES ([@CallID], [@TravelBase], [@TravelAmount], [@MiscAmount], [@LaborAmount], [@MaterialAmount], [@TaxAmount], [@MileageAmount])"
                : "UPDATE SCQReports SET TravelBase = [@TravelBase], TravelAmount = [@TravelAmount], MiscAmount = [@MiscAmount], LaborAmount = [@LaborAmount], " +
                  "MaterialAmount = [@MaterialAmount], TaxAmount = [@TaxAmount], MileageAmount = [@MileageAmount] WHERE CallID = [@CallID]");
            sql.addInt("CallID", CallID);
            sql.addCurrency("TravelBase", TravelBase);
            sql.addCurrency("TravelAmount", TravelAmount);
            sql.addCurrency("MiscAmount", MiscAmount);
            sql.addCurrency("LaborAmount", LaborAmount);
            sql.addCurrency("MaterialAmount", MaterialAmount);
            sql.addCurrency("TaxAmount", TaxAmount);
            sql.addCurrency("MileageAmount", MileageAmount);
            Connection.Execute(sql);
            // The lines are saved after the header, each under this call's ID.
            for (int i = 0; i < Labors.Count; i++) Labors[i].Save(CallID);
        }
    }
}
