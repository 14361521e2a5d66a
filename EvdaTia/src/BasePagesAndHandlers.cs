/*
 * Provides the shared plumbing for the application's pages and HTTP handlers. BasePage builds the
 * page head with version-stamped script and style links and sends no-cache headers. It also maps
 * the ASP.NET session, sets the culture and runs an overridable connect/disconnect pair from
 * OnInit to OnUnload, and sends requests carrying an async query value to OnAsyncAction, whose
 * output goes out through WriteAsyncResponse. BaseDBPage fills that pair with a SQL connection
 * whose server, user and password are cached in the session. SvcBase and its subclasses are JSON
 * endpoints that wrap OnAsyncAction in a response object and open and close the same connection
 * around it, while InstallFiles streams update files with ETag and byte-range support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace EvdaTia
{
    /// <summary>
    /// Pages derive from this to get the standard head markup, no-cache handling, session and
    /// culture setup, and the async request path in OnLoad. Derived pages override OnDBConnect,
    /// OnDBDisconnect and OnAsyncAction rather than the lifecycle methods themselves.
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        public virtual string ScriptHeader
        {
            get
            {
                string sLocale = "";
                string sUILocaleName = DG.Resources.Global.CurrentResourceCultureName;
                // The grid locale script is built here but appended later, after jQuery UI and
                // before the grid script that reads it.
                sLocale = JScriptTag("/res/redist/jquery.jqGrid-4.6.0/js/i18n/grid.locale-en.js");

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                //fixes odd scrollbar issue in IE9; keep at top so it gets applied right away
                sb.Append("<meta http-equiv='X-UA-Compatible' content='IE=edge;chrome=1;' />");

                // CSS (need this to render top to avoid affecting other loads client side)
                sb.Append(CSSLinkTag("/res/redist/jquery.jqGrid-4.6.0/css/ui.jqgrid.css"));
                sb.Append(CSSLinkTag("/res/redist/jquery-ui-1.10.3.custom/css/redmond/jquery-ui-1.10.3.custom.min.css"));
                sb.Append(CSSLinkTag("/res/redist/jquery-ui-timepicker-addon.min.css"));
				// Application styles come after the library styles, so their rules take precedence
				// where selectors tie.
				sb.Append(CSSLinkTag("/res/style/main.css"));
				sb.Append(CSSLinkTag("/res/style/DGlist.css")); 
				sb.Append(CSSLinkTag("/res/style/DGlkup.css")); 
				sb.Append(CSSLinkTag("/res/style/DGcalc.css")); 
				sb.Append(CSSLinkTag("/res/style/DGfile.css")); 

                // Javascript
                sb.Append(@"
<script type='text/javascript'>
if (!_HOME) {
    var _HOME;
}
_HOME = '[@HOME]';
</script>");
                // jQuery must load before the cookie, UI, timepicker, grid and layout plugins that
                // extend it.
                sb.Append(JScriptTag("/res/redist/jquery-1.10.1.min.js"));
                sb.Append(JScriptTag("/res/redist/jquery.cookie.js"));
                sb.Append(JScriptTag("/res/redist/jquery-ui-1.10.3.custom/js/jquery-ui-1.10.3.custom.min.js"));
                sb.Append(JScriptTag("/res/redist/jquery-ui-timepicker-addon.min.js"));
                sb.Append(sLocale);
                sb.Append(JScriptTag("/res/redist/jquery.jqGrid-4.6.0/js/jquery.jqGrid.min.js"));
                sb.Append(JScriptTag("/res/redist/jquery.layout-1.3.0RC.min.js"));
                // The application script loads last so it can use every library above it.
                sb.Append(JScriptTag("/res/script/DG.min.js"));

                // The replacements run on the whole builder, so every tag gets the same prefix.
                // For example, an application path of '/app' gives
                // src='/app/res/redist/jquery-1.10.1.min.js?v=...'.
                return sb.Replace("[@App]", Request.ApplicationPath).Replace("[@HOME]", __HOME).ToString();
            }
        }

        //--------------------------------------------------------------------------------------------
        // Returns a link to script file within tags
        public static string JScriptTag(string sScriptPath)
        {
            // The version query value changes whenever the file on disk is rewritten, so browsers
            // fetch a fresh copy after a deploy and can keep caching it between deploys.
            string sVersion = "?v=[@Version]";
            string tag = @"
	<script type='text/javascript' src='[@App]" + sScriptPath + sVersion +
                   "'></script>";
            // Only [@Version] is filled here; [@App] is left for the caller, so the tag is not a
            // usable URL until ScriptHeader's Replace runs.
            tag = tag.Replace("[@Version]", FileVersion(sScriptPath));

            return tag;
        }

        //--------------------------------------------------------------------------------------------
        // Returns a link to stylesheet file within tags
        public static string CSSLinkTag(string sCSSPath)
        {
            // Same versioning scheme as JScriptTag, applied to a stylesheet link.
            string sVersion = "?v=[@Version]";
            string sTag = @"
	<link rel='Stylesheet' href='[@App]" + sCSSPath + sVersion +
                    "' />";
            sTag = (sTag).Replace("[@Version]", FileVersion(sCSSPath));

            return sTag;
        }

        //--------------------------------------------------------------------------------------------
        //
        // Shared Utility Methods
        //
        //--------------------------------------------------------------------------------------------
        private static string FileVersion(string sPath)
        {
            // Maps the application-relative path to a disk path through the current request, so
            // this works only while HttpContext.Current is set. For a missing file,
            // File.GetLastWriteTime returns a fixed placeholder time instead of throwing, so the
            // stamp stays constant.
            DateTime dt = System.IO.File.GetLastWriteTime(HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + sPath));
            // Ticks change with each write: a rewrite one second later raises the value by
            // 10,000,000.
            return dt.Ticks.ToString();
        }

        //--------------------------------------------------------------------------------------------
        // Virtual fields
        //--------------------------------------------------------------------------------------------
        protected virtual string __HOME { get { return "Default.aspx"; } }

        /// <summary>
        /// True by default, so OnInit sends no-cache headers; a page that overrides this with false
        /// lets the browser cache it.
        /// </summary>
        protected virtual bool NoCache
        {
            get { return true; }
        }

        //--------------------------------------------------------------------------------------------
        // Methods
        //--------------------------------------------------------------------------------------------
        protected override void OnInit(EventArgs e)
        {
            try
            {
                if (NoCache)
                {
                    Response.AppendHeader("Cache-Control", "no-cache, no-store, must-revalidate");
                    Response.AppendHeader("Pragma", "no-cache");
                    Response.AppendHeader("Expires", "0");
                }
                
                // Order matters: the session must be mapped before InitCulture stores the culture
                // in it and before OnDBConnect reads connection details from it.
                Environment.Session.MapASPSession();
				InitCulture();            
				OnDBConnect();
            }
            catch (Exception ex)
            {
                // For async requests the failure goes back as a JSON response instead of an error
                // page, so the calling script can report it.
                if (Request.QueryString["async"] != null)
                {
                    JSON.SimpleResponse res = new JSON.SimpleResponse();
                    JSON.OnException(res, ex);
                    // WriteAsyncResponse ends the request with CompleteRequest, which does not
                    // stop this method, so base.OnInit still runs afterward.
                    WriteJSONResponse(JSON.JSONify(res));
                }
				else if (ex is System.Security.Authentication.AuthenticationException)
                {
                    // A failed authentication discards the session and sends the user to the home
                    // page. Response.Redirect ends the request here, so base.OnInit is not
                    // reached.
                    Environment.Session.Abandon();
                    Response.Redirect(__HOME);
                }
                else
                {
                    // something bad happened
                    throw;
                }
            }

            // Raises the Init event only after session, culture and connection are set up, so Init
            // handlers can rely on them.
            base.OnInit(e);
        }

        /// <summary>
        /// Unload is the last lifecycle step, so the connection opened in OnInit stays open through
        /// rendering and is closed here.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            OnDBDisconnect();
            base.OnUnload(e);
        }

        /// <summary>
        /// Empty hook for derived pages; BaseDBPage opens its SQL connection here.
        /// </summary>
        protected virtual void OnDBConnect()
        {
        }

        protected virtual void OnDBDisconnect()
        {
        }



        //--------------------------------------------------------------------------------------------
        // Initialize the Localization Engine
        //--------------------------------------------------------------------------------------------
        public static void InitCulture()
        {
            // Points resource string lookups at the thread's current culture, so strings fetched
            // later in this request use it.
            DG.Resources.Strings.ChangeResourceCulture(System.Globalization.CultureInfo.CurrentCulture.Name);
            // The culture is stored only when a session is active; SvcPage's culture request reads
            // it back from the session.
            if (Environment.Session.IsActive)
            {
                Environment.Session.Add("Culture", System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        /// <summary>
        /// A request with an async query value is handled entirely by OnAsyncAction. base.OnLoad is
        /// skipped, so Page_Load handlers do not run for such requests.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (Request.QueryString["async"] != null)
            {
                try
                {
                    OnAsyncAction(Request.QueryString);
                }
                catch (Exception ex)
                {
                    // Any error becomes a plain body of exception type name and message with
                    // status 506, written through WriteAsyncResponse.
                    WriteAsyncResponse(ex.GetType().FullName + ": " + ex.Message, "", 506);
                }
            }
            else
                base.OnLoad(e);
        }

        /// <summary>
        /// Does nothing by default; derived pages switch on the query values and write their own
        /// response.
        /// </summary>
        protected virtual void OnAsyncAction(System.Collections.Specialized.NameValueCollection col)
        {
        }

        /// <summary>
        /// These overloads all funnel into the static version. A status of -1 means the current
        /// status is kept, and an empty content type means the current type is kept.
        /// </summary>
        protected virtual void WriteJSONResponse(string res)
        {
            WriteAsyncResponse(res, "application/json");
        }
        protected virtual void WriteAsyncResponse(string res)
        {
            WriteAsyncResponse(res, "", -1);
        }
        protected virtual void WriteAsyncResponse(string res, string contenttype)
        {
            WriteAsyncResponse(res, contenttype, -1);
        }
        protected virtual void WriteAsyncResponse(string res, string contenttype, int StatusCode)
        {
            WriteAsyncResponse(HttpContext.Current, res, contenttype, StatusCode);
        }

        public static void WriteAsyncResponse(HttpContext context, string res, string contenttype)
        {
            WriteAsyncResponse(context, res, contenttype, -1);
        }

        /// <summary>
        /// Clears any buffered page output first, so the body holds only res.
        /// </summary>
        public static void WriteAsyncResponse(HttpContext context, string res, string contenttype, int StatusCode)
        {
            // remove excess stuff and just send our data
            context.Response.Clear();

            // -1 is the sentinel for leaving the status already set on the response.
            if (StatusCode != -1)
                context.Response.StatusCode = StatusCode;
            
            if (contenttype != "")
                context.Response.ContentType = contenttype;

            context.Response.Write(res);
            context.Response.Flush();
            // SuppressContent keeps anything written later, such as page rendering, from reaching
            // the client, and CompleteRequest skips the remaining pipeline events.
            context.Response.SuppressContent = true;
            context.ApplicationInstance.CompleteRequest();
        }

        /// <summary>
        /// The runtime type name plus '.aspx', used as the parent key for resource string lookups;
        /// because it uses GetType, it follows the derived class.
        /// </summary>
        protected string ME_NAME
        {
            get   { return this.GetType().Name + ".aspx"; }
        }

        //--------------------------------------------------------------------------------------------
        //
        // Client Action Methods
        //
        //--------------------------------------------------------------------------------------------
        public void DisplayError(Exception ex)
        {
			// Informational exceptions show only their message. Any other exception sends a
			// formatted message plus the full ToString text, including the stack trace, as the
			// second data value.
			if (ex is DG.Exceptions.InformationalException)
			{
				PageAction("Message", ex.Message);
			}
			else
			{
				PageAction("Exception", DG.Exceptions.Utils.FormatMessageWithTypeName(ex), ex.ToString());
			}
		}

		/// <summary>
		/// Queues a client-side navigation that runs when the page loads in the browser.
		/// </summary>
		public void Navigate(string targetUrl)
		{
			PageAction("Navigate", targetUrl);
		}

        public void Close()
        {
            // With no dialog result given, an empty string is sent.
            Close("");
        }

        public void Close(string dialogResult)
        {
            PageAction("Close", dialogResult);
        }

        public void MessageBox(string sMessage)
        {
            PageAction("Message", sMessage);
        }

        /// <summary>
        /// Missing data values default to empty strings.
        /// </summary>
        public void PageAction(string sAction)
        {
            PageAction(this, sAction, "", "");
        }

        public void PageAction(string sAction, string sData1)
        {
            PageAction(this, sAction, sData1, "");
        }

        public void PageAction(string sAction, string sData1, string sData2)
        {
            PageAction(this, sAction, sData1, sData2);
        }

        /// <summary>
        /// Emits a script that calls DG.page.actionOnLoad with the action and two data values.
        /// Registration uses the fixed key 'pageaction' under the page type, and
        /// ClientScriptManager keeps only the first block registered under a key, so only the first
        /// action per request reaches the client.
        /// </summary>
        public static void PageAction(System.Web.UI.Page page, string sAction, string sData1, string sData2)
        {
            // Registered script blocks are not part of a callback response, so a call in that
            // state is rejected.
            if (page.IsCallback) throw new NotImplementedException("PageAction not implemented for Async Callback state.");
            page.ClientScript.RegisterClientScriptBlock(page.GetType(), "pageaction", string.Format
			   ("<script type='text/javascript' language='javascript'>DG.page.actionOnLoad('{0}','{1}','{2}');</script>"
				, PrepJavaScriptString(sAction), PrepJavaScriptString(sData1), PrepJavaScriptString(sData2)));
        }

        /// <summary>
        /// Each value is embedded between single quotes in the generated script, so it passes
        /// through this filter first.
        /// </summary>
        public static string PrepJavaScriptString(string s)
        {
            return eAgent.TaskEngine.HtmlUtils.FilterJavascriptValue(s);
        }
    }

    /// <summary>
    /// Page base that holds a SQL connection from OnInit to OnUnload.
    /// </summary>
    public class BaseDBPage : BasePage
    {
        /// <summary>
        /// The connection is opened before the base hook runs, so any further base work has it
        /// available.
        /// </summary>
        protected override void OnDBConnect()
        {
            DBConnect();
            base.OnDBConnect();
        }

        protected override void OnDBDisconnect()
        {
            DBDisconnect();
            base.OnDBDisconnect();
        }

        /// <summary>
        /// Resolves server, user and password, preferring values cached in the session, then opens
        /// the system database and copies the details into DG.Environment.Common.
        /// </summary>
        public static void DBConnect()
        {
            string sPwd = "";
            string sUser = "";
            string sServer = "";

            // Try to get SQL info from the Session
            if (string.IsNullOrEmpty(sServer)) try { sServer = Environment.Session.GetValue("SQLServer"); } catch (System.Security.Authentication.AuthenticationException) { }

            // If the session has no server, or reading it failed authentication, the first server
            // in the configured list is used. A null or empty list throws with setup instructions.
            if (string.IsNullOrEmpty(sServer))
            {
                // get a list of servers
                List<string> serverlist = DG.Utils.Net.JalviVio.PasswordHelper.getSqlServerList();
                if (serverlist == null || serverlist.Count == 0) throw new DG.Exceptions.GeneralException("The connection is not authorized.  Run e-admin and configure the access to the sql server using the 'change system passwords' option to resolve this error.");

                sServer = serverlist[0];
            }

            sUser = Environment.Session.GetValue("SQLUser");

            // A session without a SQL user means this is a first connection. The default exec user
            // is used, and its password is fetched, decoded and cached in the session together
            // with the server and user, so later requests take the else branch.
            if (string.IsNullOrEmpty(sUser))
            {
                sUser = DG.Environment.Common.DEFAULTSQLEXECUSERNAME;

                // Both forms of the password are kept: the decoded one opens the connection, and
                // the encrypted one is what SqlPassword receives below.
                string encpw = DG.Utils.Net.JalviVio.PasswordHelper.getSqlExecPwd(sServer);
                Environment.Session.SetValue("SQLPwdEnc", encpw);

                sPwd = DG.Utils.Net.JalviVio.PasswordHelper.ProcessPwd(encpw);
				Environment.Session.SetValue("SQLPwd", sPwd);

                Environment.Session.SetValue("SQLUser", sUser);
                Environment.Session.SetValue("SQLServer", sServer);

            }
            else
            {
                // On later requests the decoded password comes straight from the session.
                sPwd = Environment.Session.GetValue("SQLPwd");
            }

            // This always opens the system database; SvcBase.DBConnect switches to a company
            // database afterward when the session names one.
            DG.DB.Connection.OpenConnection(sServer, DG.Environment.Common.SystemDatabaseName, sUser, sPwd, "JalviVio");

            DG.Environment.Common.SqlServerName = sServer;
            DG.Environment.Common.SqlUserName = sUser;
            DG.Environment.Common.SqlPassword = Environment.Session.GetValue("SQLPwdEnc");
        }

        //--------------------------------------------------------------------------------------------
        // DB Admin Methods
        //--------------------------------------------------------------------------------------------
        public static void DBDisconnect()
        {
            // Closes the connection opened by DBConnect.
            DG.DB.Connection.CloseConnection();
        }
    }


    /// <summary>
    /// Base for JSON service handlers. IRequiresSessionState makes ASP.NET load the session for the
    /// handler, which MapASPSession and the connection code depend on.
    /// </summary>
    public abstract class SvcBase : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Kept so that the final write after the try block uses the same context, even when an
        /// exception occurred.
        /// </summary>
        private HttpContext _context;
        /// <summary>
        /// When true, ProcessRequest opens a connection before OnAsyncAction and closes it
        /// afterward; SvcPage turns it off.
        /// </summary>
        protected bool _bAutoDBConnect = true;

        /// <summary>
        /// Subclasses return the payload string; an empty string marks the request as failed.
        /// </summary>
        protected abstract string OnAsyncAction(System.Collections.Specialized.NameValueCollection col);

        //--------------------------------------------------------------------------------------------
        // Initialization
        //--------------------------------------------------------------------------------------------
        public virtual void ProcessRequest(HttpContext context)
        {
            // set up a response wrapper
            JSON.SimpleResponse res = new JSON.SimpleResponse();
            // Starts as failed, so any path that does not set it explicitly reports failure to the
            // client.
            res.succeeded = false;

            try
            {
                _context = context;
                Environment.Session.MapASPSession();

                // An expireQuery request is a session heartbeat. It skips culture, database and
                // OnAsyncAction, and returns only the session's expiry time.
                string expireQuery = context.Request.QueryString["expireQuery"];
                if (!string.IsNullOrEmpty(expireQuery))
                {
                    // NOTE: Please be cautious of non-thread safe code here!!!!!!!!!
                    // This method can get hit via ajax in the middle of another
                    // async operation running, so don't get lazy in here around
                    // releasing things, or you might hose the separate worker thread.
                    // Hosed thread = possible sudden change to SQL server info! :-(
                    string sKeepAlive = System.Web.Configuration.WebConfigurationManager.AppSettings["KeepAlive"];
                    // XmlConvert.ToBoolean accepts 'true', 'false', '1' or '0'; any other value
                    // throws, and the request is then answered through JSON.OnException. When the
                    // setting is true, the heartbeat also extends the session.
                    if (!string.IsNullOrEmpty(sKeepAlive) && System.Xml.XmlConvert.ToBoolean(sKeepAlive))
                        Environment.Session.Update();
                    // The expiry time goes back as a formatted string in resultData.
                    res.resultData = DG.Common.Utils.Format.DateToStringRFC8601(Environment.Session.ExpireTime);
                    res.succeeded = true;
                }
                else
                {
                    // Culture is set before the connection and the action, so resource lookups
                    // inside the action use it.
                    BasePage.InitCulture();

                    try
                    {
                        if (_bAutoDBConnect) DBConnect();
                        res.resultData = OnAsyncAction(context.Request.QueryString);
                        // Success simply means a non-empty payload.
                        res.succeeded = (!string.IsNullOrEmpty(res.resultData));
                    }
                    finally
                    {
                        // The finally block closes the connection even when the action throws; the
                        // exception still reaches the outer catch.
                        if (_bAutoDBConnect) DBDisconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                // Copies the failure into the response object, so the client still receives JSON
                // rather than an error page.
                JSON.OnException(res, ex);
            }
            // Written after the try block, so every path, success or failure, produces exactly one
            // JSON reply.
            BasePage.WriteAsyncResponse(_context, JSON.JSONify(res), "application/json");
        }

        //--------------------------------------------------------------------------------------------
        // DB Admin Methods
        //--------------------------------------------------------------------------------------------
        protected void DBConnect()
        {
            // Opens the system database as BaseDBPage does, then switches to the session's company
            // database if one is named, so service queries run there.
            BaseDBPage.DBConnect();

            // make sure we are using the right company DB
            string sCompanyDB = Environment.Session.GetValue("CompanyDB");
            if (!string.IsNullOrEmpty(sCompanyDB))
                DG.DB.Connection.ChangeDatabase(sCompanyDB);
        }

        protected void DBDisconnect()
        {
            BaseDBPage.DBDisconnect();
        }

        #region IHttpHandler Members

        /// <summary>
        /// False makes ASP.NET create a new handler for each request, so _context and
        /// _bAutoDBConnect are never shared between requests.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }
        #endregion


    }

    /// <summary>
    /// Serves culture and localization lookups for client script without opening a database
    /// connection.
    /// </summary>
    public class SvcPage : SvcBase
    {
        //--------------------------------------------------------------------------------------------
        // Initialization
        //--------------------------------------------------------------------------------------------
        public override void ProcessRequest(HttpContext context)
        {
            // Must be set before base.ProcessRequest, which reads the flag.
            _bAutoDBConnect = false;
            base.ProcessRequest(context);
        }
        protected override string OnAsyncAction(System.Collections.Specialized.NameValueCollection col)
        {
            // Unknown async values return an empty string, which ProcessRequest reports as a
            // failure.
            switch (col["async"])
            {
                case "culture":
                    return Culture(col);
                case "localize":
                    return Localize(col);
            }

            return "";
        }

        /// <summary>
        /// act=string looks up UI strings under the parent key, and act=message looks up a message
        /// string; any other act returns an empty string.
        /// </summary>
        protected string Localize(System.Collections.Specialized.NameValueCollection col)
        {
            string sReturn = "";

            String actionstr = col["act"];
            switch ( actionstr )
            {
                case "string":
                {
                    // Starts with no options set. A given ops value is parsed by name; Enum.Parse
                    // throws on an unknown name, and ProcessRequest turns that into a JSON error.
                    DG.Resources.Ops ops = (DG.Resources.Ops)0;
                    string d = col["ops"];
                    if (!string.IsNullOrEmpty(d))
                    {
                        d = col["ops"];
                        ops |= (DG.Resources.Ops)Enum.Parse(typeof(DG.Resources.Ops), d);
                    }
                    // A comma-separated keys value produces a JSON object mapping each key to its
                    // string; for example, keys=Save,Cancel gives entries for Save and Cancel. A
                    // repeated key makes Dictionary.Add throw.
                    if ( !string.IsNullOrEmpty( col["keys"] ) )
                        {
                        System.Collections.Generic.Dictionary<string,string> Result = new System.Collections.Generic.Dictionary<string,string>();
                        string[] keys = col["keys"].Split( ',' );
                        for (int i=0;i<keys.Length;i++)
                            {
                            Result.Add( keys[i], DG.Resources.Strings.StringGet( col["parent"], keys[i], ops ) );
                            }
                        return JSON.JSONify( Result );
                        }
                    else
                        {
                        // Without keys, the string for the single key is returned as plain text.
                        sReturn = DG.Resources.Strings.StringGet( col["parent"], col["key"], ops );
                        }
                }
                    break;

                case "message":
                    sReturn = DG.Resources.Strings.MessageStringGet( col["parent"], col["key"] );
                    break;

                default:
                    sReturn = "";
                    break;
            }
            return sReturn;
        }

        /// <summary>
        /// Only act=get is handled: it makes sure the session holds a culture, then returns culture
        /// data for the thread's current culture. Any other act returns empty, so the request is
        /// reported as failed.
        /// </summary>
        protected string Culture(System.Collections.Specialized.NameValueCollection col)
        {
            string sReturn = "";
            System.Globalization.CultureInfo ci;

            string s = col["act"];
            if (s == "get")
            {
                if (Environment.Session.ContainsKey("Culture"))
                {
                    ci = (System.Globalization.CultureInfo)Environment.Session["Culture"];
                }

                else
                {
                    ci = System.Globalization.CultureInfo.CurrentCulture;
                    Environment.Session.Add("Culture", ci);
                }

                sReturn = JSON.getCultureData(System.Globalization.CultureInfo.CurrentCulture);
            }

            return sReturn;
        }
    }

    /// <summary>
    /// Serves grid data for list dialogs and lookup controls; _bAutoDBConnect stays true, so the
    /// base class opens a connection around each request.
    /// </summary>
    public class SvcControls : SvcBase
    {
        protected override string OnAsyncAction(System.Collections.Specialized.NameValueCollection col)
        {
            // lkup goes to Lookup and list goes to List; other values return empty and fail.
            switch (col["async"])
            {
                case "lkup":
                    return Lookup(col);
                case "list":
                    return List(col);
            }

            return "";
        }

        /// <summary>
        /// act=filter manages saved filters, act=load returns the grid's column setup, and act=data
        /// returns one page of filtered, sorted rows. An unknown act returns an empty string.
        /// </summary>
        protected string List(System.Collections.Specialized.NameValueCollection col)
        {
            string sJSON = "";
            // instantiate the control type binding info
            DG.DB.Utils.ControlBL.CoListDialog control = new DG.DB.Utils.ControlBL.CoListDialog(col["type"]);
            switch (col["act"])
            {
                case "filter":
                    sJSON = FilterSearches(col);
                    break;
                case "load":
                    sJSON = JSON.getJSONGridData(control);
                    break;
                case "data":
                    sJSON = "";
                    // ok, get the data, use the supplied page size, page num to move the cursor to the correct
                    // location, sort by supplied values, apply supplied filters if any and return the results class

                    // get the filter parameters
                    string sFilter = col["flt"];
                    // The client's JSON filter is converted to XML, from which the control builds
                    // the base query.
                    DG.DB.SQLString sqlQuery = control.GetFilteredQuery(DG.DB.Utils.ControlBL.CoListDialog.JSONFilterToXMLDoc(sFilter));

                    // get the sort parameters
                    string sIndex = col["sidx"];
                    // Only 'desc', in any letter case, sorts descending; anything else, including
                    // a missing value, sorts ascending.
                    string sOrder = string.Equals(col["sord"], "desc", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";

                    if (!String.IsNullOrEmpty(sIndex))
                    {
                        // The client's sort column is mapped through ColumnDataField to the
                        // query's field before being appended; with no sidx the query stays
                        // unsorted.
                        sqlQuery.Append(" ORDER BY " + control.ColumnDataField(sIndex) + " " + sOrder);
                    }

                    // get the paging parameters
                    using (DG.DB.IScrollableData sCursor = new DG.DB.ServerScrollingCursor())
                    {
                        int rows = 10;
                        int.TryParse(col["rows"], out rows);
                        // The page size is set before Open, so the cursor pages the query by that
                        // many rows.
                        sCursor.PageSize = rows; //page size

                        // Open returns the total record count for the grid's pager. The page value
                        // then picks the slice that JSONGridResponse reads, and the using block
                        // disposes the cursor once the response is built.
                        int totalRecords = sCursor.Open(sqlQuery);
                        // open the cursor using the sql
                        // get the page size
                        int page = 1;
                        int.TryParse(col["page"], out page);
                        // move the cursor to the correct page
                        sJSON = JSON.JSONGridResponse(sCursor, totalRecords, page, control);
                    }

                    break;
            }

            return sJSON;
        }

        /// <summary>
        /// Saves, adds, renames or deletes a named filter for the dialog type. For the first three,
        /// the client's JSON filter is converted to XML, a WHERE clause is generated from it, and
        /// both are stored. Every success returns 'ok'; an unknown actiontype throws, and
        /// ProcessRequest reports that as a failure.
        /// </summary>
        protected string FilterSearches(System.Collections.Specialized.NameValueCollection col)
        {
            string sReturn = "";
            DG.DB.Utils.ControlBL.CoListDialog control = new DG.DB.Utils.ControlBL.CoListDialog(col["type"]);
            switch (col["actiontype"])
            {
                case "save":
                    {
                        string sFilter = DG.DB.Utils.ControlBL.CoListDialog.JSONFilterToXMLDoc(col["flt"]).OuterXml;
                        bool bSimpleFilter;
                        string sWhere = control.Filters.CreateWhereStatementFromXML(sFilter, out bSimpleFilter);
                        string sName = col["name"];

                        // save overwrites an existing named filter, while saveas below adds a new
                        // one.
                        DG.DB.Utils.Core.UpdateListFilter(control.DialogType, sName, sWhere, sFilter);
                        sReturn = "ok";
                    }
                    break;
                case "saveas":
                    {
                        string sFilter = DG.DB.Utils.ControlBL.CoListDialog.JSONFilterToXMLDoc(col["flt"]).OuterXml;
                        bool bSimpleFilter;
                        string sWhere = control.Filters.CreateWhereStatementFromXML(sFilter, out bSimpleFilter);
                        string sName = col["name"];

                        DG.DB.Utils.Core.AddListFilter(control.DialogType, sName, sWhere, sFilter);
                        sReturn = "ok";
                    }
                    break;
                case "rename":
                    {
                        string sFilter = DG.DB.Utils.ControlBL.CoListDialog.JSONFilterToXMLDoc(col["flt"]).OuterXml;
                        bool bSimpleFilter;
                        string sWhere = control.Filters.CreateWhereStatementFromXML(sFilter, out bSimpleFilter);
                        string sName = col["name"];
                        string sOldName = col["oldname"];

                        // Renames oldname to name and, in the same call, stores the current filter
                        // under the new name.
                        DG.DB.Utils.Core.UpdateFilterName(control.DialogType, sOldName, sName, sWhere, sFilter);
                        sReturn = "ok";
                    }
                    break;
                case "delete":
                    {
                        string sName = col["name"];
                        // Delete needs only the name; no filter text is read.
                        DG.DB.Utils.Core.DeleteListFilter(control.DialogType, sName);
                        sReturn = "ok";
                    }
                    break;
                default:
                    {
                        throw new ApplicationException("Invalid actiontype supplied with asynchronous Filter action request.");
                    }
            }

            return sReturn;
        }

        /// <summary>
        /// load returns the column setup. id and search run one query and, if no result set has
        /// records, a second query on the secondary data field. filter returns a sorted, paged
        /// autocomplete list. An unknown act returns an empty string.
        /// </summary>
        protected string Lookup(System.Collections.Specialized.NameValueCollection col)
        {
            string sJSON = "";
            // instantiate the control type binding info
            DG.DB.Utils.ControlBL.CoLookupCtrlType control = new DG.DB.Utils.ControlBL.CoLookupCtrlType(col["type"]);

            switch (col["act"])
            {
                    //------------------------------------------------------------------------
                case "load":
                    {
                        sJSON = JSON.getJSONGridData(control);
                    }
                    break;
                    //------------------------------------------------------------------------
                case "id":
                    {
                        sJSON = "";
                        DG.DB.SQLString sqlQuery;
                        DG.DB.Results searchResults;

                        string sLkupText = col["term"];

                        //  First, attempt to look up the record by its identifier
                        sqlQuery = control.GetAutoFillQuery
                            ( sLkupText
							, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterSource.Id
							, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterLevel.None
							);

                        // searchResults may hold several result sets; the fallback runs only when
                        // none of the remaining sets has records.
                        DG.DB.Connection.ExecuteSQLStringWithRs(sqlQuery, out searchResults );

                        // no direct match, so fall back to the secondary data field
                        if (!searchResults.DoAnyRemainingResultsHaveRecords())
                        {
                            // The same query object is cleared and reused for the fallback.
                            sqlQuery.Reset();

                            if (!String.IsNullOrEmpty(control.SecondaryDataField))
                            {
                                sqlQuery.Append(
									control.GetAutoFillQuery
										( sLkupText
										, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterSource.PickList
										, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterLevel.Extended
										).getSQLString()
									);

                                // In T-SQL, RETURN ends the batch, so when the preceding statement
                                // produced rows nothing after it runs.
                                if (!sqlQuery.IsEmpty) sqlQuery.Append("; IF @@ROWCOUNT > 0 RETURN; ");
                            }

                            System.Collections.Generic.Dictionary<string, object> parameters =
                                    new System.Collections.Generic.Dictionary<string, object>();
                            parameters.Add("sSearch", sLkupText );
                            // With no secondary field the query stays empty and nothing runs;
                            // searchResults still holds the empty first results, so the response
                            // has no rows.
                            if (!sqlQuery.IsEmpty)
                                DG.DB.Connection.ExecuteSQLStringWithRs(sqlQuery, out searchResults);
                        }

                        // Both paths end in the same grid serializer.
                        sJSON = JSON.JSONGridResponse(searchResults, control);

                        break;
                    }
                    //------------------------------------------------------------------------
                case "filter":
                    {
                        sJSON = "";
                        // ok, get the data, use the supplied page size, page num to move the cursor to the correct
                        // location, sort by supplied values, apply supplied filters if any and return the results class
                        DG.DB.SQLString sqlQuery;
                        string sLkupText = col["term"];
                        // The autocomplete query combines the Limited and Extended levels as
                        // flags.
                        sqlQuery = control.GetAutoFillQuery(sLkupText,
                            DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterSource.AutoComplete,
                            DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterLevel.Limited |
                            DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterLevel.Extended);

                        // get the sort parameters
                        string sIndex = col["sidx"];
                        // Sorting and paging follow the same rules as List's data action.
                        string sOrder = string.Equals(col["sord"], "desc", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";

                        if (!String.IsNullOrEmpty(sIndex))
                        {
                            sqlQuery.Append(" ORDER BY " + control.ColumnDataField(sIndex) + " " + sOrder);
                        }

                        // get the paging parameters
                        using (DG.DB.IScrollableData sCursor = new DG.DB.ServerScrollingCursor())
                        {
                            int rows = 10;
                            int.TryParse(col["rows"], out rows);
                            sCursor.PageSize = rows; //page size

                            int totalRecords = sCursor.Open(sqlQuery);
                            // open the cursor using the sql
                            // get the page size
                            int page = 1;
                            int.TryParse(col["page"], out page);
                            // move the cursor to the correct page
                            sJSON = JSON.JSONGridResponse(sCursor, totalRecords, page, control);
                        }

                        break;
                    }
                    //------------------------------------------------------------------------
                case "search":
                    {
                        sJSON = "";
                        // ok, get the data, use the supplied page size, page num to move the cursor to the correct
                        // location, sort by supplied values, apply supplied filters if any and return the results class
                        DG.DB.SQLString sqlQuery;
                        DG.DB.Results searchResults;

                        string sLkupText = col["term"];

                        //  First, attempt to look up core record (Product/Customer)
                        sqlQuery = control.GetAutoFillQuery
                            ( sLkupText
							, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterSource.PickList
							, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterLevel.Limited
							);

                        // The first search uses the PickList source at Limited level; the
                        // secondary query runs only if no result set has records.
                        DG.DB.Connection.ExecuteSQLStringWithRs(sqlQuery, out searchResults );

                        // Check for any additional resultsets with rows in them, 
                        // and if there are none ... we don't have a direct match
                        if (!searchResults.DoAnyRemainingResultsHaveRecords())
                        {
                            // If get here there are no matching core reccords, 
                            sqlQuery.Reset();

                            if (!String.IsNullOrEmpty(control.SecondaryDataField))
                            {
                                // If we have a secondary data field (e.g. CPN) first do a search to see if there are any matches
                                // using the secondary key, e.g. If we didn't find a matching Product/QtyBreak then look for a
                                // CPN.  If there is a CPN then we skip the extended search.
                                sqlQuery.Append(
									control.GetAutoFillQuery
										( sLkupText
										, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterSource.PickList
										, DG.DB.Utils.ControlBL.CoLookupCtrlType.enmFilterLevel.Extended
										).getSQLString()
									);

                                // If we found a record via secondary field, skip out ... 
                                if (!sqlQuery.IsEmpty) sqlQuery.Append("; IF @@ROWCOUNT > 0 RETURN; ");
                            }

                            // Here if we didn't find a CPN, lets (finally) try an extended search
                            System.Collections.Generic.Dictionary<string, object> parameters =
                                    new System.Collections.Generic.Dictionary<string, object>();
                            parameters.Add("sSearch", sLkupText );
                            // also need to make sure sqlQuery is not empty!
                            if (!sqlQuery.IsEmpty)
                                DG.DB.Connection.ExecuteSQLStringWithRs(sqlQuery, out searchResults);

                        }

                        sJSON = JSON.JSONGridResponse(searchResults, control);

                        break;
                    }
            }

            return sJSON;
        }


    }

    /// <summary>
    /// Registers the storage container for DG.Environment.Common once at application start, before
    /// any request reads its settings.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start()
        {
            DG.Environment.Common.SetStorageContainer(new MegaDict(), false);
        }
    }


    //--------------------------------------------------------------------------------------------
    //
    // InstallFiles FileTransmissionHandler
    //
    //--------------------------------------------------------------------------------------------
    public class InstallFiles : IHttpHandler
    {
        #region IHttpHandler Members


        /// <summary>
        /// id and r select the file through DGService's update location path; a, when given,
        /// replaces the file name the browser sees.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {

            string releaseNumber = context.Request.QueryString["id"];
            string ReleaseRoot = context.Request.QueryString["r"];
            string downloadFileName = context.Request.QueryString["a"];

            string path = DGService.MapPath(DGService.GetUpdateLocationPathMethod(ReleaseRoot, releaseNumber));
            string finalfilename;

            if (!string.IsNullOrEmpty(downloadFileName)) finalfilename = downloadFileName;
            else finalfilename = System.IO.Path.GetFileName(path);


            TransmitFile(context, path, finalfilename);
        }

        /// <summary>
        /// Sends a file with support for conditional GET and a single byte range. Each Response.End
        /// ends the request immediately, so the later checks run only for an existing file.
        /// </summary>
        public static void TransmitFile(HttpContext context, string sFilePath, string dispositionFilename)
        {
            System.IO.FileInfo f = new System.IO.FileInfo(sFilePath);
            long filelength = f.Exists ? f.Length : 0;
            long start = 0;

            if (!f.Exists)
            {
                context.Response.StatusCode = 404;
                context.Response.End();
            }

            // The tag is weak (W/) and built from the full path and the UTC last-write time, so it
            // changes when the file is rewritten or moved.
            string _eTag = GenerateETag(f);

            // An If-Match naming a tag other than the current one fails the precondition with 412.
            if ((context.Request.Headers["If-Match"] == "*" && !f.Exists) ||
                (context.Request.Headers["If-Match"] != null
                    && context.Request.Headers["If-Match"] != "*"
                    && context.Request.Headers["If-Match"] != _eTag))
            {
                // file does not exist or does not match supplied tag
                context.Response.StatusCode = 412;
                context.Response.End();
            }

            // A matching If-None-Match means the client's copy is current, so 304 is sent without
            // a body.
            if (context.Request.Headers["If-None-Match"] == _eTag)
            {
                // we can just tell client that file hasn't changed
                context.Response.StatusCode = 304;
                context.Response.End();
            }

            // kk, check for a Range header
            if (context.Request.Headers["Range"] != null)
            {
                // it exists, is it valid?
                if (context.Request.Headers["If-Range"] == null || context.Request.Headers["IF-Range"] == _eTag)
                {
                    // range header is valid, ok to handle it
                    Match m = Regex.Match(context.Request.Headers["Range"], @"bytes=(\d*)-(\d*)");
                    // Parse returns default on any failure, so an empty start group gives 0, while
                    // an empty end group gives null, meaning 'to the end of the file'.
                    start = Parse<int>(m.Groups[1].Value);
                    int? end = Parse<int?>(m.Groups[2].Value);
                    // The length counts both ends. For a 1000-byte file, 'bytes=100-199' gives
                    // start 100, end 199, length 100 and 'Content-Range: bytes 100-199/1000';
                    // 'bytes=500-' gives length 500 and 'bytes 500-999/1000'.
                    long length = (end.HasValue ? end.Value + 1 : f.Length) - start;

                    // ok, we are good to respond with the selected range per RFC 2616
                    context.Response.StatusCode = 206;
                    context.Response.AddHeader("Content-Range", "bytes " + start + "-" + (start + length - 1) + "/" + f.Length);
                    // Content-Length then carries the range length instead of the file length.
                    filelength = length;
                }
            }

            // Advertises range support so clients can request partial content.
            context.Response.AddHeader("Accept-Ranges", "bytes");
            context.Response.AddHeader("Content-Length", filelength.ToString());
            context.Response.ContentType = GetMimeType(sFilePath);
            // Public caching together with the ETag lets browsers and proxies revalidate with
            // If-None-Match.
            context.Response.Cache.SetCacheability(HttpCacheability.Public);
            context.Response.Cache.SetETag(_eTag);
            context.Response.AddHeader("content-disposition", "filename=" + dispositionFilename);
            // Sends filelength bytes starting at start, which is the whole file when no valid
            // Range was given.
            context.Response.TransmitFile(sFilePath, start, filelength);
            return;
        }

        private static string GenerateETag(System.IO.FileInfo fileInfo)
        {
            return "W/\"" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(fileInfo.FullName + fileInfo.LastWriteTimeUtc.ToString("o"))) + "\"";
        }

        /// <summary>
        /// Converts the text with the type's TypeConverter; any failure, including a null value,
        /// yields default(T).
        /// </summary>
        private static T Parse<T>(object value)
        {
            try
            {
                // For a nullable type, the converter turns empty text into null instead of
                // throwing.
                return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(value.ToString());
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Finds System.Web.MimeMapping.GetMimeMapping by reflection. NonPublic is included in the
        /// binding flags, so the call works whether the method is public or internal.
        /// </summary>
        private static string GetMimeType(string fileName)
        {
            // mono compatible code to get MimeMapping type
            return (string)System.Reflection.Assembly.GetAssembly(typeof(System.Web.HttpContext))
                .GetType("System.Web.MimeMapping")
                .GetMethod("GetMimeMapping", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Invoke(null, new object[] { fileName });
        }

        /// <summary>
        /// False: ASP.NET creates a fresh handler for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
