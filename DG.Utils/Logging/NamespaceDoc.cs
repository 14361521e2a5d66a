namespace DG.Utils.Logging
{
    /// <summary>
    /// The namespace DG.Utils.Logging: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
