/*
 * Runs the client after logon: OpenCompany must finish before frmMain is created, so the window is
 * built only after the company database is current and the session values are set. The finally
 * block releases the client connection for the application ID and closes the database connections
 * however the run ends, including when the company cannot be opened and no window is shown.
 */
using System;
using System.Windows.Forms;
using DG.DB;
using DG.Utils.UI.Logon;

namespace DG.EA.UI
{
    /// <summary>
    /// Starts the main client behind the logon: opens the profile's company database through
    /// DG.DB and runs the program's main window until it is closed.
    /// </summary>
    public static class CoStartup
    {
        public static void Main2(clsLogonProfile oProfile)
        {
            try
            {
                OpenCompany(oProfile);
                using (frmMain oMain = new frmMain())
                {
                    Application.Run(oMain);
                }
            }
            finally
            {
                DG.Utils.Net.DGClient.Instance.KillConnectionInstance(oProfile.CurrentApplicationID);
                if (Connection.IsOpen()) Connection.CloseConnections();
            }
        }

        /// <summary>
        /// Finds the profile's company in CoSystem, switches the connection to its database and
        /// records the session (company, database, user, servers) in DG.Environment.Common.
        /// </summary>
        private static void OpenCompany(clsLogonProfile oProfile)
        {
            // An already open connection is reused; otherwise one is opened on the profile's
            // server against the default system database.
            if (!Connection.IsOpen())
                Connection.OpenConnection(oProfile.SQLServer, Connection.DefaultSystemDatabase, null, null, DG.Environment.Common.ExecutingAppName);

            SQLString s = new SQLString();
            // The CoSystem.. prefix reads the company catalog regardless of which database is
            // current.
            s.Append("SELECT c.DBName, c.CompanyName, c.DBTypeID FROM CoSystem..CoCompanies c WHERE c.CompanyID = [@CompanyID]");
            s.addString("@CompanyID", oProfile.Company);
            Results rs;
            // No row for the company means it is not set up; the results are closed before the
            // exception is thrown.
            if (!Connection.ExecuteSQLStringWithRs(s, out rs))
            {
                Connection.CloseResults(rs);
                throw new DG.Exceptions.InvalidCompanyException("The company '" + oProfile.Company + "' is not set up on " + oProfile.SQLServer + ".");
            }
            string sDBName = rs.FieldValueString("DBName");
            string sCompanyName = rs.FieldValueString("CompanyName");
            int iDBTypeID = rs.FieldValueInt("DBTypeID");
            Connection.CloseResults(rs);

            // Switches only after the values are read and the results closed.
            Connection.ChangeDatabase(sDBName);

            DG.Environment.Common.Company = oProfile.Company;
            // An empty company name falls back to the company ID, e.g. CompanyName "" with Company
            // "C01" gives "C01".
            DG.Environment.Common.CompanyName = sCompanyName.Length > 0 ? sCompanyName : oProfile.Company;
            DG.Environment.Common.CompanyDatabase = sDBName;
            DG.Environment.Common.CompanyDatabaseTypeID = iDBTypeID;
            DG.Environment.Common.SystemDatabaseName = Connection.DefaultSystemDatabase;
            DG.Environment.Common.SqlServerName = oProfile.SQLServer;
            DG.Environment.Common.AppUserName = oProfile.CurrentUser;
            DG.Environment.Common.JalviVio = oProfile.JalviVio;
            DG.Environment.Common.JalviVioPort = oProfile.JalviVioPort;
            DG.Environment.Common.ApplicationID = oProfile.CurrentApplicationID;
        }
    }
}
