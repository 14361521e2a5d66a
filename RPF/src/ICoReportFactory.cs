using System.Windows.Forms;

namespace RPF
{
	/// <summary>Opens, edits, copies, scripts and deletes the report definitions stored in the RP* tables.</summary>
	public interface ICoReportFactory
	{
		ICoReport OpenReport(string strReportID, string RptFileName, CoRPRunSettings oRPRunSettings);
		ICoReport OpenReport(string strReportID, string RptFileName);
		ICoReport OpenReport(string strReportID);
		string CreateNewReport(Form frmParent, string strReportID, bool DGIUser);
		bool EditReport(Form frmParent, string strReportID, bool DGIUser);
		string CopyReport(Form frmParent, string strReportID, bool DGIUser, string strNewFileName, bool bCustom);
		string CreateScript(string strReportID);
		string DeleteReport(string strReportID);
	}
}
