// Namespaces the report files import that hold nothing they use.
namespace DG.Security.SEF.Engine { internal static class NamespaceMarker { } }
