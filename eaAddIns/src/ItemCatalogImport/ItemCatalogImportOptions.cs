/*
 * Holds the item catalog import settings, seeds them with built-in defaults on construction and
 * exposes them through getter-only properties. LoadUserOptions reads an options workbook from the
 * folder given to the constructor. It tries an OLE DB read that finds values by column name, then
 * a spreadsheet-XML read that finds them by cell position, and restores defaults on any failure.
 * Edit shows the options dialog, copies back each changed value and, if anything changed, calls
 * SaveUserOptions to rewrite the file as four worksheets, each with a header row and one value
 * row. Both readers depend on that header-then-values layout and on the worksheet names used when
 * saving.
 */
namespace eaAddIns.ItemCatalogImport
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.IO;
	using System.Xml;
	using System.Windows.Forms;
	using DG.Utils.UI;

	public class ItemCatalogImportOptions
    {
		private const string ME_TITLE = "Item Category Import Options";
		/// <summary>
		/// Joined to the constructor's folder by OptionFileSpec; the same file name is used whether
		/// the content is read as a workbook or as spreadsheet XML.
		/// </summary>
		private const string OPTION_FILE_NAME = "ItemCatalogImportOptions.xls";

		/// <summary>
		/// Folder supplied to the constructor; every load and save goes through OptionFileSpec,
		/// which is built from it.
		/// </summary>
		private string	_optionStorePath;
		private string	_statisticsFolder;
		private bool	_usePrefixForItemNumber;
		private bool	_usePrefixForVendorNumber;
		private bool	_useButtedForItemNumber;
		private bool	_useButtedForVendorNumber;
		private SPR_ProgramType	_programType;
		private SPR_SalesPromoLevel _salesPromoLevel;
		private bool	_useBestCost;
		private bool	_useStreetPrice;
		private string	_vendorNumberSPR;
		private string	_includedPricePlans;
		private int		_eaOutcostGroupID;
		private int		_eaItemCategoryID;
		private int		_eaInventoryCodeID;
		private int		_eaSalesCodeID;
		/// <summary>
		/// Set only by SetDefaultOptions; no load, save or edit path in this class changes it.
		/// </summary>
		private string	_eaPriceMethod;

		public bool UsePrefixForItemNumber
		{
			get { return _usePrefixForItemNumber; }
		}

		public bool UsePrefixForVendorNumber
		{
			get { return _usePrefixForVendorNumber; }
		}

		public bool UseButtedStockNumberForItemNumber
		{
			get { return _useButtedForItemNumber; }
		}

		public bool UseButtedStockNumberForVendorNumber
		{
			get { return _useButtedForVendorNumber; }
		}

		public string StatisticsReportFolder
		{
			get { return _statisticsFolder; }
		}

		public string PricePlansToInclude
		{
			get { return _includedPricePlans; }
		}

		public SPR_ProgramType ProgramType
		{
			get { return _programType; }
		}

		public SPR_SalesPromoLevel SalesPromoLevel
		{
			get { return _salesPromoLevel; }
		}

		public bool UseBestCostAvailable
		{
			get { return _useBestCost; }
		}

		public int OutcostGroupID
		{
			get { return _eaOutcostGroupID; }
		}

		public int ItemCategoryID
		{
			get { return _eaItemCategoryID; }
		}

		public int InventoryCodeID
		{
			get { return _eaInventoryCodeID; }
		}

		public int SalesCodeID
		{
			get { return _eaSalesCodeID; }
		}

		public string SPRVendorNumber
		{
			get { return _vendorNumberSPR; }
		}

		public string PricingMethod
		{
			get { return _eaPriceMethod; }
		}

		public bool UseStreetPrice
		{
			get { return _useStreetPrice; }
		}

		/// <summary>
		/// Joins with a backslash separator, e.g. a data path of C:\Data gives
		/// C:\Data\ItemCatalogImportOptions.xls.
		/// </summary>
		private string OptionFileSpec
		{
			get { return _optionStorePath + "\\" + OPTION_FILE_NAME; }
		}

		/// <summary>
		/// HDR=YES makes OLE DB treat each sheet's first row as column names, so LoadedFromXLSFile
		/// reads Rows[0] as the value row and looks cells up by header text.
		/// </summary>
		private string OleDbConnectionString
		{
			get { return "Provider=Microsoft.ACE.OLEDB.12.0;" +
						 "Data Source=\"" + OptionFileSpec + "\";" +
						 "Extended Properties=\"Excel 12.0; XML;HDR=YES\""; }
		}

		/// <summary>
		/// Defaults are applied at once, so every property has a value even if LoadUserOptions is
		/// never called.
		/// </summary>
		public ItemCatalogImportOptions(string dataPath)
		{
			_optionStorePath = dataPath;
			SetDefaultOptions();
		}

		/// <summary>
		/// Called from the constructor and from every failure branch of LoadUserOptions; it
		/// overwrites all fields, including any that a failed load had already changed partway
		/// through.
		/// </summary>
		private void SetDefaultOptions()
		{
			// common
			_usePrefixForItemNumber = true;
			_useButtedForItemNumber = true;
			_usePrefixForVendorNumber = true;
			_useButtedForVendorNumber = true;
			_programType = SPR_ProgramType.CCP4;
			_salesPromoLevel = SPR_SalesPromoLevel.None;
			_useBestCost = false;
			_statisticsFolder = "C:\\";
			_includedPricePlans = "*";

			// S.P.Richards options
			_useStreetPrice = true;
			_vendorNumberSPR = "SPR";

			// e-automate common options
			_eaOutcostGroupID = 1;
			_eaItemCategoryID = 7;
			_eaInventoryCodeID = 4;
			_eaSalesCodeID = 5;
			_eaPriceMethod = "A";
		}

		/// <summary>
		/// Tries the OLE DB reader first; the XML reader runs only when that returns false, because
		/// || short-circuits. If a reader throws partway, e.g. from a missing column, int.Parse or
		/// Enum.Parse, the catch below replaces all partly loaded values with defaults.
		/// </summary>
		public void LoadUserOptions()
		{
			try 
			{
				if (File.Exists(OptionFileSpec))
				{
					// support both XLS and XML file structures
					if (LoadedFromXLSFile() || LoadedFromXMLFile())
					{
						// tweek to correct the flags to avoid possible mistakes
						_usePrefixForItemNumber = true;
						// After any successful load, both prefix flags end up true whatever the
						// file held, while the butted-stock-number flags keep their loaded values.
						_usePrefixForVendorNumber = true;
					}
					else
					{
						// Reached when the file exists but neither reader accepted it.
						DGMessagebox.Show("No options loaded; using default values.", "Item Catalog Import Options", 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						SetDefaultOptions();
					}
				}
				else
				{
					// No file at the data path yet, e.g. before the first SaveUserOptions;
					// defaults are reapplied and a warning shown.
					DGMessagebox.Show("No options loaded; using default values.", "Item Catalog Import Options", 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					SetDefaultOptions();
				}
			}
			catch (Exception exc)
			{
				// Any exception from either reader ends here; the message is shown to the user and
				// is not rethrown.
				DGMessagebox.Show("Exception laoding optionsl defult values used" + Environment.NewLine + exc.Message, "Item Catalog Import Options",
									MessageBoxButtons.OK, MessageBoxIcon.Warning);
				SetDefaultOptions();
			}
		}

		/// <summary>
		/// Returns false only when the runtime is Mono or the connection cannot be opened and
		/// probed. Once the connection is open, a missing sheet, an empty sheet or a bad value
		/// throws out of this method instead of returning false, and the finally block still closes
		/// the connection.
		/// </summary>
		public bool LoadedFromXLSFile()
		{
			bool validFile = true;
			// Mono has no OLE DB: its OleDbConnection throws from the constructor and again from its
			// finalizer, which ends the process. There the file is read as spreadsheet XML only.
			if (Type.GetType("Mono.Runtime") != null)
			{
				return false;
			}
			OleDbConnection linkExcel = new OleDbConnection(OleDbConnectionString);
			try
			{
				// Opening and listing the tables act as a probe of whether the provider can read
				// the file as a workbook; the schema result itself is not kept.
				linkExcel.Open();
				linkExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
			}
			catch (Exception)
			{
				// Nulling the reference makes the read block below skip.
				linkExcel = null;
				validFile = false;
			}

			if (linkExcel != null)
			{
				try
				{
					DataTable dTable = null;
					OleDbDataAdapter dAdapter;

					dAdapter = new OleDbDataAdapter("SELECT * FROM [VersionControl$]", linkExcel);
						dTable = new DataTable("VersionControl");
						dAdapter.Fill(dTable);
						// Reading Rows[0] throws if the VersionControl sheet is missing or has no
						// value row; the version text itself is not stored.
						dTable.Rows[0]["SchemaVersion"].ToString();

					dAdapter = new OleDbDataAdapter("SELECT * FROM [Common Options$]", linkExcel);
						dTable = new DataTable("Common Options");
						dAdapter.Fill(dTable);
						// Boolean cells compare case-insensitively with "true", so TRUE or True
						// read as true and anything else, including an empty cell, reads as false.
						_usePrefixForItemNumber = dTable.Rows[0]["UsePrefixForItemNumber"].ToString().ToLower() == "true";
						_useButtedForItemNumber = dTable.Rows[0]["UseButtedStockNumberForItemNumber"].ToString().ToLower() == "true";
						_usePrefixForVendorNumber = dTable.Rows[0]["UsePrefixForVendorNumber"].ToString().ToLower() == "true";
						_useButtedForVendorNumber = dTable.Rows[0]["UseButtedStockNumberForVendorNumber"].ToString().ToLower() == "true";
						_useBestCost = dTable.Rows[0]["UseBestCost"].ToString().ToLower() == "true";
						_statisticsFolder = dTable.Rows[0]["StatisticsFolder"].ToString();
						// Stored uppercased, whatever case the sheet holds; the default is "*".
						_includedPricePlans = dTable.Rows[0]["IncludePricePlans"].ToString().ToUpper();

					dAdapter = new OleDbDataAdapter("SELECT * FROM [S.P.Richards Options$]", linkExcel);
						dTable = new DataTable("S.P.Richards Options");
						dAdapter.Fill(dTable);
						// Enum.Parse is case-sensitive and has no fallback here, so an unknown
						// program type throws and the whole load falls back to defaults.
						_programType = (SPR_ProgramType)Enum.Parse(typeof(SPR_ProgramType), 
							dTable.Rows[0]["ProgramType"].ToString());

						// A missing SalesPromoLevel column or an unparsable value both fall back
						// to None instead of failing the load, so sheets without that column still
						// load.
						try
						{
							_salesPromoLevel = (SPR_SalesPromoLevel)Enum.Parse(typeof(SPR_SalesPromoLevel), 
								dTable.Rows[0]["SalesPromoLevel"].ToString());
						}
						catch
						{
							_salesPromoLevel = SPR_SalesPromoLevel.None;
						}
						_useStreetPrice = dTable.Rows[0]["UseStreetPrice"].ToString().ToLower() == "true";
						// Taken as written, with no trimming or case change.
						_vendorNumberSPR = dTable.Rows[0]["VendorNumber"].ToString();

					dAdapter = new OleDbDataAdapter("SELECT * FROM [e-automate Options$]", linkExcel);
						dTable = new DataTable("e-automate Options");
						dAdapter.Fill(dTable);
						// int.Parse throws on an empty or non-numeric cell, which sends
						// LoadUserOptions to its defaults.
						_eaOutcostGroupID = int.Parse(dTable.Rows[0]["OutcostGroupID"].ToString());
						_eaItemCategoryID = int.Parse(dTable.Rows[0]["ItemCategoryID"].ToString());
						_eaInventoryCodeID = int.Parse(dTable.Rows[0]["InventoryCodeID"].ToString());
						_eaSalesCodeID = int.Parse(dTable.Rows[0]["SalesCodeID"].ToString());
				}
				finally
				{
					linkExcel.Close();
				}
			}
			return validFile;
		}

		/// <summary>
		/// Reads the same four worksheets as spreadsheet XML by cell position, not header name, so
		/// each row's value order must match SaveUserOptions' write order. In each sheet nodes[0]
		/// is the header row and nodes[1] the value row.
		/// </summary>
		public bool LoadedFromXMLFile()
		{
			bool validFile = true;

			XmlDocument myXL = new XmlDocument();
			XmlNamespaceManager nsMgr = null;
			XmlElement root = null;
			XmlNodeList nodes = null;

			try
			{
				myXL.Load(OptionFileSpec);

				nsMgr = new XmlNamespaceManager(myXL.NameTable);
				// The ss prefix must be registered because every worksheet, row, cell and data
				// element lives in the spreadsheet namespace; XPath with an unregistered prefix
				// throws.
				nsMgr.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");

				root = myXL.DocumentElement;
			}
			catch (Exception)
			{
				myXL = null;
				validFile = false;
			}

			nodes = root.SelectNodes("//ss:Worksheet[@ss:Name='VersionControl']/ss:Table/ss:Row", nsMgr);
				// Indexing nodes[1] throws if the VersionControl sheet lacks a second row; the
				// version text is only read, not kept.
				string schemaVersion = nodes[1].SelectSingleNode("ss:Cell[1]/ss:Data", nsMgr).InnerText;

			nodes = root.SelectNodes("//ss:Worksheet[@ss:Name='Common Options']/ss:Table/ss:Row", nsMgr);
					// ss:Cell[n] is 1-based; positions 1 to 7 follow the header order
					// SaveUserOptions writes for this sheet.
					_usePrefixForItemNumber = nodes[1].SelectSingleNode("ss:Cell[1]/ss:Data", nsMgr).InnerText.ToLower() == "true";
					_useButtedForItemNumber = nodes[1].SelectSingleNode("ss:Cell[2]/ss:Data", nsMgr).InnerText.ToLower() == "true";
					_usePrefixForVendorNumber = nodes[1].SelectSingleNode("ss:Cell[3]/ss:Data", nsMgr).InnerText.ToLower() == "true";
					_useButtedForVendorNumber = nodes[1].SelectSingleNode("ss:Cell[4]/ss:Data", nsMgr).InnerText.ToLower() == "true";
					_useBestCost = nodes[1].SelectSingleNode("ss:Cell[5]/ss:Data", nsMgr).InnerText.ToLower() == "true";
					_statisticsFolder = nodes[1].SelectSingleNode("ss:Cell[6]/ss:Data", nsMgr).InnerText;
					_includedPricePlans = nodes[1].SelectSingleNode("ss:Cell[7]/ss:Data", nsMgr).InnerText.ToUpper();

			nodes = root.SelectNodes("//ss:Worksheet[@ss:Name='S.P.Richards Options']/ss:Table/ss:Row", nsMgr);
					_programType = (SPR_ProgramType)Enum.Parse(typeof(SPR_ProgramType), 
						nodes[1].SelectSingleNode("ss:Cell[1]/ss:Data", nsMgr).InnerText);

					// Checks the header row to tell whether the sheet has a SalesPromoLevel
					// column. Headers ProgramType, SalesPromoLevel, UseStreetPrice, VendorNumber
					// take this branch; headers ProgramType, UseStreetPrice, VendorNumber take the
					// else branch, where street price is cell 2 and vendor number cell 3.
					if (nodes[0].SelectSingleNode("ss:Cell[2]/ss:Data", nsMgr).InnerText == "SalesPromoLevel")
					{
						// Unlike the OLE DB reader, an unparsable level throws here instead of
						// falling back to None.
						_salesPromoLevel = (SPR_SalesPromoLevel)Enum.Parse(typeof(SPR_SalesPromoLevel),
							nodes[1].SelectSingleNode("ss:Cell[2]/ss:Data", nsMgr).InnerText);
						_useStreetPrice = nodes[1].SelectSingleNode("ss:Cell[3]/ss:Data", nsMgr).InnerText.ToLower() == "true";
						_vendorNumberSPR = nodes[1].SelectSingleNode("ss:Cell[4]/ss:Data", nsMgr).InnerText;
					}
					else
					{
						_salesPromoLevel = SPR_SalesPromoLevel.None;
						_useStreetPrice = nodes[1].SelectSingleNode("ss:Cell[2]/ss:Data", nsMgr).InnerText.ToLower() == "true";
						_vendorNumberSPR = nodes[1].SelectSingleNode("ss:Cell[3]/ss:Data", nsMgr).InnerText;
					}											

			nodes = root.SelectNodes("//ss:Worksheet[@ss:Name='e-automate Options']/ss:Table/ss:Row", nsMgr);
					// Cell positions 1 to 4 hold OutcostGroupID, ItemCategoryID, InventoryCodeID
					// and SalesCodeID in the order SaveUserOptions writes them.
					_eaOutcostGroupID = int.Parse(nodes[1].SelectSingleNode("ss:Cell[1]/ss:Data", nsMgr).InnerText);
					_eaItemCategoryID = int.Parse(nodes[1].SelectSingleNode("ss:Cell[2]/ss:Data", nsMgr).InnerText);
					_eaInventoryCodeID = int.Parse(nodes[1].SelectSingleNode("ss:Cell[3]/ss:Data", nsMgr).InnerText);
					_eaSalesCodeID = int.Parse(nodes[1].SelectSingleNode("ss:Cell[4]/ss:Data", nsMgr).InnerText);

			return validFile;
		}

		/// <summary>
		/// Rewrites the whole options file from the current fields. Header text must match the
		/// column names LoadedFromXLSFile looks up, and cell order must match the positions
		/// LoadedFromXMLFile reads, so adding or reordering a column means changing both readers.
		/// </summary>
		public void SaveUserOptions()
		{
			DateTime now = DateTime.Now;
			// Rebuilds the current time without its fractional second, e.g. 14:07:31.842 becomes
			// 14:07:31, for the DateCreated cell.
			DateTime dateOnly = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);

			using (ExcelWriter exlWriter = new ExcelWriter(OptionFileSpec))
			{
				exlWriter.WriteStartDocument();

				exlWriter.WriteStartWorksheet("VersionControl");
					exlWriter.WriteStartRow();
						exlWriter.WriteExcelUnstyledCell("SchemaVersion");
						exlWriter.WriteExcelUnstyledCell("DateCreated");
					exlWriter.WriteEndRow();
					exlWriter.WriteStartRow();
						// Schema version is written as 1.0; neither reader acts on its value.
						exlWriter.WriteExcelAutoStyledCell("1.0");
						exlWriter.WriteExcelAutoStyledCell((object)dateOnly);
					exlWriter.WriteEndRow();
				exlWriter.WriteEndWorksheet();

				exlWriter.WriteStartWorksheet("Common Options");
					exlWriter.WriteStartRow();
						exlWriter.WriteExcelUnstyledCell("UsePrefixForItemNumber");
						exlWriter.WriteExcelUnstyledCell("UseButtedStockNumberForItemNumber");
						exlWriter.WriteExcelUnstyledCell("UsePrefixForVendorNumber");
						exlWriter.WriteExcelUnstyledCell("UseButtedStockNumberForVendorNumber");
						exlWriter.WriteExcelUnstyledCell("UseBestCost");
						exlWriter.WriteExcelUnstyledCell("StatisticsFolder");
						exlWriter.WriteExcelUnstyledCell("IncludePricePlans");
					exlWriter.WriteEndRow();
					exlWriter.WriteStartRow();
						exlWriter.WriteExcelAutoStyledCell((object)_usePrefixForItemNumber);
						exlWriter.WriteExcelAutoStyledCell((object)_useButtedForItemNumber);
						exlWriter.WriteExcelAutoStyledCell((object)_usePrefixForVendorNumber);
						exlWriter.WriteExcelAutoStyledCell((object)_useButtedForVendorNumber);
						exlWriter.WriteExcelAutoStyledCell((object)_useBestCost);
						exlWriter.WriteExcelAutoStyledCell(_statisticsFolder);
						exlWriter.WriteExcelAutoStyledCell(_includedPricePlans);
					exlWriter.WriteEndRow();
				exlWriter.WriteEndWorksheet();

				exlWriter.WriteStartWorksheet("S.P.Richards Options");
					exlWriter.WriteStartRow();
						exlWriter.WriteExcelUnstyledCell("ProgramType");
						exlWriter.WriteExcelUnstyledCell("SalesPromoLevel");
						exlWriter.WriteExcelUnstyledCell("UseStreetPrice");
						exlWriter.WriteExcelUnstyledCell("VendorNumber");
					exlWriter.WriteEndRow();
					exlWriter.WriteStartRow();
						// Enums are written by name so Enum.Parse in either reader can turn them
						// back into values.
						exlWriter.WriteExcelAutoStyledCell(_programType.ToString());
						exlWriter.WriteExcelAutoStyledCell(_salesPromoLevel.ToString());
						exlWriter.WriteExcelAutoStyledCell((object)_useStreetPrice);
						exlWriter.WriteExcelAutoStyledCell(_vendorNumberSPR);
					exlWriter.WriteEndRow();
				exlWriter.WriteEndWorksheet();

				exlWriter.WriteStartWorksheet("e-automate Options");
					exlWriter.WriteStartRow();
						exlWriter.WriteExcelUnstyledCell("OutcostGroupID");
						exlWriter.WriteExcelUnstyledCell("ItemCategoryID");
						exlWriter.WriteExcelUnstyledCell("InventoryCodeID");
						exlWriter.WriteExcelUnstyledCell("SalesCodeID");
					exlWriter.WriteEndRow();
					exlWriter.WriteStartRow();
						exlWriter.WriteExcelAutoStyledCell((object)_eaOutcostGroupID);
						exlWriter.WriteExcelAutoStyledCell((object)_eaItemCategoryID);
						exlWriter.WriteExcelAutoStyledCell((object)_eaInventoryCodeID);
						exlWriter.WriteExcelAutoStyledCell((object)_eaSalesCodeID);
					exlWriter.WriteEndRow();
				exlWriter.WriteEndWorksheet();


				exlWriter.WriteEndDocument();
				exlWriter.Close();
			}
		}

		/// <summary>
		/// Opens the options dialog seeded with this object. On OK, each field is compared with the
		/// dialog value; when they differ, the dialog value is copied in and the options are marked
		/// dirty. The file is rewritten only when at least one value changed, and Cancel leaves
		/// every field as it was.
		/// </summary>
		public void Edit()
		{
			frmItemCategoryImportOptions dialog = new frmItemCategoryImportOptions(this);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				bool dirty = false;

				if (_usePrefixForItemNumber != dialog.UsePrefixForItemNumber)
				{
					dirty = true;
					_usePrefixForItemNumber = dialog.UsePrefixForItemNumber;
				}

				if (_usePrefixForVendorNumber != dialog.UsePrefixForVendorNumber)
				{
					dirty = true;
					_usePrefixForVendorNumber = dialog.UsePrefixForVendorNumber;
				}

				if (_useButtedForItemNumber != dialog.UseButtedStockNumberForItemNumber)
				{
					dirty = true;
					_useButtedForItemNumber = dialog.UseButtedStockNumberForItemNumber;
				}

				if (_useButtedForVendorNumber != dialog.UseButtedStockNumberForVendorNumber)
				{
					dirty = true;
					_useButtedForVendorNumber = dialog.UseButtedStockNumberForVendorNumber;
				}

				if (_useBestCost != dialog.UseBestCost)
				{
					dirty = true;
					_useBestCost = dialog.UseBestCost;
				}

				// String != is ordinal and case-sensitive, so changing only the case of the folder
				// counts as a change and triggers a save.
				if (_statisticsFolder != dialog.FolderForStatistcsReport)
				{
					dirty = true;
					_statisticsFolder = dialog.FolderForStatistcsReport;
				}

				if (_includedPricePlans != dialog.PricePlansToProcess)
				{
					dirty = true;
					_includedPricePlans = dialog.PricePlansToProcess;
				}

				if (_programType != dialog.SPRProgramType)
				{
					dirty = true;
					_programType = dialog.SPRProgramType;
				}

				if (_salesPromoLevel != dialog.SPRSalesPromoLevel)
				{
					dirty = true;
					_salesPromoLevel = dialog.SPRSalesPromoLevel;
				}

				if (_useStreetPrice != dialog.SPRUseStreetPrice)
				{
					dirty = true;
					_useStreetPrice = dialog.SPRUseStreetPrice;
				}

				if (_vendorNumberSPR != dialog.SPRVendorNumber)
				{
					dirty = true;
					_vendorNumberSPR = dialog.SPRVendorNumber;
				}

				if (_eaOutcostGroupID != dialog.EAOutcostGroupID)
				{
					dirty = true;
					_eaOutcostGroupID = dialog.EAOutcostGroupID;
				}

				if (_eaItemCategoryID != dialog.EAItemCategoryID)
				{
					dirty = true;
					_eaItemCategoryID = dialog.EAItemCategoryID;
				}

				if (_eaInventoryCodeID != dialog.EAInventoryCodeID)
				{
					dirty = true;
					_eaInventoryCodeID = dialog.EAInventoryCodeID;
				}

				if (_eaSalesCodeID != dialog.EASalesCodeID)
				{
					dirty = true;
					_eaSalesCodeID = dialog.EASalesCodeID;
				}

				if (dirty)
				{
					SaveUserOptions();
					DGMessagebox.Show("Options were saved.", ME_TITLE,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					DGMessagebox.Show("No changes were entered.", ME_TITLE,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			// Runs after either dialog result.
			dialog.Dispose();
		}
	}
}
