// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine.ReportDocument).
// A report file (.rpt) here is plain text; a blank file is a report without parameters or data. Lines:
//   Parameter: <name> <Number|Currency|Boolean|Date|DateTime|Time|String>
//   Data: <SELECT or CALL ...>      values of parameters go in as {?name} and are sent as command parameters
// Export and print write a plain-text rendering (report name, parameter values, data rows) instead of the
// Crystal layout: export to the named file, print into <CrystalPrinterOutbox>/<printer>/ (appSetting, default
// <temp>/CrystalPrinter) once per copy.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class LoadSaveReportException : Exception
    {
        public LoadSaveReportException(string sMessage) : base(sMessage) { }
    }

    public class PrintOptions
    {
        public string PrinterName = string.Empty;
    }

    public class ReportDocument : IDisposable
    {
        private readonly List<ParameterField> _colParams = new List<ParameterField>();
        private string _sData = string.Empty;
        private string _sConnect = string.Empty;

        public string FileName { get; private set; }
        public PrintOptions PrintOptions { get; } = new PrintOptions();
        public List<ParameterField> ParameterFields { get { return _colParams; } }
        public bool IsLoaded { get { return FileName != null; } }

        public void Load(string sFileName)
        {
            if (!File.Exists(sFileName))
            {
                throw new LoadSaveReportException("Load report failed: " + sFileName);
            }
            _colParams.Clear();
            _sData = string.Empty;
            foreach (string sLine in File.ReadAllLines(sFileName))
            {
                string s = sLine.Trim();
                if (s.StartsWith("Parameter:", StringComparison.OrdinalIgnoreCase))
                {
                    string[] a = s.Substring(10).Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    ParameterField p = new ParameterField { Name = a[0] };
                    p.ParameterValueType = a.Length > 1 ? (ParameterValueKind)Enum.Parse(typeof(ParameterValueKind), a[1] + "Parameter", true) : ParameterValueKind.StringParameter;
                    _colParams.Add(p);
                }
                else if (s.StartsWith("Data:", StringComparison.OrdinalIgnoreCase))
                {
                    _sData = s.Substring(5).Trim();
                }
            }
            FileName = sFileName;
        }

        private ParameterField Field(string sName)
        {
            foreach (ParameterField p in _colParams)
            {
                if (string.Equals(p.Name, sName, StringComparison.OrdinalIgnoreCase)) return p;
            }
            throw new ArgumentException("Invalid parameter field name: " + sName);
        }

        public void SetParameterValue(string sName, object oValue)
        {
            Field(sName).CurrentValue = oValue;
        }

        /// <summary>The connection string (provider of DG.DB's settings) the report reads its data through.</summary>
        public void SetConnectionString(string sConnect)
        {
            _sConnect = sConnect ?? string.Empty;
        }

        /// <summary>The plain-text rendering of the report as it stands.</summary>
        public string Render()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Report: " + Path.GetFileNameWithoutExtension(FileName));
            sb.AppendLine("Parameters:");
            foreach (ParameterField p in _colParams)
            {
                sb.AppendLine("  " + p.Name + " = " + Convert.ToString(p.CurrentValue));
            }
            if (_sData.Length > 0)
            {
                RenderData(sb);
            }
            return sb.ToString();
        }

        private void RenderData(StringBuilder sb)
        {
            using (DbConnection cn = DG.DB.Connection.CreateProviderConnection(_sConnect))
            {
                cn.Open();
                using (DbCommand cmd = cn.CreateCommand())
                {
                    int i = 0;
                    cmd.CommandText = Regex.Replace(_sData, @"\{\?([^}]+)\}", m =>
                    {
                        DbParameter prm = cmd.CreateParameter();
                        prm.ParameterName = "@rp" + (i++);
                        prm.Value = Field(m.Groups[1].Value).CurrentValue ?? DBNull.Value;
                        cmd.Parameters.Add(prm);
                        return prm.ParameterName;
                    });
                    using (DbDataReader rd = cmd.ExecuteReader())
                    {
                        List<string> lst = new List<string>();
                        for (int c = 0; c < rd.FieldCount; c++) lst.Add(rd.GetName(c));
                        sb.AppendLine("Data:");
                        sb.AppendLine(string.Join("\t", lst));
                        while (rd.Read())
                        {
                            lst.Clear();
                            for (int c = 0; c < rd.FieldCount; c++) lst.Add(Convert.ToString(rd.GetValue(c)));
                            sb.AppendLine(string.Join("\t", lst));
                        }
                    }
                }
            }
        }

        public void ExportToDisk(ExportFormatType enmFormat, string sFileName)
        {
            // The format argument is ignored, so the plain-text rendering is written whatever is
            // asked for, whereas Crystal writes the chosen format (PDF, Excel, Word and so on).
            File.WriteAllText(sFileName, Render());
        }

        /// <summary>
        /// bCollated, nStartPage and nEndPage are ignored, and every copy holds the whole
        /// rendering. Crystal prints only the given page range and collates as asked.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool bCollated, int nStartPage, int nEndPage)
        {
            string sRoot = ConfigurationManager.AppSettings["CrystalPrinterOutbox"];
            if (string.IsNullOrEmpty(sRoot)) sRoot = Path.Combine(Path.GetTempPath(), "CrystalPrinter");
            string sPrinter = PrintOptions.PrinterName.Length > 0 ? PrintOptions.PrinterName : "Default";
            foreach (char ch in Path.GetInvalidFileNameChars()) sPrinter = sPrinter.Replace(ch, '_');
            string sDir = Path.Combine(sRoot, sPrinter);
            Directory.CreateDirectory(sDir);
            string sText = Render();
            string sStamp = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            for (int i = 1; i <= Math.Max(nCopies, 1); i++)
            {
                File.WriteAllText(Path.Combine(sDir, Path.GetFileNameWithoutExtension(FileName) + "_" + sStamp + "_" + i + ".txt"), sText);
            }
        }

        public void Close()
        {
            FileName = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
