namespace DG.Common.Crystal
{
    /// <summary>
    /// The namespace DG.Common.Crystal: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
