/*
 * Serves as the base for agent console pages. It extends the database page by adding the agent
 * script to the page header. Once the base connection is set up, it switches to the company
 * database named in the session. Session values for database, company and user feed the shared
 * Common settings, and a missing database value stops the request with an authentication error.
 */
namespace EvdaTia.eAgentUI
{
    using DG.DB;
    using DG.Environment;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security.Authentication;
    using System.Text;
    using System.Web;

    public class BaseAgentPage : BaseDBPage
    {
        /// <summary>
        /// Rebuilt on each read from the executing app version (four parts), the process bitness
        /// and the year of the assembly's linker timestamp.
        /// </summary>
        public static string AppInfo =>
            $"e-agent console {Common.ExecutingAppVersionString(4)}, {Common.ExecutingProcessBitness}bit. Copyright © 1999-{Common.GetLinkerTimestamp(Assembly.GetExecutingAssembly()).Year} Contoso Ltd. ";

        public override string ScriptHeader
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(base.ScriptHeader);
                builder.Append(BasePage.JScriptTag("/eagent/res/script/DGpages.agent.min.js"));
                // Every [@App] placeholder, including those from the base header, becomes the
                // application path.
                return builder.Replace("[@App]", this.Request.ApplicationPath).ToString();
            }
        }

        protected override string __HOME =>
            "Login.aspx";

        protected override void OnDBConnect()
        {
            // Runs first so that ChangeDatabase below acts on the connection the base class has
            // set up.
            base.OnDBConnect();
            string sCompanyDB = EvdaTia.Environment.Session.GetValue("Agent-DB");
            // An empty or missing Agent-DB value ends the request here, before the database is
            // switched or any company or user details are set.
            if (string.IsNullOrEmpty(sCompanyDB))
            {
                throw new AuthenticationException("Session is expired or invalid and cannot continue.");
            }
            Connection.ChangeDatabase(sCompanyDB);
            Common.Company = EvdaTia.Environment.Session.GetValue("Agent-Company");
            Common.CompanyDatabase = sCompanyDB;
            Common.AppUserName = EvdaTia.Environment.Session.GetValue("Agent-User");
            Common.ApplicationID = 0;
            // Runs last, so it receives the company value just stored in Common.Company.
            DG.DB.Utils.Core.SetCompanyEnvironmentInformation(Common.Company);
        }
    }
}
