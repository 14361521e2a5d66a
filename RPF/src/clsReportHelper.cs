/*
 * Resolves report file names to full paths and prints a report to a printer and copy count read
 * from machine settings. Folder settings come from per-machine settings when
 * OverrideServerReportSettings is set there, otherwise from the general registry settings. Folders
 * beside the executable are the fallback for either source. ReportExists and GetPath check names
 * against the cached lists in CoMain, and GetPath turns a miss into an InformationalException.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DG;
namespace RPF
{
	[ProgId("clsReportHelper_NET.clsReportHelper")]
	public class clsReportHelper
	{
		/// <summary>
		/// When true, lookups for non-custom reports also search the custom folder, and search it
		/// first.
		/// </summary>
		private bool _bChkCustReportsFolder;

		private bool _bSettingsLoaded;

		private const string ME_NAME = "clsReportHelper";

		private string _strCustReportsPath = string.Empty;
		private string _strReportsPath = string.Empty;
		private string _strDeviceName = string.Empty;
		private int _nCopies;
		private string _strPort = "";
		private string _strDriver = "";
		private DG.Utils.AuProperties _m_objProp;
		private DG.Utils.AuProperties _objProp
		{
			get
			{
				if (_m_objProp == null)
				{
					_m_objProp = new DG.Utils.AuProperties();
				}
				return _m_objProp;
			}
			set
			{
				_m_objProp = value;
			}
		}

		private int _intDuplex = 0;

		private bool _bSettingsHaveBeenRead = false;

		// Common path + filename configtration for rpt files (in or out of the Custom Reports folder)
		public bool ReportExists(ref string strFilename, bool bCustom)
		{
			bool functionReturnValue = false;

			// Settings are reread on every call even if already loaded, so changed machine or
			// registry settings are picked up here.
			GetReportSettings();

			functionReturnValue = false;

			// A backslash means a path was given. It is checked on disk and left unchanged,
			// without consulting the folder lists.
			if (strFilename.Contains("\\"))
			{ // full path already given
				functionReturnValue = System.IO.File.Exists(strFilename);
			}
			else
			{

				// The custom folder is checked first. If it matches, strFilename becomes a full
				// path, so the standard-list check below no longer matches it, since that list
				// holds bare names, and the custom file wins. With the flag off and bCustom false,
				// 'inv.rpt' skips this block and can only match the standard list. List.Contains
				// is case-sensitive.
				if ((_bChkCustReportsFolder == true) || (bCustom == true))
				{
					if (CoMain.colReportCustomFiles.Contains(strFilename))
					{
						strFilename = _strCustReportsPath + "\\" + strFilename;
						functionReturnValue = true;
					}
				}

				// see if we're supposed to be loading from reports folder and the report exists
				if (bCustom == false)
				{
					if (CoMain.colReportFiles.Contains(strFilename))
					{
						strFilename = _strReportsPath + "\\" + strFilename;
						functionReturnValue = true;
					}
				}
			}

			return functionReturnValue;
		}

		// Common path + filename configtration for rpt files.
		public string GetPath(string strFilename, bool bCustom, ref string strErrorMsg)
		{
			if (_bSettingsLoaded == false)
			{
				GetReportSettings();
			}

			// On failure strFilename is still the name as passed, since ReportExists rewrites it
			// only on a match. The message names both folders when the custom-folder flag is on
			// and otherwise the one folder searched. It is returned through strErrorMsg and also
			// thrown.
			if (ReportExists(ref strFilename, bCustom) == false)
			{
				if (_bChkCustReportsFolder)
				{
					strErrorMsg = "'" + strFilename + "' cannot be found in the following folders: \r\n\r\n";
					strErrorMsg = strErrorMsg + _strReportsPath + "\r\n" + _strCustReportsPath;
				}
				else if (bCustom)
				{
					strErrorMsg = "'" + strFilename + "' cannot be found in the " + _strCustReportsPath + " folder.";
				}
				else
				{
					strErrorMsg = "'" + strFilename + "' cannot be found in the " + _strReportsPath + " folder.";
				}
				throw (new DG.Exceptions.InformationalException(strErrorMsg));
			}

			return strFilename;
		}

		// Common Report settings.
		private void GetReportSettings()
		{

			//Machine specific check added for individual machines to load local reports. 
			DG.Utils.AuProperties objProp = new DG.Utils.AuProperties();
			bool isOverride = false;
			objProp.AddBool("OverrideServerReportSettings", false);
			objProp.AddString("CustReportsPath", "");
			objProp.AddString("ReportsPath", "");
			objProp.AddBool("ChkCustReportsFolder", false);
			DG.Utils.UI.MachineSettings.ReadSettings("ClientReportLocationSettings", objProp);

			isOverride = objProp.ValueBool("OverrideServerReportSettings");

			if (isOverride == true)
			{//It will read settings from the machine settings.
				_bChkCustReportsFolder = objProp.ValueBool("ChkCustReportsFolder");
				_strCustReportsPath = objProp.ValueString("CustReportsPath");
				_strReportsPath = objProp.ValueString("ReportsPath");
			}
			else
			{//It will read settings from Registry
				_bChkCustReportsFolder = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.Settings_General, "ChkCustReportsFolder");
				_strCustReportsPath = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.Settings_General, "CustReportsPath");
				_strReportsPath = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.Settings_General, "ReportsPath");
			}
			// An empty configured path falls back to a folder beside the executable: a program in
			// C:\App gets C:\App\Reports or C:\App\Custom Reports.
			if (_strReportsPath.Length == 0)
			{
				_strReportsPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Reports";
			}
			if (_strCustReportsPath.Length == 0)
			{
				_strCustReportsPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Custom Reports";
			}

			_bSettingsLoaded = true;
			objProp = null;

		}

		public string CustomReportsPath
		{
			get
			{
				if (_bSettingsLoaded == false)
				{
					GetReportSettings();
				}

				return _strCustReportsPath;
			}
		}


		public string ReportsPath
		{
			get
			{
				if (_bSettingsLoaded == false)
				{
					GetReportSettings();
				}

				return _strReportsPath;
			}
		}

		public bool PrintOut_APCheck(ICoReport objReport)
		{

			if (_bSettingsHaveBeenRead == false)
			{
				_objProp.AddString("AP_CheckPrinter", "");
				_objProp.AddInt("AP_CheckCopies", 1);
				DG.Utils.UI.MachineSettings.ReadSettings("Printers", _objProp); // read printer and copies from the machine settings
				_strDeviceName = _objProp.ValueString("AP_CheckPrinter");
				// A stored copy count of zero or less is replaced by 1.
				_nCopies = (_objProp.ValueInt("AP_CheckCopies") > 0) ? _objProp.ValueInt("AP_CheckCopies") : 1;
				// The property bag is dropped after reading, and the flag below keeps it from
				// being read again. Later calls on this instance reuse the cached printer and
				// count.
				_objProp = null;
				_bSettingsHaveBeenRead = true;
			}

			// print out to the preset printer and copies, without a printer dialog
			objReport.PrintOut(_strDeviceName, _nCopies);

			return true;
		}
	}
}
