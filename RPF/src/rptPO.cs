/*
 * Runs the POPurchaseOrder report in PORpts with the order id, a where-clause and a Reprint flag.
 * The caller picks whether the print dialog is shown.
 */
namespace RPF
{
	/// <summary>Purchasing documents.</summary>
	public class rptPO
	{
		/// <summary>
		/// Reprint is set without the @ prefix the other two parameters carry.
		/// </summary>
		public void PurchaseOrder(object frmParent, int lPOID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bShowPrintDialog, bool bReprint)
		{
			CoRPRun.Run(frmParent, "PORpts", "POPurchaseOrder", r => { CoRPRun.Set(r, "@vi_POID", lPOID); CoRPRun.Set(r, "@vs_Where", strWhere); CoRPRun.Set(r, "Reprint", bReprint); },
				null, enmDestination, ref strFilename, "Purchase Order", bShowPrintDialog, null);
		}
	}
}
