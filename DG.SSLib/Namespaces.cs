// Namespaces that fenreTec imports without using a type from them.
namespace DG.SSLib.SQLHelpers { internal static class NamespaceMarker { } }
namespace DG.UI { internal static class NamespaceMarker { } }
