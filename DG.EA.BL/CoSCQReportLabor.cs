/*
 * Holds one labor line of a service call's report and writes it to the database. RecalcAmount sets
 * the line's amount from its hours and rate. Save inserts or updates only the core columns.
 * SaveNew always inserts a full row, including times, notes, cost and the tax flag bit, and it
 * records the new LaborID.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A labor line of a call's service report (SCQReportLabor): hours at a rate, taxed when it has a tax flag.</summary>
    public class CoSCQReportLabor
    {
        public int LaborID = DG.DB.Utils.Basic.IDNull;
        public int TechnicianID = DG.DB.Utils.Basic.IDNull;
        public int ActivityCodeID = DG.DB.Utils.Basic.IDNull;
        public int TaxFlagID = DG.DB.Utils.Basic.IDNull;
        public double LaborHours;
        public currency LaborRate;
        public currency Amount;

        /// <summary>The line's amount is its hours at its rate.</summary>
        public void RecalcAmount()
        {
            // Rounded to cents. For example, 1.5 hours at 85.00 gives 127.50. Math.Round's default
            // rounds a midpoint to even, so 1.25 hours at 72.50 (90.625) gives 90.62.
            Amount = (currency)System.Math.Round(LaborHours * (double)LaborRate, 2);
        }

        #region Autotask import: labor of a new call
        /// <summary>
        /// These fields are written only by SaveNew. Save does not touch them.
        /// </summary>
        public System.DateTime DispatchDate = DG.DB.Utils.Basic.DateNull;
        public System.DateTime ArrivalDate = DG.DB.Utils.Basic.DateNull;
        public System.DateTime DepartureDate = DG.DB.Utils.Basic.DateNull;
        public string Remarks = "";
        public string Notes = "";
        public double ActualHours;
        /// <summary>The tax flag's bit (SHTaxFlags.TaxFlag) of TaxFlagID.</summary>
        public int TaxFlag;
        public currency OvertimeRate;
        /// <summary>The technician assisted the call's first technician.</summary>
        public bool Assist;
        /// <summary>What the labor cost (the technician's internal cost).</summary>
        public currency Cost;

        /// <summary>The activity code's default tax flag (PRActivityCodes.TaxFlagID).</summary>
        public int GetDefaultTaxFlagID(int iActivityCodeID)
        {
            // Reads the activity code's row directly, for callers to use when setting TaxFlagID.
            return Connection.GetSingleDBValueNZInt("TaxFlagID", "PRActivityCodes", "ActivityCodeID = " + iActivityCodeID);
        }

        /// <summary>Inserts the line of a new call with its times, notes and cost.</summary>
        internal void SaveNew(int iCallID)
        {
            // Always inserts, writing both TaxFlagID and its bit, and records the new row's ID in
            // LaborID.
            SQLStatement st = new SQLStatement("SCQReportLabor");
            st.addInt("CallID", iCallID);
            st.addID("TechnicianID", TechnicianID);
            st.addID("ActivityCodeID", ActivityCodeID);
            st.addID("TaxFlagID", TaxFlagID);
            st.addInt("TaxFlag", TaxFlag);
            st.addDouble("LaborHours", LaborHours);
            st.addDouble("ActualHours", ActualHours);
            st.addCurrency("LaborRate", LaborRate);
            st.addCurrency("OvertimeRate", OvertimeRate);
            st.addCurrency("Amount", Amount);
            st.addCurrency("Cost", Cost);
            st.addBool("Assist", Assist);
            st.addDateTime("DispatchDate", DispatchDate);
            st.addDateTime("ArrivalDate", ArrivalDate);
            st.addDateTime("DepartureDate", DepartureDate);
            st.addString("Remarks", Remarks);
            st.addString("Notes", Notes);
            LaborID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
        }
        #endregion

        internal void Save(int iCallID)
        {
            // An IDNull LaborID selects the INSERT and any other value selects the UPDATE. The
            // UPDATE writes only these six columns, so times, notes and cost keep their stored
            // values.
            SQLString sql = new SQLString(LaborID == DG.DB.Utils.Basic.IDNull
                ? "INSERT INTO SCQReportLabor (CallID, TechnicianID, ActivityCodeID, TaxFlagID, LaborHours, LaborRate, Amount) VALUES ([@CallID], [@TechnicianID], [@ActivityCodeID], [@TaxFlagID], [@LaborHours], [@LaborRate], [@Amount])"
                : "UPDATE SCQReportLabor SET TechnicianID = [@TechnicianID], ActivityCodeID = [@ActivityCodeID], TaxFlagID = [@TaxFlagID], LaborHours = [@LaborHours], LaborRate = [@LaborRate], Amount = [@Amount] WHERE LaborID = [@LaborID]");
            // Both parameters are added every time. The INSERT uses only CallID and the UPDATE
            // uses only LaborID.
            sql.addInt("CallID", iCallID);
            sql.addInt("LaborID", LaborID);
            sql.addID("TechnicianID", TechnicianID);
            sql.addID("ActivityCodeID", ActivityCodeID);
            sql.addID("TaxFlagID", TaxFlagID);
            sql.addDouble("LaborHours", LaborHours);
            sql.addCurrency("LaborRate", LaborRate);
            sql.addCurrency("Amount", Amount);
            Connection.Execute(sql);
        }
    }
}
