/*
 * Process-wide static state for the report library. It holds shared message texts, user and
 * printer globals that callers assign, and lazily built lists of the report file names found in
 * the standard and custom report folders. The folder locations come from a new clsReportHelper
 * each time a list is built. Both lists are reused after first access until ClearCache discards
 * them, after which the next access rescans disk.
 */
using System.Collections.Generic;
using DG;
namespace RPF
{
	public class CoMain
	{

		public const string CO_LIBRARY_NAME = "Attention Required";

		public const string CO_FORM_ENTRY_ERROR = "Corrected Information Required";

		// Security messages
		public const string CO_ERR_ADD_RIGHTS = "You are unable to add new records. You do not have sufficient security rights.";
		public const string CO_ERR_EDIT_RIGHTS = "You are unable to edit records. You do not have sufficient security rights.";
		public const string CO_ERR_DELETE_RIGHTS = "You are unable to delete records. You do not have sufficient security rights.";
		public const string CO_ERR_COPY_RIGHTS = "You are unable to add new records. You do not have sufficient security rights.";
		public const string CO_ERR_VIEW_RIGHTS = "You are unable to view records. You do not have sufficient security rights.";

		public static bool g_DGIUser = false;

		public static string g_ReportFolder = string.Empty;
		public static string g_strDriver = string.Empty, g_strPrinter = string.Empty, g_strPort = string.Empty;
		public static int g_intCopies = 0, g_intDuplex = 0;
		public static bool g_bPreview = false;

		public static void Connect()
		{
		}

		public static void DGIUserType(bool DGIUser)
		{
			g_DGIUser = DGIUser;
		}

		public static void ReportFolder(string ReportFolder)
		{
			g_ReportFolder = ReportFolder;
		}

		public static CoReportRPF g_rptrpf = null;
		private static Dictionary<string, Dictionary<int, DG.Utils.AuProperties>> _colReportConsoleNodes = null;
		public static Dictionary<string, Dictionary<int, DG.Utils.AuProperties>> colReportConsoleNodes
		{
			get
			{
				return _colReportConsoleNodes;
			}
			set
			{
				_colReportConsoleNodes = value;
			}
		}

		private static List<string> _colReportFiles = null;
		/// <summary>
		/// Holds bare file names, without folder, of the *.rpt files in ReportsPath, in the order
		/// GetFiles returns them. If the folder does not exist the list is empty rather than null.
		/// The path reflects the settings read when the list is first built.
		/// </summary>
		public static List<string> colReportFiles
		{
			get
			{
				if (_colReportFiles == null)
				{
					System.IO.DirectoryInfo dir = null;
					clsReportHelper objHelper = new clsReportHelper();
					if (System.IO.Directory.Exists(objHelper.ReportsPath))
					{
						dir = new System.IO.DirectoryInfo(objHelper.ReportsPath);
						System.IO.FileInfo[] files = dir.GetFiles("*.rpt");
						_colReportFiles = new List<string>();
						foreach (System.IO.FileInfo f in files)
						{
							_colReportFiles.Add(f.Name);
						}
					}
					else
					{
						_colReportFiles = new List<string>();
					}
				}

				return _colReportFiles;
			}
		}

		private static List<string> _colReportCustomFiles = null;
		/// <summary>
		/// Unlike colReportFiles, the custom folder is created when missing, so this list is always
		/// built from an existing folder, possibly an empty one.
		/// </summary>
		public static List<string> colReportCustomFiles
		{
			get
			{
				if (_colReportCustomFiles == null)
				{
					System.IO.DirectoryInfo dir = null;
					clsReportHelper objHelper = new clsReportHelper();
					dir = new System.IO.DirectoryInfo(objHelper.CustomReportsPath);
					if(! System.IO.Directory.Exists(objHelper.CustomReportsPath))
					{
						System.IO.Directory.CreateDirectory(objHelper.CustomReportsPath);
					}
					System.IO.FileInfo[] files = dir.GetFiles("*.rpt");
					_colReportCustomFiles = new List<string>();
					foreach (System.IO.FileInfo f in files)
					{
						_colReportCustomFiles.Add(f.Name);
					}
				}

				return _colReportCustomFiles;
			}
		}

		/// <summary>
		/// Each cached collection is emptied before its field is nulled, so a caller still holding
		/// an old list sees it become empty. The file lists rebuild from disk on their next access,
		/// while colReportConsoleNodes stays null until it is assigned again.
		/// </summary>
		public static void ClearCache()
		{
			if (_colReportConsoleNodes != null)
			{
				_colReportConsoleNodes.Clear();
			}
			_colReportConsoleNodes = null;

			if(_colReportFiles != null)
			{
				_colReportFiles.Clear();
			}
			_colReportFiles = null;

			if (_colReportCustomFiles != null)
			{
				_colReportCustomFiles.Clear();
			}
			_colReportCustomFiles = null;
		}
	}
}
