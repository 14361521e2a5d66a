/*
 * Names the vault path ProcessCard took, recorded in CCObject.ChargeType. Each ACH member equals
 * its card counterpart plus 9, e.g. eReverseCardCharge 8 and eReverseACHCharge 17. eUnspecified
 * (-1) marks an unsupported transaction type.
 */
using System;

namespace CCPInterface
{
	/// <summary>
	/// Enum holding possible charge event types
	/// </summary>
    public enum enmChargeType
    {
        eUnspecified = -1,
        eProcessCardByPaymentAccountID = 0,
        eProcessCardByTransactionID = 1,
        eProcessCardNoAccount = 2,
        eAuthorizeCardByPaymentAccountID = 3,
        eAuthorizeCardNoAccount = 4,
        eCreditCardByPaymentAccountID = 5,
        eCreditCardByTransactionID = 6,
        eCreditCardNoAccount = 7,
        eReverseCardCharge = 8,
        eProcessACHByPaymentAccountID = 9,
        eProcessACHByTransactionID = 10,
        eProcessACHNoAccount = 11,
        eAuthorizeACHByPaymentAccountID = 12,
        eAuthorizeACHNoAccount = 13,
        eCreditACHByPaymentAccountID = 14,
        eCreditACHByTransactionID = 15,
        eCreditACHNoAccount = 16,
        eReverseACHCharge = 17
	}
}
