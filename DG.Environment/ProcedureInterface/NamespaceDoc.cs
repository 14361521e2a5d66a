namespace DG.Environment.ProcedureInterface
{
    /// <summary>
    /// The namespace DG.Environment.ProcedureInterface: the code imports it, and uses nothing from it.
    /// </summary>
    internal static class NamespaceDoc { }
}
