using System;

namespace CCPInterface
{
    /// <summary>
    /// The charge data the client hands to the Processor and the results the vault writes back.
    /// </summary>
    public class CCObject
    {
        /// <summary>
        /// Vault-specific extra data (ElementAdditionalData for the Element vault).
        /// </summary>
        public object Tag { get; set; }

        public enmTransType TransType { get; set; }
        public enmChargeType ChargeType { get; set; }
        public int ChargeAccountTypeID { get; set; }
        public bool IsACHType { get; set; }
        public bool RecurringTransaction { get; set; }
        public bool DelayedAuthorization { get; set; }
        public bool DisableDupCheck { get; set; }

        public decimal Amount { get; set; }
        public string ReferenceNumber { get; set; } = "";
        public string TransactionNumber { get; set; } = "";
        public string AuthorizationNumber { get; set; } = "";

        public string PaymentAccountID { get; set; } = "";
        public string MaskedCardNumber { get; set; } = "";
        public DateTime ExpDate { get; set; }

        public string CustomerName { get; set; } = "";
        public string NameOnAccount { get; set; } = "";
        public string Address { get; set; } = "";
        public string City { get; set; } = "";
        public string State { get; set; } = "";
        public string Zip { get; set; } = "";
        public string Phone { get; set; } = "";

        public int ResultCode { get; private set; }
        public string ResultMessage { get; private set; } = "";

        /// <summary>
        /// Records the outcome of the last vault call (0 is success).
        /// </summary>
        public void SetResults(int iResultCode, string sResultMessage)
        {
            ResultCode = iResultCode;
            ResultMessage = sResultMessage;
        }
    }
}
