namespace DG.Utils.Messaging
{
    /// <summary>
    /// The namespace DG.Utils.Messaging: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
