using System;
using System.Data;
using System.Windows.Forms;

namespace CCPInterface
{
    /// <summary>
    /// The Sage vault: ACH (e-check) payments through the Sage Vault ACH transaction service
    /// (garbeRia.SageVaultACHTrans). The client has only the PPD sale and credit calls, so a bank
    /// account is charged or credited as entered (ACHInfo); storing, authorizing and reversing are
    /// refused.
    /// </summary>
    internal class Sage : IVaultSystem
    {
        private const string SERVICE_NAME = "Sage";

        private CCObject _oCC;
        private IWin32Window _frmParent;

        private string _sMerchantID = "";
        private string _sMerchantKey = "";

        public Sage(CCObject oCC, IWin32Window frm)
        {
            _oCC = oCC;
            _frmParent = frm;
        }

        #region settings

        /// <summary>
        /// Reads the merchant ID and key (kept encrypted) from the company registry values.
        /// </summary>
        public void GetSettings(string sCompanyID)
        {
            DG.DB.Results res = null;
            _sMerchantID = "";
            _sMerchantKey = "";
            try
            {
                DG.DB.SQLString SQL = new DG.DB.SQLString();
                SQL.Append("SELECT [Name], [Value] FROM CoSystem..CoCompanyRegValues WHERE [Name] IN ([@MID], [@MKey])");
                SQL.addString("@MID", sCompanyID + "_SageMerchantID");
                SQL.addString("@MKey", sCompanyID + "_SageMerchantKey");
                if (DG.DB.Connection.ExecuteSQLStringWithRs(SQL, out res) == true)
                {
                    while (res.HasMoreRecords())
                    {
                        string sValue = res.NZFieldValueString("Value");
                        if (res.NZFieldValueString("Name").ToLower() == (sCompanyID + "_SageMerchantID").ToLower())
                            _sMerchantID = sValue;
                        else if (sValue.Length > 0)
                            _sMerchantKey = Utils.SimpleCrypt(1, sValue, Utils.Keyencrypt, false);
                        res.MoveNext();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(_frmParent, "Error retreiving Sage settings.  Error: " + ex.Message);
            }
            finally
            {
                if (res != null) DG.DB.Connection.CloseResults(res);
            }
        }

        public bool ShowSettings(string sCompanyID)
        {
            GetSettings(sCompanyID);
            SageSettings frmSettings = new SageSettings(_sMerchantID, _sMerchantKey);
            frmSettings.ShowDialog(_frmParent);
            bool bRetVal = frmSettings.DialogResult == DialogResult.OK;
            if (bRetVal)
            {
                _sMerchantID = frmSettings.txtMerchantID.Text;
                _sMerchantKey = frmSettings.txtMerchantKey.Text;
                try
                {
                    DG.DB.SQLString SQL = new DG.DB.SQLString();
                    SQL.Append(Utils.SetRegValue(sCompanyID + "_SageMerchantID", _sMerchantID, sCompanyID) + "\r\n");
                    SQL.Append(Utils.SetRegValue(sCompanyID + "_SageMerchantKey", Utils.SimpleCrypt(1, _sMerchantKey, Utils.Keyencrypt, true), sCompanyID) + "\r\n");
                    DG.DB.Connection.ExecuteSQLString(SQL);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(_frmParent, "Error inserting Sage settings. Error: " + ex.Message);
                }
            }
            frmSettings.Dispose();
            return bRetVal;
        }

        private bool CredentialsExist()
        {
            if (_sMerchantID == "" || _sMerchantKey == "")
            {
                _oCC.SetResults(99, "Settings are missing for the Sage vault.");
                _oCC.TransactionNumber = "";
                return false;
            }
            return true;
        }

        #endregion

        #region ACH sale and credit

        public bool ProcessCardNoAccount()
        {
            return RunACH(false);
        }

        public bool CreditCardNoAccount()
        {
            return RunACH(true);
        }

        /// <summary>
        /// Asks for the bank account, then sends a PPD sale (or credit) for the CCObject's amount.
        /// </summary>
        private bool RunACH(bool bCredit)
        {
            if (!CredentialsExist())
            {
                return false;
            }

            ACHInfo frmACH = new ACHInfo();
            frmACH.ShowDialog(_frmParent);
            if (frmACH.DialogResult != DialogResult.OK)
            {
                return false;
            }
            string sAccount = frmACH.txtAccountNumber.Text;
            string sRouting = frmACH.txtRoutingNumber.Text;
            bool bChecking = frmACH.optChecking.Checked;
            frmACH.Dispose();

            garbeRia.SageVaultACHTrans.VaultACHTrans ws = new garbeRia.SageVaultACHTrans.VaultACHTrans();
            string sCall = bCredit ? "VIRTUAL_CHECK_PPD_CREDIT" : "VIRTUAL_CHECK_PPD_SALE";
            string sCode = "99", sMessage, sReference = "";
            bool bApproved = false;
            try
            {
                string sAddress = _oCC.Address.Replace("\r", " ").Replace("\n", " ");
                string sAmount = String.Format("{0:0.00}", _oCC.Amount);
                DataSet ds = bCredit
                    ? ws.VIRTUAL_CHECK_PPD_CREDIT(_sMerchantID, _sMerchantKey, _oCC.NameOnAccount, sAddress, _oCC.City, _oCC.State, _oCC.Zip, ElementUtils.FormatPhone(_oCC.Phone), sRouting, sAccount, bChecking ? "DDA" : "SAV", sAmount, _oCC.ReferenceNumber)
                    : ws.VIRTUAL_CHECK_PPD_SALE(_sMerchantID, _sMerchantKey, _oCC.NameOnAccount, sAddress, _oCC.City, _oCC.State, _oCC.Zip, ElementUtils.FormatPhone(_oCC.Phone), sRouting, sAccount, bChecking ? "DDA" : "SAV", sAmount, _oCC.ReferenceNumber);
                DataRow row = ds.Tables[0].Rows[0];
                bApproved = Convert.ToString(row["APPROVAL_INDICATOR"]) == "A";
                sCode = Convert.ToString(row["CODE"]);
                sMessage = Convert.ToString(row["MESSAGE"]);
                sReference = Convert.ToString(row["REFERENCE"]);
            }
            catch (Exception e)
            {
                sMessage = e.Message;
            }

            _oCC.SetResults(bApproved ? 0 : 99, sMessage);
            _oCC.TransactionNumber = bApproved ? sReference : "";
            if (bApproved)
            {
                _oCC.MaskedCardNumber = "x" + (sAccount.Length > 4 ? sAccount.Substring(sAccount.Length - 4) : sAccount);
                _oCC.ChargeAccountTypeID = bChecking ? (int)enmChargeAccountType.CHECKING : (int)enmChargeAccountType.SAVINGS;
                _oCC.ExpDate = DateTime.Now;
            }

            Utils.WriteToEventLog("Vault system:  " + SERVICE_NAME + "\r\nAPI Call: " + sCall + "\r\nResponseCode: " + sCode + "\r\nReference: " + sReference);
            return bApproved;
        }

        #endregion

        #region refused operations

        private bool Refuse(string sWhat)
        {
            _oCC.SetResults(99, sWhat + " is not supported by the Sage vault.");
            _oCC.TransactionNumber = "";
            return false;
        }

        public bool EnterCard() { return Refuse("Storing an account"); }
        public bool UpdateCardData() { return Refuse("Updating an account"); }
        public bool DeleteCard() { return Refuse("Deleting an account"); }
        public bool GetCardData() { return Refuse("Reading an account"); }
        public bool ProcessCardByPaymentAccountID() { return Refuse("Charging a stored account"); }
        public bool ProcessCardByTransactionID() { return Refuse("Completing an authorization"); }
        public bool AuthorizeCardByPaymentAccountID() { return Refuse("Authorizing a charge"); }
        public bool AuthorizeCardNoAccount() { return Refuse("Authorizing a charge"); }
        public bool CreditCardByPaymentAccountID() { return Refuse("Crediting a stored account"); }
        public bool CreditCardByTransactionID() { return Refuse("Crediting a transaction"); }
        public bool ReverseCharge() { return Refuse("Reversing a charge"); }

        public void ShowFullCardNumber()
        {
            MessageBox.Show(_frmParent, "Vault processor does not support showing full card number.", SERVICE_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion
    }
}
