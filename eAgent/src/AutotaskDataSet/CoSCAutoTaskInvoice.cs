using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using eAgent.TaskEngine;
using HTML = eAgent.TaskEngine.TaskUtils.HTML;
using net = eAgent.TaskEngine.net;

using DG.DB.Utils;
using DG.DB;
using static DG.DB.Connection;
using DG.EA.BL;
using static DG.EA.BL.CoDBUtilities;

namespace AutotaskDataSet
{
	public class CoSCAutoTaskInvoice
	{
		private bool _bProcessWasClean = true;
		public CoSCAutoTaskAccount Account;
		public int AccountID;
		private int _iFirstEautoTechIDFromATTechID = Basic.IDNull;
		private int _iATContractID = Basic.IDNull;
		private string _sATContractName = string.Empty;
		private int _iEAutoContractID = Basic.IDNull;
		private int _iEAutoBillCode = Basic.IDNull;
		public List<string> MissingTechs = new List<string>();
		public DateTime FromDate;
		public Int64 InvoiceID;
		private int _iTechIDFromCustomerRecord = Basic.IDNull;
		private bool _bFoundTech;
		private bool _bFoundContract;
		private bool _bFirstEquipmentOnInvoice = true;
		private bool _bLookingForFirstBillingItemOnInvoice = true;
		private bool _bThisIsFirstProblem = true;
		private int _iFirstEquipmentIDOnInvoice = Basic.IDNull;
		public List<CoSCAutoTaskBillingItem> AllListBillingItemsForInvoice;
		private bool _bInvoiceContainsOnlyEquipment = true;
		private StringBuilder _sbRemarksMessage;
		private DateTime _dtEarliestStartOnInvoice = DateTime.Today;
		private int _iBillItemIndex;
		private CoSCAutoTaskBillingItem _oFirstEquipmentBillingItemOnInvoice;
		private CoSCAutoTaskBillingItem _oFirstBillingItemOnInvoice;
		private int _iInvoiceIdx;
		private bool _bInvoiceHasLabor = false;
		private int TaxableActivityCodeID;
		private int NonTaxableActivityCodeID;
		private int BillingItemCount = 0;
		private int TimeEntryCount = 0;
		private const string ALLCONTRACTS = "*";
		private List<EACallCollectionData> _CallsOnInvoice = new List<EACallCollectionData>();
		private int UnassignedTechID = 0;
		private List<EAActivityCodeData> _codes = null;
		private bool _haveContractNoContractMix = false;
		private bool _haveRoleNameActivityCodeOverrides = false;

		public int LoadByDate(net.autotask.webservices5.ATWS atws, DateTime dtDateToCheck, string sCustomerWhere, StringBuilder MsgOut)
		{
			net.autotask.webservices5.ATWSResponse resp = null;
			bool bMoreRecords = true;
			long iHighID = 0;

			SetTaxAndActivityCodes();

			UnassignedTechID = Connection.GetSingleDBValueInt("Value", "CoRegValues", "Name = 'UnassignedTech'");
			// Only a warning: AddServiceCallToWorkOrder falls back to this id when the customer
			// record has no technician, so without it the call may be created with no technician.
			if (UnassignedTechID == Basic.IDNull)
			{
				MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "**WARNING**: e-automate database does not have an Unassigned Techician defined. Potential problems in processing the invoices may result." + HTML.EndTR());
			}

			int iCountProcessed = 0;
			while (bMoreRecords == true)
			{
				StringBuilder sbQueryCriteria = new StringBuilder();
				sbQueryCriteria.Append("<queryxml version=\"1.0\">");
				sbQueryCriteria.Append("<entity>Invoice</entity>");
				sbQueryCriteria.Append("<query>");
				sbQueryCriteria.Append("<condition><field>CreateDateTime<expression op=\"greaterthanorequals\">" + dtDateToCheck.ToString() + "</expression></field></condition>");
				// Paging works by id: each pass asks only for invoices above the highest id
				// already seen, so no invoice is returned twice across pages.
				sbQueryCriteria.Append("<condition operator=\"AND\"><field>id<expression op=\"greaterthan\">" + iHighID.ToString() + "</expression></field></condition>");
				sbQueryCriteria.Append("</query>");
				sbQueryCriteria.Append("</queryxml>");

				resp = atws.query(sbQueryCriteria.ToString());

				if (resp.ReturnCode >= 0)
				{
					int iCustIDByAccount = Basic.IDNull;
					Results eaResults = null;

					// A full page of 500 rows means more invoices may follow; a shorter page ends
					// the loop. The next query resumes after iHighID, so paging relies on ids
					// rather than an offset.
					bMoreRecords = (resp.EntityResults.Length == 500);
					foreach (net.autotask.webservices5.Invoice oInvoice in resp.EntityResults)
					{
						long iID = oInvoice.id;
						if (iID > iHighID)
							iHighID = oInvoice.id;

						// Check if already exists
						if (Basic.IDNull == Connection.GetSingleDBValueNZInt("WorkOrderID", "SCWorkOrders", "WorkOrderNumber = 'AT" + iID.ToString() + "'"))
						{
							CoSCAutoTaskInvoice oAutoTaskInvoice = new CoSCAutoTaskInvoice();

							iCustIDByAccount = Basic.IDNull;

							oAutoTaskInvoice.AccountID = (oInvoice.AccountID == null ? 0 : (int)oInvoice.AccountID);
							oAutoTaskInvoice.Account = oInvoice.AccountID == null ? null : CoSCAutoTaskAccount.GetAutoTaskAccount(atws, (int)oInvoice.AccountID);
							oAutoTaskInvoice.InvoiceID = oInvoice.id;
							Command cmdServiceCallHeader = new Command();
							cmdServiceCallHeader.SetProcedure("agnt_ATServiceCallHeaderData");
							cmdServiceCallHeader.AddInt("@vi_ATCustomerID", oAutoTaskInvoice.AccountID);
							cmdServiceCallHeader.AddInt("@vi_InvoiceID", (int)oAutoTaskInvoice.InvoiceID);
							cmdServiceCallHeader.AddString("@vs_CustomerWhere", sCustomerWhere);

							if (Connection.ExecuteCommandWithRs(cmdServiceCallHeader, out eaResults))
							{
								iCustIDByAccount = eaResults.FieldValueInt("CustomerID");
							}
							else
							{
								// Customer has no ID, see if we can find from AutoTask Account
								if (oAutoTaskInvoice.Account != null && oAutoTaskInvoice.Account.AccountNumber != null && oAutoTaskInvoice.Account.AccountNumber != string.Empty)
								{
									Command cmdCustomerByAccountNumber = new Command();
									cmdCustomerByAccountNumber.SetProcedure("agnt_ATByAccountNumberData");
									cmdCustomerByAccountNumber.AddString("@vs_ATAccountNumber", oAutoTaskInvoice.Account.AccountNumber);
									cmdCustomerByAccountNumber.AddString("@vs_CustomerWhere", sCustomerWhere);
									if (Connection.ExecuteCommandWithRs(cmdCustomerByAccountNumber, out eaResults))
									{
										iCustIDByAccount = eaResults.FieldValueInt("CustomerID");
									}
								}
							}

							if (iCustIDByAccount != Basic.IDNull)
							{
								_iInvoiceIdx++;

								CoSCAutoTaskBillingItem oBillItem = new CoSCAutoTaskBillingItem();

								oAutoTaskInvoice.FromDate = (oInvoice.FromDate == null ? Basic.DateNull : (DateTime)oInvoice.FromDate);


								// Get Billing Items & their information for the Invoice.
								oBillItem.Load(atws, (int)oInvoice.id);
								oAutoTaskInvoice.AllListBillingItemsForInvoice = oBillItem.GetAllListBillingItems();

								// We must have billing items to process at this point
								if (oAutoTaskInvoice.AllListBillingItemsForInvoice.Count > 0)
								{
									// This pass fills the per-invoice fields that ProcessInvoice
									// reads (contract, bill code, first technician, first
									// equipment, earliest start). It must run before
									// ProcessInvoice and after the billing items are loaded.
									if (ContractTechEquipAndLaborAreCorrect(oAutoTaskInvoice, iCustIDByAccount, MsgOut))
									{
										BillingItemCount = oAutoTaskInvoice.AllListBillingItemsForInvoice.Count;
										TimeEntryCount = CoSCAutoTaskTimeEntry.GetTimeEntriesCount();

										// eaResults still holds the header row from
										// agnt_ATServiceCallHeaderData only when that procedure
										// succeeded. When the customer was found by account number
										// instead, it holds that procedure's row, so the address
										// and term fields come from there.
										ProcessInvoice((int)oAutoTaskInvoice.InvoiceID, eaResults, oAutoTaskInvoice, MsgOut);
										iCountProcessed++;
									}
									else
									{
										// _bInvoiceHasLabor tells the two failure causes apart:
										// labor present means the check failed on more than one
										// contract; no labor means there was nothing to import.
										if (_bInvoiceHasLabor)
											MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "- AutoTask Invoice " + oAutoTaskInvoice.InvoiceID.ToString() + " could not be processed. Multiple contracts were found for Labor records on BillingItems associated with the same invoice." + HTML.EndTR());
										else
											MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "- AutoTask Invoice " + oAutoTaskInvoice.InvoiceID.ToString() + " was not be processed. No Labor Records were found in BillingItems associated with the invoice." + HTML.EndTR());
									}
								}
								else
								{
									MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "- AutoTask Invoice " + oAutoTaskInvoice.InvoiceID.ToString() + " was not processed. No BillingItems were found." + HTML.EndTR());
								}
							}
							// Per-invoice state lives on this outer instance, not on
							// oAutoTaskInvoice, and the static entity caches are shared, so this
							// reset must run after every invoice with a customer lookup, whether
							// it was processed or not.
							ResetValues();
							oAutoTaskInvoice = null;
						}
						else
						{
							MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "- AutoTask Invoice " + iID.ToString() + " has already been processed." + HTML.EndTR());
						}
					}
				}
				else
				{
					bMoreRecords = false;
				}
			}
			return iCountProcessed;
		}

		/// <summary>
		/// Picks one taxable and one non-taxable labor activity code, taking the first of each the
		/// query returns. Either one falls back to 3 if the database gives none. Labor lines use
		/// these when no bill-code override matches.
		/// </summary>
		public void SetTaxAndActivityCodes()
		{
			SQLString sqlCodes = new SQLString();
			sqlCodes.Append(
@"
SELECT DISTINCT ac.TaxFlag, ac.ActivityCodeID
FROM PRActivityCodes ac
     INNER JOIN SCCallTypes ct ON ac.ActivityCodeID = ct.ActivityCodeID
where ac.Description like '%labor%'
");
			Results result;
			if (Connection.ExecuteSQLStringWithRs(sqlCodes, out result))
			{
				while (result.HasMoreRecords())
				{
					int iTaxFlag = result.NZFieldValueInt("TaxFlag");
					int iActivityCodeID = result.NZFieldValueInt("ActivityCodeID");

					if (iTaxFlag != 0)
					{
						if (TaxableActivityCodeID == 0)
							TaxableActivityCodeID = iActivityCodeID;
					}
					else
					{
						if (NonTaxableActivityCodeID == 0)
							NonTaxableActivityCodeID = iActivityCodeID;
					}
					result.MoveNext();
				}
			}
			if (TaxableActivityCodeID == 0)
				TaxableActivityCodeID = 3;	//if this doesn't get set in the database, let's default to 3.

			if (NonTaxableActivityCodeID == 0)
				NonTaxableActivityCodeID = 3;	//if this doesn't get set in the database, let's default to 3.
		}

		/// <summary>
		/// Builds and, outside test mode, saves one work order for the invoice. The first service
		/// call gets the first equipment only when every billing item has equipment; otherwise it
		/// has no equipment and uses the first billing item with a ticket.
		/// </summary>
		public void ProcessInvoice(int iInvoiceID, Results rs, CoSCAutoTaskInvoice oInvoice, StringBuilder MsgOut)
		{

			CoSCWorkOrder oWorkOrder = new CoSCWorkOrder();
			CoSCQReport oReport = null;
			CoSCCall oCall = null;

			oWorkOrder.TransDate = _dtEarliestStartOnInvoice;
			oWorkOrder.BillToID = rs.FieldValueInt("BillToID");
			oWorkOrder.MailToAttn = rs.FieldValueString("MailToAttn");
			oWorkOrder.MailToName = rs.FieldValueString("MailToName");
			oWorkOrder.MailToAddress = rs.FieldValueString("MailToAddress");
			oWorkOrder.MailToCity = rs.FieldValueString("MailToCity");
			oWorkOrder.MailToState = rs.FieldValueString("MailToState");
			oWorkOrder.MailToZip = rs.FieldValueString("MailToZip");
			oWorkOrder.MailToCountry = rs.FieldValueString("MailToCountry");

			oWorkOrder.CustomerID = rs.FieldValueInt("CustomerID");
			oWorkOrder.ShipToAttn = rs.FieldValueString("ShipToAttn");
			oWorkOrder.ShipToName = rs.FieldValueString("ShipToName");
			oWorkOrder.ShipToAddress = rs.FieldValueString("ShipToAddress");
			oWorkOrder.ShipToCity = rs.FieldValueString("ShipToCity");
			oWorkOrder.ShipToState = rs.FieldValueString("ShipToState");
			oWorkOrder.ShipToZip = rs.FieldValueString("ShipToZip");
			oWorkOrder.ShipToCountry = rs.FieldValueString("ShipToCountry");

			oWorkOrder.TermID = rs.NZFieldValueInt("TermID");
			oWorkOrder.BranchID = rs.FieldValueInt("BranchID");
			oWorkOrder.ARBranchID = rs.FieldValueInt("BranchID");
			oWorkOrder.TaxCodeID = rs.NZFieldValueInt("TaxCodeID");
			oWorkOrder.WorkOrderNumber = "AT" + iInvoiceID.ToString();

			// For customers w/o Tax Code in SCCustomers.
			// Processing goes on here and taxes are determined by billing item codes in process of adding servicecalls
			// warn them that tax will not be applied in the export
			if (oWorkOrder.TaxCodeID == Basic.IDNull)
			{
				MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "**WARNING**: e-automate customer \"" + oWorkOrder.MailToName + "\" does not have Tax Code set in the Customer Record. You may want to set Tax Code for the customer." + HTML.EndTR());
			}

			//We're adding a service call in this function, don't want to set 
			//bProcessWasClean = false inside this function though as that is 
			//not always desirable
			if (AddServiceCallToWorkOrder(oWorkOrder, (oInvoice.FromDate == Basic.DateNull ? oWorkOrder.TransDate : oInvoice.FromDate), (_bInvoiceContainsOnlyEquipment ? _iFirstEquipmentIDOnInvoice : 0), (_bInvoiceContainsOnlyEquipment ? _oFirstEquipmentBillingItemOnInvoice : _oFirstBillingItemOnInvoice)))
			{
				MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "- Invoice " + iInvoiceID.ToString() + " imported to Work Order " + oWorkOrder.WorkOrderNumber + ",");

				// AddServiceCallToWorkOrder returned true, so at least one call exists; this first
				// call is the default target for labor that matches no equipment or contract call.
				oCall = oWorkOrder.Calls[0];
				oReport = oWorkOrder.Calls[0].Report;

				for (_iBillItemIndex = 0; _iBillItemIndex < oInvoice.AllListBillingItemsForInvoice.Count; _iBillItemIndex++)
				{
					CoSCAutoTaskBillingItem oBillItem = oInvoice.AllListBillingItemsForInvoice[_iBillItemIndex];

					//Only want the time entries; need to filter out the ones w/o AllocationCodes and the non-Labor entries
					if (oBillItem.AllocationCode != null || oBillItem.ItemIsLaborRecord)
					{
						// ProcessBillingItem() adds the Labors
						if (!ProcessBillingItem(oWorkOrder, oReport, oBillItem))
						{
							if (oCall != null)
							{
								// A failed labor item puts the call on hold. _bProcessWasClean is
								// left unchanged here, so in that case the call can still be
								// marked "OKB" below.
								oCall.OnHoldCodeID = clsImportAutotaskInvoices.OnHoldCodeID;
								// Error - do not go on to close
								oCall.TempStatus = "H";
							}
						}
					}
					else
					{
						// Something bad happened, no allocation information for the billing item
						if (_bThisIsFirstProblem)
						{
							_sbRemarksMessage = new StringBuilder("Work Order " + oWorkOrder.WorkOrderNumber + " had the following Billing Item issue(s):");
							_bThisIsFirstProblem = false;
						}
						if (oCall != null)
						{
							oCall.OnHoldCodeID = clsImportAutotaskInvoices.OnHoldCodeID;
							// Error - do not go on to close
							oCall.TempStatus = "H";
						}

						// Substring(2, …) strips the "AT" prefix to show the raw invoice id again,
						// e.g. "AT1234" becomes "1234".
						_sbRemarksMessage.Append("\r\n\tAutotask Invoice " + oWorkOrder.WorkOrderNumber.Substring(2, oWorkOrder.WorkOrderNumber.Length - 2) + " lacked critical AllocationCode information for Billing Item: #" + oBillItem.BillingItemID.ToString());
						_sbRemarksMessage.Append(" - Description: '" + oBillItem.Description + "' in the amount of " + oBillItem.TotalAmount.ToString() + ". Billing Item was not processed.");
						// Error - do not go on to close
						_bProcessWasClean = false;
					}
				}

				// In test mode nothing is saved; only the outcome text is written to the summary.
				if (!clsImportAutotaskInvoices.InTestMode)
				{
					oWorkOrder.RecalcTotals(true);

					// "OKB" is set only when no billing item was skipped, so a call put on hold
					// stays "H" whenever the process was not clean.
					if (_bProcessWasClean)
					{
						for (int i = 0; i < oWorkOrder.Calls.Count; i++)
						{
							oWorkOrder.Calls[i].TempStatus = "OKB";
						}
					}

					if (_sbRemarksMessage != null)
						oWorkOrder.Remarks = _sbRemarksMessage.ToString();

					//clsImportAutotaskInvoices.TestMode == false, data gets committed here so back-up your data!
					oWorkOrder.Save();
					MsgOut.Append(" was processed" + (_bProcessWasClean == true ? " successfully." : ", but needs attention as there were problems. Check Work Order remarks for details.") + HTML.EndTR());
				}
				else
				{
					if (_sbRemarksMessage != null && _sbRemarksMessage.Length > 0)
					{
						MsgOut.Append(" would have been processed" + (_bProcessWasClean == true ? " successfully." : ", but the following problems exist: " + _sbRemarksMessage.ToString()) + HTML.EndTR());
					}
					else
					{
						MsgOut.Append(" would have been processed" + (_bProcessWasClean == true ? " successfully." : ", but problems exist. ") + HTML.EndTR());
					}
				}
			}
			else
			{
				MsgOut.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "- AutoTask Invoice " + oInvoice.InvoiceID.ToString() + " could not be processed. No valid Technician was found in the customer record or in any BillingItem." + HTML.EndTR());
			}
		}

		// Loads the activity code overrides and their rates for the given BillCode
		private void LoadActivityCodeDataForBillCode(int BillCodeID)
		{
			_codes = new List<EAActivityCodeData>();

			SQLString sqlCodes = new SQLString();

			sqlCodes.Append(
@"
SELECT ac.ActivityCode, ac.ActivityCodeID, ac.TaxFlag, ac.TaxFlagID, ov.LaborRate, ov.OvertimeRate
FROM PRActivityCodes ac
	INNER JOIN SCBillingLaborCodeOverrides ov ON ov.ActivityCodeID = ac.ActivityCodeID
	INNER JOIN SCBillCodes bc ON bc.LaborCodeID = ov.BillingLaborCodeID
WHERE ac.Active = 1 AND bc.BillCodeID = [@BillingLaborCodeID] 
ORDER BY ac.ActivityCode");

			sqlCodes.addInt("@BillingLaborCodeID", BillCodeID);

			Results result;
			if (Connection.ExecuteSQLStringWithRs(sqlCodes, out result))
			{
				while (result.HasMoreRecords())
				{
					EAActivityCodeData c = new EAActivityCodeData();
					c.ActivityCode = result.NZFieldValueString("ActivityCode");
					c.ActivityCodeID = result.NZFieldValueInt("ActivityCodeID");
					c.TaxFlag = result.NZFieldValueInt("TaxFlag");
					c.TaxFlagID = result.NZFieldValueInt("TaxFlagID");
					c.LaborRate = result.NZFieldValueDouble("LaborRate");
					c.OvertimeRate = result.NZFieldValueDouble("OvertimeRate");
					_codes.Add(c);
					result.MoveNext();
				}
			}
		}

		/// <summary>
		/// Creates a call and adds it to the work order only when a technician can be set. The call
		/// is always recorded in _CallsOnInvoice under the billing item's contract id, which lets
		/// ProcessBillingItem find the call for each contract later. oBItem must not be null.
		/// </summary>
		public bool AddServiceCallToWorkOrder(CoSCWorkOrder oWorkOrder, DateTime dtDateToUse, int iEquipID, CoSCAutoTaskBillingItem oBItem)
		{
			bool bSuccess = false;
			CoSCCall oCall;
			int iLocationID, iCustLocationID;
			CoSCAutoTaskTicket ticket = oBItem.Ticket;
			oCall = oWorkOrder.Calls.Create(iEquipID, oWorkOrder.CustomerID);	//makes the service call
			_iTechIDFromCustomerRecord = oCall.TechnicianID;
			if (_iTechIDFromCustomerRecord == Basic.IDNull)
			{
				_iTechIDFromCustomerRecord = UnassignedTechID;
			}
			// This is false only when the customer has no technician, no Unassigned Tech is
			// configured, and no billing item matched a technician.
			if (_iTechIDFromCustomerRecord != Basic.IDNull || _bFoundTech == true)
			{
				bSuccess = true;
				// Set service call fields from work order
				oCall.CallTypeID = clsImportAutotaskInvoices.CallTypeID;
				// The call count is read before this call is added: the first call gets a bare
				// number like AT1234, and later ones AT1234-1, AT1234-2.
				oCall.CallNumber = oWorkOrder.WorkOrderNumber + ((oWorkOrder.Calls.Count > 0) ? "-" + oWorkOrder.Calls.Count.ToString() : "");
				oCall.CustomerID = oWorkOrder.CustomerID;
				oCall.BillToID = oWorkOrder.BillToID;
				oCall.CallAddress.Street = oWorkOrder.ShipToAddress;
				oCall.CallAddress.Attention = oWorkOrder.ShipToAttn;
				oCall.CallAddress.City = oWorkOrder.ShipToCity;
				oCall.CallAddress.State = oWorkOrder.ShipToState;
				oCall.CallAddress.Country = oWorkOrder.ShipToCountry;
				oCall.CallAddress.Zip = oWorkOrder.ShipToZip;
				oCall.BranchID = oWorkOrder.BranchID;
				// Configure dates such that all dates are the same for service call date fields
				oCall.TransDate = oWorkOrder.TransDate;
				oCall.ReqDate = dtDateToUse;
				oCall.EstStartDate = dtDateToUse;
				oCall.PriorityID = Connection.GetSingleDBValueNZInt("PriorityID", "SCCallTypes", String.Format("CallTypeID = {0}", oCall.CallTypeID));
				if (oCall.EquipmentID != Basic.IDNull)
				{
					// Lookup some more information on the equipment and contract
					CoSCEquipItemContract oEquipInfo = new CoSCEquipItemContract();
					oEquipInfo.Load(oCall.EquipmentID, oCall.ItemID, oCall.TransDate, _iEAutoContractID);

					// Determine service location from installed equipment
					iLocationID = Connection.GetSingleDBValueNZInt("LocationID", "SCContractDetails", "EquipmentID = " + oCall.EquipmentID.ToString());
					if (iLocationID != Basic.IDNull)
					{
						oCall.LocationID = iLocationID;
					}
					else
					{
						iCustLocationID = Connection.GetSingleDBValueNZInt("LocationID", "SCEquipments", "EquipmentID = " + oCall.EquipmentID.ToString());
						// Location falls back from the contract detail to the equipment record and
						// finally to the customer id.
						oCall.LocationID = (iCustLocationID != Basic.IDNull ? iCustLocationID : oWorkOrder.CustomerID);
					}
					// Takes BillCodeID from contract otherwise uses default bill code if installed equip isn't covered by a
					//     contract.
					oCall.BillCodeID = (oEquipInfo.BillCodeID == Basic.IDNull ? clsImportAutotaskInvoices.BillCodeID : oEquipInfo.BillCodeID);
				}
				else if (oBItem.ContractID == 0 && oBItem.Role != null && oBItem.Role.EAActivityCode != null)
				{
					//Products have no contracts. We will use billcode from parameters form.
					oCall.LocationID = oWorkOrder.CustomerID;
					oCall.BillCodeID = clsImportAutotaskInvoices.BillCodeID;
				}
				else
				{
					oCall.LocationID = oWorkOrder.CustomerID;
					oCall.BillCodeID = (_iEAutoBillCode == Basic.IDNull ? clsImportAutotaskInvoices.BillCodeID : _iEAutoBillCode);
				}
				oCall.Report.LoadBillCode(oCall.BillCodeID);

				// If there are ActivityCode overrides for the billing items on an invoice
				// then we'll need to gather the data specific to the billcode for future lookup.
				// Essentially this does a ValidateBillCode() which normally happens when the 
				// billcode changes on the report and there may be activity code overrides.
				if (_haveRoleNameActivityCodeOverrides)
				{
					LoadActivityCodeDataForBillCode(oCall.BillCodeID);
				}

				oCall.ContractID = (oBItem.ContractID == 0 && oBItem.Role != null && oBItem.Role.EAActivityCode != null) ? 0 : _iEAutoContractID;
				oCall.Report.ContractID = oCall.ContractID;
				oCall.Report.TaxCodeID = oWorkOrder.TaxCodeID;
				oCall.Report.TravelBase = (currency)0;

				if (_bFoundTech == true)
				{
					oCall.TechnicianID = _iFirstEautoTechIDFromATTechID;
				}

				if (ticket != null)
				{
					// Precede the description with the AT ticket number if it exists
					if (ticket.TicketNumber.Length > 0)
						oCall.Description = ticket.TicketNumber + " - " + TrimStringToLength(ticket.Description, (255 - ticket.TicketNumber.Length - 3));
					else
						oCall.Description = TrimStringToLength(ticket.Description, 255);

					if (ticket.InstalledProduct != null)
					{
						oCall.EquipSerialNumber = TrimStringToLength(ticket.InstalledProduct.SerialNumber, 30);
						oCall.EquipItemDescription = TrimStringToLength(ticket.InstalledProduct.Product.Description, 255);
						oCall.EquipWarrantyDate = ticket.InstalledProduct.WarrantyExpirationDate;
						oCall.EquipLocation = TrimStringToLength(ticket.InstalledProduct.Location, 128);
					}
					oCall.Notes = ticket.Title;
				}
				oWorkOrder.Calls.Add(oCall);

				// Add this service call to the list of calls keyed to the contract assigned to the billing item
				// so that we can easily retrieve the service call associated with each billing item.
				EACallCollectionData newdata = new EACallCollectionData();
				newdata.Call = oCall;
				newdata.ATContractID = oBItem.ContractID;
				_CallsOnInvoice.Add(newdata);
			}
			return bSuccess;
		}

		/// <summary>
		/// Returns the input unchanged when it fits. A null input is not allowed, because Length is
		/// read on it.
		/// </summary>
		private string TrimStringToLength(string sStringToTrim, int maxlength)
		{
			string sReturnString = sStringToTrim;
			if (sReturnString.Length > maxlength)
			{
				sReturnString = sReturnString.Substring(0, maxlength);
			}
			return sReturnString;
		}

		/// <summary>
		/// Adds one labor line for a time-entry billing item. Returns false for labor items without
		/// a time entry and for non-labor items; only non-labor items are written to the remarks
		/// and mark the process as not clean.
		/// </summary>
		public bool ProcessBillingItem(CoSCWorkOrder oWorkOrder, CoSCQReport oReport, CoSCAutoTaskBillingItem oBillItem)
		{
			CoSCQReportLabor oLabor;
			CoSCQReport r_report = null;
			bool bSuccess = false;

			if (oBillItem.ItemIsLaborRecord)
			{
				if (oBillItem.TimeEntryID != 0)
				{
					// Is there an equipment on this billing item?
					// Find a service call with that equipment
					// if there isn't a servicecall with that 
					// equipment, create one.
					if (oBillItem.ItemHasEquipment)
					{
						int iEquipID = oBillItem.ItemEquipID;
						// Labor on equipment goes to the call for that equipment, and a call is
						// created for it on first use.
						for (int i = 0; i < oWorkOrder.Calls.Count; i++)
						{
							if (oWorkOrder.Calls[i].EquipmentID == iEquipID)
							{
								if (_haveRoleNameActivityCodeOverrides)
								{
									LoadActivityCodeDataForBillCode(oWorkOrder.Calls[i].BillCodeID);
								}
								r_report = oWorkOrder.Calls[i].Report;
								break;
							}
						}
						if (r_report == null)
						{
							AddServiceCallToWorkOrder(oWorkOrder, (oBillItem.TimeEntry.DateWorked == Basic.DateNull) ? oWorkOrder.TransDate : oBillItem.TimeEntry.DateWorked, iEquipID, oBillItem);
							r_report = oWorkOrder.Calls[oWorkOrder.Calls.Count - 1].Report;
						}
					}

					// Do we have a new contract
					if (_haveContractNoContractMix)
					{
						for (int i = 0; i < _CallsOnInvoice.Count; i++)
						{
							if (_CallsOnInvoice[i].ATContractID == oBillItem.ContractID)
							{
								if (_haveRoleNameActivityCodeOverrides)
								{
									LoadActivityCodeDataForBillCode(_CallsOnInvoice[i].Call.BillCodeID);
								}
								r_report = _CallsOnInvoice[i].Call.Report;
								break;
							}
						}
						if (r_report == null)
						{
							AddServiceCallToWorkOrder(oWorkOrder, (oBillItem.TimeEntry.DateWorked == Basic.DateNull) ? oWorkOrder.TransDate : oBillItem.TimeEntry.DateWorked, 0, oBillItem);
							r_report = oWorkOrder.Calls[oWorkOrder.Calls.Count - 1].Report;
						}
					}

					if (r_report == null)
					{
						r_report = oReport;
					}

					// Technician order: the one matched on the item (-1 means none), then the
					// customer or Unassigned technician, then the first technician matched on the
					// invoice.
					int iTechID = (oBillItem.TechnicianID != -1 ? oBillItem.TechnicianID : (_iTechIDFromCustomerRecord != Basic.IDNull ? _iTechIDFromCustomerRecord : _iFirstEautoTechIDFromATTechID));

					bool bTaxable = false;
					if (oBillItem.AllocationCode != null)
						bTaxable = CoSCAutoTaskTax.IsTaxableForCategory(oBillItem.AllocationCode.TaxCategoryID);

					if (bTaxable && !oWorkOrder.Taxable)
					{
						// Labor will be flagged taxable in e-automate too.
						// This setting is in the options tab of the service call detail
						oWorkOrder.Taxable = true;
					}

					oLabor = r_report.Labors.Create(iTechID, r_report.BillCode, clsImportAutotaskInvoices.CallTypeID);
					// Dispatch Date corresponds to the StartDateTime of the TimeEntry
					oLabor.DispatchDate = (oBillItem.TimeEntry.StartDateTime == Basic.DateNull) ? oBillItem.TimeEntry.LastModifiedDateTime : oBillItem.TimeEntry.StartDateTime;
					// Arrival Date corresponds to the StartDateTime of the TimeEntry
					oLabor.ArrivalDate = (oBillItem.TimeEntry.StartDateTime == Basic.DateNull) ? oBillItem.TimeEntry.LastModifiedDateTime : oBillItem.TimeEntry.StartDateTime;
					// Departure Date corresponds to the EndDateTime of the TimeEntry
					oLabor.DepartureDate = (oBillItem.TimeEntry.EndDateTime == Basic.DateNull) ? oBillItem.TimeEntry.LastModifiedDateTime : oBillItem.TimeEntry.EndDateTime;
					oLabor.Remarks = TrimStringToLength(oBillItem.TimeEntry.SummaryNotes, 1024);
					oLabor.Notes = TrimStringToLength(oBillItem.TimeEntry.InternalNotes, 1024);
					// for T & M time entries, there are times when hours worked are subtracted from hours 
					// to bill - which added incorrectly to the Billing item amount - they are added to
					// quantity - so we should use that.
					oLabor.LaborHours = (oBillItem.Contract != null && (oBillItem.Contract.ContractType == (int)CoSCAutoTaskContract.ContractType.TimeAndMaterials && BillingItemCount != TimeEntryCount || oBillItem.Contract.ContractType == (int)CoSCAutoTaskContract.ContractType.RetainerPrePaid && oBillItem.TimeEntry.HoursToBill == 0 && oBillItem.TimeEntry.HoursWorked != 0)) ? (double)oBillItem.Quantity : oBillItem.TimeEntry.HoursToBill;
					oLabor.ActualHours = oLabor.LaborHours;	//this may get scrapped later if the person posting decides to change it manually or do a split
					oLabor.Amount = (currency)oBillItem.TotalAmount;

					int iIndex = -1;
					string sRoleName = (oBillItem.Role != null) ? oBillItem.Role.EAActivityCode : null;
					iIndex = ActivityCodeRateMatchIndex(sRoleName, oBillItem.Rate);
					if (iIndex > -1)
					{
						/**
						 * We need to check whether we should override the Labor Record with the service call
						 *   if we have a role name or attempt a match based on LaborRate.
						 */
						oLabor.ActivityCodeID = _codes[iIndex].ActivityCodeID;
						oLabor.TaxFlagID = _codes[iIndex].TaxFlagID;
						oLabor.TaxFlag = _codes[iIndex].TaxFlag;
						oLabor.LaborRate = (currency)_codes[iIndex].LaborRate;
						oLabor.OvertimeRate = (currency)_codes[iIndex].OvertimeRate;
					}
					else 
					{
						// In T & M billing, the labor cost rates can be different from the rate
						// setup for the Role. If it is T & M contract, we will update the 
						// labor cost rate to whatever recorded in timeentry.
						// For other contracts, the user should have done active role setup
						// if the labor rates are different than the default role rates.
						if (oBillItem.Contract == null)
							oLabor.LaborRate = (currency)oBillItem.Rate;

						/**
						 * If not, we use the tax category on the billing item
						 *   then set the Activity code on the Labor Record
						 *   based on the default tax flag.
						 */
						oLabor.ActivityCodeID = (bTaxable) ? TaxableActivityCodeID : NonTaxableActivityCodeID;
						oLabor.TaxFlagID = oLabor.GetDefaultTaxFlagID(oLabor.ActivityCodeID);
						oLabor.TaxFlag = ClientRegistry.TaxFlagsCache.GetBitValue(oLabor.TaxFlagID);
					}

					// Any technician other than the first on the call is marked as an assist.
					if (r_report.Labors.Count > 0 && r_report.Labors[0].TechnicianID != iTechID)
					{
						oLabor.Assist = true;
					}
					
					// Record the cost incurred by the labor as reported by AT resource
					if (oBillItem.TimeEntry.Resource != null)
					{
						oLabor.Cost = (currency)oBillItem.TimeEntry.Resource.InternalCost;
					}

					// Labor is added to serivce call
					r_report.Labors.Add(oLabor);
					bSuccess = true;
				}
			}
			else
			{
				if (_bThisIsFirstProblem)
				{
					_sbRemarksMessage = new StringBuilder("Work Order " + oWorkOrder.WorkOrderNumber + " had the following Billing Item issue(s):");
					_bThisIsFirstProblem = false;
				}
				// AllocationCode must not be null here; this branch assumes a non-labor item
				// always has one.
				_sbRemarksMessage.Append("\r\n\tBilling Item #" + oBillItem.BillingItemID.ToString() + " was not processed: UseType " + oBillItem.AllocationCode.UseType.ToString());
				switch (oBillItem.AllocationCode.UseType)
				{
					case 2: //expenses
						{
							_sbRemarksMessage.Append(": Expenses");
							break;
						}
					case 3: //regular
						{
							_sbRemarksMessage.Append(": Regular");
							break;
						}
					case 4: //material
						{
							_sbRemarksMessage.Append(": Material");
							break;
						}
					case 5: //services
						{
							_sbRemarksMessage.Append(": Services");
							break;
						}
					case 6: //milestones
						{
							_sbRemarksMessage.Append(": Milestones");
							break;
						}
					case 7: //products
						{
							_sbRemarksMessage.Append(": Products");
							break;
						}
					default: //other
						{
							_sbRemarksMessage.Append(": Unknown");
							break;
						}
				}
				_sbRemarksMessage.Append(" - Description: '" + oBillItem.Description + "' in the amount of " + oBillItem.TotalAmount.ToString() + ".");
				_bProcessWasClean = false;
			}
			return bSuccess;
		}

		/// <summary>
		/// Returns the index in _codes of the override whose code matches the role activity code,
		/// ignoring case. Otherwise it returns the first override whose labor rate equals the rate
		/// exactly. It returns -1 when _codes is empty or unloaded.
		/// </summary>
		public int ActivityCodeRateMatchIndex(string ActivityCode, double rate)
		{
			int index = -1;
			if (_codes != null && _codes.Count > 0)
			{
				if (ActivityCode != null)
				{
					index = _codes.FindIndex(x => x.ActivityCode.ToLower() == ActivityCode.ToLower());
				}
				if (index == -1)
				{
					index = _codes.FindIndex(x => x.LaborRate == rate);
				}
			}
			return index;
		}

		/// <summary>
		/// Fails when labor items carry two different contracts, and also when there is no labor.
		/// It records the first technician, equipment and ticketed item, and the earliest start.
		/// Items without a contract do not count as a conflict; they only set the
		/// contract/no-contract mix flag.
		/// </summary>
		public bool ContractTechEquipAndLaborAreCorrect(CoSCAutoTaskInvoice oInvoice, int iEACustomerID, StringBuilder Msgout)
		{
			bool bReturn = true;
			int iID;
			bool foundContractID = false;
			bool foundNegative1 = false;
			_bInvoiceHasLabor = false;

			for (int i = 0; i < oInvoice.AllListBillingItemsForInvoice.Count; i++)
			{
				CoSCAutoTaskBillingItem oBillingItem = oInvoice.AllListBillingItemsForInvoice[i];

				iID = Basic.IDNull;

				// UseType 1 or a linked time entry counts as labor.
				if (((oBillingItem.AllocationCode != null) && (oBillingItem.AllocationCode.UseType == 1)) || ((oBillingItem.TimeEntry != null) && (oBillingItem.TimeEntryID != 0)))
				{
					if (oBillingItem.Contract != null)
					{
						if (_bFoundContract && _iATContractID != oBillingItem.ContractID)
						{
							bReturn = false;
							break;
						}
						_iATContractID = oBillingItem.ContractID;
						_sATContractName = oBillingItem.Contract.ContractName;
						_bFoundContract = true;

						foundContractID = true;
					}
					else
					{
						foundNegative1 = true;
					}

					if (oBillingItem.TimeEntry != null)
					{
						if (oBillingItem.TimeEntry.StartDateTime != Basic.DateNull && oBillingItem.TimeEntry.StartDateTime < _dtEarliestStartOnInvoice)
						{
							_dtEarliestStartOnInvoice = oBillingItem.TimeEntry.StartDateTime;
						}

						if (oBillingItem.TimeEntry.Resource != null)
						{
							// Check Email first
							if (oBillingItem.TimeEntry.Resource.Email != string.Empty && (!MissingTechs.Contains(oBillingItem.TimeEntry.Resource.Email)))
							{
								iID = Connection.GetSingleDBValueNZInt("AgentID", "SHAgents", "Email = '" + (oBillingItem.TimeEntry.Resource.Email ?? string.Empty).Replace("'", "''") + "'");

								if (iID == Basic.IDNull)
								{
									Msgout.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "**WARNING**: Invoice " + oInvoice.InvoiceID.ToString() + " has at least one Billing Item that uses email address \"" + oBillingItem.TimeEntry.Resource.Email + "\" to match technicians. No technician's email was matched in e-automate. Substitute technician will be used." + HTML.EndTR());
									MissingTechs.Add(oBillingItem.TimeEntry.Resource.Email);
								}
							}

							// Try resource Initials
							if (iID == Basic.IDNull && oBillingItem.TimeEntry.Resource.Initials != string.Empty && (!MissingTechs.Contains(oBillingItem.TimeEntry.Resource.Initials)))
							{
								iID = Connection.GetSingleDBValueNZInt("AgentID", "SHAgents", "AgentNumber = '" + (oBillingItem.TimeEntry.Resource.Initials ?? string.Empty).Replace("'", "''") + "'");

								if (iID == Basic.IDNull)
								{
									Msgout.Append((_iInvoiceIdx % 2 == 0 ? HTML.BeginTRMod2() : HTML.BeginTRMod1()) + "**WARNING**: Invoice " + oInvoice.InvoiceID.ToString() + " has at least one Billing Item that uses Resource Initials of \"" + oBillingItem.TimeEntry.Resource.Initials + "\" to match technicians. No technician's number was matched in e-automate. Substitute technician will be used." + HTML.EndTR());
									MissingTechs.Add(oBillingItem.TimeEntry.Resource.Initials);
								}
							}

							// Store the first tech found
							if (iID != Basic.IDNull)
							{
								oBillingItem.TechnicianID = iID;
								if (!_bFoundTech)
								{
									_iFirstEautoTechIDFromATTechID = iID;
									_bFoundTech = true;
								}
							}
						}
					}

					if (oBillingItem.Ticket != null)
					{
						if (_bLookingForFirstBillingItemOnInvoice)
						{
							_bLookingForFirstBillingItemOnInvoice = false;
							_oFirstBillingItemOnInvoice = oBillingItem;
						}
						if (oBillingItem.Ticket.InstalledProduct != null && oBillingItem.Ticket.InstalledProduct.Product != null && oBillingItem.Ticket.InstalledProduct.ReferenceNumber != string.Empty)
						{
							// ReferenceNumber must equal an equipment number in e-automate for
							// labor to be tied to that equipment.
							iID = Connection.GetSingleDBValueNZInt("EquipmentID", "SCEquipments", "EquipmentNumber = '" + (oBillingItem.Ticket.InstalledProduct.ReferenceNumber ?? string.Empty).Replace("'", "''") + "'");
							if (iID != Basic.IDNull)
							{
								if (_bFirstEquipmentOnInvoice == true)
								{
									_bFirstEquipmentOnInvoice = false;
									_iFirstEquipmentIDOnInvoice = iID;
									_oFirstEquipmentBillingItemOnInvoice = oBillingItem;
								}
								oBillingItem.ItemEquipID = iID;
								oBillingItem.ItemHasEquipment = true;
							}
						}
					}

					_bInvoiceHasLabor = true;
					oBillingItem.ItemIsLaborRecord = true;
					if (oBillingItem.Role != null && oBillingItem.Role.EAActivityCode != null)
					{
						_haveRoleNameActivityCodeOverrides = true;
					}
				}

				// If there is a bill item that isn't equipment or something time-related, 
				// then we add it to the work order. If all there are all equipment, while
				// we add the labor to appropriate equipment-based service call, we don't
				// add the billing item separately - we add it to the same service call
				// as the labor - but only one labor is allowed per service call, so
				// if there are multiple equipment billing items, then.. we don't really
				// know what to do.
				if (oBillingItem.ItemHasEquipment == false)
				{
					_bInvoiceContainsOnlyEquipment = false;
				}
			}

			// Match the invoice's contract name against the customer's contracts,
			// falling back to the contract flagged for all contracts.
			if (_bFoundContract && bReturn)
			{
				// Get contracts for Customer
				Results rs = null;
				Command atRetainerContracts = new Command();
				atRetainerContracts.SetProcedure("agnt_ATServiceCallContractData");
				atRetainerContracts.AddInt("@vi_EACustomerID", iEACustomerID);
				if (Connection.ExecuteCommandWithRs(atRetainerContracts, out rs))
				{
					int iMatchContractID = Basic.IDNull;
					int iMatchBillCode = Basic.IDNull;
					int iStarContractID = Basic.IDNull;
					int iStarBillCode = Basic.IDNull;
					bool foundMatch = false;
					bool foundStar = false;
					while (rs.HasMoreRecords())
					{
						string sCustomContract = rs.FieldValueString("CustomContract");
						// An exact match on the contract name wins and stops the scan. Otherwise
						// the first "*" row is used; with neither, the contract and bill code stay
						// unset.
						if (sCustomContract.Equals(_sATContractName))
						{
							iMatchContractID = rs.FieldValueInt("ContractID");
							iMatchBillCode = rs.FieldValueInt("BillCodeID");
							foundMatch = true;
							break;
						}
						else if (sCustomContract.Equals(ALLCONTRACTS) && !foundStar)
						{
							iStarContractID = rs.FieldValueInt("ContractID");
							iStarBillCode = rs.FieldValueInt("BillCodeID");
							foundStar = true;
						}
						rs.MoveNext();
					}
					if (foundMatch)
					{
						_iEAutoContractID = iMatchContractID;
						_iEAutoBillCode = iMatchBillCode;

					}
					else if (foundStar)
					{
						_iEAutoContractID = iStarContractID;
						_iEAutoBillCode = iStarBillCode;
					}
				}
			}

			_haveContractNoContractMix = (foundContractID && foundNegative1);
			return (bReturn && _bInvoiceHasLabor);
		}

		public void ResetValues()
		{
			_bFoundTech = false;
			_bFoundContract = false;
			_iATContractID = Basic.IDNull;
			_iFirstEautoTechIDFromATTechID = Basic.IDNull;
			_bProcessWasClean = true;
			_bThisIsFirstProblem = true;
			_iEAutoBillCode = Basic.IDNull;
			_iEAutoContractID = Basic.IDNull;
			_sATContractName = string.Empty;
			_iFirstEquipmentIDOnInvoice = Basic.IDNull;
			_bFirstEquipmentOnInvoice = true;
			_bLookingForFirstBillingItemOnInvoice = true;
			_oFirstEquipmentBillingItemOnInvoice = null;
			_oFirstBillingItemOnInvoice = null;
			_bInvoiceContainsOnlyEquipment = true;
			_iBillItemIndex = 0;
			_dtEarliestStartOnInvoice = DateTime.Today;
			// This also resets the row index that picks alternating HTML row styles, so the
			// alternation restarts with each invoice.
			_iInvoiceIdx = 0;
			_bInvoiceHasLabor = false;
			_haveContractNoContractMix = false;
			_haveRoleNameActivityCodeOverrides = false;

			// A new list is created rather than cleared, so the calls added to the saved work
			// order are not affected.
			_CallsOnInvoice = new List<EACallCollectionData>();
			_codes = null;

			if (_sbRemarksMessage != null && _sbRemarksMessage.Length > 0)
			{
				_sbRemarksMessage.Clear();
			}
			if (MissingTechs.Count > 0)
			{
				MissingTechs.Clear();
			}
			CoSCAutoTaskAccount.ClearAllAccounts();
			CoSCAutoTaskBillingItem.ClearAllListBillingItems();
			CoSCAutoTaskBillingItem.ClearAllBillingItems();
			CoSCAutoTaskContract.ClearContracts();
			CoSCAutoTaskAllocation.ClearAllAllocations();
			CoSCAutoTaskInstalledProduct.ClearAllInstalledProducts();
			CoSCAutoTaskProduct.ClearAllProducts();
			CoSCAutoTaskResource.ClearAllResources();
			CoSCAutoTaskTicket.ClearAllTickets();
			CoSCAutoTaskTimeEntry.ClearAllTimeEntries();
			CoSCAutoTaskTax.ClearAllTaxes();
			CoSCAutoTaskInternalLocation.ClearAllLocations();
			CoSCAutoTaskRole.ClearAllRoles();
		}
	}
}
