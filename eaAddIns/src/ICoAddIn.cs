using eaAddIns;
using eaAddIns.ItemCatalogImport;
using System;
using System.Runtime.InteropServices;

namespace eaAddIns
{
    /// <summary>
    /// The fixed Guid is the COM interface identity the host binds to; changing it or the DispIds
    /// breaks callers compiled against it.
    /// </summary>
    [Guid("7694C0E8-A12C-4c9f-BDAF-127BD49356B0")]
    public interface ICoAddIn
    {
        // Init: Initialization routine. Always be called after the constructor.
        // It may be called multiple times with different arguments.
        [DispId(1)]
        void Init(string strInitArguments);

        // ShowScreen: Give the Add-In a chance to show its screen or not.
        // Give the Add-In an opportunity to show its user interface or
        // to perform its task without any user interface.
        [DispId(2)]
        bool ShowScreen(int nSourceFormID, int nDialogTypeAddInID, string sAddIn,
            int nSourceRecordID);
    }
}
