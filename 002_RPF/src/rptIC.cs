namespace RPF
{
	/// <summary>Inventory reports.</summary>
	public class rptIC
	{
		public void InventoryPickingList(object frmParent, int lWarehouseID, int iListType, bool bPickingList, bool bPackingList, string strBatchKey,
			CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bSilent, CoPrinterSettings objPrinter, bool bShowPrintDialog)
		{
			if (bPickingList)
			{
				this.Run(frmParent, "ICPickingList", lWarehouseID, iListType, strBatchKey, enmDestination, ref strFilename, objPrinter, bShowPrintDialog && !bSilent);
			}
			if (bPackingList)
			{
				this.Run(frmParent, "ICPackingList", lWarehouseID, iListType, strBatchKey, enmDestination, ref strFilename, objPrinter, bShowPrintDialog && !bSilent);
			}
		}

		private void Run(object frmParent, string strReport, int lWarehouseID, int iListType, string strBatchKey, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, CoPrinterSettings objPrinter, bool bShowPrintDialog)
		{
			string strPrinter = CoMain.g_strPrinter;
			int nCopies = CoMain.g_intCopies;
			CoRPRun.Run(frmParent, "ICRpts", strReport, r => { CoRPRun.Set(r, "@vi_WarehouseID", lWarehouseID); CoRPRun.Set(r, "@vi_ListType", iListType); CoRPRun.Set(r, "@vs_BatchKey", strBatchKey); },
				null, enmDestination, ref strFilename, strReport, bShowPrintDialog, objPrinter ?? new CoPrinterSettings { DeviceName = strPrinter, Copies = nCopies });
		}
	}
}
