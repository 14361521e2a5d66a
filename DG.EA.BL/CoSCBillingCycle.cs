using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A billing cycle (SCBillingCycles): a length of years, months and days that billing and accrual dates step by.</summary>
    public class CoSCBillingCycle
    {
        private int _iID = DG.DB.Utils.Basic.IDNull;
        public string Description = "";
        public int Years;
        public int Months;
        public int Days;

        public int ID { get { return _iID; } }

        public void Load(int iBillingCycleID)
        {
            SQLString sql = new SQLString("SELECT BillingCycleID, Description, Years, Months, Days FROM SCBillingCycles WHERE BillingCycleID = [@ID]");
            sql.addInt("@ID", iBillingCycleID);
            Results rs = null;
            try
            {
                if (!Connection.GetResults(sql, out rs) || !rs.HasMoreRecords())
                    throw new DG.Exceptions.GeneralException("Billing cycle " + iBillingCycleID + " does not exist.");
                _iID = rs.FieldValueInt("BillingCycleID");
                Description = rs.NZFieldValueString("Description");
                Years = rs.NZFieldValueInt("Years");
                Months = rs.NZFieldValueInt("Months");
                Days = rs.NZFieldValueInt("Days");
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>The cycle's length in whole months (years count twelve); days are not counted.</summary>
        public int NumberOfMonths()
        {
            return Years * 12 + Months;
        }

        /// <summary>The cycle's code (SCBillingCycles.BillingCycle), as lists show it.</summary>
        public string BillingCycle
        {
            get
            {
                SQLString sql = new SQLString("SELECT BillingCycle FROM SCBillingCycles WHERE BillingCycleID = [@ID]");
                sql.addInt("@ID", _iID);
                return _iID > 0 ? Connection.GetSingleDBValueNZString(sql) : "";
            }
        }

        /// <summary>The date iCount cycles after dtFrom; an empty date stays empty.</summary>
        public DateTime AddCycleCount(DateTime dtFrom, int iCount)
        {
            DateTime dtResult = dtFrom;
            for (int i = 0; i < iCount; i++)
                dtResult = AddCycle(dtResult);
            return dtResult;
        }

        /// <summary>The date one cycle after dtFrom; an empty date stays empty.</summary>
        public DateTime AddCycle(DateTime dtFrom)
        {
            if (DG.DB.Utils.Basic.IsDateNull(dtFrom))
                return dtFrom;
            return dtFrom.AddMonths(NumberOfMonths()).AddDays(Days);
        }
    }
}
