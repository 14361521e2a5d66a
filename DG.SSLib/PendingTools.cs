using System;

namespace DG.SSLib
{
    // Tools whose rules are not written yet (see DG.SSLib/NOTES.md): each call refuses with Pending.NOT_WRITTEN
    // rather than pretend to work. Their clearing works (Common.ClearSheet).

    public static class Pending
    {
        public const string NOT_WRITTEN = "This spreadsheet tool is not written yet: ";

        public static NotImplementedException Refusal(string sTool) { return new NotImplementedException(NOT_WRITTEN + sTool); }

        public static void Refuse(string sTool) { throw Refusal(sTool); }
    }

    public class ARPostPayments
    {
        public void PostPayments() { Pending.Refuse("ARPostPayments"); }
        public void Validate() { Pending.Refuse("ARPostPayments"); }
    }

    public class MailFinanceRemit
    {
        public void PostPayments() { Pending.Refuse("MailFinanceRemit"); }
        public void Validate() { Pending.Refuse("MailFinanceRemit"); }
    }

    public class InventoryToolCountSheet
    {
        public bool ExportBatch() { throw Pending.Refusal("InventoryToolCountSheet"); }
        public bool ImportBatch() { throw Pending.Refusal("InventoryToolCountSheet"); }
        public void ImportCount() { Pending.Refuse("InventoryToolCountSheet"); }
    }

    public class PostLeaseCoPayment
    {
        public string[] PreConfig(string LeaseCompany) { throw Pending.Refusal("PostLeaseCoPayment"); }
        public void ClearData() { Pending.Refuse("PostLeaseCoPayment"); }
        public void HideColumns() { Pending.Refuse("PostLeaseCoPayment"); }
        public void CellFocus() { Pending.Refuse("PostLeaseCoPayment"); }
        public void UnhideAll() { Pending.Refuse("PostLeaseCoPayment"); }
        public void SetUnapplied(string LeaseCompany) { Pending.Refuse("PostLeaseCoPayment"); }
        public void OriginalSort() { Pending.Refuse("PostLeaseCoPayment"); }
        public void RemittanceSort() { Pending.Refuse("PostLeaseCoPayment"); }
        public void InvoiceSort() { Pending.Refuse("PostLeaseCoPayment"); }
        public void ImportARReceipts(bool PrePost, int PmtMethod, string LeaseCompany) { Pending.Refuse("PostLeaseCoPayment"); }
        public void GetOriginal() { Pending.Refuse("PostLeaseCoPayment"); }
        public void SetPaymentMethod(int PmtMethod) { Pending.Refuse("PostLeaseCoPayment"); }
    }

    public static class InventoryTools
    {
        /// <summary>Empties the count sheet's rows.</summary>
        public static void ResetSheet() { Common.ClearSheet(); }
    }

    public class CashOpModel
    {
        public static readonly CashOpModel Model = new CashOpModel();

        public void Create(string SheetName) { Pending.Refuse("CashOpModel"); }
        public void Update(string SheetName) { Pending.Refuse("CashOpModel"); }
        public void Save(string SheetName) { Pending.Refuse("CashOpModel"); }
        public void Delete(string SheetName) { Pending.Refuse("CashOpModel"); }
    }

    /// <summary>A sheet export not written yet.</summary>
    public abstract class PendingExport : ISheetExport
    {
        protected PendingExport(string sSheetName) { SheetName = sSheetName ?? string.Empty; }
        public string SheetName { get; private set; }
        public string GetExportQuery() { throw Pending.Refusal(GetType().Name + ".Export"); }
    }


}
