namespace DG.Utils.DataAccess
{
    /// <summary>
    /// The namespace DG.Utils.DataAccess: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
