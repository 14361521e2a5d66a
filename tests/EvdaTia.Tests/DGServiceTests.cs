/*
 * Calls the application server's SOAP operations as its clients do, either raw through _srv.Soap
 * with DGXMLMessage payloads or through the DGClient connection singleton. Most raw calls first
 * open a session with Init2 and pass its credential. The tests expect the licence engine to refuse
 * a seat lease and a forced takeover, the release check to answer the built client's ReleaseID,
 * and company, branch, trace, test e-mail, SQL password, subscription and task-engine calls to
 * reach storage, the mail pickup folder, a local subscription service or the engine registry. The
 * "server" collection runs them serially with ConsoleTests on the shared fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DG.DB;
using DG.Utils.Net;
using DG.Utils.Net.JalviVio;
using Xunit;

namespace EvdaTia.Tests
{
    /// <summary>The application server's SOAP service, called over HTTP as its clients call it.</summary>
    [Collection("server")]
    public class DGServiceTests
    {
        private readonly ServerFixture _srv;
        public DGServiceTests(ServerFixture srv) { _srv = srv; }

        /// <summary>A session on the server (Init2), its credential.</summary>
        private string Session()
        {
            // Each call opens a new session and returns a fresh credential.
            return new DGXMLMessage(_srv.Soap("Init2", new DGXMLMessage("sqlserver", _srv.SqlServer).ToStream())).GetValue("cred");
        }

        [Fact]
        public void MainClientSaysHelloAndItsSeatLeaseIsRefusedByTheLicenceEngine()
        {
            // Points the client singleton at the fixture's port on loopback, replacing any
            // instance an earlier test left.
            DGClient.Instance.CreateConnectionInstance(1, "test", "127.0.0.1", _srv.Port, _srv.SqlServer, "Admin", "EATest");
            DGClientConnection cn = DGClient.Instance.Connection;
            bool bOpen = false;
            // Hello must reach the server before any lease is asked for.
            Assert.True(cn.Hello(ref bOpen), cn.GetLastError());
            // The seat lease must fail, with the licence engine's reason in GetLastError.
            Assert.False(cn.Connect(1, 1, 0));
            Assert.Contains("Invalid license key", cn.GetLastError());
        }

        [Fact]
        public void ForcedLeaseTakeOverIsRefusedByTheLicenceEngine()
        {
            DGClient.Instance.CreateConnectionInstance(1, "test", "127.0.0.1", _srv.Port, _srv.SqlServer, "Admin", "EATest");
            DGClientConnection cn = DGClient.Instance.Connection;
            bool bOpen = false;
            Assert.True(cn.Hello(ref bOpen), cn.GetLastError());
            Assert.False(cn.ControlLease(1, 1));
            Assert.Contains("Unable to take control of the lease", cn.GetLastError());
        }

        [Fact]
        public void MainClientsReleaseCheckAnswersItsReleaseFromTheLoadedCompanyAndTheSitesPackage()
        {
            // What Install.EnsureClientPackageVersion asks at logon, for the main client (requestor, version, ReleaseID as built).
            string sBin = AppDomain.CurrentDomain.BaseDirectory;
            // ReleaseID from the client's config beside the test binaries; Single fails if the
            // setting is missing or duplicated.
            string sClientRelease = XDocument.Load(Path.Combine(sBin, "DG.EA.UI.exe.config")).Root.Element("appSettings").Elements("add")
                .Single(a => (string)a.Attribute("key") == "ReleaseID").Attribute("value").Value;
            // The client's assembly version, as it would send it.
            string sVersion = AssemblyName.GetAssemblyName(Path.Combine(sBin, "DG.EA.UI.exe")).Version.ToString();
            DGClient.Instance.CreateConnectionInstance(1, "test", "127.0.0.1", _srv.Port, _srv.SqlServer, "Admin", "EATest");
            DGClientConnection cn = DGClient.Instance.Connection;
            bool bOpen = false;
            Assert.True(cn.Hello(ref bOpen), cn.GetLastError());
            // The server must answer with the same ReleaseID the client was built with.
            Assert.Equal(sClientRelease, cn.CheckSystemReleaseID("DG.EA.UI", Connection.DefaultCompanyDatabase, sVersion));
        }

        [Fact]
        public void ServerStatusNamesTheMachine()
        {
            // Called with no message body.
            Assert.Contains(System.Environment.MachineName, _srv.Soap("GetServerStatus"));
        }

        [Fact]
        public void CompanyListHoldsTheCompanyAndBranchListItsBranches()
        {
            string sCred = Session();
            Connection.OpenConnection();
            // The [@...] placeholders are filled by the addString calls below.
            var ins = new SQLString("INSERT INTO GLBranches (BranchNumber, BranchName) VALUES ([@No], [@Name])");
            // A random suffix keeps the branch name unique across runs.
            ins.addString("@No", "77"); ins.addString("@Name", "Harbour " + Guid.NewGuid().ToString("N").Substring(0, 6));
            Connection.ExecuteSQLString(ins);
            // Splitting the built SQL on quotes gives the name: "VALUES ('77', 'Harbour ab12cd')"
            // splits so index 1 is 77 and index 3 is Harbour ab12cd; a quote inside a value would
            // shift this.
            string sName = ins.getSQLString().Split('\'')[3];

            var companies = new DGXMLMessage(_srv.Soap("CompanyList", new DGXMLMessage("cred", sCred, "sqlserver", _srv.SqlServer).ToStream()));
            // The list must hold the company database followed by the text shown.
            Assert.Contains(Connection.DefaultCompanyDatabase + "00[^]", companies.GetValue("list"));
            var branches = new DGXMLMessage(_srv.Soap("BranchList", new DGXMLMessage("cred", sCred, "sqlserver", _srv.SqlServer, "company", Connection.DefaultCompanyDatabase, "user", "Admin").ToStream()));
            // Branch entries carry the name followed by a colon.
            Assert.Contains(sName + ":", branches.GetValue("list"));
        }

        [Fact]
        public void TraceMessageIsStoredAndTestEmailIsWrittenToThePickupFolder()
        {
            string sCred = Session();
            string sText = "trace " + Guid.NewGuid().ToString("N");
            _srv.Soap("TraceMessage", new DGXMLMessage("cred", sCred, "sqlserver", _srv.SqlServer, "tracemsg", sText, "ipaddress", "127.0.0.1").ToStream());
            Connection.OpenConnection();
            var q = new SQLString("SELECT COUNT(*) FROM CoSystem..TraceMessages WHERE Value = [@V]");
            q.addString("@V", sText);
            // The unique text must be stored exactly once.
            Assert.Equal(1, Connection.GetSingleDBValueInt(q));

            // A sender address is set first so the test mail carries it.
            DG.DB.Utils.CoreDB.Methods.SetCoSystemRegValue("SenderAddress", "admin@contoso.example");
            _srv.Soap("TestEmail", new DGXMLMessage("cred", sCred, "sqlserver", _srv.SqlServer).ToStream());
            // Single requires exactly one .eml file in the fixture's pickup folder.
            string sMail = File.ReadAllText(Directory.GetFiles(_srv.PickupDir, "*.eml").Single());
            Assert.Contains("admin@contoso.example", sMail);
        }

        [Fact]
        public void StoredSqlPasswordsNameTheServersItServes()
        {
            string sCred = Session();
            // The passwords travel encrypted with the key the clients decrypt them with.
            string sKey = DG.Common.Utils.Encryption.Legacy.UnMangle("ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.");
            int iEnc = DG.Environment.Common.CurrentEncType;
            // Both passwords go encrypted with the current encryption type.
            var reply = new DGXMLMessage(_srv.Soap("ChangeSQLPWDS", new DGXMLMessage("cred", sCred, "sqlserver", _srv.SqlServer,
                "executivepwd", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(iEnc, "x1", sKey, true), "readonlypwd", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(iEnc, "r1", sKey, true)).ToStream()));
            Assert.True(reply.GetValueBool("retval"));
            // A second, fresh session reads back the executive password as plain "x1".
            Assert.Equal("x1", new DGXMLMessage(_srv.Soap("SessionVal", new DGXMLMessage("cred", Session(), "sqlserver", _srv.SqlServer, "Key", "SQLPwd").ToStream())).GetValue("Value"));
            // The server must now be among those with stored SQL passwords.
            Assert.Contains(_srv.SqlServer, PasswordHelper.getSqlServerList());
        }

        [Fact]
        public void SubscriptionCheckAsksTheSubscriptionServiceWhichHoldsNone()
        {
            // A local subscription service on the fixture's subscription port, stopped in finally.
            var sub = new SubscriptionService.SubscriptionServer("http://127.0.0.1:" + _srv.SubscriptionPort + "/");
            sub.Start();
            try
            {
                var reply = new DGXMLMessage(_srv.Soap("ValidateSubscription", new DGXMLMessage("cred", Session(), "sqlserver", _srv.SqlServer,
                    "feature", "7", "version", "12.1", "requestdata", "seats=3").ToStream()));
                // With no subscriptions held, the answer says invalid.
                Assert.Contains("<Valid>false</Valid>", reply.GetValue("responsedata"));
                // Exactly one request must have reached the service, carrying requestdata as its
                // Data element.
                Assert.Equal("seats=3", (string)sub.Requests.Single().Element("Data"));
            }
            finally { sub.Stop(); }
        }

        [Fact]
        public void TaskEngineRegistersAndUnregisters()
        {
            // The same message serves both calls; only the registration bookkeeping is checked,
            // since nothing answers at port 1.
            string sMsg = new DGXMLMessage("KeyName", "engine-t1", "BuiltIn", "false", "Uri", "http://127.0.0.1:1/none", "EngineVersion", "1.2.3.4").ToStream();
            Assert.True(new DGXMLMessage(_srv.Soap("TaskEngineConnect", sMsg)).GetValueBool("retval"));
            Assert.True(new DGXMLMessage(_srv.Soap("TaskEngineDisconnect", sMsg)).GetValueBool("retval"));
        }
    }
}
