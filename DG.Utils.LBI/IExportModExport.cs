namespace DG.Utils.LBI
{
    /// <summary>
    /// Export side of an export module. ExportPO is the interactive export; Init followed by
    /// ExportPONoUI is the unattended one (eAgent document queue).
    /// </summary>
    public interface IExportModExport
    {
        void Init(string sConnectString, string sEAConnectString, int iExportModuleID);
        bool ExportPONoUI(int iPOID, ref string sResult);
        bool ExportPO(string sConnectString, int iExportModuleID, int iPOID);
    }
}
