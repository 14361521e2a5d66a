/*
 * Imports quoted contracts in bulk from four sheets: Contracts, Equipment, MeterGroups and
 * DetailMeters. RunImport reads, checks, translates and validates them, drops skipped rows, and
 * renames the tables and columns to the database layouts. CopyIntoTables then inserts the four
 * kinds of record, parents first, in one transaction. Hashtables keyed by tag hand each new ID
 * down to the child rows. The layout dictionaries fix the types text files are read with and the
 * exact columns each insert writes. Every step reports to the issues file, and _iContractsImported
 * carries the result to the OK message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using DG.Utils;
using DG.Utils.UI;

namespace eaAddIns
{
	/// <summary>
	/// The core of the bulk import of quoted contracts (the list's "Bulk Import" command): the dialog's
	/// fields and handlers, the column layouts of the four import sheets (Contracts, Equipment,
	/// MeterGroups, DetailMeters) and of the quoted-contract tables they are copied into, and the run
	/// itself. The sheets come from one Excel workbook (through the ACE OLE DB provider, Windows only)
	/// or from four tab-delimited text files with a header line. Every step writes what it finds into
	/// the issues file.
	/// </summary>
	public partial class frmSCQContractBulkImport : DGFormBase
	{
		private const string ME_NAME = "frmSCQContractBulkImport";

		#region Controls
		private System.ComponentModel.IContainer components = null;
		private DGRadioButton optImportFromExcel;
		private DGRadioButton optImportFromText;
		private DGLabel lblExcelFilePath;
		private DGButton cmdOpenExcelFile;
		private DGTextbox txtExcelFile;
		private DGLabel lblContractFilePath;
		private DGButton cmdOpenContractsFile;
		private DGTextbox txtContractsFile;
		private DGLabel lblEquipmentFilePath;
		private DGButton cmdOpenEquipmentFile;
		private DGTextbox txtEquipmentFile;
		private DGLabel lblMeterGroupsFilePath;
		private DGButton cmdOpenMeterGroupsFile;
		private DGTextbox txtMeterGroupsFile;
		private DGLabel lblDetailMetersFilePat;
		private DGButton cmdOpenDetailMetersFile;
		private DGTextbox txtDetailMetersFile;
		private DGLabel lblIssuesFilePath;
		private DGButton cmdOpenIssuesFile;
		private DGTextbox txtIssuesfile;
		private DGButton cmdOK;
		private DGButton cmdCancel;
		private TableLayoutPanel tableLayoutPanel1;
		/// <summary>
		/// Read once at the start of RunImport; changing it during a run has no effect.
		/// </summary>
		private DGCheckBox chkImportOnlyIfNoErrors;
		#endregion

		#region Layouts
		/// <summary>
		/// Reset to 0 when a run starts and set only after the transaction commits, so a failed or
		/// refused run reports 0.
		/// </summary>
		private int _iContractsImported;

		/// <summary>The columns of the Contracts sheet and the type each is read as.</summary>
		private readonly Dictionary<string, Type> _ContractImportSchema = Schema(
			typeof(string), "ContractTag", "ContractNumber", "CustomerNumber", "Description", "ContractType", "BillCode", "RenewalCycle",
			"Renewable", "BaseBillingCycle", "BaseRatePeriodType", "BaseArrears", "UseEquipmentBaseRates", "OverageBillingCycle",
			"AllowBulkMeterEstimation", "Bill", "GroupInvoices", "BillingGroup", "BranchNumber", "DivisionNumber", "BillToNumber",
			"ContactNumber", "Contact", "Phone", "FAX", "BlanketPO", "Taxable", "TaxCode", "TaxExemptCode", "UseEquipmentTaxCode", "Term",
			"SalesRepNumber", "ReportGroup", "ChargeMethod", "CardToBill", "UseAlternateOverageBillTo", "AlternateOverageBillToNumber",
			"AlternateOverageBillToTaxable", "AlternateOverageBillToTaxCode", "AlternateOverageBillToTaxExemptCode",
			"AlternateOverageBillToUseEquipmentTaxCodes", "AlternateOverageBillToTerm", "AlternateOverageBillToReportGroup",
			"AlternateOverageBillToChargeMethod", "AlternateOverageBillToCardToBill", "Job", "LeaseScheduleNumber", "MiscChargeCode",
			"MiscChargeDescription", "MiscChargeBillingEnabled", "MiscChargeBillAlways", "MiscChargeBillCycleFlag", "ContractAdjustmentCode",
			"ServiceHours", "UseEAgentContractItemUsageAlerts", "PoolItemUsage", "RecurringRemark", "OneTimeRemark", "ImportNotes")
			.With(typeof(DateTime), "StartDate", "ExpirationDate", "BaseStartBillingDate", "OverageStartBillingDate")
			.With(typeof(double), "BaseRate", "MiscChargeQuantity", "MiscChargeRate")
			.With(typeof(int), "BaseRatePeriod", "BasePreBillingNoDays", "BasePreBillingNoMonths");

		/// <summary>The columns of the Equipment sheet.</summary>
		private readonly Dictionary<string, Type> _EquipmentImportSchema = Schema(
			typeof(string), "ContractTag", "EquipmentTag", "EquipmentNumber", "Item", "Make", "Model", "SerialNumber", "LocationNumber",
			"LocationRemarks", "IPAddress", "MACAddress", "BillCode", "ServiceHours", "BaseDistributionCode", "BranchNumber", "DivisionNumber", "Notes")
			.With(typeof(DateTime), "StartCoverageDate", "StartBaseBillingDate")
			.With(typeof(double), "BaseRate");

		/// <summary>The columns of the MeterGroups sheet.</summary>
		private readonly Dictionary<string, Type> _MeterGroupImportSchema = Schema(
			typeof(string), "ContractTag", "MeterGroupTag", "MeterGroup", "Description", "BillMeterGroupBaseAmount", "OverageMethod",
			"OverageBillingCycle", "OverageDistributionCode", "BaseDistributionCode")
			.With(typeof(double), "OverageRate", "CreditRate")
			.With(typeof(int), "RoundBaseAmountDigits");

		/// <summary>The columns of the DetailMeters sheet.</summary>
		private readonly Dictionary<string, Type> _DetailMeterImportSchema = Schema(
			typeof(string), "ContractTag", "EquipmentTag", "MeterGroupTag", "MeterTag", "MeterType", "StartMeterReadingIsEstimate")
			.With(typeof(DateTime), "StartMeterReadingDate", "StartMeterReadingOverrideBillingDate")
			.With(typeof(double), "StartMeterReadingDisplay")
			.With(typeof(int), "ExpectedMonthlyVolume");

		/// <summary>
		/// The SCQContracts columns the import writes: name -> { type in memory, nulls allowed }. The prepared
		/// contract table must hold exactly these.
		/// </summary>
		private readonly Dictionary<string, object[]> _SCQContractColumnNames = Columns(
			typeof(string), true, "ContractNumber", "Description", "Contact", "Phone", "FAX", "PONumber", "LeaseSchedule", "MiscChargeDescription",
			"Remarks", "OneTimeRemark", "Notes", "BillToAttn", "BillToAddress", "BillToCity", "BillToState", "BillToZip", "BillToCountry",
			"OvgBillToAttn", "OvgBillToAddress", "OvgBillToCity", "OvgBillToState", "OvgBillToZip", "OvgBillToCountry")
			.With(typeof(string), false, "BulkImportContractTag", "CreatorID", "UpdatorID")
			.With(typeof(DateTime), false, "StartDate", "CreateDate", "LastUpdate")
			.With(typeof(DateTime), true, "ExpDate", "BaseStartBillingDate", "OverageStartBillingDate")
			.With(typeof(double), true, "BaseRate", "MiscChargeQuantity", "MiscChargeRate")
			.With(typeof(int), true, "BaseRatePeriod", "BasePreBillingNoDays", "BasePreBillingNoMonths", "ContractCodeID", "BillCodeID",
				"RenewalCycleID", "BaseBillingCycleID", "OverageBillingCycleID", "BillGroupID", "BranchID", "DivisionID", "BillToID", "TaxCodeID",
				"TaxExemptCodeID", "TermID", "SalesRepID", "ReportDefinitionGroupID", "ChargeMethodID", "ChargeAccountID", "OvgBillToID",
				"OvgBillToTaxCodeID", "OvgBillToTaxExemptCodeID", "OvgBillToTermID", "OvgBillToReportDefinitionGroupID", "OvgBillToChargeMethodID",
				"OvgBillToChargeAccountID", "ContactID", "JobID", "MiscChargeCodeID", "ServiceHourCodeID", "ContractAdjCodeID", "ContractID",
				"MiscChargeBillCycleFlag", "BaseRatePeriodType", "MiscChargeTaxFlagID", "MiscChargeTaxFlag", "MiscChargeGLID", "MiscChargeDeptID",
				"BillFrequencyID")
			.With(typeof(int), false, "CustomerID", "QContractStatusID")
			.With(typeof(bool), true, "Renewable", "BaseArrears", "SumIndividualBaseRates", "AllowMeterEstimation", "Bill", "GroupInvoices",
				"Taxable", "UseIndividualTaxCodes", "UseAlternateOvgBillTo", "OvgBillToTaxable", "OvgBillToUseIndividualTaxCodes", "BillingEnabled",
				"MiscContinuous", "EnableAgentUsageAlert", "PooledUsageLimit", "SyncBillToAddress", "SyncOvgBillToAddress");

		/// <summary>The SCQContractDetails columns the import writes.</summary>
		private readonly Dictionary<string, object[]> _SCQContractDetailColumnNames = Columns(
			typeof(string), true, "EquipmentNumber", "Item", "Make", "Model", "SerialNumber", "LocationNumber", "Location", "IPAddress",
			"MACAddress", "Remarks", "Address", "City", "State", "Zip", "Country", "InvoiceNumber", "ConfigQuoteName", "SONumber")
			.With(typeof(string), false, "BulkImportEquipmentTag", "CreatorID", "UpdatorID")
			.With(typeof(DateTime), true, "StartDate", "BillStartDate")
			.With(typeof(DateTime), false, "CreateDate", "LastUpdate")
			.With(typeof(double), true, "BaseRate", "UnitBaseRate")
			.With(typeof(double), false, "Quantity")
			.With(typeof(int), true, "QContractID", "ItemID", "MakeID", "ModelID", "EquipmentID", "LocationID", "TaxCodeID", "BillCodeID",
				"ServiceHourCodeID", "BaseDistributionCodeID", "DivisionID", "BranchID", "BalanceSheetGroupID", "ConfigQuoteDetailID",
				"SODetailBinID", "FulfillDetailBinID")
			.With(typeof(int), false, "EquipmentSourceMethod", "EquipmentInstance")
			.With(typeof(bool), false, "SyncLocationAddress");

		/// <summary>The SCQContractMeterGroups columns the import writes (ContractTag and MeterGroupTag ride along).</summary>
		private readonly Dictionary<string, object[]> _SCQContractMeterGroupColumnNames = Columns(
			typeof(string), true, "QContractMeterGroup", "Description")
			.With(typeof(string), false, "BulkImportMeterGroupTag", "CreatorID", "UpdatorID")
			.With(typeof(DateTime), false, "CreateDate", "LastUpdate")
			.With(typeof(double), true, "OverageRate", "CreditRate")
			.With(typeof(int), true, "QContractID", "OverageTypeID", "OverageMethodID", "OverageBillingCycleID", "DistCodeID", "RoundBaseAmountDigits")
			.With(typeof(bool), true, "BillMeterGroupBaseAmount", "ApplyToExpiration", "UseOverages");

		/// <summary>The SCQContractDetailMeters columns the import writes (the four tags ride along).</summary>
		private readonly Dictionary<string, object[]> _SCQContractDetailMeterColumnNames = Columns(
			typeof(string), true, "MeterType")
			.With(typeof(string), false, "CreatorID", "UpdatorID")
			.With(typeof(DateTime), true, "StartMeterReadingDate", "StartMeterReadingOverrideBillingDate")
			.With(typeof(DateTime), false, "CreateDate", "LastUpdate")
			.With(typeof(double), true, "StartMeterReadingDisplay", "StartMeterReadingActual")
			.With(typeof(int), true, "QContractDetailID", "QContractMeterGroupID", "MeterID", "MeterTypeID", "ExpectedMonthlyVolume")
			.With(typeof(bool), true, "StartMeterReadingIsEstimate");

		/// <summary>
		/// Starts a layout with one type for all the names. Chained With calls add the rest, and a
		/// name given again takes the later type.
		/// </summary>
		private static Dictionary<string, Type> Schema(Type type, params string[] names)
		{
			return new Dictionary<string, Type>().With(type, names);
		}

		/// <summary>
		/// Each column maps to a two-item array: the type in memory, then whether nulls are
		/// allowed.
		/// </summary>
		private static Dictionary<string, object[]> Columns(Type type, bool bAllowNull, params string[] names)
		{
			return new Dictionary<string, object[]>().With(type, bAllowNull, names);
		}
		#endregion

		#region Form
		public frmSCQContractBulkImport()
		{
			InitializeComponent();
		}

		public override DGFormBase NewInstance
		{
			get { return new frmSCQContractBulkImport(); }
		}

		/// <summary>How many quoted contracts the last run added.</summary>
		public int ContractsImported
		{
			get { return _iContractsImported; }
		}

		public void Init(DGFormBase frmParent)
		{
			// The issues file defaults to the temporary folder; the user can pick another path.
			txtIssuesfile.Text = Path.Combine(Path.GetTempPath(), "SCQContractBulkImportIssues.txt");
			// Called directly so the enabled state matches the selected option before the user
			// clicks anything.
			option_CheckedChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// Shared by both option buttons. The workbook controls and the four text-file controls are
		/// enabled opposite each other, and the issues file stays enabled in both modes.
		/// </summary>
		private void option_CheckedChanged(object sender, EventArgs e)
		{
			bool bExcel = optImportFromExcel.Checked;
			txtExcelFile.Enabled = bExcel;
			cmdOpenExcelFile.Enabled = bExcel;
			foreach (Control c in new Control[] { txtContractsFile, cmdOpenContractsFile, txtEquipmentFile, cmdOpenEquipmentFile,
				txtMeterGroupsFile, cmdOpenMeterGroupsFile, txtDetailMetersFile, cmdOpenDetailMetersFile })
			{
				c.Enabled = !bExcel;
			}
		}

		private void cmdOpenExcelFile_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Excel workbooks (*.xlsx;*.xls)|*.xlsx;*.xls|All files (*.*)|*.*";
				dlg.FileName = txtExcelFile.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					txtExcelFile.Text = dlg.FileName;
				}
			}
		}

		/// <summary>The browse buttons of the four text files (open) and of the issues file (save).</summary>
		private void FileBrowse_Click(object sender, EventArgs e)
		{
			// The target is chosen by comparing the sender with each text-file button. Any other
			// sender, the issues button included, targets the issues file box.
			DGTextbox txtTarget = sender == cmdOpenContractsFile ? txtContractsFile
				: sender == cmdOpenEquipmentFile ? txtEquipmentFile
				: sender == cmdOpenMeterGroupsFile ? txtMeterGroupsFile
				: sender == cmdOpenDetailMetersFile ? txtDetailMetersFile
				: txtIssuesfile;
			// The issues file is written, so it gets a save dialog; the four sheets are read, so
			// they get open dialogs.
			using (FileDialog dlg = txtTarget == txtIssuesfile ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
			{
				dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				dlg.FileName = txtTarget.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					txtTarget.Text = dlg.FileName;
				}
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			try
			{
				CFieldRequired oFieldReq = new CFieldRequired();
				// The required paths depend on the source option, and the issues file is required
				// in both modes.
				if (optImportFromExcel.Checked)
				{
					oFieldReq.AddControl(txtExcelFile, lblExcelFilePath);
				}
				else
				{
					oFieldReq.AddControl(txtContractsFile, lblContractFilePath);
					oFieldReq.AddControl(txtEquipmentFile, lblEquipmentFilePath);
					oFieldReq.AddControl(txtMeterGroupsFile, lblMeterGroupsFilePath);
					oFieldReq.AddControl(txtDetailMetersFile, lblDetailMetersFilePat);
				}
				oFieldReq.AddControl(txtIssuesfile, lblIssuesFilePath);
				if (!oFieldReq.CheckRequiredControls())
				{
					return;
				}

				Cursor.Current = Cursors.WaitCursor;
				// Errors in reading or translating the sheets end up in the issues file and return
				// false. Exceptions from the copy step reach the catch below, which restores the
				// cursor first.
				bool bImported = RunImport();
				Cursor.Current = Cursors.Default;
				DGMessagebox.Show((bImported ? _iContractsImported.ToString("N0") + " quoted contracts were imported." : "Nothing was imported.")
					+ Environment.NewLine + "See " + txtIssuesfile.Text + " for the details.", DG.Environment.Common.ExecutingAppName,
					MessageBoxButtons.OK, bImported ? MessageBoxIcon.Information : MessageBoxIcon.Exclamation);
				// The form closes only after contracts were added, so after a refused run the user
				// can fix the sheets and press OK again.
				if (bImported)
				{
					FormManager.FormHide(this, DialogResult.OK);
				}
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			FormManager.FormHide(this, DialogResult.Cancel);
		}
		#endregion

		#region Reading the sheets
		/// <summary>The four sheets from the chosen workbook or text files, as tables Contracts, Equipment, MeterGroups, DetailMeters.</summary>
		private DataSet ReadImportData()
		{
			DataSet importData = new DataSet("BulkImport");
			if (optImportFromExcel.Checked)
			{
				// Mono has no OLE DB: its OleDbConnection throws, and again from its finalizer, which ends the process.
				if (Type.GetType("Mono.Runtime") != null)
				{
					throw new NotSupportedException("Mono has no OLE DB provider to read the workbook " + txtExcelFile.Text + ".");
				}
				// HDR=YES takes the first row of each sheet as column names. IMEX=1 asks the
				// provider to read mixed columns as text. Cell types come from the provider, so
				// the layouts apply only to text files.
				string sConnect = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + txtExcelFile.Text + ";Extended Properties=\"Excel 12.0 Xml;HDR=YES;IMEX=1\"";
				using (OleDbConnection cn = new OleDbConnection(sConnect))
				{
					cn.Open();
					foreach (string sSheet in new string[] { "Contracts", "Equipment", "MeterGroups", "DetailMeters" })
					{
						DataTable table = new DataTable(sSheet);
						// A sheet is addressed by its name followed by "$". A missing sheet makes
						// Fill throw, and RunImport logs that as unreadable data.
						using (OleDbDataAdapter da = new OleDbDataAdapter("SELECT * FROM [" + sSheet + "$]", cn))
						{
							da.Fill(table);
						}
						importData.Tables.Add(table);
					}
				}
			}
			else
			{
				importData.Tables.Add(ReadTextFile(txtContractsFile.Text, "Contracts", _ContractImportSchema));
				importData.Tables.Add(ReadTextFile(txtEquipmentFile.Text, "Equipment", _EquipmentImportSchema));
				importData.Tables.Add(ReadTextFile(txtMeterGroupsFile.Text, "MeterGroups", _MeterGroupImportSchema));
				importData.Tables.Add(ReadTextFile(txtDetailMetersFile.Text, "DetailMeters", _DetailMeterImportSchema));
			}
			return importData;
		}

		/// <summary>
		/// One tab-delimited text file: the first line names the columns, each further line is a record.
		/// Columns of the sheet's layout get its type (numbers and dates read in the current culture, then
		/// the invariant one); other columns are read as text. An empty cell is null.
		/// </summary>
		private static DataTable ReadTextFile(string sFile, string sTableName, Dictionary<string, Type> schema)
		{
			DataTable table = new DataTable(sTableName);
			string[] lines = File.ReadAllLines(sFile);
			if (lines.Length == 0)
			{
				return table;
			}
			// Header names are trimmed, so " StartDate" still matches the StartDate layout entry.
			string[] names = lines[0].Split('\t').Select(s => s.Trim()).ToArray();
			foreach (string sName in names)
			{
				// The column gets the layout's type, or string for a name the layout does not
				// have.
				table.Columns.Add(sName, schema.ContainsKey(sName) ? schema[sName] : typeof(string));
			}
			for (int iLine = 1; iLine < lines.Length; iLine++)
			{
				if (lines[iLine].Trim().Length == 0)
				{
					continue;
				}
				string[] cells = lines[iLine].Split('\t');
				DataRow row = table.NewRow();
				// A short line leaves its last columns null, and cells past the header's count are
				// dropped.
				for (int i = 0; i < names.Length && i < cells.Length; i++)
				{
					string sCell = cells[i].Trim();
					// An empty cell is not set, so it stays DBNull.
					if (sCell.Length > 0)
					{
						row[i] = ParseCell(sCell, table.Columns[i].DataType, sFile, iLine + 1, names[i]);
					}
				}
				table.Rows.Add(row);
			}
			return table;
		}

		/// <summary>
		/// Throws ApplicationException rather than returning a fallback, so one bad cell stops the
		/// whole file read. RunImport logs the message.
		/// </summary>
		private static object ParseCell(string sCell, Type type, string sFile, int iLine, string sColumn)
		{
			try
			{
				if (type == typeof(DateTime))
				{
					DateTime dt;
					// The current culture is tried first and the invariant culture second;
					// "2024-03-15" parses in either.
					if (DateTime.TryParse(sCell, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)
						|| DateTime.TryParse(sCell, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
					{
						return dt;
					}
					throw new FormatException("not a date");
				}
				if (type == typeof(double))
				{
					double d;
					if (double.TryParse(sCell, NumberStyles.Any, CultureInfo.CurrentCulture, out d)
						|| double.TryParse(sCell, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
					{
						return d;
					}
					throw new FormatException("not a number");
				}
				if (type == typeof(int))
				{
					// Integers are read in the invariant culture as a double and then rounded with
					// Math.Round's default to-even rule: "3.6" gives 4 and "2.5" gives 2. A
					// failure keeps the framework's message rather than "not a number".
					return (int)Math.Round(Convert.ToDouble(sCell, CultureInfo.InvariantCulture));
				}
				return sCell;
			}
			catch (FormatException ex)
			{
				throw new ApplicationException(Path.GetFileName(sFile) + " line " + iLine + ", column " + sColumn + ": [" + sCell + "] is " + ex.Message + ".");
			}
		}
		#endregion

		#region The run
		/// <summary>
		/// Reads the sheets, checks and translates them, then adds the quoted contracts, their equipment,
		/// meter groups and detail meters, all written to the issues file. With "import only if no errors"
		/// any invalid record stops the run before anything is added; otherwise invalid records are skipped.
		/// </summary>
		/// <returns>True when contracts were added.</returns>
		private bool RunImport()
		{
			_iContractsImported = 0;
			bool bImportOnlyIfNoErrors = chkImportOnlyIfNoErrors.Checked;
			// Opened with append false, so every run overwrites the issues file. Each early return
			// below closes it through the using block.
			using (StreamWriter issues = new StreamWriter(txtIssuesfile.Text, false))
			{
				issues.WriteLine("Quoted contract bulk import " + DateTime.Now.ToString("G"));
				DataSet importData;
				try
				{
					importData = ReadImportData();
				}
				catch (Exception ex)
				{
					issues.WriteLine("**** The import data could not be read: " + ex.Message);
					return false;
				}

				// Empty rows are removed here, before any other step looks at the tables.
				if (!ValidateImportDataColumnsAndRemoveEmptyRows(importData, issues))
				{
					issues.WriteLine("**** Not importing because the import sheets do not have the expected columns.");
					return false;
				}

				DataTable contracts = importData.Tables["Contracts"];
				DataTable equipment = importData.Tables["Equipment"];
				DataTable meterGroups = importData.Tables["MeterGroups"];
				DataTable detailMeters = importData.Tables["DetailMeters"];

				// Runs before the lookups and translations, which fill these working columns.
				AddWorkingColumns(importData);

				Hashtable lookupValues = new Hashtable();
				if (!PreloadAllLookupValues(lookupValues, issues))
				{
					return false;
				}

				// Collects the translation notes of all four sheets and writes them in one piece,
				// after every resolve has run.
				StringBuilder information = new StringBuilder();
				TranslateContractYesNoDefaultValues(contracts, information);
				TranslateEquipmentYesNoValues(equipment);
				TranslateMeterGroupYesNoValues(meterGroups);
				TranslateDetailMeterYesNoValues(detailMeters);
				ResolveContractLookupValues(contracts, lookupValues, information);
				ResolveEquipmentLookupValues(equipment, lookupValues, information);
				ResolveMeterGroupLookupValues(meterGroups, lookupValues, information);
				ResolveDetailMeterLookupValues(detailMeters, lookupValues, information);
				issues.Write(information.ToString());

				// In strict mode, any row already flagged by the translations stops the run before
				// validation.
				if (bImportOnlyIfNoErrors && AnyRowIgnored(importData))
				{
					issues.WriteLine("**** Not importing because records could not be translated.");
					return false;
				}

				// Each check is called before the && with bValid. A later sheet is therefore still
				// checked, and its issues logged, after an earlier one failed. Each tag table is
				// built after its own sheet's check and passed to the checks of the sheets that
				// hang under it.
				bool bValid = ContractImportContainsValidData(contracts, lookupValues, bImportOnlyIfNoErrors, issues);
				Hashtable contractTags = GetContractTags(contracts);
				bValid = EquipmentImportContainsValidData(equipment, contractTags, lookupValues, bImportOnlyIfNoErrors, issues) && bValid;
				Hashtable equipmentTags = GetEquipmentTags(equipment);
				bValid = MeterGroupImportContainsValidData(meterGroups, contractTags, lookupValues, bImportOnlyIfNoErrors, issues) && bValid;
				Hashtable meterGroupTags = GetMeterGroupTags(meterGroups);
				bValid = DetailMeterImportContainsValidData(detailMeters, contractTags, equipmentTags, meterGroupTags, lookupValues, bImportOnlyIfNoErrors, issues) && bValid;
				if (!bValid)
				{
					return false;
				}

				// Skipped records go now: the flag column is dropped with the translated columns.
				foreach (DataTable table in new DataTable[] { contracts, equipment, meterGroups, detailMeters })
				{
					// Select returns a separate array, so rows can be removed from the table
					// inside this loop.
					foreach (DataRow row in table.Select("ToBeIgnored=1"))
					{
						table.Rows.Remove(row);
					}
				}
				// A run with no contracts left ends here, even if equipment or meter rows remain.
				if (contracts.Rows.Count == 0)
				{
					issues.WriteLine("----> No contract records to import.");
					return false;
				}

				// CopyIntoTables finds the tables by these names, not by the sheet names.
				contracts.TableName = "BulkContractImports";
				equipment.TableName = "BulkEquipmentImports";
				meterGroups.TableName = "BulkMeterGroupImports";
				detailMeters.TableName = "BulkDetailMeterImports";
				// Translated columns are removed before the working columns are renamed.
				RemoveTranslatedColumns(importData);
				RenameWorkingColumns(importData);

				if (!CheckDataIsReadyForFastCopy(importData, issues))
				{
					issues.WriteLine("**** Not importing because the prepared data does not match the quoted-contract tables.");
					return false;
				}
				if (!AddCustomSchema(issues))
				{
					return false;
				}
				// The finally removes the custom schema whether the copy commits or throws. A
				// thrown exception still propagates to cmdOK_Click.
				try
				{
					CopyIntoTables(importData, lookupValues, issues);
				}
				finally
				{
					RemoveCustomSchema(issues);
				}
				// A run that commits with no contracts counts as nothing imported.
				return _iContractsImported > 0;
			}
		}

		private static bool AnyRowIgnored(DataSet importData)
		{
			foreach (DataTable table in importData.Tables)
			{
				// A table without the flag column counts as having no ignored rows.
				if (table.Columns.Contains("ToBeIgnored") && table.Select("ToBeIgnored=1").Length > 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the prepared rows, parents first, in one transaction: each contract (its new ID by contract
		/// tag), the equipment (by contract::equipment tag), the meter groups (by contract::meter group tag),
		/// then the detail meters pointing at them. The sub-statuses are brought up to date at the end.
		/// </summary>
		private void CopyIntoTables(DataSet importData, Hashtable lookupValues, StreamWriter issues)
		{
			DataTable contracts = importData.Tables["BulkContractImports"];
			DataTable equipment = importData.Tables["BulkEquipmentImports"];
			DataTable meterGroups = importData.Tables["BulkMeterGroupImports"];
			DataTable detailMeters = importData.Tables["BulkDetailMeterImports"];
			bool bTransStarted = false;
			// The flag records whether this call started the transaction, and it is handed to the
			// commit and rollback below.
			Connection.BeginTrans("SCQContractBulkImport", ref bTransStarted);
			try
			{
				// Maps each contract tag to the ID of its new row. A repeated tag keeps the ID of
				// the later row.
				Hashtable contractIdentifiers = new Hashtable();
				foreach (DataRow row in contracts.Rows)
				{
					contractIdentifiers[(string)row["BulkImportContractTag"]] = InsertRow("SCQContracts", row, _SCQContractColumnNames.Keys);
				}
				issues.WriteLine("----> " + contracts.Rows.Count.ToString("N0") + " quoted contracts added.");

				// Runs after every contract is inserted, so each equipment row can take its
				// contract's new ID.
				UpdateEquipmentImportWithContractImportIdentifiers(equipment, contractIdentifiers, issues);
				Hashtable equipmentDetailIdentifiers = new Hashtable();
				Hashtable equipmentIdentifiers = new Hashtable();
				foreach (DataRow row in equipment.Rows)
				{
					string sTag = (string)row["BulkImportEquipmentTag"];
					equipmentDetailIdentifiers[sTag] = InsertRow("SCQContractDetails", row, _SCQContractDetailColumnNames.Keys);
					// Only rows with an existing EquipmentID get an entry, so detail meters of new
					// equipment find no ID here.
					if (!row.IsNull("EquipmentID"))
					{
						equipmentIdentifiers[sTag] = (int)row["EquipmentID"];
					}
				}
				issues.WriteLine("----> " + equipment.Rows.Count.ToString("N0") + " equipment records added.");

				Hashtable meterGroupIdentifiers = new Hashtable();
				// The keys are built from ContractTag and MeterGroupTag before the update call
				// below. They are then matched to the rows by index, so that call has to keep the
				// rows in the same number and order. A key reads like "C1::MG1".
				List<string> meterGroupKeys = new List<string>();
				foreach (DataRow row in meterGroups.Rows)
				{
					meterGroupKeys.Add((string)row["ContractTag"] + "::" + (string)row["MeterGroupTag"]);
				}
				UpdateMeterGroupImportWithContractImportIdentifiers(meterGroups, contractIdentifiers, issues);
				for (int i = 0; i < meterGroups.Rows.Count; i++)
				{
					meterGroupIdentifiers[meterGroupKeys[i]] = InsertRow("SCQContractMeterGroups", meterGroups.Rows[i], _SCQContractMeterGroupColumnNames.Keys);
				}
				issues.WriteLine("----> " + meterGroups.Rows.Count.ToString("N0") + " meter groups added.");

				// Every parent ID is known by now, so detail meters can point at their equipment
				// line and meter group.
				UpdateDetailMetersWithOtherImportIdentifiers(detailMeters, equipmentDetailIdentifiers, equipmentIdentifiers, meterGroupIdentifiers, lookupValues, issues);
				foreach (DataRow row in detailMeters.Rows)
				{
					InsertRow("SCQContractDetailMeters", row, _SCQContractDetailMeterColumnNames.Keys);
				}
				issues.WriteLine("----> " + detailMeters.Rows.Count.ToString("N0") + " detail meters added.");

				// Runs inside the transaction, so a failure here rolls back the inserted rows too.
				FixupSCQEquipmentTaxCodeID();
				Connection.CommitTrans("SCQContractBulkImport", bTransStarted);
				// Set only after the commit, so a rollback leaves the count at 0.
				_iContractsImported = contracts.Rows.Count;
			}
			catch (Exception ex)
			{
				// Rolls back, logs the reason while the issues file is still open in RunImport,
				// and rethrows.
				Connection.RollbackTrans("SCQContractBulkImport", bTransStarted);
				issues.WriteLine("**** The import failed and nothing was added: " + ex.Message);
				throw;
			}

			// Runs after the commit, outside the transaction, and only when the copy succeeded.
			Command cmd = new Command();
			cmd.SetProcedure("dbo.SC_QContractUpdateSubStatuses");
			Connection.ExecuteCommand(cmd);
		}

		/// <summary>One prepared row into its table (the given columns, values as parameters); returns the new row's ID.</summary>
		private static int InsertRow(string sTable, DataRow row, IEnumerable<string> columns)
		{
			SQLStatement stmt = new SQLStatement(sTable);
			// The column list is the layout's keys, so a prepared row without one of them throws
			// on row[sColumn]. The values are typed by their type at run time, and anything not
			// matched is written as invariant-culture text.
			foreach (string sColumn in columns)
			{
				object value = row[sColumn];
				// DBNull is written as the literal NULL, not as a parameter.
				if (value == null || value == DBNull.Value) stmt.addPreparedString(sColumn, "NULL");
				else if (value is int) stmt.addInt(sColumn, (int)value);
				else if (value is bool) stmt.addBool(sColumn, (bool)value);
				else if (value is double) stmt.addDouble(sColumn, (double)value);
				else if (value is DateTime) stmt.addDateTime(sColumn, (DateTime)value);
				else stmt.addString(sColumn, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			return Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
		}
		#endregion
	}

	/// <summary>Builders of the bulk import's column layouts.</summary>
	internal static class BulkImportLayoutExtensions
	{
		/// <summary>
		/// Assigns through the indexer, so a repeated name overwrites instead of throwing. Returns
		/// the same dictionary so calls can chain.
		/// </summary>
		public static Dictionary<string, Type> With(this Dictionary<string, Type> schema, Type type, params string[] names)
		{
			foreach (string sName in names)
			{
				schema[sName] = type;
			}
			return schema;
		}

		public static Dictionary<string, object[]> With(this Dictionary<string, object[]> columns, Type type, bool bAllowNull, params string[] names)
		{
			foreach (string sName in names)
			{
				// A new array is stored for each name, so no two columns share one.
				columns[sName] = new object[] { type, bAllowNull };
			}
			return columns;
		}
	}
}
