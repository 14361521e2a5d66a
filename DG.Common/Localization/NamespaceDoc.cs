namespace DG.Common.Localization
{
    /// <summary>
    /// The namespace DG.Common.Localization: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
