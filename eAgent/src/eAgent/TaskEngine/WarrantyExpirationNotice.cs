/*
 * E-mails a list of equipment whose warranty is near its end by date, by meter count, or by
 * either, skipping equipment whose ID is already in the task's history. OnExecute builds the SQL
 * from the task settings, adds a table row for each new EquipmentID, and then saves this run's
 * IDs. RenderCustomParam draws the three-way choice of calculation method, along with a script
 * that enables only the matching inputs. CaptureCustomParam stores the chosen 0, 1 or 2, which are
 * the values OnExecute switches on. PostSaveTask creates the history table on first insert.
 */
using System;
using System.Net.Mail;
using System.Text;
using System.Collections.Specialized;


namespace eAgent.TaskEngine
{
    public class WarrantyExpirationNotice : TaskBaseCustom
    {
        #region Constants

		private const string HISTORY_TABLE = "EquipmentID";
        private const string ME_NAME = "WarrantyExpirationNotice";
		#endregion
        #region Members
        private string _sTaskTypeName = "[Warranty expiration alert]";
		private string _sTaskCategoryName = "IncreasingSales"; // L10n key in [CategoryName], i.e. "Holding"
		#endregion
        #region Constructor/Destructor

        public WarrantyExpirationNotice() : base()
        {
            Localize();
        }

		private void Localize()
		{

            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
			_sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
		}

        #endregion

        #region ITask
        public override string TaskTypeName
        {
            get
            {
                return this._sTaskTypeName;
            }
        }

        public override string TaskCategoryName
        {
            get
            {
                return this._sTaskCategoryName;
            }
        }
        #endregion

        #region ITaskBase


        public override void OnExecute(CoVWTask task)
        {
            string sql = string.Empty;
            string sqlSelect = string.Empty;
            string sqlFrom = string.Empty;
            string sqlOrderBy = string.Empty;
            string sqlWhere = string.Empty;
            string sWhereWarrantyExpDate = string.Empty;
            string sWhereOption2 = string.Empty;
            string sBody = string.Empty;
            int rowNum = 0;
            DG.DB.Results rs = null;

            DG.Utils.CoLongs ids = null;

            int iCalculationMethod;
            int iDaysTillExpiration;
            double dPctCopiesAllTime;
            DateTime Now = new DateTime();

            //	Get ready here

            if (task.Settings.Count <= 0) return;

            // Without an e-mail address nothing is queried and the history is left untouched.
            if (task.Settings["Email"].ParamValueString.Length > 0)
            {
                Now = DG.DB.Utils.General.GetServerDate();
                iCalculationMethod = task.Settings["CalculationMethod"].ParamValueInt;
                iDaysTillExpiration = task.Settings["DaysTillExpiration"].ParamValueInt;
                // PercentOfExpiration is compared with a ratio of reading to warranty clicks, so
                // 0.9 means 90 percent.
                dPctCopiesAllTime = task.Settings["PercentOfExpiration"].ParamValueDouble;

				// AccumCopies is the highest valid meter reading taken on or before today, or 0
				// when there is none. Percentage divides it by WarrantyClicks, and divides by 1
				// instead when WarrantyClicks is not positive so the division never hits zero.
				sqlSelect = "SELECT e.EquipmentID, m.MeterID, c.CustomerName, c.CustomerNumber, e.EquipmentNumber,mt.MeterType, e.SerialNumber, mdl.Model, i.Description,e.WarrantyDate, m.WarrantyClicks, e.DecisionMaker, e.DecisionMakerPhone,  AccumCopies=CAST(ISNULL((SELECT MAX(mr.Display) FROM MTMeterReadings mr INNER JOIN MTMeterReadingGroups mrg ON mrg.MeterReadingGroupID = mr.MeterReadingGroupID  WHERE mr.MeterID = m.MeterID AND mr.IsValid = 1 AND mrg.ReadingDate <= ";
				sqlSelect += DG.DB.Utils.Basic.SQLQuotedDateOnlyString(Now) + "), 0) as decimal),  Percentage= CAST(ISNULL((SELECT MAX(mr.Display) FROM MTMeterReadings mr INNER JOIN MTMeterReadingGroups mrg ON mrg.MeterReadingGroupID = mr.MeterReadingGroupID ";
				sqlSelect += " WHERE mr.MeterID = m.MeterID AND mr.IsValid = 1 AND mrg.ReadingDate <= " + DG.DB.Utils.Basic.SQLQuotedDateOnlyString(Now) + "), 0) as decimal)/CASE WHEN m.WarrantyClicks > 0 THEN CAST(m.WarrantyClicks as decimal) ELSE 1 END ";

				// Meters are left-joined, so equipment with several meters gives one row per
				// meter, and equipment with none gives one row whose meter columns are null.
				sqlFrom = "FROM ARCustomers c INNER JOIN SCEquipments e ON c.CustomerID = e.CustomerID LEFT JOIN MTMeters m ON m.EquipmentID = e.EquipmentID LEFT JOIN MTMeterTypes mt ON mt.MeterTypeID = m.MeterTypeID INNER JOIN ICItems i ON e.ItemID = i.ItemID INNER JOIN ICModels mdl ON mdl.ModelID = i.ModelID ";

				sqlOrderBy = "ORDER BY c.CustomerName,e.EquipmentID";

				sqlWhere = "WHERE ";

				// Example: with a DaysTillExpiration of 10 and a WarrantyDate on the 30th,
				// equipment matches from the 20th onward, including after that date has passed.
				// Only active equipment matches this clause.
				sWhereWarrantyExpDate = "(" + DG.DB.Utils.Basic.SQLQuotedDateOnlyString(Now) + " >= DATEADD(day, -" + iDaysTillExpiration + ", e.WarrantyDate) AND e.Active = 1 )";

				// Example: a highest reading of 45000 against 50000 warranty clicks gives 0.9,
				// which matches a setting of 0.9. Invariant culture keeps a period as the decimal
				// separator in the SQL text.
				sWhereOption2 = "(CAST(ISNULL((SELECT MAX(mr.Display) FROM MTMeterReadings mr INNER JOIN MTMeterReadingGroups mrg ON mrg.MeterReadingGroupID = mr.MeterReadingGroupID  WHERE mr.MeterID = m.MeterID AND mr.IsValid = 1 AND mrg.ReadingDate <= " + DG.DB.Utils.Basic.SQLQuotedDateOnlyString(Now) + "), 0) as decimal)/CASE WHEN m.WarrantyClicks > 0 THEN CAST(m.WarrantyClicks as decimal) ELSE 1 END >= " + dPctCopiesAllTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
				sWhereOption2 += " AND m.WarrantyClicks > 0 )";
				
				switch (iCalculationMethod)
				{
					case 0: //ByDate
						sqlWhere += sWhereWarrantyExpDate;
						break;
					case 1: //By Clicks
						sqlWhere += sWhereOption2;
						break;
					case 2: //Both 
						// Each clause carries its own parentheses, so with the OR, Active = 1
						// limits only the date clause.
						sqlWhere += sWhereWarrantyExpDate + " OR " + sWhereOption2;
						break;
					default:
						break;
				}

				sql = sqlSelect + sqlFrom + sqlWhere + sqlOrderBy;

				ids = new DG.Utils.CoLongs();
				try
				{
					// The history is trimmed through ClearIDTable before rows are checked against
					// it, and only when the query succeeded.
					if (DG.DB.Connection.GetNestedResults(sql, out rs))
					{
						task.Settings.ClearIDTable(HISTORY_TABLE, 30); 
						rowNum = 1;
						while (rs.HasMoreRecords())
						{
							// Every EquipmentID is collected, whether reported or not, to be saved
							// as history after the loop.
							ids.Add(rs.FieldValueID(HISTORY_TABLE));
							if (task.Settings.FindID(HISTORY_TABLE, rs.FieldValueID(HISTORY_TABLE)) == false )
							{
								if (rowNum % 2 == 1 ) sBody += TaskUtils.HTML.BeginTRMod1();
								else sBody += TaskUtils.HTML.BeginTRMod2();


								// When MeterType is null, as for equipment without a meter, the
								// three meter columns are left blank.
								var bMeterTypeNull = rs.FieldValueIsNull("MeterType");

								// Percentage is formatted with "#0%", so 0.9 shows as "90%".
								sBody +=
									TaskUtils.HTML.TD(rs.FieldValueString("CustomerName")) +
									TaskUtils.HTML.TD(rs.FieldValueString("CustomerNumber")) +
									TaskUtils.HTML.TD(rs.FieldValueString("EquipmentNumber")) +
									TaskUtils.HTML.TD(rs.FieldValueString("SerialNumber")) +
									TaskUtils.HTML.TD(rs.FieldValueString("Model")) +
									TaskUtils.HTML.TD(rs.NZFieldValueString("MeterType")) +
									TaskUtils.HTML.TD(DG.Utils.Conversion.General.ZeroToDashes(rs.NZFieldValueDateTime("WarrantyDate"), false)) +
									TaskUtils.HTML.TD(bMeterTypeNull ? "" : rs.NZFieldValueDouble("WarrantyClicks").ToString()) +
									TaskUtils.HTML.TD(bMeterTypeNull ? "" : rs.NZFieldValueDouble("AccumCopies").ToString()) +
									TaskUtils.HTML.TD(bMeterTypeNull ? "" : rs.FieldValueDouble("Percentage").ToString("#0%"))  +
									TaskUtils.HTML.TD(rs.FieldValueString("DecisionMaker")) +
									TaskUtils.HTML.TD(rs.FieldValueString("DecisionMakerPhone")) +
									TaskUtils.HTML.EndTR();
							}
							rs.MoveNext();
							rowNum++;
						}
					}
				}
				finally
				{
					// finally closes the results even if building a row throws.
					DG.DB.Connection.CloseResults(rs);
				}
				rs = null;

				// SaveIDs also runs when the query failed, and then receives an empty list.
				task.Settings.SaveIDs(HISTORY_TABLE, ids);
				ids = null;

				if (sBody.Length > 0)
				{
					// The headers and table wrapper are added only when at least one new row
					// exists, so no mail is sent otherwise.
					sBody = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) + TaskUtils.HTML.BeginWrapperDataTable() + TaskUtils.HTML.TH("Customer Name") +TaskUtils.HTML.TH("Customer Number") +TaskUtils.HTML.TH("Equipment Number") +TaskUtils.HTML.TH("Serial Number") +TaskUtils.HTML.TH("Model") +TaskUtils.HTML.TH("MeterType") + TaskUtils.HTML.TH("Warranty Exp. Date") + TaskUtils.HTML.TH("Warranty Exp. Meter") + TaskUtils.HTML.TH("Warranty Acc. Copies") + TaskUtils.HTML.TH("Meter Percent Complete") + TaskUtils.HTML.TH("Decision Maker") + TaskUtils.HTML.TH("Phone") + TaskUtils.HTML.EndTR() + sBody + TaskUtils.HTML.EndWrapperTable() + TaskUtils.HTML.EndBody();

					TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, sBody);
				}
			}


		}

		public override int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HtmlUtils.HTMLFragment fragHTML, StringBuilder sbScript)
		{
			// The radio values 0, 1 and 2 match the cases in OnExecute's switch. All three share
			// [@Name], set to this parameter's key, so CaptureCustomParam can read the posted
			// choice back.
			fragHTML.Append("\r\n" +
				"<label for='optMethodDate' id='lbl_optMethodDate' ><input type='radio' name='[@Name]' class='WarrantyExpirationMethod' id='optMethodDate' [@CheckDate] value='0' />[@ByDateOnlyText]</label><br/>\r\n" +
                "<label for='optMethodMeter' id='lbl_optMethodMeter' ><input type='radio' name='[@Name]' class='WarrantyExpirationMethod' id='optMethodMeter'  [@CheckMeter] value='1' />[@ByMeterOnlyText]</label><br/>\r\n" +
                "<label for='optMethodBoth' id='lbl_optMethodBoth' ><input type='radio' name='[@Name]' class='WarrantyExpirationMethod' id='optMethodBoth' [@CheckBoth] value='2' />[@BothText]</label><br/>\r\n");
			fragHTML.SetAttributeValue("[@Name]", helper.GetParamKey(param));


			string sChecked1 = "";
			string sChecked2 = "";
			string sChecked3 = "";
			// Any stored value other than 1 or 2 checks the by-date option, which matches
			// CaptureCustomParam's default of 0.
			if (param.ParamValueInt == 2) sChecked3 = "checked";/*Both*/
			else if (param.ParamValueInt == 1) sChecked2 = "checked";/*Meter*/
			else sChecked1 = "checked";/*Date*/

			fragHTML.SetAttributeValue("[@CheckDate]", sChecked1).SetAttributeValue("[@CheckMeter]", sChecked2).SetAttributeValue("[@CheckBoth]", sChecked3);
			fragHTML.SetElementValue("[@ByDateOnlyText]", task.TaskObject.Localize("ByDateOnly", DG.Resources.Ops.TOnly)).SetElementValue("[@ByMeterOnlyText]", task.TaskObject.Localize("ByMeterOnly", DG.Resources.Ops.TOnly)).SetElementValue("[@BothText]", task.TaskObject.Localize("ByDateAndMeter", DG.Resources.Ops.TOnly));

			// The script first disables the DaysTillExpiration and PercentOfExpiration text
			// inputs, then re-enables them by choice: Date enables days, Meter enables percent,
			// and Both enables both. It runs on each radio click and once after page
			// initialization.
			sbScript.Append(""
				+ "\r\nfunction _setCalculationMethodState(){"
				+ "\r\n    DG.page.controlDisabled($('#[@IntControlID]Text'), true);"
                + "\r\n    DG.page.controlDisabled($('#[@PercentControlID]Text'), true);"
                + "\r\n    if( $('#optMethodBoth').prop('checked') === true ){"
                + "\r\n        DG.page.controlDisabled($('#[@IntControlID]Text'), false);"
                + "\r\n        DG.page.controlDisabled($('#[@PercentControlID]Text'), false);"
                + "\r\n    } else if( $('#optMethodMeter').prop('checked') === true ){"
                + "\r\n        DG.page.controlDisabled($('#[@PercentControlID]Text'), false);"
                + "\r\n    } else if( $('#optMethodDate').prop('checked') === true ){"
                + "\r\n        DG.page.controlDisabled($('#[@IntControlID]Text'), false);"
                + "\r\n    }"
                + "\r\n}"
				+ "\r\nDG.page.registerPostInitFunction('PostInitCalculationMethod', function(){"
				+ "\r\n    $('.WarrantyExpirationMethod').on('click', function(){"
				+ "\r\n        _setCalculationMethodState();"
				+ "\r\n    });"
				+ "\r\n    _setCalculationMethodState();"
				+ "\r\n});"
				+ "\r\n"
			);

			// StringBuilder.Replace works on the whole sbScript builder, so matching placeholder
			// text already in it is replaced as well.
			sbScript.Replace("[@IntControlID]", helper.GetParamKey(task.Settings["DaysTillExpiration"]));
			sbScript.Replace("[@PercentControlID]", helper.GetParamKey(task.Settings["PercentOfExpiration"]));
			return 60;
		}
		public override void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, NameValueCollection Form)
		{
			string s = Form[helper.GetParamKey(param)];
			// An empty or missing value stores 0 (by date); a non-numeric value makes int.Parse
			// throw a FormatException.
			param.ParamValueInt = string.IsNullOrEmpty(s) ? 0 : int.Parse(s);
		}

		public override bool PostSaveTask(CoVWTask task, bool bWasInsert)
		{
			// Only a newly inserted task gets its history table created.
			if (bWasInsert)
			{
				task.Settings.CreateIDTable(HISTORY_TABLE); 
			}
			return true;
		}
		#endregion
    }
}
