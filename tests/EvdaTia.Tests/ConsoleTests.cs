/*
 * Exercises the e-agent web console end to end inside the shared server fixture. Login stores
 * passwords through the SOAP service and signs in over HTTP with a cookie jar; Async calls a
 * page's async action and parses the JSON reply. The dashboard test starts a real TaskEngine that
 * registers with the server, creates a task, then edits, runs, suspends and deletes it through the
 * pages, polling until the engine answers. Other tests cover the vendor lookup handler, an engine
 * that stops without signing off, the install page, and the new-task and options pages. The
 * "server" collection keeps these tests from running in parallel with DGServiceTests, which shares
 * the fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using DG.DB;
using DG.DB.Utils;
using DG.Utils.Net.JalviVio;
using eAgent.TaskEngine;
using Xunit;

namespace EvdaTia.Tests
{
    /// <summary>The e-agent console (eagent/*.aspx) in the running server, with a task engine that registered with it.</summary>
    [Collection("server")]
    public class ConsoleTests
    {
        /// <summary>
        /// Injected by xUnit from the "server" collection; it knows the server's URL, port and SQL
        /// server.
        /// </summary>
        private readonly ServerFixture _srv;
        public ConsoleTests(ServerFixture srv) { _srv = srv; }

        /// <summary>
        /// In-memory settings for the engine: Get returns null for a missing name and Save keeps
        /// nothing.
        /// </summary>
        private class EngineSettings : Dictionary<string, string>, ISettingsProvider
        {
            public string Get(string name) { string s; return TryGetValue(name, out s) ? s : null; }
            public void Set(string name, string value) { this[name] = value; }
            public void Save() { }
        }

        /// <summary>Signs in as Admin (the server's SQL password stored, the user's password set); the signed-in client.</summary>
        private HttpClient Login()
        {
            // Init2 opens a session and returns the credential that the following SOAP call needs.
            string sCred = new DGXMLMessage(_srv.Soap("Init2", new DGXMLMessage("sqlserver", _srv.SqlServer).ToStream())).GetValue("cred");
            string sKey = DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.");
            // The executive SQL password is sent encrypted with the current encryption type and
            // the key above; the read-only password is left empty.
            _srv.Soap("ChangeSQLPWDS", new DGXMLMessage("cred", sCred, "sqlserver", _srv.SqlServer,
                "executivepwd", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(DG.Environment.Common.CurrentEncType, "ea", sKey, true), "readonlypwd", "").ToStream());
            Connection.OpenConnection();
            // Stores Admin's password so the login form below can authenticate with "pw".
            DGProtectedData.Instance.Set(DGProtectedDataValue.enmCategory.UserPass, "Admin", "pw");

            // Redirects are not followed, so the 302 and its Location stay visible; the cookie
            // container keeps the session cookie for every later request on this client.
            var http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
            string sPage = http.GetStringAsync(_srv.Url("eagent/Login.aspx")).Result;
            // The login page must offer the server whose password was just stored.
            Assert.Contains("<option value=\"" + _srv.SqlServer + "\">", sPage);
            // A Web Forms postback must carry the page's __VIEWSTATE, taken from the hidden field
            // with a regex.
            var form = new Dictionary<string, string> {
                { "__VIEWSTATE", Regex.Match(sPage, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value },
                { "txtUserID", "Admin" }, { "txtPassword", "pw" }, { "ddlServer", _srv.SqlServer }, { "txtCompany", Connection.DefaultCompanyDatabase }, { "btnOk", "OK" } };
            HttpResponseMessage resp = http.PostAsync(_srv.Url("eagent/Login.aspx"), new FormUrlEncodedContent(form)).Result;
            // A 302 to Default.aspx is the sign of a successful sign-in.
            Assert.Equal(HttpStatusCode.Found, resp.StatusCode);
            Assert.EndsWith("Default.aspx", resp.Headers.Location.ToString());
            return http;
        }

        /// <summary>
        /// Calls a page with ?async=action; the reply must be a JSON object, deserialized into
        /// SimpleResponse with its succeeded flag and resultData text.
        /// </summary>
        private JSON.SimpleResponse Async(HttpClient http, string sPage, string sAction)
        {
            string s = http.GetStringAsync(_srv.Url("eagent/" + sPage + "?async=" + sAction)).Result;
            Assert.StartsWith("{", s);
            return new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<JSON.SimpleResponse>(s);
        }

        [Fact]
        public void DashboardListsConfiguresRunsNowSuspendsAndDeletesTasksThroughTheEngine()
        {
            HttpClient http = Login();
            // No engine yet: the dashboard says so.
            Assert.False(Async(http, "Default.aspx", "t-list").succeeded);

            // A free loopback port for the engine's own service.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int iPort = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            // The engine is pointed at the fixture's server so it registers there; the scheduler
            // interval is an hour, and its working files go under the temp folder.
            var engine = new TaskEngine(new EngineSettings {
                { "TaskEnginePort", iPort.ToString() }, { "TaskEngineJalviVio", "127.0.0.1" }, { "TaskEngineJalviVioPort", _srv.Port.ToString() },
                { "TaskEngineSchedulerSeconds", "3600" }, { "TaskEngineWorkingPath", Path.Combine(Path.GetTempPath(), "evdatia-engine") } });
            engine.Start();
            try
            {
                DG.Environment.Common.AppUserName = "Admin";
                var task = new CoVWTask();
                // Type 5 is the same task type the form post and the task-type list check name.
                task.LoadNew(5);
                // A random suffix makes the name unique, so list checks cannot match tasks left
                // from earlier runs.
                task.TaskName = "Console " + Guid.NewGuid().ToString("N").Substring(0, 8);
                task.Enabled = true;
                // The form post below sends this same value back in selEngines.
                task.AssignedEngine = System.Environment.MachineName + "_r";
                task.Settings.AddOrUpdateString("Email", "buyer@contoso.example");
                task.Save();

                JSON.SimpleResponse list = null;
                // Polls up to 50 times at 200 ms, about 10 s, until the engine has registered and
                // the list succeeds.
                for (int i = 0; i < 50 && (list == null || !list.succeeded); i++) { Thread.Sleep(200); list = Async(http, "Default.aspx", "t-list"); }
                Assert.True(list.succeeded, list.resultData);
                Assert.Contains(task.TaskName, list.resultData);

                string sPage = http.GetStringAsync(_srv.Url("eagent/ConfigureTask.aspx?id=" + task.TaskID)).Result;
                // The regex accepts the id attribute either before or after the value attribute.
                Assert.Matches("id=\"txtTaskName\"[^>]*value=\"" + task.TaskName + "\"|value=\"" + task.TaskName + "\"[^>]*id=\"txtTaskName\"", sPage);

                // Saved from the form: a new e-mail, weekly on Mondays and Fridays, ending after 4 runs.
                var form = new Dictionary<string, string> {
                    { "__VIEWSTATE", Regex.Match(sPage, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value },
                    { "hidTaskID", task.TaskID.ToString() }, { "hidTaskTypeID", "5" }, { "txtTaskName", task.TaskName },
                    { "selEngines", task.AssignedEngine }, { "selUser", "Admin" }, { "chkEnabled", "on" },
                    { Regex.Match(sPage, "name=['\"](Email_[^'\"]*)").Groups[1].Value, "stock@contoso.example" },
                    { "optRecurrence", "WEEKLY" }, { "chkDay", "MON,FRI" }, { "dtpStart", "2030-01-07" },
                    { "optRecurrenceEnd", "ENDAFTER" }, { "calcExeMax_Value", "4" }, { "btnOk", "OK" } };
                // The e-mail field's full name is read from the page, since only its Email_ prefix
                // is fixed; MON,FRI with ENDAFTER and a maximum of 4 should come back as the
                // selected days and ExeMax.
                HttpResponseMessage saved = http.PostAsync(_srv.Url("eagent/ConfigureTask.aspx?id=" + task.TaskID), new FormUrlEncodedContent(form)).Result;
                // A 302 means the save went through; otherwise the page body becomes the failure
                // message.
                Assert.True(saved.StatusCode == HttpStatusCode.Found, saved.Content.ReadAsStringAsync().Result);
                // Loaded fresh from the database, so the checks see what was stored rather than
                // the object in memory.
                var reloaded = new CoVWTask();
                reloaded.Load(task.TaskID);
                Assert.Equal("stock@contoso.example", reloaded.Settings["Email"].ParamValueString);
                Assert.True(reloaded.isDaySelected(CoVWTask.DaysOfWeek.Monday) && reloaded.isDaySelected(CoVWTask.DaysOfWeek.Friday));
                Assert.False(reloaded.isDaySelected(CoVWTask.DaysOfWeek.Tuesday));
                Assert.Equal(4, reloaded.ExeMax);

                // Running now must succeed with empty resultData.
                JSON.SimpleResponse run = Async(http, "Default.aspx", "run&id=" + task.TaskID);
                Assert.True(run.succeeded, run.resultData);
                Assert.Equal("", run.resultData);

                // Each toggle flips suspension and reports the new state, so the pair ends with
                // the engine not suspended.
                Assert.Equal("true", Async(http, "Default.aspx", "toggle-suspended").resultData);
                Assert.Equal("false", Async(http, "Default.aspx", "toggle-suspended").resultData);

                Assert.True(Async(http, "Default.aspx", "delete&id=" + task.TaskID).succeeded);
                // After delete the task must be gone from the dashboard list.
                Assert.DoesNotContain(task.TaskName, Async(http, "Default.aspx", "t-list").resultData);
            }
            finally { engine.Stop(); }
        }

        [Fact]
        public void TheLookupHandlerFindsAVendorByName()
        {
            HttpClient http = Login();
            // "Toner" begins no vendor number: the handler falls back to the name.
            foreach (string sAct in new[] { "search", "id" })
            {
                // Both the search and the id action must find the vendor by name.
                string s = http.GetStringAsync(_srv.Url("SvcControls.ashx?async=lkup&type=AP_VENDOR_NUMBER&act=" + sAct + "&term=Toner")).Result;
                Assert.Contains("Bravo Toner Co", s);
            }
        }

        [Fact]
        public void EngineThatStoppedWithoutSigningOff_IsInactiveAfterTheControllersNextRound()
        {
            HttpClient http = Login();
            // The engine serves, but its registration and sign-off go to an application server that is not there.
            var engine = new TaskEngine(new EngineSettings {
                { "TaskEnginePort", ServerFixture.FreePort().ToString() }, { "TaskEngineJalviVio", "127.0.0.1" }, { "TaskEngineJalviVioPort", ServerFixture.FreePort().ToString() },
                { "TaskEngineSchedulerSeconds", "3600" }, { "TaskEngineWorkingPath", Path.Combine(Path.GetTempPath(), "evdatia-engine") } });
            // Its application server settings point at a free port with nothing behind it, so the
            // engine cannot register or sign off by itself.
            engine.Start();
            // Registers the engine with the fixture by hand, under key "engine-gone" and its real
            // service URI.
            _srv.Soap("TaskEngineConnect", new DGXMLMessage("KeyName", "engine-gone", "BuiltIn", "false", "Uri", engine.ServiceUri, "EngineVersion", "1.0").ToStream());
            // Reads the engine list from the options page and returns LinkStatus and Status of
            // engine-gone, space-separated; Single fails if it is missing or listed twice.
            Func<string> linkStatus = () => new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<Dictionary<string, string>>>(Async(http, "Options.aspx", "e-list").resultData)
                .Where(e => e["KeyName"] == "engine-gone").Select(e => e["LinkStatus"] + " " + e["Status"]).Single();
            string sStatus = "";
            // Up to about 10 s for the controller to see the engine as reachable.
            for (int i = 0; i < 50 && sStatus != "Active READY"; i++) { Thread.Sleep(200); sStatus = linkStatus(); }
            Assert.Equal("Active READY", sStatus);

            // Stops the engine; its sign-off goes to the unreachable port, so the server is never
            // told.
            engine.Stop();
            // The controller asks the engines again every minute.
            for (int i = 0; i < 90 && sStatus.StartsWith("Active"); i++) { Thread.Sleep(1000); sStatus = linkStatus(); }
            Assert.StartsWith("Inactive", sStatus);
            // Removes the registration so later tests do not see it.
            Assert.True(Async(http, "Options.aspx", "e-del&engine=engine-gone").succeeded);
        }

        [Fact]
        public void InstallPageListsTheCompaniesOfAServerBesideOneWithoutARelease()
        {
            HttpClient http = Login(); // stores the server's SQL password, so the page lists that server
            string sSys = Connection.DefaultSystemDatabase;
            // Adds a company row with no release; the page must still list the test company beside
            // it.
            Connection.ExecuteSQLString("INSERT INTO " + sSys + "..CoCompanies (CompanyID, CompanyName, DBName, DBTypeID) VALUES ('NoRelease', 'NoRelease', '" + sSys + "', 2)");
            try
            {
                Assert.Contains("<span class=\"company\">EATest</span>", http.GetStringAsync(_srv.Url("Install.aspx")).Result);
            }
            finally { Connection.ExecuteSQLString("DELETE FROM " + sSys + "..CoCompanies WHERE CompanyID = 'NoRelease'"); }
        }

        [Fact]
        public void NewTaskListsTaskTypesAndOptionsSaveTheMailSettings()
        {
            HttpClient http = Login();
            JSON.SimpleResponse types = Async(http, "NewTask.aspx", "tt-list");
            Assert.True(types.succeeded, types.resultData);
            // The task-type list must include type 5.
            Assert.Contains("\"TaskTypeID\":5", types.resultData);

            // Posted straight to the async save action, with no view state.
            var form = new Dictionary<string, string> { { "txtSMTPServer", "mail.contoso.example" }, { "calcSMTPPort_Value", "2525" }, { "txtSenderAddress", "agent@contoso.example" } };
            string sSave = http.PostAsync(_srv.Url("eagent/Options.aspx?async=save"), new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"succeeded\":true", sSave);
            // The saved SMTP port must land in the e-agent configuration registry values.
            Assert.Equal("2525", Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG_EAGENT, "SMTPPort"));
        }
    }
}
