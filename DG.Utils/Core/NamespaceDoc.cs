namespace DG.Utils.Core
{
    /// <summary>
    /// The namespace DG.Utils.Core: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
