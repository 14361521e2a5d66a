// Stand-in for the Sage Vault ACH (virtual check) transaction service (outside payment gateway), on
// loopback. It answers VIRTUAL_CHECK_PPD_SALE and VIRTUAL_CHECK_PPD_CREDIT with the DataSet reply
// of the service (APPROVAL_INDICATOR, CODE, MESSAGE, REFERENCE), keeps every transaction it is sent,
// and approves only with the known merchant ID and key, a valid routing number (ABA check digit),
// account number and amount, and no duplicate sale within five minutes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace SageVault
{
    public class SageHost : IDisposable
    {
        class Txn
        {
            public string Reference, Kind, Routing, Account, OrderNumber;
            public decimal Amount;
            public DateTime Time;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _merchantID, _merchantKey;
        private readonly List<Txn> _txns = new List<Txn>();
        private readonly object _lock = new object();
        private int _next = 5000;

        public SageHost(string sPrefix, string sMerchantID, string sMerchantKey)
        {
            _listener.Prefixes.Add(sPrefix);
            _merchantID = sMerchantID;
            _merchantKey = sMerchantKey;
        }

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        public void Dispose()
        {
            try { _listener.Close(); } catch { }
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try { ctx = _listener.EndGetContext(ar); } catch { return; }
            try { _listener.BeginGetContext(OnContext, null); } catch { }
            string sBody;
            int iStatus = 200;
            try
            {
                XmlDocument doc = new XmlDocument();
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) doc.LoadXml(r.ReadToEnd());
                XmlElement op = (XmlElement)doc.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
                string[] reply;
                lock (_lock) reply = Handle(op);
                sBody = Envelope(op, reply);
            }
            catch (Exception ex)
            {
                iStatus = 500;
                sBody = "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                      + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
            }
            byte[] b = Encoding.UTF8.GetBytes(sBody);
            ctx.Response.StatusCode = iStatus;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        /// <summary>APPROVAL_INDICATOR, CODE, MESSAGE, REFERENCE for the request.</summary>
        private string[] Handle(XmlElement op)
        {
            Func<string, string> v = n => { XmlElement e = op.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == n); return e == null ? "" : e.InnerText.Trim(); };
            if (op.LocalName != "VIRTUAL_CHECK_PPD_SALE" && op.LocalName != "VIRTUAL_CHECK_PPD_CREDIT") throw new ApplicationException("Unknown operation " + op.LocalName);
            if (v("M_ID") != _merchantID || v("M_KEY") != _merchantKey) return new[] { "X", "900000", "INVALID M_ID OR M_KEY", "" };

            string sRouting = v("C_RTE"), sAccount = v("C_ACCT");
            int[] w = { 3, 7, 1, 3, 7, 1, 3, 7, 1 };
            if (sRouting.Length != 9 || !sRouting.All(char.IsDigit) || Enumerable.Range(0, 9).Sum(i => (sRouting[i] - '0') * w[i]) % 10 != 0)
                return new[] { "X", "900010", "INVALID ROUTING NUMBER", "" };
            if (sAccount.Length < 4 || sAccount.Length > 17 || !sAccount.All(char.IsDigit)) return new[] { "X", "900011", "INVALID ACCOUNT NUMBER", "" };
            if (v("C_ACCT_TYPE") != "DDA" && v("C_ACCT_TYPE") != "SAV") return new[] { "X", "900012", "INVALID ACCOUNT TYPE", "" };
            if (v("C_NAME") == "") return new[] { "X", "900013", "NAME REQUIRED", "" };
            decimal amount;
            if (!decimal.TryParse(v("T_AMT"), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out amount) || amount <= 0)
                return new[] { "X", "900014", "INVALID AMOUNT", "" };

            Txn t = new Txn { Kind = op.LocalName, Routing = sRouting, Account = sAccount, Amount = amount, OrderNumber = v("T_ORDERNUM"), Time = DateTime.Now };
            if (_txns.Any(o => o.Kind == t.Kind && o.Routing == t.Routing && o.Account == t.Account && o.Amount == amount && (t.Time - o.Time).TotalMinutes < 5))
                return new[] { "X", "900020", "DUPLICATE TRANSACTION", "" };
            t.Reference = "V" + (++_next).ToString();
            _txns.Add(t);
            return new[] { "A", "ACCEPTED", op.LocalName.EndsWith("CREDIT") ? "CREDIT ACCEPTED" : "ACCEPTED", t.Reference };
        }

        private static string Envelope(XmlElement op, string[] reply)
        {
            DataSet ds = new DataSet("NewDataSet");
            DataTable tbl = ds.Tables.Add("Table1");
            foreach (string c in new[] { "APPROVAL_INDICATOR", "CODE", "MESSAGE", "REFERENCE", "ORDER_NUMBER" }) tbl.Columns.Add(c);
            XmlElement order = op.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == "T_ORDERNUM");
            tbl.Rows.Add(reply[0], reply[1], reply[2], reply[3], order == null ? "" : order.InnerText);
            ds.AcceptChanges();

            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                w.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                w.WriteStartElement(op.LocalName + "Response", op.NamespaceURI);
                w.WriteStartElement(op.LocalName + "Result", op.NamespaceURI);
                ds.WriteXmlSchema(w);
                ds.WriteXml(w, XmlWriteMode.DiffGram);
                w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement();
            }
            return sb.ToString();
        }
    }
}
