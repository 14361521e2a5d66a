namespace DG.Utils.Debug
{
    /// <summary>
    /// The namespace DG.Utils.Debug: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
