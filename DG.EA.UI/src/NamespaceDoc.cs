// Namespaces 003's files import and use nothing from.
namespace DG.Lookup
{
    internal static class NamespaceDoc { }
}

namespace DG.Accounting
{
    internal static class NamespaceDoc { }
}

