using System;

namespace CCPInterface
{
	internal static class ElementUtils
	{
		private static string CCService = "Worldpay";

		/// <summary>
		/// Format passed phone string for Element
		/// </summary>
		/// <param name="sPhone"></param>
		internal static string FormatPhone(string sPhone)
		{
			// Keep only numbers
			sPhone = sPhone.Replace("(", "").Replace(")", "").Replace("-", "").Replace(".", "").Replace(" ", "");

			// The length check keeps Substring from throwing on an empty string. A leading 1 is
			// dropped, e.g. "1(555)123-4567" becomes "5551234567".
			if (sPhone.Length > 0 && sPhone.Substring(0, 1) == "1")
			{
				sPhone = sPhone.Substring(1);
			}

            // Math.Min keeps Substring in range, so the result is at most 20 characters. Only the
            // five stripped characters are removed and any others remain.
            return sPhone.Substring(0, Math.Min(20, sPhone.Length));
		}

		/// <summary>
		/// The Event Log message to be written after an ElementPS API call
		/// </summary>
		/// <param name="sAPICall"></param>
		/// <param name="sResponseCode"></param>
		/// <param name="sTransactionID"></param>
		/// <param name="sServicesID"></param>
		/// <returns></returns>
		internal static string GetEventLogMessage(string sAPICall, string sResponseCode, string sTransactionID, string sServicesID)
		{
            try
            {
                // Null arguments concatenate as empty text, so missing values still produce a
                // message.
                return "Vault system:  " + CCService
                    + "\r\nAPI Call: " + sAPICall
                    + "\r\nResponseCode: " + sResponseCode
                    + "\r\nTransactionID: " + sTransactionID
                    + "\r\nServicesID: " + sServicesID;
            }
            catch
            {
                return "Could not create EventLog message for ElementPS transaction.";
            }
		}
		
        /// <summary>
		/// Return the enumerated _enmChargeAccountType given the card brand name
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal static enmChargeAccountType GetChargeMethodTypeID(string s)
		{
			enmChargeAccountType o = enmChargeAccountType.NOTSET;

			// The match is exact apart from case, so extra spaces or other spellings give NOTSET.
			// A null brand throws here.
			switch (s.ToLower())
			{
				case "visa":
					o = enmChargeAccountType.VISA;
					break;

				case "mastercard":
					o = enmChargeAccountType.MASTERCARD;
					break;

				case "amex":
					o = enmChargeAccountType.AMERICANEXPRESS;
					break;

				case "discover":
					o = enmChargeAccountType.DISCOVER;
					break;

				case "diners club":
					o = enmChargeAccountType.DINERSCLUB;
					break;

				case "jcb":
					o = enmChargeAccountType.JCB;
					break;

				default:
					o = enmChargeAccountType.NOTSET;
					break;
			}
            return (o);
		}


		/// <summary>
		/// Return the Element ccType value given the enumerated _enmChargeAccountType
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		internal static string GetChargeMethodTypeName(enmChargeAccountType t)
		{
			// This is the reverse of GetChargeMethodTypeID, and each name must equal one of its
			// cases ignoring case to round-trip. NOTSET, CHECKING and SAVINGS give an empty
			// string.
			string o = "";

			switch (t)
			{
				case enmChargeAccountType.VISA:
					o = "Visa";
					break;

				case enmChargeAccountType.MASTERCARD:
					o = "Mastercard";
					break;

				case enmChargeAccountType.AMERICANEXPRESS:
					o = "Amex";
					break;

				case enmChargeAccountType.DISCOVER:
                    o = "Discover";
					break;

				case enmChargeAccountType.DINERSCLUB:
                    o = "Diners Club";
					break;

				case enmChargeAccountType.JCB:
					o = "JCB";
					break;

				default:
					o = "";
					break;

			}
			return (o);
		}

        /// <summary>
        /// Get the cfoCoPaymentAccountType based on the current selection.  
        /// </summary>
        internal static int GetPaymentAccountTypeID(string PaymentAccountType, string PaymentBrand)
        {
            // This accepts the numeric code or the name, trimmed and in any case: 0/credit,
            // 1/checking, 2/savings. For credit the brand decides, so an unknown brand gives 0
            // just like an unknown type, and JCB gives -1.
            if (PaymentAccountType.Trim() == "0" || (PaymentAccountType.Trim().ToLower() == "credit"))
            {
                return (int)ElementUtils.GetChargeMethodTypeID(PaymentBrand);
            }
            else if (PaymentAccountType.Trim() == "2" || (PaymentAccountType.Trim().ToLower() == "savings"))
            {
                return (int)enmChargeAccountType.SAVINGS;
            }
            else if (PaymentAccountType.Trim() == "1" || (PaymentAccountType.Trim().ToLower() == "checking"))
            {
                return (int)enmChargeAccountType.CHECKING;
            }
            else
            {
                return 0;
            }
        }
	}

}
