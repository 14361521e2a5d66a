namespace DG.Utils.Ext
{
    /// <summary>
    /// The namespace DG.Utils.Ext: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
