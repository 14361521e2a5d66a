/*
 * Runs the two payables VAT summaries through CoRPRun.Run. Each method names a report in the
 * APRpts library and sets the batch, where-clause and mode parameters through the setter lambda.
 * It hands the caller's destination and filename reference straight through.
 */
using System.Windows.Forms;

namespace RPF
{
	/// <summary>Payables reports: VAT summaries.</summary>
	public class rptAP
	{
		/// <summary>
		/// Always passes true in the slot where other reports pass bShowPrintDialog. It passes null
		/// for the extra-parameter list and the printer.
		/// </summary>
		public void VatSummaryByTxnType(Form frmParent, string strBatch, string strWhere, bool bQMode, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			CoRPRun.Run(frmParent, "APRpts", "APVatSummaryByTxnType", r => { CoRPRun.Set(r, "@vs_Batch", strBatch); CoRPRun.Set(r, "@vs_Where", strWhere); CoRPRun.Set(r, "@vb_QMode", bQMode); },
				null, enmDestination, ref strFilename, "VAT Summary by Transaction Type", true, null);
		}

		/// <summary>
		/// Takes the same parameters as VatSummaryByTxnType; only the report name and title differ.
		/// </summary>
		public void VatSummaryByRate(Form frmParent, string strBatch, string strWhere, bool bQMode, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			CoRPRun.Run(frmParent, "APRpts", "APVatSummaryByRate", r => { CoRPRun.Set(r, "@vs_Batch", strBatch); CoRPRun.Set(r, "@vs_Where", strWhere); CoRPRun.Set(r, "@vb_QMode", bQMode); },
				null, enmDestination, ref strFilename, "VAT Summary by Rate", true, null);
		}
	}
}
