/*
 * Exports service, parts, equipment, billing and inventory data to pipe-delimited text files, one
 * file per query. OnExecute first gets a date range from CalcDates. It then runs a fixed series of
 * stored procedures, filtered by the customer, equipment and branch WHERE strings that three
 * properties build from the task settings, and four more run only when their Fix* setting is on.
 * Each result set is written row by row to its own file, and the file is closed before the shared
 * Command object is reset for the next procedure. An optional summary email follows, and
 * PreSaveParams checks a manual date range before settings are saved.
 */
namespace eAgent.TaskEngine
{
	using System;
	using System.IO;
	using System.ServiceModel;
	using DG.EA.BL;
	using DG.DB;
	using DG.DB.Utils;
	using DG.Environment;
	using DG.Exceptions;
	using DG.Utils;
	using DG.Utils.Conversion;

	public class BEI : TaskBase
	{

		#region Internal template variables
		/// <summary>
		/// Holds the task passed to OnExecute or PreSaveParams. CUSTOMERWHERE, EQUIPMENTWHERE,
		/// BRANCHWHERE, CalcDates and IsManualDateRangeSelected all read it, so they work only
		/// after one of those two methods has set it.
		/// </summary>
		private CoVWTask _oTask;
		private const string ME_NAME = "BEI";
		private string _sTaskTypeName = "[BEI]";
		private string _sTaskCategoryName = "DecreasingCosts"; 
		#endregion

		#region constructor
		public BEI()
		{
			// Runs at construction, so TaskTypeName and TaskCategoryName return whatever StringGet
			// yields rather than the initializers above.
			Localize();
		}
		#endregion

		#region Localize()
		private void Localize()
		{
			_sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
			_sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
		}
		#endregion

		#region TaskTypeName
		public override string TaskTypeName
		{
			get { return _sTaskTypeName; }
		}
		#endregion

		#region TaskCategoryName
		public override string TaskCategoryName
		{
			get { return this._sTaskCategoryName; }
		}
		#endregion

		#region OnExecute()
		/// <summary>
		/// Every export block follows the same steps: clear parameters, set the procedure and
		/// filters, and execute. It creates the file only when the execute call reports success,
		/// writes one line per row, then closes the results and the writer. oOut and oRS are reset
		/// to null after each block, so the next block's null check closes only a writer that block
		/// opened.
		/// </summary>
		public override void OnExecute(CoVWTask task)
		{
			StreamWriter oOut = null;
			string strFolderName = string.Empty;
			bool bDatafound = false;
			string strMailMsg = string.Empty;
			DG.DB.Command cmdCmd = new DG.DB.Command();
			DG.DB.Results oRS = null;
			string strResults = string.Empty;
			string strReport1 = string.Empty;
			string strReport2 = string.Empty;
			string strReport3 = string.Empty;
			string strReport4 = string.Empty;
			string strReport5 = string.Empty;
			string strReport6 = string.Empty;
			string strReport7 = string.Empty;
			string strReport8 = string.Empty;
			string strReport9 = string.Empty;
			string strReport10 = string.Empty;
			string strReport11 = string.Empty;
			string strReport12 = string.Empty;
			// Uses the server date rather than the local clock, formatted with the en-US culture.
			// The same stamp goes into every file name of this run, so one run's files share it.
			string strTimeStamp = DG.DB.Utils.General.GetServerDate().ToString("MMddyyyy hhmm TT", DG.Utils.Conversion.General.enUSCulture);

			bDatafound = false;
			_oTask = task;

			// A task with no settings returns here, before any folder, file or email is created.
			if (task.Settings.Count == 0)
			{
				return;
			}

			// Files go into a BEI subfolder under the executing application's path. The trailing
			// backslash lets file names be appended directly.
			strFolderName = DG.Environment.Common.ExecutingAppPath + "\\BEI\\";

			try
			{
				// CreateDirectory does nothing if the folder already exists. Any exception is
				// swallowed here, so a folder that cannot be created only surfaces later, when
				// File.CreateText fails.
				System.IO.Directory.CreateDirectory(strFolderName);
			}
			catch { };

			DateTime dtFromDate, dtToDate;

			// Fills both ends of the range from the Month, PreviousMonth or DateRange settings.
			// Every date-filtered procedure below uses these two values.
			CalcDates(out dtFromDate, out dtToDate);

			// FIXPARLA is the only procedure that also receives the item filter from the
			// ItemFilterState setting.
			cmdCmd.SetProcedure("agnt_FIXPARLA");
			cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
			cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);
			cmdCmd.AddString("@vs_Parts_Where", _oTask.Settings["ItemFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

			// bDatafound turns true when a tracked procedure reports success, even if its result
			// set has no rows. It only chooses which email text is sent.
			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				bDatafound = true;
				// The file name is the company name, the run stamp and the report code, separated
				// by spaces and with no extension.
				strReport2 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXPARLA";
				oOut = File.CreateText(strFolderName + strReport2);
			}

			while (oRS.HasMoreRecords())
			{

				// Each row becomes one line of pipe-separated fields, ending in a fixed trailer
				// with Z and CRLF. PartsCost is fixed to two decimals, so 12.5 is written as
				// 12.50.
				oOut.Write(oRS.NZFieldValueString("Item") + "|" +
						   oRS.NZFieldValueString("DESCRIPTION") + "|" +
						   oRS.NZFieldValueString("AddSub").Trim() + "|" +
						   oRS.NZFieldValueDouble("QuantityUsed").ToString().Trim() + "|" +
						   oRS.NZFieldValueString("callidnumber").Trim() + "|" +
						   oRS.NZFieldValueString("ModelNumber") + "|" +
						   oRS.NZFieldValueString("SerialNumber") + "|" +
						   oRS.NZFieldValueString("InstallationDate").Trim() + "|" +
						   oRS.NZFieldValueDouble("MeterReading").ToString().Trim() + "|" +
						   oRS.NZFieldValueDouble("PartsCost").ToString("0.00").Trim() + "|" +
						   oRS.NZFieldValueString("ShipToNumber") +
						   "|    |  Z\r\n");

				oRS.MoveNext();
			}
			// The results are closed before the shared Command is reused for the next procedure.
			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			// Clears the previous procedure's parameters first, so its filters and dates are not
			// carried into this call.
			cmdCmd.ClearParameters();
			cmdCmd.SetProcedure("agnt_FIXSERL");
			cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
			cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				bDatafound = true;
				strReport3 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXSERL";
				oOut = File.CreateText(strFolderName + strReport3);
			}

			while (oRS.HasMoreRecords())
			{

				// A PrevCallDate that IsDateNull reports as null becomes an empty field; otherwise
				// it is written as MM/dd/yy. IsUnderContract is written as 1 or 0, and a
				// four-space blank field sits before the previous call date.
				oOut.Write(oRS.NZFieldValueString("SerialNumber").Trim() + "|" +
						   oRS.NZFieldValueString("MachineDesc").Trim() + "|" +
						   oRS.NZFieldValueDouble("IntialMeterReading").ToString().Trim() + "|" +
						   oRS.NZFieldValueString("DateSold").Trim() + "|" +
						   oRS.NZFieldValueString("Model").Trim() + "|" +
						   oRS.NZFieldValueString("SourceCode").Trim() + "|" +
						   oRS.NZFieldValueDouble("MtrReadingLastCall").ToString().Trim() + "|" +
						   "    |" +
						   (DG.DB.Utils.Basic.IsDateNull(oRS.NZFieldValueDateTime("PrevCallDate")) ? "" : oRS.NZFieldValueDateTime("PrevCallDate").ToString("MM/dd/yy")) + "|" +
						   oRS.NZFieldValueString("ShipToNumber").Trim() + "|" +
						   oRS.NZFieldValueString("ProgramType").Trim() + "|" +
						   oRS.NZFieldValueString("ProductCode").Trim() + "|" +
						   oRS.NZFieldValueString("SalesRepNumber").Trim() + "|" +
						   oRS.NZFieldValueString("CharacteristicCode").Trim() + "|" +
						   oRS.NZFieldValueString("ZipCode").Trim() + "|" +
						   oRS.NZFieldValueString("SICNumber").Trim() + "|" +
						   oRS.NZFieldValueString("EquipmentNumber").Trim() + "|" +
						   oRS.NZFieldValueString("TechnicianNumber").Trim() + "|" +
						   oRS.NZFieldValueString("EquipStatus").Trim() + "|" +
						   (oRS.NZFieldValueBool("IsUnderContract") ? "1" : "0") + "|" +
						   oRS.NZFieldValueString("BranchNumber") + "|" +
						   oRS.NZFieldValueString("BillToNumber") + "|" +
						   oRS.NZFieldValueString("CustomerType") + "|" +
						   oRS.NZFieldValueString("Territory") + "|  Z\r\n");

				oRS.MoveNext();
			}

			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			cmdCmd.ClearParameters();
			// Writes one line per row: the accessory's model, serial, install date and
			// description, then the host machine's model and serial.
			cmdCmd.SetProcedure("agnt_FIXLINK");
			cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
			cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				bDatafound = true;
				strReport10 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXLINK";
				oOut = File.CreateText(strFolderName + strReport10);
			}

			while (oRS.HasMoreRecords())
			{

				oOut.Write(oRS.NZFieldValueString("AccModelNumber").Trim() + "|" +
						   oRS.NZFieldValueString("AccSerialNumber").Trim() + "|" +
						   oRS.NZFieldValueString("AccInstallDate") + "|" +
						   oRS.NZFieldValueDouble("HostInstallMeterRead").ToString().Trim() + "|" +
						   oRS.NZFieldValueString("AccDesc").Trim() + "|" +
						   oRS.NZFieldValueString("HostModelNumber").Trim() + "|" +
						   oRS.NZFieldValueString("HostSerialNumber").Trim() +
						   "|  Z\r\n");

				oRS.MoveNext();
			}

			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			cmdCmd.ClearParameters();
			cmdCmd.SetProcedure("agnt_FIXSERV");
			cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
			cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				bDatafound = true;
				strReport1 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXSERV";
				oOut = File.CreateText(strFolderName + strReport1);
			}

			while (oRS.HasMoreRecords())
			{

				// The line begins with an empty field and has three blank fields before Status.
				// ResponseTime is turned from decimal hours into HHMM by ConvertToHHMM, so 2.25
				// becomes 0215.
				oOut.Write("  |" + oRS.NZFieldValueString("callidnumber").Trim() + "|" +
						   oRS.NZFieldValueString("Model").Trim() + "|" +
						   oRS.NZFieldValueString("SerialNumber").Trim() + "|" +
						   oRS.NZFieldValueString("CallDate").Trim() + "|" +
						   oRS.NZFieldValueString("CallTime").Trim() + "|" +
						   oRS.NZFieldValueString("CustomerTime").Trim() + "|" +
						   oRS.NZFieldValueString("ArrivalTime").Trim() + "|" +
						   oRS.NZFieldValueString("CompletionTime").Trim() + "|" +
						   oRS.NZFieldValueString("CallType").Trim() + "|" +
						   oRS.NZFieldValueString("ProblemCode").Trim() + "|" +
						   oRS.NZFieldValueString("LocationCode").Trim() + "|" +
						   oRS.NZFieldValueString("ReasonCode").Trim() + "|" +
						   oRS.NZFieldValueString("CorrectionCode").Trim() + "|" +
						   oRS.FieldValueString("DispatchDate").Trim() + "|" +
						   oRS.NZFieldValueString("DispatchTime").Trim() + "|" +
						   oRS.NZFieldValueString("CompletionDate").Trim() + "|" +
						   oRS.NZFieldValueDouble("MeterReading").ToString().Trim() + "|" +
						   oRS.NZFieldValueDouble("MeterPrevCall").ToString().Trim() + "|" +
						   oRS.NZFieldValueString("PrevCallDate").Trim() + "|" +
						   "   |   |   |" +
						   oRS.NZFieldValueString("Status").Trim() + "|" +
						   oRS.NZFieldValueString("TechnicianNumber").Trim() + "|" +
						   oRS.NZFieldValueString("BranchNumber").Trim() + "|" +
						   oRS.NZFieldValueDouble("MilesDriven").ToString().Trim() + "|" +
						   ConvertToHHMM(oRS.NZFieldValueDouble("ResponseTime")) +
						   "|  Z\r\n");

				oRS.MoveNext();
			}
			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			strResults = string.Empty;
			cmdCmd.ClearParameters();
			// This procedure gets no equipment filter. Each row is assembled in strResults,
			// written, then cleared, so text never carries over between rows.
			cmdCmd.SetProcedure("agnt_BEIupdmeter");
			cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				bDatafound = true;
				strReport4 = DG.Environment.Common.Company + " " + strTimeStamp + " updmeter";
				oOut = File.CreateText(strFolderName + strReport4);
			}

			strResults = "";
			while (oRS.HasMoreRecords())
			{
				strResults += oRS.NZFieldValueString("callidnumber").Trim() + "|" + oRS.NZFieldValueString("ModelNumber").Trim() + "|" + oRS.NZFieldValueString("SerialNumber").Trim() + "|";
				// CompletionDate is formatted as MM/dd/yy. This line ends with a single space
				// before Z, where most other exports use two.
				strResults += oRS.FieldValueDateTime("CompletionDate").ToString("MM/dd/yy") + "|" + oRS.NZFieldValueString("MeterType").Trim() + "|" + oRS.NZFieldValueDouble("MeterReading").ToString().Trim() + "| Z\r\n";

				oOut.Write(strResults);

				strResults = "";
				oRS.MoveNext();
			}
			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			cmdCmd.ClearParameters();
			// This procedure receives only the branch filter and the end date. Like the updmdesc,
			// FIXTECH and FIXADDR exports, it never sets bDatafound.
			cmdCmd.SetProcedure("agnt_BEIupdploc");
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				strReport7 = DG.Environment.Common.Company + " " + strTimeStamp + " updploc";
				oOut = File.CreateText(strFolderName + strReport7);
			}

			// iItemID holds the previous row's item. Rows must arrive grouped by ItemID so that
			// all of one item's warehouses join into a single line.
			int iItemID = 0;
			strResults = "";
			while (oRS.HasMoreRecords())
			{
				// A further row for the same item appends only its warehouse and quantity. A new
				// item starts with its header fields, with ItemNumber written in both of the first
				// two fields, followed by its first warehouse.
				if (oRS.FieldValueInt("ItemID") == iItemID)
				{
					strResults += ("|" + oRS.NZFieldValueString("Warehouse") + "|" + oRS.NZFieldValueDouble("WarehouseQty").ToString());
				}
				else
				{
					strResults += (oRS.NZFieldValueString("ItemNumber") + "|" + oRS.NZFieldValueString("ItemNumber") + "|" + oRS.NZFieldValueString("DESCRIPTION") + "|" + oRS.NZFieldValueString("Category") + "|" + oRS.NZFieldValueDouble("AvgCost").ToString("0.00"));
					strResults += ("|" + oRS.FieldValueString("RecordCreationDate") + "|" + oRS.NZFieldValueDouble("TotalQty").ToString() + "|" + oRS.NZFieldValueDouble("WarehouseCount").ToString() + "|" + oRS.NZFieldValueString("Warehouse") + "|" + oRS.NZFieldValueDouble("WarehouseQty").ToString());
				}

				iItemID = oRS.FieldValueInt("ItemID");

				oRS.MoveNext();

				// After MoveNext, the line is closed when the results are exhausted or the next
				// row belongs to another item. The short-circuit keeps FieldValueInt from being
				// read past the last row. For example, one item's rows (A, 2) and (B, 3) give a
				// single line ending in |A|2|B|3| Z.
				if (!oRS.HasMoreRecords() || oRS.FieldValueInt("ItemID") != iItemID)
				{
					strResults += "| Z\r\n";

					if (strResults.Length > 0)
					{
						oOut.Write(strResults);
					}

					strResults = "";
				}
			}
			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			// Meter type descriptions come from a direct query of the active rows, with no date
			// range or task filter applied.
			if (DG.DB.Connection.GetResults("Select MeterType, Description FROM MTMeterTypes WHERE Active = 1 ", out oRS))
			{
				strReport5 = DG.Environment.Common.Company + " " + strTimeStamp + " updmdesc";
				oOut = File.CreateText(strFolderName + strReport5);
			}

			while (oRS.HasMoreRecords())
			{
				oOut.Write(oRS.NZFieldValueString("MeterType").Trim() + "|" + oRS.NZFieldValueString("DESCRIPTION").Trim() + "| Z\r\n");

				oRS.MoveNext();
			}
			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}

			// Each of the four Fix* settings switches on one optional export. FIXBILLING and
			// FIXSHIP set bDatafound; FIXTECH and FIXADDR do not.
			if (_oTask.Settings["FixBilling"].ParamValueBool)
			{
				cmdCmd.ClearParameters();
				cmdCmd.SetProcedure("agnt_FIXBILLING");
				cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
				cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
				cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
				cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
				cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

				if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
				{
					bDatafound = true;
					strReport8 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXBILLING";
					oOut = File.CreateText(strFolderName + strReport8);
				}

				while (oRS.HasMoreRecords())
				{

					// The line starts with an empty field. MeterReading is concatenated as a
					// double directly, without an explicit format string.
					oOut.Write("  |" + oRS.NZFieldValueString("Modelnumber").Trim() + "|" + oRS.NZFieldValueString("SerialNumber").Trim() + "|" + oRS.NZFieldValueString("Date").Trim() + "|" + oRS.NZFieldValueString("MeterType").Trim() + "|" + oRS.NZFieldValueDouble("MeterReading") + "|  Z\r\n");

					oRS.MoveNext();
				}

				DG.DB.Connection.CloseResults(oRS);
				oRS = null;

				if (oOut != null)
				{
					oOut.Close();
					oOut.Dispose();
					oOut = null;
				}
			}

			if (_oTask.Settings["FixTech"].ParamValueBool)
			{
				cmdCmd.ClearParameters();
				// FIXTECH receives only the branch filter and the end date.
				cmdCmd.SetProcedure("agnt_FIXTECH");
				cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
				cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

				if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
				{
					strReport9 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXTECH";
					oOut = File.CreateText(strFolderName + strReport9);
				}

				while (oRS.HasMoreRecords())
				{
					oOut.Write("  |" + oRS.NZFieldValueString("TechnicianNumber").Trim() + "|" + oRS.NZFieldValueString("BranchNumber").Trim() + "|" + oRS.NZFieldValueString("ModelNumber").Trim() + "|  Z\r\n");

					oRS.MoveNext();
				}

				DG.DB.Connection.CloseResults(oRS);
				oRS = null;

				if (oOut != null)
				{
					oOut.Close();
					oOut.Dispose();
					oOut = null;
				}
			}

			if (_oTask.Settings["FixAddr"].ParamValueBool)
			{
				cmdCmd.ClearParameters();
				cmdCmd.SetProcedure("agnt_FIXADDR");
				cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
				cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

				if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
				{
					strReport6 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXADDR";
					oOut = File.CreateText(strFolderName + strReport6);
				}

				while (oRS.HasMoreRecords())
				{

					oOut.Write("  |" + oRS.NZFieldValueString("CustomerNumber").Trim() + "|" + oRS.NZFieldValueString("Address").Trim() + "|" + oRS.NZFieldValueString("City").Trim() + "|" + oRS.NZFieldValueString("State").Trim() + "|" + oRS.NZFieldValueString("Zip").Trim() + "|  Z\r\n");

					oRS.MoveNext();
				}

				DG.DB.Connection.CloseResults(oRS);
				oRS = null;

				if (oOut != null)
				{
					oOut.Close();
					oOut.Dispose();
					oOut = null;
				}
			}

			if (_oTask.Settings["FixShip"].ParamValueBool)
			{
				cmdCmd.ClearParameters();
				cmdCmd.SetProcedure("agnt_FIXSHIP");
				cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
				cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
				cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
				cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
				cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

				if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
				{
					bDatafound = true;
					strReport12 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXSHIP";
					oOut = File.CreateText(strFolderName + strReport12);
				}

				while (oRS.HasMoreRecords())
				{

					// Date is written as MM/dd/yy and ShipAmount with two decimals; the other
					// values are written as read.
					oOut.Write("  |" + oRS.NZFieldValueDateTime("Date").ToString("MM/dd/yy") + "|" +
							   oRS.NZFieldValueString("Item").Trim() + "|" +
							   oRS.NZFieldValueString("ItemCategory").Trim() + "|" +
							   oRS.NZFieldValueString("SCCategory").Trim() + "|" +
							   oRS.NZFieldValueString("Description").Trim() + "|" +
							   oRS.NZFieldValueDouble("ShipQuantity").ToString() + "|" +
							   oRS.NZFieldValueDouble("ShipAmount").ToString("0.00") + "|" +
							   oRS.NZFieldValueString("ShipToCust").Trim() + "|" +
							   oRS.NZFieldValueString("Customer").Trim() +
							   "|  Z\r\n");

					oRS.MoveNext();
				}

				DG.DB.Connection.CloseResults(oRS);
				oRS = null;

				if (oOut != null)
				{
					oOut.Close();
					oOut.Dispose();
					oOut = null;
				}
			}

			cmdCmd.ClearParameters();
			// FIXLABOR always runs, regardless of the Fix* settings, and it counts toward
			// bDatafound.
			cmdCmd.SetProcedure("agnt_FIXLABOR");
			cmdCmd.AddString("@vs_Customer_Where", this.CUSTOMERWHERE);
			cmdCmd.AddString("@vs_Equipment_Where", this.EQUIPMENTWHERE);
			cmdCmd.AddString("@vs_Branch_Where", this.BRANCHWHERE);
			cmdCmd.AddDateTime("@vd_FromDate", dtFromDate);
			cmdCmd.AddDateTime("@vd_ToDate", dtToDate);

			if (DG.DB.Connection.ExecuteCommandWithRs(cmdCmd, out oRS))
			{
				bDatafound = true;
				strReport11 = DG.Environment.Common.Company + " " + strTimeStamp + " FIXLABOR";
				oOut = File.CreateText(strFolderName + strReport11);
			}

			while (oRS.HasMoreRecords())
			{

				// Assist is written as 1 or 0. InterruptHours and Mileage are read through
				// NZFieldValueString, not the double accessor, so no number formatting is applied
				// to them.
				oOut.Write("  |" + oRS.NZFieldValueString("callidnumber").Trim() + "|" + oRS.NZFieldValueString("Model").Trim() + "|" + oRS.NZFieldValueString("SerialNumber").Trim() + "|" + oRS.NZFieldValueString("ActivityCode").Trim() + "|" + (oRS.NZFieldValueBool("Assist") ? "1" : "0")
                           + "|" + oRS.NZFieldValueString("DispatchDate").Trim() + "|" + oRS.NZFieldValueString("TechnicianNumber").Trim() + "|" + oRS.NZFieldValueString("DispatchTime").Trim() + "|" + oRS.NZFieldValueString("ArrivalTime").Trim() + "|" + oRS.NZFieldValueString("DepartureTime").Trim() + "|" + oRS.NZFieldValueString("InterruptHours").Trim() + "|" + oRS.NZFieldValueString("Mileage").Trim() + "|  Z\r\n");

				oRS.MoveNext();
			}

			DG.DB.Connection.CloseResults(oRS);
			oRS = null;

			if (oOut != null)
			{
				oOut.Close();
				oOut.Dispose();
				oOut = null;
			}


			//Email settings
			if (task.Settings["Email"].ParamValueString.Length > 0)
			{
				// Nothing is sent when the Email setting is empty. The file list is built from the
				// report name variables, so a report whose procedure did not report success
				// appears as empty quotes.
				if (bDatafound)
				{
					strMailMsg = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) + TaskUtils.HTML.BeginWrapperTable()
								+ TaskUtils.HTML.TH("The following BEI files were created: '" + strReport1 + "', '" + strReport3 + "', '" + strReport10 + "', '" + strReport2 + "', '" + strReport4 + "', '" + strReport5 + "', '" + strReport11 + "' and '" + strReport7 + "'. ")
								+ TaskUtils.HTML.EndTR() + TaskUtils.HTML.EndWrapperTable();
				}
				else
				{

					strMailMsg = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) + TaskUtils.HTML.BeginWrapperTable()
								+ TaskUtils.HTML.TH("No BEI files were created.") + TaskUtils.HTML.EndTR() + TaskUtils.HTML.EndWrapperTable();
				}

				TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, strMailMsg);

			}

		}
		#endregion

		#region ConvertToHHMM
		/// <summary>
		/// Turns decimal hours into a four-character HHMM string. The whole part becomes the hours,
		/// capped at 99, and the fraction times 60, rounded, becomes the minutes. For example, 1.5
		/// gives 01 and 30, so 0130, and 150.25 gives 99 and 15, so 9915.
		/// </summary>
		string ConvertToHHMM(double time)
		{
			string sDecimalValue = "";
			int iWholeValue = 0;
			double dDecimalValue = 0;

			// The int cast truncates toward zero, leaving the fraction in dDecimalValue.
			iWholeValue = (int)time;
			dDecimalValue = time - iWholeValue;

			string sWholeValue = iWholeValue >= 99 ? "99" : iWholeValue.ToString("00");
			sDecimalValue = System.Math.Round((dDecimalValue * 60)).ToString("00");

			return sWholeValue + sDecimalValue;
		}
		#endregion

		public string CUSTOMERWHERE
		{
			get { return _oTask.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData; }
		}

		public string EQUIPMENTWHERE
		{
			get { return _oTask.Settings["EquipmentFilterState"].ParamValueXMLFilterStateToWhereWithDialogData; }
		}

		public string BRANCHWHERE
		{
			get { return _oTask.Settings["BranchFilterState"].ParamValueXMLFilterStateToWhereWithDialogData; }
		}

		/// <summary>
		/// Month gives a rolling range from one month ago to now. PreviousMonth gives the whole
		/// previous calendar month, from its first day at midnight to its last day at 23:59.
		/// Otherwise both ends come from the DateRange setting, and Month wins if both flags are
		/// set.
		/// </summary>
		private void CalcDates(out DateTime dtFromDate, out DateTime dtToDate)
		{
			if (_oTask.Settings["Month"].ParamValueBool)
			{
				dtFromDate = DateTime.Now.AddMonths(-1);
				dtToDate = DateTime.Now;
			}
			else if (_oTask.Settings["PreviousMonth"].ParamValueBool)
			{
				dtFromDate = DateTime.Now.AddMonths(-1);
				// Only the year and month of the shifted date are kept, so a run late in a long
				// month still starts on the first day of the previous month.
				dtFromDate = new DateTime(dtFromDate.Year, dtFromDate.Month, 1);
				// Adding one month and subtracting one minute lands on 23:59 of the last day,
				// which works for months of any length.
				dtToDate = dtFromDate.AddMonths(1).AddMinutes(-1);
			}
			else
			{
				dtFromDate = _oTask.Settings["DateRange"].ParamValueMultipleDateTime("From");
				dtToDate = _oTask.Settings["DateRange"].ParamValueMultipleDateTime("To");
			}
		}

		/// <summary>
		/// Follows the same branch order as CalcDates: the range is manual only when neither Month
		/// nor PreviousMonth is set.
		/// </summary>
		private bool IsManualDateRangeSelected
		{
			get
			{
				if (_oTask.Settings["Month"].ParamValueBool)
				{
					return false;
				}
				if (_oTask.Settings["PreviousMonth"].ParamValueBool)
				{
					return false;
				}
				return true;
			}
		}

		#region PreSaveParams()
		/// <summary>
		/// Stores the task first, because IsManualDateRangeSelected reads _oTask. A manual range
		/// with either end null throws ValidationFieldValueException; otherwise the method returns
		/// true.
		/// </summary>
		public override bool PreSaveParams(CoVWTask task)
		{
			_oTask = task;

			if (IsManualDateRangeSelected)
			{
				if (DG.DB.Utils.Basic.IsDateNull(_oTask.Settings["DateRange"].ParamValueMultipleDateTime("From")) ||
					DG.DB.Utils.Basic.IsDateNull(_oTask.Settings["DateRange"].ParamValueMultipleDateTime("To")))
				{
					throw new ValidationFieldValueException("A valid date range must be supplied.");
				}
			}

			return true;
		}
		#endregion
	}
}
