namespace DG.Utils.LBI
{
    /// <summary>Finds the invoice import of a module by assembly name or .dll path (null when absent).</summary>
    public static class InvoiceImport
    {
        public static IInvoiceImport GetInvoiceImportMod(string sModule)
        {
            return ModuleLoader.Load<IInvoiceImport>(sModule);
        }
    }
}
