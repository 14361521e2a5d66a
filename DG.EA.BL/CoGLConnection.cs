using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// General ledger operations of CoConnection.Instance.GL. Periods are numbered yyyyMM and kept in
    /// GLPeriods; the post period is the first period not closed.
    /// </summary>
    public class CoGLConnection
    {
        /// <summary>The first open period; the current month when no period is defined.</summary>
        public int GetPostPeriod()
        {
            object o = Connection.GetSingleDBValue("SELECT MIN(Period) FROM GLPeriods WHERE Closed = 0");
            if (o == null || o == DBNull.Value)
                return DateToPeriod(DG.DB.Utils.General.GetServerDate());
            return Convert.ToInt32(o);
        }

        /// <summary>The period holding the date (GLPeriods, else its month); the post period when the date is empty.</summary>
        public int MakeDatePeriod(int iPostPeriod, DateTime dtDate)
        {
            if (DG.DB.Utils.Basic.IsDateNull(dtDate))
                return iPostPeriod;
            SQLString sql = new SQLString("SELECT Period FROM GLPeriods WHERE [@Date] BETWEEN StartDate AND EndDate");
            sql.addDate("Date", dtDate);
            object o = Connection.GetSingleDBValue(sql);
            return (o == null || o == DBNull.Value) ? DateToPeriod(dtDate) : Convert.ToInt32(o);
        }

        /// <summary>Nothing is posted into a period before the post period: an earlier date period posts into the post period.</summary>
        public int MakePostPeriod(int iPostPeriod, int iDatePeriod)
        {
            return iDatePeriod < iPostPeriod ? iPostPeriod : iDatePeriod;
        }

        public int MakePostPeriod(CoGLPeriod oPostPeriod, int iDatePeriod)
        {
            return MakePostPeriod(oPostPeriod.Period, iDatePeriod);
        }

        internal static int DateToPeriod(DateTime dt) { return dt.Year * 100 + dt.Month; }
    }
}
