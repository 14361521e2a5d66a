namespace DG.Common.NLog
{
    /// <summary>
    /// The namespace DG.Common.NLog: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
