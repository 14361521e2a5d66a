namespace DG.Common.Structures
{
    /// <summary>
    /// The namespace DG.Common.Structures: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
