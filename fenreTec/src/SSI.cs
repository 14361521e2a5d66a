/*
 * Provides the COM-visible entry object that client code creates first, and that then hands out a
 * new tool object for each import or utility it needs. Its constructor runs Stage0 once: unless an
 * assembly whose name contains "shCOMM" is already loaded, it initializes _mgr with this
 * assembly's folder and hooks the current AppDomain. ExcelRefresh refreshes a worksheet in three
 * steps. It wraps the caller's Excel application, sheet and active workbook, and points the
 * DG.SSLib Excel helper at that application. It then reads the query settings stored in the active
 * worksheet, builds and runs the query, and writes the resulting table back into the sheet.
 * Finally it restores the cursor and disposes the wrappers.
 */
namespace fenreTec
{
    using System;
    using System.Data;
    using System.Runtime.InteropServices;

    using DG.SSLib;
    using DG.SSLib.Excel;

    using DG.Utils.COM;

    // HttpUtility

    using System.Web;
    using System.Collections.Generic;
    using System.Reflection;
    using DG.Utils;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("AAB88581-3A3E-45e5-9D54-EAD020C75DF0")]
    public class SSI : ISSI
    {
        /// <summary>
        /// Set only at the end of Stage0 and checked at its start, so Stage0's work runs at most
        /// once per instance.
        /// </summary>
        private bool _bInstanceInitialized;

        /// <summary>
        /// Stage0 runs here, before any COM call can reach the instance.
        /// </summary>
        public SSI()
        {
            Stage0();
        }

        public void ExcelRefresh(object xlApp, object xlSheet)
        {
            DGLateBoundComObject objExcel = new DGLateBoundComObject(xlApp);
            DGLateBoundComObject objWs = new DGLateBoundComObject(xlSheet);
            // The workbook is not passed in by the caller; it is whatever workbook Excel reports
            // as active when the refresh starts.
            DGLateBoundComObject objWb = objExcel.GetPropertyObject("ActiveWorkbook");

            // Fallback written back in finally if reading the current Cursor throws before this
            // value is replaced.
            int lastCursorPtr = -4143;

            try
            {
                // Makes the DG.SSLib Excel helpers act on the caller's Excel instance during the
                // export.
                DG.SSLib.Excel.Application.SetInstanceFromObj(xlApp);
                lastCursorPtr = (int)objExcel.GetProperty("Cursor");
                // The cursor is changed only after the old value has been saved, so finally can
                // put it back.
                objExcel.SetProperty("Cursor", 2);
               
                ExportDataToExcelWorksheet(objExcel, objWb, objWs);

                return;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception whose message is the full ex.ToString() text,
                // stack trace included, so the original exception type does not reach the COM
                // caller.
                throw new Exception(ex.ToString());
            }
            finally
            {
                // Runs on success and on failure alike: the cursor is restored first, while
                // objExcel is still usable, and the wrappers are disposed afterwards.
                objExcel.SetProperty("Cursor", lastCursorPtr);
                objExcel.Dispose();
                objWs.Dispose();
                objWb.Dispose();

                objExcel = null;
                objWs = null;
                objWb = null;

                // Forces a collection right after the wrapper references are dropped, so they are
                // reclaimed now rather than at some later collection.
                GC.Collect();
            }                        
        }
        /// <summary>
        /// Does the same instance binding as the first step of ExcelRefresh, without reading or
        /// writing any sheet data.
        /// </summary>
        public void ExcelAppInit(object xlApp)
        {
            DG.SSLib.Excel.Application.SetInstanceFromObj(xlApp);
        }
        public void ClearSheet()
        {
            Common.ClearSheet();
        }        
        /// <summary>
        /// Each factory method below returns a new object on every call, so callers never share
        /// state through this class.
        /// </summary>
        public ISSICashOpModel GetCashOpModel()
        {
            return new SSICashOpModel();
        }
        public ISSIGLImport GetGLImportObj()
        {
            return new SSIGLImport();
        }
        public ISSIAPImport GetAPImportObj()
        {
            return new SSIAPImport();
        }
        
        public ISSIMeterImport GetMeterImportObj()
        {
            return new SSIMeterImport();
        }
        public ISSIItemImport GetItemImportObj()
        {
            return new SSIItemImport();
        }
        public ISSIItemContractRatesImport GetItemContractRatesImportObj()
        {
            return new SSIItemContractRatesImport();
        }
        public ISSISCBillingsAndAccrualsUtil GetSCBillingsAndAccrualsUtilObj()
        {
            return new SSISCBillingsAndAccrualsUtil();
        }
        public ISSISCBillCodesUtil GetSCBillCodesUtilObj()
        {
            return new SSISCBillCodesUtil();
        }
        public ISSITransfersTool GetTransfersToolObj()
        {
            return new SSITransfersTool();
        }
        public ISSICountSheetTool GetCountSheetToolObj()
        {
            return new SSICountSheetTool();
        }
        public ISSIDataImportExport GetDataImportExportObj()
        {
            return new SSIDataImportExport();
        }
        public ISSIDataUpgrade55 GetDataUpgrade55()
        {
            return new SSIDataUpgrade55();
        }
        public ISSIPostLeaseCoPayment GetPostLeaseCoPaymentObj()
        {
            return new SSIPostLeaseCoPayment();
        }
        public ISSISCEquipmentUtil GetSCEquipmentUtilObj()
        {
            return new SSISCEquipmentUtil();
        }
        public ISSIEquipAndCustUtil GetEquipAndCustUtilObj()
        {
            return new SSIEquipAndCustUtil();
        }
        public ISSICMContactMergeUtil GetCMContactMergeObj()
        {
            return new SSICMContactMergeUtil();
        }        
        public ISSIARCustomerMergeUtil GetARCustomerMergeObj()
        {
            return new SSIARCustomerMergeUtil();
        }        
        public ISSIICItemMergeUtil GetICItemMergeObj()
        {
            return new SSIICItemMergeUtil();
        }
		public ISSICustomProperties GetCustomPropertiesObj()
		{
			return new SSICustomProperties();
		}
		public ISSICustomProps GetCustomPropsObj()
		{
			return new SSICustomProps();
		}
		public ISSIMailFinanceRemit GetMailFinanceRemitObj()
		{
			return new SSIMailFinanceRemit();
		}
		public ISSIARPostPayments GetARPostPaymentsObj()
		{
			return new SSIARPostPayments();
		}
        public ISSIInventoryDevaluation GetInventoryDevaluationObj()
        {
        	return new SSIInventoryDevaluation();
        }
        public ISSIEquipItemUpdate GetEquipItemUpdateObj()
        {
            return new SSIEquipItemUpdate();
        }
        public ISSIPOReceiptImport GetPOReceiptImportObj()
        {
            return new SSIPOReceiptImport();
        }
        public ISSITransferSerializedItems GetTransferSerializedItemsObj()
        {
        	return new SSITransferSerializedItems();
        }

        public ISSIInventoryBinUpdate GetInventoryBinUpdateObj()
        {
            return new SSIInventoryBinUpdate();
        }
        public ISSIModelUpdate GetModelUpdateObj()
        {
            return new SSIModelUpdate();
        }
        public ISSISCContractLeasesImport GetSCContractLeasesImportObj()
        {
            return new SSISCContractLeasesImport();
        }
        
        #region Private Methods        
        /// <summary>
        /// Uses the Dictionary indexer, so a worksheet whose config lacks any of the seven keys
        /// makes this throw KeyNotFoundException before any query runs.
        /// </summary>
        private void ExportDataToExcelWorksheet(DGLateBoundComObject objExcel, DGLateBoundComObject objWb, DGLateBoundComObject objWs)
        {
            Dictionary<string, string> objConfig = DG.Utils.COM.Excel.GetDataConfigFromActiveExcelWorksheet(objExcel);

            string AppSource = objConfig["AppSource"];
            string DialogType = objConfig["DialogType"];
            string Query = objConfig["Query"];
            string FilterState = objConfig["FilterState"]; ;
            string AdditionalWhere = objConfig["AdditionalWhere"]; ;
            string Title = objConfig["Title"];
            string FilterName = objConfig["FilterName"];

            // FilterState is HTML-decoded before the query is built, and the built query is
            // decoded again, so an entity such as "&lt;" in the stored text reaches the database
            // as "<".
            string filter = Common.GetQuery(AppSource, DialogType, Query, HttpUtility.HtmlDecode(FilterState), AdditionalWhere);
            filter = HttpUtility.HtmlDecode(filter);

            // An empty query text, or a null table from GetDataTable, leaves the worksheet
            // untouched without raising an error.
            if (filter.Length > 0)
            {
                DataTable dt = Common.GetDataTable(filter);
                if (dt != null)
                {
                    DG.Utils.COM.Excel.ExportDataToExcelWorksheet(objExcel, objWb, objWs, dt, Title, null);
                }
            }
        }

        /// <summary>
        /// Scans the loaded assemblies; the first full name that contains "shCOMM" as a
        /// case-sensitive substring stops the scan and skips the _mgr setup.
        /// </summary>
        private void Stage0()
        {
            if (_bInstanceInitialized) return;

            bool bInDGLobot = false;

            // Look at current AppDomain.
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.FullName.Contains("shCOMM"))
                {
                    bInDGLobot = true;
                    break;
                }
            }

            if (!bInDGLobot)
            {
                // _mgr is given the folder that holds this assembly, then hooked to the current
                // AppDomain.
                _mgr.Init0(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                _mgr.Hook(System.AppDomain.CurrentDomain);
            }
            // The flag is set whether or not _mgr was hooked.
            _bInstanceInitialized = true;
        }
        /// <summary>
        /// Field initializers run before the constructor body, so _mgr already exists when the
        /// constructor calls Stage0.
        /// </summary>
        AsMgr _mgr = new AsMgr();
        
        #endregion
    }
}
