using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DG.Utils;
using DG.Utils.UI;
using System.Windows.Forms;
using System.Data.OleDb;

namespace eaAddIns
{
	public partial class frmSCQContractBulkImport : DGFormBase
	{
		/// <summary>
		/// Adds the skip flag, the translated ID columns and the defaulted audit columns to each of
		/// the four import tables. Columns.Add throws a DuplicateNameException if a name already
		/// exists, so this can run only once per DataSet, before any translation step writes into
		/// these columns.
		/// </summary>
		private void AddWorkingColumns(DataSet importData)
		{
			DataColumn newColumn = null;

			//Add the columns to the Contract Table that will be used to indicate which rows will need to be ignored
			//and also to store the translated keys needed for the execution of the imports.
			DataTable contractTable = importData.Tables["Contracts"];

			//This is the column used to indicate whether or the row should be ignored during the entire import process
			newColumn = new DataColumn("ToBeIgnored", typeof(bool));
			// Rows start out as not ignored. A row is skipped only when it is flagged explicitly.
			newColumn.DefaultValue = false;
			contractTable.Columns.Add(newColumn);
			contractTable.Columns.Add(new DataColumn("CustomerID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ContractCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("BillCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("RenewalCycleID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("BaseBillingCycleID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OverageBillingCycleID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("BillGroupID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("BranchID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("DivisionID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("BillToID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("TaxCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("TaxExemptCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("TermID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("SalesRepID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ReportDefinitionGroupID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ChargeMethodID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ChargeAccountID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToTaxCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToTaxExemptCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToTermID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToReportDefinitionGroupID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToChargeMethodID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("OvgBillToChargeAccountID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ContactID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("JobID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("MiscChargeCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ServiceHourCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("ContractAdjCodeID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("BillToAttn", typeof(string)));
			contractTable.Columns.Add(new DataColumn("BillToAddress", typeof(string)));
			contractTable.Columns.Add(new DataColumn("BillToCity", typeof(string)));
			contractTable.Columns.Add(new DataColumn("BillToState", typeof(string)));
			contractTable.Columns.Add(new DataColumn("BillToZip", typeof(string)));
			contractTable.Columns.Add(new DataColumn("BillToCountry", typeof(string)));
			contractTable.Columns.Add(new DataColumn("OvgBillToAttn", typeof(string)));
			contractTable.Columns.Add(new DataColumn("OvgBillToAddress", typeof(string)));
			contractTable.Columns.Add(new DataColumn("OvgBillToCity", typeof(string)));
			contractTable.Columns.Add(new DataColumn("OvgBillToState", typeof(string)));
			contractTable.Columns.Add(new DataColumn("OvgBillToZip", typeof(string)));
			contractTable.Columns.Add(new DataColumn("OvgBillToCountry", typeof(string)));

			//New QContract ID that will need to be populated ('Batch' the operation)
			contractTable.Columns.Add(new DataColumn("ContractID", typeof(int)));

			//Additional Columns that will be used for the QContractList Object
			contractTable.Columns.Add(new DataColumn("IsRenewable", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("IsBaseArrears", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("SumIndividualBaseRates", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("AllowMeterEstimation", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("IsBill", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("IsGroupInvoices", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("IsTaxable", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("UseIndividualTaxCodes", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("UseAlternateOvgBillTo", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("OvgBillToTaxable", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("OvgBillToUseIndividualTaxCodes", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("BillingEnabled", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("MiscContinuous", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("EnableAgentUsageAlert", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("PooledUsageLimit", typeof(bool)));
			contractTable.Columns.Add(new DataColumn("IsMiscChargeBillCycleFlag", typeof(int)));
			contractTable.Columns.Add(new DataColumn("IsBaseRatePeriodType", typeof(int)));
			// The integer columns in this block without a DefaultValue stay DBNull until the
			// translation step fills them.
			newColumn = new DataColumn("QContractStatusID", typeof(int));
			newColumn.DefaultValue = 1;
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("SyncBillToAddress", typeof(bool));
			newColumn.DefaultValue = true;
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("SyncOvgBillToAddress", typeof(bool));
			newColumn.DefaultValue = true;
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("MiscChargeTaxFlagID", typeof(int));
			newColumn.DefaultValue = 1;
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("MiscChargeTaxFlag", typeof(int));
			newColumn.DefaultValue = 0;
			contractTable.Columns.Add(newColumn);
			contractTable.Columns.Add(new DataColumn("MiscChargeGLID", typeof(int)));
			contractTable.Columns.Add(new DataColumn("MiscChargeDeptID", typeof(int)));
			newColumn = new DataColumn("BillFrequencyID", typeof(int));
			newColumn.DefaultValue = 1;
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("CreatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("UpdatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("CreateDate", typeof(DateTime));
			// DateTime.Now is read once, when the column is created. Every row therefore gets the
			// same timestamp, and it is not the moment each row is inserted.
			newColumn.DefaultValue = DateTime.Now;
			contractTable.Columns.Add(newColumn);
			newColumn = new DataColumn("LastUpdate", typeof(DateTime));
			// This value is captured separately from CreateDate just above, so the two defaults
			// can differ by a few ticks.
			newColumn.DefaultValue = DateTime.Now;
			contractTable.Columns.Add(newColumn);


			//Add the columns to the Equipment Table that will be used to indicate which rows will need to be ignored
			//and also to store the translated keys needed for the execution of the imports.
			DataTable equipmentTable = importData.Tables["Equipment"];

			//This is the column used to indicate whether or the row should be ignored during the entire import process
			newColumn = new DataColumn("ToBeIgnored", typeof(bool));
			newColumn.DefaultValue = false;
			equipmentTable.Columns.Add(newColumn);

			// The column type is taken from the first element of the map entry for the same name.
			// A missing key throws a KeyNotFoundException, and an element that is not a Type fails
			// the cast.
			equipmentTable.Columns.Add(new DataColumn("QContractID", (Type)_SCQContractDetailColumnNames["QContractID"][0]));
			equipmentTable.Columns.Add(new DataColumn("ItemID", (Type)_SCQContractDetailColumnNames["ItemID"][0]));
			equipmentTable.Columns.Add(new DataColumn("MakeID", (Type)_SCQContractDetailColumnNames["MakeID"][0]));
			equipmentTable.Columns.Add(new DataColumn("ModelID", (Type)_SCQContractDetailColumnNames["ModelID"][0]));
			equipmentTable.Columns.Add(new DataColumn("EquipmentID", (Type)_SCQContractDetailColumnNames["EquipmentID"][0]));
			equipmentTable.Columns.Add(new DataColumn("LocationID", (Type)_SCQContractDetailColumnNames["LocationID"][0]));
			equipmentTable.Columns.Add(new DataColumn("TaxCodeID", (Type)_SCQContractDetailColumnNames["TaxCodeID"][0]));
			equipmentTable.Columns.Add(new DataColumn("BillCodeID", (Type)_SCQContractDetailColumnNames["BillCodeID"][0]));
			equipmentTable.Columns.Add(new DataColumn("ServiceHourCodeID", (Type)_SCQContractDetailColumnNames["ServiceHourCodeID"][0]));
			equipmentTable.Columns.Add(new DataColumn("BaseDistributionCodeID", (Type)_SCQContractDetailColumnNames["BaseDistributionCodeID"][0]));
			equipmentTable.Columns.Add(new DataColumn("DivisionID", (Type)_SCQContractDetailColumnNames["DivisionID"][0]));
			equipmentTable.Columns.Add(new DataColumn("BranchID", (Type)_SCQContractDetailColumnNames["BranchID"][0]));
			equipmentTable.Columns.Add(new DataColumn("BalanceSheetGroupID", (Type)_SCQContractDetailColumnNames["BalanceSheetGroupID"][0]));

			// These address columns are added under names that are free in the imported sheet.
			// None of them is renamed later.
			equipmentTable.Columns.Add(new DataColumn("Address", (Type)_SCQContractDetailColumnNames["Address"][0]));
			equipmentTable.Columns.Add(new DataColumn("City", (Type)_SCQContractDetailColumnNames["City"][0]));
			equipmentTable.Columns.Add(new DataColumn("State", (Type)_SCQContractDetailColumnNames["State"][0]));
			equipmentTable.Columns.Add(new DataColumn("Zip", (Type)_SCQContractDetailColumnNames["Zip"][0]));
			equipmentTable.Columns.Add(new DataColumn("Country", (Type)_SCQContractDetailColumnNames["Country"][0]));

			equipmentTable.Columns.Add(new DataColumn("InvoiceNumber", (Type)_SCQContractDetailColumnNames["InvoiceNumber"][0]));
			equipmentTable.Columns.Add(new DataColumn("ConfigQuoteName", (Type)_SCQContractDetailColumnNames["ConfigQuoteName"][0]));
			equipmentTable.Columns.Add(new DataColumn("SONumber", (Type)_SCQContractDetailColumnNames["SONumber"][0]));
			equipmentTable.Columns.Add(new DataColumn("ConfigQuoteDetailID", (Type)_SCQContractDetailColumnNames["ConfigQuoteDetailID"][0]));
			equipmentTable.Columns.Add(new DataColumn("SODetailBinID", (Type)_SCQContractDetailColumnNames["SODetailBinID"][0]));
			equipmentTable.Columns.Add(new DataColumn("FulfillDetailBinID", (Type)_SCQContractDetailColumnNames["FulfillDetailBinID"][0]));

			equipmentTable.Columns.Add(new DataColumn("EquipmentSourceMethod", (Type)_SCQContractDetailColumnNames["EquipmentSourceMethod"][0]));
			// Because the column type comes from the map, the integer default below is converted
			// to that type. A type that cannot hold 1 makes the assignment throw.
			newColumn = new DataColumn("EquipmentInstance", (Type)_SCQContractDetailColumnNames["EquipmentInstance"][0]);
			newColumn.DefaultValue = 1;
			equipmentTable.Columns.Add(newColumn);

			newColumn = new DataColumn("SyncLocationAddress", (Type)_SCQContractDetailColumnNames["SyncLocationAddress"][0]);
			newColumn.DefaultValue = true;
			equipmentTable.Columns.Add(newColumn);

			newColumn = new DataColumn("Quantity", (Type)_SCQContractDetailColumnNames["Quantity"][0]);
			newColumn.DefaultValue = 1;
			equipmentTable.Columns.Add(newColumn);

			// A default of 0 means equipment with no rate is added at a zero unit base rate rather
			// than null.
			newColumn = new DataColumn("UnitBaseRate", (Type)_SCQContractDetailColumnNames["UnitBaseRate"][0]);
			newColumn.DefaultValue = 0;
			equipmentTable.Columns.Add(newColumn);

			newColumn = new DataColumn("CreatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			equipmentTable.Columns.Add(newColumn);

			newColumn = new DataColumn("UpdatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			equipmentTable.Columns.Add(newColumn);

			newColumn = new DataColumn("CreateDate", typeof(DateTime));
			newColumn.DefaultValue = DateTime.Now;
			equipmentTable.Columns.Add(newColumn);

			newColumn = new DataColumn("LastUpdate", typeof(DateTime));
			newColumn.DefaultValue = DateTime.Now;
			equipmentTable.Columns.Add(newColumn);

			// This stays DBNull until the import step assigns a tag to the row.
			equipmentTable.Columns.Add(new DataColumn("BulkImportEquipmentTag", typeof(string)));



			//Add the columns to the MeterGroup Table that will be used to indicate which rows will need to be ignored
			//and also to store the translated keys needed for the execution of the imports.
			DataTable meterGroupTable = importData.Tables["MeterGroups"];

			//This is the column used to indicate whether or the row should be ignored during the entire import process
			newColumn = new DataColumn("ToBeIgnored", typeof(bool));
			newColumn.DefaultValue = false;
			meterGroupTable.Columns.Add(newColumn);

			meterGroupTable.Columns.Add(new DataColumn("QContractID", (Type)_SCQContractMeterGroupColumnNames["QContractID"][0]));
			meterGroupTable.Columns.Add(new DataColumn("OverageTypeID", (Type)_SCQContractMeterGroupColumnNames["OverageTypeID"][0]));
			meterGroupTable.Columns.Add(new DataColumn("OverageMethodID", (Type)_SCQContractMeterGroupColumnNames["OverageMethodID"][0]));
			meterGroupTable.Columns.Add(new DataColumn("OverageBillingCycleID", (Type)_SCQContractMeterGroupColumnNames["OverageBillingCycleID"][0]));
			meterGroupTable.Columns.Add(new DataColumn("DistCodeID", (Type)_SCQContractMeterGroupColumnNames["DistCodeID"][0]));

			// This is renamed to "BillMeterGroupBaseAmount" once the imported column of that name
			// has been dropped.
			meterGroupTable.Columns.Add(new DataColumn("IsBillMeterGroupBaseAmount", typeof(bool)));
			newColumn = new DataColumn("ApplyToExpiration", typeof(bool));
			newColumn.DefaultValue = false;
			meterGroupTable.Columns.Add(newColumn);
			newColumn = new DataColumn("UseOverages", typeof(bool));
			newColumn.DefaultValue = true;
			meterGroupTable.Columns.Add(newColumn);
			newColumn = new DataColumn("CreatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			meterGroupTable.Columns.Add(newColumn);
			newColumn = new DataColumn("UpdatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			meterGroupTable.Columns.Add(newColumn);
			newColumn = new DataColumn("CreateDate", typeof(DateTime));
			newColumn.DefaultValue = DateTime.Now;
			meterGroupTable.Columns.Add(newColumn);
			newColumn = new DataColumn("LastUpdate", typeof(DateTime));
			newColumn.DefaultValue = DateTime.Now;
			meterGroupTable.Columns.Add(newColumn);

			// This stays DBNull until the import step assigns a tag to the row.
			meterGroupTable.Columns.Add(new DataColumn("BulkImportMeterGroupTag", typeof(string)));


			//Add the columns to the Meter Table that will be used to indicate which rows will need to be ignored
			//and also to store the translated keys needed for the execution of the imports.
			DataTable meterTable = importData.Tables["DetailMeters"];

			//This is the column used to indicate whether or the row should be ignored during the entire import process
			newColumn = new DataColumn("ToBeIgnored", typeof(bool));
			newColumn.DefaultValue = false;
			meterTable.Columns.Add(newColumn);

			// These parent keys stay DBNull until the equipment and meter group rows have been
			// saved and their IDs are known.
			meterTable.Columns.Add(new DataColumn("QContractDetailID", typeof(int)));
			meterTable.Columns.Add(new DataColumn("QContractMeterGroupID", typeof(int)));
			meterTable.Columns.Add(new DataColumn("MeterID", typeof(int)));
			meterTable.Columns.Add(new DataColumn("MeterTypeID", typeof(int)));
			// Both the column type and the key used for the lookup come from the map, so the map
			// must contain "StartMeterReadingActual".
			meterTable.Columns.Add(new DataColumn("StartMeterReadingActual", (Type)_SCQContractDetailMeterColumnNames["StartMeterReadingActual"][0]));
			// The lowercase "is" prefix keeps this name distinct from the imported
			// "StartMeterReadingIsEstimate" while both exist. It gets the real name in
			// RenameWorkingColumns.
			meterTable.Columns.Add(new DataColumn("isStartMeterReadingIsEstimate", (Type)_SCQContractDetailMeterColumnNames["StartMeterReadingIsEstimate"][0]));
			newColumn = new DataColumn("CreatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			meterTable.Columns.Add(newColumn);
			newColumn = new DataColumn("UpdatorID", typeof(string));
			newColumn.DefaultValue = "Admin";
			meterTable.Columns.Add(newColumn);
			newColumn = new DataColumn("CreateDate", typeof(DateTime));
			newColumn.DefaultValue = DateTime.Now;
			meterTable.Columns.Add(newColumn);
			newColumn = new DataColumn("LastUpdate", typeof(DateTime));
			newColumn.DefaultValue = DateTime.Now;
			meterTable.Columns.Add(newColumn);
		}

		/// <summary>
		/// Drops the user-friendly source columns once their internal IDs are in the working
		/// columns. Columns.Remove throws an ArgumentException for a name that is not present, so
		/// this can run only once per DataSet, and every listed column must exist.
		/// </summary>
		private void RemoveTranslatedColumns(DataSet importData)
		{
			//Now that the Contract data has been translated from a public identifier/user friendly term to an internal ID
			//we remove the column that contains the usser friendly term so the user will not confused whether the column
			//contains imported data or translated data
			DataTable contractTable = importData.Tables["BulkContractImports"];
			contractTable.Columns.Remove("CustomerNumber");
			contractTable.Columns.Remove("ContractType");
			contractTable.Columns.Remove("BillCode");
			contractTable.Columns.Remove("RenewalCycle");
			contractTable.Columns.Remove("BaseBillingCycle");
			contractTable.Columns.Remove("OverageBillingCycle");
			contractTable.Columns.Remove("BillingGroup");
			contractTable.Columns.Remove("BranchNumber");
			contractTable.Columns.Remove("DivisionNumber");
			contractTable.Columns.Remove("BillToNumber");
			contractTable.Columns.Remove("TaxCode");
			contractTable.Columns.Remove("TaxExemptCode");
			contractTable.Columns.Remove("Term");
			contractTable.Columns.Remove("SalesRepNumber");
			contractTable.Columns.Remove("ReportGroup");
			contractTable.Columns.Remove("ChargeMethod");
			contractTable.Columns.Remove("CardToBill");
			contractTable.Columns.Remove("AlternateOverageBillToNumber");
			contractTable.Columns.Remove("AlternateOverageBillToTaxCode");
			contractTable.Columns.Remove("AlternateOverageBillToTaxExemptCode");
			contractTable.Columns.Remove("AlternateOverageBillToTerm");
			contractTable.Columns.Remove("AlternateOverageBillToReportGroup");
			contractTable.Columns.Remove("AlternateOverageBillToChargeMethod");
			contractTable.Columns.Remove("AlternateOverageBillToCardToBill");
			contractTable.Columns.Remove("ContactNumber");
			contractTable.Columns.Remove("Job");
			contractTable.Columns.Remove("MiscChargeCode");
			contractTable.Columns.Remove("ServiceHours");
			contractTable.Columns.Remove("ContractAdjustmentCode");
			contractTable.Columns.Remove("Renewable");
			contractTable.Columns.Remove("BaseArrears");
			contractTable.Columns.Remove("UseEquipmentBaseRates");
			contractTable.Columns.Remove("AllowBulkMeterEstimation");
			contractTable.Columns.Remove("Bill");
			contractTable.Columns.Remove("GroupInvoices");
			contractTable.Columns.Remove("Taxable");
			contractTable.Columns.Remove("UseEquipmentTaxCode");
			contractTable.Columns.Remove("UseAlternateOverageBillTo");
			contractTable.Columns.Remove("AlternateOverageBillToTaxable");
			contractTable.Columns.Remove("AlternateOverageBillToUseEquipmentTaxCodes");
			contractTable.Columns.Remove("MiscChargeBillingEnabled");
			contractTable.Columns.Remove("MiscChargeBillAlways");
			contractTable.Columns.Remove("UseEAgentContractItemUsageAlerts");
			contractTable.Columns.Remove("PoolItemUsage");
			contractTable.Columns.Remove("MiscChargeBillCycleFlag");
			contractTable.Columns.Remove("BaseRatePeriodType");

			// The skip flag is removed here as well. Every decision about ignored contract rows
			// has to be made before this method runs, because the flag cannot be read afterwards.
			contractTable.Columns.Remove("ToBeIgnored");

			//Now that the Equipment data has been translated from a public identifier/user friendly term to an internal ID
			//we remove the column that contains the usser friendly term so the user will not confused whether the column
			//contains imported data or translated data
			DataTable equipmentTable = importData.Tables["BulkEquipmentImports"];

			equipmentTable.Columns.Remove("ContractTag");
			equipmentTable.Columns.Remove("EquipmentTag");
			// After this line equipment rows no longer carry their skip flag, and the link to a
			// contract is kept only in the translated QContractID.
			equipmentTable.Columns.Remove("ToBeIgnored");
			equipmentTable.Columns.Remove("BranchNumber");
			equipmentTable.Columns.Remove("DivisionNumber");
			equipmentTable.Columns.Remove("BillCode");
			equipmentTable.Columns.Remove("ServiceHours");
			equipmentTable.Columns.Remove("BaseDistributionCode");

			//Now that the Meter Group data has been translated from a public identifier/user friendly term to an internal ID
			//we remove the column that contains the usser friendly term so the user will not confused whether the column
			//contains imported data or translated data
			DataTable meterGroupTable = importData.Tables["BulkMeterGroupImports"];

			meterGroupTable.Columns.Remove("BillMeterGroupBaseAmount");
			meterGroupTable.Columns.Remove("OverageMethod");
			meterGroupTable.Columns.Remove("OverageBillingCycle");
			meterGroupTable.Columns.Remove("OverageDistributionCode");
			meterGroupTable.Columns.Remove("BaseDistributionCode");

			// Once this is removed, the meter group rows no longer show which ones were skipped.
			meterGroupTable.Columns.Remove("ToBeIgnored");

			//Now that the Meter data has been translated from a public identifier/user friendly term to an internal ID
			//we remove the column that contains the usser friendly term so the user will not confused whether the column
			//contains imported data or translated data
			DataTable meterTable = importData.Tables["BulkDetailMeterImports"];

			meterTable.Columns.Remove("StartMeterReadingIsEstimate");
			// Meter rows lose their skip flag here, so the filtering must be finished before this
			// point.
			meterTable.Columns.Remove("ToBeIgnored");
		}

		/// <summary>
		/// This must run after RemoveTranslatedColumns. Several target names, such as Renewable,
		/// Bill, Taxable and BillMeterGroupBaseAmount, are held by the original imported columns
		/// until those are removed. Renaming first would throw a DuplicateNameException.
		/// </summary>
		private void RenameWorkingColumns(DataSet importData)
		{
			DataTable contractTable = importData.Tables["BulkContractImports"];
			// A column indexer returns null for a name that is not in the table. A missing source
			// column therefore fails here with a NullReferenceException, not a clear error.
			contractTable.Columns["ContractTag"].ColumnName = "BulkImportContractTag";
			contractTable.Columns["ExpirationDate"].ColumnName = "ExpDate";
			contractTable.Columns["BlanketPO"].ColumnName = "PONumber";
			contractTable.Columns["LeaseScheduleNumber"].ColumnName = "LeaseSchedule";
			contractTable.Columns["RecurringRemark"].ColumnName = "Remarks";
			contractTable.Columns["ImportNotes"].ColumnName = "Notes";
			// This takes over the name freed when the imported text column "Renewable" was
			// dropped. The same applies to the other Is-prefixed renames below.
			contractTable.Columns["IsRenewable"].ColumnName = "Renewable";
			contractTable.Columns["IsBaseArrears"].ColumnName = "BaseArrears";
			contractTable.Columns["IsBill"].ColumnName = "Bill";
			contractTable.Columns["IsGroupInvoices"].ColumnName = "GroupInvoices";
			contractTable.Columns["IsTaxable"].ColumnName = "Taxable";
			contractTable.Columns["IsMiscChargeBillCycleFlag"].ColumnName = "MiscChargeBillCycleFlag";
			contractTable.Columns["IsBaseRatePeriodType"].ColumnName = "BaseRatePeriodType";

			DataTable equipmentTable = importData.Tables["BulkEquipmentImports"];
			equipmentTable.Columns["LocationRemarks"].ColumnName = "Location";
			equipmentTable.Columns["Notes"].ColumnName = "Remarks";
			equipmentTable.Columns["StartCoverageDate"].ColumnName = "StartDate";
			equipmentTable.Columns["StartBaseBillingDate"].ColumnName = "BillStartDate";

			DataTable meterGroupTable = importData.Tables["BulkMeterGroupImports"];
			meterGroupTable.Columns["MeterGroup"].ColumnName = "QContractMeterGroup";
			// This reuses the name of the imported "BillMeterGroupBaseAmount" column, which
			// RemoveTranslatedColumns drops first.
			meterGroupTable.Columns["IsBillMeterGroupBaseAmount"].ColumnName = "BillMeterGroupBaseAmount";

			DataTable meterTable = importData.Tables["BulkDetailMeterImports"];
			// The working column was added with a lowercase "is" prefix only so it could sit
			// beside the imported "StartMeterReadingIsEstimate". It takes that name once the
			// original is removed.
			meterTable.Columns["isStartMeterReadingIsEstimate"].ColumnName = "StartMeterReadingIsEstimate";
		}

		//Marks the row flagged to be ignored in the tables
		private void MarkRowToBeIgnored(DataRow entry)
		{
			// BeginEdit holds the change as a proposed value. Without the AcceptChanges below, the
			// flag would stay pending instead of being written to the row.
			entry.BeginEdit();
			entry["ToBeIgnored"] = true;
			// AcceptChanges also ends the edit opened by BeginEdit and commits it. The row goes
			// back to Unchanged, so setting the skip flag never shows up as a modification in
			// GetChanges or in the row state.
			entry.AcceptChanges();
		}

		//Indicates if ALL the fields in the record/row contain a NULL
		private bool RecordIsEmpty(DataRow record)
		{
			// Assumes the record is empty until one non-null field proves otherwise.
			bool isEmpty = true;
			// The count comes from the owning table, so helper columns added by AddWorkingColumns
			// are included. The ToBeIgnored default of false is non-null, so a row read after
			// those columns exist is never empty.
			int numColumns = record.Table.Columns.Count;
			// The loop stops at the first non-null field, so a record counts as empty only when
			// every column holds DBNull. An empty string or whitespace is not null, so a row of
			// blank text cells is not treated as empty. A table with zero columns always reports
			// its rows as empty.
			for (int i = 0; i < numColumns && isEmpty; i++)
			{
				if (record.IsNull(i) == false)
				{
					isEmpty = false;
				}
			}

			return isEmpty;
		}
	}
}
