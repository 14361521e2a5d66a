namespace DG.Common.PanreportFind
{
    /// <summary>
    /// The namespace DG.Common.PanreportFind: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
