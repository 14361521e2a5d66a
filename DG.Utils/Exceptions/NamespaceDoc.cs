namespace DG.Utils.Exceptions
{
    /// <summary>
    /// The namespace DG.Utils.Exceptions: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
