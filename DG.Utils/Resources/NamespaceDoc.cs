namespace DG.Utils.Resources
{
    /// <summary>
    /// The namespace DG.Utils.Resources: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
