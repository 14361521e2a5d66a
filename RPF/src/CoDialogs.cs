/*
 * Static helpers shared by entry dialogs. It provides a fixed numbering of record and code types,
 * a check and a plain-English description for short system codes, a check that a lookup's typed
 * text resolved to a record, and small helpers for focus, enabling and sign reversal. The two
 * system-code methods switch on the same enum and normalise the code the same way (trim, then
 * upper-case), so a caller can validate a code and then show its description. The control helpers
 * catch exceptions and report failure through their bool result. No state is kept between calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG;
namespace RPF
{
	public class CoDialogs
	{

		private const string ME_NAME = "CoDialogs";

		/// <summary>
		/// Values run from 1 to 108 with no gaps or repeats, and each member is given its number
		/// explicitly.
		/// </summary>
		public enum OBJECTTYPES : int
		{
			APCHECKDETAILS = 1,
			APCHECKS = 2,
			APORDERTOS = 3,
			APPAYMENTS = 4,
			APPURCHASERS = 5,
			APVENDORS = 6,
			APVOUCHERDETAILS = 7,
			APVOUCHERS = 8,
			APVOUCHERS1 = 9,
			ARCATEGORIES = 10,
			ARCUSTOMERS = 11,
			ARCOMPANIES = 12,
			ARCUSTOMERTYPES = 13,
			ARInvoices = 14,
			ARPRICELEVELS = 15,
			ARPROSPECTS = 16,
			ARRECEIPTS = 17,
			ARSALESREPS = 18,
			ARSHIPTOS = 19,
			CBACCOUNTS = 20,
			CBRECEIPTS = 21,
			CBVOIDS = 22,
			GLACCOUNTS = 23,
			GLACCOUNTTYPES = 24,
			GLDEPTS = 25,
			GLJOURNAL = 26,
			GLJOURNALDETAILS = 27,
			GLSTANDARDDETAILS = 28,
			GLSTANDARDS = 29,
			ICBARCODES = 30,
			ICBINS = 31,
			ICCATEGORIES = 32,
			ICEQUIPMENTCODES = 33,
			ICEXPENSECODES = 34,
			ICINVENTORY = 35,
			ICINVENTORYCODES = 36,
			ICITEMMATERIALS = 37,
			ICITEMPRICES = 38,
			ICITEMS = 39,
			ICITEMSUBSTITUTES = 40,
			ICITEMVENDORS = 41,
			ICJOBS = 42,
			ICWORKORDERS = 43,
			ICPICKETS = 44,
			ICREQUESTDETAILS = 45,
			ICREQUESTS = 46,
			ICSALESCODES = 47,
			ICSERVICECODES = 48,
			ICTRANSFERS = 49,
			ICWAREHOUSES = 50,
			ICPICKINGLISTS = 51,
			ICREQUESTSUNFILLED = 52,
			ICUNITS = 53,
			POOrders = 54,
			POORDERDETAILS = 55,
			PORECEIPTS = 56,
			PORECEIPTDETAILS = 57,
			POQUOTES = 58,
			PREMPLOYEES = 59,
			PRPAYMENTS = 60,
			POVOUCHERDETAILS = 61,
			PSREGISTERS = 62,
			SCACCRUALS = 63,
			SCBILLCODEEXCLUDES = 64,
			SCBILLCODEINCLUDES = 65,
			SCBILLCODES = 66,
			SCBILLINGCYCLES = 67,
			SCCALLS = 68,
			SCCALLTYPES = 69,
			SCCANCELCODES = 70,
			SCCONTRACTCODES = 71,
			SCCONTRACTDETAILS = 72,
			SCCONTRACTS = 73,
			SCEQUIPMENTS = 74,
			SCINCOMPLETECODES = 75,
			SCINTERRUPTCODES = 76,
			SCINVOICES = 77,
			SCOVERAGETABLES = 78,
			SCPRIORITIES = 79,
			SCPROBLEMCODES = 80,
			SCREPAIRCODES = 81,
			SCREPORTS = 82,
			SCRETURNEDITEMS = 83,
			SCTECHNICIANS = 84,
			SCTERRITORIES = 85,
			SHAGENTS = 86,
			SHSHIPMETHODS = 87,
			SHTAXAUTHORITIES = 88,
			SHTAXCODES = 89,
			SHTERMS = 90,
			SOINVOICES = 91,
			SOOrders = 92,
			SOORDERDETAILS = 93,
			SOORDERSUNFILLED = 94,
			POORDERSUNRECEIVED = 95,
			SOQUOTES = 96,
			SOQUOTEDETAILS = 97,
			SOPICKETS = 98,
			SOPICKINGLISTS = 99,
			/// <summary>
			/// Members from here to the end name families of system codes. Co_CheckSysCode handles
			/// all of them except COMODULESYSCODES and SHTAXEXCPTSYSCODES. Co_GetSysCodeDescription
			/// handles all except SHTAXEXCPTSYSCODES. An unhandled member falls to the default
			/// branch, which gives false or an empty string.
			/// </summary>
			ICMATERIALTYPESYSCODES = 100,
			ICROUNDPRICESSYSCODES = 101,
			SCINCOMPLETESYSCODES = 102,
			SCCALLTYPESSYSCODES = 103,
			ICPRICINGMETHODSYSCODES = 104,
			COMODULESYSCODES = 105,
			SHTAXEXCPTSYSCODES = 106,
			ICUNITTYPESYSCODES = 107,
			ITEMBINTRANTYPESYSCODES = 108
		}

		public static bool Co_KeyEnterDefault()
		{
			return true;
		}

		public static bool Co_CheckSysCode(OBJECTTYPES nSysCodeType, string strSysCode)
		{
			//Checks that a system code is valid for its type

			bool functionReturnValue = false;
			string sCode = string.Empty;

			functionReturnValue = false;
			// Normalising first makes the match ignore case and padding. For example, ' dO '
			// becomes 'DO' and is accepted for ICROUNDPRICESSYSCODES. A null code throws here,
			// before any switch is reached.
			sCode = strSysCode.Trim().ToUpper();

			// Each family has its own closed list of codes. A code valid in one family is rejected
			// under a family that lacks it: 'O' passes for call types but fails for unit types.
			// Any enum member without a case here, including every record type such as APVENDORS,
			// returns false.
			switch (nSysCodeType)
			{
				case CoDialogs.OBJECTTYPES.ICMATERIALTYPESYSCODES:
					switch (sCode)
					{
						case "P":
						case "S":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ICROUNDPRICESSYSCODES:
					switch (sCode)
					{
						case "P":
						case "N":
						case "D":
						case "Q":
						case "DO":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.SCINCOMPLETESYSCODES:
					switch (sCode)
					{
						case "NP":
						case "O":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.SCCALLTYPESSYSCODES:
					switch (sCode)
					{
						case "CM":
						case "PM":
						case "O":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ICPRICINGMETHODSYSCODES:
					switch (sCode)
					{
						case "A":
						case "MK":
						case "MG":
						case "PD":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ICUNITTYPESYSCODES:
					switch (sCode)
					{
						case "C":
						case "L":
						case "A":
						case "V":
						case "W":
						case "T":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				// Six codes pass here, while Co_GetSysCodeDescription also describes ICTD and ICTS
				// for this family, so those two are described but not accepted by this check.
				case CoDialogs.OBJECTTYPES.ITEMBINTRANTYPESYSCODES:
					switch (sCode)
					{
						case "ICR":
						case "ICI":
						case "ICAD":
						case "ICAS":
						case "POR":
						case "SOF":
							functionReturnValue = true;
							break;
						default:
							functionReturnValue = false;
							break;
					}
					break;
				default:
					functionReturnValue = false;
					break;
			}
			return functionReturnValue;
		}

		public static string Co_GetSysCodeDescription(CoDialogs.OBJECTTYPES nSysCodeType, string strSysCode)
		{
			//Describes a system code selection

			string functionReturnValue = string.Empty;
			string sCode = string.Empty;

			// Every branch of the switch below overwrites this initial value. An unknown code or
			// unhandled family therefore yields an empty string.
			functionReturnValue = false.ToString();
			// Same normalisation as Co_CheckSysCode, so 'mk' is described as 'Markup'.
			sCode = strSysCode.Trim().ToUpper();

			switch (nSysCodeType)
			{
				case CoDialogs.OBJECTTYPES.ICMATERIALTYPESYSCODES:
					switch (sCode)
					{
						case "P":
							functionReturnValue = "Part";
							break;
						case "S":
							functionReturnValue = "Supply";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ICROUNDPRICESSYSCODES:
					switch (sCode)
					{
						case "P":
							functionReturnValue = "Penny";
							break;
						case "N":
							functionReturnValue = "Nickel";
							break;
						case "D":
							functionReturnValue = "Dime";
							break;
						case "Q":
							functionReturnValue = "Quarter";
							break;
						case "DO":
							functionReturnValue = "Dollar";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.SCINCOMPLETESYSCODES:
					switch (sCode)
					{
						case "NP":
							functionReturnValue = "Needs Parts";
							break;
						case "O":
							functionReturnValue = "Other";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.SCCALLTYPESSYSCODES:
					switch (sCode)
					{
						case "CM":
							functionReturnValue = "Corrective Maintenance";
							break;
						case "PM":
							functionReturnValue = "Preventative Maintenance";
							break;
						case "O":
							functionReturnValue = "Other";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ICPRICINGMETHODSYSCODES:
					switch (sCode)
					{
						case "A":
							functionReturnValue = "Absolute";
							break;
						case "MK":
							functionReturnValue = "Markup";
							break;
						case "MG":
							functionReturnValue = "Margin";
							break;
						case "PD":
							functionReturnValue = "Percent of Default";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				// Module codes include the slash. 'G/L' gives General Ledger, while 'GL' matches
				// no case and returns an empty string.
				case CoDialogs.OBJECTTYPES.COMODULESYSCODES:
					switch (sCode)
					{
						case "G/L":
							functionReturnValue = "General Ledger";
							break;
						case "C/B":
							functionReturnValue = "Cash Book";
							break;
						case "P/R":
							functionReturnValue = "Personnel";
							break;
						case "A/P":
							functionReturnValue = "Accounts Payable";
							break;
						case "A/R":
							functionReturnValue = "Accounts Receivable";
							break;
						case "I/C":
							functionReturnValue = "Inventory Control";
							break;
						case "P/O":
							functionReturnValue = "Purchasing";
							break;
						case "S/O":
							functionReturnValue = "Sales";
							break;
						case "S/C":
							functionReturnValue = "Service";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ICUNITTYPESYSCODES:
					switch (sCode)
					{
						case "C":
							functionReturnValue = "Count";
							break;
						case "L":
							functionReturnValue = "Length";
							break;
						case "A":
							functionReturnValue = "Area";
							break;
						case "V":
							functionReturnValue = "Volume";
							break;
						case "W":
							functionReturnValue = "Weight";
							break;
						case "T":
							functionReturnValue = "Time";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				case CoDialogs.OBJECTTYPES.ITEMBINTRANTYPESYSCODES:
					switch (sCode)
					{
						case "ICR":
							functionReturnValue = "Inventory Adjustment - Increase";
							break;
						case "ICI":
							functionReturnValue = "Inventory Adjustment - Decrease";
							break;
						case "ICAD":
							functionReturnValue = "Inventory Assembly - Destination";
							break;
						case "ICAS":
							functionReturnValue = "Inventory Assembly - Source";
							break;
						case "POR":
							functionReturnValue = "Purchase Order Receipt";
							break;
						case "SOF":
							functionReturnValue = "Sales Order Fulfillment";
							break;
						case "ICTD":
							functionReturnValue = "Inventory Transfer - Destination";
							break;
						case "ICTS":
							functionReturnValue = "Inventory Transfer - Source";
							break;
						default:
							functionReturnValue = "";
							break;
					}
					break;
				default:
					functionReturnValue = "";
					break;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Fails only when text was typed but did not resolve to a record, meaning the ID still
		/// equals IDNull. An empty lookup passes, so a required-field check must be made
		/// separately. On failure a message box owned by the lookup's form quotes the typed text
		/// and the title, for example 'XYZ' is not a valid Vendor.
		/// </summary>
		public static bool Co_ValidatlkupItem(DG.Controls.DGLookup ctlLookup, string strLookupTitle)
		{
			//Verifies an item has been selected in the lookup

			if ((ctlLookup.ID == DG.DB.Utils.Basic.IDNull) && ctlLookup.DisplayText.Length > 0)
			{
				DG.Utils.UI.DGMessagebox.Show(ctlLookup.FindForm(), "'" + ctlLookup.DisplayText + "' is not a valid " + strLookupTitle + ".  Please re-enter the " + strLookupTitle + ".", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any exception from Focus becomes false. Focus's own bool result is discarded, so true
		/// means only that no exception was raised.
		/// </summary>
		public static bool Co_SetFocusToControl(Control objControl)
		{
			//If error then will usually be a hidden control - just return false
			try
			{
				objControl.Focus();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Enabled controls get the system window background and disabled ones the system control
		/// background, so the colour follows the state. If setting BackColor throws, false is
		/// returned even though Enabled has already been changed.
		/// </summary>
		public static bool Co_EnableControl(Control objControl, bool bEnable)
		{
			//Sets a control to a certain enabled state

			//If error then will usually be a hidden control - just return false
			try
			{
				objControl.Enabled = bEnable;
				if (bEnable == true)
				{
					objControl.BackColor = SystemColors.Window;
				}
				else
				{
					objControl.BackColor = SystemColors.Control;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool Co_EnableControl(Control objControl)
		{
			return Co_EnableControl(objControl, true);
		}

		/// <summary>
		/// Returns the quantity negated when bReverse is set and unchanged otherwise, so 5 with
		/// reverse gives -5. Zero is returned as a plain 0 instead of being negated, because
		/// negating 0.0 gives -0.0.
		/// </summary>
		public static double Co_Quantity(double dblQuantity, bool bReverse)
		{
			if (bReverse)
			{
				if (dblQuantity == 0)
				{
					return 0;
				}
				return -dblQuantity;
			}
			return dblQuantity;
		}
	}
}
