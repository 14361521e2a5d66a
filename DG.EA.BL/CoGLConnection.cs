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
        private readonly CoGLBranches _branches = new CoGLBranches();
        /// <summary>The branches.</summary>
        public CoGLBranches Branches { get { return _branches; } }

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

        /// <summary>The posting periods of a year ("01", "02", ...: the last two digits of the GLPeriods numbers); the twelve months when no period is defined.</summary>
        public DG.Utils.CoStrings GetPostPeriods()
        {
            DG.Utils.CoStrings colPeriods = new DG.Utils.CoStrings();
            Results rs = null;
            try
            {
                if (Connection.GetResults("SELECT DISTINCT MOD(Period, 100) AS PeriodNo FROM GLPeriods ORDER BY 1", out rs))
                    for (; rs.HasMoreRecords(); rs.MoveNext())
                        colPeriods.Add(rs.FieldValueInt(0).ToString("00"));
            }
            finally { Connection.CloseResults(rs); }
            if (colPeriods.Count == 0)
                for (int i = 1; i <= 12; i++)
                    colPeriods.Add(i.ToString("00"));
            return colPeriods;
        }

        private readonly CoGLDivisions _divisions = new CoGLDivisions();
        /// <summary>The company's divisions.</summary>
        public CoGLDivisions Divisions { get { return _divisions; } }

        private readonly CoGLBalanceSheetGroups _balanceSheetGroups = new CoGLBalanceSheetGroups();
        /// <summary>The balance sheet groups of branch and division pairs.</summary>
        public CoGLBalanceSheetGroups BalanceSheetGroups { get { return _balanceSheetGroups; } }
    }
}
