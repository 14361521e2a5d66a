// Namespaces the site's pages import without using a type from them.
namespace DG.EA.EARS { internal static class NamespaceMarker { } }
namespace DG.EA.EARS.Rights { internal static class NamespaceMarker { } }
namespace DG.EA.Environment { internal static class NamespaceMarker { } }
namespace DG.Data.Core { internal static class NamespaceMarker { } }
namespace DG.Data.Core.Organization { internal static class NamespaceMarker { } }
namespace DG.Data.Core.File { internal static class NamespaceMarker { } }
namespace DG.UI { internal static class NamespaceMarker { } }
namespace DG.Streams { internal static class NamespaceMarker { } }
namespace eAgent.JobEngine { internal static class NamespaceMarker { } }
namespace eAgent.TaskEngine.TaskUI { internal static class NamespaceMarker { } }
namespace DBUTL4NET { internal static class DBUTL { } }
namespace DG.Text { internal static class Template { } }
