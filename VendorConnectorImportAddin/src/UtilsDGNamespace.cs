// VendorConnectorImport.cs names the namespace DG.Utils.DG in a using but takes no type from it.
namespace DG.Utils.DG { }
