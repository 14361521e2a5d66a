/*
 * Runs one vault operation from the command line. It opens the database connection, builds a
 * Processor for the named vault and company, fills that Processor's CCObject from Property=Value
 * arguments, then acts on the operation word. The four payment operations set TransType and all
 * call ProcessCard. The outcome is read back from the same CCObject.
 */
using System;
using System.Windows.Forms;

namespace CCPInterface
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// The client's part: open the company database, create the Processor for a vault and run one
			// operation on the charge data given as Name=Value pairs (CCObject properties).
			if (args.Length < 3)
			{
				Console.WriteLine("CCPInterface <Element|ReferenceOnly|Sage> <CompanyID> <settings|store|update|delete|read|charge|authorize|credit|reverse> [Property=Value ...]");
				return;
			}
			DG.DB.Connection.OpenConnection();
			// The vault name is parsed ignoring case, so "element" selects Element.
			Processor oProcessor = new Processor((Processor.enmVaultSystems)Enum.Parse(typeof(Processor.enmVaultSystems), args[0], true), args[1]);
			CCObject oCC = oProcessor.oCC;
			for (int i = 3; i < args.Length; i++)
			{
				// Splitting into at most two parts keeps any later '=' in the value: "Address=A=B"
				// sets Address to "A=B".
				string[] a = args[i].Split(new char[] { '=' }, 2);
				System.Reflection.PropertyInfo pi = typeof(CCObject).GetProperty(a[0]);
				// Enum values are parsed by name, ignoring case. Other values are converted with
				// the invariant culture, so Amount=12.50 reads the same on every locale.
				pi.SetValue(oCC, pi.PropertyType.IsEnum ? Enum.Parse(pi.PropertyType, a[1], true) : Convert.ChangeType(a[1], pi.PropertyType, System.Globalization.CultureInfo.InvariantCulture), null);
			}

			bool bOK;
			// The operation word is lowercased first, so "Charge" and "charge" both match.
			switch (args[2].ToLower())
			{
				case "settings": bOK = oProcessor.ShowSettings(); break;
				case "store": bOK = oProcessor.EnterCard(); break;
				case "update": bOK = oProcessor.UpdateCardData(); break;
				case "delete": bOK = oProcessor.DeleteCard(); break;
				case "read": bOK = oProcessor.GetCardData(); break;
				case "charge": oCC.TransType = enmTransType.CreditCardSale; bOK = oProcessor.ProcessCard(); break;
				case "authorize": oCC.TransType = enmTransType.CreditCardAuthorization; bOK = oProcessor.ProcessCard(); break;
				case "credit": oCC.TransType = enmTransType.CreditCardCredit; bOK = oProcessor.ProcessCard(); break;
				case "reverse": oCC.TransType = enmTransType.CreditCardReversal; bOK = oProcessor.ProcessCard(); break;
				default: Console.WriteLine("Unknown operation " + args[2]); return;
			}
			Console.WriteLine((bOK ? "OK" : "FAILED") + "  Result " + oCC.ResultCode + ": " + oCC.ResultMessage);
			// ExpDate prints as year and month only, for example 2030-07.
			Console.WriteLine("PaymentAccountID=" + oCC.PaymentAccountID + " MaskedCardNumber=" + oCC.MaskedCardNumber + " ChargeAccountTypeID=" + oCC.ChargeAccountTypeID
				+ " ExpDate=" + oCC.ExpDate.ToString("yyyy-MM") + " ReferenceNumber=" + oCC.ReferenceNumber + " TransactionNumber=" + oCC.TransactionNumber + " AuthorizationNumber=" + oCC.AuthorizationNumber);
		}
	}
}
