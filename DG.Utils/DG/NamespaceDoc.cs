namespace DG.Utils.DG
{
    /// <summary>
    /// The namespace DG.Utils.DG: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
