using System;

namespace DG.Utils.LBI
{
    /// <summary>Vendor invoice import side of a module.</summary>
    public interface IInvoiceImport
    {
        bool ImportInvoices(string sConnectString, int iExportModuleID, DateTime dFrom, DateTime dTo, int iVendorID, ref int iRecordsRetrieved, ref int iRecordsAdded);
    }
}
