using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace DG.Utils.COM
{
    /// <summary>
    /// Lists exported to Microsoft Excel (through late binding). The sheet keeps, as custom
    /// properties, where its data came from (AppSource, DialogType, Query, FilterState,
    /// AdditionalWhere, Title, FilterName), so that it can be refreshed from the database later.
    /// </summary>
    public static class Excel
    {
        private const string PROGID = "Excel.Application";
        private static readonly string[] CONFIG_KEYS = { "AppSource", "DialogType", "Query", "FilterState", "AdditionalWhere", "Title", "FilterName" };

        /// <summary>
        /// Opens a new workbook in Excel holding dt (its first columns headed by colColumns, when
        /// given) under the title sName, remembers the query behind it, and shows Excel.
        /// </summary>
        public static void ExportSQLCommandToExcel(string sAppSource, string sDialogType, string sQuery, string sFilterState,
                                                   string sAdditionalWhere, string sName, DataTable dt, List<string> colColumns,
                                                   string sFilterName)
        {
            DGLateBoundComObject objExcel = new DGLateBoundComObject(PROGID);
            if (objExcel.InternalObject == null)
                throw new DG.Exceptions.InformationalException("Microsoft Excel is not available on this computer.");
            DGLateBoundComObject objWb = new DGLateBoundComObject(objExcel.GetPropertyObject("Workbooks").InvokeMethod("Add"));
            DGLateBoundComObject objWs = objWb.GetPropertyObject("ActiveSheet");

            ExportDataToExcelWorksheet(objExcel, objWb, objWs, dt, sName, colColumns);

            DGLateBoundComObject objProps = objWs.GetPropertyObject("CustomProperties");
            string[] asValues = { sAppSource, sDialogType, sQuery, sFilterState, sAdditionalWhere, sName, sFilterName };
            for (int i = 0; i < CONFIG_KEYS.Length; i++)
                objProps.InvokeMethod("Add", CONFIG_KEYS[i], asValues[i] ?? string.Empty);

            objExcel.SetProperty("Visible", true);
        }

        /// <summary>
        /// Where the data of Excel's active sheet came from (the values ExportSQLCommandToExcel kept);
        /// every key is there, empty when the sheet does not hold it.
        /// </summary>
        public static Dictionary<string, string> GetDataConfigFromActiveExcelWorksheet(DGLateBoundComObject objExcel)
        {
            Dictionary<string, string> dct = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string sKey in CONFIG_KEYS)
                dct[sKey] = string.Empty;
            DGLateBoundComObject objProps = objExcel.GetPropertyObject("ActiveSheet").GetPropertyObject("CustomProperties");
            int iCount = Convert.ToInt32(objProps.GetProperty("Count"));
            for (int i = 1; i <= iCount; i++)
            {
                DGLateBoundComObject objProp = objProps.GetPropertyObject("Item", i);
                dct[Convert.ToString(objProp.GetProperty("Name"))] = Convert.ToString(objProp.GetProperty("Value"));
            }
            return dct;
        }

        /// <summary>
        /// Replaces the contents of the sheet objWs with dt: the column names in the first row, the
        /// records below. colColumns (null for all, named as in the table) heads the table's columns
        /// in their order, as a list shows them. The sheet is named after sTitle.
        /// </summary>
        public static void ExportDataToExcelWorksheet(DGLateBoundComObject objExcel, DGLateBoundComObject objWb, DGLateBoundComObject objWs,
                                                      DataTable dt, string sTitle, List<string> colColumns)
        {
            int iCols = colColumns == null ? dt.Columns.Count : Math.Min(colColumns.Count, dt.Columns.Count);

            DGLateBoundComObject objCells = objWs.GetPropertyObject("Cells");
            objCells.InvokeMethod("Clear");
            if (!string.IsNullOrEmpty(sTitle))
                objWs.SetProperty("Name", SheetName(sTitle));

            for (int c = 0; c < iCols; c++)
                objCells.GetPropertyObject("Item", 1, c + 1).SetProperty("Value", colColumns == null ? dt.Columns[c].ColumnName : colColumns[c]);
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                for (int c = 0; c < iCols; c++)
                {
                    object o = dt.Rows[r][c];
                    objCells.GetPropertyObject("Item", r + 2, c + 1).SetProperty("Value", o is DBNull ? null : o);
                }
            }
        }

        /// <summary>sTitle as Excel allows a sheet name: at most 31 characters, without : \ / ? * [ ].</summary>
        private static string SheetName(string sTitle)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in sTitle)
                if (":\\/?*[]".IndexOf(ch) < 0)
                    sb.Append(ch);
            string s = sb.ToString().Trim();
            return s.Length > 31 ? s.Substring(0, 31) : s;
        }
    }
}
