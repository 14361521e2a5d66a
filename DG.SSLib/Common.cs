using System;
using System.Data;
using DG.DB;
using DG.SSLib.Excel;

namespace DG.SSLib
{
    /// <summary>What every tool shares: clearing a sheet, writing a query's rows into one, running a query.</summary>
    public static class Common
    {
        /// <summary>Empties the data rows (below the header row) of the active sheet.</summary>
        public static void ClearSheet()
        {
            Application.ActiveSheet.ClearRows(2);
        }

        /// <summary>Empties the data rows of the sheet named sSheetName.</summary>
        public static void ClearSheet(string sSheetName)
        {
            Application.GetSheet(sSheetName).ClearRows(2);
        }

        /// <summary>Writes obj's rows into its sheet (which must exist), headers at (iRow, iCol) (1,1 for -1).</summary>
        public static void Export(ISheetExport obj, int iRow, int iCol)
        {
            WriteTable(Application.GetSheet(obj.SheetName), GetDataTable(obj.GetExportQuery()), iRow, iCol);
        }

        /// <summary>
        /// As Export(obj, iRow, iCol); bAddSheet adds obj's sheet to the workbook when it lacks it, bActivate makes the
        /// sheet the active one afterwards.
        /// </summary>
        public static void Export(ISheetExport obj, bool bAddSheet, bool bActivate, int iRow, int iCol)
        {
            Worksheet ws = bAddSheet ? Application.GetOrAddSheet(obj.SheetName) : Application.GetSheet(obj.SheetName);
            WriteTable(ws, GetDataTable(obj.GetExportQuery()), iRow, iCol);
            if (bActivate) ws.Activate();
        }

        /// <summary>Replaces the sheet's contents with dt: the column names, then the rows.</summary>
        public static void WriteTable(Worksheet ws, DataTable dt, int iRow, int iCol)
        {
            if (iRow < 1) iRow = 1;
            if (iCol < 1) iCol = 1;
            ws.ClearRows(iRow);
            for (int c = 0; c < dt.Columns.Count; c++)
                ws.SetValue(iRow, iCol + c, dt.Columns[c].ColumnName);
            for (int r = 0; r < dt.Rows.Count; r++)
                for (int c = 0; c < dt.Columns.Count; c++)
                    ws.SetValue(iRow + 1 + r, iCol + c, dt.Rows[r][c]);
        }

        /// <summary>
        /// The query behind a list exported to Excel: its SELECT ... FROM, the list filter's condition (kept as the
        /// filter's state XML, read with the list dialog's filter set) and the list's own extra condition.
        /// </summary>
        public static string GetQuery(string sAppSource, string sDialogType, string sQuery, string sFilterState, string sAdditionalWhere)
        {
            if (string.IsNullOrEmpty(sQuery)) return string.Empty;
            string sWhere = string.Empty;
            if (!string.IsNullOrEmpty(sFilterState) && !string.IsNullOrEmpty(sDialogType))
            {
                DG.DB.Utils.ControlBL.CoListDialogFilterSet oFilterSet = new DG.DB.Utils.ControlBL.CoListDialogFilterSet();
                oFilterSet.Load(sDialogType);
                bool bFromEx;
                sWhere = oFilterSet.CreateWhereStatementFromXML(sFilterState, out bFromEx);
            }
            string sExtra = (sAdditionalWhere ?? string.Empty).Trim();
            if (sExtra.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase)) sExtra = sExtra.Substring(6);
            if (sExtra.StartsWith("AND ", StringComparison.OrdinalIgnoreCase)) sExtra = sExtra.Substring(4);
            if (sExtra.Length > 0) sWhere = sWhere.Length > 0 ? "(" + sWhere + ") AND (" + sExtra + ")" : sExtra;
            return sQuery + (sWhere.Length > 0 ? " WHERE " + sWhere : string.Empty);
        }

        /// <summary>The rows of a query (null when it returns no result set).</summary>
        public static DataTable GetDataTable(string sSQL)
        {
            Results rs;
            Connection.GetResults(sSQL, out rs);
            DataSet ds = rs._InternalRs;
            Connection.CloseResults(rs);
            return ds.Tables.Count == 0 ? null : ds.Tables[0];
        }

        public static DataTable GetDataTable(SQLString sql)
        {
            Results rs;
            Connection.ExecuteSQLStringWithRs(sql, out rs);
            DataSet ds = rs._InternalRs;
            Connection.CloseResults(rs);
            return ds.Tables.Count == 0 ? null : ds.Tables[0];
        }
    }
}
