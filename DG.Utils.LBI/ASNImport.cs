namespace DG.Utils.LBI
{
    /// <summary>Finds the shipping-receipt import of a module by assembly name or .dll path (null when absent).</summary>
    public static class ASNImport
    {
        public static IASNImport GetASNImportMod(string sModule)
        {
            return ModuleLoader.Load<IASNImport>(sModule);
        }
    }
}
