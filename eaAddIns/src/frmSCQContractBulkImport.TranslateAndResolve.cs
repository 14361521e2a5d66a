/*
 * Validates and normalizes the rows of four import tables (contract, equipment, meter group and
 * detail meter) before they are stored, and the per-table passes skip rows already flagged
 * ToBeIgnored. The Translate passes turn Yes/No text columns into bool columns and fill defaults.
 * The Resolve passes map code columns to database IDs through one shared Hashtable, keyed by
 * lookup table name plus the lower-cased value. Problems become warnings in the caller's
 * StringBuilder or set ToBeIgnored, and exceptions are wrapped with table, record number and tag.
 * Equipment rows resolve make, model, item and then existing equipment, because each step reads or
 * overrides the earlier ones.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace eaAddIns
{
public partial class frmSCQContractBulkImport : DG.Utils.UI.DGFormBase
{
/// <summary>
/// Returns false for a null cell. A non-DateTime column is read as a string and parsed with
/// DateTime.Parse. Text that fails to parse, or a year before 1950, counts as invalid, and a
/// non-string value fails the cast and lands in the catch as invalid. A DateTime-typed column uses
/// a year before 1970 as the cutoff instead. For example, the text "1949-12-31" returns true, and
/// so does a stored DateTime in 1969.
/// </summary>
private bool IsInvalidDate(DataRow entry, string columnName)
{
	bool result = false;

	// A misspelled column name throws here instead of reading as a valid date.
	if(!entry.Table.Columns.Contains(columnName))
		throw new System.ApplicationException("Internal: no such column: ["+entry.Table.TableName+"."+columnName+"]");

	if(entry.Table.Columns[columnName].DataType.ToString() != "System.DateTime")
	{
		if(!entry.IsNull(columnName))
		{
			try
			{
				DateTime myDate = System.DateTime.Parse(((string)entry[columnName]));
				result = myDate.Year < 1950;
			}
			catch
			{
				result = true;
			}
		}
	}
	else
	{
		if(!entry.IsNull(columnName))
			result = ((DateTime)entry[columnName]).Year < 1970;
	}

	return result;
}

/// <summary>
/// Fills defaults, converts the Yes/No columns to bools and encodes two flag columns as ints on
/// each contract row. Rows with contradictory or incomplete settings are described in information
/// and flagged ToBeIgnored, but still finish this pass. recordNumber starts at 1 and is raised
/// before use, so the first row reports as record 2. Every numbered loop in this file counts this
/// way.
/// </summary>
private void TranslateContractYesNoDefaultValues(DataTable contractImports, StringBuilder information)
{
	int recordNumber = 1;
	
	foreach(DataRow row in contractImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue					= row["ContractTag"].ToString();
		string miscChargeBillCycleFlags = (row.IsNull("MiscChargeBillCycleFlag")? "BASE" : ((string)row["MiscChargeBillCycleFlag"]).ToUpper());
		string baseRatePeriodType		= (row.IsNull("BaseRatePeriodType")? "MONTH" : ((string)row["BaseRatePeriodType"]).ToUpper());
		int miscChargeBillCycles		= 0;
		// A missing period type reads as MONTH. MONTH is tested first and gives 1, then DAY gives
		// 2, and anything else gives 0, which is forced to 1 below. So "Days" gives 2 and "Week"
		// gives 1.
		int baseRateInterpretation		= (baseRatePeriodType.Contains("MONTH")? 1 : (baseRatePeriodType.Contains("DAY")? 2 : 0));

		// A missing flag reads as BASE. BASE adds 1 and OVERAGE adds 2, so "Base,Overage" gives 3
		// and "OVERAGE" gives 2, while text naming neither is forced to 1. Contains is a substring
		// test, so longer words that embed these still count.
		if(miscChargeBillCycleFlags.Contains("BASE"))
			miscChargeBillCycles += 1;
		if(miscChargeBillCycleFlags.Contains("OVERAGE"))
			miscChargeBillCycles += 2;
		if(miscChargeBillCycles == 0)
			miscChargeBillCycles = 1;
		if(baseRateInterpretation == 0)
			baseRateInterpretation = 1;

		// defaults...
		row.BeginEdit();
		try
		{
			// Null or blank numeric settings get one period and zero pre-billing days and months
			// before the check below reads them.
			if(row.IsNull("BaseRatePeriod") || row["BaseRatePeriod"].ToString().Trim().Length == 0)
				row["BaseRatePeriod"]			= 1;
				
			if(row.IsNull("BasePreBillingNoDays") || row["BasePreBillingNoDays"].ToString().Trim().Length == 0)
				row["BasePreBillingNoDays"]		= 0;
			
			if(row.IsNull("BasePreBillingNoMonths") || row["BasePreBillingNoMonths"].ToString().Trim().Length == 0)
				row["BasePreBillingNoMonths"]	= 0;

			// The int casts need these columns to hold ints by this point. The row is rejected
			// only when both values are non-zero and differ. For example, 5 days with 0 months
			// passes and 5 days with 2 months is rejected, while 3 days with 3 months passes
			// because the values match.
			if((int)row["BasePreBillingNoDays"] != 0 && (int)row["BasePreBillingNoMonths"] != 0 && ((int)row["BasePreBillingNoDays"] != (int)row["BasePreBillingNoMonths"]))
			{
				information.Append("**** Contract record "+(recordNumber).ToString("N0")+" [" + row["ContractTag"].ToString() + "]: Only one of pre-billing days or months should be specified as non-zero value in record." + System.Environment.NewLine);
				row["ToBeIgnored"] = true;
			}

			// Each call writes a bool whether or not the import cell is filled, so these database
			// columns are never null on processed rows. UseAlternateOvgBillTo must be written here
			// before the checks below cast it.
			TranslateYesNoField(row, recordNumber, tagValue, "Renewable",						"IsRenewable");
			TranslateYesNoField(row, recordNumber, tagValue, "BaseArrears",						"IsBaseArrears");
			TranslateYesNoField(row, recordNumber, tagValue, "UseEquipmentBaseRates",			"SumIndividualBaseRates");
			TranslateYesNoField(row, recordNumber, tagValue, "AllowBulkMeterEstimation",		"AllowMeterEstimation");
			TranslateYesNoField(row, recordNumber, tagValue, "Bill",							"IsBill");
			TranslateYesNoField(row, recordNumber, tagValue, "GroupInvoices",					"IsGroupInvoices");
			TranslateYesNoField(row, recordNumber, tagValue, "Taxable",							"IsTaxable");
			TranslateYesNoField(row, recordNumber, tagValue, "UseEquipmentTaxCode",				"UseIndividualTaxCodes");
			TranslateYesNoField(row, recordNumber, tagValue, "UseAlternateOverageBillTo",		"UseAlternateOvgBillTo");
			TranslateYesNoField(row, recordNumber, tagValue, "AlternateOverageBillToTaxable",	"OvgBillToTaxable");
			TranslateYesNoField(row, recordNumber, tagValue, "AlternateOverageBillToUseEquipmentTaxCodes", "OvgBillToUseIndividualTaxCodes");
			TranslateYesNoField(row, recordNumber, tagValue, "MiscChargeBillingEnabled",		"BillingEnabled");
			TranslateYesNoField(row, recordNumber, tagValue, "MiscChargeBillAlways",			"MiscContinuous");
			TranslateYesNoField(row, recordNumber, tagValue, "UseEAgentContractItemUsageAlerts","EnableAgentUsageAlert");
			TranslateYesNoField(row, recordNumber, tagValue, "PoolItemUsage",					"PooledUsageLimit");

			row["IsMiscChargeBillCycleFlag"]	= miscChargeBillCycles;
			row["IsBaseRatePeriodType"]			= baseRateInterpretation;
			// Only null remarks get the "." placeholder; an empty string is kept as it is.
			if(row.IsNull("RecurringRemark"))
				row["RecurringRemark"]			= ".";
			if(row.IsNull("OneTimeRemark"))
				row["OneTimeRemark"]			= ".";
			if(row.IsNull("ImportNotes"))
				row["ImportNotes"]				= ".";
			// The alternate overage bill-to needs both a customer number and a report group. Each
			// missing value adds its own message, so one row can produce two.
			if((bool)row["UseAlternateOvgBillTo"] && IsEmptyOrNull(row, "AlternateOverageBillToNumber"))
			{
				information.Append("**** Contract record "+(recordNumber).ToString("N0")+" [" + row["ContractTag"].ToString() + "]: [UseAlternateOverageBillTo] is set and there is no [AlternateOverageBillToNumber] value!" + System.Environment.NewLine);
				row["ToBeIgnored"] = true;
			}
			if((bool)row["UseAlternateOvgBillTo"] && IsEmptyOrNull(row, "AlternateOverageBillToReportGroup"))
			{
				information.Append("**** Contract record "+(recordNumber).ToString("N0")+" [" + row["ContractTag"].ToString() + "]: [UseAlternateOverageBillTo] is set and there is no [AlternateOverageBillToReportGroup] value!" + System.Environment.NewLine);
				row["ToBeIgnored"] = true;
			}
		}
		finally
		{
			// AcceptChanges ends the edit begun above and commits the row as unchanged. Because it
			// sits in finally, values already written are committed even when a translation throws
			// and the exception leaves the loop.
			row.AcceptChanges();
		}
	}
}

private void TranslateEquipmentYesNoValues(DataTable equipmentImports)
{
	//
	// really had no YesNo values to do...
	//
}

/// <summary>
/// Converts the single Yes/No column of each meter group. The composite ContractTag::MeterGroupTag
/// value only identifies the row in error text. An exception from TranslateYesNoField propagates
/// out of the loop.
/// </summary>
private void TranslateMeterGroupYesNoValues(DataTable meterGroupImports)
{
	int recordNumber = 1;
	
	foreach(DataRow row in meterGroupImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue = row["ContractTag"].ToString() + "::" + (string)row["MeterGroupTag"];

		row.BeginEdit();
		
		TranslateYesNoField(row, recordNumber, tagValue, "BillMeterGroupBaseAmount",		"IsBillMeterGroupBaseAmount");

		row.AcceptChanges();
	}
}

/// <summary>
/// Follows the meter-group pass, with a three-part ContractTag::EquipmentTag::MeterTag tag used
/// only in error text.
/// </summary>
private void TranslateDetailMeterYesNoValues(DataTable detailMeterImports)
{
	int recordNumber = 1;
	
	foreach(DataRow row in detailMeterImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue = row["ContractTag"].ToString() + "::" + (string)row["EquipmentTag"] + "::" + (string)row["MeterTag"];

		row.BeginEdit();
		
		TranslateYesNoField(row, recordNumber, tagValue, "StartMeterReadingIsEstimate",		"isStartMeterReadingIsEstimate");

		row.AcceptChanges();
	}
}

/// <summary>
/// Only "1", "YES" or "TRUE", after trimming and upper-casing, give true. Null, blank, "Y", "No"
/// and any other text give false, so a typo reads as No. The import column must hold strings: a
/// non-string value fails the cast and is rethrown naming the table, record, tag and both columns.
/// </summary>
private void TranslateYesNoField(DataRow importRecord, int recordNumber, string tagValue, string importColumn, string databaseColumn)
{
	bool recordValue = false;

	try
	{
		if(!importRecord.IsNull(importColumn))
		{
			string validationValue = ((string)importRecord[importColumn]).Trim().ToUpper();
			recordValue = (validationValue == "1" || validationValue == "YES" || validationValue == "TRUE");
		}
		importRecord[databaseColumn] = recordValue;
	}
	catch(System.Exception ex)
	{
		throw new System.ApplicationException("Unexpected error in "+importRecord.Table.TableName+" record "+recordNumber.ToString("N0")+" with tag "+tagValue+System.Environment.NewLine+"translating ["+importColumn+"] to ["+databaseColumn+"]!"+System.Environment.NewLine+ex.Message, ex);
	}
}

/// <summary>
/// Replaces a column with one of another type. It adds a column named "temperary", converts each
/// cell, removes the original and then renames the new column; removing first keeps the two names
/// from clashing. The replacement is appended, so the column's ordinal changes. Nothing happens if
/// the column is missing or already has the type.
/// </summary>
private void ChangeColumnDataType(DataTable table, string columnName, System.Type newType)
{
	if(table.Columns.Contains(columnName))
	{
		DataColumn column = table.Columns[columnName];
		if(column.DataType != newType)
		{
			DataColumn newColumn = new DataColumn("temperary", newType);
			table.Columns.Add(newColumn);
			foreach(DataRow row in table.Rows)
			{
				try
				{
					// Convert.ChangeType cannot turn DBNull into value types such as int, so a
					// null cell fails the conversion. Any failure throws with the old and new type
					// names, leaving the "temperary" column added and the original still in place.
					row["temperary"] = Convert.ChangeType(row[columnName], newType);
				}
				catch
				{
					throw new System.ApplicationException("Failed to convert column["+columnName+"] from "+column.DataType.ToString()+" to "+newType.ToString());
				}
			}
			table.Columns.Remove(columnName);
			newColumn.ColumnName = columnName;
		}
	}
}

/// <summary>
/// Resolves every code column of each contract row to its ID. A code that is not found only adds a
/// warning. An exception makes the row ignored and skips that row's remaining lookups, because one
/// try block wraps them all. The three arrays name the extra columns copied from the matched
/// customer or misc charge code entry.
/// </summary>
private void ResolveContractLookupValues(DataTable contractImports, Hashtable lookupValues, StringBuilder issues)
{
	int recordNumber = 1;
	
	foreach(DataRow row in contractImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue = row["ContractTag"].ToString();
		
		try
		{
			string[] billToReferenceColumns =  { "BillToAttn", "BillToAddress", "BillToCity", "BillToState", "BillToZip", "BillToCountry" };
			string[] overageBillToReferenceColumns = { "OvgBillToAttn", "OvgBillToAddress", "OvgBillToCity", "OvgBillToState", "OvgBillToZip", "OvgBillToCountry" };
			string[] miscChargeReferenceColumns = { "MiscChargeTaxFlag", "MiscChargeGLID", "MiscChargeDeptID" };

			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARCustomers", "CustomerNumber", "CustomerID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractCodes", "ContractType", "ContractCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCBillCodes", "BillCode", "BillCodeID");
			// One set of SCBillingCycles entries serves three columns, because keys depend only on
			// the lookup table and the value.
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCBillingCycles", "RenewalCycle", "RenewalCycleID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCBillingCycles", "BaseBillingCycle", "BaseBillingCycleID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCBillingCycles", "OverageBillingCycle", "OverageBillingCycleID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractBillGroups", "BillingGroup", "BillGroupID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "GLBranches", "BranchNumber", "BranchID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "GLDivisions", "DivisionNumber", "DivisionID");
			// BillToNumber must be resolved before CardToBill, whose charge-account key uses the
			// BillToID written here. Likewise, AlternateOverageBillToNumber must come before
			// AlternateOverageBillToCardToBill, which keys on OvgBillToID.
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARCustomers", "BillToNumber", "BillToID", billToReferenceColumns);
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHTaxCodes", "TaxCode", "TaxCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHTaxExemptCodes", "TaxExemptCode", "TaxExemptCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHTerms", "Term", "TermID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHAgents", "SalesRepNumber", "SalesRepID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "RPReportDefinitionGroups", "ReportGroup", "ReportDefinitionGroupID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARChargeMethods", "ChargeMethod", "ChargeMethodID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARChargeAccounts", "CardToBill", "ChargeAccountID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARCustomers", "AlternateOverageBillToNumber", "OvgBillToID", overageBillToReferenceColumns);
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHTaxCodes", "AlternateOverageBillToTaxCode", "OvgBillToTaxCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHTaxExemptCodes", "AlternateOverageBillToTaxExemptCode", "OvgBillToTaxExemptCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHTerms", "AlternateOverageBillToTerm", "OvgBillToTermID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "RPReportDefinitionGroups", "AlternateOverageBillToReportGroup", "OvgBillToReportDefinitionGroupID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARChargeMethods", "AlternateOverageBillToChargeMethod", "OvgBillToChargeMethodID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARChargeAccounts", "AlternateOverageBillToCardToBill", "OvgBillToChargeAccountID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "CMContacts", "ContactNumber", "ContactID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ICJobs", "Job", "JobID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractMiscChargeCodes", "MiscChargeCode", "MiscChargeCodeID", miscChargeReferenceColumns);
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHServiceHourCodes", "ServiceHours", "ServiceHourCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractAdjustmentCodes", "ContractAdjustmentCode", "ContractAdjCodeID");
			
			// mustExist is false, so a contract number with no match adds no warning and
			// ContractID keeps its current value.
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContracts", "ContractNumber", "ContractID", false);
		}
		catch(System.Exception e)
		{
			issues.Append("**** Contract record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): " + e.Message);
			MarkRowToBeIgnored(row);
		}
	}
}

/// <summary>
/// Resolves each equipment row's codes, matches existing equipment and sets EquipmentSourceMethod.
/// Make, Model and Item go in that order because a matched item can override the model, and a
/// matched model can override the make.
/// </summary>
private void ResolveEquipmentLookupValues(DataTable equipmentImports, Hashtable lookupValues, StringBuilder issues)
{
	int recordNumber = 1;
	
	foreach(DataRow row in equipmentImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue = (string)row["ContractTag"] + "::" + (string)row["EquipmentTag"];
		
		try
		{
			string[]	billToLocationReferenceColumns = { "Address", "City", "State", "Zip", "Country" };

			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ICMakes", "Make", "MakeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ICModels", "Model", "ModelID");
			// isItem is false only when the item is found and its lookup flag is not 1. An empty
			// or unmatched item leaves it true.
			bool	isItem		= ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ICItems", "Item", "ItemID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "GLBranches", "BranchNumber", "BranchID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "GLDivisions", "DivisionNumber", "DivisionID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCBillCodes", "BillCode", "BillCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SHServiceHourCodes", "ServiceHours", "ServiceHourCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractBaseDistCodes", "BaseDistributionCode", "BaseDistributionCodeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "ARCustomers", "LocationNumber", "LocationID", billToLocationReferenceColumns);
			
			// Must come after the Item lookup, since it tests whether ItemID was resolved. It must
			// also come before the EquipmentID checks below, which read the ID it may set.
			DetermineIfEquipmentExists(row, recordNumber, tagValue, lookupValues);
			
			// With no EquipmentID matched and isItem true, a missing serial number rejects the
			// row, and no source method is set for it.
			if(isItem && row.IsNull("EquipmentID") && IsEmptyOrNull(row, "SerialNumber"))
			{
				issues.Append("**** Equipment record ["+recordNumber.ToString("N0")+"]  Tag("+tagValue+"): equipment imports must have a serial number!"+System.Environment.NewLine);
				MarkRowToBeIgnored(row);
			}
			else
			{
				// A matched EquipmentID gives source method 2. With no match, a blank equipment
				// number or one that IsNextRegCounterKey accepts gives 0, and any other number
				// gives 1.
				if(row.IsNull("EquipmentID"))
				{
					if(IsEmptyOrNullString(row, "EquipmentNumber") || DG.Utils.Consts.IsNextRegCounterKey((string)row["EquipmentNumber"]))
						row["EquipmentSourceMethod"] = 0;//useNextEquipNum;
					else
						row["EquipmentSourceMethod"] = 1;//useEquipNumOnly;
				}
				else
				{
					row["EquipmentSourceMethod"] = 2;//useEquipID;
				}
			}
		}
		catch(System.Exception e)
		{
			issues.Append("**** Equipment record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): " + e.Message);
			MarkRowToBeIgnored(row);
		}
	}
}

/// <summary>
/// The MeterGroup lookup passes a null ID column, so it only checks existence: a match writes
/// nothing and a miss adds a warning. Failures are reported under a "Contract record" prefix and
/// mark the row ignored.
/// </summary>
private void ResolveMeterGroupLookupValues(DataTable meterGroupImports, Hashtable lookupValues, StringBuilder issues)
{
	int recordNumber = 1;
	
	foreach(DataRow row in meterGroupImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue = row["ContractTag"].ToString() + "::" + (string)row["MeterGroupTag"];
		
		try
		{
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractMeterGroups", "MeterGroup", (string)null);
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCOverageMethods", "OverageMethod", "OverageMethodID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCBillingCycles", "OverageBillingCycle", "OverageBillingCycleID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractOverageTypes", "OverageDistributionCode", "OverageTypeID");
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "SCContractBaseDistCodes", "BaseDistributionCode", "DistCodeID");
		}
		catch(System.Exception e)
		{
			issues.Append("**** Contract record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): " + e.Message + System.Environment.NewLine);
			MarkRowToBeIgnored(row);
		}
	}
}

/// <summary>
/// Resolves only the meter type; an exception reports the row and marks it ignored.
/// </summary>
private void ResolveDetailMeterLookupValues(DataTable detailMeterImports, Hashtable lookupValues, StringBuilder issues)
{
	int recordNumber = 1;
	
	foreach(DataRow row in detailMeterImports.Rows)
	{
		recordNumber++;
		
		if((bool)row["ToBeIgnored"])
			continue;
		
		string tagValue = row["ContractTag"].ToString() + "::" + (string)row["EquipmentTag"] + "::" + (string)row["MeterTag"];
		
		try
		{
			ResolveSpecificLookupValue(row, recordNumber, tagValue, lookupValues, issues, "MTMeterTypes", "MeterType", "MeterTypeID");
		}
		catch(System.Exception e)
		{
			issues.Append("**** Detail Meter record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): " + e.Message + System.Environment.NewLine);
			MarkRowToBeIgnored(row);
		}
	}
}

/// <summary>
/// These overloads default mustExist to true and otherColumns to null.
/// </summary>
private bool ResolveSpecificLookupValue(DataRow tableRow, int recordNumber, string tagValue, Hashtable lookupValues, StringBuilder issues, string tableName, string columnName, string columnID)
{
	return ResolveSpecificLookupValue(tableRow, recordNumber, tagValue, lookupValues, issues, tableName, columnName, columnID, true, null);
}

private bool ResolveSpecificLookupValue(DataRow tableRow, int recordNumber, string tagValue, Hashtable lookupValues, StringBuilder issues, string tableName, string columnName, string columnID, bool mustExist)
{
	return ResolveSpecificLookupValue(tableRow, recordNumber, tagValue, lookupValues, issues, tableName, columnName, columnID, mustExist, null);
}

private bool ResolveSpecificLookupValue(DataRow tableRow, int recordNumber, string tagValue, Hashtable lookupValues, StringBuilder issues, string tableName, string columnName, string columnID, string[] otherColumns)
{
	return ResolveSpecificLookupValue(tableRow, recordNumber, tagValue, lookupValues, issues, tableName, columnName, columnID, true, otherColumns);
}

/// <summary>
/// Looks up one code column and writes the matched ID into columnID. Customers, misc charge codes,
/// items, models, branches and divisions get special handling, since their entries are arrays or
/// depend on company settings. Returns false only for a found item whose flag is not 1, and true
/// otherwise, including empty values and misses. A miss warns only when mustExist is set and never
/// marks the row ignored.
/// </summary>
private bool ResolveSpecificLookupValue(DataRow tableRow, int recordNumber, string tagValue, Hashtable lookupValues, StringBuilder issues, string tableName, string columnName, string columnID, bool mustExist, string[] otherColumns)
{
	bool result = true;
	
	try
	{
		// When the code column is empty, nothing is looked up. Customer reference columns get
		// "????" and misc charge columns get 0. Branch and division get the company default only
		// when the cell is truly null and the feature is off, so an empty string there leaves the
		// ID unchanged.
		if(IsEmptyOrNullString(tableRow, columnName))
		{
			if(tableName == "ARCustomers" && otherColumns != null)
			{
				tableRow.BeginEdit();
				foreach(string colName in otherColumns)
					tableRow[colName] = "????";
				tableRow.AcceptChanges();
			}
			else if(tableName == "SCContractMiscChargeCodes" && otherColumns != null)
			{
				tableRow.BeginEdit();
				foreach(string colName in otherColumns)
					tableRow[colName] = 0;
				tableRow.AcceptChanges();
			}
			else if(tableName == "GLBranches")
			{
				if(tableRow.IsNull(columnName))
				{
					if(!DG.EA.BL.CoConnection.Instance.GL.Branches.ShowBranching)
					{
						tableRow[columnID] = DG.EA.BL.CoDBUtilities.cocn.GL.Branches.DefaultBranchID;
						tableRow.AcceptChanges();
					}
				}
			}
			else if(tableName == "GLDivisions")
			{
				if(tableRow.IsNull(columnName))
				{
					if(!DG.EA.BL.CoConnection.Instance.GL.Divisions.ShowDivisions)
					{
						tableRow[columnID] = DG.EA.BL.CoDBUtilities.cocn.GL.Divisions.MainDivisionID;
						tableRow.AcceptChanges();
					}
				}
			}

			return result;
		}
	
		// A key is the lookup table, a colon and the trimmed lower-case value, so "Net 30 " in
		// Term looks up "SHTerms:net 30". Matching therefore ignores case and outer spaces.
		string tempValue = ((string)tableRow[columnName]).Trim().ToLower();
		// Charge accounts are keyed per customer. For example, card "Visa" with BillToID 12 gives
		// "ARChargeAccounts:visa:12", so BillToID (OvgBillToID for the alternate overage card) must
		// already be an int here.
		string tempKey = tableName+":"+tempValue + (tableName == "ARChargeAccounts"? ":"+((int)tableRow[columnID == "OvgBillToChargeAccountID"? "OvgBillToID" : "BillToID"]).ToString() : "");
		
		if(lookupValues.ContainsKey(tempKey))
		{
			tableRow.BeginEdit();
			// Customer entries are arrays with the ID first. Six-column bill-to lists copy from
			// index 1 onward. The five-column location list starts at index 2, so Address takes
			// index 2 and Country takes index 6.
			if(tableName == "ARCustomers")
			{
				object[] rowValues = (object[])lookupValues[tempKey];
				tableRow[columnID] = (int)rowValues[0];
				if(otherColumns != null)
				{
					int colID = (otherColumns.Length == 6? 1 : 2);
					foreach(string colName in otherColumns)
						tableRow[colName] = (string)rowValues[colID++];
				}
			}
			else if(tableName == "SCContractMiscChargeCodes")
			{
				// Entries hold the ID, then one value per reference column. With four entries
				// colStart is 3, so the first two columns are always copied and the last only when
				// positive. For {7, 1, 40, 0} the row gets ID 7, tax flag 1 and GL ID 40, and its
				// department ID is left as it was.
				object[] rowValues = (object[])lookupValues[tempKey];
				int 	colStart = (rowValues.Length - 1);
				tableRow[columnID] = (int)rowValues[0];
				if(otherColumns != null)
				{
					int colID = 1;
					foreach(string colName in otherColumns)
					{
						if(colID < colStart || (int)rowValues[colID] > 0)
							tableRow[colName] = (int)rowValues[colID++];
					}
				}
			}
			else if(tableName == "ICItems")
			{
				// Item entries hold the ID, a flag that becomes the return value, and the item's
				// model ID, which is then forced onto the row.
				object[] rowValues = (object[])lookupValues[tempKey];
				tableRow[columnID] = (int)rowValues[0];
				result = (1 == (int)rowValues[1]);
				OverrideModelIfAppropriate(tableRow, rowValues[2], lookupValues, issues, recordNumber, tagValue);
			}
			else if(tableName == "ICModels")
			{
				// Model entries hold the ID and the model's make ID, which is then forced onto the
				// row.
				object[] rowValues = (object[])lookupValues[tempKey];
				tableRow[columnID] = (int)rowValues[0];
				OverrideMakeIfAppropriate(tableRow, rowValues[1], lookupValues, issues, recordNumber, tagValue);
			}
			else if(tableName == "GLBranches")
			{
				// Branch and division entries are plain ints. With the feature off, the company
				// default replaces whatever matched.
				if(DG.EA.BL.CoConnection.Instance.GL.Branches.ShowBranching)
					tableRow[columnID] = (int)lookupValues[tempKey];
				else
					tableRow[columnID] = DG.EA.BL.CoDBUtilities.cocn.GL.Branches.DefaultBranchID;
			}
			else if(tableName == "GLDivisions")
			{
				if(DG.EA.BL.CoConnection.Instance.GL.Divisions.ShowDivisions)
					tableRow[columnID] = (int)lookupValues[tempKey];
				else
					tableRow[columnID] = DG.EA.BL.CoDBUtilities.cocn.GL.Divisions.MainDivisionID;
			}
			else if(columnID != null)
				tableRow[columnID] = (int)lookupValues[tempKey];
			
			tableRow.AcceptChanges();
		}
		else if(mustExist)
		{
			// The warning shows the full key, including the customer ID for charge accounts, and
			// the lower-cased value.
			issues.Append("     Warning: " + tableRow.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): no lookup key <"+tempKey+"> for column {"+columnName+"} with value <" + tempValue + ">!" + System.Environment.NewLine);
		}
	}
	catch(System.Exception ex)
	{
		// Any exception, such as a failed int cast when BillToID is still null for a
		// charge-account key, is rethrown with the record, table, column and lookup table. The
		// per-table Resolve loops then mark the row ignored.
		throw new System.ApplicationException("Unexpected exception resolving record "+recordNumber.ToString("N0")+" from [" + tableRow.Table.TableName + "." + columnName + "] from [" + tableName + "]!" + System.Environment.NewLine + ex.Message, ex);
	}

	return result;
}
	
/// <summary>
/// Makes the row's model match the matched item's model, adding a warning for each change. An item
/// without a model clears any model on the row, and the make with it. A missing or differing model
/// is replaced from the item's model entry. When the row already has the item's model, nothing
/// changes and the make is not rechecked here.
/// </summary>
private void OverrideModelIfAppropriate(DataRow record, object withModelID, Hashtable lookupValues, StringBuilder issues, int recordNumber, string tagValue)
{
	if(withModelID == null)
	{
		if(!record.IsNull("ModelID"))
		{
			//
			// above condition always persists if item given and it has no model!
			// ASSUMPTION: We should force removal of incorrect model as this is what
			//             model list in UI does...
			//
			issues.Append("     Warning: " + record.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): model value cleared as item has no model." + System.Environment.NewLine);
			record["Model"]		= "";
			record["ModelID"]	= DBNull.Value;
			OverrideMakeIfAppropriate(record, null, lookupValues, issues, recordNumber, tagValue);
		}
	}
	else
	{
		// The "@" keys index models by ID, apart from the name-based "ICModels:" keys. An entry
		// must exist for this ID, because its description and make ID are read without a check.
		object[] modelRowValues = (object[])lookupValues["ICModels@"+((int)withModelID).ToString()];
		
		if(record.IsNull("ModelID"))
		{
			issues.Append("     Warning: " + record.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): model value set from item record." + System.Environment.NewLine);
			record["Model"]	  = ((string)modelRowValues[0]);
			record["ModelID"] = (int)withModelID;
			OverrideMakeIfAppropriate(record, modelRowValues[1], lookupValues, issues, recordNumber, tagValue);
		}
		else if((int)withModelID != (int)record["ModelID"])
		{
			issues.Append("     Warning: " + record.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): model value overridden from item record." + System.Environment.NewLine);
			record["Model"]	  = ((string)modelRowValues[0]);
			record["ModelID"] = (int)withModelID;
			OverrideMakeIfAppropriate(record, modelRowValues[1], lookupValues, issues, recordNumber, tagValue);
		}
	}
}

/// <summary>
/// Makes the row's make match the model's make. A model without a make clears any make on the row.
/// A missing or differing make is replaced with the description stored under the "ICMakes@" key for
/// that ID.
/// </summary>
private void OverrideMakeIfAppropriate(DataRow record, object withMakeID, Hashtable lookupValues, StringBuilder issues, int recordNumber, string tagValue)
{
	if(withMakeID == null)
	{
		if(!record.IsNull("MakeID"))
		{
			//
			// above condition always persists if model given and it has no make!
			// ASSUMPTION: We should force removal of incorrect make as this is what
			//             model list in UI does...
			//
			issues.Append("     Warning: " + record.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): make value cleared as model has no make." + System.Environment.NewLine);
			record["Make"]		= "";
			record["MakeID"]	= DBNull.Value;
		}
	}
	else
	{
		string makeDescription = (string)lookupValues["ICMakes@"+((int)withMakeID).ToString()];
		
		if(record.IsNull("MakeID"))
		{
			issues.Append("     Warning: " + record.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): make value set from model record." + System.Environment.NewLine);
			record["Make"]	  = makeDescription;
			record["MakeID"]  = withMakeID;
		}
		else if((int)withMakeID != (int)record["MakeID"])
		{
			issues.Append("     Warning: " + record.Table.TableName + " record ["+recordNumber.ToString("N0")+"] Tag("+tagValue+"): make value overridden from model record." + System.Environment.NewLine);
			record["Make"]	  = makeDescription;
			record["MakeID"]  = withMakeID;
		}
	}
}

/// <summary>
/// Looks up existing equipment with keys built from the lower-cased equipment number, item text and
/// serial number. For number "E7", item "K2", serial "S9" and ItemID resolved, the keys are
/// "SCEquipments:e7", "SCEquipments:e7!k2" and "SCEquipments:e7$k2@s9". With ItemID unresolved, the
/// serial key is "SCEquipments:e7@s9", and with no number it is "SCEquipments$k2@s9". When nothing
/// matches, EquipmentID is left untouched.
/// </summary>
private void DetermineIfEquipmentExists(DataRow tableRow, int recordNumber, string tagValue, Hashtable lookupValues)
{
	int		equipmentID		= 0;
	string	hasEquipNum		= (IsEmptyOrNull(tableRow, "EquipmentNumber")? null : ((string)tableRow["EquipmentNumber"]).ToLower());
	string	hasItem			= (IsEmptyOrNull(tableRow, "Item")? null : ((string)tableRow["Item"]).ToLower());
	// A missing serial number becomes an empty string rather than null, so the Length tests below
	// need no null check.
	string	hasSerNum		= (IsEmptyOrNull(tableRow, "SerialNumber")? "" : ((string)tableRow["SerialNumber"]).ToLower());
	string	eqKeyByNum		= null;
	string	eqKeyByItem		= null;
	string	eqKeyBySN		= null;
	string	eqKeyBySNOnly	= null;
	bool	itemNotResolved	= tableRow.IsNull("ItemID");
	bool	eqByNumExists	= false;
	bool	eqByItemExists	= false;
	bool	eqBySNExists	= false;
	bool	eqBySNOnlyExist	= false;
	
	//
	// Recall: two ways to reference existing equipment:
	//			1: equipment number (goes anywhere with or without: item; implies serial # & item)
	//			2: item + serial number (if no equipment #)
	//
	// Do we have existing equipment so referenced?
	//
	if(hasEquipNum != null)
	{
		eqKeyByNum   = "SCEquipments:"+hasEquipNum;
		eqByNumExists = lookupValues.Contains(eqKeyByNum);
		
		if(itemNotResolved)
		{
			if(hasSerNum.Length > 0)
			{
				eqKeyBySNOnly = "SCEquipments:"+hasEquipNum+"@"+hasSerNum;
				eqBySNOnlyExist = lookupValues.Contains(eqKeyBySNOnly);
			}
		}
		else
		{
			eqKeyByItem  = "SCEquipments:"+hasEquipNum+"!"+hasItem;
			eqByItemExists = lookupValues.Contains(eqKeyByItem);
			if(hasSerNum.Length > 0)
			{
				eqKeyBySN  = "SCEquipments:"+hasEquipNum+"$"+hasItem+"@"+hasSerNum;
				eqBySNExists = lookupValues.Contains(eqKeyBySN);
			}
		}
	}
	else if(!itemNotResolved && hasSerNum.Length > 0)
	{
		//
		// can only accept if this equipment is unique
		//
		eqKeyBySN  = "SCEquipments$"+hasItem+"@"+hasSerNum;
		eqBySNExists = lookupValues.Contains(eqKeyBySN);
	}

	// A number that matches nothing skips this block and leaves equipmentID at 0, even if item and
	// serial would match. Without a usable item, a given serial must match the number+serial key
	// or the row is rejected.
	if(hasEquipNum != null && eqByNumExists)
	{
		//
		// go by equipment number only when given, but verify other specifications
		//
		if(hasItem == null || itemNotResolved)
		{
			//
			// cannot use item+number to locate
			//
			if(eqKeyBySNOnly == null)
			{
				// The bare number match is used only when no serial number was given.
				equipmentID = (int)lookupValues[eqKeyByNum];
			}
			else if(eqBySNOnlyExist)
				equipmentID = (int)lookupValues[eqKeyBySNOnly];
			else
				throw new System.ApplicationException("Improper equipment specification in record "+recordNumber.ToString("N0")+" of ["+tableRow.Table.TableName+"]: equipment exists with this equipment number ("+hasEquipNum+") but not with this serial number ("+hasSerNum+")!" + System.Environment.NewLine);
		}
		else
		{
			// With an item but no serial, only the number+item key can match, and a miss leaves no
			// ID without raising an error.
			if(hasSerNum.Length == 0)
			{
				//
				// cannot use sn+number to locate (assumes null sn)
				//
				if(eqByItemExists)
					equipmentID = (int)lookupValues[eqKeyByItem];
			}
			else	// have both item and serial number
			{
				// With both item and serial, a number+item match wins without consulting the
				// serial key. Otherwise the number+item+serial key must exist, or the row is
				// rejected.
				if(!itemNotResolved && hasSerNum.Length > 0 && eqByItemExists)
				{
					//
					// good, we have equipment with the given equipment #, item and serial number!
					//
					equipmentID = (int)lookupValues[eqKeyByItem];
				}
				else
				{
					//
					// the following is not an option for user as they explicitly gave an equipment number...
					//
					if(itemNotResolved && hasSerNum.Length > 0 && !eqBySNExists)
						throw new System.ApplicationException("Improper equipment specification in record "+recordNumber.ToString("N0")+" of ["+tableRow.Table.TableName+"]: equipment exists with this equipment number ("+hasEquipNum+") but not with this item+serial number ("+hasSerNum+")!" + System.Environment.NewLine);
					if(!itemNotResolved && hasSerNum.Length > 0 && !eqBySNExists)
						throw new System.ApplicationException("Improper equipment specification in record "+recordNumber.ToString("N0")+" of ["+tableRow.Table.TableName+"]: equipment exists with this equipment number ("+hasEquipNum+") but not with this item+serial number ("+hasSerNum+")!" + System.Environment.NewLine);

					//
					// so item unresolved & have item serial number: have the unique equipment based on it
					// OR resolved item and hav serial numebr: unique equipment...
					//
					if(eqBySNExists)
						equipmentID = (int)lookupValues[eqKeyBySN];
				}
			}
		}
	} 
	else if(hasEquipNum == null && eqKeyBySN != null && eqBySNExists)
	{
		// Without an equipment number, an item+serial match supplies the ID.
		equipmentID = (int)lookupValues[eqKeyBySN];
	}
	
	// An ID is written only when positive, so an EquipmentID already on the row survives a failed
	// match.
	if(equipmentID > 0)
	{
		tableRow.BeginEdit();
		tableRow["EquipmentID"]	= equipmentID;
		tableRow.AcceptChanges();
	}
}
}
}
