/*
 * Emails a PDF of the SAItemUsageSummary report, run with an update mode and wording chosen by the
 * TestMode setting. OnExecute checks the settings and the recipient, then hands off to SendReport.
 * SendReport fills the report parameters from the task settings and the four filter properties,
 * writes the report to disk and mails it as an attachment. PreSaveParams runs at save time and
 * sets CutoffDate to the server date of that save and GroupByInfo from the UpdateAllWarehouse
 * checkbox, so both reach the report as they were at the last save.
 */
using System;
using System.ServiceModel;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using RPF;
using DG.Utils;

namespace eAgent.TaskEngine
{
    /// <summary>
    ///     Summary description for ThisWarehouseItemMins
    /// </summary>
    public class WarehouseItemMins : TaskBase
    {
        /// <summary>
        /// Set by OnExecute; SendReport and the four filter properties read settings through it, so
        /// OnExecute must run first.
        /// </summary>
        CoVWTask _oTask;

        const string ME_NAME = "WarehouseItemMins";
        string _sTaskTypeName = "[Update warehouse/item minimums]";
        string _sTaskCategoryName = "DecreasingCosts";

        #region 'Personality'
        /// <summary>
        /// Each of these properties turns one saved filter setting into a where-clause string for a
        /// report parameter.
        /// </summary>
        public string CATEGORYWHERE
        {
            get
            {
                return _oTask.Settings["ICCategoryFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
            }
        }
        public string EQUIPMENTCODEWHERE
        {
            get
            {
                return _oTask.Settings["EquipmentCodeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
            }
        }
        public string SERVICECODEWHERE
        {
            get
            {
                return _oTask.Settings["ServiceCodeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
            }
        }
        public string SALESCODEWHERE
        {
            get
            {
                return _oTask.Settings["SalesCodeFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
            }
        }
        #endregion

        /// <summary>
        /// Recipient address captured in OnExecute and used by SendReport as the email destination.
        /// </summary>
        string _strNotificationEmail = "";

        public WarehouseItemMins():base()
        {
            Localize();
        }

        private void Localize()
        {
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        #region "public overrides"

        public override void OnExecute(CoVWTask task)
        {

            // Called before the settings check, so it runs even for a task that then returns
            // without doing anything.
            TaskUtils.CrystalRequire();

            _oTask = task;

            if (task.Settings.Count == 0)
            {
                return;
            }

            _strNotificationEmail = task.Settings["Email"].ParamValueString;


            // An empty Email setting skips generating and mailing the report.
            if (_strNotificationEmail.Length > 0)
            {
                SendReport(task.TaskName);
            }


        }

        public override string TaskTypeName
        {
            get {
                return _sTaskTypeName;
            }
        }

        public override string TaskCategoryName
        {
            get {
                return _sTaskCategoryName;
            }
        }

        #endregion

        /// <summary>
        /// Builds and mails the report for one run. The criteria text, report name, update mode,
        /// file name and email body all switch on TestMode.
        /// </summary>
        private void SendReport(string sTaskName)
        {
            //Vars
            CoReportRPF oRPF = new CoReportRPF();

            bool bTestMode = _oTask.Settings["TestMode"].ParamValueBool;

            //Create New Report
            CoRPReportDirect reportItemUsageDetails = new CoRPReportDirect();
            // The service is initialised before the report is set up; apart from that, oRPF is
            // only released at the end.
            oRPF.InitService();

            //Set up Item Usage Summary
            reportItemUsageDetails.Init("SAItemUsageSummary", "SAItemUsageSummary.rpt");
            // Parameters are set only when the loaded report exposes any; the report is still
            // generated and mailed either way.
            if (reportItemUsageDetails.Parameters.Count > 0)
            {
                if (bTestMode)
                {
                    reportItemUsageDetails.Parameters.Item("Criteria").Value = "Displays only items with suggested minimum value changes";
                    reportItemUsageDetails.Parameters.Item("@vs_reportname").Value = _oTask.TaskName + " - Test Mode";
                }
                else
                {
                    reportItemUsageDetails.Parameters.Item("Criteria").Value = "Displays only items that changed minimum values";
                    reportItemUsageDetails.Parameters.Item("@vs_reportname").Value = _oTask.TaskName;
                }
                // The stamp uses the local date, while the file name and the email body use the
                // server date.
                reportItemUsageDetails.Parameters.Item("Stamp").Value = "Date Printed: " + System.DateTime.Today.ToShortDateString() + "\nPrinted By: " + DG.Environment.Common.AppUserName;

                // This is the server date stamped by PreSaveParams at the last save, not the date
                // of this run.
                reportItemUsageDetails.Parameters.Item("@vd_CutoffDate").Value = _oTask.Settings["CutoffDate"].ParamValueDateTime;
                reportItemUsageDetails.Parameters.Item("@vi_BilledItems").Value = -1;
                /******************* Customer filter **************************/
                reportItemUsageDetails.Parameters.Item("@vs_CustomerWhere").Value = "";    //no customer where
                /******************* Item filter state **************************/
                reportItemUsageDetails.Parameters.Item("@vs_ItemWhere").Value = _oTask.Settings["ItemFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
                /******************* Warehouse filter state **************************/
                reportItemUsageDetails.Parameters.Item("@vs_WarehouseWhere").Value = _oTask.Settings["WarehouseFilterState"].ParamValueXMLFilterStateToWhereWithDialogData;
                /******************* Equipment filter **************************/
                reportItemUsageDetails.Parameters.Item("@vs_EquipmentWhere").Value = "";    //no Equipment where
                /******************* Contract filter **************************/
                reportItemUsageDetails.Parameters.Item("@vs_ContractWhere").Value = "";     //no Contract where
                /******************* SalesRep filter **************************/
                reportItemUsageDetails.Parameters.Item("@vs_SalesRepWhere").Value = "";    //no sales rep where
                /******************* adv filters - pulled from Settings **************************/
                reportItemUsageDetails.Parameters.Item("@vs_CategoryWhere").Value = CATEGORYWHERE;    
                reportItemUsageDetails.Parameters.Item("@vs_EquipmentCodeWhere").Value = EQUIPMENTCODEWHERE;    
                reportItemUsageDetails.Parameters.Item("@vs_ServiceCodeWhere").Value = SERVICECODEWHERE;    
                reportItemUsageDetails.Parameters.Item("@vs_SalesCodeWhere").Value = SALESCODEWHERE;    

                reportItemUsageDetails.Parameters.Item("@vi_TaxableCustomers").Value = -1;   /******************* TaxAble  Customers **************************/
                reportItemUsageDetails.Parameters.Item("@vi_DaysOnHand").Value = _oTask.Settings["DaysOnHand"].ParamValueInt;
                reportItemUsageDetails.Parameters.Item("@vi_RangePeriod").Value = _oTask.Settings["RangePeriod"].ParamValueInt;
                reportItemUsageDetails.Parameters.Item("@vi_WorkWeek").Value = _oTask.Settings["WorkWeek"].ParamValueInt;
                reportItemUsageDetails.Parameters.Item("@vi_GroupBYInfo").Value = _oTask.Settings["GroupByInfo"].ParamValueInt;
                // Test mode passes the test update mode, matching the criteria text that says only
                // suggested minimum changes are shown.
                reportItemUsageDetails.Parameters.Item("@vi_UpdateDB").Value =  bTestMode ? (int)CoRPReportDirect.UpdateMode.enumUpdateMinimumTestMode : (int)CoRPReportDirect.UpdateMode.enumUpdateMinimumActualMode;
                reportItemUsageDetails.Parameters.Item("@vi_UpdateWarehouseID").Value =  (_oTask.Settings["UpdateSingleWarehouse"].ParamValueBool) ? _oTask.Settings["UpdateWarehouseID"].ParamValueInt : 0;   //If there is a warehouse ID then there is no need to "Update All Warehouses"
                // The boolean setting is passed as -1 for true and 0 for false.
                reportItemUsageDetails.Parameters.Item("@vi_CreateICItemWarehouseEntries").Value = _oTask.Settings["CreateICItemWarehouseEntries"].ParamValueBool == true ? -1 : 0 ;
                reportItemUsageDetails.Parameters.Item("@vm_CostCutoff").Value = _oTask.Settings["CostCutOff"].ParamValueDouble;
                reportItemUsageDetails.Parameters.Item("@vi_CountCutoff").Value = _oTask.Settings["CountCutOff"].ParamValueInt;
                reportItemUsageDetails.Parameters.Item("@vd_MaxIncrease").Value = _oTask.Settings["PercentIncrease"].ParamValueDouble;
                reportItemUsageDetails.Parameters.Item("@vi_MaxMinIncrease").Value = _oTask.Settings["MaxMinIncrease"].ParamValueInt;
                reportItemUsageDetails.Parameters.Item("@vi_MaxMaxIncrease").Value = _oTask.Settings["MaxMaxIncrease"].ParamValueInt;
                reportItemUsageDetails.Parameters.Item("@vs_user").Value =_oTask.AssignedUser;
            }

            string sReportName;

            // Email Details report
            if (bTestMode)
                sReportName = "UpdateItemMinsTest " + General.GetServerDate().ToString("M-d-yyyy") + ".pdf";
            else
                sReportName = "UpdateItemMins " + General.GetServerDate().ToString("M-d-yyyy") + ".pdf";

            // sReportName is passed by reference, so the attachment name used below is whatever it
            // holds after GenerateReport returns.
            reportItemUsageDetails.GenerateReport(null, CoRPReportDirect.ReportDestination.enumDisk, ref sReportName, "Comparative Item Usage Report");
            reportItemUsageDetails = null;

            oRPF = null;

            string strBody = string.Empty;

            if (bTestMode)
                strBody = "E-agent has run the task \"" + sTaskName + "\" in test mode on " + General.GetServerDate().ToString("M/d/yyyy") + ".  The detail report is attached.";
            else
                strBody = "E-agent has run the task \"" + sTaskName + "\" on " + General.GetServerDate().ToString("M/d/yyyy") + ".  The detail report is attached.";
            
            // Sends the plain body with the generated file name as the attachment; the other
            // arguments are passed exactly as written here.
            TaskUtils.SendEMail(_strNotificationEmail, sTaskName,
                                          strBody,
                                          true,
                                          "","",0,
                                          sReportName);

        }

        public override bool PreSaveParams(CoVWTask task)
        {
            // UpdateAllWarehouse true groups by item ID alone; false groups by item and warehouse.
            int iGroupByInfo = (task.Settings["UpdateAllWarehouse"].ParamValueBool == true? (int)DG.EA.BL.CoICUT.enumGroupByInfo.enumGroupByItemID : (int)DG.EA.BL.CoICUT.enumGroupByInfo.enumGroupByItemWarehouseID);  // Default to grouping by warehouse if none selected

            // Overwrites CutoffDate with the server date on every save, so the report's cutoff
            // moves only when the task is saved again.
            task.Settings.AddOrUpdateDateTime("CutoffDate", General.GetServerDate()); //Cut off date is now
            task.Settings.AddOrUpdateInt("GroupByInfo", iGroupByInfo);
     
            // Always lets the save proceed.
            return true;
        }
    }
}
