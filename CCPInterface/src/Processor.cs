/*
 * Routes card and ACH payment requests to one vault implementation chosen at construction. The
 * constructor builds a CCObject, then creates the matching IVaultSystem around it and the optional
 * parent window; callers fill oCC before invoking an operation. Each operation except ShowSettings
 * first loads the company's settings through the vault, then runs the vault call. ProcessCard also
 * draws a new reference number from a database counter, dispatches by transaction type and the
 * identifiers present, and records the path taken in oCC.ChargeType.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DG.DB;

namespace CCPInterface
{
    /// <summary>
    /// Main Class to process with credit cards
    /// </summary>
    public class Processor
    {

        /// <summary>
        /// Enum holding possible Vault types
        /// </summary>
        public enum enmVaultSystems
        {
            /// <summary>
            /// GetVaultSystem throws for NotSet, and also for any value without a case there, such
            /// as an integer cast to this enum.
            /// </summary>
            NotSet = 0,
            Element = 1,
            ReferenceOnly = 5,
            Sage = 6
        }

        /// <summary>
        /// Stays null when the two-argument constructor is used; it is passed to the vault
        /// implementation when that is constructed.
        /// </summary>
        private IWin32Window _frmParent = null;

        /// <summary>
        /// Property to store CCObject parameters
        /// </summary>
        public CCObject oCC { get; private set; }

        /// <summary>
        /// Property to store the IVaultSystem interface - allows for diff implementations
        /// </summary>
        private IVaultSystem oVS { get; set; }

        /// <summary>
        /// Property to store the CompanyID value. 
        /// </summary>
        private string _sCompanyID { get; set; }

        /// <summary>
        /// Constructor with no point:  Don't use this!
        /// </summary>
        /// <param name="enmVS"></param>		
        public Processor(enmVaultSystems enmVS, string companyid)
            : this(enmVS, companyid, null)
        {

        }

        /// <summary>
        /// Constructor with point (for popup forms):  OK to use this
        /// </summary>
        /// <param name="enmVS"></param>
        public Processor(enmVaultSystems enmVS, string companyid, IWin32Window frm)
        {
            // oCC and _frmParent must be assigned before GetVaultSystem runs, because it passes
            // both into the vault implementation's constructor.
            this.oCC = new CCObject();
            this._frmParent = frm;

            this.oVS = GetVaultSystem(enmVS);
            // The company ID is not needed to build the vault; it is read later by each
            // operation's GetSettings or ShowSettings call.
            this._sCompanyID = companyid;
        }

        /// <summary>
        /// Create the implementing vault
        /// </summary>
        /// <param name="vaultType"></param>
        /// <returns></returns>
        private IVaultSystem GetVaultSystem(enmVaultSystems vaultType)
        {
            // NotSet throws with its own message here, while values with no case below throw from
            // the default branch instead.
            if (vaultType == enmVaultSystems.NotSet)
                throw new ApplicationException("Vault System was not set.");

            IVaultSystem o = null;

            switch (vaultType)
            {
                case enmVaultSystems.Element:
                    o = new Element(this.oCC, this._frmParent);
                    break;

                case enmVaultSystems.ReferenceOnly:
                    o = new ReferenceVault(this.oCC, this._frmParent);
                    break;

                case enmVaultSystems.Sage:
                    o = new Sage(this.oCC, this._frmParent);
                    break;

                default:
                    throw new ApplicationException("Vault system unspecified.");
            }

            return o;
        }

        /// <summary>
        /// Show the Settings form 
        /// </summary>
        /// <returns></returns>
        public bool ShowSettings()
		{
			// Unlike the other operations, no GetSettings call comes first; the company ID goes
			// straight to the vault.
			return this.oVS.ShowSettings(this._sCompanyID);
		}

		/// <summary>
		/// Enter card data in Vault
        /// </summary>
        /// <returns></returns>
		public bool EnterCard()
		{
			// Settings are loaded for the company before every vault operation, not once at
			// construction.
			this.oVS.GetSettings(this._sCompanyID);			
			return this.oVS.EnterCard();
		}

		/// <summary>
		/// Update credit card data in Vault
		/// </summary>
		/// <returns></returns>
		public bool UpdateCardData()
		{
            this.oVS.GetSettings(this._sCompanyID);			
			return this.oVS.UpdateCardData();
		}

		/// <summary>
		/// Delete a card from the Vault
		/// </summary>
		/// <returns></returns>
		public bool DeleteCard()
		{
            this.oVS.GetSettings(this._sCompanyID);			
			return this.oVS.DeleteCard();
		}

		/// <summary>
		/// Get Card Data
		/// </summary>
		/// <returns></returns>
		public bool GetCardData()
		{
            this.oVS.GetSettings(this._sCompanyID);			
			return this.oVS.GetCardData();
		}

		/// <summary>
		/// Show the full card number
		/// </summary>
		public void ShowFullCardNumber()
		{
            this.oVS.GetSettings(this._sCompanyID);			
			this.oVS.ShowFullCardNumber();
		}

		/// <summary>
		/// Process a credit card
		/// </summary>
		/// <returns></returns>
        public bool ProcessCard()
        {
            bool isCCC = false;
            // Settings load before the reference number is drawn and before any vault call is
            // made.
            this.oVS.GetSettings(this._sCompanyID);

            // A fresh reference number is taken from the counter on every call, even when the
            // transaction type then proves unsupported and an exception follows.
            this.oCC.ReferenceNumber = DG.DB.Utils.Core.GetCounter("ARChargeAccountTransactionReferences", "ReferenceNumber").ToString();

            switch (this.oCC.TransType)
            {
                case enmTransType.CreditCardSale:
                    // A sale goes by the earlier transaction only when a transaction number exists
                    // and DelayedAuthorization is true; a number with DelayedAuthorization false
                    // falls through to the payment account or no-account path.
                    if (!string.IsNullOrEmpty(this.oCC.TransactionNumber) && this.oCC.DelayedAuthorization == true)
                    {
                        isCCC = this.oVS.ProcessCardByTransactionID();
                        // ChargeType is written after the vault call returns, so if that call
                        // throws it keeps its previous value; IsACHType picks the ACH member, e.g.
                        // eProcessCardByTransactionID 1 becomes eProcessACHByTransactionID 10.
                        this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eProcessACHByTransactionID : enmChargeType.eProcessCardByTransactionID;
                    }
                    else
                        if (!string.IsNullOrEmpty(this.oCC.PaymentAccountID))
                        {
                            isCCC = this.oVS.ProcessCardByPaymentAccountID();
                            this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eProcessACHByPaymentAccountID : enmChargeType.eProcessCardByPaymentAccountID;
                        }
                        else
                        {
                            isCCC = this.oVS.ProcessCardNoAccount();
                            this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eProcessACHNoAccount : enmChargeType.eProcessCardNoAccount;
                        }
                    break;

                case enmTransType.CreditCardCredit:
                    // For a credit, a non-empty transaction number alone selects the
                    // by-transaction path; DelayedAuthorization is not checked.
                    if (!string.IsNullOrEmpty(this.oCC.TransactionNumber))
                    {
                        isCCC = this.oVS.CreditCardByTransactionID();
                        this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eCreditACHByTransactionID : enmChargeType.eCreditCardByTransactionID;
                    }
                    else
                        if (!string.IsNullOrEmpty(this.oCC.PaymentAccountID))
                        {
                            isCCC = this.oVS.CreditCardByPaymentAccountID();
                            this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eCreditACHByPaymentAccountID : enmChargeType.eCreditCardByPaymentAccountID;
                        }
                        else
                        {
                            isCCC = this.oVS.CreditCardNoAccount();
                            this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eCreditACHNoAccount : enmChargeType.eCreditCardNoAccount;
                        }
                    break;

                case enmTransType.CreditCardAuthorization:
                    // Authorization has no by-transaction path, only a payment account ID or,
                    // failing that, the no-account call.
                    if (!string.IsNullOrEmpty(this.oCC.PaymentAccountID))
                    {
                        isCCC = this.oVS.AuthorizeCardByPaymentAccountID();
                        this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eAuthorizeACHByPaymentAccountID : enmChargeType.eAuthorizeCardByPaymentAccountID;
                    }
                    else
                    {
                        isCCC = this.oVS.AuthorizeCardNoAccount();
                        this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eAuthorizeACHNoAccount : enmChargeType.eAuthorizeCardNoAccount;
                    }
                    break;

                case enmTransType.CreditCardReversal:
                    // A reversal always goes to ReverseCharge, whichever identifiers are set.
                    isCCC = this.oVS.ReverseCharge();
                    this.oCC.ChargeType = this.oCC.IsACHType ? enmChargeType.eReverseACHCharge : enmChargeType.eReverseCardCharge;
                    break;

                default:
                    // ChargeType is marked unspecified before throwing, so oCC does not keep the
                    // previous operation's value; NotSet, for example, yields a message ending in
                    // 0.
                    this.oCC.ChargeType = enmChargeType.eUnspecified;
                    throw new ApplicationException("Unsupported Transaction Type: " + ((int)this.oCC.TransType).ToString());
            }
            // False comes only from the vault call itself; exceptions the vault throws are not
            // caught here.
            return isCCC;
        }
    }
}
