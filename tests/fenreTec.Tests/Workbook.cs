using System;
using DG.DB;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fenreTec.Tests
{
    /// <summary>What a workbook does: Excel (the stand-in) with a sheet of rows, fenreTec.SSI created and handed Excel.</summary>
    internal class Workbook
    {
        internal readonly ExcelStandIn.Application Excel = new ExcelStandIn.Application();
        internal readonly SSI SSI = new SSI();

        static Workbook()
        {
            Connection.OpenConnection();
        }

        internal Workbook()
        {
            // A workbook must exist before ExcelAppInit runs, and Sheet adds its worksheets to
            // that active workbook.
            Excel.Workbooks.Add();
            SSI.ExcelAppInit(Excel);
        }

        /// <summary>A sheet named sName holding the rows (the first row the headers).</summary>
        internal ExcelStandIn.Worksheet Sheet(string sName, params object[][] aRows)
        {
            ExcelStandIn.Worksheet ws = Excel.ActiveWorkbook.Worksheets.Add();
            ws.Name = sName;
            // Cells are 1-based, so aRows[0][0] lands in cell (1, 1) and the header row becomes
            // row 1.
            for (int r = 0; r < aRows.Length; r++)
                for (int c = 0; c < aRows[r].Length; c++)
                    ws.Cells[r + 1, c + 1].Value = aRows[r][c];
            return ws;
        }

        internal static object Cell(ExcelStandIn.Worksheet ws, int r, int c)
        {
            return ws.Cells[r, c].Value;
        }

        internal static void Exec(string sSQL, params object[] aValues)
        {
            SQLString sql = new SQLString(sSQL);
            // Each value is bound under the name p0, p1 and so on, matching the [@p0] placeholders
            // in the SQL.
            for (int i = 0; i < aValues.Length; i++) DG.SSLib.SheetImportExportBase.AddValue(sql, "p" + i, aValues[i]);
            Connection.ExecuteSQLString(sql);
        }

        internal static object Value(string sSQL, params object[] aValues)
        {
            SQLString sql = new SQLString(sSQL);
            for (int i = 0; i < aValues.Length; i++) DG.SSLib.SheetImportExportBase.AddValue(sql, "p" + i, aValues[i]);
            return Connection.GetSingleDBValue(sql);
        }
    }
}
