namespace DG.Utils.Data
{
    /// <summary>
    /// The namespace DG.Utils.Data: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
