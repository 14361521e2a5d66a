namespace DG.Utils.Strings
{
    /// <summary>
    /// The namespace DG.Utils.Strings: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
