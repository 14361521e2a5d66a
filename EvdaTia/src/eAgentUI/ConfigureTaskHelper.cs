using System;
using System.Xml;

using eAgent.Controller;

using eAgent.TaskEngine;
using eAgent.TaskEngine.TaskUI;

using DG;
using DG.DB;
using DG.DB.Utils.ControlBL;
using DG.Environment;
using DG.Exceptions;
using DG.Resources;
using DG.Streams;
using DG.Utils;
using DG.Utils.UI;
using Template = DG.Text.Template;

using Ionic.Zip;

using DG.DB.Utils;

namespace EvdaTia.eAgentUI
{
	/// <summary>
	/// Summary description for ConfigureTask.
	/// </summary>
	public class ConfigureTaskHelper : IParamHelper
	{

		/// <summary>
		/// Used to create keys to use in a Javascript hashtable.
		/// </summary>
		private const string PARAMID_MARKER = "_dgfid_";

		/// <summary>
		/// Key used to encrypt and decrypt stored passwords.
		/// </summary>
		internal const string ENC_KEY = "ENCRYPTION_KEY_PLACEHOLDER";

		/// <summary>
		/// Turns what is likely an empty date representation into the correct empty date representation.
		/// </summary>
		/// <param name="dDate">A new date.</param>
		public string CoalesceDates(DateTime dDate, DateTime dDefaultDate)
		{
			// A null date comes back as an empty string so the UI shows a blank field. Any other
			// date gets the same format as ParamValueFormatDate.
			if (Basic.IsDateNull(dDate))
			{
				return "";
			}
			else
			{
				return ParamValueFormatDate(dDate);
			}
		}


		/// <summary>
		/// The client strings passed in by the UI need to be in the correct format based on the type they are expected to be.
		/// </summary>
		/// <param name="type">The type the value is supposed to be.</param>
		/// <param name="sVal">The value that was sent, as a string.</param>
		///
		/// <remarks>
		/// As long as the string is parsable, we'll make it the correct value, based on the type.
		/// </remarks>
		public object ParamValueParseType(TaskUIParamTypes type, string sVal)
		{
			switch (type)
			{
				case TaskUIParamTypes.ListID:
					return ParamValueParseString(sVal);

				case TaskUIParamTypes.Date:
					return ParamValueParseDate(sVal);

				case TaskUIParamTypes.GenericFilter:
					return ParamValueParseFilter(sVal);

				case TaskUIParamTypes.Boolean:
					return ParamValueParseBool(sVal);

				case TaskUIParamTypes.Currency:
					// Currency is parsed as a double and then cast, so an empty string gives a
					// zero currency value.
					return (currency)ParamValueParseDouble(sVal);

				case TaskUIParamTypes.Double:
				case TaskUIParamTypes.Calendar:
					return ParamValueParseDouble(sVal);

				case TaskUIParamTypes.ListNumeric:
				case TaskUIParamTypes.Integer:
					return ParamValueParseInt(sVal);

				case TaskUIParamTypes.Email:
					string emailValue = ParamValueParseString(sVal);
					// Don't validate empty emails, since they're allowed.  When saving, we'll decide if emptiness is valid.
					if (!string.IsNullOrEmpty(emailValue))
					{
						TaskUtils.FieldValidation.EmailValidate(emailValue);
					}
					return emailValue;

				case TaskUIParamTypes.Text:
					return ParamValueParseString(sVal);

				case TaskUIParamTypes.TextArea:
				case TaskUIParamTypes.ListString:
				case TaskUIParamTypes.Password:
				case TaskUIParamTypes.Folder:
					return ParamValueParseString(sVal);

				// Any type not listed above throws. A new TaskUIParamTypes member must get a case
				// here before this method can parse it.
				default:
					throw new NotSupportedException("Parameter type not supported via this interface method.");

			}
		}


		/// <summary>
		/// Builds the key used to identify a parameter on the client.
		/// </summary>
		/// <param name="param">The task parameter.</param>
		public string GetParamKey(CoVWTaskDetail param)
		{
			// Spaces in the name become underscores, so "Start Date" gives "Start_Date", followed
			// by the marker and the padded ID.
			return param.ParamName.Replace(" ", "_") + PARAMID_MARKER + StringUtils.PadLeft(param.ParamID.ToString(), 2, "00");
		}


		/// <summary>
		/// Converts a string into the correct date when given a date.
		/// </summary>
		/// <param name="sVal">A string containing a parseable date value.</param>
		/// <returns>A suitable DateTime.</returns>
		public DateTime ParamValueParseDate(string sVal)
		{
			if (!String.IsNullOrEmpty(sVal))
			{
				return CoVWTaskDetail.ConvertToDateTime(sVal);
			}
			else
			{
				return Basic.DateNull;
			}
		}


		/// <summary>
		/// Converts a string containing a numeral value into an integer.
		/// </summary>
		/// <param name="sVal">The numeric data as a string.</param>
		/// <returns>The integer value contained in the string, or 0 if the string was empty.</returns>
		public int ParamValueParseInt(string sVal)
		{
			if (!String.IsNullOrEmpty(sVal))
			{
				// Only null or empty gives 0. Non-numeric or out-of-range text makes Int32.Parse
				// throw.
				return Int32.Parse(sVal);
			}
			else
			{
				return 0;
			}
		}


		/// <summary>
		/// Converts a string containing a numeral value into a double.
		/// </summary>
		/// <param name="sVal">The numeric data as a string.</param>
		/// <returns>The Double value contained in the string, or 0.00 if the string was empty.</returns>
		public double ParamValueParseDouble(string sVal)
		{
			if (!String.IsNullOrEmpty(sVal))
			{
				// Double.Parse uses the current culture, so the decimal separator depends on the
				// server's settings.
				return Double.Parse(sVal);
			}
			else
			{
				return 0.00;
			}
		}


		/// <summary>
		/// Converts a .NET string into a bool.
		/// </summary>
		/// <param name="sVal">The bool as a string.</param>
		/// <returns>The parsed value as a bool, or false if the string was empty.</returns>
		public bool ParamValueParseBool(string sVal)
		{
			// Null or empty is false without calling ConvertToBool.
			return !String.IsNullOrEmpty(sVal) && DG.Utils.Conversion.General.ConvertToBool(sVal);
		}


		/// <summary>
		/// Works out the encrypted password to store from the value entered in the UI.
		/// </summary>
		/// <param name="sNewVal">The value entered in the UI, possibly the mask.</param>
		/// <param name="sOldEncryptedVal">The currently stored encrypted value.</param>
		/// <returns>The encrypted value to store.</returns>
		public string ParamValueParsePassword(string sNewVal, string sOldEncryptedVal)
		{
			// sNewVal must not be null, since Trim is called on it directly.
			sNewVal = sNewVal.Trim();

			// When nothing is set, we will always set
			bool noVal = false;

			// Not sure if this will ever occur (or if it should) but we always set the param the first time
			if (String.IsNullOrEmpty(sOldEncryptedVal))
			{
				noVal = true;
			}

			// An empty new value with a stored password keeps the stored password, so clearing the
			// field does not clear it.
			if(!String.IsNullOrEmpty(sNewVal))
			{
				// The old value is decrypted before any comparison so that mask text in the input
				// can be swapped back for the real characters.
				string sOldDecryptedVal = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(Common.CurrentEncType, sOldEncryptedVal, ENC_KEY, false);

				// Mask is based off of old decrypted value, which is always decryptable
				string sVisualMask = ParamValueFormatPasswordMask(sOldEncryptedVal);

				// Example: stored "abc" gives the mask "***". Submitting "***" keeps the old
				// value, and submitting "***d" stores the encryption of "abcd".
				if (sNewVal != sVisualMask)
				{
					// If a mask was used incompletely (or the new val contains the mask)
					if (!String.IsNullOrEmpty(sVisualMask) && (sNewVal.IndexOf(sVisualMask) > -1))
					{
						sNewVal = sNewVal.Replace(sVisualMask, sOldDecryptedVal);
					}

					noVal = true;
				}
			}

			// The value is re-encrypted only when nothing was stored or the input differs from the
			// mask. Otherwise the stored ciphertext is returned unchanged.
			if (noVal)
			{
				return DG.Common.Utils.Encryption.Legacy.SimpleCrypt(Common.CurrentEncType, sNewVal, ENC_KEY, true);
			}
			else
			{
				
				return sOldEncryptedVal;
			}
		}


		/// <summary>
		/// Just returns the string if not empty, otherwise returns empty.
		/// </summary>
		/// <param name="sVal">A string that may or may not be empty.</param>
		/// <returns>The string or an empty string.</returns>
		public string ParamValueParseString(string sVal)
		{
			if (!String.IsNullOrEmpty(sVal))
			{
				return sVal;
			}
			else
			{
				return "";
			}
		}


		/// <summary>
		/// Does what we eventually need to do to get the right value out of the filter UI.
		/// </summary>
		/// <param name="sVal">A filter as a string (presumable a JSON string).</param>
		/// <returns>The parsed filter.</returns>
		public string ParamValueParseFilter(string sVal)
		{
			if (!String.IsNullOrEmpty(sVal))
			{
				XmlDocument doc = CoListDialog.JSONFilterToXMLDoc(sVal);
				// The JSON filter is stored as the XML text of the converted document.
				return doc.OuterXml;
			}
			else
			{
				return "";
			}
		}


		/// <summary>
		/// Accepts a datetime and converts it to the correct string to set it to in the UI.
		/// </summary>
		/// <param name="dtVal">The DateTime that we want to convert to the right string representation of it.</param>
		/// <returns>A string representation of the date, or empty, if the date is empty.</returns>
		public string ParamValueFormatDate(DateTime dtVal)
		{
			if (Basic.IsDateNull(dtVal))
			{
				return "";
			}
			else
			{
				return DG.Common.Utils.Format.DateToStringRFC8601(dtVal);
			}
		}


		/// <summary>
		/// Returns a mask of asterisks for the UI input box.
		/// </summary>
		/// <param name="sOldEncryptedVal">the original user param value.</param>
		/// <returns>If set, a string *'s representing the password length.</returns>
		public string ParamValueFormatPasswordMask(string sOldEncryptedVal)
		{
			string pwd = "";

			if(!String.IsNullOrEmpty(sOldEncryptedVal))
			{
				pwd = DG.Common.Utils.Encryption.Legacy.SimpleCrypt(Common.CurrentEncType, sOldEncryptedVal, ENC_KEY, false);
				// The mask only reveals the length, so a 6-character password shows as "******".
				// An empty stored value gives an empty mask.
				pwd = new String('*', pwd.Length);
			}

			return pwd;
		}
	}
}
