/*
 * Opens a Crystal report from its .rpt file, copies its parameter fields into a CoParameters
 * collection, and sends it to disk, the viewer or a printer. The Init overloads lead to the
 * internal Init, which picks the file, calls Load, and then copies a stored report's values onto
 * parameters with matching names. The GenerateReport overloads fill in defaults: empty title, the
 * machine's export format, dialog on and reset on. They end in the private overload, which writes
 * the parameter values first. The printer, copies and preview flag are shared through CoMain
 * fields, and they are reset after output unless the caller asks otherwise.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DG.Utils;

namespace RPF
{
	/// <summary>
	/// One Crystal report opened from its .rpt file: its parameters, and its output to a printer, a file or
	/// the viewer.
	/// </summary>
	public class CoRPReportDirect : ICoReport
	{
		private const string ME_NAME = "CoRPReportDirect";

		/// <summary>Every spelling callers use; aliases share the value they mean.</summary>
		public enum ReportDestination
		{
			INVALID_TARGET = 0,
			/// <summary>
			/// Output is chosen by testing only Disk and INVALID_TARGET, so every other value, the
			/// printer aliases among them, goes to the printer unless preview is on.
			/// </summary>
			RPT_TO_PRINTER = 1, Printer = 1, rdPrint = 1, PrinterTemp = 1,
			Disk = 2, File = 2, DestinationDisk = 2, enumDisk = 2
		}

		public enum UpdateMode
		{
			enumUpdateMinimumTestMode = 0,
			enumUpdateMinimumActualMode = 1
		}

		private ReportDocument _objCrystalRpt = new ReportDocument();
		/// <summary>
		/// Each Load replaces this collection, so values set before Init are lost and a reference
		/// taken earlier points at the old collection.
		/// </summary>
		private CoParameters _objParameters = new CoParameters();
		private string _strReportName = string.Empty;

		public ReportDocument CrystalRpt
		{
			get { return _objCrystalRpt; }
		}

		public CoParameters Parameters
		{
			get { return _objParameters; }
		}

		public string ReportName
		{
			get { return _strReportName; }
		}

		public void Init(string strReportName)
		{
			this.Init(strReportName, string.Empty);
		}

		public void Init(string strReportName, string strFileName)
		{
			this.Init(strReportName, strFileName, null);
		}

		/// <summary>
		/// The file is the given one, else the stored report's, else the report name; ".rpt" is added when
		/// it has no extension. A stored report passes its users' values to the Crystal parameters of the
		/// same name.
		/// </summary>
		internal void Init(string strReportName, string strFileName, CoRPReport objReport)
		{
			if (strFileName.Length == 0)
			{
				// Example: Init("Invoice") with no stored report uses "Invoice" as the file name,
				// and Load turns it into "Invoice.rpt".
				strFileName = objReport != null && objReport.FileName.Length > 0 ? objReport.FileName : strReportName;
			}
			// With no report name, the file's base name is used, so "C:\r\Sales.rpt" gives
			// "Sales". Only a stored report can ask for the custom report folder here.
			this.Load(strReportName.Length > 0 ? strReportName : Path.GetFileNameWithoutExtension(strFileName), strFileName, objReport != null && objReport.Custom);
			if (objReport != null)
			{
				for (int i = 0; i < objReport.Parameters.Count; i++)
				{
					for (int j = 0; j < objReport.Parameters[i].Details.Count; j++)
					{
						CoRPReportParamDetail objDetail = objReport.Parameters[i].Details[j];
						// Details naming a parameter the report lacks are skipped; this check
						// comes first because Item throws on an unknown name. A later detail with
						// the same name overwrites an earlier one.
						if (_objParameters.Contains(objDetail.UseMeName))
						{
							_objParameters.Item(objDetail.UseMeName).Value = objDetail.ValueString;
						}
					}
				}
			}
		}

		public void InitDefinition(string strFileName, bool bUseCustomReportFolder)
		{
			this.Load(Path.GetFileNameWithoutExtension(strFileName), strFileName, bUseCustomReportFolder);
		}

		private void Load(string strReportName, string strFileName, bool bCustom)
		{
			string sMsg = string.Empty;
			if (Path.GetExtension(strFileName).Length == 0)
			{
				strFileName += ".rpt";
			}
			// The helper resolves the name to a full path, in the custom report folder when
			// bCustom is set.
			strFileName = new clsReportHelper().GetPath(strFileName, bCustom, ref sMsg);
			_strReportName = strReportName;
			_objCrystalRpt.Load(strFileName);
			// Logon is set right after loading so the report reads the current server and company
			// database.
			RPFSystem.SetReportLogOnInfo(_objCrystalRpt, DG.Environment.Common.SqlServerName, DG.Environment.Common.CompanyDatabase);
			_objParameters = new CoParameters();
			foreach (ParameterField objField in _objCrystalRpt.ParameterFields)
			{
				CoParameter objParam = new CoParameter();
				objParam.Name = objField.Name;
				// The Crystal value type is kept as its numeric value.
				objParam.nType = (int)objField.ParameterValueType;
				_objParameters.Add(objParam);
			}
		}

		#region GenerateReport
		public void GenerateReport(Form frmParent, ReportDestination enmDestination, ref string strFilename)
		{
			this.GenerateReport(frmParent, enmDestination, ref strFilename, string.Empty);
		}

		public void GenerateReport(Form frmParent, ReportDestination enmDestination, ref string strFilename, string strTitle)
		{
			this.GenerateReport(frmParent, enmDestination, ref strFilename, strTitle, false);
		}

		public void GenerateReport(Form frmParent, ReportDestination enmDestination, ref string strFilename, string strTitle, bool bDontResetPrinterSettings)
		{
			this.GenerateReport(frmParent, enmDestination, ref strFilename, strTitle, bDontResetPrinterSettings, false);
		}

		public void GenerateReport(Form frmParent, ReportDestination enmDestination, ref string strFilename, string strTitle, bool bDontResetPrinterSettings, bool bNoPrintDialog)
		{
			// The public overload takes the reset flag before the dialog flag; they are passed
			// here in the private signature's order. The export format is read from machine
			// settings on every call.
			this.GenerateReport(frmParent, enmDestination, ref strFilename, strTitle, (Consts.ReportExportFormatType)GetPreferredReportExportFormatType(), bNoPrintDialog, bDontResetPrinterSettings);
		}

		public void GenerateReport(Form frmParent, ReportDestination enmDestination, ref string strFilename, string strTitle, Consts.ReportExportFormatType enmFormat, bool bNoPrintDialog)
		{
			this.GenerateReport(frmParent, enmDestination, ref strFilename, strTitle, enmFormat, bNoPrintDialog, false);
		}

		/// <summary>
		/// Preview (CoMain.g_bPreview, used up by the preview, or no destination) shows the viewer. The printer takes the printer and
		/// copies chosen in CoMain, after the print dialog when one is wanted and there is a parent form.
		/// Disk writes the export: an empty name becomes the report name in the temp folder, a bare name goes
		/// to the temp folder, and the full path is handed back.
		/// </summary>
		private void GenerateReport(Form frmParent, ReportDestination enmDestination, ref string strFilename, string strTitle, Consts.ReportExportFormatType enmFormat, bool bNoPrintDialog, bool bDontResetPrinterSettings)
		{
			// Values go to Crystal before any output; PrintOut applies them again when it is
			// called on its own.
			this.ApplyParameters();
			if (enmDestination == ReportDestination.Disk)
			{
				// The format is converted by its numeric value.
				ExportFormatType enmEFT = (ExportFormatType)(int)enmFormat;
				if (strFilename.Length == 0)
				{
					// Example: report "Sales" exported as PDF becomes "Sales_" plus a 17-digit
					// timestamp down to milliseconds, then ".pdf".
					strFilename = _strReportName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + GetReportExportExtension(enmEFT);
				}
				if (Path.GetDirectoryName(strFilename).Length == 0)
				{
					// "out.pdf" has no folder and goes to the temp folder; a full path is kept as
					// given. The final path is handed back through the ref parameter.
					strFilename = Path.Combine(DG.Environment.Path.TempPathGet(), strFilename);
				}
				_objCrystalRpt.ExportToDisk(enmEFT, strFilename);
			}
			else if (CoMain.g_bPreview || enmDestination == ReportDestination.INVALID_TARGET)
			{
				new frmReportViewerDefinition().ShowReport(this, frmParent, strTitle.Length > 0 ? strTitle : _strReportName);
				// Clearing the flag makes the next report print unless preview is set again.
				CoMain.g_bPreview = false;
			}
			else
			{
				// With no parent form, or with bNoPrintDialog, it prints at once to the printer
				// and copies already in CoMain.
				if (!bNoPrintDialog && frmParent != null)
				{
					frmPrint ofrmPrint = new frmPrint();
					ofrmPrint.DocumentType = strTitle;
					ofrmPrint.DeviceName = CoMain.g_strPrinter;
					// A copy count of zero or less is offered as 1.
					ofrmPrint.Copies = CoMain.g_intCopies > 0 ? CoMain.g_intCopies : 1;
					ofrmPrint.ShowDialog(frmParent);
					if (DG.Utils.UI.FormManager.FormIsCanceled(ofrmPrint))
					{
						// Returning here also skips ResetPrinterSettings, so a cancelled print
						// keeps the current choice.
						return;
					}
					// The choice is written back to CoMain so PrintOut and later reports use it.
					CoMain.g_strPrinter = ofrmPrint.DeviceName;
					CoMain.g_intCopies = ofrmPrint.Copies;
				}
				this.PrintOut(CoMain.g_strPrinter, CoMain.g_intCopies);
			}
			if (!bDontResetPrinterSettings)
			{
				this.ResetPrinterSettings();
			}
		}
		#endregion

		private void ApplyParameters()
		{
			for (int i = 0; i < _objParameters.Count; i++)
			{
				// Every declared parameter is set, including any that never received a value.
				_objCrystalRpt.SetParameterValue(_objParameters[i].Name, _objParameters[i].Value);
			}
		}

		public void PrintOut(string strDeviceName, int nCopies)
		{
			this.ApplyParameters();
			_objCrystalRpt.PrintOptions.PrinterName = strDeviceName ?? string.Empty;
			// A count of zero or less prints one copy.
			_objCrystalRpt.PrintToPrinter(nCopies > 0 ? nCopies : 1, true, 0, 0);
		}

		public void ResetPrinterSettings()
		{
			// Puts the shared printer state back to its defaults: no printer, driver or port, one
			// copy, duplex 1.
			CoMain.g_strDriver = string.Empty;
			CoMain.g_strPrinter = string.Empty;
			CoMain.g_strPort = string.Empty;
			CoMain.g_intCopies = 1;
			CoMain.g_intDuplex = 1;
		}

		/// <summary>The export format set on this machine (ClientReportSettings ExportFormat), PDF when unset.</summary>
		public static ExportFormatType GetPreferredReportExportFormatType()
		{
			AuProperties objProp = new AuProperties();
			// The default is added before the read so a machine with no ExportFormat setting gets
			// PDF.
			objProp.AddInt("ExportFormat", (int)ExportFormatType.PortableDocFormat);
			DG.Utils.UI.MachineSettings.ReadSettings("ClientReportSettings", objProp);
			return (ExportFormatType)objProp.ValueInt("ExportFormat");
		}

		public static string GetReportExportExtension(ExportFormatType enmFormat)
		{
			switch (enmFormat)
			{
				case ExportFormatType.RichText:
				case ExportFormatType.EditableRTF:
					return ".rtf";
				case ExportFormatType.WordForWindows:
					return ".doc";
				case ExportFormatType.Excel:
				case ExportFormatType.ExcelRecord:
					return ".xls";
				case ExportFormatType.HTML32:
				case ExportFormatType.HTML40:
					return ".htm";
				case ExportFormatType.Text:
				case ExportFormatType.TabSeperatedText:
					return ".txt";
				case ExportFormatType.CharacterSeparatedValues:
					return ".csv";
				case ExportFormatType.CrystalReport:
					return ".rpt";
				// PDF and any format not listed fall through to ".pdf".
				default:
					return ".pdf";
			}
		}
	}
}
