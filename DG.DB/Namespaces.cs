// Namespaces of the data layer that callers import (or alias) without using a type from them.
// Code inside DG.DB.* names DG.Environment.Common in full, since "Common" there means DG.DB.Common.
namespace DG.DB.Inventory { internal static class NamespaceMarker { } }
namespace DG.DB.Inventory.WarrantyCounting { internal static class NamespaceMarker { } }
namespace DG.DB.Audit { internal static class NamespaceMarker { } }
namespace DG.DB.Contracts { internal static class NamespaceMarker { } }
namespace DG.DB.ServiceCalls { internal static class NamespaceMarker { } }
namespace DG.DB.DA { internal static class NamespaceMarker { } }
namespace DG.DB.Extensions { internal static class NamespaceMarker { } }
namespace DG.DB.Engine { internal static class NamespaceMarker { } }
namespace DG.DB.Common { internal static class NamespaceMarker { } }
namespace DG.DB.Utils.Tools { internal static class NamespaceMarker { } }
