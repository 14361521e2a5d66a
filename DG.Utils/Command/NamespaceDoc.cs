namespace DG.Utils.Command
{
    /// <summary>
    /// The namespace DG.Utils.Command: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
