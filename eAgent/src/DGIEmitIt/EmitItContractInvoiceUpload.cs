/*
 * Runs contract invoice billing. It posts billing records through a stored procedure, then writes
 * brand-specific comma-separated invoice and meter files into Queue\<Brand>\ under the executing
 * application path. For each file it creates a Transfer row, selects rows for the bill group that
 * have no TransmissionID, writes one line per row, and then stamps the selected rows with the
 * transfer's TransmissionID through UpdateTranmissionIDs so they are not selected again. EverBank
 * and Canon Financial Services produce only a meter file. Every other brand gets an invoice file
 * first. A summary email can follow. PreSaveParams sets BillToID to zero when UseBillToID is off.
 */
using System;
using System.Collections.Generic;
using DGTaskEngine = eAgent.TaskEngine;

namespace DGIEmitIt
{
	public class	EmitItContractInvoiceUpload
		: DGTaskEngine.TaskBase
	{
		/// <summary>
		/// Used as the resource key for both localized names.
		/// </summary>
		const	string	ME_NAME = "ContractInvoiceUpload";

		string	_sTaskTypeName = "[Contract invoice upload]";
		string	_sTaskCategoryName = "EmitIt";

		public EmitItContractInvoiceUpload()
			: base()
		{
			Localize();
		}

		private	void Localize()
		{
			// Both lookups use the same key ME_NAME and differ only in the second argument passed.
			_sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
			_sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
		}


		public override string TaskTypeName
		{
			get
			{
				return(_sTaskTypeName);
			}
		}

		public override string TaskCategoryName
		{
			get
			{
				return(_sTaskCategoryName);
			}
		}

		public override void OnExecute(DGTaskEngine.CoVWTask task)
		{
			//build the emit it reports
			System.IO.StreamWriter tw = null;
			DG.DB.Results rs = null;
			int iRecordCount = 0;
			string sTrailer = string.Empty;
			System.DateTime dt;
			Transfer transfer = null;
			List<int> col = new List<int>();
			List<int> colmtr = new List<int>();
			DG.DB.SQLString	sql = new DG.DB.SQLString();

			string	strEmitITInv = string.Empty;
			string	strEmitITMtr = string.Empty;
			string	strSuccess = string.Empty;

			// A task with no settings posts nothing and writes no files.
			if (task.Settings.Count == 0)
			{
				return;
			}

			// Billing records are posted before any file is built, so the selects below see the
			// rows this procedure produces; the bracketed names are filled by the add calls that
			// follow.
			sql.Append("EXEC DGI_PostBillingRecords [@BillToID],[@BILLGROUPID],[@UserID],[@StartDate]");
			sql.addInt("@BillToID", task.Settings["BillToID"].ParamValueInt);
			sql.addInt("@BILLGROUPID", task.Settings["BillGroupID"].ParamValueInt);
			sql.addString("@UserID", DG.Environment.Common.AppUserName, 16);
			sql.addDate("@StartDate", task.Settings["StartDate"].ParamValueDateTime);
			DG.DB.Connection.ExecuteSQLString(sql);
			sql = null;

			// Server date, used only in the GE meter trailer.
			dt = DG.DB.Utils.General.GetServerDate();

			string strBrand = task.Settings["Brand"].ParamValueString;

			long lTaskID = task.TaskID;

			int lBillGroupID = task.Settings["BillGroupID"].ParamValueInt;

			int lBillToID = task.Settings["BillToID"].ParamValueInt;

			string sPath = DG.Environment.Common.ExecutingAppPath + "\\Queue\\";
			// Errors from creating the folders are ignored, so a folder that cannot be made only
			// shows up when CreateText fails.
			try
			{
				System.IO.Directory.CreateDirectory(sPath);
			}
			catch
			{
			}
			sPath = DG.Environment.Common.ExecutingAppPath + "\\Queue\\" + strBrand + "\\";
			try
			{
				System.IO.Directory.CreateDirectory(sPath);
			}
			catch
			{
			}

			// These two brands skip the invoice file and go straight to the meter file.
			if( (strBrand != "EverBank") && (strBrand != "Canon Financial Services"))
			{
				transfer = new Transfer();
				transfer.Create((int)lTaskID);
				sql = new DG.DB.SQLString();
				// USBancorp selects fewer columns and adds MeterType through a left join on
				// invoice and equipment, so it is '' when no billing meter matches.
				if (strBrand != "USBancorp")
				{
					sql.Append("SELECT * FROM DGIEmitItInvoice i INNER JOIN ARInvoices inv ON inv.InvoiceID = i.InvoiceID");
				}
				else
				{
					sql.Append("SELECT i.RecordID, i.SerialNumber,i.ModelNumber,i.InvoiceNumber,i.CoverageEndDate, MeterType = ISNULL(mt.MeterType,'')");
					sql.Append("FROM DGIEmitItInvoice i ");
					sql.Append("INNER JOIN ARInvoices inv ON inv.InvoiceID = i.InvoiceID");
					sql.Append("LEFT JOIN ( SELECT di.EquipmentID, di.InvoiceID, mt.MeterType ");
					sql.Append("            FROM SCBillingMeterGroups bmg ");
					sql.Append("            INNER JOIN DGIEmitItInvoice di ON di.InvoiceID = bmg.InvoiceID ");
					sql.Append("            INNER JOIN SCBillingMeters bm ON di.EquipmentID = bm.EquipmentID AND bmg.BillingMeterGroupID = bm.BillingMeterGroupID ");
					sql.Append("            INNER JOIN MTMeters m ON m.MeterID = bm.MeterID ");
					sql.Append("            INNER JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID ");
					sql.Append(" WHERE di.BillingGroupID = [@BillGroupID] AND di.TransmissionID IS NULL) mt ON mt.InvoiceID = i.InvoiceID AND mt.EquipmentID = i.EquipmentID");
				}

				// Only rows with a null TransmissionID, meaning rows not yet stamped by an earlier
				// run, are picked up.
				sql.Append("WHERE i.BillingGroupID = [@BillGroupID] AND i.TransmissionID IS NULL");
				sql.addID("@BillGroupID", lBillGroupID);
				// IDNull means no bill-to filter, so every bill-to in the group is included.
				if (lBillToID != DG.DB.Utils.Basic.IDNull)
				{
					sql.Append("AND inv.BillToID = [@BillToID]");
					sql.addID("@BillToID", lBillToID);
				}
				// If the query fails, no file is opened and Filename stays empty, so the transfer
				// row is deleted below.
				if (DG.DB.Connection.ExecuteSQLStringWithRs(sql, out rs))
				{
					//first the invoices
					if (strBrand == "GALC")
					{
						// For company ACME and transmission 17, the name is galc_eau_inv_ACME_17;
						// other brands give names like ACMEGE17inv.
						strEmitITInv = "galc_eau_inv_" + DG.Environment.Common.Company + "_" + transfer.TransmissionID.ToString();
						transfer.Filename = strEmitITInv;
						tw = System.IO.File.CreateText(sPath + transfer.Filename);
					}
					else
					{
						strEmitITInv = DG.Environment.Common.Company + strBrand + transfer.TransmissionID.ToString() + "inv";
						transfer.Filename = strEmitITInv;
						tw = System.IO.File.CreateText(sPath + transfer.Filename);
					}
					iRecordCount = 0;
					while (rs.HasMoreRecords())
					{
						// Each case moves the result set forward itself; iRecordCount counts every
						// row, including ZBASE rows that are not written.
						switch (strBrand)
						{
							case "GE":
								// GE line: serial, model, blank, invoice, coverage end as MM/dd/yy
								// or blank, blank, account schedule, meter reading, coverage
								// begin, total base charge and base charge. The ####.00 format
								// turns 12.5 into 12.50 and 0.5 into .50.
								tw.Write(rs.FieldValueString("SerialNumber").Trim() + "," + rs.FieldValueString("ModelNumber").Trim() + ",," + rs.FieldValueString("InvoiceNumber").Trim() + "," + (rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageEndDate").ToString("MM/dd/yy") : "") + ",," + rs.FieldValueString("AccountSchedule").Trim() + "," + rs.NZFieldValueDouble("MeterReading").ToString() + "," + (rs.NZFieldValueDateTime("CoverageBeginDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageBeginDate").ToString("MM/dd/yy") : "") + "," + String.Format("{0:####.00}", rs.FieldValue("TotalBaseServiceCharge")) + "," + String.Format("{0:####.00}", rs.FieldValue("BaseServiceCharge")) + "\r\n");
								col.Add(rs.FieldValueInt("RecordID"));
								rs.MoveNext();
								break;
							case "USBancorp":
								if (rs.FieldValueString("ModelNumber") != "ZBASE")  //do not send zbase records to US Bank.  USB computes the billing records don't want zbase records dumped in.
								{
									// The serial and the meter type are joined with no separator,
									// and backslashes are removed from the meter type.
									tw.Write(rs.FieldValueString("SerialNumber").Trim() + rs.FieldValueString("MeterType").Replace("\\", "").Trim() + "," + rs.FieldValueString("ModelNumber").Trim() + ",," + rs.FieldValueString("InvoiceNumber").Trim() + "," + (rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageEndDate").ToString("MM/dd/yy") : "") + "\r\n");
								}
								// ZBASE RecordIDs are still collected, so those rows are stamped
								// as sent even though no line was written for them.
								col.Add(rs.FieldValueInt("RecordID"));
								rs.MoveNext();
								break;
							default:
								if(rs.FieldValueString("ModelNumber")!="ZBASE")
								{
									tw.Write(rs.FieldValueString("SerialNumber").Trim() + "," + rs.FieldValueString("ModelNumber").Trim() + ",," + rs.FieldValueString("InvoiceNumber").Trim() + "," + (rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageEndDate").ToString("MM/dd/yy") : "") + "," + String.Format("{0:####.00}", rs.FieldValue("BaseServiceCharge")) + "," + rs.FieldValueString("AccountSchedule").Trim() + "\r\n");
								}
								col.Add(rs.FieldValueInt("RecordID"));
								rs.MoveNext();
								break;
						}
						iRecordCount++;
					}
				}
				sql = null;
				DG.DB.Connection.CloseResults(rs);
				// Filename is non-empty only when the query succeeded and the file was opened.
				if (transfer.Filename != "")
				{
					tw.Close();
					tw.Dispose();
					transfer.RecordCount = iRecordCount;
					transfer.Update();
					// Stamping happens after the file is closed and the transfer row is updated,
					// tying every collected row to this transmission.
					UpdateTranmissionIDs("DGIEmitItInvoice", transfer.TransmissionID, col);
				}
				else
				{
					transfer.Delete();
				}
				tw = null;
				transfer = null;
			}

			//next the meters
			transfer = new Transfer();
			transfer.Create((int)lTaskID);
			sql = new DG.DB.SQLString();
			if (strBrand == "GE")
			{
				sql.Append("SELECT m.*, e.EquipmentNumber,MeterDescription = mt.Description FROM DGIEmitItMeter m INNER JOIN SCEquipments e ON e.EquipmentID = m.EquipmentID LEFT JOIN MTMeterTypes mt ON mt.MeterType = m.MeterType INNER JOIN ARInvoices inv ON inv.InvoiceID = m.InvoiceID");
				sql.Append("WHERE m.BillingGroupID = [@BillingGroupID] AND m.TransmissionID IS NULL");
				sql.addID("@BillingGroupID", lBillGroupID);
				if (lBillToID != DG.DB.Utils.Basic.IDNull)
				{
					sql.Append("AND inv.BillToID = [@BillToID]");
					sql.addID("@BillToID", lBillToID);
				}
			}
			else
			{
				// Non-GE brands pass the bill-to ID even when it is IDNull, along with the new
				// transmission ID, and the brand as the leasing company.
				sql.Append("EXEC Emit_GetUSBankEmitIt [@BillToID], [@BillGroupID], [@TransmissionID], [@LeasingCompany]");
				sql.addID("@BillToID", lBillToID);
				sql.addID("@BillGroupID", lBillGroupID);
				sql.addID("@TransmissionID", transfer.TransmissionID);
				sql.addString("@LeasingCompany", strBrand);
			}
			if (DG.DB.Connection.GetResults(sql.getSQLString(), out rs))
			{
				if (strBrand == "GALC")
				{
					strEmitITMtr = "galc_eau_mtr_" + DG.Environment.Common.Company + "_" + transfer.TransmissionID.ToString();
					transfer.Filename = strEmitITMtr;
					tw = System.IO.File.CreateText(sPath + transfer.Filename);
				}
				else
				{
					// Only Canon Financial Services gets a .csv extension on its meter file name.
					if (strBrand != "Canon Financial Services")
					{
						strEmitITMtr = DG.Environment.Common.Company + strBrand + transfer.TransmissionID.ToString() + "mtr";
					}
					else
					{
						strEmitITMtr = DG.Environment.Common.Company + strBrand + transfer.TransmissionID.ToString() + "mtr.csv";
					}
					transfer.Filename = strEmitITMtr;
					tw = System.IO.File.CreateText(sPath + transfer.Filename);
				}
				if (strBrand == "EverBank")
				{
					// The EverBank header line is not counted in iRecordCount.
					tw.Write("Version 1.0\r\n");
				}
				iRecordCount = 0;
				while (rs.HasMoreRecords())
				{
					
					switch (strBrand)
					{
						case "GE":
							tw.Write(rs.FieldValueString("SerialNumber").Trim() + "," + rs.FieldValueString("ModelNumber").Trim() + "," + rs.NZFieldValueString("MeterType").Trim() + "," + rs.NZFieldValueString("MeterDescription").Trim() + "," + (rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageEndDate").ToString("MM/dd/yy") : "") + "," +
								rs.NZFieldValueDouble("MeterReading").ToString() + "," + rs.NZFieldValueDouble("MeterCredits").ToString() + "," + rs.FieldValueString("AccountSchedule").Trim() + "," + rs.FieldValueString("EquipmentNumber").Trim() + "," + rs.FieldValueString("InvoiceNumber").Trim() + "\r\n");
							break;
						case "USBancorp":
							tw.Write(rs.FieldValueString("SerialNumber").Trim() + rs.NZFieldValueString("MeterType").Trim() + "," + rs.FieldValueString("ModelNumber").Trim() + "," + rs.FieldValueString("InvoiceNumber").Trim() + "," + String.Format("{0:#########.00}", (rs.NZFieldValue("TotalOverageCharges"))) + "," + (rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageEndDate").ToString("MM/dd/yy") : "") + "," +
								rs.NZFieldValueDouble("MeterReading").ToString() + "," + rs.NZFieldValueDouble("MeterCredits").ToString() + "\r\n");
							break;
						case "EverBank":
							// EverBank writes coverage end plus one day as yyyyMMdd, so the last
							// day of a month becomes the first of the next month.
							tw.Write(rs.FieldValueString("ModelNumber").Trim() + "," + rs.FieldValueString("SerialNumber").Trim() + "," + rs.NZFieldValueString("MeterType").Trim() + "," +
								(rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? (rs.NZFieldValueDateTime("CoverageEndDate").AddDays(1).ToString("yyyyMMdd")) : "") + "," + 
								rs.NZFieldValueDouble("MeterReading").ToString() + "," + rs.FieldValueString("SourceReference").Trim() + ",," + rs.FieldValueString("MeterSource").Trim() + "," +
								rs.NZFieldValueDouble("MeterCredits").ToString() + "," + rs.FieldValueString("InvoiceNumber").Trim() + "," + String.Format("{0:#########.00}", (rs.NZFieldValue("TotalOverageCharges"))) + "\r\n");
							break;
						default:
							// Unlike CoverageEndDate, MeterDate is formatted with no
							// IDNull/DateNull check.
							tw.Write(rs.FieldValueString("SerialNumber").Trim() + "," + rs.FieldValueString("ModelNumber").Trim() + "," + rs.FieldValueString("InvoiceNumber").Trim() + "," + String.Format("{0:#########.00}", (rs.NZFieldValue("TotalOverageCharges"))) + "," + (rs.NZFieldValueDateTime("CoverageEndDate") != DG.DB.Utils.Basic.DateNull ? rs.NZFieldValueDateTime("CoverageEndDate").ToString("MM/dd/yy") : "") + "," +
								rs.NZFieldValueDateTime("MeterDate").ToString("MM/dd/yy") + "," + rs.NZFieldValueDouble("MeterReading").ToString() + "," + rs.NZFieldValueDouble("MeterCredits").ToString() + "," + rs.NZFieldValueString("MeterType").Trim() + "," + rs.FieldValueString("AccountSchedule").Trim() + "\r\n");
							break;
					}
					iRecordCount++;
					// Every meter row read is collected for stamping, whichever brand case wrote
					// it.
					colmtr.Add(rs.FieldValueInt("RecordID"));
					rs.MoveNext();
				}
				if ((strBrand == "GE") && (iRecordCount > 0))
				{
					// For 42 records, the string "0000042" is cut to its last six characters,
					// giving 000042. For 1234567 records, it keeps 234567.
					sTrailer = "00000" + iRecordCount.ToString();
					sTrailer = sTrailer.Substring(sTrailer.Length - Math.Min(sTrailer.Length, 6));  //force length to 6
					// The trailer has no line ending and is not counted as a record.
					tw.Write("TRAILER" + dt.ToString("MMddyy") + "METERFILE" + sTrailer);
				}
			}
			sql = null;
			DG.DB.Connection.CloseResults(rs);
			if (transfer.Filename != "")
			{
				tw.Close();
				tw.Dispose();
				transfer.RecordCount = iRecordCount;
				transfer.Update();
				UpdateTranmissionIDs("DGIEmitItMeter", transfer.TransmissionID, colmtr);
			}
			else
			{
				transfer.Delete();
			}
			tw = null;
			transfer = null;
			// Only the length of SuccessMsg is checked: any one-character value sends the email.
			if (task.Settings["SuccessMsg"].ParamValueString.Length == 1)
			{
				// The invoice name stays empty for EverBank, Canon Financial Services, or a failed
				// invoice query, so the message lists only the meter file.
				if ((strEmitITInv.Length > 0) && (strEmitITMtr.Length > 0))
				{
					strSuccess = "The following contract invoice files were created: " + strEmitITInv + " and " + strEmitITMtr + ". ";
				}
				else if ((strEmitITInv.Length > 0) || (strEmitITMtr.Length > 0))
				{
					if (strEmitITMtr.Length > 0)
					{
						strSuccess = "The following contract invoice file was created: " + strEmitITMtr + ". ";
					}
					else
					{
						strSuccess = "The following contract invoice file was created: " + strEmitITInv + ". ";
					}
				}
				else
				{
					strSuccess = "No files were created.";
				}

				// The summary is wrapped in an HTML page titled with the brand and mailed to the
				// address in the Email setting.
				strSuccess = DGTaskEngine.TaskUtils.HTML.BeginBodyWithHead("Contract Invoice Billing - " + strBrand) +
					"<tr><td CLASS='Header'>" + strSuccess + "</></td></tr></t>";
				DGTaskEngine.TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, strSuccess);
			}
		}

		/// <summary>
		/// Builds one comma-separated list from the IDs, so [5, 9, 12] becomes UPDATE &lt;table&gt;
		/// SET TransmissionID = &lt;id&gt; WHERE RecordID IN (5,9,12) in a single statement.
		/// </summary>
		private	void	UpdateTranmissionIDs(string strTable, int lTransmissionID, List<int> col)
		{
			System.Text.StringBuilder strBldr = new System.Text.StringBuilder();
			strBldr.Append(string.Empty);
			if (col == null)
			{
				return;
			}
			// An empty list sends no statement, since IN () would be invalid SQL.
			if (col.Count == 0)
			{
				return;
			}
			for (int i = 0; i < col.Count; i++)
			{
				// A comma goes before every ID except the first, which is added while the builder
				// is still empty.
				if (strBldr.ToString() != "")
				{
					strBldr.Append(",");
				}
				strBldr.Append(Convert.ToString(col[i]));
			}
			DG.DB.Connection.Execute("UPDATE " + strTable + " SET TransmissionID = " + lTransmissionID.ToString() + " WHERE RecordID IN (" + strBldr.ToString() + ")");
		}

		private	bool	IsDatabaseUpToDate()
		{
			string	strDBRequiredVersion = string.Empty;
			return true;
		}

		public override bool PreSaveParams(DGTaskEngine.CoVWTask task)
		{
			// When UseBillToID is off, BillToID is saved as 0 instead of any value left from
			// before; the save always goes ahead.
			if (!task.Settings["UseBillToID"].ParamValueBool)
			{
				task.Settings.AddOrUpdateInt("BillToID", 0);
			}
			return true;
		}
	}
}
