// Stand-in for the vendor's subscription service (brilavio "Service.asmx", operation Validate) that the application
// server's ValidateSubscription calls (005 DGService, address from the setting SubscriptionServiceUrl). The requests
// arrive encrypted (RijndaelHelper, passphrase "subscription"); it keeps each one it is sent and answers, encrypted the
// same way, that no subscription is on record: like the licence engine's stand-in, it never validates anything.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using DG.Common.Utils.Encryption;

namespace SubscriptionService
{
    public class SubscriptionServer
    {
        public const string NS = "http://brilavio.fenrara.com/Service/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly RijndaelHelper _enc = new RijndaelHelper("subscription");

        /// <summary>The (decrypted) requests received, in order.</summary>
        public readonly List<XElement> Requests = new List<XElement>();

        public SubscriptionServer(string sPrefix) { _listener.Prefixes.Add(sPrefix); }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = _listener.GetContext(); } catch (Exception) { return; }
                    try { Answer(ctx); } catch (Exception ex) { ctx.Response.StatusCode = 500; Write(ctx, Fault(ex.Message)); }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { _listener.Close(); }

        private void Answer(HttpListenerContext ctx)
        {
            XDocument doc;
            using (var rd = new StreamReader(ctx.Request.InputStream)) doc = XDocument.Parse(rd.ReadToEnd());
            XElement op = FirstChild(doc);
            if (op.Name != XName.Get("Validate", NS))
                throw new NotSupportedException("Operation " + op.Name.LocalName + " is not offered.");
            XElement request = XElement.Parse(_enc.Decrypt((string)op.Element(XName.Get("sRequest", NS))));
            lock (Requests) Requests.Add(request);
            var reply = new XElement("ValidateResponse",
                new XElement("Timestamp", DateTime.Now.ToString("s")),
                new XElement("CustomerNumber", (string)request.Element("CustomerNumber")),
                new XElement("ApplicationID", (string)request.Element("ApplicationID")),
                new XElement("Valid", "false"),
                new XElement("Reason", "No subscription is on record for this customer."));
            Write(ctx, "<ValidateResponse xmlns=\"" + NS + "\"><ValidateResult>" + SecurityElement.Escape(_enc.Encrypt(reply.ToString())) + "</ValidateResult></ValidateResponse>");
        }

        private static XElement FirstChild(XDocument doc)
        {
            foreach (XElement e in doc.Root.Element(XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/")).Elements()) return e;
            throw new InvalidDataException("Empty SOAP body.");
        }

        private static string Fault(string sText)
        {
            return "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(sText) + "</faultstring></soap:Fault>";
        }

        private static void Write(HttpListenerContext ctx, string sBody)
        {
            byte[] ar = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + sBody + "</soap:Body></soap:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = ar.Length;
            ctx.Response.OutputStream.Write(ar, 0, ar.Length);
            ctx.Response.Close();
        }

        /// <summary>SubscriptionService.exe [prefix]: serves until Enter or the end of input.</summary>
        public static void Main(string[] args)
        {
            var srv = new SubscriptionServer(args.Length > 0 ? args[0] : "http://127.0.0.1:18655/");
            srv.Start();
            Console.WriteLine("Subscription service stand-in listening.");
            Console.In.ReadLine();
            srv.Stop();
        }
    }
}
