// Stands in for Microsoft Excel's COM server (ProgID "Excel.Application"), which the client reaches by
// late binding to export lists. Only the members the client calls exist. Workbooks are kept in memory;
// when the application is made visible (where Excel would show them) each workbook is written as a
// SpreadsheetML file (which Excel opens) to the folder named by the setting "ExcelStandInFolder"
// (default: the temp folder), and its path is in Workbook.FullName.
// Workbooks.Open reads a real .xlsx file (every sheet) and Save/SaveAs write one back (through ClosedXML),
// for the spreadsheet tools (fenreTec) that a workbook runs on its own sheets.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace ExcelStandIn
{
    /// <summary>
    /// An in-memory object model of workbooks, sheets, cells, columns and custom properties,
    /// reached through the ProgId Excel.Application. Workbooks keeps its Workbook objects in order,
    /// each Workbook owns its Sheets, and each Worksheet keeps every cell value in one dictionary
    /// keyed by the row shifted left 20 bits plus the column, which all Range objects of that sheet
    /// read and write. Save, and setting Visible to true, write each workbook as .xlsx with every
    /// sheet when its name ends in .xlsx, or otherwise as SpreadsheetML holding only the active
    /// sheet.
    /// </summary>
    [ProgId("Excel.Application")]
    [ComVisible(true)]
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }

        public Worksheet ActiveSheet
        {
            get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; }
        }

        /// <summary>The workbook last added or opened.</summary>
        public Workbook ActiveWorkbook
        {
            get { return Workbooks.Count == 0 ? null : Workbooks[Workbooks.Count]; }
        }

        /// <summary>The cell last selected on the active sheet (A1 when none).</summary>
        public Range ActiveCell
        {
            get { return ActiveSheet == null ? null : ActiveSheet.SelectedCell ?? ActiveSheet.Cells[1, 1]; }
        }

        /// <summary>The mouse pointer (xlDefault -4143, xlWait 2, ...); kept only.</summary>
        public int Cursor { get; set; } = -4143;

        private bool _bVisible;

        /// <summary>Setting true "shows" the workbooks: each is written to its file.</summary>
        public bool Visible
        {
            get { return _bVisible; }
            set
            {
                _bVisible = value;
                if (value)
                {
                    foreach (Workbook wb in Workbooks.All)
                    {
                        wb.Save();
                    }
                }
            }
        }

        public static string OutputFolder
        {
            get
            {
                string s = ConfigurationManager.AppSettings["ExcelStandInFolder"];
                if (string.IsNullOrEmpty(s)) s = System.Environment.GetEnvironmentVariable("EXCEL_STANDIN_FOLDER");
                return string.IsNullOrEmpty(s) ? Path.GetTempPath() : s;
            }
        }
    }

    public class Workbooks
    {
        private readonly List<Workbook> _col = new List<Workbook>();

        internal IEnumerable<Workbook> All { get { return _col; } }

        public int Count { get { return _col.Count; } }

        /// <summary>1-based, as Excel's collections are.</summary>
        public Workbook this[int i] { get { return _col[i - 1]; } }

        public Workbook Add()
        {
            Workbook wb = new Workbook();
            _col.Add(wb);
            return wb;
        }

        /// <summary>Opens an .xlsx file: every sheet with its cell values; the first sheet is active.</summary>
        public Workbook Open(string sFileName)
        {
            Workbook wb = new Workbook(sFileName);
            _col.Add(wb);
            return wb;
        }
    }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new Sheets(this);
            ActiveSheet = Worksheets.Add();
        }

        internal Workbook(string sFileName)
        {
            Worksheets = new Sheets(this);
            FullName = Path.GetFullPath(sFileName);
            using (ClosedXML.Excel.XLWorkbook xl = new ClosedXML.Excel.XLWorkbook(FullName))
            {
                foreach (ClosedXML.Excel.IXLWorksheet xs in xl.Worksheets)
                {
                    Worksheet ws = Worksheets.Add();
                    ws.Name = xs.Name;
                    // Only cell values are copied, so the formulas and formatting of the opened
                    // file are lost, and saving writes back values where Excel would keep the
                    // formulas.
                    foreach (ClosedXML.Excel.IXLCell c in xs.CellsUsed())
                    {
                        object o = c.Value;
                        if (o is string && (string)o == "") continue;
                        ws.Cells[c.Address.RowNumber, c.Address.ColumnNumber].Value = o;
                    }
                }
                // A sheet's custom properties are kept in the file as workbook properties named "sheet!name".
                foreach (ClosedXML.Excel.IXLCustomProperty p in xl.CustomProperties)
                {
                    int i = p.Name.LastIndexOf('!');
                    Worksheet ws = i < 0 ? null : new List<Worksheet>(Worksheets.All).Find(w => w.Name == p.Name.Substring(0, i));
                    if (ws != null) ws.CustomProperties.Add(p.Name.Substring(i + 1), Convert.ToString(p.Value));
                }
            }
            ActiveSheet = Worksheets.Count == 0 ? Worksheets.Add() : Worksheets[1];
        }

        public Worksheet ActiveSheet { get; internal set; }

        public Sheets Worksheets { get; private set; }

        /// <summary>The file the workbook was written to ("" until written).</summary>
        public string FullName { get; private set; } = string.Empty;

        public void Save()
        {
            if (FullName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                SaveAs(FullName);
                return;
            }
            if (FullName == "")
            {
                Directory.CreateDirectory(Application.OutputFolder);
                FullName = Path.Combine(Application.OutputFolder, (ActiveSheet.Name == "" ? "Sheet1" : ActiveSheet.Name).Replace(' ', '_') +
                    "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml");
            }
            SaveAs(FullName);
        }

        /// <summary>Writes the workbook as SpreadsheetML (XML Spreadsheet 2003).</summary>
        public void SaveAs(string sFileName)
        {
            FullName = sFileName;
            if (sFileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                SaveXlsx(sFileName);
                return;
            }
            // Excel's SaveAs writes the whole workbook, but this branch writes only the active
            // sheet, with that sheet's custom properties as document properties.
            const string NS = "urn:schemas-microsoft-com:office:spreadsheet";
            using (XmlWriter w = XmlWriter.Create(sFileName, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", NS);
                w.WriteAttributeString("xmlns", "ss", null, NS);
                w.WriteStartElement("DocumentProperties", "urn:schemas-microsoft-com:office:office");
                foreach (CustomProperty p in ActiveSheet.CustomProperties.All)
                {
                    w.WriteElementString(XmlConvert.EncodeLocalName(p.Name), "urn:schemas-microsoft-com:office:office", Convert.ToString(p.Value));
                }
                w.WriteEndElement();
                w.WriteStartElement("Worksheet", NS);
                w.WriteAttributeString("ss", "Name", NS, ActiveSheet.Name == "" ? "Sheet1" : ActiveSheet.Name);
                w.WriteStartElement("Table", NS);
                Range cells = ActiveSheet.Cells;
                for (int r = 1; r <= cells.MaxRow; r++)
                {
                    w.WriteStartElement("Row", NS);
                    for (int c = 1; c <= cells.MaxColumn; c++)
                    {
                        object o = cells.ValueAt(r, c);
                        w.WriteStartElement("Cell", NS);
                        w.WriteStartElement("Data", NS);
                        bool bNumber = o is int || o is long || o is short || o is decimal || o is double || o is float || o is byte;
                        w.WriteAttributeString("ss", "Type", NS, bNumber ? "Number" : o is DateTime ? "DateTime" : o is bool ? "Boolean" : "String");
                        w.WriteString(o == null ? "" : o is DateTime ? ((DateTime)o).ToString("yyyy-MM-ddTHH:mm:ss") :
                            o is bool ? ((bool)o ? "1" : "0") : Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture));
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        /// <summary>Writes every sheet to an .xlsx file.</summary>
        private void SaveXlsx(string sFileName)
        {
            using (ClosedXML.Excel.XLWorkbook xl = new ClosedXML.Excel.XLWorkbook())
            {
                foreach (Worksheet ws in Worksheets.All)
                {
                    ClosedXML.Excel.IXLWorksheet xs = xl.Worksheets.Add(ws.Name == "" ? "Sheet1" : ws.Name);
                    foreach (CustomProperty p in ws.CustomProperties.All)
                        xl.CustomProperties.Add(xs.Name + "!" + p.Name, Convert.ToString(p.Value));
                    foreach (KeyValuePair<long, object> kv in ws.Values)
                    {
                        ClosedXML.Excel.IXLCell c = xs.Cell((int)(kv.Key >> 20), (int)(kv.Key & 0xFFFFF));
                        object o = kv.Value;
                        if (o is DateTime) c.Value = (DateTime)o;
                        else if (o is bool) c.Value = (bool)o;
                        else if (o is string) c.Value = (string)o;
                        else if (o is IConvertible) c.Value = Convert.ToDouble(o, System.Globalization.CultureInfo.InvariantCulture);
                        else c.Value = Convert.ToString(o);
                    }
                }
                xl.SaveAs(sFileName);
            }
        }

        /// <summary>
        /// Unlike Excel, the empty body neither removes nor discards the workbook, so it stays in
        /// Workbooks, can remain ActiveWorkbook, and is written again when Visible is set to true.
        /// </summary>
        public void Close()
        {
        }
    }

    /// <summary>The sheets of a workbook: 1-based, or by name.</summary>
    public class Sheets
    {
        private readonly Workbook _wb;
        private readonly List<Worksheet> _col = new List<Worksheet>();

        internal Sheets(Workbook wb) { _wb = wb; }

        internal IEnumerable<Worksheet> All { get { return _col; } }

        public int Count { get { return _col.Count; } }

        /// <summary>As Excel, an unknown name or index fails.</summary>
        public Worksheet this[object oIndex]
        {
            get
            {
                if (oIndex is string)
                {
                    Worksheet ws = _col.Find(w => string.Equals(w.Name, (string)oIndex, StringComparison.OrdinalIgnoreCase));
                    if (ws == null) throw new ArgumentException("Subscript out of range: no sheet " + oIndex);
                    return ws;
                }
                return _col[Convert.ToInt32(oIndex) - 1];
            }
        }

        /// <summary>A new empty sheet, named SheetN, made the active one.</summary>
        public Worksheet Add()
        {
            Worksheet ws = new Worksheet { Parent = _wb };
            int n = _col.Count + 1;
            while (_col.Exists(w => w.Name == "Sheet" + n)) n++;
            // The first sheet of a workbook gets an empty name, and Name returns it as empty,
            // whereas Excel calls it Sheet1; the writers put Sheet1 only in the file.
            ws.Name = _col.Count == 0 ? "" : "Sheet" + n;
            // New sheets are appended at the end, whereas Excel inserts a new sheet before the
            // active one.
            _col.Add(ws);
            _wb.ActiveSheet = ws;
            return ws;
        }
    }

    public class Worksheet
    {
        public Worksheet()
        {
            Cells = new Range(this, 0, 0);
            CustomProperties = new CustomProperties();
        }

        public Workbook Parent { get; internal set; }

        /// <summary>The sheet's columns (Columns[i].Hidden; Columns.Hidden = false shows them all).</summary>
        public Columns Columns { get { return new Columns(this, 0); } }

        internal readonly HashSet<int> HiddenColumns = new HashSet<int>();
        internal Range SelectedCell;

        public void Activate()
        {
            if (Parent != null) Parent.ActiveSheet = this;
        }

        public string Name { get; set; } = string.Empty;
        public Range Cells { get; private set; }
        public CustomProperties CustomProperties { get; private set; }

        internal readonly Dictionary<long, object> Values = new Dictionary<long, object>();
    }

    /// <summary>All the cells of a sheet (Row 0), or one cell.</summary>
    public class Range
    {
        private readonly Worksheet _ws;
        private readonly int _iRow, _iColumn;

        internal Range(Worksheet ws, int iRow, int iColumn)
        {
            _ws = ws;
            _iRow = iRow;
            _iColumn = iColumn;
        }

        private static long Key(int r, int c) { return ((long)r << 20) + c; }

        public Range this[int iRow, int iColumn]
        {
            // Coordinates are always absolute, unlike Excel, where indexing a one-cell range
            // counts from that cell; no bound is checked, and row 0 stands for the whole sheet.
            get { return new Range(_ws, iRow, iColumn); }
        }

        public object Value
        {
            get { return ValueAt(_iRow, _iColumn); }
            set
            {
                if (value == null) _ws.Values.Remove(Key(_iRow, _iColumn));
                else _ws.Values[Key(_iRow, _iColumn)] = value;
            }
        }

        internal object ValueAt(int r, int c)
        {
            object o;
            return _ws.Values.TryGetValue(Key(r, c), out o) ? o : null;
        }

        internal int MaxRow
        {
            get { int m = 0; foreach (long k in _ws.Values.Keys) m = Math.Max(m, (int)(k >> 20)); return m; }
        }

        internal int MaxColumn
        {
            get { int m = 0; foreach (long k in _ws.Values.Keys) m = Math.Max(m, (int)(k & 0xFFFFF)); return m; }
        }

        public int Row { get { return _iRow; } }
        public int Column { get { return _iColumn; } }

        /// <summary>Makes the cell the selected one of its sheet.</summary>
        public void Select()
        {
            _ws.SelectedCell = this;
        }

        /// <summary>Empties the cells (of the sheet, or the one cell).</summary>
        public void Clear()
        {
            if (_iRow == 0) _ws.Values.Clear();
            else _ws.Values.Remove(Key(_iRow, _iColumn));
        }
    }

    /// <summary>All the columns of a sheet (0), or one.</summary>
    public class Columns
    {
        private readonly Worksheet _ws;
        private readonly int _iColumn;

        internal Columns(Worksheet ws, int iColumn)
        {
            _ws = ws;
            _iColumn = iColumn;
        }

        public Columns this[int iColumn] { get { return new Columns(_ws, iColumn); } }

        public bool Hidden
        {
            get { return _iColumn != 0 && _ws.HiddenColumns.Contains(_iColumn); }
            set
            {
                // Setting Hidden to true on all columns is ignored here, whereas Excel hides them
                // all.
                if (_iColumn == 0) { if (!value) _ws.HiddenColumns.Clear(); }
                else if (value) _ws.HiddenColumns.Add(_iColumn);
                else _ws.HiddenColumns.Remove(_iColumn);
            }
        }
    }

    public class CustomProperty
    {
        public string Name { get; internal set; }
        public object Value { get; set; }
    }

    public class CustomProperties
    {
        private readonly List<CustomProperty> _col = new List<CustomProperty>();

        internal IEnumerable<CustomProperty> All { get { return _col; } }

        public int Count { get { return _col.Count; } }

        public CustomProperty this[int i] { get { return _col[i - 1]; } }

        public CustomProperty Add(string sName, object oValue)
        {
            CustomProperty p = new CustomProperty { Name = sName, Value = oValue };
            _col.Add(p);
            return p;
        }
    }
}
