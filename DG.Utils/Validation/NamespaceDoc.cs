namespace DG.Utils.Validation
{
    /// <summary>
    /// The namespace DG.Utils.Validation: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
