using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.DB.Utils;
using DG.Utils;

namespace RPF
{
	/// <summary>
	/// The run the report modules (rptAR, rptSO, ...) share: rights, open the report, fill the parameters it
	/// declares, the extra parameters last, then output. With a parent form an error is shown, without one
	/// it is rethrown.
	/// </summary>
	internal static class CoRPRun
	{
		public static void Set(CoRPReportDirect objReport, string strName, object oValue)
		{
			if (objReport.Parameters.Contains(strName))
			{
				objReport.Parameters.Item(strName).Value = oValue;
			}
		}

		public static void Run(object ofrmParent, string strRights, string strReport, Action<CoRPReportDirect> SetParams, List<clsCoRPExceptionParam> colExParams,
			CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, string strTitle, bool bShowPrintDialog, CoPrinterSettings objPrinter)
		{
			Form frmParent = ofrmParent as Form;
			try
			{
				Core.CheckRights(strRights, Core.CO_RIGHTS_ENUM.READ);
				CoRPReportDirect objReport = new CoRPReportDirect();
				objReport.Init(strReport);
				SetParams(objReport);
				if (colExParams != null)
				{
					foreach (clsCoRPExceptionParam objEx in colExParams)
					{
						objReport.Parameters.Item(objEx.GetName).Value = objEx.GetValue;
					}
				}
				if (objPrinter != null)
				{
					CoMain.g_strPrinter = objPrinter.DeviceName;
					CoMain.g_intCopies = objPrinter.Copies;
				}
				objReport.GenerateReport(frmParent, enmDestination, ref strFilename, strTitle, false, !bShowPrintDialog);
			}
			catch (Exception ex)
			{
				if (frmParent != null)
				{
					ErrMod.DisplayError(ex);
				}
				else
				{
					throw DG.Exceptions.Utils.ReissuedException(ex);
				}
			}
		}
	}
}
