/*
 * Wraps one late-bound Excel worksheet so the import and export code can read and write cells by
 * 1-based row and column. Every cell access goes through Cell, which fetches the Cells collection
 * and its Item anew each time, so nothing about the sheet is cached. GetHeaders and LastRow set
 * the table shape the other readers rely on: headers run left to right to the first empty cell,
 * and data runs down to the first row that is blank across the checked columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Utils.COM;

namespace DG.SSLib.Excel
{
    /// <summary>One sheet of the workbook: cells by row and column (1-based), a header row at the top.</summary>
    public class Worksheet
    {
        private readonly DGLateBoundComObject _ws;

        public Worksheet(DGLateBoundComObject ws)
        {
            _ws = ws;
        }

        public DGLateBoundComObject ComObject { get { return _ws; } }

        public string Name { get { return Convert.ToString(_ws.GetProperty("Name")); } }

        private DGLateBoundComObject Cell(int iRow, int iCol)
        {
            return _ws.GetPropertyObject("Cells").GetPropertyObject("Item", iRow, iCol);
        }

        public object GetValue(int iRow, int iCol)
        {
            return Cell(iRow, iCol).GetProperty("Value");
        }

        public void SetValue(int iRow, int iCol, object oValue)
        {
            // DBNull from database rows is written as null, so the cell ends up empty.
            Cell(iRow, iCol).SetProperty("Value", oValue is DBNull ? null : oValue);
        }

        /// <summary>The cell as text, trimmed ("" for empty); whole numbers without decimals.</summary>
        public string GetText(int iRow, int iCol)
        {
            return ToText(GetValue(iRow, iCol));
        }

        /// <summary>
        /// Doubles keep up to ten decimals in invariant culture, so 12.0 becomes "12" and 3.50
        /// becomes "3.5". Dates become yyyy-MM-dd. Other values are converted and trimmed, and null
        /// or DBNull give "".
        /// </summary>
        public static string ToText(object o)
        {
            if (o == null || o is DBNull) return string.Empty;
            if (o is double) return ((double)o).ToString("0.##########", CultureInfo.InvariantCulture);
            if (o is DateTime) return ((DateTime)o).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return Convert.ToString(o, CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>The names in the header row, left to right up to the first empty cell.</summary>
        public List<string> GetHeaders(int iHeaderRow)
        {
            List<string> lst = new List<string>();
            // The loop has no upper bound and ends only at an empty header cell, so a blank column
            // hides every header to its right.
            for (int c = 1; ; c++)
            {
                string s = GetText(iHeaderRow, c);
                if (s.Length == 0) break;
                lst.Add(s);
            }
            return lst;
        }

        /// <summary>The last row below iFromRow that has a value in any of the first iCols columns.</summary>
        public int LastRow(int iFromRow, int iCols)
        {
            // Starts one row above iFromRow so that an empty first row yields iFromRow - 1 and
            // loops over the result do nothing. For iFromRow 2, with rows 2 to 4 filled and row 5
            // blank, the result is 4.
            int iLast = iFromRow - 1;
            for (int r = iFromRow; ; r++)
            {
                bool bAny = false;
                // A row counts as filled when any of its first iCols cells has text, and the inner
                // loop stops at the first such cell.
                for (int c = 1; c <= iCols && !bAny; c++)
                    bAny = GetText(r, c).Length > 0;
                if (!bAny) break;
                iLast = r;
            }
            return iLast;
        }

        /// <summary>Empties the rows from iFromRow down (all of the sheet for 1).</summary>
        public void ClearRows(int iFromRow)
        {
            // Row 1 or below clears the whole sheet, formats included, in one call.
            if (iFromRow <= 1)
            {
                _ws.GetPropertyObject("Cells").InvokeMethod("Clear");
                return;
            }
            // One column past the last header is cleared too, so with three headers columns 1 to 4
            // are emptied. The rows end where LastRow finds its first blank row, so rows below
            // such a gap stay.
            int iCols = Math.Max(GetHeaders(1).Count + 1, 1);
            int iLast = LastRow(iFromRow, iCols);
            for (int r = iFromRow; r <= iLast; r++)
                for (int c = 1; c <= iCols; c++)
                    Cell(r, c).InvokeMethod("Clear");
        }

        public void Activate()
        {
            _ws.InvokeMethod("Activate");
        }

        public void SetColumnHidden(int iCol, bool bHidden)
        {
            _ws.GetPropertyObject("Columns").GetPropertyObject("Item", iCol).SetProperty("Hidden", bHidden);
        }

        public void UnhideAll()
        {
            _ws.GetPropertyObject("Columns").SetProperty("Hidden", false);
        }

        public void Select(int iRow, int iCol)
        {
            Cell(iRow, iCol).InvokeMethod("Select");
        }

        /// <summary>A value the workbook keeps with the sheet (its custom property sName); "" when it has none.</summary>
        public string GetSheetProperty(string sName)
        {
            DGLateBoundComObject objProps = _ws.GetPropertyObject("CustomProperties");
            int iCount = Convert.ToInt32(objProps.GetProperty("Count"));
            // CustomProperties is indexed from 1, names match ignoring case, and the first match
            // wins.
            for (int i = 1; i <= iCount; i++)
            {
                DGLateBoundComObject objProp = objProps.GetPropertyObject("Item", i);
                if (string.Equals(Convert.ToString(objProp.GetProperty("Name")), sName, StringComparison.OrdinalIgnoreCase))
                    return Convert.ToString(objProp.GetProperty("Value"));
            }
            return string.Empty;
        }

        public void SetSheetProperty(string sName, string sValue)
        {
            DGLateBoundComObject objProps = _ws.GetPropertyObject("CustomProperties");
            int iCount = Convert.ToInt32(objProps.GetProperty("Count"));
            for (int i = 1; i <= iCount; i++)
            {
                DGLateBoundComObject objProp = objProps.GetPropertyObject("Item", i);
                if (string.Equals(Convert.ToString(objProp.GetProperty("Name")), sName, StringComparison.OrdinalIgnoreCase))
                {
                    objProp.SetProperty("Value", sValue);
                    return;
                }
            }
            // There is no property by that name yet, so one is added with the value.
            objProps.InvokeMethod("Add", sName, sValue);
        }

        /// <summary>The values of the rows from iFromRow down to the first empty one, iCols columns each.</summary>
        public List<object[]> ReadRows(int iFromRow, int iCols)
        {
            List<object[]> lst = new List<object[]>();
            int iLast = LastRow(iFromRow, iCols);
            for (int r = iFromRow; r <= iLast; r++)
            {
                // Array index c holds sheet column c + 1.
                object[] a = new object[iCols];
                for (int c = 0; c < iCols; c++) a[c] = GetValue(r, c + 1);
                lst.Add(a);
            }
            return lst;
        }

        public void WriteRows(int iFromRow, List<object[]> lstRows)
        {
            // List row r goes to sheet row iFromRow + r, and each row writes only as many columns
            // as its array holds.
            for (int r = 0; r < lstRows.Count; r++)
                for (int c = 0; c < lstRows[r].Length; c++)
                    SetValue(iFromRow + r, c + 1, lstRows[r][c]);
        }
    }
}
