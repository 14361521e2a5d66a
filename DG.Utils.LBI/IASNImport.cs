using System;

namespace DG.Utils.LBI
{
    /// <summary>Shipping-receipt (ASN) import side of a module.</summary>
    public interface IASNImport
    {
        bool ImportASNs(string sConnectString, int iExportModuleID, DateTime dFrom, DateTime dTo, int iVendorID, ref int iRecordsRetrieved, ref int iRecordsAdded);
    }
}
