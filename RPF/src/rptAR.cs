/*
 * Runs receivables documents through CoRPRun.Run against the ARRpts library, each method setting
 * its report's parameters in a lambda. Only ARStatement hands over the ExParams list and a
 * caller's printer. The invoice and sales-tax reports pass null in both places, so entries added
 * to ExParams never reach them.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace RPF
{
	/// <summary>Receivables documents: misc charge invoices, statements, sales-tax reports.</summary>
	public class rptAR
	{
		/// <summary>Extra name/value pairs given to every statement; the caller clears them.</summary>
		public List<clsCoRPExceptionParam> ExParams = new List<clsCoRPExceptionParam>();

		/// <summary>
		/// This overload has no dialog flag and forwards false for it.
		/// </summary>
		public void MiscChargeInvoice(object frmParent, int lInvoiceID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			this.MiscChargeInvoice(frmParent, lInvoiceID, strWhere, enmDestination, ref strFilename, false);
		}

		public void MiscChargeInvoice(object frmParent, int lInvoiceID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bShowPrintDialog)
		{
			// The where-clause goes to @vs_Invoice_Where, not @vs_Where as in the sales-tax
			// reports.
			CoRPRun.Run(frmParent, "ARRpts", "ARMiscChargeInvoice", r => { CoRPRun.Set(r, "@vi_InvoiceID", lInvoiceID); CoRPRun.Set(r, "@vs_Invoice_Where", strWhere); },
				null, enmDestination, ref strFilename, "Invoice", bShowPrintDialog, null);
		}

		/// <summary>
		/// Passes the ExParams list object itself, so whatever it holds at the moment of the call
		/// goes with this statement.
		/// </summary>
		public void ARStatement(object frmParent, int lCustomerID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, CoPrinterSettings objPrinter, bool bShowPrintDialog)
		{
			CoRPRun.Run(frmParent, "ARRpts", "ARStatement", r => { CoRPRun.Set(r, "@vi_CustomerID", lCustomerID); CoRPRun.Set(r, "@vs_Customer_Where", strWhere); },
				ExParams, enmDestination, ref strFilename, "Statement", bShowPrintDialog, objPrinter);
		}

		public void SalesTaxByAuthority(Form frmParent, string strBatch, string strWhere, bool bQMode, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			// Always passes true for the print dialog, unlike the invoice and statement, where the
			// caller chooses.
			CoRPRun.Run(frmParent, "ARRpts", "ARSalesTaxByAuthority", r => { CoRPRun.Set(r, "@vs_Batch", strBatch); CoRPRun.Set(r, "@vs_Where", strWhere); CoRPRun.Set(r, "@vb_QMode", bQMode); },
				null, enmDestination, ref strFilename, "Sales Tax by Authority", true, null);
		}

		public void SalesTaxExemptions(Form frmParent, string strBatch, string strWhere, bool bQMode, int iGroupBy, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			// Adds @vi_GroupBy to the batch, where and mode parameters. The meaning of each
			// iGroupBy value is left to the report.
			CoRPRun.Run(frmParent, "ARRpts", "ARSalesTaxExemptions", r =>
			{
				CoRPRun.Set(r, "@vs_Batch", strBatch);
				CoRPRun.Set(r, "@vs_Where", strWhere);
				CoRPRun.Set(r, "@vb_QMode", bQMode);
				CoRPRun.Set(r, "@vi_GroupBy", iGroupBy);
			}, null, enmDestination, ref strFilename, "Sales Tax Exemptions", true, null);
		}
	}
}
