using System.Windows.Forms;

namespace CCPInterface
{
    /// <summary>
    /// The reference-only vault: no processor stands behind it. The client keeps only its own
    /// reference to the account (what the CCObject carries); nothing is charged, authorized or
    /// credited through it, so those operations are refused.
    /// </summary>
    internal class ReferenceVault : IVaultSystem
    {
        private const string SERVICE_NAME = "Reference only";
        private CCObject _oCC;
        private IWin32Window _frmParent;

        public ReferenceVault(CCObject oCC, IWin32Window frm)
        {
            _oCC = oCC;
            _frmParent = frm;
        }

        public bool ShowSettings(string sCompanyID)
        {
            MessageBox.Show(_frmParent, "The reference-only vault has no settings.", SERVICE_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        public void GetSettings(string sCompanyID)
        {
        }

        // The account stays a reference held by the client: saved, changed and read as it stands.
        public bool EnterCard() { return Done(); }
        public bool UpdateCardData() { return Done(); }
        public bool GetCardData() { return Done(); }

        public bool DeleteCard()
        {
            _oCC.PaymentAccountID = "";
            _oCC.MaskedCardNumber = "";
            return Done();
        }

        public void ShowFullCardNumber()
        {
            MessageBox.Show(_frmParent, "Vault processor does not support showing full card number.", SERVICE_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public bool ProcessCardByPaymentAccountID() { return Refuse(); }
        public bool ProcessCardByTransactionID() { return Refuse(); }
        public bool ProcessCardNoAccount() { return Refuse(); }
        public bool AuthorizeCardByPaymentAccountID() { return Refuse(); }
        public bool AuthorizeCardNoAccount() { return Refuse(); }
        public bool CreditCardByPaymentAccountID() { return Refuse(); }
        public bool CreditCardByTransactionID() { return Refuse(); }
        public bool CreditCardNoAccount() { return Refuse(); }
        public bool ReverseCharge() { return Refuse(); }

        private bool Done()
        {
            _oCC.SetResults(0, "");
            return true;
        }

        private bool Refuse()
        {
            _oCC.SetResults(99, "Processing payments is not supported by the reference-only vault.");
            _oCC.TransactionNumber = "";
            return false;
        }
    }
}
