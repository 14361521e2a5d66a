using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>Helpers the posting screens share.</summary>
    public static class CoUtilities
    {
        /// <summary>
        /// The first batch number of the date (yyMMdd-nn, nn from 01) no row of sTable uses yet (its Batch column;
        /// sField is the table's key, which the check reads).
        /// </summary>
        public static string Co_GetNextBatchNumber(DateTime dtDate, string sField, string sTable)
        {
            for (int n = 1; ; n++)
            {
                string sBatch = dtDate.ToString("yyMMdd") + "-" + n.ToString("00");
                SQLString sql = new SQLString("SELECT COUNT(" + sField + ") FROM " + sTable + " WHERE Batch = [@Batch]");
                sql.addString("Batch", sBatch);
                if (Connection.GetSingleDBValueInt(sql) == 0)
                    return sBatch;
            }
        }
    }
}
