/*
 * Creates preventive-maintenance service calls by running the agnt_CreatePMCalls stored procedure
 * with the task's settings. OnExecute builds an HTML table from the rows the procedure returns and
 * emails it to the configured addresses. Rows are listed when they are flagged as created, or
 * always in test mode. PreSaveParams normalizes related settings before the task is saved, so that
 * OnExecute passes a consistent combination to the procedure.
 */
using System;
using DGDBU = DG.DB.Utils;
using DG.DB;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// AutoCreatePMCalls 
    /// </summary>
    public class clsAutoCreatePMCalls : TaskBase
    {
        #region Data

        private const string ME_NAME = "clsAutoCreatePMCalls"; //localization
#pragma warning disable 414
        /// <summary>
        /// Placeholder name, replaced by Localize in the constructor.
        /// </summary>
        private string _sTaskTypeName = "[Auto create PM calls]";
        private string _sTaskCategoryName = "DecreasingCosts";
#pragma warning restore 414
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the task and localizes its names
        /// </summary>
        public clsAutoCreatePMCalls()
        {
            Localize();
        }
        #endregion

        #region Localization
        /// ********************************************************************
        /// <summary>
        ///  Localize
        /// </summary>
        /// ********************************************************************
        private void Localize()
        {
            // The type name is looked up under this class's resource key; the category is looked
            // up using its current default value as the key.
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }
        #endregion

        #region Interface
        /// ********************************************************************
        /// <summary>
        /// Shown in the Select Task screen of the eAgent Admin Console
        /// </summary>
        /// ********************************************************************
        override public string TaskTypeName
        {
            get
            {
                return _sTaskTypeName;
            }
        }

        /// ********************************************************************
        /// <summary>
        /// Shown in the Select Task screen of the eAgent Admin Console
        /// </summary>
        /// ********************************************************************
        override public string TaskCategoryName
        {
            get
            {
                return _sTaskCategoryName;
            }
        }

        /// ********************************************************************
        /// <summary>
        ///     Executes the task based upon the parameters set by the user
        /// </summary>
        /// <param name="task">Parameters of current task</param>
        /// ********************************************************************
        override public void OnExecute(CoVWTask task)
        {
            string sWhere = string.Empty;

            string sbHTML = string.Empty;
            int iCreatedCount = 0;
            DG.DB.Results oMyRs = null;
            bool bTestMode = false;
            bool bAlt = false;

            bTestMode = task.Settings["TestMode"].ParamValueBool;

            iCreatedCount = 0;
            // The call count is only known after the loop, so the <!NUMOFCALLS!> marker is written
            // here and replaced just before the email is sent.
            sbHTML = "<html><body><b>The e-Agent task \"" + task.TaskName + "\" ran " + (bTestMode ? "in test mode and would have" : " and") + " created the following <!NUMOFCALLS!> calls:</b><br/><br/>\r\n" +
                                "\r\n<Table BORDER=1 CELLPADDING=3 CELLSPACING=0>" +
                                "\r\n\t<TR BGCOLOR=#7FAAC0>" +//blue
                                "\r\n\t\t<TD>Call Number</TD>" +
                                "\r\n\t\t<TD>Customer Number</TD>" +
                                "\r\n\t\t<TD>Customer Name</TD>" +
                                "\r\n\t\t<TD>Equipment Number</TD>" +
                                "\r\n\t\t<TD>Model</TD>" +
                                "\r\n\t</TR>"+"\r\n";

            Command oCmd = new Command();
            oCmd.SetProcedure("agnt_CreatePMCalls");
            oCmd.AddBool("@vb_ByMeter", task.Settings["CreatePMByMeter"].ParamValueBool);
            oCmd.AddBool("@vb_ByDueDate", task.Settings["CreatePMByDueDate"].ParamValueBool);
            oCmd.AddBool("@vb_AllDates", task.Settings["AllDates"].ParamValueBool);
            oCmd.AddDouble("@vd_PercentComplete", task.Settings["PercentComplete"].ParamValueDouble);
            oCmd.AddInt("@vi_WithInDays", task.Settings["WithInDays"].ParamValueInt);
            oCmd.AddInt("@vi_DefaultCallType", task.Settings["CallTypeID"].ParamValueInt);
            // When the tech is taken from the equipment, 0 is passed instead of the configured
            // TechID.
            oCmd.AddInt("@vi_DefaultTech", (task.Settings["UseTechFromEquip"].ParamValueBool) ? 0 : task.Settings["TechID"].ParamValueInt);//if pick tech from equipment, then pass 0
            oCmd.AddInt("@vi_DefaultOnHoldCode", task.Settings["OnHoldCode"].ParamValueInt);
            oCmd.AddString("@vs_DefaultDescription", task.Settings["Description"].ParamValueString);
            oCmd.AddString("@vs_DefaultCaller", task.Settings["Caller"].ParamValueString);
            // Test mode is also passed to the procedure itself, so the procedure decides whether
            // calls are really created.
            oCmd.AddBool("@vb_TestMode", task.Settings["TestMode"].ParamValueBool);
            // Each filter state is converted into a WHERE fragment that the procedure applies to
            // its own query.
            oCmd.AddString("@vs_Customer_Where", task.Settings["CustomerFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
            oCmd.AddString("@vs_Contract_Where", task.Settings["ContractFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
            oCmd.AddString("@vs_Equipment_Where", task.Settings["EquipmentFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
            oCmd.AddString("@vs_Territory_Where", task.Settings["TerritoryFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);

            if (Connection.ExecuteCommandWithRs(oCmd, out oMyRs))
            {
                while (oMyRs.HasMoreRecords())
                {
                    // The row is listed if the procedure flagged it as created, or unconditionally
                    // in test mode, so the test-mode email shows every call that would have been
                    // made.
                    if (oMyRs.FieldValueBool("Created") | bTestMode)
                    {
                        // The row shading alternates only across listed rows, because bAlt is
                        // toggled only inside this branch.
                        sbHTML += "\t<TR BGCOLOR=#" + (bAlt ? "e9e9e9" : "DFDFDF") + ">";
                        sbHTML += "\r\n" + "\t\t<TD>" + oMyRs.FieldValueString("CallNumber") + "</TD>";
                        sbHTML += "\r\n" + "\t\t<TD>" + oMyRs.FieldValueString("CustomerNumber") + "</TD>";
                        sbHTML += "\r\n" + "\t\t<TD>" + oMyRs.FieldValueString("CustomerName") + "</TD>";
                        sbHTML += "\r\n" + "\t\t<TD>" + oMyRs.FieldValueString("EquipmentNumber") + "</TD>";
                        sbHTML += "\r\n" + "\t\t<TD>" + oMyRs.FieldValueString("Model") + "</TD>";
                        sbHTML += "\r\n" + "\t</TR>"+"\r\n";
                        iCreatedCount = iCreatedCount + 1;
                        bAlt = !bAlt;
                    }

                    oMyRs.MoveNext();
                }
            }
            Connection.CloseResults(oMyRs);
            oMyRs = null;

            sbHTML += "</TABLE></body></html>";
            // Example: three listed rows turn the heading into "created the following 3 calls".
            sbHTML = sbHTML.Replace("<!NUMOFCALLS!>", Convert.ToString(iCreatedCount));
            // The email is sent even when no calls were listed, in which case the count reads 0.
            TaskUtils.SendEMail(Convert.ToString(task.Settings["Email"].ParamValueString), task.TaskName, sbHTML, true);

        }

        /// ********************************************************************
        /// <summary>
        ///     Allows for any last minute "cleanup" before the task is saved
        ///     to the database.
        /// </summary>
        /// <param name="task">Parameters of current task</param>
        /// ********************************************************************
        public override bool PreSaveParams(CoVWTask task)
        {
            // Stays at 1 unless PM by meter is enabled, so the saved percentage is 1 whenever
            // meters are not used.
            double dbPercentComplete = 1;

            //clean up our percent complete value if needed.
            if (task.Settings["CreatePMByMeter"].ParamValueBool)
            {
                // Clamps the value into the range 0 to 1: 1.5 becomes 1, and -0.2 becomes 0.
                dbPercentComplete = Math.Min(1, Math.Max(0, task.Settings["PercentComplete"].ParamValueDouble));
            }
            task.Settings.AddOrUpdateDouble("PercentComplete", dbPercentComplete);

            //clean up the "all dates" and "within" values if needed
            if( task.Settings["CreatePMByDueDate"].ParamValueBool )
            {
                if( task.Settings["AllDates"].ParamValueBool)
                {
                    // With "all dates" selected, the within-days limit is reset to 0.
                    task.Settings.AddOrUpdateInt("WithInDays", 0);
                }
            }
            else
            {
                // When due dates are not used, both date options are cleared so that stale values
                // are not passed to the procedure.
                task.Settings.AddOrUpdateBool("AllDates", false);
                task.Settings.AddOrUpdateInt("WithInDays", 0);
            }

            //clean up the "Use Tech From..." settings if needed
            if( task.Settings["UseTechFromEquip"].ParamValueBool)
            {
                // When the tech comes from the equipment, the stored tech is set to the null ID;
                // OnExecute then passes 0 anyway.
                task.Settings.AddOrUpdateInt("TechID", DGDBU.Basic.IDNull);
            }
            else if(task.Settings["TechID"].ParamValueInt <= 0)
            {
                // If no tech was chosen (an ID of 0 or below), the task switches to using the
                // equipment's tech.
                task.Settings.AddOrUpdateBool("UseTechFromEquip", true);
            }


            // Always allows the save; this method only adjusts settings and never rejects them.
            return true;
        }
        #endregion



    }
}
