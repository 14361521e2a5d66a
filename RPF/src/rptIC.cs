namespace RPF
{
	/// <summary>Inventory reports.</summary>
	public class rptIC
	{
		/// <summary>
		/// The picking list and/or the packing list of a replenishment batch, both to the printer chosen
		/// (objPrinter, else the current selection, taken before the first list resets it).
		/// </summary>
		public void InventoryPickingList(object frmParent, int lWarehouseID, int iListType, bool bPickingList, bool bPackingList, string strBatchKey,
			CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, bool bSilent, CoPrinterSettings objPrinter, bool bShowPrintDialog)
		{
			CoPrinterSettings objUse = objPrinter ?? new CoPrinterSettings { DeviceName = CoMain.g_strPrinter, Copies = CoMain.g_intCopies };
			if (bPickingList)
			{
				this.Run(frmParent, "ICPickingList", lWarehouseID, iListType, strBatchKey, enmDestination, ref strFilename, objUse, bShowPrintDialog && !bSilent);
			}
			if (bPackingList)
			{
				this.Run(frmParent, "ICPackingList", lWarehouseID, iListType, strBatchKey, enmDestination, ref strFilename, objUse, bShowPrintDialog && !bSilent);
			}
		}

		private void Run(object frmParent, string strReport, int lWarehouseID, int iListType, string strBatchKey, CoRPReportDirect.ReportDestination enmDestination, ref string strFilename, CoPrinterSettings objPrinter, bool bShowPrintDialog)
		{
			CoRPRun.Run(frmParent, "ICRpts", strReport, r => { CoRPRun.Set(r, "@vi_WarehouseID", lWarehouseID); CoRPRun.Set(r, "@vi_ListType", iListType); CoRPRun.Set(r, "@vs_BatchKey", strBatchKey); },
				null, enmDestination, ref strFilename, strReport, bShowPrintDialog, objPrinter);
		}
	}
}
