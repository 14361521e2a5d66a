namespace DG.Common.Equipment.eServiceUI
{
    /// <summary>
    /// The namespace DG.Common.Equipment.eServiceUI: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
