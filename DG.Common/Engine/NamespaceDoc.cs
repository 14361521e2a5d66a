namespace DG.Common.Engine
{
    /// <summary>
    /// The namespace DG.Common.Engine: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
