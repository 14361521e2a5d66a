namespace DG.Common.BusinessObject
{
    /// <summary>
    /// The namespace DG.Common.BusinessObject: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
