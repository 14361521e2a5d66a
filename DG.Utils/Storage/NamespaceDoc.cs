namespace DG.Utils.Storage
{
    /// <summary>
    /// The namespace DG.Utils.Storage: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
