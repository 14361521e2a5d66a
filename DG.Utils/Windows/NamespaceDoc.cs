namespace DG.Utils.Windows
{
    /// <summary>
    /// The namespace DG.Utils.Windows: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
