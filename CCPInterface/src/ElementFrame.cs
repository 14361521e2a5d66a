using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using ElementAPI = garbeRia.ElementAPI;
using ElementUrls = garbeRia.ElementUrls;

namespace CCPInterface
{
    internal partial class ElementFrame : Form
    {
        #region Constructor and Class Level Values / Objects Declared

        /// <summary>
        /// Stays false unless a completed page arrives with a matching validation code and result
        /// code 0. Read it after the dialog closes.
        /// </summary>
        internal bool Success;
        private ElementAPI.Application _oApplication;
        private ElementAPI.Credentials _oCredentials;
        /// <summary>
        /// Holds the code returned by the setup call, for the check in wbMain_Navigated.
        /// </summary>
        private string _sValidationCode = "";
        private ElementAPI.Express _oExpress = new ElementAPI.Express();
        private string _sTerminalID = "";
        internal CCObject oCC;

        /// <summary>
        /// The card object supplies billing data and receives the outcome and card details.
        /// </summary>
        internal ElementFrame(CCObject CC)
        {
            InitializeComponent();
            this.oCC = CC;
            Success = false;
        }

        #endregion Constructor and Class Level Values / Objects Declared

        #region Public methods
        /// <summary>
        /// Sets up card registration, then loads the hosted page for it.
        /// </summary>
        internal void InitForEnterCard(ElementAPI.Credentials cred, ElementAPI.Application appl, string TransactionURL, string HostedPaymentsURL, string TerminalID)
        {
            ElementUrls Urls = new ElementUrls();

            _oCredentials = cred;
            _oApplication = appl;
            // Cleared first so a code from an earlier setup can never match a later completion
            // redirect.
            _sValidationCode = "";
            _oExpress.Url = TransactionURL;
            _sTerminalID = TerminalID;
            // The setup call runs synchronously before navigation and stores _sValidationCode. If
            // it throws, the browser never navigates and the exception leaves this method.
            wbMain.Navigate(HostedPaymentsURL + "?TransactionSetupID=" + GetTransIDForPANEntry());
        }

        /// <summary>
        /// Sets up a charge for oCC.Amount, then loads the hosted page for it.
        /// </summary>
        internal void InitForChargeCard(ElementAPI.Credentials cred, ElementAPI.Application appl, string TransactionURL, string HostedPaymentsURL, string TerminalID)
        {
            ElementUrls Urls = new ElementUrls();

            _oCredentials = cred;
            _oApplication = appl;
            _sValidationCode = "";
            _oExpress.Url = TransactionURL;
            _sTerminalID = TerminalID;
            wbMain.Navigate(HostedPaymentsURL + "?TransactionSetupID=" + GetTransIDForCharge());
        }

        /// <summary>
        /// Sets up an authorization for oCC.Amount, then loads the hosted page for it.
        /// </summary>
        internal void InitForAuthCard(ElementAPI.Credentials cred, ElementAPI.Application appl, string TransactionURL, string HostedPaymentsURL, string TerminalID)
        {
            ElementUrls Urls = new ElementUrls();

            _oCredentials = cred;
            _oApplication = appl;
            _sValidationCode = "";
            _oExpress.Url = TransactionURL;
            _sTerminalID = TerminalID;
            wbMain.Navigate(HostedPaymentsURL + "?TransactionSetupID=" + GetTransIDForCharge(true));
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Charge setup, not authorization.
        /// </summary>
        private string GetTransIDForCharge()
        {
            return GetTransIDForCharge(false);
        }

        /// <summary>
        /// Creates a hosted-payment setup for the amount in oCC, as a charge or, when
        /// AuthorizationMode is true, an authorization. Returns the setup ID for the hosted page
        /// URL and keeps the validation code.
        /// </summary>
        private string GetTransIDForCharge(bool AuthorizationMode)
        {
            ElementAPI.Terminal oTerminal = new ElementAPI.Terminal();
            ElementAPI.Transaction oTransaction = new ElementAPI.Transaction();
            ElementAPI.TransactionSetup oTransactionSetup = new ElementAPI.TransactionSetup();
            ElementAPI.Address oAddress = new ElementAPI.Address();
            ElementAPI.PaymentAccount oPaymentAccount = new ElementAPI.PaymentAccount();
            // An empty array is passed rather than null.
            ElementAPI.ExtendedParameters[] oExtendedParameters = new ElementAPI.ExtendedParameters[0];
            ElementAPI.Response oResponse = null;

            oTerminal.TerminalID = _sTerminalID;
            oTerminal.CardholderPresentCode = ElementAPI.CardholderPresentCode.W;        //0: Cardholder present but Card Not Present; 1: Cardholder present with Card Present; 2: Cardholder Not Present; 3: URL Transfer; 4: Machine Token Transfer; 5: All other cases. For use when another code does not apply.
            oTerminal.CardInputCode = ElementAPI.CardInputCode.Item4;               //0: Terminal or Single-Terminal System (Dial Pay, Dial Terminal) energized by track data read. 1: Terminal manually unpowered (e.g. Scanner) energized by track data read. 2: OTHER device unpowered (e.g. Smart Card Reader or Other unpowered device) energized by track data read. 3: Powered ICC device (e.g. chip and pin device) energized by track data read. 4: No input method - all other cases.
            oTerminal.TerminalCapabilityCode = ElementAPI.TerminalCapabilityCode.Item5; //1: Terminal or Single-Terminal System (Dial Pay, Dial Terminal) has no PIN capability; 2: Terminal has optional PIN capability only; 3: Terminal has PIN Entry and Display capability; 4: Terminal has Display capability but no PIN-entry capability; 5: No CVVs, PINs, or display, all other cases.
            oTerminal.TerminalEnvironmentCode = ElementAPI.TerminalEnvironmentCode.Item4; //1: Attended Card not present; 2: Unattended On premise; 3: Unattended Off premise; 4: All other cases.
            oTerminal.CardPresentCode = ElementAPI.CardPresentCode.Item1;           //0: Card Present; 1: Card Not Present.
            oTerminal.MotoECICode = ElementAPI.MotoECICode.Item1;                   //Includes ECI Indicator for MOTO transactions over the Internet. 1: Secure 1: Single encrypted e-mail transaction; 2: Secure 2:	Encrypted form posting; 3: Non-secure multiple use transaction; 4: Non-secure multiple use transaction - not through encrypted form posting; 9: Non-secure single use transaction.

            oTransaction.MarketCode = ElementAPI.MarketCode.Item2;                  //(1: Retail; 2: Direct Marketing; 3: Food Restaurant; 4: Hotel Lodging; 5: Transportation; 6: Large Ticket; 7: Agricultural; 8: Petroleum; C: Healthcare (LTC); G: Travel & Entertainment; K: Ecommerce Market Acceptance Code.)
            // The amount is always sent with two decimals, rounded. For example, 12.5 becomes
            // "12.50" and 3.456 becomes "3.46".
            oTransaction.TransactionAmount = string.Format("{0:0.00}", this.oCC.Amount);

            if (AuthorizationMode)
                oTransactionSetup.TransactionSetupMethod = ElementAPI.TransactionSetupMethod.Item2;           //For authorization
            else
                oTransactionSetup.TransactionSetupMethod = ElementAPI.TransactionSetupMethod.Item1;             //For charge card
            oTransactionSetup.Embedded = ElementAPI.BooleanType.Item1;

            oPaymentAccount.PaymentAccountType = ElementAPI.PaymentAccountType.Item0;     //"0" (Zero): Register Token - Card data is saved in Worldpay's repository. "1" (One): Return PaymentAccountID Only
            // The reference is "CustomerName-NameOnAccount" cut to 50 characters. For example,
            // "Acme Ltd" and "Jo Smith" give "Acme Ltd-Jo Smith" (17 characters, kept whole).
            oPaymentAccount.PaymentAccountReferenceNumber = (this.oCC.CustomerName + "-" + this.oCC.NameOnAccount).Substring(0, Math.Min(50, (this.oCC.CustomerName + "-" + this.oCC.NameOnAccount).Length));            //Unique Payment Account Reference Number used in PaymentAccount Element of Transaction Setup.

            oAddress.BillingName = this.oCC.NameOnAccount;
            // City, State and Zip are cut to 40, 30 and 20 characters. A 45-character city keeps
            // its first 40. Each must be non-null, or Substring's Length read throws
            // NullReferenceException.
            oAddress.BillingCity = this.oCC.City.Substring(0, Math.Min(40,this.oCC.City.Length));
            oAddress.BillingState = this.oCC.State.Substring(0, Math.Min(30, this.oCC.State.Length));
            oAddress.BillingZipcode = this.oCC.Zip.Substring(0, Math.Min(20, this.oCC.Zip.Length));
            oAddress.BillingPhone = ElementUtils.FormatPhone(this.oCC.Phone);    //Include area code. Do not use spaces or hyphens.

            //Now enter the address on multiple records
            string sAddress = this.oCC.Address.Replace("\n", "\r");
            // Bare \n line ends are first made \r so every line break splits the same way, and
            // blank lines are dropped. For example, "12 Main St\r\n\r\nSuite 4" becomes ["12 Main
            // St", "Suite 4"]. Only the first two lines are sent, each cut to 50 characters.
            string[] sAddressArr = sAddress.Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);

            if (sAddressArr.GetLength(0) > 0)
                oAddress.BillingAddress1 = sAddressArr[0].Substring(0, Math.Min(50, sAddressArr[0].Length));
            if (sAddressArr.GetLength(0) > 1)
                oAddress.BillingAddress2 = sAddressArr[1].Substring(0, Math.Min(50, sAddressArr[1].Length));

            try
            {
                //Execute TransactionSetup API.
                oResponse = _oExpress.TransactionSetup(_oCredentials,
                    _oApplication,
                    oTerminal,
                    oTransaction,
                    oTransactionSetup,
                    oAddress,
                    oPaymentAccount,
                    oExtendedParameters);
           }
            catch (SoapException soapex)
            {
                oResponse = new ElementAPI.Response();
                oResponse.ExpressResponseCode = "99";
                oResponse.ExpressResponseMessage = soapex.Message;
                throw new DG.Exceptions.InformationalException("Could not create TransactionSetupID on Worldpay system.\r\nResult " + oResponse.ExpressResponseCode + ": " + oResponse.ExpressResponseMessage);
            }
            catch (WebException webex)
            {
                oResponse = new ElementAPI.Response();
                oResponse.ExpressResponseCode = "99";
                oResponse.ExpressResponseMessage = webex.Message;
                throw new DG.Exceptions.InformationalException("Could not create TransactionSetupID on Worldpay system.\r\nResult " + oResponse.ExpressResponseCode + ": " + oResponse.ExpressResponseMessage);
            }
            catch (Exception ex)
            {
                oResponse = new ElementAPI.Response();
                oResponse.ExpressResponseCode = "99";
                oResponse.ExpressResponseMessage = ex.Message;
            }

            // Every failure path ends here or throws above it. The general catch does not throw
            // itself; its "99" makes this check throw the same message. A non-numeric code from
            // the service makes Convert.ToInt32 throw FormatException.
            if (Convert.ToInt32(oResponse.ExpressResponseCode) != 0)
                throw new DG.Exceptions.InformationalException("Could not create TransactionSetupID on Worldpay system.\r\nResult " + oResponse.ExpressResponseCode + ": " + oResponse.ExpressResponseMessage);

            // Reached only when the response code is 0. The stored code is compared later in
            // wbMain_Navigated.
            _sValidationCode = oResponse.TransactionSetup.ValidationCode;
            Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("TransactionSetup", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
            return oResponse.TransactionSetup.TransactionSetupID;
        }

        /// <summary>
        /// Setup for registering a card with no charge. No amount is put on the transaction here,
        /// unlike GetTransIDForCharge.
        /// </summary>
        private string GetTransIDForPANEntry()
        {
            ElementAPI.Terminal oTerminal = new ElementAPI.Terminal();
            ElementAPI.Transaction oTransaction = new ElementAPI.Transaction();
            ElementAPI.TransactionSetup oTransactionSetup = new ElementAPI.TransactionSetup();
            ElementAPI.Address oAddress = new ElementAPI.Address();
            ElementAPI.PaymentAccount oPaymentAccount = new ElementAPI.PaymentAccount();
            ElementAPI.ExtendedParameters[] oExtendedParameters = new ElementAPI.ExtendedParameters[0];
            ElementAPI.Response oResponse = null;

            oTerminal.TerminalID = _sTerminalID;
            oTerminal.CardholderPresentCode = ElementAPI.CardholderPresentCode.W;        //0: Cardholder present but Card Not Present; 1: Cardholder present with Card Present; 2: Cardholder Not Present; 3: URL Transfer; 4: Machine Token Transfer; 5: All other cases. For use when another code does not apply.
            oTerminal.CardInputCode = ElementAPI.CardInputCode.Item4;               //0: Terminal or Single-Terminal System (Dial Pay, Dial Terminal) energized by track data read. 1: Terminal manually unpowered (e.g. Scanner) energized by track data read. 2: OTHER device unpowered (e.g. Smart Card Reader or Other unpowered device) energized by track data read. 3: Powered ICC device (e.g. chip and pin device) energized by track data read. 4: No input method - all other cases.
            oTerminal.TerminalCapabilityCode = ElementAPI.TerminalCapabilityCode.Item5; //1: Terminal or Single-Terminal System (Dial Pay, Dial Terminal) has no PIN capability; 2: Terminal has optional PIN capability only; 3: Terminal has PIN Entry and Display capability; 4: Terminal has Display capability but no PIN-entry capability; 5: No CVVs, PINs, or display, all other cases.
            oTerminal.TerminalEnvironmentCode = ElementAPI.TerminalEnvironmentCode.Item4; //1: Attended Card not present; 2: Unattended On premise; 3: Unattended Off premise; 4: All other cases.
            oTerminal.CardPresentCode = ElementAPI.CardPresentCode.Item1;           //0: Card Present; 1: Card Not Present.
            oTerminal.MotoECICode = ElementAPI.MotoECICode.Item1;                   //Includes ECI Indicator for MOTO transactions over the Internet. 1: Secure 1: Single encrypted e-mail transaction; 2: Secure 2:	Encrypted form posting; 3: Non-secure multiple use transaction; 4: Non-secure multiple use transaction - not through encrypted form posting; 9: Non-secure single use transaction.

            oTransaction.MarketCode = ElementAPI.MarketCode.Item2;                  //(1: Retail; 2: Direct Marketing; 3: Food Restaurant; 4: Hotel Lodging; 5: Transportation; 6: Large Ticket; 7: Agricultural; 8: Petroleum; C: Healthcare (LTC); G: Travel & Entertainment; K: Ecommerce Market Acceptance Code.)
            oTransactionSetup.TransactionSetupMethod = ElementAPI.TransactionSetupMethod.Item7;
            oTransactionSetup.Embedded = ElementAPI.BooleanType.Item1;

            oPaymentAccount.PaymentAccountType = ElementAPI.PaymentAccountType.Item0;     //"0" (Zero): Register Token - Card data is saved in Worldpay's repository. "1" (One): Return PaymentAccountID Only
            oPaymentAccount.PaymentAccountReferenceNumber = (this.oCC.CustomerName + "-" + this.oCC.NameOnAccount).Substring(0, Math.Min(50, (this.oCC.CustomerName + "-" + this.oCC.NameOnAccount).Length));            //Unique Payment Account Reference Number used in PaymentAccount Element of Transaction Setup.

            oAddress.BillingName = this.oCC.NameOnAccount;
            oAddress.BillingCity = this.oCC.City.Substring(0, Math.Min(40, this.oCC.City.Length));
            oAddress.BillingState = this.oCC.State.Substring(0, Math.Min(30, this.oCC.State.Length));
            oAddress.BillingZipcode = this.oCC.Zip.Substring(0, Math.Min(20, this.oCC.Zip.Length));
            oAddress.BillingPhone = ElementUtils.FormatPhone(this.oCC.Phone);    //Include area code. Do not use spaces or hyphens.

            //Now enter the address on multiple records
            string sAddress = this.oCC.Address.Replace("\n", "\r");
            string[] sAddressArr = sAddress.Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);

            if (sAddressArr.GetLength(0) > 0)
                oAddress.BillingAddress1 = sAddressArr[0].Substring(0, Math.Min(50, sAddressArr[0].Length));
            if (sAddressArr.GetLength(0) > 1)
                oAddress.BillingAddress2 = sAddressArr[1].Substring(0, Math.Min(50, sAddressArr[1].Length));

            try
            {
                //Execute TransactionSetup API.
                oResponse = _oExpress.TransactionSetup(_oCredentials,
                    _oApplication,
                    oTerminal,
                    oTransaction,
                    oTransactionSetup,
                    oAddress,
                    oPaymentAccount,
                    oExtendedParameters);
            }
            catch (SoapException soapex)
            {
                oResponse = new ElementAPI.Response();
                oResponse.ExpressResponseCode = "99";
                oResponse.ExpressResponseMessage = soapex.Message;
                throw new DG.Exceptions.InformationalException("Could not create TransactionSetupID on Worldpay system.\r\nResult " + oResponse.ExpressResponseCode + ": " + oResponse.ExpressResponseMessage);
            }
            catch (Exception ex)
            {
                oResponse = new ElementAPI.Response();
                oResponse.ExpressResponseCode = "99";
                oResponse.ExpressResponseMessage = ex.Message;
            }

            if (Convert.ToInt32(oResponse.ExpressResponseCode) != 0)
                throw new DG.Exceptions.InformationalException("Could not create TransactionSetupID on Worldpay system.\r\nResult " + oResponse.ExpressResponseCode + ": " + oResponse.ExpressResponseMessage);

            _sValidationCode = oResponse.TransactionSetup.ValidationCode;
            Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("TransactionSetup", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
            return oResponse.TransactionSetup.TransactionSetupID;
        }

        #endregion Private methods

        #region Event Handlers

        private void wbMain_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            NameValueCollection parameters = HttpUtility.ParseQueryString(this.wbMain.Url.Query);
            // Navigated fires for every page the browser loads. Only a URL whose query has
            // HostedPaymentStatus=Complete is acted on; all other pages are ignored.
            if (parameters.Get("HostedPaymentStatus") == "Complete")
            {
                // This check ties the completion redirect to the setup call made by this dialog. A
                // missing or different ValidationCode records result -1, leaves Success false and
                // copies no card details.
                if (this._sValidationCode != parameters.Get("ValidationCode"))
                {
                    oCC.SetResults(-1, "Validation codes do not match among transmissions from Worldpay.  This may indicate attempted fraud in communications with Worldpay.");
                    Success = false;
                    return;
                }
                oCC.SetResults(Convert.ToInt32(parameters.Get("ExpressResponseCode")), parameters.Get("ExpressResponseMessage"));
                oCC.PaymentAccountID = parameters.Get("PaymentAccountID");
                // Twelve X's plus the last four digits, e.g. "1111" gives "XXXXXXXXXXXX1111". If
                // LastFour is absent, only the X's remain.
                oCC.MaskedCardNumber = "XXXXXXXXXXXX" + parameters.Get("LastFour");
                oCC.TransactionNumber = parameters.Get("TransactionID");
                // CardLogo is optional. Without it, ChargeAccountTypeID keeps its earlier value.
                if (parameters.Get("CardLogo") != null)
                    oCC.ChargeAccountTypeID = (int)ElementUtils.GetChargeMethodTypeID(parameters.Get("CardLogo"));
                // Success follows the result code recorded by SetResults. Only 0 counts as
                // success.
                if (oCC.ResultCode == 0) 
                    Success = true;
                else
                    Success = false;
            }

        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closing before completion leaves Success false and records no result.
            Close();
        }

        #endregion Event Handlers
    }
}
