/*
 * Exercises CCPInterface's Processor against local payment gateway servers and the company
 * database. The Gateways fixture is shared by every test in the collection. It starts ElementHost
 * and SageHost and puts a relay on the port named by ElementTransactionURL. The relay forwards
 * each request to ElementHost, records its operation and response code in Seen, and can drop one
 * answer when asked. Each test builds Processors for a company name unique to the test instance
 * and stores settings through the registry procedure or the settings dialog. It calls Processor's
 * methods through Run, which plays the expected dialogs on an STA thread and fails on any other
 * window.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CCPInterface;
using DG.DB;
using Xunit;

namespace CCPInterface.Tests
{
    /// <summary>
    /// The payment gateway stand-ins on this machine and the database the settings name. Requests to
    /// the Element hosts pass a relay on the configured address, which can lose one answer (a
    /// communication failure after the host did the work).
    /// </summary>
    public class Gateways : IDisposable
    {
        /// <summary>
        /// The same values are handed to the servers and then stored or typed as the company's
        /// settings.
        /// </summary>
        internal const string AccountID = "1010101", AccountToken = "TESTTOKEN-0001", AcceptorID = "3928907", TerminalID = "0001";
        internal const string MerchantID = "999999999997", MerchantKey = "K3Q9A7X2L5B8";
        internal readonly string StubURL;
        /// <summary>
        /// Entries of the form Operation:ResponseCode, added in arrival order by the relay thread.
        /// Tests take Seen.Count before acting and skip that many entries to see only their own
        /// requests.
        /// </summary>
        internal readonly List<string> Seen = new List<string>();
        /// <summary>
        /// An operation name whose next answer the relay drops; the relay clears it after dropping
        /// one.
        /// </summary>
        internal string LoseAnswerOf;
        private readonly ElementExpress.ElementHost _element;
        private readonly SageVault.SageHost _sage;
        private readonly HttpListener _relay = new HttpListener();

        public Gateways()
        {
            Uri uri = new Uri(ConfigurationManager.AppSettings["ElementTransactionURL"]);
            // ElementHost listens ten ports above the configured one, so a configured port 8080
            // gives 8090. The relay takes the configured port itself, so the Processor's requests
            // pass through it.
            StubURL = "http://127.0.0.1:" + (uri.Port + 10) + "/";
            _element = new ElementExpress.ElementHost(StubURL, AccountID, AccountToken, AcceptorID);
            _element.Start();
            _sage = new SageVault.SageHost(ConfigurationManager.AppSettings["SageVaultACHTransURL"], MerchantID, MerchantKey);
            _sage.Start();
            _relay.Prefixes.Add("http://127.0.0.1:" + uri.Port + "/");
            _relay.Start();
            new Thread(Relay) { IsBackground = true }.Start();
            // Opens the DG.DB connection that Reg and ElementSettingsStored use.
            Connection.OpenConnection();
        }

        private void Relay()
        {
            while (_relay.IsListening)
            {
                HttpListenerContext ctx;
                // Closing the listener in Dispose makes GetContext throw, which ends this thread.
                try { ctx = _relay.GetContext(); } catch { return; }
                string sOp = (ctx.Request.Headers["SOAPAction"] ?? "").Trim('"');
                // Keeps what follows the last slash of the SOAPAction header, quotes removed, so
                // an action ending in /CreditCardSale gives CreditCardSale. With no header the
                // name is empty.
                sOp = sOp.Substring(sOp.LastIndexOf('/') + 1);
                // The same path and query, now aimed at ElementHost; the method, content type and
                // body are copied across.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(StubURL + ctx.Request.Url.PathAndQuery.TrimStart('/'));
                req.Method = ctx.Request.HttpMethod;
                req.ContentType = ctx.Request.ContentType;
                using (Stream s = req.GetRequestStream()) ctx.Request.InputStream.CopyTo(s);
                string sBody;
                using (WebResponse resp = req.GetResponse())
                using (StreamReader r = new StreamReader(resp.GetResponseStream())) sBody = r.ReadToEnd();
                // The ExpressResponseCode element's text, or empty if the answer has none.
                lock (Seen) Seen.Add(sOp + ":" + Regex.Match(sBody, "<ExpressResponseCode>(.*?)</").Groups[1].Value);
                // Abort cuts the connection after ElementHost has done the work, so the client
                // sees a communication failure while Seen still holds the operation's code.
                if (sOp == LoseAnswerOf) { LoseAnswerOf = null; ctx.Response.Abort(); continue; }
                byte[] b = Encoding.UTF8.GetBytes(sBody);
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _relay.Close();
            _element.Dispose();
            _sage.Dispose();
        }
    }

    /// <summary>
    /// xUnit creates one Gateways for all classes in this collection and disposes it after the last
    /// one, so the servers and ports are set up only once.
    /// </summary>
    [CollectionDefinition("Gateways")]
    public class GatewaysCollection : ICollectionFixture<Gateways> { }

    /// <summary>The payment library's operations, each from Processor, as the client program calls them.</summary>
    [Collection("Gateways")]
    public class ProcessorTests
    {
        private readonly Gateways _gw;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own company name, T plus
        /// eight upper-case hex digits, and starts with no stored settings.
        /// </summary>
        private readonly string _sCompany = "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        public ProcessorTests(Gateways gw)
        {
            _gw = gw;
        }

        #region helpers

        /// <summary>
        /// Runs fnOp on a UI thread and answers its dialogs in order (form name, then what the user
        /// does). A message box, or a dialog left open, fails the test.
        /// </summary>
        private static bool Run(Func<bool> fnOp, params Tuple<string, Action<Form>>[] answers)
        {
            // Written on the UI thread and read after Join; iNext counts the answers used so far.
            bool bResult = false;
            Exception oFault = null;
            int iNext = 0;
            Thread t = new Thread(() =>
            {
                using (System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    tmr.Tick += (s, e) =>
                    {
                        try
                        {
                            // Takes the last visible form in OpenForms; with none open the tick
                            // does nothing.
                            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                            if (f == null) return;
                            // Answers are used strictly in order: a form is answered only if its
                            // Name equals the next expected one. The tick then returns, so the
                            // form can close before the next check.
                            if (iNext < answers.Length && f.Name == answers[iNext].Item1) { answers[iNext++].Item2(f); return; }
                            // When the form has the private msgbox_text field it is read by
                            // reflection to report the message text; otherwise the caption is
                            // reported.
                            var fiText = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                            // Only the first unexpected window is reported. Each one is still
                            // closed, so the operation can go on and the thread can end.
                            oFault = oFault ?? new Exception("Unexpected window " + f.Name + ": " + (fiText == null ? f.Text : fiText.GetValue(f)));
                            f.Close();
                        }
                        catch (Exception ex) { oFault = ex; }
                    };
                    tmr.Start();
                    // The timer ticks only while a dialog's modal loop runs inside fnOp, since
                    // this thread has no message loop of its own.
                    try { bResult = fnOp(); } catch (Exception ex) { oFault = oFault ?? ex; }
                }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "a dialog stayed open");
            if (oFault != null) throw new Exception("UI step failed", oFault);
            // Every expected dialog must have appeared; one that never showed fails here.
            Assert.Equal(answers.Length, iNext);
            return bResult;
        }

        private static Tuple<string, Action<Form>> Answer(string sForm, Action<Form> fn)
        {
            return Tuple.Create(sForm, fn);
        }

        private static Control Ctl(Form f, string sName)
        {
            // Searches child containers too; Single fails when the name is absent or found twice.
            return f.Controls.Find(sName, true).Single();
        }

        private static Tuple<string, Action<Form>> BankAccount(string sRouting, string sAccount, bool bChecking)
        {
            // Fills the ACHInfo bank account dialog, where bChecking picks the checking or the
            // savings option before OK.
            return Answer("ACHInfo", f =>
            {
                Ctl(f, "txtRoutingNumber").Text = sRouting;
                Ctl(f, "txtAccountNumber").Text = sAccount;
                ((RadioButton)Ctl(f, bChecking ? "optChecking" : "optSavings")).Checked = true;
                ((Button)Ctl(f, "cmdOK")).PerformClick();
            });
        }

        /// <summary>The company's Worldpay settings, stored as the settings dialog stores them.</summary>
        private void ElementSettingsStored()
        {
            // The names follow <company>_ElementPS<key>, the same names the settings dialog
            // writes, as the ShowSettings test checks for AccountToken.
            foreach (var kv in new Dictionary<string, string> { { "AccountID", Gateways.AccountID }, { "AccountToken", Gateways.AccountToken }, { "AcceptorID", Gateways.AcceptorID }, { "TerminalID", Gateways.TerminalID } })
            {
                SQLString sql = new SQLString("EXEC CoSystem.dbo.Co_SetCompanyRegValue [@Name], [@Co], [@Value]");
                sql.addString("@Name", _sCompany + "_ElementPS" + kv.Key);
                sql.addString("@Co", _sCompany);
                sql.addString("@Value", kv.Value);
                Connection.ExecuteSQLString(sql);
            }
        }

        private Processor NewProcessor(Processor.enmVaultSystems vault)
        {
            // The customer fields are the same in every test, and the address holds two lines
            // separated by CRLF.
            Processor p = new Processor(vault, _sCompany);
            p.oCC.CustomerName = "Acme Office Supply";
            p.oCC.NameOnAccount = "Jo Smith";
            p.oCC.Address = "12 Main St\r\nSuite 4";
            p.oCC.City = "Springfield";
            p.oCC.State = "IL";
            p.oCC.Zip = "62701";
            p.oCC.Phone = "1 (217) 555-0100";
            return p;
        }

        /// <summary>
        /// A card saved in the vault through the hosted payments page: the cardholder's browser part,
        /// which the WebBrowser control cannot play on this machine.
        /// </summary>
        private string CardInVault(string sNumber, string sMonth, string sYear)
        {
            // Talks to ElementHost directly, not through the relay, so these calls never appear in
            // Seen.
            var x = new garbeRia.ElementAPI.Express { Url = _gw.StubURL + "transaction" };
            var r = x.TransactionSetup(new garbeRia.ElementAPI.Credentials { AccountID = Gateways.AccountID, AccountToken = Gateways.AccountToken, AcceptorID = Gateways.AcceptorID },
                new garbeRia.ElementAPI.Application(), new garbeRia.ElementAPI.Terminal { TerminalID = Gateways.TerminalID }, new garbeRia.ElementAPI.Transaction(),
                new garbeRia.ElementAPI.TransactionSetup { TransactionSetupMethod = garbeRia.ElementAPI.TransactionSetupMethod.Item7 },
                new garbeRia.ElementAPI.Address(), new garbeRia.ElementAPI.PaymentAccount(), new garbeRia.ElementAPI.ExtendedParameters[0]);
            // The setup ID from the first call opens the hosted page session that the form post
            // below fills in.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(_gw.StubURL + "hostedpayments?TransactionSetupID=" + r.TransactionSetup.TransactionSetupID);
            req.Method = "POST";
            // The vault answers with a redirect, and AllowAutoRedirect is off so its Location
            // header can be read.
            req.AllowAutoRedirect = false;
            req.ContentType = "application/x-www-form-urlencoded";
            byte[] b = Encoding.ASCII.GetBytes("CardNumber=" + sNumber + "&ExpirationMonth=" + sMonth + "&ExpirationYear=" + sYear + "&Submit=Save");
            using (Stream s = req.GetRequestStream()) s.Write(b, 0, b.Length);
            using (WebResponse resp = req.GetResponse())
                return System.Web.HttpUtility.ParseQueryString(new Uri(resp.Headers["Location"]).Query)["PaymentAccountID"];
        }

        private string Reg(string sName)
        {
            // Reads one company registry value by name for this test's company.
            SQLString sql = new SQLString("SELECT Value FROM CoSystem..CoCompanyRegValues WHERE CompanyID = [@Co] AND Name = [@Name]");
            sql.addString("@Co", _sCompany);
            sql.addString("@Name", sName);
            return Connection.GetSingleDBValueNZString(sql);
        }

        #endregion

        #region jobs

        [Fact]
        public void ShowSettings_SavesTheWorldpayAccountAndShowsItAgain()
        {
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            // OK makes ShowSettings return true and writes the account settings under
            // company-prefixed names; a value named SID must also exist afterwards.
            Assert.True(Run(p.ShowSettings, Answer("ElementSettings", f =>
            {
                Ctl(f, "txtAccountID").Text = Gateways.AccountID;
                Ctl(f, "txtAccountToken").Text = Gateways.AccountToken;
                Ctl(f, "txtAcceptorID").Text = Gateways.AcceptorID;
                Ctl(f, "txtTerminalID").Text = Gateways.TerminalID;
                ((Button)Ctl(f, "cmdOK")).PerformClick();
            })));
            Assert.Equal(Gateways.AccountToken, Reg(_sCompany + "_ElementPSAccountToken"));
            Assert.NotEqual("", Reg("SID"));

            string sShown = null;
            // A second Processor's dialog shows the stored TerminalID, and Cancel makes
            // ShowSettings return false.
            Assert.False(Run(NewProcessor(Processor.enmVaultSystems.Element).ShowSettings, Answer("ElementSettings", f =>
            {
                sShown = Ctl(f, "txtTerminalID").Text;
                ((Button)Ctl(f, "cmdCancel")).PerformClick();
            })));
            Assert.Equal(Gateways.TerminalID, sShown);
        }

        [Fact]
        public void EnterCard_BankAccount_IsCreatedInTheVault()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.IsACHType = true;
            // bChecking false picks savings, which the result's account type must reflect. The
            // mask is x plus the last four digits, so 123456789 gives x6789.
            Assert.True(Run(p.EnterCard, BankAccount("021000021", "123456789", false)));
            Assert.Equal(0, p.oCC.ResultCode);
            Assert.NotEqual("", p.oCC.PaymentAccountID);
            Assert.Equal("x6789", p.oCC.MaskedCardNumber);
            Assert.Equal((int)enmChargeAccountType.SAVINGS, p.oCC.ChargeAccountTypeID);
        }

        [Fact]
        public void EnterCard_Card_SetsUpTheHostedPageAndSavesNothingWhenClosed()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            int iSeen = _gw.Seen.Count;
            // Cancel on the hosted page frame makes EnterCard return false, even though the
            // TransactionSetup call before it succeeded with code 0.
            Assert.False(Run(p.EnterCard, Answer("ElementFrame", f => ((Button)Ctl(f, "cmdCancel")).PerformClick())));
            // Skip leaves out entries recorded by earlier tests.
            Assert.Contains("TransactionSetup:0", _gw.Seen.Skip(iSeen));
            Assert.Equal("", p.oCC.PaymentAccountID);
        }

        [Fact]
        public void GetUpdateDeleteCard_ReadChangeAndRemoveTheVaultedCard()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = CardInVault("5555555555554444", "11", "29");

            // The month and two-digit year given to the vault come back as an ExpDate on the first
            // day of that month, along with the card type.
            Assert.True(Run(p.GetCardData));
            Assert.Equal("x4444", p.oCC.MaskedCardNumber);
            Assert.Equal(new DateTime(2029, 11, 1), p.oCC.ExpDate);
            Assert.Equal((int)enmChargeAccountType.MASTERCARD, p.oCC.ChargeAccountTypeID);

            // ExpDate is cleared before reading again, so the later check sees the vault's value
            // rather than the one just set.
            p.oCC.ExpDate = new DateTime(2031, 6, 1);
            Assert.True(Run(p.UpdateCardData));
            p.oCC.ExpDate = DateTime.MinValue;
            Assert.True(Run(p.GetCardData));
            Assert.Equal(new DateTime(2031, 6, 1), p.oCC.ExpDate);

            Assert.True(Run(p.DeleteCard));
            // Once the card is deleted, reading it fails.
            Assert.False(Run(p.GetCardData));
        }

        [Fact]
        public void ProcessCard_Sale_ChargesTheVaultedCardUnderANewReferenceNumber()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = CardInVault("4111111111111111", "12", "30");
            p.oCC.Amount = 25.10m;
            p.oCC.TransType = enmTransType.CreditCardSale;
            Assert.True(Run(p.ProcessCard));
            // A sale with only a PaymentAccountID is charged by payment account.
            Assert.Equal(enmChargeType.eProcessCardByPaymentAccountID, p.oCC.ChargeType);
            Assert.NotEqual("", p.oCC.TransactionNumber);
            int iFirst = int.Parse(p.oCC.ReferenceNumber);

            Processor p2 = NewProcessor(Processor.enmVaultSystems.Element);
            p2.oCC.PaymentAccountID = p.oCC.PaymentAccountID;
            p2.oCC.Amount = 7.00m;
            p2.oCC.TransType = enmTransType.CreditCardSale;
            Assert.True(Run(p2.ProcessCard));
            // A fresh Processor still gets a larger reference number, so numbering does not
            // restart for each instance.
            Assert.True(int.Parse(p2.oCC.ReferenceNumber) > iFirst);
        }

        [Fact]
        public void ProcessCard_AuthorizeThenDelayedSale_CompletesTheAuthorization()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = CardInVault("4012888888881881", "01", "31");
            p.oCC.Amount = 80.00m;
            p.oCC.TransType = enmTransType.CreditCardAuthorization;
            Assert.True(Run(p.ProcessCard));
            Assert.NotEqual("", p.oCC.AuthorizationNumber);

            p.oCC.Amount = 75.25m;
            p.oCC.TransType = enmTransType.CreditCardSale;
            // DelayedAuthorization is set and the authorization's TransactionNumber is still on
            // oCC. The sale therefore completes that authorization by transaction ID, here for
            // less than the 80.00 authorized.
            p.oCC.DelayedAuthorization = true;
            Assert.True(Run(p.ProcessCard));
            Assert.Equal(enmChargeType.eProcessCardByTransactionID, p.oCC.ChargeType);
            Assert.NotEqual("", p.oCC.TransactionNumber);
        }

        [Fact]
        public void ProcessCard_CreditAndReverse_ReturnTheSaleCreditTheCardAndVoidThePendingCheck()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = CardInVault("4111111111111111", "10", "30");
            p.oCC.Amount = 40.00m;
            p.oCC.TransType = enmTransType.CreditCardSale;
            Assert.True(Run(p.ProcessCard));
            p.oCC.TransType = enmTransType.CreditCardCredit;
            // A credit right after the sale reuses its TransactionNumber and is sent as a
            // CreditCardReturn.
            Assert.True(Run(p.ProcessCard));
            Assert.Equal(enmChargeType.eCreditCardByTransactionID, p.oCC.ChargeType);
            Assert.Contains("CreditCardReturn:0", _gw.Seen);

            // Without a transaction number, the credit goes to the vaulted card by payment account
            // instead.
            p.oCC.TransactionNumber = "";
            p.oCC.Amount = 5.00m;
            Assert.True(Run(p.ProcessCard));
            Assert.Equal(enmChargeType.eCreditCardByPaymentAccountID, p.oCC.ChargeType);

            Processor ach = NewProcessor(Processor.enmVaultSystems.Element);
            ach.oCC.IsACHType = true;
            Assert.True(Run(ach.EnterCard, BankAccount("011000015", "5550001234", true)));
            ach.oCC.Amount = 60.00m;
            ach.oCC.TransType = enmTransType.CreditCardSale;
            Assert.True(Run(ach.ProcessCard));
            // Reversing the bank account sale is sent as CheckVoid. The Contains checks here look
            // at all of Seen, not only this test's entries.
            ach.oCC.TransType = enmTransType.CreditCardReversal;
            Assert.True(Run(ach.ProcessCard));
            Assert.Equal(enmChargeType.eReverseACHCharge, ach.oCC.ChargeType);
            Assert.Contains("CheckVoid:0", _gw.Seen);
        }

        [Fact]
        public void Sage_SettingsThenACHSale_ChargeTheBankAccountThroughTheSageVault()
        {
            Processor p = NewProcessor(Processor.enmVaultSystems.Sage);
            Assert.True(Run(p.ShowSettings, Answer("SageSettings", f =>
            {
                Ctl(f, "txtMerchantID").Text = Gateways.MerchantID;
                Ctl(f, "txtMerchantKey").Text = Gateways.MerchantKey;
                ((Button)Ctl(f, "cmdOK")).PerformClick();
            })));
            Assert.Equal(Gateways.MerchantID, Reg(_sCompany + "_SageMerchantID"));
            // The merchant key is not stored as typed.
            Assert.NotEqual(Gateways.MerchantKey, Reg(_sCompany + "_SageMerchantKey"));

            Processor p2 = NewProcessor(Processor.enmVaultSystems.Sage);
            p2.oCC.Amount = 19.95m;
            p2.oCC.TransType = enmTransType.CreditCardSale;
            // With no vault account, ProcessCard itself asks for the bank account through ACHInfo
            // and then charges it without one. The resulting transaction number starts with V.
            Assert.True(Run(p2.ProcessCard, BankAccount("021000021", "44441234", true)));
            Assert.Equal(enmChargeType.eProcessCardNoAccount, p2.oCC.ChargeType);
            Assert.StartsWith("V", p2.oCC.TransactionNumber);
            Assert.Equal("x1234", p2.oCC.MaskedCardNumber);
        }

        #endregion

        #region rules

        [Fact]
        public void ProcessCard_AnswerLost_SendsASystemReversalOfTheSale()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = CardInVault("4111111111111111", "09", "30");
            p.oCC.Amount = 33.33m;
            p.oCC.TransType = enmTransType.CreditCardSale;
            int iSeen = _gw.Seen.Count;
            // The relay forwards the sale, records code 0, then drops the answer.
            _gw.LoseAnswerOf = "CreditCardSale";
            Assert.False(Run(p.ProcessCard));
            Assert.Equal(99, p.oCC.ResultCode);
            Assert.Equal("", p.oCC.TransactionNumber);
            // Exactly the sale and then a reversal of it. ResultCode 99 and an empty
            // TransactionNumber show the sale is not reported as done.
            Assert.Equal(new[] { "CreditCardSale:0", "CreditCardReversal:0" }, _gw.Seen.Skip(iSeen).ToArray());
        }

        [Fact]
        public void ProcessCard_RefusedByTheGateway_ReportsItsAnswer()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = CardInVault("4111111111111111", "08", "30");
            p.oCC.Amount = 0m;
            p.oCC.TransType = enmTransType.CreditCardSale;
            // The gateway refuses an amount of 0, and its code 101 and message come back on oCC.
            Assert.False(Run(p.ProcessCard));
            Assert.Equal(101, p.oCC.ResultCode);
            Assert.Equal("TransactionAmount INVALID", p.oCC.ResultMessage);

            Processor ach = NewProcessor(Processor.enmVaultSystems.Element);
            ach.oCC.IsACHType = true;
            Assert.True(Run(ach.EnterCard, BankAccount("011000015", "5550009876", true)));
            ach.oCC.Amount = 5.00m;
            ach.oCC.TransType = enmTransType.CreditCardCredit;
            // A credit on the newly entered bank account is refused with code 103.
            Assert.False(Run(ach.ProcessCard));
            Assert.Equal(103, ach.oCC.ResultCode);
        }

        [Fact]
        public void ProcessCard_AuthorizeBankAccount_IsRefusedWithoutCallingTheVault()
        {
            ElementSettingsStored();
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = "ANY";
            // A checking account type with an authorization is refused before any request:
            // ResultCode 99 and Seen's count unchanged.
            p.oCC.ChargeAccountTypeID = (int)enmChargeAccountType.CHECKING;
            p.oCC.Amount = 10m;
            p.oCC.TransType = enmTransType.CreditCardAuthorization;
            int iSeen = _gw.Seen.Count;
            Assert.False(Run(p.ProcessCard));
            Assert.Equal(99, p.oCC.ResultCode);
            Assert.Equal(iSeen, _gw.Seen.Count);
        }

        [Fact]
        public void ProcessCard_WithoutSettings_FailsWithTheMissingSettingsResult()
        {
            // ElementSettingsStored is not called and the company name is new, so no settings
            // exist for it.
            Processor p = NewProcessor(Processor.enmVaultSystems.Element);
            p.oCC.PaymentAccountID = "ANY";
            p.oCC.Amount = 10m;
            p.oCC.TransType = enmTransType.CreditCardSale;
            Assert.False(Run(p.ProcessCard));
            Assert.Equal("Settings are missing for the WorldPay vault.", p.oCC.ResultMessage);
        }

        #endregion
    }
}
