/*
 * Builds meter-reading requests and sends them by email or fax, or lists them for phoning.
 * OnExecute runs a stored procedure that returns one row per due meter. It treats consecutive rows
 * with the same contact and customer as one request group. For each group it builds a customer
 * message and, once the group ends, hands it to SendEmailToCustomer or SendFaxToCustomer; a send
 * with no error stamps the group's equipment and access code in the database. Alongside, it builds
 * two report bodies mailed to the task's own Email setting: one of handled rows and send errors,
 * and one of rows flagged OverSendLimit. The remaining members render, capture and check the
 * custom settings, and supply padding and HTML-encoding helpers.
 */
using System.Collections.Generic;
using DG.Environment;
using DG.Exceptions;
using DG.Resources;
using DG.DB;
using DG.DB.Utils;
using System;
using System.IO;

namespace eAgent.TaskEngine
{
    /// <summary>
    /// The GoldFax path fields, the VSIFax object and the fax file counter are instance state. They
    /// carry values from the setup in OnExecute into each SendFaxToCustomer call and into the
    /// GoldFax move after the loop.
    /// </summary>
    public class clsMeterReadingRequest : TaskBaseCustom
    {
        /// <summary>
        /// A line break, a long dash rule and a blank line. The text layouts use only its first 70
        /// characters: the leading line break and the start of the rule.
        /// </summary>
        private static readonly string TEXT_SEPERATOR = "\r\n" +
                        "------------------------------------------------------------------------------------------------------------\r\n\r\n";
        private CoVWTask _oTask;
        private const string HISTORY_TABLE = "MeterID";
        /// <summary>
        /// Created in OnExecute only when the method is fax and the fax application is VSIFax. The
        /// VSIFax branch of SendFaxToCustomer calls it directly, so that branch needs this setup to
        /// have run first in the same execution.
        /// </summary>
        private FaxUtils.VSIFax vsifax;
        private const string ME_NAME = "clsMeterReadingRequest";

        /// <summary>The test mode setting (with the test fax number); older tasks keep it under the name "1".</summary>
        private static CoVWTaskDetail TestModeSetting(CoVWTask task)
        {
            // Picks the setting by case. If TestMode exists, TestMode is used. If only the older
            // "1" exists, "1" is used. If neither exists, the indexer is still asked for TestMode.
            // OnExecute, RenderCustomParam and CaptureCustomParam all treat the two names as the
            // same parameter.
            return task.Settings.ParamExists("TestMode") || !task.Settings.ParamExists("1") ? task.Settings["TestMode"] : task.Settings["1"];
        }
        /// <summary>
        /// Shared by OnExecute, SetUpGoldFaxFiles, SendFaxToCustomer and MoveGoldFaxFileToFM. The
        /// output path, the FM path and the extension come from settings. The FM file name gets a
        /// value only from SetUpGoldFaxFiles, which may also rewrite both paths. That is why setup
        /// runs before the first fax and the move runs after the last one.
        /// </summary>
        string strGoldFaxPath = string.Empty;
        string strGoldFaxFMPath = string.Empty;
        string strGoldFaxFMFile = string.Empty;
        string strGoldFaxFMExt = string.Empty;

        /// <summary>
        /// Replaces the bracketed default type name and the category with localized strings as soon
        /// as the task object is built, so TaskTypeName already holds the localized text when
        /// reports and email titles use it.
        /// </summary>
        public clsMeterReadingRequest()
        {
            Localize();
        }

        private void Localize()
        {
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            // Field initializers run before the constructor body, so _sTaskCategoryName still
            // holds its initializer value when it is passed here.
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        private string _sTaskTypeName = "[Meter reading request]";
        public override string TaskTypeName
        {
            get
            {
                return _sTaskTypeName;
            }
        }

        private string _sTaskCategoryName = "DecreasingCosts";
        public override string TaskCategoryName
        {
            get
            {
                return _sTaskCategoryName;
            }
        }
        /// <summary>
        /// Works in one pass over the result set. Each row adds to up to three text bodies: the
        /// customer message (strEmailMessage), the main report (strRegOpenExceptions), and the
        /// over-limit report (strRegOpenExceptionsAlt). When the next row belongs to a different
        /// contact or customer, or there is none, the customer message is sent and the per-group
        /// state is cleared. The two reports are mailed once, after the loop.
        /// </summary>
        public override void OnExecute(CoVWTask task)
        {
            Results oResults = null;

            // Parity counters for row shading. iCnt shades contact rows in the main report and
            // ictEmailFax shades them in the over-limit report. Each one advances once per new
            // contact group on its side. ictFAX shades equipment rows inside the customer message.
            int iCnt = 0;
            int ictEmailFax = 0;
            int ictFAX = 0;

            string strBodyOpen = String.Empty;
            string strBodyOpenAlt = String.Empty;
            string strBODYOpenFAX = String.Empty;
            string strCallList = String.Empty;

            int iRequestMethod = 0;
            int iLastCust = Basic.IDNull;
            string strMethod = string.Empty;
            string strMethodValue = string.Empty;
            string strContact = string.Empty;
            string strLastReadingDate = String.Empty;
            string strLastReading = String.Empty;
            string strError = String.Empty;
            bool bHTMLEmail = false;
            bool bHTMLfax = false;
            bool bHTMLReport = false;
            string webAppLink = String.Empty;
            string strWebLink = String.Empty;
            string strMeterType = string.Empty;
            Dictionary<string, string> mapModelMeterInstructions = null;
            string strModelMeterInstructions = string.Empty;
            // Counts groups whose customer message was non-empty when the group ended. It is the
            // "contacts" number in the summary heading, and in test mode it limits how many groups
            // are actually sent.
            int iLocationNotes = 0;
            // Counts groups whose send call returned an error text. The summary heading reports it
            // as the number that could not be sent.
            int iOverSendLimit = 0;
            string strLocationNotes = String.Empty;
            bool bLastLocationNotes = false;
            bool bLocationGrp = false;
            bool bFirstLocationRow = false;
            bool bAltContactRow = false;
            bool bContactRow = false;
            // Previous-row keys used to detect location, contact, customer and equipment changes.
            // They start at Basic.IDNull, so the first row normally counts as a change on every
            // key.
            int iCurrLocationID = Basic.IDNull;
            int iCurrEquipmentID = Basic.IDNull;
            // Collects ", " plus the EquipmentID of every row in the current group, including
            // repeats for equipment with several meters. The leading separator is cut off just
            // before the list is handed to UpdateLastRequestDate.
            string strEquipmentIDs = string.Empty;
            int lastEquipID = Basic.IDNull;
            string strAccessCode = String.Empty;
            string strEquipNum = String.Empty;
            string strMake = String.Empty;
            string strModel = String.Empty;
            string strSerial = String.Empty;
            string strDueDate = string.Empty;
            // One flag per body: 1 for the over-limit report, 2 for the main report, 3 for the
            // customer message. A flag is false on the first meter row of an equipment and true
            // after it. This way the equipment details are written once, and later meters of the
            // same equipment show blanks or only a meter line.
            bool bSection1GrpBreak = false;
            bool bSection2GrpBreak = false;
            bool bSection3GrpBreak = false;
            string strEquipNum2 = String.Empty;
            string strMake2 = String.Empty;
            string strModel2 = String.Empty;
            string strSerial2 = String.Empty;
            string strDueDate2 = string.Empty;
            string strEquipNum3 = String.Empty;
            string strMake3 = String.Empty;
            string strModel3 = String.Empty;
            string strSerial3 = String.Empty;
            string strDueDate3 = string.Empty;
            string strOtherSettings = string.Empty;
            string strOtherPath = string.Empty;

            _oTask = task;
            string strRegOpenExceptions = string.Empty;
            string strRegOpenExceptionsAlt = string.Empty;
            string strEmailMessage = string.Empty;
            string strRegOpenCall = string.Empty;
            int iLastContact = Basic.IDNull;
            mapModelMeterInstructions = new Dictionary<string, string>();
            // A task with no settings at all returns before any query or mail.
            if (task.Settings.Count == 0)
            {
                return;
            }
            string strCompanyName = string.Empty;
            string strCompanyInfo = string.Empty;
            string strEmailFrom = string.Empty;
            int iEmailDelay = 0;
            string strFAXAppl = string.Empty;
            string strCoverPage = string.Empty;
            string strWinFaxPrinter = string.Empty;
            string strFaxPrinter = string.Empty;
            // emailsettings
            if (task.Settings["Email"].ParamValueString.Length > 0)
            {
                // email settings
                iRequestMethod = task.Settings["MeterRequestMethod"].ParamValueInt;// Email or Fax or Phone
                // The rest of OnExecute runs only when the Email setting is non-empty. That
                // address receives both reports, and in test mode it also receives the customer
                // emails.
                strCompanyName = task.Settings["CompanyName"].ParamValueString;
                strCompanyInfo = task.Settings["CompanyInfo"].ParamValueString;
                strEmailFrom = task.Settings["EmailFromAddress"].ParamValueString;
                string strHeader = task.Settings["Header Msg"].ParamValueString;
                string strFooter = task.Settings["Footer Msg"].ParamValueString;
                // Base of the online-entry link. Each row's access code is appended to it further
                // down, and the link is left unchanged when this setting is empty.
                webAppLink = task.Settings["Website"].ParamValueString;
               
                // Several fax options are stored as named values inside the one FaxSettings
                // parameter, and each is read by its own key.
                strCoverPage =task.Settings["FaxSettings"].ParamValueMultipleString("CoverPage");
                strWinFaxPrinter = task.Settings["FaxSettings"].ParamValueMultipleString("WinFax Printer");
                strFAXAppl = task.Settings["FaxSettings"].ParamValueMultipleString("FaxApplication");
              
                // Three separate HTML switches. Customer faxes use HTML Fax. Customer emails use
                // each row's EmailType column. The two reports use the Email Type setting compared
                // with the exact text "HTML Email".
                bHTMLfax = (task.Settings["HTML Fax"].ParamValueBool);
                bool bUseSysContacts = task.Settings["UseSystemContactInfo"].ParamValueBool;
                string strAttachedImage = task.Settings["AttachedImage"].ParamValueFilePath;
                bHTMLReport = task.Settings["Email Type"].ParamValueString == "HTML Email";
                // Passed unchanged to every SendEMail call, for customer emails and for both
                // reports.
                iEmailDelay = task.Settings["EmailDelay"].ParamValueInt;

               
                // A trailing backslash is added so file names can be appended directly. For
                // example, "out" becomes "out\" and SendFaxToCustomer then builds
                // "out\1_<number>.html". An empty value stays empty.
                strOtherSettings = task.Settings["FaxSettings"].ParamValueMultipleString("VSIPath"); // VSI fax path
                strOtherPath = "";
                if (strOtherSettings.Length > 0)
                {
                    if (!strOtherSettings.EndsWith("\\"))
                    {
                        strOtherSettings = strOtherSettings + "\\";
                    }
                }
                strGoldFaxPath = task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxOutputPath");
               
               strGoldFaxFMPath =task.Settings["FaxSettings"].ParamValueMultipleString("GoldFaxFMPath");
               // The extension is read from the setting key exactly as spelled here, and that
               // spelling must match the stored setting.
               strGoldFaxFMExt = task.Settings["FaxSettings"].ParamValueMultipleString("GolfFaxExtension");

                
                //setup
                switch (task.Settings["MeterRequestMethod"].ParamValueInt)
                {
                    // strMethod is compared as a string throughout the loop. If the stored method
                    // matches none of the three constants, strMethod stays empty, no HTML message
                    // mode applies, and the later send switch also matches nothing, so no request
                    // goes out.
                    case TaskConsts.METER_REQUEST_METHOD_EMAILID: // Email : Phone
                        strMethod = "Email : Phone";
                        break;
                    case TaskConsts.METER_REQUEST_METHOD_FAXID: // Fax : Phone
                        strMethod = "Fax : Phone";
                        break;
                    case TaskConsts.METER_REQUEST_METHOD_PHONEID: // Phone
                        strMethod = "Phone";
                        break;
                }
                // Prepares the VSIFax files once, before any row is read. The object keeps the
                // path and an empty batch-file name for every later send in this run.
                if ((strMethod == "Fax : Phone") && (strFAXAppl == "VSIFax"))
                {
                    vsifax = new FaxUtils.VSIFax();
                    vsifax.VSIPath = strOtherSettings;
                    vsifax.VSIBatFile = strOtherPath;
                    vsifax.SetUpVSIFiles();
                }
                // Must run before the first GoldFax send, because it fills the FM file name and
                // may adjust the GoldFax paths that SendFaxToCustomer uses to name its files.
                if ((strMethod == "Fax : Phone") && (strFAXAppl == "GoldFax"))
                {
                    SetUpGoldFaxFiles();
                }

                // The procedure gets the method, the task id, the three filters, billing and
                // resend options, the send limit and the test-mode flag. It returns the rows that
                // drive everything below, including the OverSendLimit and AccessCode columns.
                Command cmd = new Command();
                cmd.SetProcedure("agnt_MTMeterRequestList");
                cmd.AddInt("@vi_RequestMethodID", iRequestMethod);
                cmd.AddInt("@vi_TaskID", task.TaskID);

                // Each filter state is turned into a WHERE fragment and passed to the procedure as
                // a string.
                cmd.AddString("@vs_ContractWhere", task.Settings["ContractFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
                cmd.AddString("@vs_EquipmentWhere", task.Settings["EquipmentFilterState"].ParamValueXMLFilterStateToWhereWithDialogData);
                cmd.AddString("@vs_BranchWhere", task.Settings["BranchFilterState"].ParamValueXMLFilterStateToWhereWithDialogData); 
				cmd.AddBool("@vb_IgnoreNonBillable", task.Settings["IgnoreNonBillable"].ParamValueBool);
                cmd.AddInt("@vi_ReSendDays", task.Settings["ReSend Days"].ParamValueInt);
                cmd.AddInt("@vi_OverridenTolerance", task.Settings["Request Tolerance"].ParamValueInt);
                cmd.AddInt("@vi_SendLimit", task.Settings["SendLimit"].ParamValueInt);
                // The test-mode flag goes to the procedure as well as steering the sends below, so
                // the procedure also knows a run is a test.
                cmd.AddBool("@vb_TestMode", TestModeSetting(task).ParamValueMultipleBool("TestMode"));

                // The loop, the reports and the GoldFax move run only when the command returns a
                // result set.
                if (Connection.ExecuteNestedCommandWithRs(cmd, out oResults))
                {
                    // Both shading counters start at 1, so the first contact group in each report
                    // gets the lighter shade.
                    iCnt = 1;
                    ictEmailFax = 1;
                    strBodyOpen =
                            "<tr bgcolor=#e9e9e9>";
                    strBodyOpenAlt =
                            "<tr bgcolor=#e9e9e9>";
                    // Opening markup for each location's table in an HTML customer message: an
                    // outer blue frame, an inner table and a six-column heading. The heading is
                    // white for HTML faxes and light blue otherwise. After the loop this variable
                    // is reused for the report heading text.
                    strRegOpenCall =
                            "<TABLE border=0 CELLPADDING=1 CELLSPACING=0><TR BGCOLOR=#0033BB><TD>" +
                            "<TABLE border=1 RULES=ROWS CELLPADDING=5 CELLSPACING=0 WIDTH=550>" +
                            "<tr BGCOLOR=" + (bHTMLfax && strMethod == "Fax : Phone" ? "#ffffff>" : "#a0c0dd>") +
                            "<td CLASS='BlackBold' WIDTH=0>Equipment/<br/>Serial</td>" +
                            "<td CLASS='BlackBold' WIDTH=0>Make/<br/>Model</td>" +
                            "<td CLASS='BlackBold' WIDTH=0>Due Date</td>" +
                            "<td CLASS='BlackBold' WIDTH=0>Meter</td>" +
                            "<td CLASS='BlackBold' WIDTH=0>Last Reading</td>" +
                            "<td CLASS='BlackBold' ALIGN='RIGHT'>Current Reading</td>" +
                            "</tr>";
                    // Closes the two nested tables that strRegOpenCall opens. It is appended
                    // before each new location heading and once more when a group is sent.
                    string strRegCloseGroup = "</table></td></tr></table><br/>";

                    // Field reads before the MoveNext call inside this loop refer to the current
                    // row. Reads after it refer to the next row and serve only as a look-ahead for
                    // location notes and the end of the group.
                    while (oResults.HasMoreRecords())
                    {
                        oResults.FieldValueID(HISTORY_TABLE);
                        // meter request method options
                        bHTMLEmail = oResults.FieldValueBool("EmailType");
                        // With system contact info on, each row replaces the company name and
                        // address block. A piece is added only when its column is non-empty, so a
                        // row without a city line gives the address, then the Phone and Fax lines.
                        if(bUseSysContacts)
                        {
                            strCompanyName = oResults.FieldValueString("COMPANYNAME");
                            strCompanyInfo = "";
                            if (!String.IsNullOrEmpty(oResults.NZFieldValueString("companyAddress")))
                                strCompanyInfo = oResults.FieldValueString("companyAddress") + "\r\n";
                            if (!String.IsNullOrEmpty(oResults.NZFieldValueString("companycity")))
                                strCompanyInfo = strCompanyInfo + oResults.FieldValueString("companycity") + ", " +
                                                                    oResults.FieldValueString("companystate") + " " +
                                                                    oResults.FieldValueString("companyzip") + "\r\n";
                            if (!String.IsNullOrEmpty(oResults.NZFieldValueString("COMPANYPHONE")))
                                strCompanyInfo = strCompanyInfo + "Phone: " + oResults.FieldValueString("COMPANYPHONE") + "\r\n";
                            if (!String.IsNullOrEmpty(oResults.NZFieldValueString("COMPANYFAX")))
                                strCompanyInfo = strCompanyInfo + "Fax: " + oResults.FieldValueString("COMPANYFAX");
                        }

                        // customer info
                        string strCustomerName = oResults.FieldValueString("ParentCustomerName");
                        // Phone and Fax lines are added only when present, and the block has no
                        // trailing line break after Fax.
                        string strCustomerInfo = "";
                        if (!String.IsNullOrEmpty(oResults.NZFieldValueString("Phone")))
                            strCustomerInfo = "Phone: " + oResults.FieldValueString("Phone") + "\r\n";
                        if (!String.IsNullOrEmpty(oResults.NZFieldValueString("Fax")))
                            strCustomerInfo = strCustomerInfo + "Fax: " + oResults.FieldValueString("Fax");
                        string strCustomerContact = oResults.FieldValueString("Contact");
                        // check for location/contact change
                        if (iCurrLocationID != oResults.FieldValueInt("LocationID") || iLastContact != oResults.FieldValueInt("ContactID"))
                        {
                            // A change of location or contact since the previous row lets the next
                            // block start a new location heading in the customer message.
                            bFirstLocationRow = false;
                        }
                        // check for location change for the message
                        if (!oResults.FieldValueBool("OverSendLimit") && bFirstLocationRow == false)
                        {
                            // A heading is written once per location within a contact, and only
                            // for rows that are not over the send limit. HTML messages close the
                            // previous location's table, write an encoded "name - address" line
                            // and open a new table. Text messages get the same line after a blank
                            // line.
                            if ((bHTMLEmail) && (strMethod == "Email : Phone") || (bHTMLfax) && (strMethod == "Fax : Phone"))
                            {
                                // Resets the customer-message shading so the first equipment row
                                // under each heading gets the lighter colour.
                                ictFAX = 1;
                                if (strEmailMessage != "")
                                    strEmailMessage = strEmailMessage + strRegCloseGroup; // end previous group
                                strEmailMessage = strEmailMessage + "<br/>" + "<Font Size = 2><i><b>" + HtmlText(oResults.FieldValueString("LocationName"), true) + " - " + HtmlText(oResults.FieldValueString("LocationAddress"), true) + "</b></i></font>";
                                strEmailMessage = strEmailMessage + strRegOpenCall;
                            }
                            else
                            {
                                strEmailMessage = strEmailMessage + "\r\n\r\n" + oResults.FieldValueString("LocationName") + " - " + oResults.FieldValueString("LocationAddress");
                            }
                            bFirstLocationRow = true;
                        }
                        // check for email area change
                        if (iLastContact != oResults.FieldValueID("ContactID") || iLastCust != oResults.FieldValueID("CustomerID"))
                        {
                            // Picks the shade for the new contact group from the counter of the
                            // report this row goes to. For example, the first main-report group
                            // sees iCnt 1 and gets #e9e9e9, and the second sees 2 and gets
                            // #DFDFDF.
                            if (oResults.FieldValueBool("OverSendLimit"))
                            {
                                if (ictEmailFax % 2 == 1)
                                {
                                    strBodyOpenAlt = "<tr bgcolor=#e9e9e9>";
                                }
                                else
                                {
                                    strBodyOpenAlt = "<tr bgcolor=#DFDFDF>";
                                }
                                ictEmailFax++;
                            }
                            else
                            {
                                if (iCnt % 2 == 1)
                                {
                                    strBodyOpen = "<tr bgcolor=#e9e9e9>";
                                }
                                else
                                {
                                    strBodyOpen = "<tr bgcolor=#DFDFDF>";
                                }
                                iCnt++;
                            }                            
                            // The first cell of a report row. With no location number name it
                            // stays empty. Otherwise it holds the contact and location number
                            // name, split by a line break in HTML and by " : " in text.
                            if (oResults.FieldValueIsNull("LocationNumberName"))
                            {
                                strCallList = "";
                            }
                            else if (bHTMLReport)
                            {
                                strCallList =                                    
                                    HtmlText(oResults.FieldValueString("Contact"), true) +
                                    "<br/>" + HtmlText(oResults.FieldValueString("LocationNumberName"), true);
                            }
                            else
                            {
                                strCallList =
                                    oResults.FieldValueString("Contact") +
                                    " : " + oResults.FieldValueString("LocationNumberName");
                            }
                            // A new contact means the contact and method cells must be written
                            // again on the next qualifying row in each report.
                            bAltContactRow = false;
                            bContactRow = false;
                        }
                        else
                        {
                            // A later row for the same contact. In an HTML report, once that
                            // contact's cells exist, the row starts with two empty cells so the
                            // equipment columns stay under their headings.
                            if (oResults.FieldValueBool("OverSendLimit"))
                            {
                                // customer call row
                                if (bHTMLReport && bAltContactRow)
                                {
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + strBodyOpenAlt;
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + "<td>&nbsp;</td><td>&nbsp;</td>";
                                }
                            }
                            else
                            {
                                if (bHTMLReport && bContactRow)
                                {
                                    strRegOpenExceptions = strRegOpenExceptions + strBodyOpen;
                                    strRegOpenExceptions = strRegOpenExceptions + "<td>&nbsp;</td><td>&nbsp;</td>";
                                }
                            }
                        }

                        // append new directory row
                        if (oResults.FieldValueBool("OverSendLimit"))
                        {
                            // Only the first over-limit row of a contact writes the contact cell
                            // and the method value cell. Later rows rely on the blank cells added
                            // above.
                            if (bAltContactRow == false)
                            {
                                if (bHTMLReport)
                                {
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + strBodyOpenAlt;
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + "<td>" + strCallList + "</td>";
                                    // The Phone method shows only the method value. Email and fax
                                    // show the method value with the row's Phone column beneath
                                    // it.
                                    if (strMethod == "Phone")
                                    {
                                        strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + "<td>" + HtmlText(oResults.FieldValueString("methodvalue"), true) + "</td>";
                                    }
                                    else
                                    {
                                        strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + "<td>" + HtmlText(oResults.FieldValueString("methodvalue"), true) +
                                            "<br/>" + HtmlText(oResults.FieldValueString("Phone"), true) + "</td>";
                                    }
                                }
                                else
                                {
                                    // In text reports the contact line is the call list padded or
                                    // cut to 30 characters.
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + "\r\n" + RPad(strCallList, 30);
                                }
                                bAltContactRow = true;
                            }
                        }
                        else
                        {
                            if (bContactRow == false)
                            {
                                if (bHTMLReport)
                                {
                                    strRegOpenExceptions = strRegOpenExceptions + strBodyOpen;
                                    strRegOpenExceptions = strRegOpenExceptions + "<td>" + strCallList + "</td>";
                                    if (strMethod == "Phone")
                                    {
                                        strRegOpenExceptions = strRegOpenExceptions + "<td>" + HtmlText(oResults.FieldValueString("methodvalue"), true) + "</td>";
                                    }
                                    else
                                    {
                                        strRegOpenExceptions = strRegOpenExceptions + "<td>" + HtmlText(oResults.FieldValueString("methodvalue"), true) +
                                            "<br/>" + HtmlText(oResults.FieldValueString("Phone"), true) + "</td>";
                                    }
                                }
                                else
                                {
                                    strRegOpenExceptions = strRegOpenExceptions + "\r\n" + RPad(strCallList, 30);
                                }
                                bContactRow = true;
                            }
                        }

                        // Saved before MoveNext, because the group-end and location-note checks
                        // compare these values with the next row.
                        iLastContact = oResults.FieldValueInt("ContactID");
                        iLastCust = oResults.FieldValueInt("CustomerID");
                        strMethodValue = oResults.FieldValueString("methodvalue");
                        strContact = oResults.FieldValueString("Contact");
                        // The page name for the online link is read from the platform registry on
                        // every row. When it is empty it falls back to aem.aspx.
                        string strPage = DG.DB.Utils.Core.NZGetRegValueEZString(
                            DG.DB.Utils.Core.REG_SUBKEY_ENUM.REG_SUBKEY_ENUM_PLATFORM, "AEMPage");
                        if (String.IsNullOrEmpty(strPage))
                        {
                            strPage = "aem.aspx";
                        }
                        // generate email text
                        if (webAppLink.Length > 0)
                        {
                            // The link is the Website setting, a slash, the page name and "?ac="
                            // followed by the row's AccessCode. Since rows overwrite it, the
                            // group's last row decides the link sent.
                            strWebLink = webAppLink + "/" + strPage + "?ac=" + oResults.FieldValueString("AccessCode");
                        }
                        // A meter with no reading shows non-breaking spaces in HTML and "---" in
                        // text.
                        if (oResults.FieldValueIsNull("MostRecentMeterReadingDate"))
                        {
                            if (bHTMLReport)
                            {
                                strLastReadingDate = "&nbsp;";
                                strLastReading = "&nbsp;";
                            }
                            else
                            {
                                strLastReadingDate = "---";
                                strLastReading = "---";
                            }
                        }
                        else
                        {
                            // N0 rounds to a whole number with group separators from the current
                            // culture. For example, 12345.6 becomes "12,346" under a culture that
                            // groups with commas.
                            strLastReading = oResults.FieldValueDouble("MostRecentMeterReadingDisplay").ToString("N0");
                            strLastReadingDate = oResults.FieldValueDateTime("MostRecentMeterReadingDate").ToShortDateString();
                        }
                        // check for equipment change

                        if (iCurrEquipmentID != oResults.FieldValueInt("EquipmentID"))
                        {
                            // The first row of a new equipment clears all three section flags, so
                            // each body writes that equipment's details again.
                            bSection1GrpBreak = false; // new model row
                            bSection2GrpBreak = false;
                            bSection3GrpBreak = false;
                        }

                        // Report values are HTML-encoded only for HTML reports. On later meters of
                        // the same equipment the cells become non-breaking spaces, so the
                        // equipment is shown once above its meters.
                        if (bSection1GrpBreak == false)
                        {
                            strEquipNum = HtmlText(oResults.FieldValueString("EquipmentNumber"), bHTMLReport);
                            strMake = HtmlText(oResults.FieldValueString("Make"), bHTMLReport);
                            strModel = HtmlText(oResults.FieldValueString("Model"), bHTMLReport);
                            strSerial = HtmlText(oResults.FieldValueString("SerialNumber"), bHTMLReport);
                            strDueDate = oResults.FieldValueDateTime("MeterDueDate").ToString("M/d/yy");
                        }
                        else
                        {
                            strEquipNum = "&nbsp;";
                            strMake = "&nbsp;";
                            strModel = "&nbsp;";
                            strSerial = "&nbsp;";
                            strDueDate = "&nbsp;";
                        }
                        if (bSection2GrpBreak == false)
                        {
                            strEquipNum2 = HtmlText(oResults.FieldValueString("EquipmentNumber"), bHTMLReport);
                            strMake2 = HtmlText(oResults.FieldValueString("Make"), bHTMLReport);
                            strModel2 = HtmlText(oResults.FieldValueString("Model"), bHTMLReport);
                            strSerial2 = HtmlText(oResults.FieldValueString("SerialNumber"), bHTMLReport);
                            strDueDate2 = oResults.FieldValueDateTime("MeterDueDate").ToString("M/d/yy");
                        }
                        else
                        {
                            strEquipNum2 = "&nbsp;";
                            strMake2 = "&nbsp;";
                            strModel2 = "&nbsp;";
                            strSerial2 = "&nbsp;";
                            strDueDate2 = "&nbsp;";
                        }
                        // True when the customer message is HTML: an HTML email on the email
                        // method, or an HTML fax on the fax method.
                        bool bHTMLMessage = (bHTMLEmail && strMethod == "Email : Phone") || (bHTMLfax && strMethod == "Fax : Phone");
                        if (bSection3GrpBreak == false)
                        {
                            strEquipNum3 = HtmlText(oResults.FieldValueString("EquipmentNumber"), bHTMLMessage);
                            strMake3 = HtmlText(oResults.FieldValueString("Make"), bHTMLMessage);
                            strModel3 = HtmlText(oResults.FieldValueString("Model"), bHTMLMessage);
                            strSerial3 = HtmlText(oResults.FieldValueString("SerialNumber"), bHTMLMessage);
                            strDueDate3 = oResults.FieldValueDateTime("MeterDuedate").ToString("M/d/yy");
                        }
                        else
                        {
                            strEquipNum3 = "&nbsp;";
                            strMake3 = "&nbsp;";
                            strModel3 = "&nbsp;";
                            strSerial3 = "&nbsp;";
                            strDueDate3 = "&nbsp;";
                        }
                        // append new email body row
                        if (bHTMLReport)
                        {
                            // Each row adds six cells after the two contact cells, which gives
                            // eight columns to match the report heading: contact, method,
                            // equipment and serial, make and model, due date, meter type, last
                            // reading, and an empty current-reading cell.
                            if (oResults.FieldValueBool("OverSendLimit"))
                            {
                                strRegOpenExceptionsAlt = strRegOpenExceptionsAlt +
                                    "<td>" + strEquipNum + "<br/>" + strSerial + "</td>" +
                                    "<td>" + strMake + "<br/>" + strModel + "</td>" +
                                    "<td>" + strDueDate + "</td>" +
                                    "<td>" + HtmlText(oResults.FieldValueString("MeterType"), true) + "</td>" +
                                    "<td>" + strLastReading + "<br/>" + strLastReadingDate +
                                    "</td>" +
                                    "<td>&nbsp;</td>" +
                                    "</tr>";
                                bSection1GrpBreak = true;
                            }
                            else
                            {
                                strRegOpenExceptions = strRegOpenExceptions +
                                    "<td>" + strEquipNum2 + "<br/>" + strSerial2 + "</td>" +
                                    "<td>" + strMake2 + "<br/>" + strModel2 + "</td>" +
                                    "<td>" + strDueDate2 + "</td>" +
                                    "<td>" + HtmlText(oResults.FieldValueString("MeterType"), true) + "</td>" +
                                    "<td>" + strLastReading + "<br/>" + strLastReadingDate +
                                    "</td>" +
                                    "<td>&nbsp;</td>" +
                                    "</tr>";
                                bSection2GrpBreak = true;
                            }
                        }
                        else
                        {
                            if (oResults.FieldValueBool("OverSendLimit"))
                            {
                                if (bSection1GrpBreak == false)
                                {
                                    // In text reports each equipment gets one block: a rule,
                                    // customer, method value, equipment, make, model, serial and
                                    // due date. A column heading follows, and each meter then adds
                                    // one line beneath it.
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + TEXT_SEPERATOR.Substring(0,
                                        Math.Min(TEXT_SEPERATOR.Length, 70));
                                    strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + "\r\n\r\n" +
                                            RPad("Customer", 17) + strCallList + "\r\n" +
                                            RPad(strMethod, 17) + strMethodValue + "\r\n" +
                                            RPad("Equipment", 17) + RPad(strEquipNum, 30) + "\r\n" +
                                            RPad("Make", 17) + RPad(strMake, 30) + "\r\n" +
                                            RPad("Model", 17) + RPad(strModel, 30) + "\r\n" +
                                               RPad("Serial Number", 17) + RPad(strSerial, 30) + "\r\n" +
                                            RPad("Due Date", 17) + RPad(strDueDate, 30) + "\r\n\r\n" +
                                            RPad("Meter Type", 12) + RPad("Last Reading Date", 19) +
                                            RPad("Last Reading", 14) + "Current Reading" + "\r\n";
                                }
                                strMeterType = oResults.FieldValueString("MeterType");
                                strMeterType = RPad(strMeterType, 12);

                                // A meter line is the type padded to 12, the date padded to 19,
                                // and the reading plus two spaces right-aligned in 14, followed by
                                // a blank to write the reading on. For example, "Black" and
                                // "1/5/2024" give "Black" + 7 spaces, the date + 11 spaces, then "
                                // 12,346  ".
                                strRegOpenExceptionsAlt = strRegOpenExceptionsAlt + strMeterType + RPad(strLastReadingDate, 19) +
                                    LPad(strLastReading + "  ", 14) + "_______________" + "\r\n";
                                bSection1GrpBreak = true;
                            }
                            else
                            {
                                if (bSection2GrpBreak == false)
                                {
                                    strRegOpenExceptions = strRegOpenExceptions + TEXT_SEPERATOR.Substring(0,
                                        Math.Min(TEXT_SEPERATOR.Length, 70));
                                    strRegOpenExceptions = strRegOpenExceptions + "\r\n\r\n" +
                                            RPad("Customer", 17) + strCallList + "\r\n" +
                                            RPad(strMethod, 17) + strMethodValue + "\r\n" +
                                            RPad("Equipment", 17) + RPad(strEquipNum2, 30) + "\r\n" +
                                            RPad("Make", 17) + RPad(strMake2, 30) + "\r\n" +
                                            RPad("Model", 17) + RPad(strModel2, 30) + "\r\n" +
                                                RPad("Serial Number", 17) + RPad(strSerial2, 30) + "\r\n" +
                                            RPad("Due Date", 17) + RPad(strDueDate2, 30) + "\r\n\r\n" +
                                            RPad("Meter Type", 12) + RPad("Last Reading Date", 19) +
                                            RPad("Last Reading", 14) + "Current Reading" + "\r\n";
                                }
                                strMeterType = oResults.FieldValueString("MeterType");
                                strMeterType = RPad(strMeterType, 12);

                                strRegOpenExceptions = strRegOpenExceptions + strMeterType + RPad(strLastReadingDate, 19) +
                                    LPad(strLastReading + "  ", 14) + "_______________" + "\r\n";
                                bSection2GrpBreak = true;
                            }
                        }
                        // append new customer message row
                        if (!oResults.FieldValueBool("OverSendLimit"))
                        {
                            if (bSection3GrpBreak == false)
                            {
                                // Faxes use white rows. In other cases the shade switches on each
                                // equipment's first row, starting from the value set at the
                                // location heading.
                                if (task.Settings["MeterRequestMethod"].ParamValueInt == TaskConsts.METER_REQUEST_METHOD_FAXID)
                                    strBODYOpenFAX = "<tr bgcolor=#ffffff>";
                                else
                                {
                                    if (ictFAX == 1)
                                    {
                                        strBODYOpenFAX = "<tr bgcolor=#e9e9e9>";
                                        ictFAX = 0;
                                    }
                                    else
                                    {
                                        strBODYOpenFAX = "<tr bgcolor=#DFDFDF>";
                                        ictFAX = 1;
                                    }
                                }
                            }
                            // Six cells per meter, matching the six-column heading in
                            // strRegOpenCall. The equipment cells are blank on later meters of the
                            // same equipment.
                            if ((bHTMLEmail && strMethod == "Email : Phone")
                                || (bHTMLfax && strMethod == "Fax : Phone"))
                            {                                
                                strEmailMessage = strEmailMessage + strBODYOpenFAX +
                                    "<td Class='Black'>" + strEquipNum3 + "<br/>" + strSerial3 + "</td>" +
                                    "<td Class='Black'>" + strMake3 + "<br/>" + strModel3 + "</td>" +
                                    "<td Class='Black'>" + strDueDate3 + "</td>" +
                                    "<td Class='Black'>" + HtmlText(oResults.FieldValueString("MeterType"), true) + "</td>" +
                                    "<td Class='Black'>" + strLastReading + "<br/>" + strLastReadingDate +
                                    "</td>" +
                                    "<td>&nbsp;</td>" +
                                    "</tr>";
                            }
                            else if (strMethod != "Fax")
                            {
                                if (bSection3GrpBreak == false)
                                {
                                    // Plain-text customer message: one block per equipment with a
                                    // shortened rule and the details, then one fixed-width line
                                    // per meter, laid out like the text report.
                                    strEmailMessage = strEmailMessage + TEXT_SEPERATOR.Substring(0,
                                        Math.Min(TEXT_SEPERATOR.Length, 70));
                                    strEmailMessage = strEmailMessage + "\r\n\r\n" +
                                        RPad("Equipment", 17) + RPad(strEquipNum3, 30) + "\r\n" +
                                        RPad("Make", 17) + RPad(strMake3, 30) + "\r\n" +
                                        RPad("Model", 17) + RPad(strModel3, 30) + "\r\n" +
                                            RPad("Serial Number", 17) + RPad(strSerial3, 30) + "\r\n" +
                                        RPad("Due Date", 17) + RPad(strDueDate3, 30) + "\r\n\r\n" +
                                        RPad("Meter Type", 12) + RPad("Last Reading Date", 19) +
                                        RPad("Last Reading", 14) + "Current Reading" + "\r\n";
                                }
                                strMeterType = oResults.FieldValueString("MeterType");
                                strMeterType = RPad(strMeterType, 12);
                                strEmailMessage = strEmailMessage + strMeterType + RPad(strLastReadingDate, 19) +
                                    LPad(strLastReading + "  ", 14) + "_______________" + "\r\n";
                            }
                            else
                            {
                                if (bSection3GrpBreak == false)
                                {
                                    strEmailMessage = strEmailMessage + TEXT_SEPERATOR +
                                    "Equipment/SN:    " + strEquipNum3 + " / " + strSerial3 + "\r\n" +
                                    "Make/Model:        " + strMake3 + " / " + strModel3 + "\r\n" +
                                    "Due Date:          " + strDueDate3 + "\r\n\r\n";
                                }
                                strMeterType = "Meter: " + RPad(oResults.FieldValueString("MeterType"), 15);
                                strMeterType = strMeterType + "\tLast Reading: ";
                                if (strLastReadingDate.Length > 4)
                                {
                                    if (strLastReading.Length < 5)
                                    {
                                        strMeterType = strMeterType + RPad(strLastReading, 17);
                                    }
                                    else
                                    {
                                        strMeterType = strMeterType + RPad(strLastReading, 12);
                                    }
                                }
                                else
                                {
                                    strMeterType = strMeterType + RPad("----------------", 12) + "\t";
                                }
                                strMeterType = strMeterType + "\tCurrent Reading:____________" +
                                                        "\r\n";
                                strEmailMessage = strEmailMessage + strMeterType;
                            }
                            // Marks the equipment as written in the customer message, so later
                            // meters of it add only their meter line.
                            bSection3GrpBreak = true;
                        }

                        // clear and save row data
                        iCurrEquipmentID = oResults.FieldValueInt("EquipmentID");
                        // Compared with the next row's EquipmentID after MoveNext, to decide
                        // whether this is the equipment's last row.
                        lastEquipID = iCurrEquipmentID;
                        strEquipmentIDs = strEquipmentIDs + ", " + oResults.FieldValueInt("EquipmentID");
                        // location notes
                        if (!oResults.FieldValueIsNull("LocationNotes"))
                        {
                            strLocationNotes = oResults.FieldValueString("LocationNotes").Trim();
                        }
                        else
                        {
                            strLocationNotes = "";
                        }
                        // Collects meter instructions for each model in the group. Only the first
                        // instruction text seen for a model is kept.
                        if (oResults.NZFieldValueString("ModelMeterInstructions").Length > 0)
                        {
                            if (!mapModelMeterInstructions.ContainsKey(oResults.FieldValueString("Model")))
                                mapModelMeterInstructions.Add(oResults.FieldValueString("Model"),
                                    oResults.FieldValueString("ModelMeterInstructions"));
                            if (bHTMLEmail && strMethod == "Email : Phone"
                                || bHTMLfax && strMethod == "Fax : Phone")
                            {
                                // The instruction block is rebuilt from the whole dictionary every
                                // time, so after the group's last row it covers every model seen
                                // in the group. The HTML form is a table with one heading row, one
                                // text row and one spacer row per model.
                                strModelMeterInstructions = "<table>";
                                foreach(KeyValuePair<string, string> kvp in mapModelMeterInstructions)
                                {
                                    strModelMeterInstructions = strModelMeterInstructions + "<tr BGCOLOR=#FFFFFF>";
                                    strModelMeterInstructions = strModelMeterInstructions + "<td><font size='2' color='Black'>Meter Instructions for model " + HtmlText(kvp.Key, true) + "</font></td></tr>"
                                        + "<tr BGCOLOR=#FFFFFF><td><font size='2'>" + HtmlText(kvp.Value, true) + "</font></td>";
                                    strModelMeterInstructions = strModelMeterInstructions + "</tr>" + "<tr><td>&nbsp;</td></tr>";
                                }
                                strModelMeterInstructions = strModelMeterInstructions + "</table>";
                            }
                            else
                            {
                                strModelMeterInstructions = "";
                                foreach (KeyValuePair<string, string> kvp in mapModelMeterInstructions)
                                {
                                    strModelMeterInstructions = strModelMeterInstructions
                                        + "\r\n\r\n"
                                        + "Meter Instructions for model " + kvp.Key + " - "
                                        + "\r\n" + kvp.Value;
                                }
                            }
                        }
                        strLocationNotes = oResults.FieldValueString("LocationNotes");
                        lastEquipID = oResults.FieldValueInt("EquipmentID");
                        strAccessCode = oResults.FieldValueString("AccessCode");
                        iCurrLocationID = oResults.FieldValueInt("LocationID");
                        // From here on, field reads return the next row's values, if there is one.
                        oResults.MoveNext();
                        // check for add location notes
                        if (task.Settings["Location Notes"].ParamValueBool)
                        {
                            // Notes are added after an equipment's last consecutive row. For
                            // example, with rows for equipment 5, 5, 7, the notes follow the
                            // second row for 5 and then the row for 7, when each has notes. The
                            // Location Notes setting must be on.
                            if (strLocationNotes != "")
                            {
                                if (!oResults.HasMoreRecords())
                                {
                                    bLastLocationNotes = true;
                                }
                                else
                                {
                                    bLastLocationNotes = !(lastEquipID == oResults.FieldValueInt("EquipmentID"));
                                }
                            }
                            else
                            {
                                bLastLocationNotes = false;
                            }
                            // Notes are added only to a message that already has content, so a
                            // group made only of over-limit rows gets none.
                            if (bLastLocationNotes && strEmailMessage != "")
                            {
                                if ((bHTMLEmail && strMethod == "Email : Phone") || (bHTMLfax && strMethod == "Fax : Phone"))
                                {
                                    strEmailMessage = strEmailMessage +
                                        strBODYOpenFAX +
                                        "<td COLSPAN=6><b>&nbsp;&nbsp;&nbsp;Location Notes: </b>" +
                                        HtmlText(strLocationNotes, true) +
                                        "</td></tr>";
                                }
                                else
                                {
                                    strEmailMessage = strEmailMessage + "\r\n" +
                                        "Location Notes: " + strLocationNotes + "\r\n\r\n";
                                }
                            }
                        }
                        // send request
                        if (!oResults.HasMoreRecords())
                        {
                            // The last row always ends a group.
                            bLocationGrp = true;
                        }
                        else
                        {
                            // Otherwise a group ends when the next row has a different contact, or
                            // a different customer, and the saved id is positive. For example,
                            // contact 12 followed by contact 13 ends it. With a saved contact of
                            // 0, only a change of customer ends it.
                            bLocationGrp = (iLastContact != oResults.FieldValueInt("ContactID")
                                && iLastContact > 0) || (iLastCust != oResults.FieldValueInt("CustomerID")
                                && iLastCust > 0);
                        }
                        if (bLocationGrp)
                        {
                            if (strEmailMessage != "")
                            {
                                // Counted before sending, so it includes groups that fail or that
                                // test mode skips.
                                iLocationNotes++;
                                // Drops the first two characters. For example, ", 5, 5, 7" becomes
                                // "5, 5, 7".
                                strEquipmentIDs = strEquipmentIDs.Substring(strEquipmentIDs.Length - (strEquipmentIDs.Length - 2));
                                if ((bHTMLEmail && strMethod == "Email : Phone")
                                    || (bHTMLfax && strMethod == "Fax : Phone"))
                                {
                                    if (strEmailMessage != "")
                                    {
                                        // Closes the last location table in an HTML message before
                                        // it is sent.
                                        strEmailMessage = strEmailMessage + strRegCloseGroup;
                                    }
                                }
                                // quasi case construct based on case on request method above
                                switch (task.Settings["MeterRequestMethod"].ParamValueInt)
                                {
                                    case TaskConsts.METER_REQUEST_METHOD_EMAILID: // Email : Phone

                                        // The EmailCCAddress setting is passed to
                                        // SendEmailToCustomer as its copy address.
                                        string faxCC = task.Settings["EmailCCAddress"].ParamValueString;
                                        // Test mode replaces the recipient with the task's Email
                                        // address and sends only while the group count is below 4,
                                        // so groups 1 to 3 are sent. Errors are ignored and no
                                        // request date is stored.
                                        if (TestModeSetting(task).ParamValueMultipleBool("TestMode"))
                                        {
                                            strMethodValue = task.Settings["Email"].ParamValueString;
                                            if (iLocationNotes < 4)
                                            {
                                                SendEmailToCustomer(strCompanyName, strCompanyInfo, strCustomerName,
                                                    strCustomerInfo, strCustomerContact, strHeader,
                                                    strFooter, strWebLink, strEmailMessage, strMethodValue, faxCC,
                                                    strEmailFrom, bHTMLEmail, strModelMeterInstructions,iEmailDelay);
                                            }
                                        }
                                        else
                                        {
                                            // A live send with no error text stamps the group's
                                            // equipment and access code. An error text is counted
                                            // and added to the main report as its own row, shaded
                                            // red in HTML.
                                            strError = SendEmailToCustomer(strCompanyName, strCompanyInfo, strCustomerName,
                                                strCustomerInfo, strCustomerContact, strHeader,
                                                strFooter, strWebLink, strEmailMessage, strMethodValue, faxCC, strEmailFrom,
                                                bHTMLEmail, strModelMeterInstructions,iEmailDelay);
                                            if (strError == "")
                                            {
                                                UpdateLastRequestDate(strEquipmentIDs, strAccessCode);
                                            }
                                            else
                                            {
                                                iOverSendLimit++;
                                                if (!bHTMLReport)
                                                {
                                                    strRegOpenExceptions = strRegOpenExceptions + "\r\n" + strError + "\r\n\r\n";
                                                }
                                                else
                                                
                                                {
                                                    strRegOpenExceptions = strRegOpenExceptions +
                                                        "<tr bgcolor=#FABBBB><td colspan=10>" + HtmlText(strError, true).Replace("\r\n", "<br/>") + "</td></tr>";
                                                }
                                            }
                                        }
                                        break;
                                    case TaskConsts.METER_REQUEST_METHOD_FAXID: // Fax : Phone

                                        // Maps the fax application to the printer value
                                        // SendFaxToCustomer switches on. Only WinFax uses the
                                        // configured printer name. Any other value keeps the
                                        // previous group's value. On the first group that is
                                        // empty, and SendFaxToCustomer then takes its WinFax
                                        // branch.
                                        switch (strFAXAppl)
                                        {
                                            case "MSFax":
                                                strFaxPrinter = "MSFax";
                                                break;
                                            case "WinFax":
                                                strFaxPrinter = strWinFaxPrinter;
                                                break;
                                            case "VSIFax":
                                                strFaxPrinter = "VSIFax";
                                                break;
                                            case "GoldFax":
                                                strFaxPrinter = "GoldFax";
                                                break;
                                        }

                                        // In test mode the fax goes to the test fax number, only
                                        // the first three groups are sent, and nothing is recorded
                                        // as sent.
                                        if (TestModeSetting(task).ParamValueMultipleBool("TestMode"))
                                        {
                                            strMethodValue = TestModeSetting(task).ParamValueMultipleString("TestFaxNumber");
                                            if (iLocationNotes < 4)
                                            {
                                                SendFaxToCustomer(strCoverPage, strFaxPrinter, strMethodValue, strContact,
                                                    strCompanyName,
                                                    strCompanyInfo,
                                                    strHeader, strFooter, strWebLink, strEmailMessage,
                                                    strCustomerName,
                                                    strCustomerInfo, strCustomerContact, bHTMLfax, strModelMeterInstructions,
                                                    strAttachedImage,strOtherSettings, strOtherPath);
                                            }
                                        }
                                        else
                                        {
                                            strError = SendFaxToCustomer(strCoverPage, strFaxPrinter,
                                                strMethodValue, strContact, strCompanyName, strCompanyInfo,
                                                strHeader, strFooter, strWebLink, strEmailMessage, strCustomerName,
                                                strCustomerInfo, strCustomerContact, bHTMLfax, strModelMeterInstructions,
                                                strAttachedImage,strOtherSettings, strOtherPath);
                                            if (strError == "")
                                            {
                                                UpdateLastRequestDate(strEquipmentIDs, strAccessCode);
                                            }
                                            else
                                            {
                                                iOverSendLimit++;
                                                if (!bHTMLReport)
                                                {
                                                    strRegOpenExceptions = strRegOpenExceptions + "\r\n" + strError + "\r\n\r\n";
                                                }
                                                else
                                                {
                                                    strRegOpenExceptions = strRegOpenExceptions +
                                                        "<tr bgcolor=#FFAAAA><td colspan=10>" +
                                                        HtmlText(strError, true).Replace("\r\n", "<br/>") + "</td></tr>";
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            // Per-group state is cleared whenever a group ends, even when nothing
                            // was sent, so the next contact starts from an empty message, ID list
                            // and instruction set.
                            strEmailMessage = "";
                            strEquipmentIDs = "";
                            mapModelMeterInstructions = new Dictionary<string, string>();
                            strModelMeterInstructions = "";
                        }
                    }
                    // The result set is closed before the GoldFax move and the report mails.
                    Connection.CloseResults(oResults);
                    oResults = null;

                    // GoldFax files written during the loop are handed on once, after all sends.
                    if (strMethod == "Fax : Phone" && strFAXAppl == "GoldFax")
                    {
                        MoveGoldFaxFileToFM();
                    }

                    // append column footers
                    if (strRegOpenExceptions.Length > 0)
                    {
                        // The main report is mailed only when it has content. The heading depends
                        // on the method. For example, with 5 groups and 2 errors on the email
                        // method it reads "... 5 contacts emailed for meter readings, 2 could not
                        // be sent.  See errors below."
                        switch (task.Settings["MeterRequestMethod"].ParamValueInt)
                        {
                            case TaskConsts.METER_REQUEST_METHOD_EMAILID: // Email : Phone
                                strRegOpenCall = TaskTypeName + " " + General.GetServerDate().ToString("g") + "\r\n" +
                                iLocationNotes.ToString() + " contacts emailed for meter readings" +
                                (iOverSendLimit > 0 ? ", " + iOverSendLimit.ToString() + " could not be sent.  See errors below." : ".");
                                break;
                            case TaskConsts.METER_REQUEST_METHOD_FAXID: // Fax : Phone
                                strRegOpenCall = TaskTypeName + " " + General.GetServerDate().ToString("g") + "\r\n" +
                                iLocationNotes.ToString() + " contacts faxed for meter readings" +
                                (iOverSendLimit > 0 ? ", " + iOverSendLimit.ToString() + " could not be sent.  See errors below." : ".");
                                break;
                            case TaskConsts.METER_REQUEST_METHOD_PHONEID: // Phone
                                strRegOpenCall = TaskTypeName + " " + General.GetServerDate().ToString("g") + "\r\n" + iLocationNotes.ToString() +
                                        " contacts that need to be called for meter readings";
                                break;
                        }
                        if (bHTMLReport)
                        {
                            // The heading's line break becomes <br/>, and the rows are wrapped in
                            // a styled page with an eight-column heading. The rows were built to
                            // match this heading.
                            strRegOpenCall = strRegOpenCall.Replace("\r\n", "<br/>");
                            strRegOpenExceptions = "<head><style> BODY {background-color: #FFFFFF; font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 8pt} TD {font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 8pt} .Black {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 8pt; font-weight: Bold} .White {font-family: Arial, Helvetica, sans-serif; color: #FFFFFF; font-size: 8pt; font-weight: Bold} </style></head> <body>" +
                                    "<font size=4 COLOR=#0033BB><b>" + strRegOpenCall + "</font></b><br/><br/>" +
                                    "<TABLE border=0 RULES=ROWS CELLPADDING=1 CELLSPACING=0><TR BGCOLOR=#0033BB><TD>" +
                                    "<TABLE border=0 CELLPADDING=5 CELLSPACING=0>" +
                                    "<tr BGCOLOR=#a0c0dd>" +
                                    "<td CLASS='Black'>Contact : Customer</td>" +
                                    "<td CLASS='Black'>" + strMethod + "</td>" +
                                    "<td CLASS='Black'>Equipment/<br/>Serial</td>" +
                                    "<td CLASS='Black'>Make/<br/>Model</td>" +
                                    "<td CLASS='Black'>Due Date</td>" +
                                    "<td CLASS='Black'>Meter Type</td>" +
                                    "<td CLASS='Black'>Last Reading</td>" +
                                    "<td CLASS='Black'>Current Reading</td>" +
                                    "</tr>" +
                                    strRegOpenExceptions +
                                    "</table></td></tr></table>";
                        }
                        else
                        {
                            // The text report is the heading, a blank line and the rows.
                            strRegOpenExceptions = strRegOpenCall + "\r\n\r\n" +
                                strRegOpenExceptions;
                        }
                        // Sent to the task's Email address with the task name as subject, using
                        // the same HTML choice and delay as the rows.
                        TaskUtils.SendEMail(task.Settings["Email"].ParamValueString,
                            task.TaskName,
                            strRegOpenExceptions, bHTMLReport, "", "", iEmailDelay);
                    }
                    // Rows flagged OverSendLimit are mailed separately under a heading saying they
                    // reached their maximum number of request attempts.
                    if (strRegOpenExceptionsAlt.Length > 0)
                    {
                        if (bHTMLReport)
                        {
                            strRegOpenCall = TaskTypeName + " " + General.GetServerDate().ToString("g") +
                                    "<br/>The following requests were not sent because they reached their maximum number of request attempts:";
                            strRegOpenExceptionsAlt = "<head><style> BODY {background-color: #FFFFFF; font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 8pt} TD {font-family: Arial, Helvetica, sans-serif; color: BLACK; font-size: 8pt} .Black {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 8pt; font-weight: Bold} .White {font-family: Arial, Helvetica, sans-serif; color: #FFFFFF; font-size: 8pt; font-weight: Bold} </style></head> <body>" +
                                    "<font size=4 COLOR=#0033BB><b>" + strRegOpenCall + "</font></b><br/><br/>" +
                                    "<TABLE border=0 RULES=ROWS CELLPADDING=1 CELLSPACING=0><TR BGCOLOR=#0033BB><TD>" +
                                    "<TABLE border=0 CELLPADDING=5 CELLSPACING=0>" +
                                    "<tr BGCOLOR=#a0c0dd>" +
                                    "<td CLASS='Black'>Contact : Customer</td>" +
                                    "<td CLASS='Black'>" + strMethod + "</td>" +
                                    "<td CLASS='Black'>Equipment/<br/>Serial</td>" +
                                    "<td CLASS='Black'>Make/<br/>Model</td>" +
                                    "<td CLASS='Black'>Due Date</td>" +
                                    "<td CLASS='Black'>Meter Type</td>" +
                                    "<td CLASS='Black'>Last Reading</td>" +
                                    "<td CLASS='Black'>Current Reading</td>" +
                                    "</tr>" +
                                    strRegOpenExceptionsAlt +
                                    "</table></td></tr></table>";
                        }
                        else
                        {
                            strRegOpenCall = TaskTypeName + " " + General.GetServerDate().ToString("g") +
                                "\r\nThe following requests were not sent because they reached their maximum number of request attempts:";
                            strRegOpenExceptionsAlt = strRegOpenCall + "\r\n" + strRegOpenExceptionsAlt;
                        }
                        // The over-limit report uses the task name plus ": exceptions" as its
                        // subject.
                        TaskUtils.SendEMail(task.Settings["Email"].ParamValueString,
                            task.TaskName + ": exceptions",
                            strRegOpenExceptionsAlt, bHTMLReport, "", "", iEmailDelay);
                    }
                }
                // Runs whether or not the command succeeded. On the success path oResults was
                // already set to null above.
                Connection.CloseResults(oResults);
            }
        }
        /// <summary>
        /// Returns an empty string on success and an error text otherwise. It catches any
        /// exception, so OnExecute decides what to do from the returned text alone.
        /// </summary>
        private string SendEmailToCustomer(string strCompanyName, string strCompanyInfo, string strCustomerName,
                string strCustomerInfo, string strContact, string strHeader, string strFooter,
                string strWebsiteLink, string strMessage, string strEmail, string strBCC, 
                string strEmailFrom, bool bHTMLEmail, string ModelMeterInstructions, int iEmailDelay)
        {
            string SendEmailToCustomerRet = string.Empty;
            try
            {
                SendEmailToCustomerRet = "";
                // The subject is the task type name, " - ", the contact, ", " and the customer
                // name.
                string strTitle = TaskTypeName;
                strTitle = strTitle + " - " + strContact + ", " + strCustomerName;
                // In HTML, company name and info only have line breaks turned into <br/> and are
                // wrapped in font tags. Customer fields are HTML-encoded first.
                if (strCompanyName.Length > 0)
                {
                    if (bHTMLEmail)
                    {
                        strCompanyName = "<font size='3' color='Black'><b>" + strCompanyName.Replace("\r\n", "<br/>") + "</b></font><br/>";
                    }
                }
                if (strCompanyInfo.Length > 0)
                {
                    if (bHTMLEmail)
                    {
                        strCompanyInfo = "<font size='2' color='Black'>" + strCompanyInfo.Replace("\r\n", "<br/>") + "</font><br/><br/><br/>";
                    }
                }
                // & on two bools evaluates both sides and gives the same result as &&. Customer
                // name and info are formatted only for HTML and stay unchanged in text.
                if (strCustomerName.Length > 0 & bHTMLEmail)
                {
                    strCustomerName = "<font size='3' color='Black'><b>" + HtmlText(strCustomerName, true).Replace("\r\n", "<br/>") + "</b></font><br/>";
                }
                if (strCustomerInfo.Length > 0 & bHTMLEmail)
                {
                    strCustomerInfo = "<font size='2' color='Black'>" + HtmlText(strCustomerInfo, true).Replace("\r\n", "<br/>") + "</font><br/><br/><br/>";
                }
                // The greeting is "Dear <contact>," as a separate HTML block, or as a line in
                // text. An empty contact gives no greeting.
                if (strContact.Length > 0)
                {
                    if (bHTMLEmail)
                    {
                        strContact = "<font size='2' color='Black'>Dear " + HtmlText(strContact, true).Replace("\r\n", "<br/>") + ",</font><br/><br/>";
                    }
                    else
                    {
                        strContact = "Dear " + strContact + ",\r\n";
                    }
                }
                // HTML turns line breaks in the header and footer into <br/>. Text only adds a
                // carriage return at the end.
                if (bHTMLEmail)
                {
                    strHeader = strHeader.Replace("\r\n", "<br/>");
                    strFooter = strFooter.Replace("\r\n", "<br/>");
                }
                else
                {
                    strHeader = strHeader + "\r";
                    strFooter = strFooter + "\r";
                }
                if (strWebsiteLink.Length > 0)
                {
                    if (bHTMLEmail)
                    {
                        if (strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 7)).ToLower() != "http://" && strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 8)).ToLower() != "https://")
                        {
                            strWebsiteLink = "http://" + strWebsiteLink;
                        }
                        strWebsiteLink = "<font size='2' color='Black'><b><a href='" + strWebsiteLink + "'>Click here to enter your meter readings online<br/></a></b></font><br/>";
                    }
                    else
                    {
                        if (strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 4)).ToLower() != "www." && strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 7)).ToLower() != "http://" && strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 8)).ToLower() != "https://")
                        {
                            strWebsiteLink = "http://" + strWebsiteLink;
                        }
                        strWebsiteLink = "\r\nUse this link to enter your meter readings online:\r\n" + strWebsiteLink;
                    }
                }
                if (bHTMLEmail)
                {
                    // Drops a trailing empty row, which is 9 characters, before the message is
                    // wrapped.
                    if (strMessage.EndsWith("<tr></tr>"))
                        strMessage = strMessage.Substring(0, strMessage.Length - 9);
                    // Page order: customer block, greeting, header, online link, request tables,
                    // model instructions, footer, then company block.
                    strMessage = "<html xmlns=\"http://www.w3.org/1999/xhtml\">" +
            "<head><title></title>" +
            "<style type=\"text/css\">" +
            " body {background-color: #FFFFFF; font-family: Arial, Helvetica, sans-serif; color: Black; font-size: 8pt}" +
            " td {font-family: Arial, Helvetica, sans-serif; color: Black; font-size: 8pt}" +
            " .BlackBold {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 8pt; font-weight: Bold}" +
            " .Header {font-family: Arial, Helvetica, sans-serif; color: #FFFFFF; font-size: 8pt; font-weight: Bold}" +
            " </style></head> " +
            "<body>" +                    
                        strCustomerName +
                        strCustomerInfo +
                        strContact +
                        "<font size='2' color='Black'>" +
                        strHeader + "</font><br/><br/>" +
                        strWebsiteLink +
                        strMessage +
                        ModelMeterInstructions +
                        "<br/>" +
                        "<br/>" +
                        strFooter +
                        "<br/><br/>" +
                        strCompanyName +
                        strCompanyInfo +
                        "</body></html>";
                    // Adds line breaks after <br/>, </td> and </tr> so the raw HTML is split into
                    // many short lines. Because the first replacement is applied twice, each <br/>
                    // ends up followed by two line breaks, which HTML rendering ignores.
                    strMessage = strMessage.Replace("<br/>", "<br/>\r\n");
                    strMessage = strMessage.Replace("<br/>", "<br/>\r\n");
                    strMessage = strMessage.Replace("</td>", "</td>\r\n");
                    strMessage = strMessage.Replace("</tr>", "</tr>\r\n");

                }
                else
                {
                    // Text layout in the same order as the HTML, with blank lines between the
                    // blocks.
                    strMessage = "\r\n" + strCustomerName + "\r\n" + strCustomerInfo +
                        "\r\n\r\n" + strContact +
                        "\r\n\r\n" + strHeader + strWebsiteLink +
                        "\r\n" + strMessage +
                        ModelMeterInstructions +
                        "\r\n\r\n" + strFooter + "\r\n" + strCompanyName + "\r\n" + strCompanyInfo;
                }
                // Mailed from the configured from-address with the copy address and delay passed
                // in. Any exception thrown here becomes the returned error text.
                TaskUtils.SendEMail(strEmail, strTitle, strMessage, bHTMLEmail, "", strBCC, iEmailDelay, "", strEmailFrom);
            }
            catch (Exception err)
            {

                // The error text names the recipient and includes the exception message. OnExecute
                // puts this text into the main report.
                SendEmailToCustomerRet = "An error occured sending email to: " + strEmail + ".  \r\nError: " + err.Message;
            }
            return SendEmailToCustomerRet;
        }
        /// <summary>
        /// Numbering for fax file names. As a field it keeps its value between calls, and some
        /// paths below reset it to 0 while one continues from the current value.
        /// </summary>
        int Test_SendFaxToCustomer = 0;
        /// <summary>
        /// Builds the fax body and sends it through the selected application. HTML bodies are
        /// written to a uniquely numbered file first; text bodies are written to a file by the
        /// MSFax, VSIFax and GoldFax branches. It returns an empty string on success, or an error
        /// text chosen from flags that record which step was running.
        /// </summary>
        private string SendFaxToCustomer(string CoverPage, string FaxPrinter, string FaxToNumber, string FaxToAttn, 
            string strCompanyName, string strCompanyInfo, 
            string strHeader, string strFooter, string strWebsiteLink, string strMessage, string strCustomerName, 
            string strCustomerInfo, string strContact, bool bHTML, string ModelMeterInstructions, string strAttachedImage,
            string strFilePath, string strBatFile)
        {
            string SendFaxToCustomerRet = string.Empty;

            bool FindPrinterErr = false;
            bool NewWordErr = false;
            bool NewWinFaxErr = false;
            bool GoldFaxErr = false;
            bool err_sendFINAL = false;//vsi fax //
            bool err_SendFINALFAX = false; //'MS_FAX //
            bool err_sendFinalFinalFinal = false;
            SendFaxToCustomerRet = "";
            string strSendFile = string.Empty;
            string strRTF = string.Empty;
            string strCustomerName1 = string.Empty;
            string strCompanyName1 = string.Empty;

            try
            {
                // The general flag is set first, so an exception while building or writing the
                // body returns "Error: " plus the exception text. Each send branch then switches
                // to its own flag.
                err_sendFinalFinalFinal = true;
                FindPrinterErr = false;
                NewWordErr = false;
                NewWinFaxErr = false;
                GoldFaxErr = false;
                err_sendFINAL = false;
                err_SendFINALFAX = false;
                SendFaxToCustomerRet = "";
                // The unformatted names are kept for error texts and fax properties, because the
                // parameters may be turned into HTML below.
                strCustomerName1 = strCustomerName;
                strCompanyName1 = strCompanyName;
                // Faxes close company info with one <br/>, where the email version uses three.
                if (bHTML)
                {
                    if (strCompanyName.Length > 0)
                    {
                        strCompanyName = "<font size='3' color='Black'><b>" + strCompanyName.Replace("\r\n", "<br/>") + "</b></font><br/>";
                    }
                    if (strCompanyInfo.Length > 0)
                    {
                        strCompanyInfo = "<font size='2' color='Black'>" + strCompanyInfo.Replace("\r\n", "<br/>") + "</font><br/>";
                    }
                }
                if (bHTML)
                {
                    strHeader = strHeader.Replace("\r\n", "<br/>");
                    strFooter = strFooter.Replace("\r\n", "<br/>");
                }
                else
                {
                    strHeader = strHeader + "\r";
                    strFooter = strFooter + "\r";
                }
                if (strCustomerName.Length > 0 & bHTML)
                {
                    strCustomerName = "<font size='3' color='Black'><b>" + HtmlText(strCustomerName, true).Replace("\r\n", "<br/>") + "</b></font><br/>";
                }
                if (strCustomerInfo.Length > 0 & bHTML)
                {
                    strCustomerInfo = "<font size='2' color='Black'>" + HtmlText(strCustomerInfo, true).Replace("\r\n", "<br/>") + "</font><br/><br/><br/>";
                }
                if (strContact.Length > 0)
                {
                    if (bHTML)
                    {
                        strContact = "<font size='2' color='Black'>Dear " + HtmlText(strContact, true).Replace("\r\n", "<br/>") + ",</font><br/><br/>";
                    }
                    else
                    {
                        strContact = "Dear " + strContact + ",\r\n";
                    }
                }
                if (bHTML)
                {
                    if (strAttachedImage != "")
                    {
                        strAttachedImage = "<img src='file://" + strAttachedImage + "'><br/><br/>";
                    }
                }
                else
                {
                    strAttachedImage = "";
                }
                if (bHTML)
                {
                    // The fax places the link after the footer as "Enter your meter readings at
                    // ...". Unlike the email, it is not a clickable anchor.
                    if (strWebsiteLink.Length > 0)
                    {
                        if (strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 7)).ToLower() != "http://" 
                            && strWebsiteLink.Substring(0, Math.Min(strWebsiteLink.Length, 8)).ToLower() != "https://")
                        {
                            strWebsiteLink = "http://" + strWebsiteLink;
                        }
                        strWebsiteLink = "<br/><br/>Enter your meter readings at " + strWebsiteLink;
                    }
                    // The HTML fax page runs from the image and customer block to the company
                    // block. It has no closing body or html tags.
                    strMessage =
                            "<head><style> body {background-color: #FFFFFF; " +
                            "font-family: Arial, Helvetica, sans-serif; color: Black; font-size: 8pt} " +
                            "td {font-family: Arial, Helvetica, sans-serif; color: Black; font-size: 8pt} " +
                            ".Black {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 11pt; font-weight: Normal} " +
                            ".BlackBold {font-family: Arial, Helvetica, sans-serif; color: #000000; font-size: 11pt; font-weight: Bold} " +
                            ".Header {font-family: Arial, Helvetica, sans-serif; color: #F7FBFF; font-size: 11pt; font-weight: Bold} </style></head> " +
                            "<body>" +
                            strAttachedImage +
                            strCustomerName +
                            strCustomerInfo +
                            strContact +
                            "<p/><font color=black size='2'>" +
                            strHeader +
                            "</font><br/><br/>" +
                            strMessage + "<font size='2' color='Black'>" +
                            ModelMeterInstructions +
                            "<br/><br/>" + strFooter + strWebsiteLink + "<br/><br/>" + strCompanyName + strCompanyInfo + "<br/><br/>";

                    // Tries file names numbered from 1 upward until one does not exist. For
                    // example, if 1_<number>.doc is already in TEMP, the MSFax name becomes
                    // 2_<number>.doc. VSIFax and GoldFax write into their configured paths
                    // instead.
                    Test_SendFaxToCustomer = 0;
                    do
                    {
                        Test_SendFaxToCustomer = Test_SendFaxToCustomer + 1;
                        switch (FaxPrinter)
                        {
                            case "MSFax":
                                strSendFile = System.Environment.GetEnvironmentVariable("TEMP") + "\\"
                                    + Test_SendFaxToCustomer + "_" + FaxToNumber + ".doc";
                                break;
                            case "VSIFax":
                                strSendFile = strFilePath
                                    + Test_SendFaxToCustomer + "_" + FaxToNumber + ".html";
                                break;
                            case "GoldFax":
                                strSendFile = strGoldFaxPath
                                    + Test_SendFaxToCustomer + "_" + FaxToNumber + ".doc";
                                break;
                            default: // WINFAX
                                strSendFile = System.Environment.GetEnvironmentVariable("TEMP") + "\\"
                                    + Test_SendFaxToCustomer + "_" + FaxToNumber + ".html";
                                break;
                        }
                        // Name handed to WinFax's HTML send. It follows the same counter as the
                        // file name.
                        strRTF = Test_SendFaxToCustomer + "_" + FaxToNumber + "_eAgentFax";
                        if (System.IO.File.Exists(strSendFile))
                        {
                            strSendFile = "";
                        }
                    }
                    while (strSendFile == "");
                    // The HTML is written as text whatever the extension, including .doc for MSFax
                    // and GoldFax.
                    StreamWriter w1 = new System.IO.StreamWriter(strSendFile);
                    w1.Write(strMessage);
                    w1.Close();
                }
                else
                {
                    // The text fax body has no online link and no image, unlike the HTML body.
                    strMessage = "\r\n" + strCustomerName + "\r\n" + strCustomerInfo + "\r\n\r\n" + strContact + "\r\n\r\n" + strHeader + strMessage + "\r\n" + ModelMeterInstructions + "\r\n\r\n" + strFooter + "\r\n\r\n" + strCompanyName + "\r\n" + strCompanyInfo + "\r\n\r\n";
                }
                // A number that does not reduce to 7 or more characters after removing punctuation
                // sends nothing. The call returns an error text.
                if (!CheckFaxNumber(FaxToNumber))
                {
                    SendFaxToCustomerRet = "Could not send fax to " + strCustomerName1 + ".  Invalid fax number: " + FaxToNumber;
                    return SendFaxToCustomerRet;
                }
                else
                {
                    // The raw FaxToNumber is sent and used in file names. The stripped form from
                    // FormatFaxNumber only decides whether the number is valid.
                    string strError1;
                    strError1 = "";
                    switch (FaxPrinter)
                    {
                        case "MSFax":
                            string strFaxMail = "";

                            // Marks the MSFax step, so a failure gives the fixed Microsoft Fax
                            // message instead of the exception text.
                            err_SendFINALFAX = true;
                            err_sendFinalFinalFinal = false;
                            err_sendFINAL = false;
                            if (!bHTML)
                            {
                                // Text faxes are written to a .txt file in TEMP. This loop
                                // continues from the counter's current value instead of restarting
                                // at 1.
                                do
                                {
                                    Test_SendFaxToCustomer = Test_SendFaxToCustomer + 1;
                                    strSendFile = System.Environment.GetEnvironmentVariable("TEMP") + "\\" + Test_SendFaxToCustomer + "_" + FaxToNumber + ".txt";
                                    strRTF = Test_SendFaxToCustomer + "_" + FaxToNumber + "_eAgentFax";
                                    if (System.IO.File.Exists(strSendFile))
                                    {
                                        strSendFile = "";
                                    }
                                }
                                while (strSendFile == "");
                                StreamWriter w=new StreamWriter(strSendFile);
                                w.Write(strMessage);
                                w.Close();
                            }
                            // Subject and message are fixed, and the content travels in the file
                            // passed to SendMSFax.
                            FaxUtils.MSFax oMSFax = new FaxUtils.MSFax();
                            {
                                oMSFax.CompanyNameText      = strCompanyName1;
                                oMSFax.CoverPage            = CoverPage;
                                oMSFax.Subject              = "Meter Reading Request";
                                oMSFax.Message              = "Meter readings are due.  Please see attached sheet(s).";
                            }
                            // A non-empty return is turned into an exception. The catch below
                            // replaces its text with the fixed MSFax message.
                            strFaxMail = oMSFax.SendMSFax(strSendFile, "Auto Meter Request", FaxToNumber, FaxToAttn);
                            strError1 = strFaxMail;
                            if (strError1 != "")
                            {
                                throw new System.ApplicationException(strError1);
                            }
                            err_sendFinalFinalFinal = true;
                            err_SendFINALFAX = false;
                            err_sendFINAL = false;
                            break;
                        case "VSIFax":
                            // Marks the VSIFax step. Text bodies go into the VSI path with the
                            // counter restarted at 1.
                            err_sendFINAL = true;
                            err_sendFinalFinalFinal = false;
                            err_SendFINALFAX = false;
                            if (!bHTML)
                            {
                                Test_SendFaxToCustomer = 0;
                                do
                                {
                                    Test_SendFaxToCustomer = Test_SendFaxToCustomer + 1;
                                    strSendFile = strFilePath
                                        + Test_SendFaxToCustomer + "_" + FaxToNumber + ".txt";
                                    strRTF = Test_SendFaxToCustomer + "_" + FaxToNumber + "_eAgentFax";
                                    if (System.IO.File.Exists(strSendFile))
                                    {
                                        strSendFile = "";
                                    }
                                }
                                while (strSendFile == "");
                                StreamWriter w = new StreamWriter(strSendFile);
                                w.Write(strMessage);
                                w.Close();
                            }
                            // Uses the object prepared in OnExecute before the loop.
                            strError1 = vsifax.SendVSIFax(strSendFile, FaxToNumber);
                            if (strError1 != "")
                            {
                                throw new System.ApplicationException(strError1);
                            }
                            err_sendFinalFinalFinal = true;
                            err_sendFINAL = false;
                            err_SendFINALFAX = false;
                            break;
                        case "GoldFax":
                            // Marks the GoldFax step. Text bodies go into the GoldFax output path
                            // with the counter restarted at 1.
                            GoldFaxErr = true;
                            err_sendFINAL = false;
                            err_SendFINALFAX = false;
                            err_sendFinalFinalFinal = false;
                            if (!bHTML)
                            {
                                Test_SendFaxToCustomer = 0;
                                do
                                {
                                    Test_SendFaxToCustomer = Test_SendFaxToCustomer + 1;
                                    strSendFile = strGoldFaxPath
                                        + Test_SendFaxToCustomer + "_" + FaxToNumber + ".txt";
                                    strRTF = Test_SendFaxToCustomer + "_" + FaxToNumber + "_eAgentFax";
                                    if (System.IO.File.Exists(strSendFile))
                                    {
                                        strSendFile = "";
                                    }
                                }
                                while (strSendFile == "");
                                StreamWriter w = new StreamWriter(strSendFile);
                                w.Write(strMessage);
                                w.Close();
                            }
                            // Gets the four GoldFax values as they stand after SetUpGoldFaxFiles,
                            // so the send uses the same FM file that MoveGoldFaxFileToFM later
                            // moves.
                            FaxUtils.GoldFax oGoldFax = new FaxUtils.GoldFax();
                            {
                                oGoldFax.GoldFaxFMExt = strGoldFaxFMExt;
                                oGoldFax.GoldFaxFMFile = strGoldFaxFMFile;
                                oGoldFax.GoldFaxFMPath = strGoldFaxFMPath;
                                oGoldFax.GoldFaxPath = strGoldFaxPath;
                            }
                            strError1 = oGoldFax.SendGoldFax(strSendFile, FaxToNumber);
                            if (strError1 != "")
                            {
                                throw new System.ApplicationException(strError1);
                            }
                            err_sendFinalFinalFinal = true;
                            GoldFaxErr = false;
                            err_sendFINAL = false;
                            err_SendFINALFAX = false;
                            break;
                        default: // WINFAX
                            // This branch keeps only the general flag set. A WinFax failure
                            // therefore returns "Error: " plus the exception text.
                            err_SendFINALFAX = false;
                            err_sendFinalFinalFinal = true;
                            err_sendFINAL = false;
                            NewWinFaxErr = false;
                            FaxUtils.WinFax oWinFax = new FaxUtils.WinFax();
                            {
                                oWinFax.CoverPage = CoverPage;
                                oWinFax.Subject = "Meter Reading Request";
                                oWinFax.CustomerName = strCustomerName1;
                            }
                            // HTML faxes send the file written above, with a short covering
                            // message. Text faxes pass an empty file name and carry the whole body
                            // in Message.
                            if (bHTML)
                            {
                                oWinFax.Message = "Meter readings are due.  Please see attached sheet(s).";
                                strError1 = oWinFax.SendWinFaxWithHTMLAttachment(strSendFile, FaxToNumber, strRTF, FaxPrinter);
                            }
                            else
                            {
                                oWinFax.Message = strMessage;
                                strError1 = oWinFax.SendWinFax(strSendFile, FaxToNumber);
                            }
                            if (strError1 != "")
                            {
                                throw new System.ApplicationException(strError1);
                            }
                            oWinFax = null;
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                // Rethrows only when no step flag is set. Otherwise the exception becomes the
                // returned text.
                if ((!err_sendFINAL) && (!NewWordErr) && (!NewWinFaxErr) && (!GoldFaxErr) && (!err_SendFINALFAX) && (!FindPrinterErr) && (!err_sendFinalFinalFinal))
                {
                    DG.Exceptions.Utils.ReissueException(err);
                }
                // The first set flag in this order picks the message. The general flag gives
                // "Error: " plus the exception text. The MSFax, VSIFax and GoldFax flags give
                // fixed messages that name the customer but not the cause.
                if (err_sendFinalFinalFinal)
                {
                    SendFaxToCustomerRet = "Error: " + err.Message;
                }
                else if (NewWordErr)
                {
                    SendFaxToCustomerRet = "Could not instantiate Microsoft Word.  Make sure you have Word installed.";
                }
                else if (NewWinFaxErr)
                {
                    SendFaxToCustomerRet = "Could not instantiate WinFax.  Make sure you have WinFax installed.";
                }
                else if (FindPrinterErr)
                {
                    SendFaxToCustomerRet =
                        "Could not find the WinFax printer: " + FaxPrinter + ".  Check your fax options";
                }
                else if (err_SendFINALFAX)
                {
                    SendFaxToCustomerRet =
                        "Could not send fax to " + strCustomerName1 + " with Microsoft Fax.";
                }
                else if (err_sendFINAL)
                {
                    SendFaxToCustomerRet =
                    "Could not create fax to " + strCustomerName1 + " for VSI Fax.";
                }
                else if (GoldFaxErr)
                {
                    SendFaxToCustomerRet =
                        "Could not create fax to " + strCustomerName1 + " for Gold Fax.";
                }
                return SendFaxToCustomerRet;
            }
            return SendFaxToCustomerRet;
        }
        /// <summary>
        /// Fills the last argument with an empty string and calls the full overload.
        /// </summary>
        private string SendFaxToCustomer(string CoverPage, string FaxPrinter, string FaxToNumber, string FaxToAttn,
            string strCompanyName, string strCompanyInfo,
    string strHeader, string strFooter, string strWebsiteLink, string strMessage, string strCustomerName,
    string strCustomerInfo, string strContact, bool bHTML, string ModelMeterInstructions,string strAttachedImage,
    string strFilePath)
        {
            return SendFaxToCustomer(CoverPage, FaxPrinter, FaxToNumber, FaxToAttn, strCompanyName, strCompanyInfo, strHeader, strFooter,
                strWebsiteLink, strMessage, strCustomerName, strCustomerInfo, strContact, bHTML, ModelMeterInstructions, strAttachedImage, strFilePath, "");
        }
        /// <summary>
        /// Fills the two trailing path arguments with empty strings and calls the full overload.
        /// </summary>
        private string SendFaxToCustomer(string CoverPage, string FaxPrinter, string FaxToNumber, string FaxToAttn,
            string strCompanyName, string strCompanyInfo,
    string strHeader, string strFooter, string strWebsiteLink, string strMessage, string strCustomerName,
    string strCustomerInfo, string strContact, bool bHTML, string ModelMeterInstructions, string strAttachedImage)
        {
            return SendFaxToCustomer(CoverPage, FaxPrinter, FaxToNumber, FaxToAttn, strCompanyName, strCompanyInfo, strHeader, strFooter,
                strWebsiteLink, strMessage, strCustomerName, strCustomerInfo, strContact, bHTML, ModelMeterInstructions, strAttachedImage,"","");
        }
        /// <summary>
        /// Passes an empty image and empty paths to the full overload.
        /// </summary>
        private string SendFaxToCustomer(string CoverPage, string FaxPrinter, string FaxToNumber, string FaxToAttn,
            string strCompanyName, string strCompanyInfo,
    string strHeader, string strFooter, string strWebsiteLink, string strMessage, string strCustomerName,
    string strCustomerInfo, string strContact, bool bHTML, string ModelMeterInstructions)
        {
            return SendFaxToCustomer(CoverPage, FaxPrinter, FaxToNumber, FaxToAttn, strCompanyName, strCompanyInfo, strHeader, strFooter,
                strWebsiteLink, strMessage, strCustomerName, strCustomerInfo, strContact, bHTML, ModelMeterInstructions, "","","");
        }
        /// <summary>
        /// Passes empty instructions, image and paths to the full overload.
        /// </summary>
        private string SendFaxToCustomer(string CoverPage, string FaxPrinter, string FaxToNumber, string FaxToAttn,
            string strCompanyName, string strCompanyInfo,
    string strHeader, string strFooter, string strWebsiteLink, string strMessage, string strCustomerName,
    string strCustomerInfo, string strContact, bool bHTML)
        {
            return SendFaxToCustomer(CoverPage, FaxPrinter, FaxToNumber, FaxToAttn, strCompanyName, strCompanyInfo, strHeader, strFooter,
                strWebsiteLink, strMessage, strCustomerName, strCustomerInfo, strContact, bHTML, "", "", "","");
        }
        /// <summary>
        /// Hands the current GoldFax settings to the helper, lets it prepare its files, then copies
        /// back the FM file name and both paths for later sends and the final move.
        /// </summary>
        private void SetUpGoldFaxFiles()
        {
            FaxUtils.GoldFax oGoldFax = new FaxUtils.GoldFax();
            oGoldFax.GoldFaxFMExt = strGoldFaxFMExt;
            oGoldFax.GoldFaxFMFile = strGoldFaxFMFile;
            oGoldFax.GoldFaxFMPath = strGoldFaxFMPath;
            oGoldFax.GoldFaxPath = strGoldFaxPath;
            oGoldFax.SetUpGoldFaxFiles();
            strGoldFaxFMFile = oGoldFax.GoldFaxFMFile;
            strGoldFaxFMPath = oGoldFax.GoldFaxFMPath;
            strGoldFaxPath = oGoldFax.GoldFaxPath;
            oGoldFax = null;
        }

        /// <summary>
        /// Passes only the FM extension, file and path, which is what the move uses. It is called
        /// once, after the loop, when the method is fax and the application is GoldFax.
        /// </summary>
        private void MoveGoldFaxFileToFM()
        {
            FaxUtils.GoldFax oGoldFax = new FaxUtils.GoldFax();
            oGoldFax.GoldFaxFMExt = strGoldFaxFMExt;
            oGoldFax.GoldFaxFMFile = strGoldFaxFMFile;
            oGoldFax.GoldFaxFMPath = strGoldFaxFMPath;
            oGoldFax.MoveGoldFaxFileToFM();
        }
        /// <summary>
        /// Removes parentheses, hyphens, spaces and both slashes. The result is returned only when
        /// it has at least 7 characters, otherwise an empty string. For example, "(12) 345-67"
        /// becomes "1234567", while "123-45" gives "".
        /// </summary>
        private string FormatFaxNumber(string FaxNumber)
        {
            string FormatFaxNumberRet = string.Empty;

            FaxNumber = FaxNumber.Replace("(", "");
            FaxNumber = FaxNumber.Replace(")", "");
            FaxNumber = FaxNumber.Replace("-", "");
            FaxNumber = FaxNumber.Replace(" ", "");
            FaxNumber = FaxNumber.Replace("/", "");
            FaxNumber = FaxNumber.Replace("\\", "");
            if (FaxNumber.Length >= 7)
            {
                FormatFaxNumberRet = FaxNumber;
            }
            return FormatFaxNumberRet;
        }
        /// <summary>
        /// Valid means the stripped number has 7 or more characters. Letters and other symbols are
        /// not removed, so they count toward the length.
        /// </summary>
        private bool CheckFaxNumber(string FaxNumber)
        {
            bool CheckFaxNumberRet = false;
            FaxNumber = FormatFaxNumber(FaxNumber);
            CheckFaxNumberRet = FaxNumber.Length >= 7;
            return CheckFaxNumberRet;
        }
        /// <summary>
        /// Sets LastMeterRequest to the database server's current time for every listed equipment.
        /// It also marks the request contact row with the group's access code as successful. Both
        /// statements are built as SQL text from the two arguments.
        /// </summary>
        private void UpdateLastRequestDate(string EquipmentIDList, string AccessCode)
        {
            Connection.Execute("Update SCEquipments Set LastMeterRequest = getdate() Where EquipmentID in (" + Basic.PrepareStringSQL(EquipmentIDList) + ")");
            Connection.Execute("Update MTReadingRequestContacts Set Successful = 1 Where AccessCode = " + Basic.SQLQuotedString(AccessCode));
        }
        /// <summary>
        /// Uses WebUtility.HtmlEncode only when the flag is true. For example, "A&amp;B" becomes
        /// "A&amp;amp;B" for HTML and stays "A&amp;B" for text.
        /// </summary>
        private static string HtmlText(string value, bool bHTML)
        {
            return bHTML ? System.Net.WebUtility.HtmlEncode(value) : value;
        }
        /// <summary>
        /// Cuts the text to the width, then pads it on the right with spaces to exactly that width.
        /// For example, RPad("Make", 17) gives "Make" plus 13 spaces, and RPad("ABCDEF", 4) gives
        /// "ABCD".
        /// </summary>
        private string RPad(string MyString, int MyWidth)
        {
            if (MyString.Length > MyWidth)
            {
                MyString = MyString.Substring(0, Math.Min(MyString.Length, MyWidth));
            }
            return MyString + new String(' ', MyWidth - MyString.Length);
        }
        /// <summary>
        /// Like RPad but pads on the left, which right-aligns readings in their 14-character
        /// column.
        /// </summary>
        private string LPad(string MyString, int MyWidth)
        {
            if (MyString.Length > MyWidth)
            {
                MyString = MyString.Substring(0, Math.Min(MyString.Length, MyWidth));
            }
            return new String(' ', MyWidth - MyString.Length) + MyString;
        }
        /// <summary>
        /// Appends only when Test.Log already exists in the application folder, and ignores every
        /// error while writing.
        /// </summary>
        private void WriteToLog(string LogString)
        {
            try
            {

                string LogPath = DG.Environment.Common.ExecutingAppPath + "\\Test.Log";
                if (File.Exists(LogPath))
                {
                    StreamWriter w = new StreamWriter(LogPath, true);
                    w.Write(LogString);
                    w.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes HTML and script for the parameters this task renders itself: the request method
        /// and test mode, under either of test mode's two names. Every other parameter returns 0
        /// and adds nothing.
        /// </summary>
        public override int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HtmlUtils.HTMLFragment fragHTML, System.Text.StringBuilder sbScript)
        {
            string sKey = helper.GetParamKey(param);
            string sName = param.ParamName;

            switch (sName)
            {
                case "MeterRequestMethod":
                    {
                        fragHTML.Append("<label id='[@LblID]' class='dg-label' >").AppendElementValue(param.Display).Append("</label>");

                        // The three radio buttons post 1, 2 and 3. The same strings are compared
                        // in CustomParamDependentValueCheck and stored by CaptureCustomParam.
                        fragHTML.Append(@"
<br/>&nbsp;<label for='optMethodEmail' id='lbl_optMethodEmail' ><input type='radio' name='[@Name]' class='RequestMethod' id='optMethodEmail' [@CheckEmail] value='1' />[@EmailText]</label>
&nbsp;<label for='optMethodFax' id='lbl_optMethodFax' ><input type='radio' name='[@Name]' class='RequestMethod' id='optMethodFax'  [@CheckFax] value='2' />[@FaxText]</label>
&nbsp;<label for='optMethodPhone' id='lbl_optMethodPhone' ><input type='radio' name='[@Name]' class='RequestMethod' id='optMethodPhone' [@CheckPhone] value='3' />[@PhoneText]</label>
");
                        fragHTML.SetAttributeValue("[@Name]", helper.GetParamKey(param));
                        fragHTML.SetAttributeValue("[@LblID]", "lbl_" + sKey);
                        string sCheckEmail = "", sCheckFax = "", sCheckPhone = "";
                        // Phone and fax are checked by matching their constants. Any other value,
                        // including an unset one, checks the email option.
                        if (param.ParamValueInt == TaskConsts.METER_REQUEST_METHOD_PHONEID) // Phone
                        {
                            sCheckPhone = "checked";
                        }
                        else
                        {
                            if (param.ParamValueInt == TaskConsts.METER_REQUEST_METHOD_FAXID) // Fax : Phone
                            {
                                sCheckFax = "checked";
                            }
                            else
                            {
                                sCheckEmail = "checked";
                            }
                        }

                        fragHTML.SetAttributeValue("[@CheckEmail]", sCheckEmail)
                                .SetAttributeValue("[@CheckFax]", sCheckFax)
                                .SetAttributeValue("[@CheckPhone]", sCheckPhone);

                        // The option labels are localized with accelerator markers stripped.
                        fragHTML.SetElementValue("[@EmailText]", task.TaskObject.Localize("EmailCustomer", Ops.StripAccelerator))
                                .SetElementValue("[@FaxText]", task.TaskObject.Localize("FaxCustomer", Ops.StripAccelerator))
                                .SetElementValue("[@PhoneText]", task.TaskObject.Localize("CreatePhoneList", Ops.StripAccelerator));

                        // Shows the email or fax settings tab that matches the chosen method and
                        // hides the other, or hides both for phone. It marks company info, header
                        // and footer as depending inversely on the phone option. The click handler
                        // also calls _setTestModeState, which the test-mode parameter's script
                        // defines.
                        sbScript.Append(@"
function _setRequestMethodState(){
    var bSelected = false;
    if( $('#optMethodEmail').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), true, bSelected);
    } else if( $('#optMethodFax').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), true, bSelected);        
    } else if( $('#optMethodPhone').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false) || bSelected;
    }
}

DG.page.registerPreInitFunction('PreInitMeterRequestMethod', function(){
    //add some dg attributes before initControls() is called for the page.
    var $chkUseCompanyInfo = $('[@chkUseCompanyInfo]');
    $chkUseCompanyInfo.addClass('dg-depends');
    $chkUseCompanyInfo.attr('data-dg-dependson', 'optMethodPhone'); 
    $chkUseCompanyInfo.attr('data-dg-dependsinverse',true);

    var $txtHeader = $('[@txtHeader]');
    $txtHeader.addClass('dg-depends');
    $txtHeader.attr('data-dg-dependson', 'optMethodPhone'); 
    $txtHeader.attr('data-dg-dependsinverse',true);

    var $txtFooter = $('[@txtFooter]');
    $txtFooter.addClass('dg-depends');
    $txtFooter.attr('data-dg-dependson', 'optMethodPhone'); 
    $txtFooter.attr('data-dg-dependsinverse',true);
});
DG.page.registerPostInitFunction('PostInitMeterRequestMethod', function(){
    $('.RequestMethod').on('click', function(){
        _setRequestMethodState();
        _setTestModeState();
    });
    _setRequestMethodState();
});
");
                        // Replace works on the whole StringBuilder, so any earlier script that
                        // contains the same placeholders is filled as well.
                        sbScript.Replace("[@TextEmailTab]", task.TaskObject.Localize("EmailSettings", Ops.StripAccelerator))
                                .Replace("[@TextFaxTab]", task.TaskObject.Localize("FaxSettings", Ops.StripAccelerator));
                        sbScript.Replace("[@chkUseCompanyInfo]", "#" + helper.GetParamKey(task.Settings["UseSystemContactInfo"]));
                        sbScript.Replace("[@txtHeader]", "#" + helper.GetParamKey(task.Settings["Header Msg"]));
                        sbScript.Replace("[@txtFooter]", "#" + helper.GetParamKey(task.Settings["Footer Msg"]));
                        // Each rendered parameter returns its own number: 60 here, 20 for test
                        // mode, and 0 for the rest.
                        return 60;
                    }

                // "1" is the older name of the test-mode parameter and is rendered the same way.
                case "1":
                case ("TestMode"):
                    {
                        // The checkbox is posted under the parameter key plus "TestMode" and the
                        // text box under the key plus "TestFaxNum". CaptureCustomParam reads back
                        // exactly these two names.
                        fragHTML.Append("<label for='[@ID]Check' id='lbl[@ID]' ><input type='checkbox' name='" + helper.GetParamKey(param) +
                            "TestMode' class='TestModeCheck' id='[@ID]Check' [@Checked] />[@Label]</label>");
                        if (param.ParamValueMultipleBool("TestMode"))
                        {
                            fragHTML.SetAttributeValue("[@Checked]", "checked");
                        }
                        else
                        {
                            fragHTML.SetAttributeValue("[@Checked]", "");
                        }
                        // The first label is filled before the second fragment, which has its own
                        // [@Label], is appended. This lets each label get different text.
                        fragHTML.SetElementValue("[@Label]", param.Display);

                        fragHTML.Append("&nbsp;&nbsp;<label for='[@ID]TestFaxNum' id='lbl[@ID]TestFaxNum' class='TestModeControls FaxTestControls' >[@Label]</label>"
                            + "<input type='text' name='" + helper.GetParamKey(param) + "TestFaxNum' class='TestModeControls FaxTestControls' id='[@ID]TestFaxNum' value='[@TestFaxNumberVal]' />");

                        fragHTML.SetElementValue("[@Label]", task.TaskObject.Localize("TestFaxNum"))
                                .SetAttributeValue("[@TestFaxNumberVal]", param.ParamValueMultipleString("TestFaxNumber"));

                        // Set after both fragments are appended, so the ids and label targets in
                        // both share the parameter key.
                        fragHTML.SetAttributeValue("[@ID]", sKey);

                        fragHTML.Append("&nbsp;&nbsp;<span class='TestModeBanner TestModeControls'>[@TMBannerText]</span>")
                                .SetElementValue("[@TMBannerText]", task.TaskObject.Localize("InTestMode", Ops.StripAccelerator));

                        // Shows the test-mode controls only while the box is checked. The test fax
                        // number is shown only when the fax option is also selected.
                        sbScript.Append(@"
function _setTestModeState() {
    var bTestMode = $('.TestModeCheck').prop('checked');
    if (bTestMode) {
        $('.TestModeControls').visible(true);
    } else {
        $('.TestModeControls').visible(false);
    }

    if (bTestMode && $('#optMethodFax').prop('checked')) {
        $('.FaxTestControls').visible(true);
    } else {
        $('.FaxTestControls').visible(false);
    }
}

DG.page.registerPostInitFunction('PostInitTestMode', function(){
    $('.TestModeCheck').on('click', function(){
        _setTestModeState();
    });

    $('.TestModeBanner').css({
        'background-color': 'lightyellow',
        'border-style': 'solid',
        'border-width': '1px',
        'border-color': 'red',
        'padding': '2px',
        'font-weight': 'bold'
    });
    _setTestModeState();
});

");
                        return 20;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Reads back the form fields written by RenderCustomParam. Other parameters are left
        /// unchanged.
        /// </summary>
        public override void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, System.Collections.Specialized.NameValueCollection Form)
        {
            string sKey = helper.GetParamKey(param);
            string sName = param.ParamName;

            switch (sName)
            {
                case "MeterRequestMethod":
                    {
                        // Stores the posted radio value as a string, which will be "1", "2" or
                        // "3".
                        param.ParamValueString = Form[sKey];
                        break;
                    }
                case "1":
                case ("TestMode"):
                    {
                        // Both values are stored as named values inside the one parameter.
                        // TestModeSetting and OnExecute read them back under these names.
                        param.ParamValueMultipleSet("TestFaxNumber", helper.ParamValueParseString(Form[sKey + "TestFaxNum"]));
                        param.ParamValueMultipleSet("TestMode", helper.ParamValueParseBool(Form[sKey + "TestMode"]));

                        break;
                    }
            }
        }

        /// <summary>
        /// When the method is "1", the email from-address counts as relevant. When it is "2", the
        /// fax settings do. Every other pair returns true.
        /// </summary>
        public override bool CustomParamDependentValueCheck(CoVWTaskDetail param, CoVWTaskDetail childParam)
        {
            string sName = param.ParamName;

            switch (sName)
            {
                case "MeterRequestMethod":
                    {
                        sName = childParam.ParamName;
                        switch (sName)
                        {
                            case ("EmailFromAddress"):
                                return "1" == param.ParamValueString;
                            case ("FaxSettings"):
                                return "2" == param.ParamValueString;
                        }
                        break;
                    }
            }
            return true;
        }
        public override bool PreSaveParams(CoVWTask task)
        {
            if (task.Settings["UseEmailDelay"].ParamValueBool)
            {
                // With the delay switched on it is at least 1, so a stored 0 becomes 1 and 5 stays
                // 5. With it switched off it is stored as 0.
                task.Settings.AddOrUpdateInt("EmailDelay", Math.Max(1,task.Settings["EmailDelay"].ParamValueInt));
            }
            else
            {
                task.Settings.AddOrUpdateInt("EmailDelay", 0);
            }
            if (task.Settings["UseSendLimit"].ParamValueBool)
            {
                // An enabled send limit below 1 stops the save with a validation error. A disabled
                // limit is stored as 0 before the value reaches the stored procedure.
                if (task.Settings["SendLimit"].ParamValueInt < 1)
                {
                    throw new ValidationFieldValueException("The re-send limit is invalid.  Enter the number of times the request is allowed to be sent.");
                }
            }
            else
            {
                task.Settings.AddOrUpdateInt("SendLimit", 0);
            }
            return true;
        }
    }

}
