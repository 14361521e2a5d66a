/*
 * Exposes spreadsheet operations such as import, validate, export and clear to COM clients through
 * thin wrapper classes, each implementing its own interface. Every method forwards at once to a
 * worker type from the referenced DG.SSLib libraries, mostly by constructing a fresh worker for
 * that single call, so no state is kept on a wrapper between calls. Several wrappers map an exact
 * sheet name to a SheetImportExportBase subclass and then call Import or Validate on it. For most
 * of these an unrecognised name yields null and the call quietly does nothing. The wrappers
 * enforce no order between validate, import, export and clear; sequencing is left to the caller.
 */
using System;
using System.Web;
using System.Security;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Runtime.InteropServices;
using DG.SSLib;
using DG.SSLib.ImportClasses;
using System.Windows.Forms;

namespace fenreTec
{
    /// <summary>
    /// ClassInterfaceType.None means COM generates no class interface, so clients must bind through
    /// ISSICustomProperties. The Guid attribute fixes the CLSID clients create the object by, so
    /// changing it breaks existing registrations; the same holds for every wrapper below.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("09AE7ADF-084C-48E9-8084-97A07E79DAB8")]
    [ComVisible(true)]
    public class SSICustomProperties : ISSICustomProperties
    {
        #region ISSICustomProperties Members

        public void Import(string sSheetName)
        {
            // Forwards to static members of CustomProperties with the sheet name unchanged, so the
            // choice of sheet rests with the caller.
            CustomProperties.Import(sSheetName);
        }

        public void Validate(string sSheetName)
        {
            CustomProperties.Validate(sSheetName);
        }

        public void Export(string sSheetName)
        {
            CustomProperties.Export(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            // The interface's Clear maps onto the helper's ClearSheet; only the method name
            // differs.
            CustomProperties.ClearSheet(sSheetName);
        }
        #endregion
    }
    /// <summary>
    /// Unlike the sheet-name wrappers, these methods take no arguments, so the merge target is
    /// decided inside the worker classes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0728A315-363B-4234-A579-290F347021FA")]
    [ComVisible(true)]
    public class SSIICItemMergeUtil : ISSIICItemMergeUtil
    {
        #region ISSIICItemMergeUtil Members

        public void Merge()
        {
            // A new ICItemMerge is built on every call, so Validate and Merge never share an
            // instance, and nothing found during validation is carried over to the merge through
            // this wrapper.
            new ICItemMerge().Merge();
        }

        public void Validate()
        {
            new ICItemMerge().Validate();
        }

        public void Clear()
        {
            // Uses the parameterless Common.ClearSheet overload, so which sheet is cleared is
            // chosen inside Common and not by the caller.
            Common.ClearSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("FD461CB6-2BF9-4B07-A031-6C34B663C71D")]
    [ComVisible(true)]
    public class SSIARCustomerMergeUtil : ISSIARCustomerMergeUtil
    {
        #region ISSIARCustomerMergeUtil Members

        public void Merge()
        {
            // Same pattern as the item merge: one ARCustomerMerge per call, with no shared state
            // between Merge and Validate here.
            new ARCustomerMerge().Merge();
        }

        public void Validate()
        {
            new ARCustomerMerge().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("21687969-4C4B-4807-A4CD-A2C7A05E1383")]
    [ComVisible(true)]
    public class SSIARPostPayments : ISSIARPostPayments
    {
        #region ISSIARPostPayments Members
        /// <summary>
        /// Each call builds its own ARPostPayments, so posting does not reuse an object that
        /// Validate created.
        /// </summary>
        public void PostPayments()
        {
            new ARPostPayments().PostPayments();
        }
        public void Validate()
        {
            new ARPostPayments().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }
        #endregion
    }

    /// <summary>
    /// Contact merge wrapper following the same Merge/Validate/Clear shape as the item and customer
    /// merge wrappers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7F4FC221-2740-48d4-908A-F4F07DDEE162")]
    [ComVisible(true)]
    public class SSICMContactMergeUtil : ISSICMContactMergeUtil
    {
        #region ISSICMContactMergeUtil Members

        public void Merge()
        {
            new CMContactMerge().Merge();
        }

        public void Validate()
        {
            new CMContactMerge().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }

        #endregion
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5242F876-C604-4AEE-B0CA-76015AB5BA1C")]
    [ComVisible(true)]
    public class SSICustomProps : ISSICustomProps
    {
        #region ISSICustomProps Members

        /// <summary>
        /// Import and Validate both go through GetSheetImportBase and then call the matching
        /// SheetImportExportBase method on the object it returns.
        /// </summary>
        public void Import(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);
            // GetSheetImportBase always constructs an object here, so this check never skips and
            // any sheet name, unknown ones included, reaches CustomPropsInsertUpdate.
            if (sheetImportBase != null)
                sheetImportBase.Import();
        }

        public void Validate(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);
            if (sheetImportBase != null)
                sheetImportBase.Validate();
        }

        public void Export(string sSheetName)
        {
            // Export and Clear bypass the insert/update object and call static CustomProps
            // members. Import and export therefore run through different classes.
            CustomProps.Export(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            CustomProps.ClearSheet(sSheetName);
        }

        /// <summary>
        /// Unlike the lookups in the rate and bill-code wrappers, this one has no switch; every
        /// name produces a CustomPropsInsertUpdate bound to that name.
        /// </summary>
        private SheetImportExportBase GetSheetImportBase(string sSheetName)
        {
            return new CustomPropsInsertUpdate(sSheetName);
        }

        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6A17656B-2C9F-4cd6-830D-428B30EA154D")]
    [ComVisible(true)]
    public class SSIEquipAndCustUtil : ISSIEquipAndCustUtil
    {
        #region ISSIEquipAndCustUtil Members

        /// <summary>
        /// Only two exact, case-sensitive names are handled. Import("SCEquipments") runs
        /// EquipmentHierarchy.Import(), while Import("scequipments") or any other name leaves
        /// importBase null and does nothing.
        /// </summary>
        public void Import(string sSheetName)
        {
            SheetImportExportBase importBase = null;
            switch (sSheetName)
            {
                // This wrapper sends "ARCustomers" to CustomersHierarchy, while
                // SSIDataImportExport sends the same sheet name to ARCustomers, so the handler
                // depends on which COM object the caller uses.
                case "ARCustomers":
                    importBase = new CustomersHierarchy();
                    break;
                case "SCEquipments":
                    importBase = new EquipmentHierarchy();
                    break;
            }
            if (importBase != null)
                importBase.Import();
        }

        public void Export(string sSheetName)
        {
            // Export builds an EquipAndCustUtil bound to the sheet and hands it to Common.Export
            // with -1, -1, the same arguments the other Common.Export calls in this file pass.
            Common.Export(new EquipAndCustUtil(sSheetName), -1, -1);
        }
        public void UpdateAssignments(string sSheetName)
        {
            // UpdateAssignments and ValidateAssignments use the parameterless constructor and pass
            // the sheet name to the method instead.
            new EquipAndCustUtil().UpdateAssignments(sSheetName);
        }
        public void ValidateAssignments(string sSheetName)
        {
            new EquipAndCustUtil().ValidateAssignments(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            // Clearing goes through a static EquipAndCustUtil member, so no instance is created.
            EquipAndCustUtil.ClearSheet(sSheetName);
        }

        #endregion
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("212689E7-0948-4169-A625-252E5853BB53")]
    [ComVisible(true)]
    public class SSIEquipItemUpdate : ISSIEquipItemUpdate
    {
        #region ISSIEquipItemUpdate Members

        public void Update()
        {
            // Single-operation wrapper: one EquipItemUpdate per call, with no sheet name and no
            // validate or clear step exposed here.
            new EquipItemUpdate().Update();
        }

        #endregion
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BBF9F0DA-7651-4275-90C7-18EF2DD3083A")]
    [ComVisible(true)]
    public class SSIInventoryBinUpdate : ISSIInventoryBinUpdate
    {
        #region ISSIInventoryBinUpdate Members

        public void Update(string sSheetName)
        {
            // The sheet name is passed to the method, not the constructor; Update and Validate
            // each get their own InventoryBinUpdate.
            new InventoryBinUpdate().Update(sSheetName);
        }

        public void Validate(string sSheetName)
        {
            new InventoryBinUpdate().Validate(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            // Static clear on InventoryBinUpdate, taking the sheet name.
            InventoryBinUpdate.ClearSheet(sSheetName);
        }

        #endregion
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6B7DD363-2F66-464B-987F-F39E903D3593")]
    [ComVisible(true)]
    public class SSIInventoryDevaluation : ISSIInventoryDevaluation
    {
        #region ISSIInventoryDevaluation Members

        public void DevalueInventory()
        {
            // The interface's DevalueInventory maps to the worker's Devalue; a separate instance
            // serves Validate.
            new InventoryDevaluation().Devalue();
        }
        public void Validate()
        {
            new InventoryDevaluation().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CD897B7C-1C75-4B6D-BDCF-C778B4668B20")]
    [ComVisible(true)]
    public class SSIMailFinanceRemit : ISSIMailFinanceRemit
    {
        #region ISSIMailFinanceRemit Members
        public void PostPayments()
        {
            // PostPayments and Validate each construct a new MailFinanceRemit, the same shape as
            // SSIARPostPayments.
            new MailFinanceRemit().PostPayments();
        }
        public void Validate()
        {
            new MailFinanceRemit().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2019612A-491A-48C8-A69D-D5425E136275")]
    [ComVisible(true)]
    public class SSIModelUpdate : ISSIModelUpdate
    {
        #region ISSIModelUpdate Members

        public void Import()
        {
            // ModelUpdateUtil is built with no arguments for both Import and Validate.
            new ModelUpdateUtil().Import();
        }

        public void Validate()
        {
            new ModelUpdateUtil().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }

        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("07CDD229-A7B9-4670-8D83-988613889CBF")]
    [ComVisible(true)]
    public class SSIPOReceiptImport : ISSIPOReceiptImport
    {
        #region ISSIPOReceiptImport Members

        public void Import(string sSheetName)
        {
            new POReceiptImport().Import();
        }

        public void Validate(string sSheetName)
        {
            new POReceiptImport().Validate();
        }

        public void Export(string sSheetName)
        {
            // Export passes a new POReceiptImport to Common.Export with -1, -1, so the worker
            // object itself is what Common exports from.
            Common.Export(new POReceiptImport(), -1, -1);
        }

        public void Clear(string sSheetName)
        {
            // Clear uses the one-argument Common.ClearSheet overload, so the caller's sheet is
            // cleared, unlike the parameterless overload the merge wrappers use.
            Common.ClearSheet(sSheetName);
        }

        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("DA327831-CE0A-49F8-9B8E-4A50D076BACE")]
    [ComVisible(true)]
    public class SSISCContractLeasesImport : ISSISCContractLeasesImport
    {
        #region ISSISCContractLeasesImport Members

        public void Import(string sSheetName)
        {
            // Contract-lease import follows the same layout as the PO receipt wrapper: Import,
            // Validate and Export each build a new SCContractLeasesImport.
            new SCContractLeasesImport().Import();
        }

        public void Validate(string sSheetName)
        {
            new SCContractLeasesImport().Validate();
        }

        public void Export(string sSheetName)
        {
            Common.Export(new SCContractLeasesImport(), -1, -1);
        }

        public void Clear(string sSheetName)
        {
            Common.ClearSheet(sSheetName);
        }

        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CF671764-851C-4d0d-B204-B7E0879643B1")]
    [ComVisible(true)]
    public class SSISCEquipmentUtil : ISSISCEquipmentUtil
    {
        #region ISSISCEquipmentUtil Members

        public void Import()
        {
            // SCEquipmentUtil handles Import and Validate; Clear again uses the parameterless
            // Common.ClearSheet.
            new SCEquipmentUtil().Import();
        }

        public void Validate()
        {
            new SCEquipmentUtil().Validate();
        }

        public void Clear()
        {
            Common.ClearSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3238F0C-BB54-4e77-81D3-F1D693CF07A8")]
    [ComVisible(true)]
    public class SSIItemContractRatesImport : ISSIItemContractRatesImport
    {
        #region ISSIItemContractRatesImport Members

        /// <summary>
        /// These constants are the exact sheet names GetSheetImportBase switches on. A C# string
        /// switch compares ordinally and case-sensitively, so the caller's sheet name must match
        /// this text exactly.
        /// </summary>
        public const string IC_ITEM_RATE = "Insert And Update Item Rates";
        public const string IC_ITEM_RATE_OVERRIDES = "Insert And Update Item Rate Ove";

        #region ISSIItemContractRatesImport Members

        /// <summary>
        /// Import and Validate share the same lookup; an unmatched name makes both return without
        /// action.
        /// </summary>
        public void Import(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);

            if (sheetImportBase != null)
                sheetImportBase.Import();
        }

        public void Validate(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);

            if (sheetImportBase != null)
                sheetImportBase.Validate();
        }

        public void Export(string sSheetName)
        {
            // Export and Clear take any sheet name and go straight to static ItemContractRatesUtil
            // members, with no lookup.
            ItemContractRatesUtil.Export(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            ItemContractRatesUtil.ClearSheet(sSheetName);
        }

        #endregion

        /// <summary>
        /// Maps a sheet name to its worker. IC_ITEM_RATE gives ICItemsContractRateUpdate,
        /// IC_ITEM_RATE_OVERRIDES gives ICItemsContractRateOverridesInsertUpdate, and anything else
        /// returns null.
        /// </summary>
        private SheetImportExportBase GetSheetImportBase(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = null;
            switch (sSheetName)
            {
                case IC_ITEM_RATE:
                    sheetImportBase = new ICItemsContractRateUpdate();
                    break;
                case IC_ITEM_RATE_OVERRIDES:
                    sheetImportBase = new ICItemsContractRateOverridesInsertUpdate();
                    break;
            }
            return sheetImportBase;
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3238F0C-BB54-4e77-81D3-F1D693CF07A5")]
    [ComVisible(true)]
    public class SSISCBillCodesUtil : ISSISCBillCodesUtil
    {
        #region ISSISCBillCodesUtil Members

        /// <summary>
        /// Four sheet names, one per coverage-code/exception combination, each tied to its own
        /// SCBillCodes worker in GetSheetImportBase.
        /// </summary>
        public const string SUPPLIESCOVERAGECODES_SERVICECODES = "SuppliesCovCodes_ServiceCodes";
        public const string PARTSCOVERAGECODES_SERVICECODES = "PartsCovCodes_ServiceCodes";
        public const string SUPPLIESCOVERAGECODES_ITEMEXCEPTIONS = "SuppliesCovCodes_ItemExceptions";
        public const string PARTSCOVERAGECODES_ITEMEXCEPTIONS = "PartsCovCodes_ItemExceptions";

        #region ISSISCBillCodesUtil Members

        public void Import(string sSheetName)
        {
            // The same lookup-then-dispatch as the rate wrapper: a null from GetSheetImportBase
            // means the name was not one of the four constants, and nothing runs.
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);

            if (sheetImportBase != null)
                sheetImportBase.Import();
        }

        public void Validate(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);

            if (sheetImportBase != null)
                sheetImportBase.Validate();
        }

        public void Export(string sSheetName)
        {
            // Export and Clear take any sheet name and go to static SCBillCodesUtil members
            // without the name check.
            SCBillCodesUtil.Export(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            SCBillCodesUtil.ClearSheet(sSheetName);
        }

        #endregion

        /// <summary>
        /// For example, "PartsCovCodes_ItemExceptions" yields
        /// SCBillCodes_PartsCoverageCodes_ItemExceptions, while "PartsCovCodes_Itemexceptions"
        /// differs in case and returns null.
        /// </summary>
        private SheetImportExportBase GetSheetImportBase(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = null;
            switch (sSheetName)
            {
                case SUPPLIESCOVERAGECODES_SERVICECODES:
                    sheetImportBase = new SCBillCodes_SuppliesCoverageCodes_ServiceCodes();
                    break;
                case PARTSCOVERAGECODES_SERVICECODES:
                    sheetImportBase = new SCBillCodes_PartsCoverageCodes_ServiceCodes();
                    break;
                case SUPPLIESCOVERAGECODES_ITEMEXCEPTIONS:
                    sheetImportBase = new SCBillCodes_SuppliesCoverageCodes_ItemExceptions();
                    break;
                case PARTSCOVERAGECODES_ITEMEXCEPTIONS:
                    sheetImportBase = new SCBillCodes_PartsCoverageCodes_ItemExceptions();
                    break;
            }
            return sheetImportBase;
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3238F0C-BB54-4e77-81D3-F1D693CF07A4")]
    [ComVisible(true)]
    public class SSISCBillingsAndAccrualsUtil : ISSISCBillingsAndAccrualsUtil
    {
        #region ISSISCBillingsAndAccrualsUtil Members

        /// <summary>
        /// Sheet names selecting the invoice-void or accrual-void worker; they must match the
        /// caller's text exactly.
        /// </summary>
        public const string SC_BILLINGS_VOID = "Void Invoices";
        public const string SC_ACCRUALS_VOID = "Void Accruals";

        #region ISSISCBillingsAndAccrualsUtil Members

        public void Import(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);

            if (sheetImportBase != null)
                sheetImportBase.Import();
        }

        public void Validate(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = GetSheetImportBase(sSheetName);

            if (sheetImportBase != null)
                sheetImportBase.Validate();
        }

        public void Export(string sSheetName)
        {
            // Export and Clear use static SCBillingsAndAccrualsUtil members for every sheet name,
            // including ones GetSheetImportBase rejects.
            SCBillingsAndAccrualsUtil.Export(sSheetName);
        }

        public void Clear(string sSheetName)
        {
            SCBillingsAndAccrualsUtil.ClearSheet(sSheetName);
        }
        #endregion
        /// <summary>
        /// Returns SCBillingsVoid for SC_BILLINGS_VOID, SCAccrualsVoid for SC_ACCRUALS_VOID, and
        /// null otherwise, which turns Import and Validate into no-ops.
        /// </summary>
        private SheetImportExportBase GetSheetImportBase(string sSheetName)
        {
            SheetImportExportBase sheetImportBase = null;
            switch (sSheetName)
            {
                case SC_BILLINGS_VOID:
                    sheetImportBase = new SCBillingsVoid();
                    break;
                case SC_ACCRUALS_VOID:
                    sheetImportBase = new SCAccrualsVoid();
                    break;
            }
            return sheetImportBase;
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9BC41C5B-5D40-48dd-8990-00EF90A98015")]
    [ComVisible(true)]
    public class SSIAPImport : ISSIAPImport
    {
        #region ISSIAPImport Members

        /// <summary>
        /// The two parameterless entry points differ only in the flag they pass: Import() sends
        /// false and ImportXerox() sends true to the shared overload.
        /// </summary>
        public void Import()
        {
            Import(false);
        }

        public void ImportXerox()
        {
            Import(true);
        }

        /// <summary>
        /// Single place that constructs APImport. The flag goes through unchanged to
        /// APImport.Import, which decides what the mode changes.
        /// </summary>
        public void Import(bool bXeroxMode)
        {
            new APImport().Import(bXeroxMode);
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9461C77F-7293-4e22-8EEA-6F8E5DB6111A")]
    [ComVisible(true)]
    public class SSICashOpModel : ISSICashOpModel
    {
        #region ISSICashOpModel Members

        /// <summary>
        /// Every operation goes through the static CashOpModel.Model member instead of a newly
        /// constructed object, unlike most wrappers in this file.
        /// </summary>
        public void Create(string SheetName)
        {
            CashOpModel.Model.Create(SheetName);
        }

        public void Update(string SheetName)
        {
            CashOpModel.Model.Update(SheetName);
        }

        public void Save(string SheetName)
        {
            CashOpModel.Model.Save(SheetName);
        }

        public void Delete(string SheetName)
        {
            CashOpModel.Model.Delete(SheetName);
        }
        #endregion
    }
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("5E0AACA9-82D9-47c0-AB5E-A645BE33BC5D")]
    [ComVisible(true)]
    public class SSIDataUpgrade55 : ISSIDataUpgrade55
    {
        #region ISSIDataUpgrade55 Members

        /// <summary>
        /// Handles five exact names, each with its own DataUpgradeHelper subclass; other names,
        /// including "Update Contacts" and "Customer Contacts", do nothing here.
        /// </summary>
        public void Import(string sSheetName)
        {
            SheetImportExportBase importBase = null;
            switch (sSheetName)
            {
                case "Migrate Contacts":
                    importBase = new DataUpgradeHelper_MigrateContacts();
                    break;
                case "Equipment Contacts":
                    importBase = new DataUpgradeHelper_SCEquipmentContacts();
                    break;
                case "Contract Contacts":
                    importBase = new DataUpgradeHelper_SCContractContacts();
                    break;
                case "Meter Reading Contacts":
                    importBase = new DataUpgradeHelper_MeterReadingsContact();
                    break;
                case "Shipping Contacts":
                    importBase = new DataUpgradeHelper_ShippingContact();
                    break;
            }
            if (importBase != null)
                importBase.Import();
        }

        /// <summary>
        /// Exporting "Migrate Contacts" runs three exports in order: Migrate Contacts, Equipment
        /// Contacts, then Contract Contacts. Only the first passes true as its second flag, so the
        /// three calls are not interchangeable.
        /// </summary>
        public void Export(string sSheetName)
        {
            if (sSheetName == "Migrate Contacts")
            {
                Common.Export(new DataUpgradeHelper("Migrate Contacts"), true, true, -1, -1);
                Common.Export(new DataUpgradeHelper("Equipment Contacts"), true, false, -1, -1);
                Common.Export(new DataUpgradeHelper("Contract Contacts"), true, false, -1, -1);
            }
            else
                Common.Export(new DataUpgradeHelper(sSheetName), false, true, -1, -1);
        }

        /// <summary>
        /// Validate recognises only "Update Contacts" and "Customer Contacts", so names handled by
        /// Import, such as "Migrate Contacts", validate nothing.
        /// </summary>
        public void Validate(string sSheetName)
        {
            SheetImportExportBase importBase = null;
            switch (sSheetName)
            {
                case "Update Contacts":
                    importBase = new DataUpgradeHelper_UpdateContacts();
                    break;
                case "Customer Contacts":
                    importBase = new DataUpgradeHelper_CustomerContacts();
                    break;
            }
            if (importBase != null)
                importBase.Validate();
        }
        /// <summary>
        /// Uses the same two-name mapping as Validate but calls Import, so these two sheets are
        /// written through InsertAndUpdate rather than through Import.
        /// </summary>
        public void InsertAndUpdate(string sSheetName)
        {
            SheetImportExportBase importBase = null;
            switch (sSheetName)
            {
                case "Update Contacts":
                    importBase = new DataUpgradeHelper_UpdateContacts();
                    break;
                case "Customer Contacts":
                    importBase = new DataUpgradeHelper_CustomerContacts();
                    break;
            }
            if (importBase != null)
                importBase.Import();
        }
        #endregion
    }
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("32F9ACA7-2606-4f2c-898A-46B7E9B7FCD3")]
    [ComVisible(true)]
    public class SSIDataImportExport : ISSIDataImportExport
    {
        #region ISSIDataImportExport Members

        /// <summary>
        /// Sixteen exact sheet names, each mapped to the class of the same name or a close variant.
        /// Hyphens in names such as "OBUnearnedBalances-Contract" become underscores in class
        /// names, and the string must still match exactly.
        /// </summary>
        public void Import(string sSheetName)
        {
            SheetImportExportBase importBase = null;
            switch (sSheetName)
            {
                case "APVendors":
                    importBase = new APVendors();
                    break;
                case "ICMakes":
                    importBase = new ICMakes();
                    break;

                case "ICModels":
                    importBase = new ICModels();
                    break;
                case "MTModelMeters":
                    importBase = new MTModelMeters();
                    break;
                case "ICItems":
                    importBase = new ICItems();
                    break;
                case "ARCustomers":
                    importBase = new ARCustomers();
                    break;
                case "CMContacts":
                    importBase = new CMContacts();
                    break;
                case "SCEquipments":
                    importBase = new SCEquipments();
                    break;
                case "OBInventory":
                    importBase = new OBInventory();
                    break;
                case "OBAccountsReceivable":
                    importBase = new OBAccountsReceivable();
                    break;
                case "OBAccountsPayable":
                    importBase = new OBAccountsPayable();
                    break;
                case "OBUnearnedBalances-Contract":
                    importBase = new OBUneanredBalances_Contract();
                    break;
                case "OBUnearnedBalances-EquipItem":
                    importBase = new OBUnearnedBalances_Equipment();
                    break;
                case "OBUnearnedBalances-MeterGroup":
                    importBase = new OBUnearnedBalances_MeterGroup();
                    break;
                case "GLAssets":
                    importBase = new GLAssets();
                    break;
                case "SCContractDetailLeases":
                    importBase = new SCContractDetailLeases();
                    break;
            }
            // An unmatched name leaves importBase null, so the call returns without importing or
            // reporting anything.
            if (importBase != null)
                importBase.Import();
        }

        public void Export(string sSheetName)
        {
            // Export does not switch on the name: any sheet name is wrapped in a DataImportExport
            // and handed to Common.Export.
            Common.Export(new DataImportExport(sSheetName), -1, -1);
        }

        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C29A6BF0-01DA-4711-83C5-D871FC43CE6A")]
    [ComVisible(true)]
    public class SSICountSheetTool : ISSICountSheetTool
    {
        #region ISSICountSheetTool Members

        /// <summary>
        /// ExportBatch and ImportBatch return the worker's bool unchanged, so its meaning is
        /// defined by InventoryToolCountSheet.
        /// </summary>
        public bool ExportBatch()
        {
            return new InventoryToolCountSheet().ExportBatch();
        }

        public bool ImportBatch()
        {
            return new InventoryToolCountSheet().ImportBatch();
        }

        /// <summary>
        /// ImportCount uses a separate InventoryToolCountSheet from any batch call, so it does not
        /// see objects those calls created.
        /// </summary>
        public void ImportCount()
        {
            new InventoryToolCountSheet().ImportCount();
        }
        public void ResetSheet()
        {
            // ResetSheet goes to the static InventoryTools.ResetSheet, not to
            // InventoryToolCountSheet.
            InventoryTools.ResetSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F8653AF3-4E7C-4631-94CD-355A16AA5AC1")]
    [ComVisible(true)]
    public class SSIPostLeaseCoPayment : ISSIPostLeaseCoPayment
    {
        #region ISSIPostLeaseCoPayment Members

        /// <summary>
        /// Returns the worker's string array as is. Every method in this wrapper builds a new
        /// PostLeaseCoPayment, so anything these calls must share has to be held outside that
        /// instance.
        /// </summary>
        public string[] PreConfig(string LeaseCompany) 
        {
            return new PostLeaseCoPayment().PreConfig(LeaseCompany);
        }

        public void ClearData()
        {
            new PostLeaseCoPayment().ClearData();
        }

        public void HideColumns()
        {
            new PostLeaseCoPayment().HideColumns();
        }

        public void CellFocus()
        {
            new PostLeaseCoPayment().CellFocus();
        }

        public void UnhideAll()
        {
            new PostLeaseCoPayment().UnhideAll();
        }

        /// <summary>
        /// The lease company string goes through untouched to SetUnapplied, as it does for
        /// PreConfig and ImportARReceipts.
        /// </summary>
        public void SetUnapplied(string LeaseCompany)
        {
            new PostLeaseCoPayment().SetUnapplied(LeaseCompany);
        }

        /// <summary>
        /// The three sort methods each act through their own new PostLeaseCoPayment instance.
        /// </summary>
        public void OriginalSort() 
        {
            new PostLeaseCoPayment().OriginalSort();
        }

        public void RemittanceSort()
        {
            new PostLeaseCoPayment().RemittanceSort();
        }

        public void InvoiceSort()
        {
            new PostLeaseCoPayment().InvoiceSort();
        }

        public void ImportARReceipts(bool PrePost, int PmtMethod, string LeaseCompany)
        {
            // PrePost, PmtMethod and LeaseCompany are passed in the same order, with no checks
            // here, so range rules for PmtMethod rest with the worker.
            new PostLeaseCoPayment().ImportARReceipts(PrePost, PmtMethod, LeaseCompany);
        }

        public void GetOriginal()
        {
            new PostLeaseCoPayment().GetOriginal();
        }

        public void SetPaymentMethod(int PmtMethod)
        {
            // The payment method integer goes straight to the worker's SetPaymentMethod without
            // any range check in this wrapper.
            new PostLeaseCoPayment().SetPaymentMethod(PmtMethod);
        }

        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("38A5AB28-2036-4BB0-9297-654E64B3D513")]
    [ComVisible(true)]
    public class SSITransferSerializedItems : ISSITransferSerializedItems
    {
        #region ISSITransferSerializedItems Members

        public void Import()
        {
            // Import and Validate each build their own TransferSerializedItems; Clear uses the
            // parameterless Common.ClearSheet.
            new TransferSerializedItems().Import();
        }

        public void Validate()
        {
            new TransferSerializedItems().Validate();
        }

        public void Clear() 
        {
            Common.ClearSheet();
        }
        #endregion
    }
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("243D0084-BDE5-481b-89C1-608E35AB8DFE")]
    [ComVisible(true)]
    public class SSITransfersTool : ISSITransfersTool
    {
        #region ISSITransfersTool Members

        /// <summary>
        /// The caller's DateTime is passed unchanged to InventoryToolTransfers.Process, so any date
        /// rules live in that worker.
        /// </summary>
        public void Process(DateTime dt)
        {
            new InventoryToolTransfers().Process(dt);
        }

        #endregion
    }
}
