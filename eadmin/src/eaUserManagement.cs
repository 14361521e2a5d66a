// The add-in name under which 006's MainForm opens this console ("eaUserManagement"); MainForm imports the
// namespace and names eadmin.frmSecurity in full, so the namespace holds nothing else.
namespace eaUserManagement
{
    internal class NamespaceDoc { }
}
