namespace DG.Utils.LBI
{
    /// <summary>
    /// Set-up side of an export module: the host's module setup hands it the (password-encrypted)
    /// company connection string and the module's SHExportModules row id.
    /// </summary>
    public interface IExportModConfig
    {
        void ConfigureModule(string sConnectString, int iExportModuleID);
    }
}
