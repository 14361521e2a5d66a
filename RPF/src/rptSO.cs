/*
 * Runs sales documents through CoRPRun.Run against the SORpts library. Quote and order each have
 * three overloads that end in the one taking both a filename reference and a dialog flag. Of the
 * other two, one supplies a local empty filename and one supplies false for the dialog. Invoice,
 * packing list and picking list each have a single method. The packing and picking lists also
 * start from a local empty filename, so whatever the run writes back never reaches their caller.
 */
using System.Collections.Generic;

namespace RPF
{
	/// <summary>Sales documents: quotes, orders, invoices, packing and picking lists.</summary>
	public class rptSO
	{
		public void SalesQuote(object frmParent, int lQuoteID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, bool bShowPrintDialog)
		{
			// The local filename starts empty; anything the run leaves in it is dropped when this
			// overload returns.
			string strFilename = string.Empty;
			this.SalesQuote(frmParent, lQuoteID, strWhere, enmDestination, ref strFilename, bShowPrintDialog);
		}

		/// <summary>
		/// Forwards false for the print dialog.
		/// </summary>
		public void SalesQuote(object frmParent, int lQuoteID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			this.SalesQuote(frmParent, lQuoteID, strWhere, enmDestination, ref strFilename, false);
		}

		public void SalesQuote(object frmParent, int lQuoteID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bShowPrintDialog)
		{
			// Sets @vi_QuoteID and @vs_Where for report SOQuote. It passes no extra parameters and
			// no printer.
			CoRPRun.Run(frmParent, "SORpts", "SOQuote", r => { CoRPRun.Set(r, "@vi_QuoteID", lQuoteID); CoRPRun.Set(r, "@vs_Where", strWhere); },
				null, enmDestination, ref strFilename, "Sales Quote", bShowPrintDialog, null);
		}

		public void SalesOrder(object frmParent, int lSOID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, bool bShowPrintDialog)
		{
			// The filename is local, as in the matching quote overload.
			string strFilename = string.Empty;
			this.SalesOrder(frmParent, lSOID, strWhere, enmDestination, ref strFilename, bShowPrintDialog);
		}

		public void SalesOrder(object frmParent, int lSOID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename)
		{
			// Forwards false for the print dialog.
			this.SalesOrder(frmParent, lSOID, strWhere, enmDestination, ref strFilename, false);
		}

		public void SalesOrder(object frmParent, int lSOID, string strWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bShowPrintDialog)
		{
			// Same shape as the quote, with @vi_SOID for report SOOrder.
			CoRPRun.Run(frmParent, "SORpts", "SOOrder", r => { CoRPRun.Set(r, "@vi_SOID", lSOID); CoRPRun.Set(r, "@vs_Where", strWhere); },
				null, enmDestination, ref strFilename, "Sales Order", bShowPrintDialog, null);
		}

		public void SalesInvoice(object frmParent, int lInvoiceID, string strWhere, string strBatchWhere, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, string strMulti, bool bShowPrintDialog)
		{
			// Sets four parameters: the invoice id, separate invoice and batch where-clauses, and
			// strMulti as @vs_Multi.
			CoRPRun.Run(frmParent, "SORpts", "SOInvoice", r =>
			{
				CoRPRun.Set(r, "@vi_InvoiceID", lInvoiceID);
				CoRPRun.Set(r, "@vs_Invoice_Where", strWhere);
				CoRPRun.Set(r, "@vs_Batch_Where", strBatchWhere);
				CoRPRun.Set(r, "@vs_Multi", strMulti);
			}, null, enmDestination, ref strFilename, "Sales Invoice", bShowPrintDialog, null);
		}

		public void FulPackingList(object frmParent, int lFulfillID, CoRPReportDirect.ReportDestination enmDestination, ref string strMulti, bool bShowPrintDialog,
			bool bIncludeCanceled, bool bIncludeBackOrdered, bool bIncludePreviouslyShipped)
		{
			// The filename is local and starts empty on every call.
			string strFilename = string.Empty;
			CoRPRun.Run(frmParent, "SORpts", "SOPackingList", r =>
			{
				CoRPRun.Set(r, "@vi_FulfillID", lFulfillID);
				// The three Include flags are set without an @ prefix, unlike the fulfillment id.
				CoRPRun.Set(r, "IncludeCanceled", bIncludeCanceled);
				CoRPRun.Set(r, "IncludeBackOrdered", bIncludeBackOrdered);
				CoRPRun.Set(r, "IncludePreviouslyShipped", bIncludePreviouslyShipped);
			}, null, enmDestination, ref strFilename, "Packing List", bShowPrintDialog, null);
		}

		public void SOPickingList(object frmParent, int lSOID, string strWhere, int iListType, int lWarehouseID, CoRPReportDirect.ReportDestination enmDestination, ref string strMulti,
			bool bShowPrintDialog, CoPrinterSettings objPrinter, bool bDefaultSettings, bool bIncludeCanceled, bool bIncludeBackOrdered, bool bIncludePreviouslyShipped)
		{
			string strFilename = string.Empty;
			// Passes the caller's objPrinter, the only sales document in this class that does.
			CoRPRun.Run(frmParent, "SORpts", "SOPickingList", r =>
			{
				CoRPRun.Set(r, "@vi_SOID", lSOID);
				CoRPRun.Set(r, "@vs_Where", strWhere);
				// List type and warehouse id go in beside the order id and where-clause, followed
				// by the same three Include flags as the packing list.
				CoRPRun.Set(r, "@vi_ListType", iListType);
				CoRPRun.Set(r, "@vi_WarehouseID", lWarehouseID);
				CoRPRun.Set(r, "IncludeCanceled", bIncludeCanceled);
				CoRPRun.Set(r, "IncludeBackOrdered", bIncludeBackOrdered);
				CoRPRun.Set(r, "IncludePreviouslyShipped", bIncludePreviouslyShipped);
			}, null, enmDestination, ref strFilename, "Picking List", bShowPrintDialog, objPrinter);
		}
	}
}
