using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Collections.Generic;

using DG.DB;
using DG.Data.Core;
using DG.Environment;
using DG.Resources;
using DG.UI;
using DG.EA.EARS;
using DG.Data.Core.Organization;
using DG.Exceptions;
using DG.Utils.Net.JalviVio;
using DG.Data.Core.File;
using DG;
using System.Text;
using DG.EA.Environment;

namespace EvdaTia
{
    public partial class Install : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            StringBuilder sbInstall = new StringBuilder();
            List<string> lstServers = PasswordHelper.getSqlServerList();
            bool bFoundCompanies = false;

            if (lstServers != null && lstServers.Count > 0)
            {
                foreach (string server in lstServers)
                {
                    try
                    {
                        // A server that cannot be reached or fails is only traced, so the
                        // remaining servers are still listed.
                        var pwd = PasswordHelper.ProcessPwd(PasswordHelper.getSqlExecPwd(server));
                        //Test for open connection so our system db is initialized
                        if (Connection.OpenConnection(server, Common.SystemDatabaseName, Common.DEFAULTSQLEXECUSERNAME, pwd, Common.ExecutingAppName))
                        {
                            //we found companies return
                            bFoundCompanies |= ProcessServer(sbInstall, server);

                            // The connection is closed only after a successful open.
                            Connection.CloseConnection();
                        }
                    }
                    catch (Exception exc)
                    {
                        System.Diagnostics.Trace.WriteLine(exc.Message); 
                    }
                }
            }

            //Build the output window
            if (bFoundCompanies)
            {
                sbInstall.Insert(0, "<div class=\"servers\" >");
                sbInstall.Append("</div>");
            }

            //Set the output to the UI
            litInstall.Text = sbInstall.ToString();
        }

        private bool ProcessServer(StringBuilder sbInstall, string server)
        {
            bool bFoundCompanies = false;

            SQLString sql = new SQLString();
            sql.Append(@"
SELECT * FROM CoCompanies");

            Results companies;
            if (Connection.ExecuteSQLStringWithRs(sql, out companies))
            {
                StringBuilder sbCompanies = new StringBuilder();
                while (companies.HasMoreRecords())
                {
                    // Every company is processed even after one is found, because |= does not
                    // short-circuit.
                    bFoundCompanies |= ProcessCompany(sbCompanies, companies.FieldValueString("DBName"), companies.FieldValueString("CompanyID"));

                    companies.MoveNext();
                }

                //If its valid.. add servername to the dict
                if (bFoundCompanies)
                {
                    // A server heading is written only when one of its companies qualified; its
                    // company markup is buffered until then.
                    sbInstall.Append(@"<span class=""server"">[@Server]</span><div class=""companies"">".Replace("[@Server]", server));
                    sbInstall.Append(sbCompanies);
                    sbInstall.Append(@"</div>");
                }
            }

            // Results are closed whether the query succeeded or not.
            Connection.CloseResults(companies);

            return bFoundCompanies;
        }

        /// <summary>
        /// Processes a single company
        /// </summary>
        private bool ProcessCompany(StringBuilder sbInstall, string sCompanyDB, string sCompanyID)
        {
            bool bFoundCompanies = false; 

            //Ok, we've got a connection. Collect some company information
            //Not sure if the databases are uniform across all servers? (pro 6 needs a lookup from the import logs)
            string sSavedDatabase = Connection.ChangeDatabase(sCompanyDB);
            try
            {
                //GetRegValue throws if the key is not there, thusly we will assume the db is not ready for eA (cast to string to avoid the variant assigment rule)
                string sReleaseID = null;
                try
                {
                    sReleaseID = (string)DG.DB.Utils.CoreDB.Methods.GetRegValue(sCompanyDB, 0, "System", "ReleaseID");
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine(exc.Message);
                }
                if (sReleaseID != null)
                {
                    bFoundCompanies = true;

                    //Add the little information box about the company id
                    sbInstall.Append(@"<span class=""company"">[@CompanyID]</span>".Replace("[@CompanyID]", sCompanyID));

                    string sUri = "eautomate";
                    string sUpdateRequestor = sUri;

                    //Validate the file is really on the server..
                    if (File.Exists(DGService.MapPath(DGService.GetUpdateLocationPathMethod(sUri, sReleaseID))))
                    {
                        string sDisplayText = sUpdateRequestor + " " + sReleaseID.ToString();
                        // The tag is always "1", giving "eautomate-install1.exe".
                        string sInstallFile = sUpdateRequestor + "-install[@Tag].exe".Replace("[@Tag]", "1");

                        string sPath = @"InstallFiles.ashx?a=[@AutoComp]&r=[@Requestor]&id=[@ReleaseID]"
                                .Replace("[@Requestor]", sUri)
                                .Replace("[@ReleaseID]", sReleaseID)
                                .Replace("[@AutoComp]", sInstallFile);

                        // [@AutoComp] is replaced last, after the path text containing it has
                        // already been inserted through [@InstallFiles].
                        sbInstall.Append(@"<span class=""app""><a href=""[@InstallFiles]"" download=""[@AutoComp]"">[@link]</a></span>"
                            .Replace("[@InstallFiles]", sPath)
                            .Replace("[@link]", sDisplayText)
                            .Replace("[@AutoComp]", sInstallFile));
                    }
                }
            }
            finally
            {
                //restore the db
                Connection.ChangeDatabase(sSavedDatabase);
            }

            return bFoundCompanies;
        }
    }
}
