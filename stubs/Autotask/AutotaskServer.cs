// Stands in for the Autotask web service (ATWS v1.5, https://webservices*.autotask.net/ATServices/1.5/atws.asmx), the
// outside server that 001's Autotask invoice import (clsImportAutotaskInvoices, AutotaskDataSet) reads invoices from.
// A small working replacement on loopback: it keeps the tenant's entities (accounts, contracts, tickets, time
// entries, billing items, invoices and what they refer to) from a store file and answers the two operations the
// client calls, document/literal SOAP as the service does:
//   query(sXML)            the entities of one type matching the query XML's conditions, in id order, 500 at most;
//   getZoneInfo(UserName)  the address of the zone serving the user (this server), ErrorCode 1 for an unknown user.
// query asks for HTTP Basic credentials of a user of the store (401 otherwise), as the service does.
//
// Store file:
//   <autotask>
//     <user name="api@contoso.example" password="..." />
//     <Invoice id="7001"><AccountID>501</AccountID><CreateDateTime>2026-12-01T10:00:00</CreateDateTime></Invoice>
//     ... one element per entity (Account, AllocationCode, BillingItem, Contract, InstalledProduct, InternalLocation,
//         Invoice, Product, Resource, Role, Tax, Ticket, TimeEntry), its fields as child elements (see s_fields).
//   </autotask>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AutotaskService
{
    public sealed class AutotaskServer : IDisposable
    {
        private const string NS = "http://autotask.net/ATWS/v1_5/";
        private const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private const int PAGE = 500;

        /// <summary>The fields of each entity and their XML Schema types (int, decimal, dateTime, string).</summary>
        private static readonly Dictionary<string, Dictionary<string, string>> s_fields = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "Account", F("AccountName", "string", "AccountNumber", "string", "TaxRegionID", "int") },
            { "AllocationCode", F("Name", "string", "ExternalNumber", "string", "TaxCategoryID", "int", "UseType", "int") },
            { "BillingItem", F("InvoiceID", "int", "AccountID", "int", "AllocationCodeID", "int", "ContractID", "int", "RoleID", "int", "TicketID", "int",
                "TimeEntryID", "int", "Description", "string", "Quantity", "decimal", "Rate", "decimal", "TotalAmount", "decimal", "ItemDate", "dateTime") },
            { "Contract", F("AccountID", "int", "ContractName", "string", "ContractType", "int") },
            { "InstalledProduct", F("AccountID", "int", "ProductID", "int", "ReferenceNumber", "string", "SerialNumber", "string",
                "WarrantyExpirationDate", "dateTime", "Location", "string") },
            { "InternalLocation", F("Name", "string", "TimeHourAdjustment", "decimal") },
            { "Invoice", F("AccountID", "int", "InvoiceNumber", "string", "CreateDateTime", "dateTime", "FromDate", "dateTime", "ToDate", "dateTime") },
            { "Product", F("Name", "string", "Description", "string") },
            { "Resource", F("Email", "string", "Initials", "string", "InternalCost", "decimal", "LocationID", "int") },
            { "Role", F("Name", "string") },
            { "Tax", F("TaxRegionID", "int", "TaxCategoryID", "int", "TaxRate", "decimal") },
            { "Ticket", F("AccountID", "int", "TicketNumber", "string", "Title", "string", "Description", "string", "InstalledProductID", "int") },
            { "TimeEntry", F("TicketID", "int", "ResourceID", "int", "RoleID", "int", "DateWorked", "dateTime", "StartDateTime", "dateTime",
                "EndDateTime", "dateTime", "LastModifiedDateTime", "dateTime", "HoursWorked", "decimal", "HoursToBill", "decimal",
                "SummaryNotes", "string", "InternalNotes", "string") },
        };

        private static Dictionary<string, string> F(params string[] a)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "id", "long" } };
            for (int i = 0; i < a.Length; i += 2) d.Add(a[i], a[i + 1]);
            return d;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private readonly Dictionary<string, string> _users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Entity type → its rows (field → value in the store's text form), in id order.</summary>
        private readonly Dictionary<string, SortedDictionary<long, Dictionary<string, string>>> _entities =
            new Dictionary<string, SortedDictionary<long, Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The service address the client is given (this server).</summary>
        public string ServiceUrl { get; private set; }

        public AutotaskServer(int iPort, string sStoreFile)
        {
            Load(sStoreFile);
            ServiceUrl = "http://127.0.0.1:" + iPort + "/atservices/1.5/atws.asmx";
            _listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "Autotask stand-in" };
            _thread.Start();
        }

        private void Load(string sStoreFile)
        {
            XElement root = XDocument.Load(sStoreFile).Root;
            foreach (XElement e in root.Elements())
            {
                if (e.Name.LocalName == "user") { _users[(string)e.Attribute("name")] = (string)e.Attribute("password") ?? ""; continue; }
                Dictionary<string, string> fields;
                if (!s_fields.TryGetValue(e.Name.LocalName, out fields))
                    throw new InvalidDataException("Unknown entity " + e.Name.LocalName + " in " + sStoreFile);
                var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                long id = long.Parse((string)e.Attribute("id"), CultureInfo.InvariantCulture);
                row["id"] = id.ToString(CultureInfo.InvariantCulture);
                foreach (XElement f in e.Elements())
                {
                    string sType;
                    if (!fields.TryGetValue(f.Name.LocalName, out sType))
                        throw new InvalidDataException("Unknown field " + e.Name.LocalName + "." + f.Name.LocalName + " in " + sStoreFile);
                    object v = Parse(sType, f.Value);
                    if (v == null) throw new InvalidDataException("Bad " + sType + " '" + f.Value + "' in " + e.Name.LocalName + "." + f.Name.LocalName);
                    row[f.Name.LocalName] = Format(v);
                }
                string sEntity = s_fields.Keys.First(k => k.Equals(e.Name.LocalName, StringComparison.OrdinalIgnoreCase));
                SortedDictionary<long, Dictionary<string, string>> rows;
                if (!_entities.TryGetValue(sEntity, out rows)) _entities[sEntity] = rows = new SortedDictionary<long, Dictionary<string, string>>();
                rows[id] = row;
            }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }   // stopped
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            try
            {
                string sBody;
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) sBody = r.ReadToEnd();
                XElement op = XDocument.Parse(sBody).Root.Element(XName.Get("Body", SOAP)).Elements().First();
                string sResult;
                // Only getZoneInfo and query are served here, and any other operation falls
                // through to the SOAP fault below; the real Autotask service also accepts create,
                // update and delete calls.
                if (op.Name == XName.Get("getZoneInfo", NS))
                    sResult = ZoneInfo((string)op.Element(XName.Get("UserName", NS)));
                else if (op.Name == XName.Get("query", NS))
                {
                    if (!Authorized(ctx.Request))
                    {
                        ctx.Response.StatusCode = 401;
                        ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"ATWS\"");
                        ctx.Response.Close();
                        return;
                    }
                    sResult = Query((string)op.Element(XName.Get("sXML", NS)));
                }
                else throw new InvalidOperationException("The operation " + op.Name.LocalName + " is not served.");
                Send(ctx, 200, "<" + op.Name.LocalName + "Response xmlns=\"" + NS + "\">" + sResult + "</" + op.Name.LocalName + "Response>");
            }
            catch (Exception ex)
            {
                try { Send(ctx, 500, "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>"); }
                catch (Exception) { }
            }
        }

        private static void Send(HttpListenerContext ctx, int iStatus, string sBodyContent)
        {
            byte[] b = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SOAP +
                "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" +
                sBodyContent + "</soap:Body></soap:Envelope>");
            ctx.Response.StatusCode = iStatus;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        /// <summary>HTTP Basic credentials of a user of the store.</summary>
        private bool Authorized(HttpListenerRequest req)
        {
            string sAuth = req.Headers["Authorization"];
            if (sAuth == null || !sAuth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return false;
            string s;
            try { s = Encoding.UTF8.GetString(Convert.FromBase64String(sAuth.Substring(6).Trim())); }
            catch (FormatException) { return false; }
            int i = s.IndexOf(':');
            string sPassword;
            return i > 0 && _users.TryGetValue(s.Substring(0, i), out sPassword) && sPassword == s.Substring(i + 1);
        }

        /// <summary>
        /// Any user in the store gets this server's own loopback address, whereas the real service
        /// names the remote zone that hosts the user's tenant.
        /// </summary>
        private string ZoneInfo(string sUserName)
        {
            bool bKnown = sUserName != null && _users.ContainsKey(sUserName);
            return "<getZoneInfoResult>" + (bKnown ? "<URL>" + SecurityElement.Escape(ServiceUrl) + "</URL>" : "") +
                "<ErrorCode>" + (bKnown ? 0 : 1) + "</ErrorCode></getZoneInfoResult>";
        }

        /// <summary>The entities of the query's type whose fields meet its conditions (AND/OR, left to right).</summary>
        private string Query(string sXML)
        {
            XElement q;
            string sEntity;
            Dictionary<string, string> fields;
            try
            {
                q = XElement.Parse(sXML);
                sEntity = ((string)q.Element("entity") ?? "").Trim();
            }
            catch (Exception ex) { return Error("The query XML could not be read: " + ex.Message); }
            if (!s_fields.TryGetValue(sEntity, out fields)) return Error("The entity " + sEntity + " is not known.");
            XElement query = q.Element("query");
            if (query == null) return Error("The query XML has no query.");

            var sb = new StringBuilder();
            int n = 0;
            SortedDictionary<long, Dictionary<string, string>> rows;
            string sName = s_fields.Keys.First(k => k.Equals(sEntity, StringComparison.OrdinalIgnoreCase));
            try
            {
                if (_entities.TryGetValue(sEntity, out rows))
                    foreach (var row in rows.Values)
                    {
                        if (!Matches(query, row, fields)) continue;
                        if (++n > PAGE) break;
                        sb.Append("<Entity xsi:type=\"").Append(sName).Append("\"><id>").Append(row["id"]).Append("</id>");
                        foreach (var f in row)
                            if (f.Key != "id")
                                sb.Append("<").Append(f.Key).Append(" xsi:type=\"xsd:").Append(fields[f.Key]).Append("\">")
                                  .Append(SecurityElement.Escape(f.Value)).Append("</").Append(f.Key).Append(">");
                        sb.Append("</Entity>");
                    }
            }
            catch (FormatException ex) { return Error(ex.Message); }
            return "<queryResult><ReturnCode>1</ReturnCode><EntityResultType>" + sName.ToLowerInvariant() + "</EntityResultType><EntityResults>" +
                sb + "</EntityResults><Errors /></queryResult>";
        }

        private static string Error(string sMessage)
        {
            return "<queryResult><ReturnCode>-1</ReturnCode><EntityResults /><Errors><ATWSError><Message>" + SecurityElement.Escape(sMessage) +
                "</Message></ATWSError></Errors></queryResult>";
        }

        /// <summary>The conditions under el (fields and nested conditions), joined by their operator attribute.</summary>
        private static bool Matches(XElement el, Dictionary<string, string> row, Dictionary<string, string> fields)
        {
            bool bResult = true, bFirst = true;
            foreach (XElement c in el.Elements())
            {
                bool b;
                if (c.Name.LocalName == "field") b = FieldMatches(c, row, fields);
                else if (c.Name.LocalName == "condition") b = Matches(c, row, fields);
                else continue;
                string sOp = ((string)c.Attribute("operator") ?? "AND").Trim().ToUpperInvariant();
                bResult = bFirst ? b : sOp == "OR" ? (bResult || b) : (bResult && b);
                bFirst = false;
            }
            return bResult;
        }

        private static bool FieldMatches(XElement field, Dictionary<string, string> row, Dictionary<string, string> fields)
        {
            string sField = string.Concat(field.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
            string sType;
            if (!fields.TryGetValue(sField, out sType)) throw new FormatException("The field " + sField + " is not known.");
            string sValue;
            row.TryGetValue(sField, out sValue);
            foreach (XElement ex in field.Elements("expression"))
            {
                string sOp = ((string)ex.Attribute("op") ?? "").Trim().ToLowerInvariant();
                if (sOp == "isnull") { if (sValue != null) return false; continue; }
                if (sOp == "isnotnull") { if (sValue == null) return false; continue; }
                if (sValue == null) return false;
                object a = Parse(sType, sValue), b = Parse(sType, ex.Value);
                if (b == null) throw new FormatException("'" + ex.Value + "' is not a value of " + sField + ".");
                int cmp = sType == "string" ? string.Compare((string)a, (string)b, StringComparison.OrdinalIgnoreCase) : ((IComparable)a).CompareTo(b);
                bool ok;
                switch (sOp)
                {
                    case "equals": ok = cmp == 0; break;
                    case "notequal": ok = cmp != 0; break;
                    case "greaterthan": ok = cmp > 0; break;
                    case "lessthan": ok = cmp < 0; break;
                    case "greaterthanorequals": ok = cmp >= 0; break;
                    case "lessthanorequals": ok = cmp <= 0; break;
                    case "beginswith": ok = ((string)a).StartsWith((string)b, StringComparison.OrdinalIgnoreCase); break;
                    case "endswith": ok = ((string)a).EndsWith((string)b, StringComparison.OrdinalIgnoreCase); break;
                    case "contains": ok = ((string)a).IndexOf((string)b, StringComparison.OrdinalIgnoreCase) >= 0; break;
                    default: throw new FormatException("The operator " + sOp + " is not known.");
                }
                if (!ok) return false;
            }
            return true;
        }

        private static readonly string[] s_dateFormats = { "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss" };

        /// <summary>The value as its type (long for int/long, decimal, DateTime, string); null when it is not one.</summary>
        private static object Parse(string sType, string s)
        {
            s = (s ?? "").Trim();
            switch (sType)
            {
                case "int":
                case "long": { long l; return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? (object)l : null; }
                case "decimal": { decimal d; return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? (object)d : null; }
                case "dateTime":
                {
                    DateTime dt;
                    // The client writes dates in its own culture (DateTime.ToString()); the store in ISO form.
                    if (DateTime.TryParseExact(s, s_dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                        || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                        || DateTime.TryParse(s, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out dt)
                        || DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
                    return null;
                }
                default: return s;
            }
        }

        private static string Format(object v)
        {
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            if (v is decimal) return ((decimal)v).ToString(CultureInfo.InvariantCulture);
            if (v is long) return ((long)v).ToString(CultureInfo.InvariantCulture);
            return (string)v;
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }
    }
}
