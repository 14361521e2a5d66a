/*
 * A login page that picks the company database and signs a user in. On each load it localizes
 * labels, calls Abandon on the session and fills the server list. On the first request it also
 * fills the user, company and server fields from cookies. On OK it stores the chosen server in the
 * session and connects. It then looks up the company's database in CoCompanies, switches to it,
 * validates the credentials, writes session values and cookies, and redirects to Default.aspx.
 * Login failures show an inline error box and other errors a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Authentication;
using DG.DB;
using eAgent.JobEngine;
using DG.Utils;
using DG.Utils.Net.JalviVio;
using DG.Resources;
using DG.Exceptions;
using eAgent.TaskEngine;

namespace EvdaTia.eAgentUI
{
    public partial class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Section key passed to Strings.StringGet for every localized string on this page.
        /// </summary>
        private const string ME_NAME = "frmLogin";

        public string ScriptHeader
        {
            get
            {
                var html = "";

                html = BasePage.JScriptTag("/res/redist/jquery.jqGrid-4.6.0/js/i18n/grid.locale-en.js");

                var sb = new System.Text.StringBuilder();
                sb.Append(BasePage.CSSLinkTag("/res/redist/jquery.jqGrid-4.6.0/css/ui.jqgrid.css"));
                sb.Append(BasePage.CSSLinkTag("/res/redist/jquery-ui-1.10.3.custom/css/redmond/jquery-ui-1.10.3.custom.min.css"));
                sb.Append(BasePage.CSSLinkTag("/res/style/main.css"));
                // Sets a global JavaScript __HOME, e.g. __HOME = 'Login.aspx'.
                sb.Append(
@"
<script type='text/javascript'>
if (!__HOME) {
    var __HOME;
}
__HOME = '[@HOME]';
</script>");
                sb.Append(BasePage.JScriptTag("/res/redist/jquery-1.10.1.min.js"));
                sb.Append(BasePage.JScriptTag("/res/redist/jquery-ui-1.10.3.custom/js/jquery-ui-1.10.3.custom.min.js"));
                sb.Append(html);

                return sb
                    .Replace("[@App]", Request.ApplicationPath)
                    .Replace("[@HOME]", __HOME)
                    .ToString();
            }
        }

        protected string __HOME
        {
            get
            {
                return "Login.aspx";
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Localize();

                // Runs on postbacks too, so btnOk_Click starts from an abandoned session.
                Environment.Session.Abandon();

                List<string> serverList = PasswordHelper.getSqlServerList();
                // A null or empty list throws; the outer catch turns it into an alert and the
                // dropdown stays empty.
                if (serverList == null || serverList.Count == 0)
                    throw new DG.Exceptions.GeneralException("The connection is not authorized.  Run e-admin and configure the access to the sql server using the 'change system passwords' option to resolve this error.");
                foreach (string server in serverList)
                {
                    ddlServer.Items.Add(new ListItem(server));
                }

                litInfo.Text = BaseAgentPage.AppInfo;

                // A missing cookie makes .Value throw, which the empty catch swallows, so with no
                // Agent-User cookie none of the three fields is filled.
                try
                {
                    if (!IsPostBack)
                    {
                        string userid = Request.Cookies["Agent-User"].Value;
                        string company = Request.Cookies["Agent-Company"].Value;
                        string server = Request.Cookies["Agent-Server"].Value;
                        txtUserID.Text = userid;
                        txtCompany.Text = company;
                        ddlServer.SelectedValue = server;
                    }
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                Messsage(ex.Message);
            }
        }

        private void Localize()
        {
            // Labels get a trailing colon through AppendColon; the title gets an "e-agent "
            // prefix.
            this.Title = "e-agent " + Strings.StringGet(ME_NAME, "Login", Ops.Default);

            btnOk.Text = Strings.StringGet(ME_NAME, "Ok", Ops.Default);
            lblCompany.InnerText = Strings.StringGet(ME_NAME, "Company", Ops.Default | Ops.AppendColon);
            lblPassword.InnerText = Strings.StringGet(ME_NAME, "Password", Ops.Default | Ops.AppendColon);
            lblServer.InnerText = Strings.StringGet(ME_NAME, "Server", Ops.Default | Ops.AppendColon);
            lblUserID.InnerText = Strings.StringGet(ME_NAME, "UserID", Ops.Default | Ops.AppendColon);
        }

        protected void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                string server = ddlServer.Text;
                // If SetValue throws AuthenticationException, a fresh map from Session.Init is
                // stored under "SessionMap" and the write is retried once.
                try
                {
                    EvdaTia.Environment.Session.SetValue("SQLServer", server);
                }
                catch (AuthenticationException)
                {
                    HttpContext.Current.Session["SessionMap"] = EvdaTia.Environment.Session.Init();
                    Environment.Session.SetValue("SQLServer", server);
                }
                // Opened here and closed in the finally block, whichever path runs.
                BaseDBPage.DBConnect();

                //get the database for the company from coCompanies
                SQLString sSQL = new SQLString();
                sSQL.Append(
@"
SELECT * FROM CoCompanies WHERE CompanyID LIKE [@CompanyID]" );

                // The company text is bound as a parameter, not concatenated, but because the
                // query uses LIKE, wildcard characters typed in it take part in matching.
                sSQL.addString("@CompanyID", txtCompany.Text);

                Results rs;
                string dbName;
                // On success DBName is read from the result and the connection switched, so user
                // validation runs against that company's database.
                if (DG.DB.Connection.ExecuteSQLStringWithRs(sSQL, out rs))
                {
                    dbName = rs.FieldValueString("DBName");
                    DG.DB.Connection.ChangeDatabase(dbName);

                    try
                    {
                        // Failure arrives as InvalidUserException or InvalidVersionException;
                        // session values and cookies are written only after this call returns, and
                        // the same dbName goes under both "Agent-DB" and "CompanyDB".
                        eAgent.TaskEngine.TaskUtils.UserLoginValidate(txtUserID.Text, txtPassword.Text);
                        Environment.Session.SetValue("Agent-DB", dbName);
                        Environment.Session.SetValue("CompanyDB", dbName);
                        Environment.Session.SetValue("Agent-User", txtUserID.Text);
                        Environment.Session.SetValue("Agent-Company", txtCompany.Text);
                        AddCookie("Agent-User", txtUserID.Text);
                        AddCookie("Agent-Company", txtCompany.Text);
                        AddCookie("Agent-Server", server);

                        // Passing false keeps the request running, so CloseResults and the finally
                        // block still execute.
                        Response.Redirect("Default.aspx", false);
                    }
                    catch (InvalidUserException invalidUser)
                    {
                        System.Diagnostics.Trace.WriteLine(invalidUser.ToString());
                        // Show message with Failed to login message
                        litError.Text = @"<div style='margin-top: 10px;' class='dg-errorbox'>[@LoginErr]</div>"
                            .Replace("[@LoginErr]", Strings.StringGet(ME_NAME, "FailedToLoginPleaseTryAgain"));
                    }
                    catch (InvalidVersionException invalidVer)
                    {
                        System.Diagnostics.Trace.WriteLine(invalidVer.ToString());
                        litError.Text = @"<div style='margin-top: 10px;' class='dg-errorbox'>" + invalidVer.Message + "</div>";
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("Invalid company.");
                    // Show message with Failed to login message
                    litError.Text = @"<div style='margin-top: 10px;' class='dg-errorbox'>[@LoginErr]</div>"
                        .Replace("[@LoginErr]", Strings.StringGet(ME_NAME, "FailedToLoginPleaseTryAgain"));
                }

                // Reached on both branches, including when the query returned false.
                DG.DB.Connection.CloseResults(rs);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                Messsage(ex.Message);
            }
            finally
            {
                BaseDBPage.DBDisconnect();
            }
        }

        private void Messsage(string sMsg)
        {
            string sScript =
@"<script type='text/javascript'>alert('" + BasePage.PrepJavaScriptString(sMsg) + "');</script>";

            // The message passes through PrepJavaScriptString before going inside the
            // single-quoted alert; the fixed key "login-alert" registers at most one such block
            // per request.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "login-alert", sScript);
        }


        /// <summary>
        /// These cookies feed the first-request prefill in Page_Load; HttpOnly keeps them out of
        /// page scripts and they expire three months after the login, by server local time.
        /// </summary>
        private void AddCookie(string name, string value)
        {
            //Create cookie to hold key
            var cookie = new HttpCookie(name, value);
            cookie.HttpOnly = true;

            //Set cookie to expire in three months
            cookie.Expires = DateTime.Now.AddMonths(3);

            Response.Cookies.Add(cookie);
        }
    }
}
