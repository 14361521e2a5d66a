using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DG.Utils.Net.JalviVio;
using Xunit;

namespace EvdaTia.Tests
{
    /// <summary>
    /// The application server started in this process as its start does it (DGServiceAppProxy: ASP.NET hosted on an
    /// HttpListener), on a free loopback port, its site pointed at the test database and a mail pickup folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string NS = "http://jalvivio.fenrara.com/";
        public readonly int Port, SubscriptionPort;
        public readonly string SqlServer;
        public readonly string PickupDir = Path.Combine(Path.GetTempPath(), "evdatia-mail-" + Guid.NewGuid().ToString("N"));
        public readonly string SiteDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web");
        private readonly string _sSiteConfig;

        public ServerFixture()
        {
            Port = FreePort();
            SubscriptionPort = FreePort();
            SqlServer = DG.DB.Connection.DefaultServer; // DG.DB reads its settings before System.Web takes over the configuration
            string sConfig = Path.Combine(SiteDir, "web.config");
            _sSiteConfig = File.ReadAllText(sConfig);
            XDocument doc = XDocument.Load(sConfig);
            foreach (var add in doc.Root.Element("appSettings").Elements("add"))
            {
                string sKey = (string)add.Attribute("key");
                if (sKey == "listenport") add.SetAttributeValue("value", Port);
                else if (sKey == "SubscriptionServiceUrl") add.SetAttributeValue("value", "http://127.0.0.1:" + SubscriptionPort + "/Service.asmx");
                else if (sKey == "SMTPPickupDirectory") add.SetAttributeValue("value", PickupDir);
                else if (ConfigurationManager.AppSettings[sKey] != null && sKey.StartsWith("DB")) add.SetAttributeValue("value", ConfigurationManager.AppSettings[sKey]);
            }
            doc.Save(sConfig);
            File.Delete(Path.Combine(SiteDir, "App_Data", "settings.xml"));
            DGServiceAppProxy.OnStartInstance(null);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int iPort = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            return iPort;
        }

        public string Url(string sPath) { return "http://127.0.0.1:" + Port + "/web/" + sPath; }

        /// <summary>Calls an operation of DGService.asmx with one message (sMsg) as the clients do; the operation's result.</summary>
        public string Soap(string sOperation, string sMsg)
        {
            return Soap(sOperation, "sMsg", sMsg);
        }

        /// <summary>Calls an operation with its parameters as name/value pairs.</summary>
        public string Soap(string sOperation, params string[] arParams)
        {
            string sArgs = "";
            for (int i = 0; i < arParams.Length; i += 2)
                sArgs += "<" + arParams[i] + ">" + SecurityElement.Escape(arParams[i + 1]) + "</" + arParams[i] + ">";
            string sBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + sOperation + " xmlns=\"" + NS + "\">" + sArgs + "</" + sOperation + "></soap:Body></soap:Envelope>";
            using (var http = new HttpClient())
            {
                var req = new HttpRequestMessage(HttpMethod.Post, Url("DGService.asmx")) { Content = new StringContent(sBody, System.Text.Encoding.UTF8, "text/xml") };
                req.Headers.Add("SOAPAction", "\"" + NS + sOperation + "\"");
                HttpResponseMessage resp = http.SendAsync(req).Result;
                string sResp = resp.Content.ReadAsStringAsync().Result;
                Assert.True(resp.IsSuccessStatusCode, sResp);
                XElement result = XDocument.Parse(sResp).Descendants(XName.Get(sOperation + "Result", NS)).FirstOrDefault();
                return result == null ? null : result.Value;
            }
        }

        public void Dispose()
        {
            DGServiceAppProxy.OnStopInstance(null);
            // The site's settings as the build left them, for the application server's own start.
            File.WriteAllText(Path.Combine(SiteDir, "web.config"), _sSiteConfig);
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
