// Stands in for Microsoft Excel's COM server (ProgID "Excel.Application"), which the client reaches by
// late binding to export lists. Only the members the client calls exist. Workbooks are kept in memory;
// when the application is made visible (where Excel would show them) each workbook is written as a
// SpreadsheetML file (which Excel opens) to the folder named by the setting "ExcelStandInFolder"
// (default: the temp folder), and its path is in Workbook.FullName.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace ExcelStandIn
{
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
            get { return Workbooks.Count == 0 ? null : Workbooks[Workbooks.Count].ActiveSheet; }
        }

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
    }

    public class Workbook
    {
        public Workbook()
        {
            ActiveSheet = new Worksheet();
        }

        public Worksheet ActiveSheet { get; private set; }

        /// <summary>The file the workbook was written to ("" until written).</summary>
        public string FullName { get; private set; } = string.Empty;

        public void Save()
        {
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
    }

    public class Worksheet
    {
        public Worksheet()
        {
            Cells = new Range(this, 0, 0);
            CustomProperties = new CustomProperties();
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

        /// <summary>Empties the cells.</summary>
        public void Clear()
        {
            _ws.Values.Clear();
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
