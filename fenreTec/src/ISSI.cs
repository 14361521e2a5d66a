/*
 * Declares the COM contracts a late-bound client uses to reach the tool set. The client binds to
 * ISSI, hands over its host application and sheet objects as plain object arguments, then calls
 * one of ISSI's Get...Obj methods to obtain a tool-specific interface and invokes that tool's
 * actions by name. Each tool interface is a separate contract with its own fixed Guid. Half of the
 * tool interfaces take a worksheet name so the caller picks the target sheet. Every interface is
 * InterfaceIsIDispatch, so callers resolve members and arguments by name at run time rather than
 * by vtable slot.
 */
namespace fenreTec
{
	using System;
	using System.Runtime.InteropServices;

	using DG.SSLib;
	using DG.SSLib.Excel;

	using DG.SSLib.SQLHelpers;
	using DG.Utils;
	using DG.UI;
	using DG.Utils.Windows;    

	/// <summary>
	/// The Guid identifies this contract to COM clients and must stay fixed once published. No
	/// member carries a DispId attribute, so exported DISPIDs follow declaration order. Inserting
	/// or reordering members shifts them for any client that cached DISPIDs from the type library,
	/// while appending at the end leaves existing ones unchanged.
	/// </summary>
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("CF9DE950-1791-464e-9789-44936AE6BBB4")]
	[ComVisible(true)]
	public interface ISSI
	{
		/// <summary>
		/// xlApp and xlSheet arrive as VARIANTs wrapping the caller's COM objects, so the
		/// implementation must late-bind or cast them. No interop assembly type appears in the
		/// contract.
		/// </summary>
		void ExcelRefresh(object xlApp, object xlSheet);
		void ExcelAppInit(object xlApp);
		void ClearSheet();

		/// <summary>
		/// Each accessor returns another ComVisible IDispatch interface, so the client receives an
		/// object it can call by name. A return type not marked ComVisible would not be
		/// dispatchable from the client.
		/// </summary>
		ISSIGLImport GetGLImportObj();
		ISSIAPImport GetAPImportObj();
		ISSIMeterImport GetMeterImportObj();
		ISSIItemImport GetItemImportObj();
		ISSIItemContractRatesImport GetItemContractRatesImportObj();
		ISSITransfersTool GetTransfersToolObj();
		ISSICountSheetTool GetCountSheetToolObj();
		ISSIDataImportExport GetDataImportExportObj();
		ISSIDataUpgrade55 GetDataUpgrade55();
		ISSICashOpModel GetCashOpModel();
		ISSIPostLeaseCoPayment GetPostLeaseCoPaymentObj();
		ISSISCBillingsAndAccrualsUtil GetSCBillingsAndAccrualsUtilObj();
		ISSISCBillCodesUtil GetSCBillCodesUtilObj();
		ISSISCEquipmentUtil GetSCEquipmentUtilObj();
		ISSIEquipAndCustUtil GetEquipAndCustUtilObj();
		ISSICMContactMergeUtil GetCMContactMergeObj();
		ISSIARCustomerMergeUtil GetARCustomerMergeObj();
		ISSIICItemMergeUtil GetICItemMergeObj();
		/// <summary>
		/// ISSICustomProperties and ISSICustomProps declare the same four members but are distinct
		/// contracts with different Guids and different accessors. A change to one does not carry
		/// over to the other.
		/// </summary>
		ISSICustomProperties GetCustomPropertiesObj();
		ISSICustomProps GetCustomPropsObj();
		ISSIMailFinanceRemit GetMailFinanceRemitObj();
		ISSIARPostPayments GetARPostPaymentsObj();
		ISSIInventoryDevaluation GetInventoryDevaluationObj();
		ISSIEquipItemUpdate GetEquipItemUpdateObj();
		ISSIPOReceiptImport GetPOReceiptImportObj();
		ISSITransferSerializedItems GetTransferSerializedItemsObj();
		ISSIInventoryBinUpdate GetInventoryBinUpdateObj();
		ISSIModelUpdate GetModelUpdateObj();
		ISSISCContractLeasesImport GetSCContractLeasesImportObj();
	}

    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("D0D17E17-72E6-4d2b-AE32-E5A4867D194D")]
    [ComVisible(true)]
    public interface ISSIGLImport
    {
        void Import();
    }

    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("D28310BE-6070-4e81-BC6E-8469F2C430F3")]
    [ComVisible(true)]
    public interface ISSIPostLeaseCoPayment
    {
        /// <summary>
        /// A string[] return crosses COM as a SAFEARRAY of BSTR, which a VBA caller receives into a
        /// Variant rather than a typed String array.
        /// </summary>
        string[] PreConfig(string LeaseCompany);
        void ClearData();
        void HideColumns();
        void CellFocus();
        void UnhideAll();
        void SetUnapplied(string LeaseCompany);
        void OriginalSort();
        void RemittanceSort();
        void InvoiceSort();
        /// <summary>
        /// Positional callers depend on this parameter order. PmtMethod is a plain 32-bit integer
        /// that is not constrained at the interface. The same kind of value is passed to
        /// SetPaymentMethod.
        /// </summary>
        void ImportARReceipts(bool PrePost, int PmtMethod, string LeaseCompany);
        void GetOriginal();
        void SetPaymentMethod(int PmtMethod);               
    }

    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("0CD84487-9F84-404f-A700-6640F0C16A43")]
    [ComVisible(true)]
    public interface ISSIMeterImport
    {
        /// <summary>
        /// Import takes a source string, while ImportList and Clear take a sheet string, so the two
        /// kinds of argument are not interchangeable.
        /// </summary>
        void Import(string sSource);
        string[] GetSourcesList();
        void ImportList(string sSheet);
        void Clear(string sSheet);
    }


    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("5A308129-9B33-4ee5-AE26-767D05F66D0C")]
    [ComVisible(true)]
    public interface ISSIItemImport
    {
        /// <summary>
        /// Parameter names differ between members (sSheetName vs sheetName). IDispatch matches
        /// named arguments through these names, so renaming one breaks any caller that passes it by
        /// name.
        /// </summary>
        void Import(string sSheetName);
        void Validate(string sSheetName);
        void Export(string sheetName);
        void Clear(string sheetName);
        void GetMIDBItems(string sSheetName);
    }
    /// <summary>
    /// The Guids of this interface, ISSIItemImport, ISSISCBillCodesUtil and
    /// ISSIItemContractRatesImport differ only in their last character. A Guid copied for a new
    /// interface must be changed so that each stays unique.
    /// </summary>
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("5A308129-9B33-4ee5-AE26-767D05F66D0D")]
    [ComVisible(true)]
    public interface ISSISCBillingsAndAccrualsUtil
    {
        void Import(string sSheetName);
        void Validate(string sSheetName);
        void Export(string sheetName);
        void Clear(string sheetName);
    }
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("5A308129-9B33-4ee5-AE26-767D05F66D0E")]
    [ComVisible(true)]
    public interface ISSISCBillCodesUtil
    {
        void Import(string sSheetName);
        void Validate(string sSheetName);
        void Export(string sheetName);
        void Clear(string sheetName);
    }
    
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("9F063492-ECC3-4a50-8EEF-37DE3685B6BF")]
    [ComVisible(true)]
    public interface ISSISCEquipmentUtil
    {
        /// <summary>
        /// These members take no sheet name, so the target data is whatever the implementation
        /// itself reads rather than a sheet chosen by the caller.
        /// </summary>
        void Import();
        void Validate();
        void Clear();
    }
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("EE7F669F-649D-4188-99B2-69A52796A0CC")]
    [ComVisible(true)]
    public interface ISSISCContractLeasesImport
    {
        void Import(string sSheetName);
        void Validate(string sSheetName);
        void Export(string sheetName);
        void Clear(string sheetName);
    }

    /// <summary>
    /// This interface has no Validate. It has ValidateAssignments, which pairs with
    /// UpdateAssignments, alongside the usual Import, Export and Clear.
    /// </summary>
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("4AAE899C-91EF-4d90-9B7D-15B35AA1642C")]
    [ComVisible(true)]
    public interface ISSIEquipAndCustUtil
    {        
        void Import(string sSheetName);
        void Export(string sSheetName);
        void UpdateAssignments(string sSheetName);
        void ValidateAssignments(string sSheetName);
        void Clear(string sSheetName);
    }

    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("F18C7519-E8FA-4890-86D1-F0ACAB9A293F")]
    [ComVisible(true)]
    public interface ISSICMContactMergeUtil
    {
        /// <summary>
        /// Merge, Validate and Clear share their names with ISSIICItemMergeUtil and
        /// ISSIARCustomerMergeUtil. Each interface's Guid keeps them separate contracts even though
        /// a script calls them identically.
        /// </summary>
        void Merge();
        void Validate();        
        void Clear();
    }

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("561CCD96-25E4-43F3-A570-F616B9110819")]
	[ComVisible(true)]
	public interface ISSICustomProperties
	{
		void Import(string sSheetName);
		void Validate(string sSheetName);
		void Export(string sheetName);
		void Clear(string sheetName);
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("5074A4A9-673F-4B7C-A5C6-6A266F02FB6F")]
	[ComVisible(true)]
	public interface ISSICustomProps
    {
		void Import(string sSheetName);
		void Validate(string sSheetName);
		void Export(string sheetName);
		void Clear(string sheetName);
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("A33E15F0-A169-43c5-B1ED-8F6CD27CD47C")]
	[ComVisible(true)]
	public interface ISSIDataImportExport
	{
		void Import(string sSheetName);
		void Export(string sSheetName);
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("13F4AC87-50CA-4814-94DB-5BC5E5056249")]
	[ComVisible(true)]
	public interface ISSIDataUpgrade55
	{
		/// <summary>
		/// InsertAndUpdate is declared next to Import and Export and takes the same sheet-name
		/// argument.
		/// </summary>
		void Import(string sSheetName);
		void Export(string sSheetName);
		void InsertAndUpdate(string sSheetName);
		void Validate(string sSheetName);
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("FCF7278F-3E17-4935-A569-8C7C6D912013")]
	[ComVisible(true)]
	public interface ISSIARPostPayments
	{
		void PostPayments();
		void Validate();
		void Clear();
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("039AE3B1-0583-4A6D-BD4E-7F3B355C7E39")]
    [ComVisible(true)]
    public interface ISSIICItemMergeUtil
    {
        void Merge();
        void Validate();
        void Clear();
    }

    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("048A79F4-755F-45B1-9F80-613BD38CB819")]
    [ComVisible(true)]
    public interface ISSIARCustomerMergeUtil
    {
        void Merge();
        void Validate();
        void Clear();
    }

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("1FAA8CCC-F8BF-42ab-9312-2A59576CE3EC")]
	[ComVisible(true)]
	public interface ISSICashOpModel
	{
		/// <summary>
		/// Create, Update, Save and Delete each name the sheet they act on, so one implementation
		/// can serve several sheets.
		/// </summary>
		void Create(string SheetName);
		void Update(string SheetName);
		void Save(string SheetName);
		void Delete(string SheetName);
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("FA407740-2EB2-49f5-9400-DDE9FD287E84")]
	[ComVisible(true)]
	public interface ISSITransfersTool
	{
		/// <summary>
		/// DateTime crosses IDispatch as an OLE Automation DATE, a double. DateTime.Kind is not
		/// carried, so the implementation receives an unspecified-kind value.
		/// </summary>
		void Process(DateTime dt);
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("E430FB0A-A6B7-47d5-9557-054D8436950E")]
	[ComVisible(true)]
	public interface ISSICountSheetTool
	{
		/// <summary>
		/// These bool results travel as VARIANT_BOOL, where True is -1, which VBA reads directly as
		/// Boolean.
		/// </summary>
		bool ExportBatch();
		bool ImportBatch();
		void ImportCount();
		void ResetSheet();
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("86B13E48-7444-455D-8E6F-504875E21388")]
	[ComVisible(true)]
	public interface ISSIInventoryDevaluation
	{
		void DevalueInventory();
		void Validate();
		void Clear();
	}

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("EDBB086D-F294-4AFD-A5F6-5D6224589769")]
    [ComVisible(true)]
    public interface ISSIEquipItemUpdate
    {
        /// <summary>
        /// Update is the only member, so this interface carries no clear or validate step.
        /// </summary>
        void Update();
    }
    
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("87530989-CCBC-44B2-8D61-573FE42EF8AE")]
	[ComVisible(true)]
	public interface ISSIPOReceiptImport
	{
		/// <summary>
		/// Same four-member shape as the other sheet-based import interfaces. The differing
		/// parameter names also count for named-argument callers.
		/// </summary>
		void Import(string sSheetName);
		void Validate(string sSheetName);
		void Export(string sheetName);        
		void Clear(string sheetName);
	}
    
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("9C88AE8B-2D9D-4671-A124-C45AC197C273")]
	[ComVisible(true)]
	public interface ISSITransferSerializedItems
	{
		void Import();
		void Validate();
		void Clear();
	}
    
	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("CCA26547-727A-4B19-88A1-1D4B552C7846")]
	[ComVisible(true)]
    public interface ISSIInventoryBinUpdate
    {
        /// <summary>
        /// Update, Validate and Clear all take the sheet name, so a caller must pass the same sheet
        /// to each to act on one data set.
        /// </summary>
        void Update(string sSheetName);
        void Validate(string sSheetName);
        void Clear(string sSheetName);
    }

	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("E12EB4F1-9F02-4392-B0F1-F7AE05D0FB50")]
	[ComVisible(true)]
	public interface ISSIMailFinanceRemit
	{
		/// <summary>
		/// Member names match ISSIARPostPayments, but this is a separate contract with its own
		/// Guid.
		/// </summary>
		void PostPayments();
		void Validate();
		void Clear();
	}

   	[InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("5A308129-9B33-4ee5-AE26-767D05F66D0A")]
	[ComVisible(true)]
	public interface ISSIItemContractRatesImport
	{
		void Import(string sSheetName);
		void Validate(string sSheetName);
		void Export(string sheetName);
		void Clear(string sheetName);
	}

    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("2019612A-491A-48C8-A69D-D5425E136275")]
    [ComVisible(true)]
    public interface ISSIModelUpdate
    {
        /// <summary>
        /// Like ISSISCEquipmentUtil and ISSITransferSerializedItems, this offers parameterless
        /// Import, Validate and Clear.
        /// </summary>
        void Import();
        void Validate();
        void Clear();
    }
}
