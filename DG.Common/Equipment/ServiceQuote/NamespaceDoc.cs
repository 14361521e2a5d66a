namespace DG.Common.Equipment.ServiceQuote
{
    /// <summary>
    /// The namespace DG.Common.Equipment.ServiceQuote: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
