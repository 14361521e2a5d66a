/*
 * Implements IVaultSystem by driving three Element web-service clients (transaction, services and
 * reporting) on behalf of one CCObject, whose fields carry request data in and results back out.
 * Per-company account settings are read from and written to the company registry table. The
 * operations that send payments check CredentialsExist first, so GetSettings or ShowSettings must
 * have filled the settings before those operations can succeed. Card or bank entry is handed to a
 * hosted ElementFrame or an ACHInfo dialog, and vault or reporting queries then copy the expiry,
 * masked number and account type back into the CCObject. Most service calls turn a thrown
 * exception into a response with code 99, report it through CCObject.SetResults and the event log,
 * and attempt a system reversal when a sale call throws before returning.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Web.Services;

using CCPInterface;


namespace CCPInterface
{
  /// <summary>
  /// Vault implementation for the Element services, hidden from COM even though it implements the
  /// shared IVaultSystem contract; one instance works against the single CCObject given to its
  /// constructor.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
	internal class Element : CCPInterface.IVaultSystem
	{
    /// <summary>
    /// Used as the caption of the warning box in ShowFullCardNumber.
    /// </summary>
    private const string SERVICE_NAME = "WorldPay";

    /// <summary>
    /// Sent as ApplicationID in every Application block built by the three Get*Application helpers,
    /// together with the name below.
    /// </summary>
    private const string APPLICATION_ID = "YOUR_APPLICATION_ID";
    private const string APPLICATION_NAME = "e-automate CCPInterface";

    private string APPLICATION_VERSION = String.Empty;

    /// <summary>
    /// Shared request and response object: each operation reads amounts, account IDs and billing
    /// data from it and writes result codes, transaction numbers and card details back into it.
    /// </summary>
    private CCObject _oCC;
    /// <summary>
    /// Owner window for every dialog and message box this class opens.
    /// </summary>
    private System.Windows.Forms.IWin32Window _frmParent;

    /// <summary>
    /// Supplies the four endpoints this class uses: TransactionURL and HostedPaymentsURL for
    /// payments, ServiceURL for vault account calls and ReportingURL for transaction queries.
    /// </summary>
    private garbeRia.ElementUrls _urls;


    //Element settings
    private string _sAccountID = "";
    /// <summary>
    /// These settings start empty and are filled by GetSettings or the settings dialog;
    /// CredentialsExist refuses to proceed unless all four, including the terminal ID, are
    /// non-empty.
    /// </summary>
    private string _sAccountToken = "";
    private string _sAcceptorID = "";
    private string _sTerminalID = "";


		/// <summary>
		/// Only stores its arguments and prepares endpoints and version; settings are not loaded
		/// here, so callers must run GetSettings or ShowSettings before any payment operation.
		/// </summary>
		public Element(CCObject oCC, System.Windows.Forms.IWin32Window frm)
		{
      _oCC = oCC;
      _frmParent = frm;
      _urls = new garbeRia.ElementUrls();

      // get the application version
      APPLICATION_VERSION = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(4);

		}

    #region interface methods

    /// <summary>
    /// Gets the settings for Element
    /// </summary>
    /// <param name="sCompanyID"></param>
    public void GetSettings(string sCompanyID)
    {
      // Declared outside the try so the finally block can close the result set even when an
      // exception is thrown partway through reading it.
      DG.DB.Results res = null;

      try
      {
        DG.DB.SQLString SQL = new DG.DB.SQLString();
        // The pattern narrows rows by name, but the loop below still compares each name exactly,
        // so any extra rows the pattern lets through are skipped.
        SQL.Append("SELECT * FROM CoSystem..CoCompanyRegValues WHERE [Name] LIKE '[@CompanyID]_ElementPS%'");
        // Single quotes in the company ID are doubled before the value is handed to
        // addPreparedString.
        SQL.addPreparedString("@CompanyID", sCompanyID.Replace("'", "''"));

        // Only when the query call reports true are rows read; on false the four settings are
        // cleared instead.
        if (DG.DB.Connection.ExecuteSQLStringWithRs(SQL, out res) == true)
        {
          // Every branch inside the loop calls MoveNext, so each row is visited once and the loop
          // ends when no records remain.
          while (res.HasMoreRecords())
          {
            string sName = res.NZFieldValueString("Name");
            object value = res.NZFieldValueString("Value");
            // Comparison lowers both sides, so company "ABC" still matches a stored name
            // "abc_ElementPSAccountID"; the value is read as a string whatever its stored type.
            if (sName.ToLower() == (sCompanyID + "_ElementPSAccountID").ToLower())
            {
              _sAccountID = value.ToString();
              res.MoveNext();
            }
            else if (sName.ToLower() == (sCompanyID + "_ElementPSAccountToken").ToLower())
            {
              _sAccountToken = value.ToString();
              res.MoveNext();
            }
            else if (sName.ToLower() == (sCompanyID + "_ElementPSAcceptorID").ToLower())
            {
              _sAcceptorID = value.ToString();
              res.MoveNext();
            }
            else if (sName.ToLower() == (sCompanyID + "_ElementPSTerminalID").ToLower())
            {
              _sTerminalID = value.ToString();
              res.MoveNext();
            }
            else
            {
              // Rows whose names match none of the four settings still advance the cursor,
              // otherwise the loop would keep reading the same row.
              res.MoveNext();
            }
          }
        }
        else
        {
          // Settings are cleared only when the query call fails; a successful query that finds no
          // rows leaves whatever values the fields already held.
          _sAccountID = "";
          _sAccountToken = "";
          _sAcceptorID = "";
          _sTerminalID = "";
        }
      }
      catch (Exception ex)
      {
        // Errors are shown rather than rethrown, so fields read before the failure keep their new
        // values and the rest keep their old ones.
        MessageBox.Show(_frmParent, "Error retreiving WorldPay settings.  Error: " + ex.Message);
      }
      finally
      {
        // Runs on every path, including the exception path, so the result set is always released
        // once obtained.
        if (res != null) DG.DB.Connection.CloseResults(res);
      }
    }

    /// <summary>
    /// Saves the Element settings to the CompanyRegValues table
    /// </summary>
    private void SaveSettings(string sCompanyID)
    {
      // Builds one batch of five registry writes, each produced by Utils.SetRegValue and separated
      // by CRLF, then runs it in a single execution.
      try
      {
        string sSQL = Utils.SetRegValue(sCompanyID + "_ElementPSAccountID", _sAccountID, sCompanyID) + "\r\n";
        sSQL += Utils.SetRegValue(sCompanyID + "_ElementPSAccountToken", _sAccountToken, sCompanyID) + "\r\n";
        sSQL += Utils.SetRegValue(sCompanyID + "_ElementPSAcceptorID", _sAcceptorID, sCompanyID) + "\r\n";
        sSQL += Utils.SetRegValue(sCompanyID + "_ElementPSTerminalID", _sTerminalID, sCompanyID) + "\r\n";
        // The SID value from Utils.GetSID is written in the same batch as the four account
        // settings.
        sSQL += Utils.SetRegValue("SID", Utils.GetSID(), sCompanyID) + "\r\n";

        DG.DB.SQLString SQL = new DG.DB.SQLString();
          SQL.Append(sSQL);
        DG.DB.Connection.ExecuteSQLString(SQL);
      }
      catch (Exception ex)
      {
        // Failures are only shown to the user, so ShowSettings still returns true after an OK even
        // when this save fails.
        MessageBox.Show(_frmParent, "Error inserting WorldPay settings. Error: " + ex.Message);
      }
    }

    /// <summary>
    /// Displays the Element settings dialog
    /// </summary>
    /// <param name="sCompanyID"></param>
    /// <returns>False if cancel is pressed, True if OK pressed</returns>
    public bool ShowSettings(string sCompanyID)
    {
      bool bRetVal = false;
      // Settings are reloaded first so the dialog opens with the stored values, and a cancel
      // leaves the fields holding those stored values.
      GetSettings(sCompanyID);
      ElementSettings frmSettings = new ElementSettings(_sAccountID, _sAccountToken, _sAcceptorID, _sTerminalID, _frmParent);
      // Modal: execution continues only after the user closes the dialog.
      frmSettings.ShowDialog(_frmParent);

      // Only OK copies the four text boxes into the fields and persists them; any other result
      // saves nothing and returns false.
      if (frmSettings.DialogResult == DialogResult.OK)
      {
        _sAccountID = frmSettings.txtAccountID.Text;
        _sAccountToken = frmSettings.txtAccountToken.Text;
        _sAcceptorID = frmSettings.txtAcceptorID.Text;
        _sTerminalID = frmSettings.txtTerminalID.Text;
        SaveSettings(sCompanyID);

        bRetVal = true;
      }

      // The form is disposed on both outcomes, after its text boxes have been read.
      frmSettings.Dispose();
      frmSettings = null;

      return bRetVal;
    }

    /// <summary>
    /// Prompts the user for credit card data and stores it for an account entity with the vault
    /// </summary>
    /// <returns>False if user cancels, true if card info is saved or entity is saved without card info</returns>
    public bool EnterCard()
    {
      // Without all four settings, CredentialsExist records code 99 on the CCObject and no dialog
      // is shown.
      if (!CredentialsExist())
      {
        return false;
      }

      // ACH is chosen either by the IsACHType flag or by an account type already set to savings or
      // checking; everything else goes through the hosted card frame.
      if (_oCC.IsACHType
        || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS
        || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING)
      {
        ACHInfo frmACH = new ACHInfo();
        frmACH.ShowDialog(_frmParent);
        if (frmACH.DialogResult == DialogResult.OK)
        {
          // The entered bank details go straight to AddACHAccount, which creates the vault account
          // and fills the CCObject; its success is the return value.
          return AddACHAccount(frmACH.txtAccountNumber.Text, frmACH.txtRoutingNumber.Text, frmACH.optChecking.Checked);
        }
        else
        {
          return false;
        }
      }
      else
      {
        // The frame receives transaction credentials, application, both payment URLs and the
        // terminal ID, and reports its outcome through Success after the modal dialog closes.
        ElementFrame myFrame = new ElementFrame(this._oCC);
        
        //Initialize the form
        myFrame.InitForEnterCard(GetTransCredentials(), GetTransApplication(), _urls.TransactionURL, _urls.HostedPaymentsURL, _sTerminalID);

        //Display dialog
        myFrame.ShowDialog(_frmParent);

        // After a successful entry, the vault is queried by the CCObject's PaymentAccountID to
        // copy expiry, masked number and type back; a failure of that query does not change the
        // returned value.
        if (myFrame.Success == true)
        {
          GetCCDataFromVault();
        }

        return myFrame.Success;
      }
    }


    /// <summary>
    /// Creates a demand-deposit vault account from the entered bank details and the CCObject's
    /// billing fields; the card block is sent empty.
    /// </summary>
    private bool AddACHAccount(string AccountNumber, string RoutingNumber, bool Checking)
    {
      garbeRia.ElementServicesAPI.Express transaction = new garbeRia.ElementServicesAPI.Express();
      garbeRia.ElementServicesAPI.Credentials credentials = GetServiceCredentials();
      garbeRia.ElementServicesAPI.Application application = GetServiceApplication();

      garbeRia.ElementServicesAPI.Response oResponse = new garbeRia.ElementServicesAPI.Response();
      garbeRia.ElementServicesAPI.Address formOfPayment = new garbeRia.ElementServicesAPI.Address();
      garbeRia.ElementServicesAPI.PaymentAccount paymentAccount = new garbeRia.ElementServicesAPI.PaymentAccount();
      garbeRia.ElementServicesAPI.Card card = new garbeRia.ElementServicesAPI.Card();
      garbeRia.ElementServicesAPI.DemandDepositAccount dda = new garbeRia.ElementServicesAPI.DemandDepositAccount();
      // An empty array rather than null is passed when no extended parameters are needed.
      garbeRia.ElementServicesAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementServicesAPI.ExtendedParameters[0];

      transaction.Url = _urls.ServiceURL;

      dda.AccountNumber= AccountNumber;
      dda.RoutingNumber = RoutingNumber;

      paymentAccount.PaymentAccountType = garbeRia.ElementServicesAPI.PaymentAccountType.DemandDepositAccount;
      // Reference is customer name, dash, account name, cut to 50 characters; a 30-character
      // customer and a 25-character name make 56 characters, so the last 6 are dropped.
      paymentAccount.PaymentAccountReferenceNumber = (_oCC.CustomerName + "-" + _oCC.NameOnAccount).Substring(0, Math.Min(50, (_oCC.CustomerName + "-" + _oCC.NameOnAccount).Length));
      
      formOfPayment.BillingName = _oCC.NameOnAccount;
      // City, state and zip are cut to 40, 30 and 20 characters; shorter values pass unchanged
      // because Math.Min picks their own length.
      formOfPayment.BillingCity = _oCC.City.Substring(0, Math.Min(40, _oCC.City.Length));
      formOfPayment.BillingState = _oCC.State.Substring(0, Math.Min(30, _oCC.State.Length));
      formOfPayment.BillingZipcode = _oCC.Zip.Substring(0, Math.Min(20, _oCC.Zip.Length));
      formOfPayment.BillingPhone = ElementUtils.FormatPhone(_oCC.Phone);

      // organize the address up to two lines
      string spawn = _oCC.Address.Replace("\n", "\r");
      string[] seper = { "\r" };
      // Newlines are turned into carriage returns and empty pieces dropped, so "12 Main
      // St\r\nSuite 4" becomes the two lines "12 Main St" and "Suite 4"; a third line is ignored
      // and each kept line is cut to 50 characters.
      string[] lines = spawn.Split(seper, StringSplitOptions.RemoveEmptyEntries);
      if (lines.GetLength(0) > 0)
      {
        formOfPayment.BillingAddress1 = lines[0].Substring(0, Math.Min(50, lines[0].Length));
      }
      if (lines.GetLength(0) > 1)
      {
        formOfPayment.BillingAddress2 = lines[1].Substring(0, Math.Min(50, lines[1].Length));
      }

      try
      {
        // The card object is sent empty; only the demand-deposit account and billing address
        // describe the new account.
        oResponse = transaction.PaymentAccountCreate(credentials, application, paymentAccount, card, dda, formOfPayment, extendedParameters);
      }
      catch (Exception e)
      {
        // An exception from the call is folded into a response with code 99 and the exception
        // message, so the result handling below runs the same way for both outcomes.
        oResponse = new garbeRia.ElementServicesAPI.Response();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
      }

      // Results are recorded before the outcome is checked, so the CCObject carries the service
      // code and message on failure as well.
      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      // The account type follows the checking option even when the create call failed.
      _oCC.ChargeAccountTypeID = Checking ? (int)enmChargeAccountType.CHECKING : (int)enmChargeAccountType.SAVINGS;
      if (Convert.ToInt32(oResponse.ExpressResponseCode) == 0)
      {
        // The new vault ID is stored only on code 0; on failure the CCObject keeps its previous
        // PaymentAccountID.
        _oCC.PaymentAccountID = oResponse.PaymentAccount.PaymentAccountID;
      }

      // The masked number is filled only if none is set yet and there are at least four digits;
      // "123456789" becomes "x6789".
      if (AccountNumber.Length >= 4 && _oCC.MaskedCardNumber.Length == 0)
      {
        _oCC.MaskedCardNumber = "x" + AccountNumber.Substring(AccountNumber.Length - 4);
      }

      // Logged after the results are set; a local failure is logged with code 99 and whatever
      // ServicesID the fallback response holds.
      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("PaymentAccountCreate", oResponse.ExpressResponseCode, "N/A", oResponse.ServicesID));

      // Success means response code 0; Convert.ToInt32 parses the code text returned by the
      // service.
      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// First performs a transaction query based on the transaction id
    /// Then retrieves the results of the transaction query
    /// Parses the results xml for the card data
    /// Stores the data (Expiration, Card Number, Card Type) in the _oCC object
    /// </summary>
    /// <returns></returns>
    private bool GetCCDataFromTransaction()
    {
      // Reads card details for the transaction just run through the hosted frame, using the
      // transaction number the CCObject holds.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementReportingAPI.Express transaction = new garbeRia.ElementReportingAPI.Express();
      garbeRia.ElementReportingAPI.Credentials credentials = GetReportingCredentials();
      garbeRia.ElementReportingAPI.Application application = GetReportingApplication();
      garbeRia.ElementReportingAPI.Parameters parameters = new garbeRia.ElementReportingAPI.Parameters();
      garbeRia.ElementReportingAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementReportingAPI.ExtendedParameters[0];
      garbeRia.ElementReportingAPI.Response response = new garbeRia.ElementReportingAPI.Response();

      transaction.Url = _urls.ReportingURL;

      // The query window runs from five minutes before now to one minute after, so only a
      // transaction made moments ago is expected to match.
      parameters.TransactionDateTimeBegin = DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss:fff");
      parameters.TransactionDateTimeEnd = DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss:fff");
      // The transaction number comes from the CCObject, which must already hold it when
      // ProcessCardNoAccount or AuthorizeCardNoAccount calls this.
      parameters.TransactionID = _oCC.TransactionNumber;

      try
      {
        response = transaction.TransactionQuery(credentials, application, parameters, extendedParameters);
      }
      catch (Exception e)
      {
        response = new garbeRia.ElementReportingAPI.Response();
        response.ExpressResponseCode = "99";
        response.ExpressResponseMessage = e.Message;
      }

      // Logged before the outcome is checked, so failed and local-exception queries are both
      // recorded.
      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("TransactionQuery", response.ExpressResponseCode, "N/A", response.ReportingID));
      if (Convert.ToInt32(response.ExpressResponseCode) == 0)
      {
        // parse out the ReportingData xml block for the Expiration Month, Expiration Year, masked card number and card type
        try
        {
          System.Xml.XmlDocument xmlResults = new System.Xml.XmlDocument();
          // ReportingData is an XML block; only the first Items/Item element is read for each
          // value.
          xmlResults.LoadXml(response.ReportingData);

          string scardExpMonth = xmlResults.SelectSingleNode("Items/Item/ExpirationMonth").InnerText;
          string sCardExpYear = xmlResults.SelectSingleNode("Items/Item/ExpirationYear").InnerText;
          // The two-digit year is added to 2000 and the day fixed at 1, so year "27" and month "3"
          // give day 1 of month 3 of 2027.
          _oCC.ExpDate = new DateTime(2000 + Convert.ToInt32(sCardExpYear), Convert.ToInt32(scardExpMonth), 1);

          string sMaskedCardNumber = xmlResults.SelectSingleNode("Items/Item/CardNumberMasked").InnerText;
          // Only the last four characters of the masked number are kept, with an "x" in front.
          _oCC.MaskedCardNumber = "x" + sMaskedCardNumber.Substring(sMaskedCardNumber.Length - 4);

          // set the account type
          _oCC.ChargeAccountTypeID =
            ElementUtils.GetPaymentAccountTypeID(xmlResults.SelectSingleNode("Items/Item/CardType").InnerText
                                                  , xmlResults.SelectSingleNode("Items/Item/CardLogo").InnerText);

          xmlResults = null;
        }
        catch (Exception ex)
        {
          // Parse errors are shown but do not change the return value, which depends only on the
          // query's response code.
          MessageBox.Show(_frmParent, "Error retrieving transaction data from WorldPay. Error: " + ex.Message);
        }
      }
      return (Convert.ToInt32(response.ExpressResponseCode) == 0);

    }

    /// <summary>
    /// Thin wrapper used by EnterCard and GetCardData; it does not check the credentials itself.
    /// </summary>
    private bool GetCCDataFromVault()
    {
      return GetDataFromVault(true);
    }

    /// <summary>
    /// Queries the vault record named by the CCObject's PaymentAccountID and copies its expiry,
    /// masked number and account type into the CCObject.
    /// </summary>
    private bool GetDataFromVault(bool CreditCard)
    {
      garbeRia.ElementServicesAPI.Express transaction = new garbeRia.ElementServicesAPI.Express();
      garbeRia.ElementServicesAPI.Credentials credentials = GetServiceCredentials();
      garbeRia.ElementServicesAPI.Application application = GetServiceApplication();

      garbeRia.ElementServicesAPI.Response oResponse = new garbeRia.ElementServicesAPI.Response();
      garbeRia.ElementServicesAPI.PaymentAccountParameters paymentAccount = new garbeRia.ElementServicesAPI.PaymentAccountParameters();
      garbeRia.ElementServicesAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementServicesAPI.ExtendedParameters[0];

      transaction.Url = _urls.ServiceURL;

      paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;

      try
      {
        // On exception the fallback response has no QueryData, and the code-99 check below skips
        // parsing.
        oResponse = transaction.PaymentAccountQuery(credentials, application, paymentAccount, extendedParameters);
      }
      catch (Exception e)
      {
        oResponse = new garbeRia.ElementServicesAPI.Response();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
      }

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("PaymentAccountQuery", oResponse.ExpressResponseCode, "N/A", oResponse.ServicesID));

      if (Convert.ToInt32(oResponse.ExpressResponseCode) == 0)
      {
        // parse out the Card Number and Card Expiration month, year
        // parse out the QueryData xml block for the Expiration Month, Expiration Year and TruncatedCardNumber and card type
        try
        {
          System.Xml.XmlDocument xmlResults = new System.Xml.XmlDocument();
          // QueryData is an XML block; as with the reporting query, only the first Items/Item
          // element is read.
          xmlResults.LoadXml(oResponse.QueryData);

          string scardExpMonth = xmlResults.SelectSingleNode("Items/Item/ExpirationMonth").InnerText;
          string sCardExpYear = xmlResults.SelectSingleNode("Items/Item/ExpirationYear").InnerText;
          _oCC.ExpDate = new DateTime(2000 + Convert.ToInt32(sCardExpYear), Convert.ToInt32(scardExpMonth), 1);

          string sMaskedCardNumber = xmlResults.SelectSingleNode("Items/Item/TruncatedCardNumber").InnerText;
          // The truncated number is reduced to "x" plus its last four characters, the same form
          // used by the other card paths.
          _oCC.MaskedCardNumber = "x" + sMaskedCardNumber.Substring(sMaskedCardNumber.Length - 4);

          // set the account type
          _oCC.ChargeAccountTypeID =
            ElementUtils.GetPaymentAccountTypeID(xmlResults.SelectSingleNode("Items/Item/PaymentAccountType").InnerText
                                                  , xmlResults.SelectSingleNode("Items/Item/PaymentBrand").InnerText);

          xmlResults = null;
        }
        catch (Exception ex)
        {
          // Parse errors are reported in a message box only; the return value reflects the query's
          // response code.
          MessageBox.Show(_frmParent, "Error retrieving data from WorldPay. Error: " + ex.Message);
        }
      }
      // A successful query whose XML could not be parsed still returns true.
      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Updates the card information in the vault for the corresponding entity
    /// </summary>
    public bool UpdateCardData()
    {
      // Sends the CCObject's current expiry and billing data to the vault account named by its
      // PaymentAccountID.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementServicesAPI.Express transaction = new garbeRia.ElementServicesAPI.Express();
      garbeRia.ElementServicesAPI.Credentials credentials = GetServiceCredentials();
      garbeRia.ElementServicesAPI.Application application = GetServiceApplication();

      garbeRia.ElementServicesAPI.Response oResponse = new garbeRia.ElementServicesAPI.Response();
      garbeRia.ElementServicesAPI.Address formOfPayment = new garbeRia.ElementServicesAPI.Address();
      garbeRia.ElementServicesAPI.PaymentAccount paymentAccount = new garbeRia.ElementServicesAPI.PaymentAccount();
      garbeRia.ElementServicesAPI.Card card = new garbeRia.ElementServicesAPI.Card();
      garbeRia.ElementServicesAPI.DemandDepositAccount dda = new garbeRia.ElementServicesAPI.DemandDepositAccount();
      garbeRia.ElementServicesAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementServicesAPI.ExtendedParameters[0];

      transaction.Url = _urls.ServiceURL;

      // Card expiry and holder are sent only for non-ACH accounts; for ACH both the card and the
      // demand-deposit blocks stay empty and only billing data changes.
      if (!_oCC.IsACHType)
      {
        card.ExpirationMonth = _oCC.ExpDate.ToString("MM");
        // "MM" and "yy" give two-digit text, so month 4 of 2030 is sent as "04" and "30".
        card.ExpirationYear = _oCC.ExpDate.ToString("yy");
        card.CardholderName = _oCC.NameOnAccount;
      }

      paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;
      // Type is left NotSet because an update changes the existing account's details, not its
      // kind.
      paymentAccount.PaymentAccountType = garbeRia.ElementServicesAPI.PaymentAccountType.NotSet;
      paymentAccount.PaymentAccountReferenceNumber = (_oCC.CustomerName + "-" + _oCC.NameOnAccount).Substring(0, Math.Min(50, (_oCC.CustomerName + "-" + _oCC.NameOnAccount).Length));

      formOfPayment.BillingName = _oCC.NameOnAccount;
      formOfPayment.BillingCity = _oCC.City.Substring(0, Math.Min(40, _oCC.City.Length));
      formOfPayment.BillingState = _oCC.State.Substring(0, Math.Min(30, _oCC.State.Length));
      formOfPayment.BillingZipcode = _oCC.Zip.Substring(0, Math.Min(20, _oCC.Zip.Length));
      formOfPayment.BillingPhone = ElementUtils.FormatPhone(_oCC.Phone);

      // organize the address up to two lines
      string spawn = _oCC.Address.Replace("\n", "\r");
      string[] seper = { "\r" };
      string[] lines = spawn.Split(seper, StringSplitOptions.RemoveEmptyEntries);
      if (lines.GetLength(0) > 0)
      {
        formOfPayment.BillingAddress1 = lines[0].Substring(0, Math.Min(50, lines[0].Length));
      }
      if (lines.GetLength(0) > 1)
      {
        formOfPayment.BillingAddress2 = lines[1].Substring(0, Math.Min(50, lines[1].Length));
      }

      try
      {
        // A thrown exception is folded into code 99 with its message below, so result handling is
        // the same on both paths.
        oResponse = transaction.PaymentAccountUpdate(credentials, application, paymentAccount, card, dda, formOfPayment, extendedParameters);
      }
      catch (Exception e)
      {
        oResponse = new garbeRia.ElementServicesAPI.Response();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
      }

      // Results are recorded before logging, and the return value is true only for response code
      // 0.
      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("PaymentAccountUpdate", oResponse.ExpressResponseCode, "N/A", oResponse.ServicesID));

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Deletes the card information from the vault for the corresponding entity
    /// </summary>
    public bool DeleteCard()
    {
      // Removes the vault account named by the CCObject's PaymentAccountID; only the ID is sent.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementServicesAPI.Express transaction = new garbeRia.ElementServicesAPI.Express();
      garbeRia.ElementServicesAPI.Credentials credentials = GetServiceCredentials();
      garbeRia.ElementServicesAPI.Application application = GetServiceApplication();

      garbeRia.ElementServicesAPI.Response oResponse = new garbeRia.ElementServicesAPI.Response();
      garbeRia.ElementServicesAPI.PaymentAccount paymentAccount = new garbeRia.ElementServicesAPI.PaymentAccount();
      garbeRia.ElementServicesAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementServicesAPI.ExtendedParameters[0];

      transaction.Url = _urls.ServiceURL;

      paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;

      try
      {
        // A thrown exception is folded into code 99, so the CCObject always receives a result code
        // from this call.
        oResponse = transaction.PaymentAccountDelete(credentials, application, paymentAccount, extendedParameters);
      }
      catch (Exception e)
      {
        oResponse = new garbeRia.ElementServicesAPI.Response();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
      }

      // The PaymentAccountID is left on the CCObject after deletion; only the result code and
      // message change.
      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("PaymentAccountDelete", oResponse.ExpressResponseCode, "N/A", oResponse.ServicesID));

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Retrieves the credit card data from the vault for an account
    /// Parses the results xml for the card data
    /// Stores the data (Expiration, Card Number, Card Type) in the _oCC object
    /// </summary>
    /// <returns></returns>
    public bool GetCardData()
    {
      // Unlike the other public vault calls, this path does not call CredentialsExist before
      // querying.
      return GetCCDataFromVault();
    }

    /// <summary>
    /// Shows the full card number for an entity in the vault
    /// </summary>
    public void ShowFullCardNumber()
    {
      // Always shows the warning and changes nothing on the CCObject.
      MessageBox.Show(_frmParent, "Vault processor does not support showing full card number.", SERVICE_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Processes the payment for the details specified in the CCInterface
    /// </summary>
    /// <returns></returns>
    public bool ProcessCardByPaymentAccountID()
    {
      // Sale against a stored vault account; the account is named only through the PaymentAccount
      // extended parameter, with empty card or bank blocks sent alongside.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.Address formOfPayment = new garbeRia.ElementAPI.Address();
      garbeRia.ElementAPI.PaymentAccount paymentAccount = new garbeRia.ElementAPI.PaymentAccount();
      // Length 1 because slot 0 is filled with the PaymentAccount parameter below.
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[1];

      // When no extra data is attached, the CCObject's reference number is used for both the
      // reference and the ticket number.
      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      // Amount is sent as text with two decimals, so 12.5 becomes "12.50" and 3 becomes "3.00".
      transaction_.TransactionAmount = String.Format("{0:0.00}", this._oCC.Amount);
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      // Recurring charges are flagged as standing authorizations with the recurring ECI code; all
      // others go as cardholder-not-present mail order.
      terminal.CardholderPresentCode = (this._oCC.RecurringTransaction == true ? garbeRia.ElementAPI.CardholderPresentCode.StandingAuth : garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent);
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = (this._oCC.RecurringTransaction == true ? garbeRia.ElementAPI.MotoECICode.Recurring : garbeRia.ElementAPI.MotoECICode.MailOrder);
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;

      paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;

      // The PaymentAccount parameter carries the vault ID; this is how the service knows which
      // stored account to charge.
      extendedParameters[0] = new garbeRia.ElementAPI.ExtendedParameters();
      extendedParameters[0].Key = "PaymentAccount";
      extendedParameters[0].Value = paymentAccount;

      garbeRia.ElementAPI.Response oResponse = null;
      // Checking and savings accounts go through CheckSale and every other type through
      // CreditCardSale; the DDA type picks checking or savings.
      if (_oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS)
      {
        garbeRia.ElementAPI.DemandDepositAccount dda = new garbeRia.ElementAPI.DemandDepositAccount();
        garbeRia.ElementAPI.Identification identificationInformation = new garbeRia.ElementAPI.Identification();
        dda.DDAAccountType = _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING ? garbeRia.ElementAPI.DDAAccountType.Checking : garbeRia.ElementAPI.DDAAccountType.Savings;
        try
        {
          oResponse = transaction.CheckSale(credentials, application, terminal, dda, transaction_, identificationInformation, formOfPayment, extendedParameters);
          // Logging sits inside the try, so it runs only when the sale call returns; a local
          // failure is not logged here.
          Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CheckSale", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
        }
        catch (Exception ee)
        {
          // oResponse is still null only if the sale call itself threw, so a reversal is attempted
          // only when no response was received; an exception after the response arrived skips it.
          if (oResponse == null)
          {
            CommunicationReversal();
          }
          oResponse = new garbeRia.ElementAPI.Response();
          oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
          oResponse.ExpressResponseCode = "99";
          oResponse.ExpressResponseMessage = ee.Message;
          // The fallback's empty transaction ID is copied to the CCObject below, clearing the
          // number held from before.
          oResponse.Transaction.TransactionID = "";
        }
      }
      else
      {
        garbeRia.ElementAPI.Card card = new garbeRia.ElementAPI.Card();
        try
        {
          oResponse = transaction.CreditCardSale(credentials, application, terminal, card, transaction_, formOfPayment, extendedParameters);
          Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CreditCardSale", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
        }
        catch (Exception ee)
        {
          if (oResponse == null)
          {
            CommunicationReversal();
          }
          oResponse = new garbeRia.ElementAPI.Response();
          oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
          oResponse.ExpressResponseCode = "99";
          oResponse.ExpressResponseMessage = ee.Message;
          oResponse.Transaction.TransactionID = "";
        }
      }


      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      // The new transaction ID replaces the CCObject's number, which later captures and returns
      // use.
      _oCC.TransactionNumber = oResponse.Transaction.TransactionID;

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Processes the capture for the details specified in the CCInterface
    /// </summary>
    /// <returns></returns>
    public bool ProcessCardByTransactionID()
    {
      // Completes an earlier authorization identified by the CCObject's TransactionNumber; no
      // payment account parameter is sent.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.PaymentAccount paymentAccount = new garbeRia.ElementAPI.PaymentAccount();
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[0];
      garbeRia.ElementAPI.Response oResponse = null;

      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      transaction_.TransactionAmount = String.Format("{0:0.00}", this._oCC.Amount);
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;
      // The authorization's transaction ID is what ties this completion to it.
      transaction_.TransactionID = this._oCC.TransactionNumber;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      terminal.CardholderPresentCode = garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent;
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = garbeRia.ElementAPI.MotoECICode.MailOrder;
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;

      try
      {
        // Any exception becomes code 99 with an empty transaction ID; no reversal is attempted for
        // a completion.
        oResponse = transaction.CreditCardAuthorizationCompletion(credentials, application, terminal, transaction_, extendedParameters);
      }
      catch (Exception e)
      {
        oResponse = new garbeRia.ElementAPI.Response();
        oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
        oResponse.Transaction.TransactionID = "";
      }

      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      // The completion's own transaction ID overwrites the authorization's number, or clears it to
      // empty on a local failure.
      _oCC.TransactionNumber = oResponse.Transaction.TransactionID;

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CreditCardAuthorizationCompletion", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Processes an ACH check sale for the details specified in the CCInterface
    /// </summary>
    /// <param name="sAccuntNumber"></param>
    /// <param name="sRoutingNumber"></param>
    /// <param name="bChecking"></param>
    /// <returns></returns>
    private bool ProcessACH(string sAccuntNumber, string sRoutingNumber, bool bChecking)
    {
      // Check sale using bank details entered by the user rather than a vault account, called from
      // ProcessCardNoAccount.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.DemandDepositAccount dda = new garbeRia.ElementAPI.DemandDepositAccount();
      garbeRia.ElementAPI.Identification identificationInformation = new garbeRia.ElementAPI.Identification();
      garbeRia.ElementAPI.Address formOfPayment = new garbeRia.ElementAPI.Address();
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[0];
      garbeRia.ElementAPI.Response oResponse = null;

      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      transaction_.TransactionAmount = String.Format("{0:0.00}", this._oCC.Amount);
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;
      transaction_.TransactionID = this._oCC.TransactionNumber;
      // The recurring flag and the duplicate-check switch both come from the CCObject, and are
      // sent only on this path and the reversal.
      transaction_.RecurringFlag = this._oCC.RecurringTransaction == true ? garbeRia.ElementAPI.BooleanType.True : garbeRia.ElementAPI.BooleanType.False;
      transaction_.DuplicateCheckDisableFlag = _oCC.DisableDupCheck ? garbeRia.ElementAPI.BooleanType.True : garbeRia.ElementAPI.BooleanType.False;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      terminal.CardholderPresentCode = garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent;
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = garbeRia.ElementAPI.MotoECICode.MailOrder;
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;

      dda.AccountNumber = sAccuntNumber;
      dda.RoutingNumber = sRoutingNumber;
      // The checking option selects Checking; any other choice is sent as Savings.
      dda.DDAAccountType = bChecking == true ? garbeRia.ElementAPI.DDAAccountType.Checking : garbeRia.ElementAPI.DDAAccountType.Savings;

      try
      {
        oResponse = transaction.CheckSale(credentials, application, terminal, dda, transaction_, identificationInformation, formOfPayment, extendedParameters);
      }
      catch (Exception e)
      {
        // As in the stored-account sale, a reversal is attempted only when the call threw before
        // producing a response.
        if (oResponse == null)
        {
          CommunicationReversal();
        }
        oResponse = new garbeRia.ElementAPI.Response();
        oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
        oResponse.Transaction.TransactionID = "";
      }

      // Results and the new transaction ID are stored before logging; a local failure stores code
      // 99 and an empty transaction ID.
      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      _oCC.TransactionNumber = oResponse.Transaction.TransactionID;

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CheckSale", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }



    /// <summary>
    /// Will show a card entry form and then perform a SALE transaction
    /// No account will be created in the vault
    /// </summary>
    /// <returns></returns>
    public bool ProcessCardNoAccount()
    {
      // Charges without creating a vault account: bank details go through ProcessACH, cards
      // through the hosted charge frame.
      if (!CredentialsExist())
      {
        return false;
      }

      if (_oCC.IsACHType
        || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS
        || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING)
      {
        ACHInfo frmACH = new ACHInfo();
        frmACH.ShowDialog(_frmParent);
        bool bRetVal = false;
        if (frmACH.DialogResult == DialogResult.OK)
        {
          // Account and routing numbers are passed exactly as typed in the dialog.
          bRetVal = ProcessACH(frmACH.txtAccountNumber.Text, frmACH.txtRoutingNumber.Text, frmACH.optChecking.Checked);
          if (bRetVal == true)
          {
            string sAccountNumber = frmACH.txtAccountNumber.Text;
            // Only accounts longer than four characters are cut, so "123456789" is stored as
            // "x6789" while "123" stays "x123".
            if (sAccountNumber.Length > 4)
            {
              sAccountNumber = sAccountNumber.Substring(sAccountNumber.Length-4, 4);
            }
            _oCC.MaskedCardNumber = "x" + sAccountNumber;
            _oCC.ChargeAccountTypeID = frmACH.optChecking.Checked == true ? (int)enmChargeAccountType.CHECKING : (int)enmChargeAccountType.SAVINGS;
            // The expiry is set to the current time after a successful bank charge.
            _oCC.ExpDate = System.DateTime.Now;
          }

        }
        else
        {
          bRetVal = false;
        }
        return bRetVal;
      }
      else
      {
        ElementFrame myFrame = new ElementFrame(this._oCC);

        //Initialize the form
        myFrame.InitForChargeCard(GetTransCredentials(), GetTransApplication(), _urls.TransactionURL, _urls.HostedPaymentsURL, _sTerminalID);


        //Display dialog
        myFrame.ShowDialog(_frmParent);

        if (myFrame.Success == true)
        {
          // Card details are fetched through the reporting query by transaction number, since no
          // vault account exists to query; its result does not change the return value.
          GetCCDataFromTransaction();
        }

        return myFrame.Success;
      }
    }


    /// <summary>
    /// Processes an authorization for the details specified in the CCInterface
    /// </summary>
    /// <returns></returns>
    public bool AuthorizeCardByPaymentAccountID()
    {
      // Authorizes a stored vault card; ACH accounts are refused before any service call.
      if (!CredentialsExist())
      {
        return false;
      }

      if (_oCC.IsACHType
          || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS
          || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING)
      {
        // The refusal is reported as code 99 and the transaction number cleared, matching other
        // local failures.
        _oCC.SetResults(99, "Authorizing a charge for an ACH transaction is not supported by this vault.");
        _oCC.TransactionNumber = "";
        return false;
      }

      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Card card = new garbeRia.ElementAPI.Card();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.Address formOfPayment = new garbeRia.ElementAPI.Address();
      garbeRia.ElementAPI.PaymentAccount paymentAccount = new garbeRia.ElementAPI.PaymentAccount();
      // Length 1 for the PaymentAccount parameter that names the vault account to authorize.
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[1];
      garbeRia.ElementAPI.Response oResponse = null;

      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      transaction_.TransactionAmount = String.Format("{0:0.00}", this._oCC.Amount); ;
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      terminal.CardholderPresentCode = garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent;
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = garbeRia.ElementAPI.MotoECICode.MailOrder;
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;

      paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;

      extendedParameters[0] = new garbeRia.ElementAPI.ExtendedParameters();
      extendedParameters[0].Key = "PaymentAccount";
      extendedParameters[0].Value = paymentAccount;

      try
      {
        // An empty card object is sent; the stored account named in the extended parameter
        // supplies the card.
        oResponse = transaction.CreditCardAuthorization(credentials, application, terminal, card, transaction_, formOfPayment, extendedParameters);
      }
      catch (Exception e)
      {
        oResponse = new garbeRia.ElementAPI.Response();
        oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
        oResponse.Transaction.TransactionID = "";
        // The fallback also sets an empty approval number so the CCObject's authorization number
        // is cleared rather than left over.
        oResponse.Transaction.ApprovalNumber = "";
      }

      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      _oCC.TransactionNumber = oResponse.Transaction.TransactionID;
      // The approval number is stored alongside the transaction ID, which
      // ProcessCardByTransactionID later uses to complete the charge.
      _oCC.AuthorizationNumber = oResponse.Transaction.ApprovalNumber;

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CreditCardAuthorization", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Will show a card entry form and then perform an AUTHORIZATION transaction
    /// No account will be created in the vault
    /// </summary>
    /// <returns></returns>
    public bool AuthorizeCardNoAccount()
    {
      // Hosted-frame authorization with no vault account; ACH is refused the same way as in
      // AuthorizeCardByPaymentAccountID.
      if (!CredentialsExist())
      {
        return false;
      }

      if (_oCC.IsACHType
          || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS
          || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING)
      {
        _oCC.SetResults(99, "Authorizing a charge for an ACH transaction is not supported by this vault.");
        _oCC.TransactionNumber = "";
        return false;
      }

      ElementFrame myFrame = new ElementFrame(this._oCC);

      //Initialize the form
      myFrame.InitForAuthCard(GetTransCredentials(), GetTransApplication(), _urls.TransactionURL, _urls.HostedPaymentsURL, _sTerminalID);

      //Display dialog
      myFrame.ShowDialog(_frmParent);

      if (myFrame.Success == true)
      {
        // As in the charge path, card details come from the reporting query by transaction number.
        GetCCDataFromTransaction();
      }

      return myFrame.Success;

    }

    /// <summary>
    /// First gets the status of a transacion through a transaction query
    /// If the transaction is pending it will return true
    /// Otherwise false
    /// </summary>
    /// <returns></returns>
    private bool ACHTransIsPending()
    {
      // Decides between voiding and returning a check by reading the transaction's current status
      // from the reporting service.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementReportingAPI.Express transaction = new garbeRia.ElementReportingAPI.Express();
      garbeRia.ElementReportingAPI.Credentials credentials = GetReportingCredentials();
      garbeRia.ElementReportingAPI.Application application = GetReportingApplication();
      garbeRia.ElementReportingAPI.Parameters parameters = new garbeRia.ElementReportingAPI.Parameters();
      garbeRia.ElementReportingAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementReportingAPI.ExtendedParameters[0];
      garbeRia.ElementReportingAPI.Response response = new garbeRia.ElementReportingAPI.Response();

      transaction.Url = _urls.ReportingURL;

      // Only the transaction ID is set; unlike GetCCDataFromTransaction, no date window is given.
      parameters.TransactionID = _oCC.TransactionNumber;

      try
      {
        response = transaction.TransactionQuery(credentials, application, parameters, extendedParameters);
      }
      catch (Exception e)
      {
        response = new garbeRia.ElementReportingAPI.Response();
        response.ExpressResponseCode = "99";
        response.ExpressResponseMessage = e.Message;
      }

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("TransactionQuery", response.ExpressResponseCode, "N/A", response.ReportingID));
      if (Convert.ToInt32(response.ExpressResponseCode) == 0)
      {
        // parse out the ReportingData xml block for the transaction status
        string TransStatus = "";
        try
        {
          System.Xml.XmlDocument xmlResults = new System.Xml.XmlDocument();
          xmlResults.LoadXml(response.ReportingData);
          // Only the first item's TransactionStatus is read.
          TransStatus = xmlResults.SelectSingleNode("Items/Item/TransactionStatus").InnerText;
        }
        catch (Exception)
        {
          // Any parse failure counts as not pending, so the caller issues a return instead of a
          // void.
          return false;
        }

        // if the transaction is pending it can be voided and not returned...return true
        // otherwise it has to be CreditCardReturned or CheckReturned...return false
        return (TransStatus.ToLower() == "pending");
      }
      else
      {
        // could not get the ach transaction status...false return
        return false;
      }
    }

    /// <summary>
    /// Processes a CreditCardReturn or CheckReturn for the trasnaction performed for the details specified in the CCInterface.
    /// If the transaction is pending there is a call CreditCardVoid or CheckVoid that can be performed
    /// </summary>
    /// <returns></returns>
    public bool CreditCardByTransactionID()
    {
      // Refunds the transaction named by the CCObject's TransactionNumber, voiding pending check
      // sales and returning everything else.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.PaymentAccount paymentAccount = new garbeRia.ElementAPI.PaymentAccount();
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[0];
      garbeRia.ElementAPI.Response oResponse = null;

      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      transaction_.TransactionAmount = String.Format("{0:0.00}", this._oCC.Amount);
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;
      // The original transaction ID identifies what is voided or returned; the amount is sent as
      // well.
      transaction_.TransactionID = this._oCC.TransactionNumber;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      terminal.CardholderPresentCode = garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent;
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = garbeRia.ElementAPI.MotoECICode.MailOrder;
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;


      // The branch follows ChargeAccountTypeID alone; IsACHType is not checked here.
      if (_oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS)
      {
        try
        {
          // The status query runs inside this try, so its exceptions also end up as code 99; a
          // query that cannot determine the status leads to CheckReturn.
          if (ACHTransIsPending() == true)
          {
            // A pending check is voided; once it has settled, CheckReturn is used instead.
            oResponse = transaction.CheckVoid(credentials, application, terminal, transaction_, extendedParameters);
            Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CheckVoid", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
          }
          else
          {
            oResponse = transaction.CheckReturn(credentials, application, terminal, transaction_, extendedParameters);
            Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CheckReturn", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
          }
        }
        catch (Exception e)
        {
          oResponse = new garbeRia.ElementAPI.Response();
          oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
          oResponse.ExpressResponseCode = "99";
          oResponse.ExpressResponseMessage = e.Message;
          oResponse.Transaction.TransactionID = "";
        }
      }
      else
      {
        try
        {
          // Card transactions are always returned, without a status check.
          oResponse = transaction.CreditCardReturn(credentials, application, terminal, transaction_, extendedParameters);
          Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CreditCardReturn", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
        }
        catch (Exception e)
        {
          oResponse = new garbeRia.ElementAPI.Response();
          oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
          oResponse.ExpressResponseCode = "99";
          oResponse.ExpressResponseMessage = e.Message;
          oResponse.Transaction.TransactionID = "";
        }
      }


      // The void or return's new transaction ID replaces the CCObject's number; a local failure
      // clears it.
      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      _oCC.TransactionNumber = oResponse.Transaction.TransactionID;

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Processes a CreditCardCredit for the details specified in the CCInterface
    /// </summary>
    /// <returns></returns>
    public bool CreditCardByPaymentAccountID()
    {
      // Credits the stored vault account rather than a prior transaction, so no original
      // transaction ID is sent.
      if (!CredentialsExist())
      {
        return false;
      }

      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Card card = new garbeRia.ElementAPI.Card();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.PaymentAccount paymentAccount = new garbeRia.ElementAPI.PaymentAccount();
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[1];
      garbeRia.ElementAPI.Response oResponse = null;

      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      transaction_.TransactionAmount = String.Format("{0:0.00}", _oCC.Amount);
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      terminal.CardholderPresentCode = garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent;
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = garbeRia.ElementAPI.MotoECICode.MailOrder;
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;

      paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;

      extendedParameters[0] = new garbeRia.ElementAPI.ExtendedParameters();
      extendedParameters[0].Key = "PaymentAccount";
      extendedParameters[0].Value = paymentAccount;

      try
      {
        // The card object is empty; the PaymentAccount parameter names the account to credit.
        oResponse = transaction.CreditCardCredit(credentials, application, terminal, card, transaction_, extendedParameters);
      }
      catch (Exception e)
      {
        oResponse = new garbeRia.ElementAPI.Response();
        oResponse.Transaction = new garbeRia.ElementAPI.Transaction();
        oResponse.ExpressResponseCode = "99";
        oResponse.ExpressResponseMessage = e.Message;
        oResponse.Transaction.TransactionID = "";
      }


      _oCC.SetResults(Convert.ToInt32(oResponse.ExpressResponseCode), oResponse.ExpressResponseMessage);
      _oCC.TransactionNumber = oResponse.Transaction.TransactionID;

      Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CreditCardCredit", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));

      return (Convert.ToInt32(oResponse.ExpressResponseCode) == 0);
    }

    /// <summary>
    /// Crediting an unknown card is not supported; sets the results accordingly
    /// </summary>
    /// <returns></returns>
    public bool CreditCardNoAccount()
    {
      // Always fails with code 99 and clears the transaction number; no service is contacted.
      _oCC.SetResults(99, "Crediting an unknown card is not supported by this vault.");
      _oCC.TransactionNumber = "";
      return false;
    }

    /// <summary>
    /// Reverses a charge by returning or voiding the transaction specified in the CCInterface
    /// </summary>
    /// <returns></returns>
    public bool ReverseCharge()
    {
      // Returns the result of CreditCardByTransactionID, so reversing a charge voids or returns
      // exactly as a refund would.
      return CreditCardByTransactionID();
    }

    /// <summary>
    /// Performs a reversal on a sale. Called when the sale fails due to a communication error
    /// This function should not return anything as no codes actually returned from the function
    /// </summary>
    private void CommunicationReversal()
    {
      // Best-effort system reversal after a sale threw before returning; it reads only CCObject
      // data and never writes results back.
      garbeRia.ElementAPI.Express transaction = new garbeRia.ElementAPI.Express();
      garbeRia.ElementAPI.Credentials credentials = GetTransCredentials();
      garbeRia.ElementAPI.Application application = GetTransApplication();
      garbeRia.ElementAPI.Terminal terminal = new garbeRia.ElementAPI.Terminal();
      garbeRia.ElementAPI.Card card = new garbeRia.ElementAPI.Card();
      garbeRia.ElementAPI.Transaction transaction_ = new garbeRia.ElementAPI.Transaction();
      garbeRia.ElementAPI.PaymentAccount paymentAccount = new garbeRia.ElementAPI.PaymentAccount();
      garbeRia.ElementAPI.ExtendedParameters[] extendedParameters = null;
      garbeRia.ElementAPI.Response oResponse = null;

      if (this._oCC.Tag == null)
      {
        this._oCC.Tag = new ElementAdditionalData(this._oCC.ReferenceNumber, this._oCC.ReferenceNumber);
      }

      transaction.Url = _urls.TransactionURL;

      // SystemReversal marks this as a reversal raised by the system after a communication
      // failure.
      transaction_.ReversalType = garbeRia.ElementAPI.ReversalType.SystemReversal; // for a communications failure
      transaction_.TransactionAmount = String.Format("{0:0.00}", this._oCC.Amount);
      transaction_.ReferenceNumber = ((ElementAdditionalData)this._oCC.Tag).ReferenceNumber;
      transaction_.TicketNumber = ((ElementAdditionalData)this._oCC.Tag).TicketNumber;
      transaction_.MarketCode = garbeRia.ElementAPI.MarketCode.CardNotPresentECommerce;
      transaction_.RecurringFlag = this._oCC.RecurringTransaction == true ? garbeRia.ElementAPI.BooleanType.True : garbeRia.ElementAPI.BooleanType.False;
      // The duplicate check is left enabled here, whatever the CCObject's DisableDupCheck holds.
      transaction_.DuplicateCheckDisableFlag = garbeRia.ElementAPI.BooleanType.False;

      terminal.TerminalID = _sTerminalID;
      terminal.CardPresentCode = garbeRia.ElementAPI.CardPresentCode.NotPresent;
      terminal.CardholderPresentCode = garbeRia.ElementAPI.CardholderPresentCode.CardholderNotPresent;
      terminal.CardInputCode = garbeRia.ElementAPI.CardInputCode.KeyedNoAuthentication;
      terminal.CVVPresenceCode = garbeRia.ElementAPI.CVVPresenceCode.NotProvided;
      terminal.TerminalCapabilityCode = garbeRia.ElementAPI.TerminalCapabilityCode.ManualNoTerminal;
      terminal.TerminalEnvironmentCode = garbeRia.ElementAPI.TerminalEnvironmentCode.RecurringTransaction;
      terminal.MotoECICode = garbeRia.ElementAPI.MotoECICode.MailOrder;
      terminal.TerminalType = garbeRia.ElementAPI.TerminalType.VirtualTerminalManualKeyEntry;

      // Both branches send a one-slot array; without a PaymentAccountID the slot stays null
      // instead of being omitted.
      if (this._oCC.PaymentAccountID.Length > 0)
      {
        // have to have an extended parameter when payment account is being used
        extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[1];
        paymentAccount.PaymentAccountID = _oCC.PaymentAccountID;
        extendedParameters[0] = new garbeRia.ElementAPI.ExtendedParameters();
        extendedParameters[0].Key = "PaymentAccount";
        extendedParameters[0].Value = paymentAccount;
      }
      else
      {
        // extended parameters is required...cannot set to null
        extendedParameters = new garbeRia.ElementAPI.ExtendedParameters[1];
      }

      if (_oCC.ChargeAccountTypeID == (int)enmChargeAccountType.CHECKING || _oCC.ChargeAccountTypeID == (int)enmChargeAccountType.SAVINGS)
      {
        try
        {
          // Exceptions are swallowed, and the caller replaces its own response with code 99
          // whether or not this reversal succeeded.
          oResponse = transaction.CheckReversal(credentials, application, terminal, transaction_, extendedParameters);
          Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CheckReversal", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
        }
        catch (Exception)
        {
          // do nothing...this is a communication reversal and any error handling will be done in the final transaction call
        }
      }
      else
      {
        try
        {
          // Card reversals send an empty card object and rely on the transaction data and any
          // PaymentAccount parameter.
          oResponse = transaction.CreditCardReversal(credentials, application, terminal, card, transaction_, extendedParameters);
          Utils.WriteToEventLog(ElementUtils.GetEventLogMessage("CreditCardReversal", oResponse.ExpressResponseCode, oResponse.Transaction.TransactionID, "N/A"));
        }
        catch (Exception)
        {
          // do nothing...this is a communication reversal and any error handling will be done in the final transaction call
        }
      }

      // we do not set the CCObject up with this information on purpose. It is not our regular response on purpose. 

    }

    /// <summary>
    /// Checks to see if the credentials are empty
    /// </summary>
    private bool CredentialsExist()
    {
      // All four settings are required, the terminal ID included; only exact empty strings fail
      // here.
      if (_sAccountID == "" || _sAccountToken == "" || _sAcceptorID == "" || _sTerminalID == "")
      {
        // A failed check leaves code 99 and an empty transaction number on the CCObject, so
        // callers can return false without further setup.
        _oCC.SetResults(99, "Settings are missing for the WorldPay vault.");
        _oCC.TransactionNumber = "";
        return false;
      }
      return true;
    }

    #region private helper functions

    /// <summary>
    /// Gets the credentials to be used for transaction hosts
    /// </summary>
    /// <returns></returns>
    private garbeRia.ElementAPI.Credentials GetTransCredentials()
    {
      // Each of the three service families has its own Credentials type; all three helpers fill
      // them from the same settings.
      garbeRia.ElementAPI.Credentials credentials = new garbeRia.ElementAPI.Credentials();

      // Values are trimmed, so spaces saved around settings are not sent to the service.
      credentials.AccountID = _sAccountID.Trim();
      credentials.AccountToken = _sAccountToken.Trim();
      credentials.AcceptorID = _sAcceptorID.Trim();

      return credentials;
    }

    /// <summary>
    /// Gets the application details to be used for transaction hosts
    /// </summary>
    /// <returns></returns>
    private garbeRia.ElementAPI.Application GetTransApplication()
    {
      // Same identifying values as the services and reporting variants, built for the transaction
      // client's type.
      garbeRia.ElementAPI.Application application = new garbeRia.ElementAPI.Application();

      application.ApplicationID = APPLICATION_ID;
      application.ApplicationName = APPLICATION_NAME;
      application.ApplicationVersion = APPLICATION_VERSION;

      return application;
    }

    /// <summary>
    /// Gets the credentials to be used for service hosts
    /// </summary>
    /// <returns></returns>
    private garbeRia.ElementServicesAPI.Credentials GetServiceCredentials()
    {
      // Credentials for the vault account calls; same trimmed values as the transaction variant.
      garbeRia.ElementServicesAPI.Credentials credentials = new garbeRia.ElementServicesAPI.Credentials();

      credentials.AccountID = _sAccountID.Trim();
      credentials.AccountToken = _sAccountToken.Trim();
      credentials.AcceptorID = _sAcceptorID.Trim();

      return credentials;
    }

    /// <summary>
    /// Gets the application details to be used for service hosts
    /// </summary>
    /// <returns></returns>
    private garbeRia.ElementServicesAPI.Application GetServiceApplication()
    {
      // Application block for vault account calls, carrying the same ID, name and version.
      garbeRia.ElementServicesAPI.Application application = new garbeRia.ElementServicesAPI.Application();

      application.ApplicationID = APPLICATION_ID;
      application.ApplicationName = APPLICATION_NAME;
      application.ApplicationVersion = APPLICATION_VERSION;

      return application;
    }

    /// <summary>
    /// Gets the credentials to be used for reporting hosts
    /// </summary>
    /// <returns></returns>
    private garbeRia.ElementReportingAPI.Credentials GetReportingCredentials()
    {
      // Credentials for the reporting transaction queries; same trimmed values as the other two
      // variants.
      garbeRia.ElementReportingAPI.Credentials credentials = new garbeRia.ElementReportingAPI.Credentials();

      credentials.AccountID = _sAccountID.Trim();
      credentials.AccountToken = _sAccountToken.Trim();
      credentials.AcceptorID = _sAcceptorID.Trim();

      return credentials;
    }

    /// <summary>
    /// Gets the application details to be used for reporting hosts
    /// </summary>
    /// <returns></returns>
    private garbeRia.ElementReportingAPI.Application GetReportingApplication()
    {
      // Application block for reporting queries, carrying the same ID, name and version.
      garbeRia.ElementReportingAPI.Application application = new garbeRia.ElementReportingAPI.Application();

      application.ApplicationID = APPLICATION_ID;
      application.ApplicationName = APPLICATION_NAME;
      application.ApplicationVersion = APPLICATION_VERSION;


      return application;
    }


    #endregion

    #endregion
    }//end class
}//end namespace
