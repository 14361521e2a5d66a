// Stand-in for the Worldpay Element Express hosts (outside payment gateway): the transaction,
// services (payment account vault) and reporting SOAP hosts and the hosted payments page, on
// loopback. It keeps what it is sent (accounts, transactions, setups) and answers from it with the
// rules of a test account: known merchant credentials only, valid card and bank numbers, expiry,
// duplicate check, and the state of the original transaction for completions, returns, voids and
// reversals.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace ElementExpress
{
    public class ElementHost : IDisposable
    {
        class Account
        {
            public string ID, Type, Number, Routing, Brand, ExpMonth, ExpYear, Holder, Reference, BillingName, Zip;
            public bool Deleted;
        }

        class Txn
        {
            public string ID, Kind, Status, AccountID, Reference, Ticket, Approval, OriginalID;
            public decimal Amount, Returned;
            public DateTime Time;
        }

        class Setup
        {
            public string ID, Method, Amount, Validation, Reference, BillingName, Zip;
            public bool Used;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _accountID, _accountToken, _acceptorID;
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, Txn> _txns = new Dictionary<string, Txn>();
        private readonly Dictionary<string, Setup> _setups = new Dictionary<string, Setup>();
        private readonly object _lock = new object();
        private readonly Random _rnd = new Random();
        private int _next = 1000;

        public ElementHost(string sPrefix, string sAccountID, string sAccountToken, string sAcceptorID)
        {
            _listener.Prefixes.Add(sPrefix);
            _accountID = sAccountID;
            _accountToken = sAccountToken;
            _acceptorID = sAcceptorID;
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
            try
            {
                lock (_lock) Handle(ctx);
            }
            catch (Exception ex)
            {
                Reply(ctx, 500, "text/plain", ex.Message);
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            if (path.EndsWith("/hostedpayments"))
            {
                if (ctx.Request.HttpMethod == "POST") HostedSubmit(ctx); else HostedPage(ctx);
                return;
            }
            if (path.EndsWith("/complete"))
            {
                Reply(ctx, 200, "text/html", "<html><body>" + HttpUtility.HtmlEncode(ctx.Request.QueryString["ExpressResponseMessage"]) + "</body></html>");
                return;
            }

            XmlDocument doc = new XmlDocument();
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) doc.LoadXml(r.ReadToEnd());
            XmlElement op = doc.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*") as XmlElement;
            if (op == null) { Reply(ctx, 500, "text/xml", Fault("No SOAP body.")); return; }

            Dictionary<string, string> res = new Dictionary<string, string>();
            if (!CredentialsOK(op)) Set(res, "102", "INVALID ACCOUNT CREDENTIALS");
            else Dispatch(op, res);
            // The transaction host's replies carry the Transaction block, declines and refusals too.
            if (op.NamespaceURI == "https://transaction.elementexpress.com" && !res.ContainsKey("Transaction/TransactionID")) res["Transaction/TransactionID"] = "";
            Reply(ctx, 200, "text/xml; charset=utf-8", Envelope(op.LocalName, op.NamespaceURI, res));
        }

        private void Dispatch(XmlElement op, Dictionary<string, string> res)
        {
            switch (op.LocalName)
            {
                case "CreditCardSale": CardCharge(op, res, "CreditCardSale", "Approved"); break;
                case "CreditCardAuthorization": CardCharge(op, res, "CreditCardAuthorization", "Authorized"); break;
                case "CreditCardAuthorizationCompletion": Completion(op, res); break;
                case "CreditCardReturn": Return(op, res, false); break;
                case "CreditCardCredit": Credit(op, res); break;
                case "CreditCardReversal":
                case "CheckReversal": Reversal(op, res); break;
                case "CheckSale": CheckSale(op, res); break;
                case "CheckVoid": CheckVoid(op, res); break;
                case "CheckReturn": Return(op, res, true); break;
                case "TransactionSetup": TransactionSetup(op, res); break;
                case "PaymentAccountCreate": AccountCreate(op, res); break;
                case "PaymentAccountUpdate": AccountUpdate(op, res); break;
                case "PaymentAccountDelete": AccountDelete(op, res); break;
                case "PaymentAccountQuery": AccountQuery(op, res); break;
                case "TransactionQuery": TransactionQuery(op, res); break;
                default: Set(res, "103", "UNSUPPORTED REQUEST " + op.LocalName); break;
            }
        }

        #region transaction host

        private bool TerminalAndAmount(XmlElement op, Dictionary<string, string> res, out decimal amount)
        {
            amount = 0;
            if (V(op, "terminal", "TerminalID") == "") { Set(res, "101", "TerminalID REQUIRED"); return false; }
            string s = V(op, "transaction", "TransactionAmount");
            if (!decimal.TryParse(s, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out amount) || amount <= 0 || decimal.Round(amount, 2) != amount)
            {
                Set(res, "101", "TransactionAmount INVALID");
                return false;
            }
            return true;
        }

        private Account VaultAccount(XmlElement op, Dictionary<string, string> res, string sType)
        {
            string id = V(op, "extendedParameters", "ExtendedParameters", "Value", "PaymentAccountID");
            Account a;
            if (id == "" || !_accounts.TryGetValue(id, out a) || a.Deleted) { Set(res, "103", "PaymentAccount NOT FOUND"); return null; }
            if (sType != null && (a.Type == "Credit") != (sType == "Credit")) { Set(res, "103", "PaymentAccount TYPE MISMATCH"); return null; }
            return a;
        }

        private void CardCharge(XmlElement op, Dictionary<string, string> res, string sKind, string sStatus)
        {
            decimal amount;
            if (!TerminalAndAmount(op, res, out amount)) return;
            Account a = VaultAccount(op, res, "Credit");
            if (a == null) return;
            Approve(res, NewTxn(op, sKind, sStatus, a, amount));
        }

        /// <summary>Expiry and duplicate rules, then the new transaction (null when declined).</summary>
        private Txn NewTxn(XmlElement op, string sKind, string sStatus, Account a, decimal amount)
        {
            return NewTxn(sKind, sStatus, a, amount, V(op, "transaction", "ReferenceNumber"), V(op, "transaction", "TicketNumber"),
                          V(op, "transaction", "DuplicateCheckDisableFlag") == "True");
        }

        private Txn NewTxn(string sKind, string sStatus, Account a, decimal amount, string sRef, string sTicket, bool bNoDupCheck)
        {
            Txn t = new Txn { ID = NextID(), Kind = sKind, AccountID = a.ID, Amount = amount, Reference = sRef, Ticket = sTicket, Time = DateTime.Now };
            if (a.Type == "Credit" && Expired(a.ExpMonth, a.ExpYear))
                t.Status = "Expired";
            else if (!bNoDupCheck && _txns.Values.Any(o => o.AccountID == a.ID && o.Kind == sKind && o.Amount == amount && o.Status != "Declined" && o.Status != "Expired" && o.Status != "Duplicate" && (t.Time - o.Time).TotalMinutes < 5))
                t.Status = "Duplicate";
            else
            {
                t.Status = sStatus;
                t.Approval = _rnd.Next(100000, 999999).ToString();
            }
            _txns[t.ID] = t;
            return t;
        }

        private void Approve(Dictionary<string, string> res, Txn t)
        {
            res["Transaction/TransactionID"] = t.ID;
            if (t.Status == "Expired") { Set(res, "21", "EXPIRED CARD"); return; }
            if (t.Status == "Duplicate") { Set(res, "23", "DUPLICATE"); return; }
            Set(res, "0", "Approved");
            res["Transaction/ApprovalNumber"] = t.Approval;
            res["Transaction/TransactionAmount"] = t.Amount.ToString("0.00", CultureInfo.InvariantCulture);
            res["Transaction/ReferenceNumber"] = t.Reference;
        }

        private Txn Original(XmlElement op, Dictionary<string, string> res, params string[] kinds)
        {
            Txn o;
            string id = V(op, "transaction", "TransactionID");
            if (id == "" || !_txns.TryGetValue(id, out o) || !kinds.Contains(o.Kind)) { Set(res, "103", "TransactionID NOT FOUND"); return null; }
            return o;
        }

        private void Completion(XmlElement op, Dictionary<string, string> res)
        {
            decimal amount;
            if (!TerminalAndAmount(op, res, out amount)) return;
            Txn auth = Original(op, res, "CreditCardAuthorization");
            if (auth == null) return;
            if (auth.Status != "Authorized") { Set(res, "103", "AUTHORIZATION ALREADY " + auth.Status.ToUpper()); return; }
            if (amount > auth.Amount) { Set(res, "101", "AMOUNT EXCEEDS AUTHORIZATION"); return; }
            auth.Status = "Completed";
            Txn t = new Txn { ID = NextID(), Kind = "CreditCardSale", Status = "Approved", AccountID = auth.AccountID, Amount = amount, Reference = V(op, "transaction", "ReferenceNumber"), Ticket = V(op, "transaction", "TicketNumber"), Approval = auth.Approval, OriginalID = auth.ID, Time = DateTime.Now };
            _txns[t.ID] = t;
            Approve(res, t);
        }

        private void Return(XmlElement op, Dictionary<string, string> res, bool bCheck)
        {
            decimal amount;
            if (!TerminalAndAmount(op, res, out amount)) return;
            Txn o = bCheck ? Original(op, res, "CheckSale") : Original(op, res, "CreditCardSale");
            if (o == null) return;
            Settle(o);
            if (o.Status == "Pending") { Set(res, "103", "TRANSACTION PENDING, VOID IT INSTEAD"); return; }
            if (o.Status != "Approved" && o.Status != "Settled") { Set(res, "103", "TRANSACTION " + o.Status.ToUpper()); return; }
            if (amount > o.Amount - o.Returned) { Set(res, "101", "AMOUNT EXCEEDS ORIGINAL"); return; }
            o.Returned += amount;
            Txn t = new Txn { ID = NextID(), Kind = bCheck ? "CheckReturn" : "CreditCardReturn", Status = "Approved", AccountID = o.AccountID, Amount = amount, OriginalID = o.ID, Approval = o.Approval, Time = DateTime.Now };
            _txns[t.ID] = t;
            Approve(res, t);
        }

        private void Credit(XmlElement op, Dictionary<string, string> res)
        {
            decimal amount;
            if (!TerminalAndAmount(op, res, out amount)) return;
            Account a = VaultAccount(op, res, "Credit");
            if (a == null) return;
            Approve(res, NewTxn("CreditCardCredit", "Approved", a, amount, V(op, "transaction", "ReferenceNumber"), V(op, "transaction", "TicketNumber"), true));
        }

        /// <summary>
        /// System reversal after a communication failure: the caller knows no transaction ID, so the
        /// sale is found by amount, reference and ticket number.
        /// </summary>
        private void Reversal(XmlElement op, Dictionary<string, string> res)
        {
            decimal amount;
            if (!TerminalAndAmount(op, res, out amount)) return;
            string sRef = V(op, "transaction", "ReferenceNumber"), sTicket = V(op, "transaction", "TicketNumber");
            string[] kinds = op.LocalName == "CheckReversal" ? new[] { "CheckSale" } : new[] { "CreditCardSale", "CreditCardAuthorization" };
            Txn o = _txns.Values.Where(x => kinds.Contains(x.Kind) && x.Amount == amount && x.Reference == sRef && x.Ticket == sTicket
                                            && (x.Status == "Approved" || x.Status == "Authorized" || x.Status == "Pending")).OrderByDescending(x => x.Time).FirstOrDefault();
            if (o == null) { Set(res, "103", "ORIGINAL TRANSACTION NOT FOUND"); return; }
            o.Status = "Reversed";
            Txn t = new Txn { ID = NextID(), Kind = op.LocalName, Status = "Approved", AccountID = o.AccountID, Amount = amount, OriginalID = o.ID, Time = DateTime.Now };
            _txns[t.ID] = t;
            Approve(res, t);
        }

        private void CheckSale(XmlElement op, Dictionary<string, string> res)
        {
            decimal amount;
            if (!TerminalAndAmount(op, res, out amount)) return;
            Account a;
            if (V(op, "demandDepositAccount", "AccountNumber") != "")
            {
                a = new Account { ID = "", Type = V(op, "demandDepositAccount", "DDAAccountType") == "Savings" ? "Savings" : "Checking", Number = V(op, "demandDepositAccount", "AccountNumber"), Routing = V(op, "demandDepositAccount", "RoutingNumber") };
                string sError = BankError(a.Routing, a.Number);
                if (sError != null) { Set(res, "101", sError); return; }
                a.ID = "DDA-" + a.Routing + "-" + a.Number;
                _accounts[a.ID] = a;
            }
            else if ((a = VaultAccount(op, res, "DDA")) == null) return;
            Approve(res, NewTxn(op, "CheckSale", "Pending", a, amount));
        }

        private void CheckVoid(XmlElement op, Dictionary<string, string> res)
        {
            Txn o = Original(op, res, "CheckSale");
            if (o == null) return;
            Settle(o);
            if (o.Status != "Pending") { Set(res, "103", "TRANSACTION " + o.Status.ToUpper() + ", CANNOT VOID"); return; }
            o.Status = "Voided";
            Txn t = new Txn { ID = NextID(), Kind = "CheckVoid", Status = "Approved", AccountID = o.AccountID, Amount = o.Amount, OriginalID = o.ID, Time = DateTime.Now };
            _txns[t.ID] = t;
            Approve(res, t);
        }

        /// <summary>Check sales settle with the day's batch: a pending check from an earlier day is settled.</summary>
        private static void Settle(Txn o)
        {
            if (o.Status == "Pending" && o.Time.Date < DateTime.Today) o.Status = "Settled";
        }

        private void TransactionSetup(XmlElement op, Dictionary<string, string> res)
        {
            string sMethod = V(op, "transactionSetup", "TransactionSetupMethod");
            decimal amount = 0;
            if (sMethod != "7" && !TerminalAndAmount(op, res, out amount)) return;
            if (sMethod != "1" && sMethod != "2" && sMethod != "7") { Set(res, "101", "TransactionSetupMethod INVALID"); return; }
            Setup s = new Setup
            {
                ID = Guid.NewGuid().ToString().ToUpper(), Method = sMethod, Amount = V(op, "transaction", "TransactionAmount"),
                Validation = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper(),
                Reference = V(op, "paymentAccount", "PaymentAccountReferenceNumber"), BillingName = V(op, "address", "BillingName"), Zip = V(op, "address", "BillingZipcode")
            };
            _setups[s.ID] = s;
            Set(res, "0", "Success");
            res["TransactionSetup/TransactionSetupID"] = s.ID;
            res["TransactionSetup/ValidationCode"] = s.Validation;
            res["Transaction/TransactionID"] = "";
        }

        #endregion

        #region hosted payments page

        private void HostedPage(HttpListenerContext ctx)
        {
            Setup s;
            string id = ctx.Request.QueryString["TransactionSetupID"] ?? "";
            if (!_setups.TryGetValue(id, out s) || s.Used) { Reply(ctx, 404, "text/html", "<html><body>Transaction setup not found or already used.</body></html>"); return; }
            string sWhat = s.Method == "7" ? "Save card" : (s.Method == "2" ? "Authorize " : "Pay ") + s.Amount;
            Reply(ctx, 200, "text/html", "<html><body><form method='post' action='hostedpayments?TransactionSetupID=" + s.ID + "'>"
                + "Card number <input name='CardNumber'/><br/>Expiration month <input name='ExpirationMonth' size='2'/> year <input name='ExpirationYear' size='2'/><br/>"
                + "<input type='submit' name='Submit' value='" + HttpUtility.HtmlAttributeEncode(sWhat) + "'/> <input type='submit' name='Cancel' value='Cancel'/></form></body></html>");
        }

        private void HostedSubmit(HttpListenerContext ctx)
        {
            Setup s;
            string id = ctx.Request.QueryString["TransactionSetupID"] ?? "";
            if (!_setups.TryGetValue(id, out s) || s.Used) { Reply(ctx, 404, "text/html", "<html><body>Transaction setup not found or already used.</body></html>"); return; }
            string body;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream)) body = r.ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            var q = new Dictionary<string, string> { { "HostedPaymentStatus", "Complete" }, { "TransactionSetupID", s.ID }, { "ValidationCode", s.Validation } };
            if (form["Cancel"] != null)
            {
                q["HostedPaymentStatus"] = "Cancelled";
            }
            else
            {
                string sNumber = (form["CardNumber"] ?? "").Replace(" ", "");
                string sBrand = Brand(sNumber);
                string sMonth = (form["ExpirationMonth"] ?? "").PadLeft(2, '0'), sYear = form["ExpirationYear"] ?? "";
                int m, y;
                if (sBrand == null) { q["ExpressResponseCode"] = "101"; q["ExpressResponseMessage"] = "INVALID CARD NUMBER"; }
                else if (!int.TryParse(sMonth, out m) || m < 1 || m > 12 || !int.TryParse(sYear, out y) || sYear.Length != 2) { q["ExpressResponseCode"] = "101"; q["ExpressResponseMessage"] = "INVALID EXPIRATION DATE"; }
                else if (Expired(sMonth, sYear)) { q["ExpressResponseCode"] = "21"; q["ExpressResponseMessage"] = "EXPIRED CARD"; }
                else
                {
                    s.Used = true;
                    Account a = new Account { ID = Guid.NewGuid().ToString().ToUpper(), Type = "Credit", Number = sNumber, Brand = sBrand, ExpMonth = sMonth, ExpYear = sYear, Reference = s.Reference, BillingName = s.BillingName, Zip = s.Zip };
                    _accounts[a.ID] = a;
                    q["PaymentAccountID"] = a.ID;
                    q["LastFour"] = sNumber.Substring(sNumber.Length - 4);
                    q["CardLogo"] = sBrand;
                    if (s.Method == "7")
                    {
                        q["ExpressResponseCode"] = "0"; q["ExpressResponseMessage"] = "Success";
                    }
                    else
                    {
                        var res = new Dictionary<string, string>();
                        Txn t = NewTxn(s.Method == "2" ? "CreditCardAuthorization" : "CreditCardSale", s.Method == "2" ? "Authorized" : "Approved", a,
                                       decimal.Parse(s.Amount, CultureInfo.InvariantCulture), "", "", false);
                        Approve(res, t);
                        q["ExpressResponseCode"] = res["ExpressResponseCode"]; q["ExpressResponseMessage"] = res["ExpressResponseMessage"];
                        q["TransactionID"] = t.ID;
                        if (t.Approval != null) q["ApprovalNumber"] = t.Approval;
                    }
                }
            }
            string sUrl = "complete?" + string.Join("&", q.Select(kv => kv.Key + "=" + HttpUtility.UrlEncode(kv.Value)));
            ctx.Response.Redirect(new Uri(ctx.Request.Url, sUrl).ToString());
            ctx.Response.Close();
        }

        #endregion

        #region services host (payment account vault)

        private void AccountCreate(XmlElement op, Dictionary<string, string> res)
        {
            if (V(op, "paymentAccount", "PaymentAccountType") != "DemandDepositAccount") { Set(res, "101", "CARD DATA MUST BE ENTERED ON THE HOSTED PAYMENTS PAGE"); return; }
            Account a = new Account { Type = "Checking", Number = V(op, "demandDepositAccount", "AccountNumber"), Routing = V(op, "demandDepositAccount", "RoutingNumber") };
            string sError = BankError(a.Routing, a.Number);
            if (sError != null) { Set(res, "101", sError); return; }
            a.ID = Guid.NewGuid().ToString().ToUpper();
            Billing(op, a);
            _accounts[a.ID] = a;
            Set(res, "0", "Success");
            res["ServicesID"] = NextID();
            res["PaymentAccount/PaymentAccountID"] = a.ID;
            res["PaymentAccount/PaymentAccountReferenceNumber"] = a.Reference;
        }

        private Account ServiceAccount(XmlElement op, Dictionary<string, string> res, string sParent)
        {
            Account a;
            string id = V(op, sParent, "PaymentAccountID");
            if (id == "" || !_accounts.TryGetValue(id, out a) || a.Deleted) { Set(res, "103", "PaymentAccount NOT FOUND"); return null; }
            res["ServicesID"] = NextID();
            return a;
        }

        private void AccountUpdate(XmlElement op, Dictionary<string, string> res)
        {
            Account a = ServiceAccount(op, res, "paymentAccount");
            if (a == null) return;
            if (a.Type == "Credit" && V(op, "card", "ExpirationMonth") != "")
            {
                string sMonth = V(op, "card", "ExpirationMonth"), sYear = V(op, "card", "ExpirationYear");
                int m;
                if (!int.TryParse(sMonth, out m) || m < 1 || m > 12 || sYear.Length != 2) { Set(res, "101", "INVALID EXPIRATION DATE"); return; }
                a.ExpMonth = sMonth;
                a.ExpYear = sYear;
                a.Holder = V(op, "card", "CardholderName");
            }
            Billing(op, a);
            Set(res, "0", "Success");
            res["PaymentAccount/PaymentAccountID"] = a.ID;
        }

        private void Billing(XmlElement op, Account a)
        {
            if (V(op, "paymentAccount", "PaymentAccountReferenceNumber") != "") a.Reference = V(op, "paymentAccount", "PaymentAccountReferenceNumber");
            a.BillingName = V(op, "address", "BillingName");
            a.Zip = V(op, "address", "BillingZipcode");
        }

        private void AccountDelete(XmlElement op, Dictionary<string, string> res)
        {
            Account a = ServiceAccount(op, res, "paymentAccount");
            if (a == null) return;
            a.Deleted = true;
            Set(res, "0", "Success");
        }

        private void AccountQuery(XmlElement op, Dictionary<string, string> res)
        {
            Account a = ServiceAccount(op, res, "paymentAccountParameters");
            if (a == null) return;
            Set(res, "0", "Success");
            res["QueryData"] = Items(new Dictionary<string, string> {
                { "PaymentAccountID", a.ID }, { "PaymentAccountType", a.Type }, { "PaymentAccountReferenceNumber", a.Reference },
                { "PaymentBrand", a.Brand ?? "" }, { "ExpirationMonth", a.ExpMonth ?? "" }, { "ExpirationYear", a.ExpYear ?? "" },
                { "TruncatedCardNumber", Masked(a.Number) }, { "BillingName", a.BillingName ?? "" }, { "BillingZipcode", a.Zip ?? "" } });
        }

        #endregion

        #region reporting host

        private void TransactionQuery(XmlElement op, Dictionary<string, string> res)
        {
            Txn t;
            string id = V(op, "parameters", "TransactionID");
            res["ReportingID"] = NextID();
            DateTime dtBegin, dtEnd;
            bool bWindow = DateTime.TryParseExact(V(op, "parameters", "TransactionDateTimeBegin"), "yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtBegin)
                         & DateTime.TryParseExact(V(op, "parameters", "TransactionDateTimeEnd"), "yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtEnd);
            if (!_txns.TryGetValue(id, out t) || (bWindow && (t.Time < dtBegin || t.Time > dtEnd))) { Set(res, "90", "No Records"); return; }
            Settle(t);
            Account a = _accounts[t.AccountID];
            Set(res, "0", "Success");
            res["ReportingData"] = Items(new Dictionary<string, string> {
                { "TransactionID", t.ID }, { "TransactionType", t.Kind }, { "TransactionStatus", t.Status }, { "TransactionAmount", t.Amount.ToString("0.00", CultureInfo.InvariantCulture) },
                { "ApprovalNumber", t.Approval ?? "" }, { "ReferenceNumber", t.Reference ?? "" }, { "ExpirationMonth", a.ExpMonth ?? "" }, { "ExpirationYear", a.ExpYear ?? "" },
                { "CardNumberMasked", Masked(a.Number) }, { "CardType", a.Type }, { "CardLogo", a.Brand ?? "" } });
        }

        #endregion

        #region helpers

        private bool CredentialsOK(XmlElement op)
        {
            return V(op, "credentials", "AccountID") == _accountID && V(op, "credentials", "AccountToken") == _accountToken && V(op, "credentials", "AcceptorID") == _acceptorID;
        }

        private string NextID()
        {
            return (++_next).ToString() + _rnd.Next(1000, 9999).ToString();
        }

        private static void Set(Dictionary<string, string> res, string sCode, string sMessage)
        {
            res["ExpressResponseCode"] = sCode;
            res["ExpressResponseMessage"] = sMessage;
        }

        private static bool Expired(string sMonth, string sYear)
        {
            int m, y;
            if (!int.TryParse(sMonth, out m) || !int.TryParse(sYear, out y)) return true;
            return new DateTime(2000 + y, m, 1).AddMonths(1) <= DateTime.Today;
        }

        /// <summary>Card brand from the number (Luhn-checked), or null for an invalid number.</summary>
        private static string Brand(string s)
        {
            if (s.Length < 13 || s.Length > 19 || !s.All(char.IsDigit)) return null;
            int sum = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int d = s[s.Length - 1 - i] - '0';
                if (i % 2 == 1) { d *= 2; if (d > 9) d -= 9; }
                sum += d;
            }
            if (sum % 10 != 0) return null;
            if (s.StartsWith("4")) return "Visa";
            // Only the 51–55 prefixes count as Mastercard here. Numbers in the 2221–2720 range,
            // which Mastercard also issues, return null and are refused as invalid card numbers.
            if (s[0] == '5' && s[1] >= '1' && s[1] <= '5') return "Mastercard";
            if (s.StartsWith("34") || s.StartsWith("37")) return "Amex";
            // Discover's 644–649 range is not matched here, so such numbers are refused as
            // invalid, though Discover issues them.
            if (s.StartsWith("6011") || s.StartsWith("65")) return "Discover";
            if (s.StartsWith("36") || s.StartsWith("38")) return "Diners Club";
            if (s.StartsWith("35")) return "JCB";
            return null;
        }

        /// <summary>A routing number must be 9 digits with a valid ABA check digit; an account 4 to 17 digits.</summary>
        private static string BankError(string sRouting, string sAccount)
        {
            if (sRouting.Length != 9 || !sRouting.All(char.IsDigit)) return "INVALID ROUTING NUMBER";
            int[] w = { 3, 7, 1, 3, 7, 1, 3, 7, 1 };
            int sum = 0;
            for (int i = 0; i < 9; i++) sum += (sRouting[i] - '0') * w[i];
            if (sum % 10 != 0) return "INVALID ROUTING NUMBER";
            if (sAccount.Length < 4 || sAccount.Length > 17 || !sAccount.All(char.IsDigit)) return "INVALID ACCOUNT NUMBER";
            return null;
        }

        private static string Masked(string s)
        {
            s = s ?? "";
            return s.Length <= 4 ? s : new string('x', s.Length - 4) + s.Substring(s.Length - 4);
        }

        private static string Items(Dictionary<string, string> item)
        {
            StringBuilder sb = new StringBuilder("<Items><Item>");
            foreach (var kv in item) sb.Append("<" + kv.Key + ">" + SecurityElement(kv.Value) + "</" + kv.Key + ">");
            return sb.Append("</Item></Items>").ToString();
        }

        private static string SecurityElement(string s)
        {
            return System.Security.SecurityElement.Escape(s ?? "");
        }

        /// <summary>Text of the element at the given path of local names below the operation.</summary>
        private static string V(XmlElement op, params string[] path)
        {
            XmlNode n = op;
            foreach (string p in path)
            {
                n = n.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == p);
                if (n == null) return "";
            }
            return n.InnerText.Trim();
        }

        private static string Envelope(string sOp, string sNS, Dictionary<string, string> res)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                w.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                w.WriteStartElement(sOp + "Response", sNS);
                w.WriteStartElement("response", sNS);
                foreach (var g in res.GroupBy(kv => kv.Key.Contains("/") ? kv.Key.Substring(0, kv.Key.IndexOf('/')) : ""))
                {
                    if (g.Key != "") w.WriteStartElement(g.Key, sNS);
                    foreach (var kv in g) w.WriteElementString(kv.Key.Substring(kv.Key.IndexOf('/') + 1), sNS, kv.Value ?? "");
                    if (g.Key != "") w.WriteEndElement();
                }
                w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement(); w.WriteEndElement();
            }
            return sb.ToString();
        }

        private static string Fault(string sMessage)
        {
            return "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                 + SecurityElement(sMessage) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
        }

        private static void Reply(HttpListenerContext ctx, int iStatus, string sType, string sBody)
        {
            try
            {
                byte[] b = Encoding.UTF8.GetBytes(sBody);
                ctx.Response.StatusCode = iStatus;
                ctx.Response.ContentType = sType;
                ctx.Response.ContentLength64 = b.Length;
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
            catch { }
        }

        #endregion
    }
}
