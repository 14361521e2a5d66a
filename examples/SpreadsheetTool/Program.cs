using System;
using System.IO;
using System.Linq;
using DG.Utils.COM;

namespace SpreadsheetTool
{
    /// <summary>
    /// What a workbook's macros do: open Excel with the workbook, CreateObject("fenreTec.SSI"), hand it Excel
    /// (ExcelAppInit), then call a tool by late binding, e.g. SSI.GetGLImportObj().Import; the workbook is saved.
    ///   SpreadsheetTool book.xlsx GetGLImportObj Import
    ///   SpreadsheetTool book.xlsx GetItemImportObj Import "Insert and Update Items"
    ///   SpreadsheetTool book.xlsx ExcelRefresh "Sheet name"
    ///   SpreadsheetTool book.xlsx sample          (writes a workbook to try: a "GL Import" sheet, a "Customers" list)
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("SpreadsheetTool <workbook.xlsx> (sample | ExcelRefresh <sheet> | <GetXxxObj> <method> [arguments])");
                return 2;
            }
            DGLateBoundComObject objExcel = new DGLateBoundComObject("Excel.Application");
            DGLateBoundComObject objBooks = objExcel.GetPropertyObject("Workbooks");
            if (args[1] == "sample")
            {
                DGLateBoundComObject objWs = new DGLateBoundComObject(new DGLateBoundComObject(objBooks.InvokeMethod("Add")).GetProperty("ActiveSheet"));
                objWs.SetProperty("Name", "GL Import");
                object[][] aRows = {
                    new object[] { "Date", "Reference", "Account", "Description", "Debit", "Credit" },
                    new object[] { new DateTime(2026, 3, 1), "JE-1", "1000", "Cash sale", 100.0, null },
                    new object[] { new DateTime(2026, 3, 1), "JE-1", "4000", "Cash sale", null, 100.0 } };
                for (int r = 0; r < aRows.Length; r++)
                    for (int c = 0; c < aRows[r].Length; c++)
                        objWs.GetPropertyObject("Cells").GetPropertyObject("Item", r + 1, c + 1).SetProperty("Value", aRows[r][c]);
                // A sheet a list was exported to: the query behind it is kept with the sheet, for ExcelRefresh.
                DGLateBoundComObject objList = new DGLateBoundComObject(objExcel.GetPropertyObject("ActiveWorkbook").GetPropertyObject("Worksheets").InvokeMethod("Add"));
                objList.SetProperty("Name", "Customers");
                objList.GetPropertyObject("CustomProperties").InvokeMethod("Add", "Query", "SELECT CustomerNumber, CustomerName FROM ARCustomers");
                objList.GetPropertyObject("CustomProperties").InvokeMethod("Add", "Title", "Customers");
                objExcel.GetPropertyObject("ActiveWorkbook").InvokeMethod("SaveAs", Path.GetFullPath(args[0]));
                Console.WriteLine("Wrote " + args[0]);
                return 0;
            }
            DGLateBoundComObject objWb = new DGLateBoundComObject(objBooks.InvokeMethod("Open", Path.GetFullPath(args[0])));

            // CreateObject("fenreTec.SSI"): COM registration (regasm) names the class by its full type name.
            DGLateBoundComObject objSSI = new DGLateBoundComObject(Activator.CreateInstance("fenreTec", "fenreTec.SSI").Unwrap());
            objSSI.InvokeMethod("ExcelAppInit", objExcel.InternalObject);
            try
            {
                if (args[1] == "ExcelRefresh")
                {
                    DGLateBoundComObject objWs = objWb.GetPropertyObject("Worksheets").GetPropertyObject("Item", args[2]);
                    objWs.InvokeMethod("Activate");
                    objSSI.InvokeMethod("ExcelRefresh", objExcel.InternalObject, objWs.InternalObject);
                }
                else
                {
                    DGLateBoundComObject objTool = new DGLateBoundComObject(objSSI.InvokeMethod(args[1]));
                    object oResult = objTool.InvokeMethod(args[2], args.Skip(3).Select(Argument).ToArray());
                    if (oResult != null) Console.WriteLine(oResult is string[] ? string.Join(Environment.NewLine, (string[])oResult) : Convert.ToString(oResult));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            objWb.InvokeMethod("Save");
            Console.WriteLine("Saved " + args[0]);
            return 0;
        }

        /// <summary>An argument as the macro would pass it: true/false, whole numbers and dates (yyyy-MM-dd) typed, the rest text.</summary>
        private static object Argument(string s)
        {
            bool b;
            int i;
            DateTime dt;
            if (bool.TryParse(s, out b)) return b;
            if (int.TryParse(s, out i)) return i;
            if (DateTime.TryParseExact(s, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt)) return dt;
            return s;
        }
    }
}
