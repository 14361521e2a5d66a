namespace DG.Exceptions.NET
{
    /// <summary>
    /// The namespace DG.Exceptions.NET: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
