namespace DG.Utils.LBI
{
    /// <summary>Finds the unattended PO export of a module by assembly name or .dll path (null when absent).</summary>
    public static class ExportMod
    {
        public static IExportModExport GetExportModExport(string sModule)
        {
            return ModuleLoader.Load<IExportModExport>(sModule);
        }
    }
}
