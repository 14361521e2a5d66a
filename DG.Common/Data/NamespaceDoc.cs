namespace DG.Common.Data
{
    /// <summary>
    /// The namespace DG.Common.Data: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
