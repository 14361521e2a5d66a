/*
 * Emails a list of contracts nearing expiration by date, by meter, or by both, skipping contracts
 * whose IDs are already in the task's history table. OnExecute runs agnt_ContractExpNotice with
 * the chosen calculation method, the thresholds, and the bill code and contract type filters. It
 * then walks the rows grouped by contract, writing one HTML row per equipment row. PostSaveTask
 * creates the history ID table when the task is first inserted, and OnExecute checks it with
 * FindID and saves this run's IDs back. RenderCustomParam and CaptureCustomParam draw and read
 * three radio buttons for the CalculationMethod setting, with a script that enables only the
 * threshold fields the chosen method uses.
 */
using System;
using System.Text;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.Resources;
using DG.EA.BL;
using System.Collections.Specialized;
using DG.Environment;
using DB = DG.DB;


namespace eAgent.TaskEngine
{
	/// <summary>
	/// Summary description for ThisContractExpirationList.
	/// </summary>
	public class ContractExpirationNotice : TaskBaseCustom
	{
        CoVWTask _oTask;
        /// <summary>
        /// Serves both as the name of the task's ID table and as the result column that holds each
        /// contract's ID.
        /// </summary>
        const String HISTORY_TABLE = "ContractID";
        const String ME_NAME = "ContractExpirationNotice"; 
        String _sTaskTypeName = "[Contract expiration notice]";
        String _sTaskCategoryName = "IncreasingSales";

        public ContractExpirationNotice():base()
        {
            Localize();
        }
        private void Localize()
        {
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }
        #region Task Definition
        /// <summary>
        /// Needs the task to have settings and a non-empty Email setting. All rows of one contract
        /// must arrive next to each other, because the loops below treat a change of ContractID as
        /// the end of that contract.
        /// </summary>
        public override void OnExecute(CoVWTask task) 
        {
            String strMessage = String.Empty;

            String strMessageTable = String.Empty;

            DB.Results rsInvoices = null;

            CoLongs moCoLongs = null;

            int iMonitorMethod = 0;
            int iDaysOfExpiration = 0;
            int iResultCount = 0;
            double dPercentOfExpiration = 0.0;
            int iContractId = 0;
            _oTask = task;

            if (task.Settings.Count == 0)
            {
                return;
            }

            if (task.Settings["Email"].ParamValueString.Length > 0)
            {
                // CaptureCustomParam stores 0 for date only, 1 for meter only and 2 for both,
                // matching the radio buttons' values.
                iMonitorMethod = task.Settings["CalculationMethod"].ParamValueInt;
                iDaysOfExpiration =  task.Settings["DaysTillExpiration"].ParamValueInt;
                dPercentOfExpiration = task.Settings["PercentOfExpiration"].ParamValueDouble;

                DB.Command cListMonitors = new DB.Command();
                cListMonitors.SetProcedure("agnt_ContractExpNotice");
                cListMonitors.AddInt("@vi_MonitorMethod", iMonitorMethod);
                cListMonitors.AddInt("@vi_DaysBeforeExp", iDaysOfExpiration);
                cListMonitors.AddDouble("@vd_PercentComplete", dPercentOfExpiration);
                // BILLCODEWHERE and CONTRACTTYPEWHERE read through _oTask, which is why _oTask
                // must be assigned before this point.
                cListMonitors.AddString("@vs_BillCodeWhere", BILLCODEWHERE);
                cListMonitors.AddString("@vs_ContractTypeWhere", CONTRACTTYPEWHERE);

                DB.Connection.ExecuteNestedCommandWithRs(cListMonitors, out rsInvoices);
                // Collects one ID per contract group seen in this run, whether or not that
                // contract gets reported.
                moCoLongs = new CoLongs();

                if (rsInvoices.HasMoreRecords())
                {
                    task.Settings.ClearIDTable(HISTORY_TABLE, 30);
                    // Starts at 1 and is tested before it is incremented, so the first printed row
                    // gets BeginTRMod1 and later rows alternate.
                    iResultCount = 1;
                    while (rsInvoices.HasMoreRecords())
                    {
                        //Store the ID of this cool results - and we will email this
                        iContractId = rsInvoices.FieldValueID(HISTORY_TABLE);

                        // Added once per contract group, since the inner loops consume all of that
                        // contract's rows before the outer loop comes back here.
                        moCoLongs.Add(rsInvoices.FieldValueID(HISTORY_TABLE));
                        //1/24/08 - checking if report printed - if it has - we won't print it again!
                        if (task.Settings.FindID(HISTORY_TABLE, rsInvoices.FieldValueID(HISTORY_TABLE)))
                        {
                            //Skip the remaining rows of this contract
                            while (rsInvoices.HasMoreRecords() && rsInvoices.FieldValueInt(HISTORY_TABLE) == iContractId)
                            {
                                // Advances past every row of an already-reported contract so that
                                // none of its equipment rows is printed.
                                rsInvoices.MoveNext();
                            }
                        }
                        else
                        {
                            //Loop through all equipment for this contract
                            //while we are getting back the contract Match Id
                            while (rsInvoices.HasMoreRecords())
                            {
                                // Stops at the first row of the next contract and leaves it
                                // current, so the outer loop picks it up as a new group.
                                if (rsInvoices.FieldValueInt(HISTORY_TABLE) != iContractId) 
                                { 
                                    break; 
                                }

                                if (iResultCount % 2 == 1)
                                {
                                    strMessageTable += TaskUtils.HTML.BeginTRMod1();
                                }
                                else
                                {
                                    strMessageTable += TaskUtils.HTML.BeginTRMod2();
                                }
                                iResultCount = iResultCount + 1;

                                strMessageTable = strMessageTable +
                                                                TaskUtils.HTML.TD(rsInvoices.FieldValueString("CustomerName")) +
                                                                TaskUtils.HTML.TD(rsInvoices.FieldValueString("CustomerNumber")) +
                                                                TaskUtils.HTML.TD(rsInvoices.FieldValueString("ContractNumber")) +
                                                                TaskUtils.HTML.TD(rsInvoices.NZFieldValueString("EquipmentNumber")) +
                                                                TaskUtils.HTML.TD(rsInvoices.NZFieldValueString("SerialNumber")) +
                                                                TaskUtils.HTML.TD(rsInvoices.NZFieldValueString("DESCRIPTION")) +
														        TaskUtils.HTML.TD(Basic.IsDateNull(rsInvoices.NZFieldValueDateTime("ExpDate")) ? "---" : rsInvoices.NZFieldValueDateTime("ExpDate").ToShortDateString());

                                // A null ExpCopies prints --- in both the expected and the
                                // accumulated copy cells.
                                if (System.Convert.IsDBNull(rsInvoices.FieldValue("ExpCopies")))
                                {
                                    strMessageTable +=  TaskUtils.HTML.TD("---") + TaskUtils.HTML.TD("---");
                                }
                                else
                                {
                                    strMessageTable +=
                                                TaskUtils.HTML.TD(rsInvoices.FieldValueDouble("ExpCopies").ToString())
                                                                + TaskUtils.HTML.TD(rsInvoices.FieldValueDouble("AccumCopies").ToString());
                                }

                                // When NZFieldValueDouble gives 0 for ExpCopies, the percent cell
                                // is left empty, so the division below never divides by zero.
                                if (rsInvoices.NZFieldValueDouble("ExpCopies") == 0) { strMessageTable +=  TaskUtils.HTML.TD(""); }
                                else
                                {

                                    // AccumCopies divided by ExpCopies and formatted with ####%,
                                    // which multiplies by 100 and drops decimals: 4500 of 6000
                                    // copies gives 0.75, shown as 75%.
                                    strMessageTable +=
                                                    TaskUtils.HTML.TD((rsInvoices.FieldValueDouble("AccumCopies") / rsInvoices.FieldValueDouble("ExpCopies"))
                                                        .ToString("####%")
                                                                    );
                                }
                                strMessageTable = strMessageTable + 
                                                                TaskUtils.HTML.TD(rsInvoices.NZFieldValueString("DecisionMaker")) +
                                                                TaskUtils.HTML.TD(rsInvoices.NZFieldValueString("DecisionMakerPhone")) +
                                                                TaskUtils.HTML.EndTR();

                                // Moves to the next equipment row; the loop condition ends the
                                // group when the result set runs out.
                                rsInvoices.MoveNext();
                            }
                        }

                    }
                        // Closed once the whole result set has been consumed.
                        DB.Connection.CloseResults( rsInvoices);

                         // Hands every contract ID seen this run, reported or skipped, to SaveIDs
                         // for the history table.
                         task.Settings.SaveIDs(HISTORY_TABLE, moCoLongs);

                        // If every contract was skipped as already reported, strMessageTable stays
                        // empty and no email is sent.
                        if (strMessageTable.Length > 0) //Must have rows to send
                        {
                            // The twelve header cells match, in order, the twelve cells built for
                            // each row above.
                            strMessage = TaskUtils.HTML.BeginBodyWithHead(TaskTypeName) 
                                + TaskUtils.HTML.BeginWrapperDataTable()
											+ TaskUtils.HTML.TH("Customer Name")
											+ TaskUtils.HTML.TH("Customer Number")
											+ TaskUtils.HTML.TH("Contract Number")
											+ TaskUtils.HTML.TH("Equipment Number")
											+ TaskUtils.HTML.TH("Serial Number")
											+ TaskUtils.HTML.TH("Model")
											+ TaskUtils.HTML.TH("Contract Exp. Date")
											+ TaskUtils.HTML.TH("Contract Exp. Copies")
											+ TaskUtils.HTML.TH("Contract Acc. Copies")
											+ TaskUtils.HTML.TH("Percent Complete")
											+ TaskUtils.HTML.TH("Decision Maker")
											+ TaskUtils.HTML.TH("Phone")
											+ TaskUtils.HTML.EndTR()
                                            + strMessageTable
						                + TaskUtils.HTML.EndWrapperTable();

                            TaskUtils.SendEMail(task.Settings["Email"].ParamValueString, task.TaskName, strMessage);
                        }
                }
                else
                {
                    task.Settings.ClearIDTable(HISTORY_TABLE, 0);
                }
            }
        }      
        #endregion

        #region Custom parameter rendering/capture - mechanism for rendering and capturing the calculation method
        //Task Param step 1 - render out HTML
        public override int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HtmlUtils.HTMLFragment fragHTML, StringBuilder sbScript)
        {
            // All three radios use the param's key as their name, so the form posts the chosen
            // value 0, 1 or 2 under that key for CaptureCustomParam; the script below hooks clicks
            // through the WarrantyExpirationMethod class.
            fragHTML.Append(@"
<label for='optMethodDate' id='lbl_optMethodDate' ><input type='radio' name='[@Name]' class='WarrantyExpirationMethod' id='optMethodDate' [@CheckDate] value='0' />[@ByDateOnlyText]</label><br/>
<label for='optMethodMeter' id='lbl_optMethodMeter' ><input type='radio' name='[@Name]' class='WarrantyExpirationMethod' id='optMethodMeter'  [@CheckMeter] value='1' />[@ByMeterOnlyText]</label><br/>
<label for='optMethodBoth' id='lbl_optMethodBoth' ><input type='radio' name='[@Name]' class='WarrantyExpirationMethod' id='optMethodBoth' [@CheckBoth] value='2' />[@BothText]</label><br/>
");

            // SetAttributeValue filters and HTML-encodes the key before it replaces the
            // placeholder.
            fragHTML.SetAttributeValue("[@Name]", helper.GetParamKey(param));

            // Exactly one of these becomes "checked"; any stored value other than 1 or 2 selects
            // the date option.
            string sDate = "";
            string sMeter = "";
            string sBoth = "";

            //determine which options to mark as selected
            if (param.ParamValueInt == 2)
            {
                sBoth = "checked";
            }
            else if (param.ParamValueInt == 1)
            {
                sMeter = "checked";
            }
            else
            {
                sDate = "checked";
            }

            fragHTML.SetAttributeValue("[@CheckDate]",sDate)
                .SetAttributeValue("[@CheckMeter]", sMeter)
                .SetAttributeValue("[@CheckBoth]", sBoth);

            // The option labels come from the task's localized strings and are HTML-encoded by
            // SetElementValue.
            fragHTML.SetElementValue("[@ByDateOnlyText]", task.TaskObject.Localize("ByDateOnly", DG.Resources.Ops.enumStringGetDefault)) 
                .SetElementValue("[@ByMeterOnlyText]", task.TaskObject.Localize("ByMeterOnly", DG.Resources.Ops.enumStringGetDefault))
                .SetElementValue("[@BothText]", task.TaskObject.Localize("ByDateAndMeter", DG.Resources.Ops.enumStringGetDefault));

            // The script first disables both threshold text boxes, then enables the days box for
            // date, the percent box for meter, or both boxes for both. It runs once after page
            // init and again on each radio click.
            sbScript.Append(@"
function _setCalculationMethodState(){
    DG.page.controlDisabled($('#[@IntControlID]Text'), true);
    DG.page.controlDisabled($('#[@PercentControlID]Text'), true);
    if( $('#optMethodBoth').prop('checked') === true ){
        DG.page.controlDisabled($('#[@IntControlID]Text'), false);
        DG.page.controlDisabled($('#[@PercentControlID]Text'), false);
    } else if( $('#optMethodMeter').prop('checked') === true ){
        DG.page.controlDisabled($('#[@PercentControlID]Text'), false);
    } else if( $('#optMethodDate').prop('checked') === true ){
        DG.page.controlDisabled($('#[@IntControlID]Text'), false);
    }
}
DG.page.registerPostInitFunction('PostInitCalculationMethod', function(){
    $('.WarrantyExpirationMethod').on('click', function(){
        _setCalculationMethodState();
    });
    _setCalculationMethodState();
});
");
            // Replace works on the whole sbScript builder, so any earlier script text holding
            // these placeholders is changed too; the selectors append Text to each param key.
            sbScript.Replace("[@IntControlID]", helper.GetParamKey(task.Settings["DaysTillExpiration"]))
                .Replace("[@PercentControlID]", helper.GetParamKey(task.Settings["PercentOfExpiration"]));

		    //Return the current row offset for the layout cursor
		    return 60;

        }

        //Task Param step 2 - capture the form value
        public override void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, NameValueCollection Form)
        {
            // A missing or empty form value is stored as 0, the date-only method; any other text
            // goes through int.Parse, which throws if it is not a whole number.
            String sValue = Form[helper.GetParamKey(param)];
            param.ParamValueInt = (System.String.IsNullOrEmpty(sValue))?0: int.Parse(sValue);
        }

        /// <summary>
        /// Task Setup Step 3 - 
        /// </summary>
        public override bool PostSaveTask(CoVWTask task, bool bWasInsert)
        {
            // The history table is created only on the first save of a new task; later edits keep
            // the existing one.
            if (bWasInsert)
            {
                task.Settings.CreateIDTable(HISTORY_TABLE);                
            }
            return true;
        }
#endregion

        public string BILLCODEWHERE
        {
            get
            {
                // Reads through _oTask, which only OnExecute assigns, so using this property
                // before OnExecute has run on this instance throws a NullReferenceException.
                return _oTask.Settings["BillCodeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData; 
            }
        }

        public string CONTRACTTYPEWHERE
        {
            get
            {
                return _oTask.Settings["ContractTypeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
            }
        }

        public override string TaskTypeName
		{
			get { return _sTaskTypeName; }
		}

        public override string TaskCategoryName
		{
			get { return _sTaskCategoryName; }
		}
	}
}
