using System.Configuration;
using System.Windows.Forms;
using DG.Utils.Net;

namespace DG.Utils.UI
{
    /// <summary>
    /// Client package check at logon: the application server names the release this client must
    /// run for the company; a client on another release is told where the server keeps that
    /// release's installer and may not connect.
    /// The client's own release is the "ReleaseID" setting of its app.config.
    /// </summary>
    public static class Install
    {
        public static bool EnsureClientPackageVersion(Form frmOwner, string sCompanyID)
        {
            DGClientConnection oConn = DGClient.Instance.Connection;
            string sRequestor = DG.Environment.Common.ExecutingAppName;
            string sServerRelease = oConn.CheckSystemReleaseID(sRequestor, sCompanyID, DG.Environment.Common.ExecutingAppVersion.ToString());
            // Unreachable or refused: the reason stays in the connection's last error.
            if (sServerRelease == null) return false;

            string sClientRelease = ConfigurationManager.AppSettings["ReleaseID"] ?? "";
            if (sServerRelease == sClientRelease) return true;

            string sLocation = oConn.GetUpdateLocation(sRequestor, sServerRelease);
            string sMsg = "This client runs release '" + sClientRelease + "', the application server requires release '" + sServerRelease + "'.";
            sMsg += sLocation.Length > 0
                ? "\nInstall the client package from " + sLocation + " and log on again."
                : "\nThe application server holds no client package for that release.";
            MessageBox.Show(frmOwner, sMsg, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
    }
}
