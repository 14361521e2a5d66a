/*
 * Declares the fax products the engine can report and the WCF contract it exposes. Every member is
 * an OperationContract callable remotely: running a task by server, company and ID, status,
 * printers, fax cover pages, a test email and moving files in per-task directories.
 */
using System;
using System.ServiceModel;
using System.IO;

namespace eAgent.TaskEngine {
	/// <summary>
	/// The Unsupported_ names equal VSIFax (0) and GoldFax (1), so a value alone cannot tell them
	/// apart.
	/// </summary>
	public enum FaxSoftwares { VSIFax, GoldFax, WinFax, MSFax, Unsupported_VSIFax = VSIFax, Unsupported_GoldFax = GoldFax }

	[ServiceContract(Namespace="http://dgtaskengine.fenrara.com/")]
	public interface ITaskEngine
	{

		[OperationContract]
		string ExecuteTask(string sSQLServer, string sCompany, int iTaskID);

		[OperationContract]
		string Status();

		[OperationContract]
		PrinterData[] GetPrinterList();

		[OperationContract]
		string[] GetMSFaxCoverPages();

		/// <summary>
		/// Stream is the sole parameter, as WCF requires for a streamed message body; FileSave
		/// follows the same form.
		/// </summary>
		[OperationContract]
		string ImportMSFaxCoverPage(Stream fileStream);

		[OperationContract]
		bool MoveMSFaxCoverPage(string sSourceSubPath, string sDestSubPath);

		[OperationContract]
		string[] GetWinFaxCoverPages();

		[OperationContract]
		FaxSoftwares[] GetSupportedFaxSoftwares();

		[OperationContract]
		void SendTestEmail(string sSQLServer, string sCompanyID, string sToEmailAddr);

		[OperationContract]
		string FileSave(Stream fileStream);
		
		[OperationContract]
		Boolean FileMoveToTaskDir(string sSQLServer, string sCompanyID, string sTempName, string sTaskSubPath);
		
		[OperationContract]
		Boolean FileRemoveFromTaskDir(string sSQLServer, string sCompanyID, string sTaskSubPath);
		
		[OperationContract]
		bool FileRelocateTaskSubDir(string sSQLServer, string sCompanyID, string sTaskSubPathOld, string sTaskSubPathNew);

		[OperationContract]
		string[] FilesCompare(string sSQLServer, string sCompanyID, string sTaskSubPath, string[] arFiles);

	}

}
