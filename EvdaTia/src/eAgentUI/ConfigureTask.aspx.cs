#define NEW_POST

namespace EvdaTia.eAgentUI {
    using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
    using System.Text;
	using System.Web;
	using System.Web.UI.WebControls;

	using DG.Exceptions;
	using DG.Environment;
	using DG.Resources;
	using DG.Utils;
	using DG.Data.Core;
	using DG.DB.Common;
	using DG.DB.Utils;

	using eAgent.TaskEngine;
	using static eAgent.TaskEngine.HtmlUtils;
	using eAgent.Controller;
	using DG.Utils.Net;

    public class ConfigureTask : BaseAgentPage {

        #region Controls
        protected global::System.Web.UI.WebControls.Literal litHead;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmConfigureTask;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblHeader;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbl_txtTaskName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtTaskName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbl_selEngines;
        protected global::System.Web.UI.HtmlControls.HtmlSelect selEngines;
        protected global::System.Web.UI.WebControls.Label lblEngineErr;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbl_selUser;
        protected global::System.Web.UI.HtmlControls.HtmlSelect selUser;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnChkEnabledLbl;
        protected global::System.Web.UI.WebControls.Literal litBody;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnOk;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnCancel;
        #endregion

        #region Nested types
        private class SectionData {
            public string TabID;
            public string TabText;
            public HTMLFragment sbSection;
            public bool HasRequired;
            public bool isTabSection { get { return (!String.IsNullOrEmpty(TabText)) && !String.Equals(TabText, "FOOTER") && !String.Equals(TabText, "HEADER"); } }
            public bool isFooterSection { get { return String.IsNullOrEmpty(TabText) || String.Equals(TabText, "FOOTER"); } }
            public bool isHeaderSection { get { return String.Equals(TabText, "HEADER"); } }
        }
        #endregion

        #region Page events
        protected void Page_Load(object sender, EventArgs e) {
            try {
                if (!IsPostBack) {
                    tblHeader.Visible = false;
                    btnOk.Visible = false;

                    Localize();

                    int pTaskID = 0;
                    int iTaskTypeID = 0;
                    int.TryParse(Request["id"], out pTaskID);
                    //                  Task type only provided on create new

                    CoVWTask iTask = new CoVWTask();
                    if (pTaskID > 0) {
                        iTask.Load(pTaskID);
                        iTaskTypeID = iTask.TaskTypeID;
                    } else {
                        int.TryParse(Request["typeid"], out iTaskTypeID);
                        if (iTaskTypeID > 0) {
                            iTask.LoadNew(iTaskTypeID);
                        } else
                            throw new AssertionFailedException("No valid means for loading task data was provided.");
                    }

                    LoadUI(iTask);
                    tblHeader.Visible = true;
                    btnOk.Visible = true;
                } else {
                    int pTaskID = SaveUI();

                    Response.Redirect("Default.aspx?sel=" + pTaskID.ToString(), false);
                }
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                DisplayError(ex);
            }
        }

        private void Localize() {
            this.Title = "e-agent - " + Strings.StringGet(ME_NAME, "EditTask", Ops.Require);

            btnOk.Value = Strings.StringGet(ME_NAME, "Ok", Ops.Require);
            btnCancel.Value = Strings.StringGet(ME_NAME, "Cancel", Ops.Require);
        }

        private int SaveUI() {
            string pTaskID = Request["hidTaskID"];
            int iTaskID = -1;
            if (!String.IsNullOrEmpty(pTaskID) && int.TryParse(pTaskID, out iTaskID)) {
                CoVWTask iTask = new CoVWTask();
                try {
                    if (iTaskID == 0) {
                        //new
                        string pTaskTypeID = Request["hidTaskTypeID"];
                        int iTaskTypeID = -1;
                        if (!String.IsNullOrEmpty(pTaskTypeID) && int.TryParse(pTaskTypeID, out iTaskTypeID)) {
                            //load new task by type
                            iTask.LoadNew(iTaskTypeID);
                            PopulateTaskObject(iTask);
                            iTask.Save();
                        }
                    } else {
                        //load the existing task, then populate and save
                        iTask.Load(iTaskID);
                        PopulateTaskObject(iTask);
                        iTask.ResetLastFailDateOnSave = true;
                        iTask.Save();
                    }

                    bool fileParamEdit = false;
                    for (int i=0; i < iTask.Settings.Count; i++) {
                        // Save out any upload values
                        if (iTask.Settings[i].Type == TaskUIParamTypes.File) {
                            fileParamEdit |= EngineUtils.TaskFileSave(iTask, iTask.Settings[i]);
                        }
                    }
                    if (fileParamEdit)
                        iTask.Save();

                    DG.Utils.Net.JalviVio.CScheduler.Instance.NudgeTask(typeof(CeAgentControllerCore));

                    return iTask.TaskID;
                }
                catch (Exception ex) {
                    LoadUI(iTask);
                    throw DG.Exceptions.Utils.ReissuedException(ex);
                }
            } else {
                return 0;
            }
        }

#if NEW_POST
        protected override void OnAsyncAction(NameValueCollection col) {
            var resp = new JSON.SimpleResponse();
            resp.succeeded = false;
            try {
                string pOper = col["async"];
                switch (pOper) {
                    case "engine-change-data": {
                            string pEngine = col["engine"];
                            var printerList = EngineUtils.GetPrinterList(pEngine);
                            var msPages = EngineUtils.GetMSFaxCoverPages(pEngine);
                            var winPages = EngineUtils.GetWinFaxCoverPages(pEngine);
                            if (printerList != null && msPages != null && winPages != null) {
                                var dict = new Dictionary<string, object>();
                                dict.Add("printers", printerList);
                                dict.Add("msCovers", msPages);
                                dict.Add("winCovers", winPages);
                                resp.resultData = JSON.JSONify(dict);
                                resp.succeeded = true;
                            } else {
                                resp.resultData = "Issue getting print and fax data for the engine: " + pEngine;
                            }
                        } break;
                    case "tasksave":
                        SaveUI();
                        resp.succeeded = true;
                        break;

                        //Upload files, from: http://stackoverflow.com/questions/2206815/how-to-process-a-file-upload-in-jquery
                    case "importmscoverpage":
                        if (Request.Files.Count == 1) {
                            var file = Request.Files[0];

                            EngineUtils.ImportMSFaxCoverPage(file);
                            resp.succeeded = true;
                            // all is well, the final call to WriteJSONResponse works just fine.
                            if (Request.ServerVariables["HTTP_X_REQUESTED_WITH"] != "XMLHttpRequest") {
                                WriteAsyncResponse("true");
                                return;
                            }
                        }
                        break;
                }
            } catch (Exception ex) {
                JSON.OnException(resp, ex);
            }
            WriteJSONResponse(JSON.JSONify(resp));
        }
#endif

        #endregion

        public void LoadUI(object oTask) {
            CoVWTask pTask = oTask as CoVWTask;
            ConfigureTaskHelper helper = new ConfigureTaskHelper();
            List<SectionData>  lstSections = new List<SectionData>();

            StringBuilder sbScripts = new StringBuilder();

            //the group we are currently generating
            string _gName = null;
            string _gTabName = null;

            //HTML fragment to act as the string builder
            HTMLFragment sbBuilder = new HTMLFragment();
            HTMLFragment sbSectionData = new HTMLFragment();

            string sValue;
            string sID;
            string sLabel;
            HTMLFragment sbData = new HTMLFragment();
            int _addedHeight = 0;
            HTMLFragment sbCurrentSection = new HTMLFragment();
            HTMLFragment sbLabel = new HTMLFragment();


            //General Fields
            txtTaskName.MaxLength = 50;
            txtTaskName.Value = pTask.TaskName;
            lbl_txtTaskName.InnerText = pTask.TaskObject.Localize("TaskName", Ops.Expected);

            sbCurrentSection.Append("<input type='hidden' name='hidTaskID' id='hidTaskID' value='[@TaskID]' />")
                .SetAttributeValue("[@TaskID]", pTask.TaskID.ToString());

            sbCurrentSection.Append("<input type='hidden' name='hidTaskTypeID' id='hidTaskTypeID' value='[@TaskTypeID]' />")
                .SetAttributeValue("[@TaskTypeID]", pTask.TaskTypeID.ToString());


            string defaultEng;
            string defaultUser;

            TaskEngineInfo[] engines = EngineUtils.GetEngineList();
            if (engines.Length < 1) {
                throw new InformationalException("No engines available for this sql server, can't configure task.  Configure an engine in the Options and then try again.");
            }

            if (pTask.TaskID != Basic.IDNull) {
                //editing an existing task
                defaultEng = pTask.AssignedEngine;
                defaultUser = pTask.AssignedUser;
            } else {
                //creating a new task, use the defaults from engine and, XDUser 
                defaultEng = engines[0].KeyName;
                defaultUser = Common.AppUserName;
            }

            lbl_selEngines.InnerText = pTask.TaskObject.Localize("TaskEngine", Ops.Expected);
            bool bSelValid = false;
            foreach (var engine in engines) {
                ListItem li = new ListItem(engine.HostName, engine.KeyName);
                li.Selected = engine.KeyName == defaultEng;
                bSelValid |= li.Selected;
                selEngines.Items.Add(li);
            }

            if (!bSelValid) {
                ListItem li = new ListItem("", "NONE"); //make none the initial
                li.Selected = true;
                selEngines.Items.Add(li);

                if (defaultEng != "NONE") {
                    lblEngineErr.Text = String.Format(" Warning: Engine {0} not available...", defaultEng);
                    lblEngineErr.Visible = true;
                    lblEngineErr.ForeColor = System.Drawing.Color.Red;
                }
            }

            lbl_selUser.InnerText = pTask.TaskObject.Localize("TaskUser", Ops.Expected);
            foreach (var user in TaskUtils.UserListGet()) {
                ListItem li = new ListItem(user, user);
                li.Selected = user == defaultUser;
                selUser.Items.Add(li);
            }

            spnChkEnabledLbl.InnerText = pTask.TaskObject.Localize("Enabled", Ops.Require);
            chkEnabled.Checked = pTask.Enabled;

            //Step 1: Go though the different pieces loading them up into the appropriate sections
            bool requiredFound = false;
            for (int i = 0; i < pTask.Settings.Count; i++) {
                CoVWTaskDetail cur = pTask.Settings[i];

                if (lstSections.Count == 0 || _gTabName != cur.TabGroup) {
                    //set us up for a new table and a new html fragment
                    if (lstSections.Count != 0) {
                        sbSectionData.Append("</table></td></tr></table></div>");
                        if (requiredFound) {
                            SectionData d = lstSections.Last();
                            if (!String.IsNullOrEmpty(d.TabText))
                                d.HasRequired = true;
                        }

                    }
                    _gTabName = cur.TabGroup;
                    _gName = null;
                    SectionData sect = new SectionData();
                    sect.TabID = "tab-" + lstSections.Count + (_gTabName != null ? _gTabName.Replace(" ", "_") : "");   //the above null or space chars breaks jQuery tabs with a hashlink
                    sect.TabText = string.IsNullOrEmpty(_gTabName) ? "Options" : _gTabName;

                    //See if this control has sort info as a prefix
                    int idx = sect.TabText.IndexOf("_");
                    if (idx > -1) {
                        sect.TabText = sect.TabText.Substring(idx + 1);
                    }

                    if (sect.isTabSection)
                        sect.TabText = pTask.TaskObject.Localize(sect.TabText, Ops.Require);

                    requiredFound = false;

                    sbSectionData = new HTMLFragment();
                    sect.sbSection = sbSectionData;

                    lstSections.Add(sect);

                    _addedHeight = 0;
                    sbSectionData.Append("<div id='[@TabID]'><table role='presentation' class='dg-layouttable dg-agent-paramgroups'><tr><td><table role='presentation' class='dg-layouttable dg-agent-params'>")
                        .SetAttributeValue("[@TabID]", sect.TabID);
                }

                bool _addedIndent = _addedHeight >= 385 && (_gName == null || cur.Group == _gName);
                bool _differentGroup = !String.IsNullOrEmpty(cur.Group) && cur.Group != _gName;

                if (_addedIndent || _differentGroup) {
                    _gName = cur.Group;
                    sbSectionData.Append("</table>");
                    sbSectionData.Append("</td><td>");
                    sbSectionData.Append("<table role='presentation' class='dg-layouttable'>");
                    _addedHeight = 0;
                }

                //Get sbBuilder out of the following way, need to clear it now, everything below is sbData referenced
                sbBuilder.Clear();
                sbData.Clear();
                sbLabel.Clear();

                sID = helper.GetParamKey(cur);
                sLabel = "lbl" + cur.ParamName + cur.ParamID;
                sValue = cur.Display;
                string sOptValue = "";

                switch (cur.Type) {
                    case TaskUIParamTypes.Custom: {
                            HTMLFragment sb = new HTMLFragment();
                            if (pTask.TaskObject is ITaskCustomize) {
                                StringBuilder _sbScripts = new StringBuilder();
                                _addedHeight += ((ITaskCustomize)pTask.TaskObject).RenderCustomParam(pTask, cur, helper, sb, _sbScripts);
                                sbScripts.Append(_sbScripts);
                            } else {
                                throw new NotImplementedException("ITaskCustomize Not implemented; custom parameter type not supported.  Implement the interface to support this type.");
                            }

                            sbBuilder.Clear()
                                .Append("<tr><td colspan=2>[@CTRL]</td></tr>")
                                .SetElementHtml("[@CTRL]", new HTMLFragment(sb.ToString()))
                                ;
                        } break;

                    case TaskUIParamTypes.Fax: {
                            //If there is a fax control, we want to add the spacing if there are 2 or more controls to make things look better in the first position
                            _addedHeight += 200; //just ensure this check true

                            //Because of the layout and the fact that we are slapping this over everything else to make it Fit better
                            //   this means that this parameter is effectively not needed.
                            cur.Required = true;

                            sbData.Clear().Append(@"
<table class='dg-layout-table dg-faxoptions'>
    <tr><td style='vertical-align: top; padding-right: 10px;'>
    <fieldset style='display: inline-block; margin-top: 11px;'>
        <legend>[@FaxGroupText]</legend>
        <label for='optMSFax' id='lblMSFax' ><input type='radio' name='optFax' id='optMSFax' class='dg-fax-opt [@DependsClass]' [@DependsOn] [@DependsInverse] [@CheckOptMS] value='[@ENUM_MSFAX]' />[@OptMSText]</label><br/>
        <label for='optWinFax' id='lblWinFax' ><input type='radio' name='optFax' id='optWinFax' class='dg-fax-opt [@DependsClass]' [@DependsOn] [@DependsInverse] [@CheckOptWin] value='[@ENUM_WINFAX]' />[@OptWinText]</label><br/>
        <label for='optVSIFax' id='lblVSIFax' ><input type='radio' name='optFax' id='optVSIFax' class='dg-fax-opt [@DependsClass]' [@DependsOn] [@DependsInverse] [@CheckOptVSI] value='[@ENUM_VSIFAX]' />[@OptVSIText]</label><br/>
        <label for='optGoldFax' id='lblGoldFax' ><input type='radio' name='optFax' id='optGoldFax' class='dg-fax-opt [@DependsClass]' [@DependsOn] [@DependsInverse] [@CheckOptGold] value='[@ENUM_GOLDFAX]' />[@OptGoldText]</label><br/>
    </fieldset>
    </td><td style='vertical-align: top;'>
    <div id='divMSFax' style='[@MSDisplayStyle]' >
        [@CoverPagesText]<br/>
        <select size='8' style='min-width: 250px;' class='dg-select [@DependsClass]' [@DependsOn] [@DependsInverse] name='selMSFaxCovers' id='selMSFaxCovers'>[@MSFaxCoverPages]</select>
        <br/>
        <input type='file' accept='.cov' name='btnImportCoverPage' id='btnImportCoverPage' class='dg-control [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='filebutton' data-dg-filebuttontext='[@ImportCoverPageText]'  />
    </div>
    <div id='divWinFax' style='[@WinDisplayStyle]' >
        [@CoverPagesText]<br/>
        <select size='8' style='min-width: 250px;' class='dg-select [@DependsClass]' [@DependsOn] [@DependsInverse] name='selWinFaxCovers' id='selWinFaxCovers'>[@WinFaxcoverpages]</select>
        <br/>
        <label for='selWinFaxPrinter' id='lblWinFaxPrinter' class='dg-required'>[@WinfaxPrinterText]</label>
        <select name='selWinFaxPrinter' id='selWinFaxPrinter' class='dg-select dg-printerselect [@DependsClass]' [@DependsOn] [@DependsInverse]>[@Printers]</select>
    </div>
    <div id='divVSIFax' style='padding-top: 18px; [@VSDisplayStyle]' >
        <label for='txtVSIFileOutputPath' id='lblVSIFileOutputPath' class='dg-required'>[@FileOutputPathText]</label><input type='text' name='txtVSIFileOutputPath' id='txtVSIFileOutputPath' value='[@VSIFileOutputPath]' class='[@DependsClass]' [@DependsOn] [@DependsInverse] />
    </div>
    <div id='divGoldFax' style='padding-top: 18px; [@GFDisplayStyle]' >
        <label for='txtGoldFaxKeywordFileExtension' id='lblGoldFaxKeywordFileExtension' class='dg-required'>[@KeywordExtensionText]</label><input type='text' name='txtGoldFaxKeywordFileExtension' id='txtGoldFaxKeywordFileExtension'  value='[@GoldKeywordFileExtension]' class='[@DependsClass]' [@DependsOn] [@DependsInverse] /><br/>
        <label for='txtGoldFaxMonitoredFolder' id='lblGoldFaxMonitoredFolder' class='dg-required'>[@MonitoredFolderText]</label><input type='text' name='txtGoldFaxMonitoredFolder' id='txtGoldFaxMonitoredFolder'  value='[@GoldMonitoredFolder]' class='[@DependsClass]' [@DependsOn] [@DependsInverse] /><br/>
        <label for='txtGoldFaxFileOutputPath' id='lblGoldFaxFileOutputPath' class='dg-required'>[@FileOutputPathText]</label><input type='text' name='txtGoldFaxFileOutputPath' id='txtGoldFaxFileOutputPath'  value='[@GoldFileOutputPath]' class='[@DependsClass]' [@DependsOn] [@DependsInverse] />
    </div>
    </td></tr>
</table>
");



                            HTMLFragment sbMsCoverPages = new HTMLFragment();
                            //Load MS Cover Pages First
                            string[] coveMSFaxCP = EngineUtils.GetMSFaxCoverPages(defaultEng);
                            foreach (string cp in coveMSFaxCP) {
                                sbMsCoverPages.Append("<option value='").AppendAttributeValue(cp).Append("'>").AppendElementValue(cp).Append("</option>");
                            }

                            sbData.SetElementHtml("[@MSFaxCoverPages]", sbMsCoverPages);

                            sbMsCoverPages.Clear();
                            //Load WIN Cover Pages
                            string[] coveWinFaxCP = EngineUtils.GetWinFaxCoverPages(defaultEng);
                            foreach (string cp in coveWinFaxCP) {
                                sbMsCoverPages.Append("<option value='").AppendAttributeValue(cp).Append("'>").AppendElementValue(cp).Append("</option>");
                            }

                            sbData.SetElementHtml("[@WinFaxcoverpages]", sbMsCoverPages);

                            //Load Printer List
                            sbMsCoverPages.Clear();
                            var printerList = EngineUtils.GetPrinterList(defaultEng);

                            foreach (var printer in printerList) {
                                var displayName = System.Web.HttpUtility.HtmlEncode(printer.Name);
                                sbMsCoverPages.Append("<option value='").AppendAttributeValue(displayName).Append("'>").AppendElementValue(displayName).Append("</option>");
                            }
                            sbData.SetElementHtml("[@Printers]", sbMsCoverPages);

                            //Stuff the enums in
                            FaxSoftwares defFax = FaxSoftwares.MSFax;
                            Enum.TryParse<FaxSoftwares>(cur.ParamValueMultipleString("FaxApplication"), out defFax);

                            sbData
                                .SetAttributeValue("[@ENUM_MSFAX]", FaxSoftwares.MSFax.ToString())
                                .SetAttributeValue("[@ENUM_WINFAX]", FaxSoftwares.WinFax.ToString())
                                .SetAttributeValue("[@ENUM_VSIFAX]", FaxSoftwares.Unsupported_VSIFax.ToString())
                                .SetAttributeValue("[@ENUM_GOLDFAX]", FaxSoftwares.Unsupported_GoldFax.ToString())
                                ;

                            if (defFax == FaxSoftwares.WinFax)
                                sbScripts.Append(@"
DG.page.registerPostInitFunction('PostInitWinFax', function(){
    $('#selWinFaxCovers').val('" + HttpUtility.JavaScriptStringEncode(cur.ParamValueMultipleString("CoverPage")) + @"');
});");
                            else if (defFax == FaxSoftwares.MSFax)
                                sbScripts.Append(@"
DG.page.registerPostInitFunction('PostInitMSFax', function(){
    $('#selMSFaxCovers').val('" + HttpUtility.JavaScriptStringEncode(cur.ParamValueMultipleString("CoverPage")) + @"');
});
");

                            sbScripts.Append(@"
DG.page.registerPostInitFunction('PostInitWinFaxPrinter', function(){
    $('#selWinFaxPrinter').val('" + HttpUtility.JavaScriptStringEncode(cur.ParamValueMultipleString("WinFax Printer")) + @"');
});");

                            sbData.SetAttributeValue("[@VSIFileOutputPath]", cur.ParamValueMultipleString("VSIPath"))
                                .SetAttributeValue("[@GoldKeywordFileExtension]", cur.ParamValueMultipleString("GolfFaxExtension"))
                                .SetAttributeValue("[@GoldMonitoredFolder]", cur.ParamValueMultipleString("GoldFaxFMPath"))
                                .SetAttributeValue("[@GoldFileOutputPath]", cur.ParamValueMultipleString("GoldFaxOutputPath"))
                                .SetAttributeValue("[@CheckOptMS]", defFax == FaxSoftwares.MSFax ? "checked" : "")
                                .SetAttributeValue("[@CheckOptWin]", defFax == FaxSoftwares.WinFax ? "checked" : "")
                                .SetAttributeValue("[@CheckOptVSI]", defFax == FaxSoftwares.Unsupported_VSIFax ? "checked" : "")
                                .SetAttributeValue("[@CheckOptGold]", defFax == FaxSoftwares.Unsupported_GoldFax ? "checked" : "");


                            string styleFormat = "display: none;";
                            sbData.SetAttributeValue("[@MSDisplayStyle]", defFax == FaxSoftwares.MSFax ? "" : styleFormat);
                            sbData.SetAttributeValue("[@WinDisplayStyle]", defFax == FaxSoftwares.WinFax ? "" : styleFormat);
                            sbData.SetAttributeValue("[@VSDisplayStyle]", defFax == FaxSoftwares.Unsupported_VSIFax ? "" : styleFormat);
                            sbData.SetAttributeValue("[@GFDisplayStyle]", defFax == FaxSoftwares.Unsupported_GoldFax ? "" : styleFormat);

                            sbData.SetElementValue("[@FaxGroupText]", Strings.StripColon(cur.Display));
                            sbData.SetElementValue("[@CoverPagesText]", pTask.TaskObject.Localize("CoverPages", Ops.Expected));
                            sbData.SetElementValue("[@WinfaxPrinterText]", pTask.TaskObject.Localize("WinfaxPrinter", Ops.Expected));
                            sbData.SetElementValue("[@FileOutputPathText]", pTask.TaskObject.Localize("FileOutputPath", Ops.Expected));
                            sbData.SetElementValue("[@MonitoredFolderText]", pTask.TaskObject.Localize("MonitoredFolder", Ops.Expected));
                            sbData.SetElementValue("[@KeywordExtensionText]", pTask.TaskObject.Localize("KeywordFileExtension", Ops.Expected));
                            sbData.SetElementValue("[@ImportCoverPageText]", pTask.TaskObject.Localize("ImportCoverPages", Ops.Require));
                            sbData.SetElementValue("[@OptMSText]", pTask.TaskObject.Localize("MSFax", Ops.Require));
                            sbData.SetElementValue("[@OptWinText]", pTask.TaskObject.Localize("WinFax", Ops.Require));
                            sbData.SetElementValue("[@OptVSIText]", pTask.TaskObject.Localize("VSIFax", Ops.Require));
                            sbData.SetElementValue("[@OptGoldText]", pTask.TaskObject.Localize("GoldFax", Ops.Require));

                            sbLabel.Append(sbData.ToString());

                            sbBuilder.Clear().Append("<tr><td colspan=2>[@CTRL]</td></tr>");
                        } break;
                    case TaskUIParamTypes.Printer:
                        _addedHeight += 20;
                        sbData.Clear().Append("<select name='[@ID]' id='[@ID]' class='dg-select dg-printerselect [@DependsClass]' [@DependsOn] [@DependsInverse]>[@Options]</select>");

                        HTMLFragment _sbPrinter = new HTMLFragment();

                        var printerDisplay = EngineUtils.GetPrinterList(defaultEng);

                        foreach (var ptr in printerDisplay) {
                            string _sSelected = ptr.Name == cur.ParamValueString ? "selected='selected'" : "";
                            var displayName = System.Web.HttpUtility.HtmlEncode(ptr.Name);
                            _sbPrinter.Append("<option value='").AppendAttributeValue(displayName).Append("' ").Append(_sSelected).Append(">").AppendElementValue(displayName).Append("</option>");
                        }

                        sbData.SetElementHtml("[@Options]", _sbPrinter);
                        sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");
                        sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");
                        break;

                    case TaskUIParamTypes.Currency:
                    case TaskUIParamTypes.Double:
                    case TaskUIParamTypes.DoubleInt:
                    case TaskUIParamTypes.Int: {
                            _addedHeight += 20;
                            double dblVal = cur.ParamValueDouble;
                            sOptValue = dblVal.ToString();

                            string precision = "";
                            int maxDigits;

                            if (!String.IsNullOrEmpty(cur.tag) && int.TryParse(cur.tag, out maxDigits)) {
                                precision = "data-dg-calcdecimals='" + maxDigits + "'";
                            }

                            sbData.Clear()
                                .Append("<input type='text' id='[@ID]Text' value='[@Value]' class='dg-control [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='calc' data-dg-typedata='[@CALC_TYPE]' ")
                                .Append(precision)
                                .Append(" data-dg-valueid='[@ID]' />")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@CALC_TYPE]", cur.Type.ToString());

                            sbLabel.Clear().Append("<label for='[@ID]Text' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");
                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");
                        } break;

                    case TaskUIParamTypes.Label: {
                            sbData.Clear();
                            sbLabel.Clear()
                                .Append("<label id='[@LblID]' class='dg-label'>[@Label]</label>");

                            sbBuilder.Clear().Append("<tr><td colspan='2' style='padding-left: [@Indent]px;'>[@LBL]</td></tr>");
                        } break;

                    case TaskUIParamTypes.TaskFilePath: {
                            //Hidden input to store the task file path
                            sbCurrentSection.Append("<input type='hidden' name='[@ID]' id='[@ID]' value='[@Value]' />")
                            .SetAttributeValue("[@ID]", sID)
                            .SetAttributeValue("[@Value]", cur.ParamValueString);
                        } continue;

                    case TaskUIParamTypes.Email:
                    case TaskUIParamTypes.Text:
                    case TaskUIParamTypes.Filename:
                    case TaskUIParamTypes.Password: {
                            _addedHeight += 20;
                            string sInputType;
                            string sPasswordClass;
                            string sValueAttr;
                            if (cur.Type == TaskUIParamTypes.Password) {
                                sOptValue = helper.ParamValueFormatPasswordMask(cur.ParamValueString);
                                sInputType = "password";
                                sPasswordClass = "dg-password";
                                sValueAttr = "autocomplete='off' maskdata='[@Value]'";
                            } else {
                                sOptValue = cur.ParamValueString;
                                sInputType = "text";
                                sPasswordClass = "";
                                sValueAttr = "value='[@Value]'";
                            }

                            sbData.Clear().Append("<input type='").AppendAttributeValue(sInputType)
                                .Append("' name='[@ID]' id='[@ID]' class='dg-textbox [@DependsClass] [@PasswordClass]' [@DependsOn] [@DependsInverse] ")
                                .Append(sValueAttr)
                                .Append(" />")
                                .SetAttributeValue("[@PasswordClass]", sPasswordClass);

                            //Set the label for the control
                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");
                        } break;

                    case TaskUIParamTypes.File: {
                            _addedHeight += (20 * 1);
                            sOptValue = cur.ParamValueString;
                            sbData.Clear().Append("<input type='file' name='[@ID]' id='[@ID]' class='dg-control [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='file' value='[@Value]' />")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@Value]", sOptValue);

                            //Set the label for the control
                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");
                        } break;

                    case TaskUIParamTypes.MultiLineText: {
                            _addedHeight += (20 * 1);
                            sOptValue = cur.ParamValueString;
                            sbData.Clear().Append("<textarea name='[@ID]' id='[@ID]' class='dg-textarea [@DependsClass]' [@DependsOn] [@DependsInverse] >[@Value]</textarea>")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@Value]", sOptValue);


                            //Set the label for the control
                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' style='margin-top: 3px;' class='dg-label [@Required]'>[@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td style='vertical-align: top; padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");

                        } break;

                    case TaskUIParamTypes.YesNo: {
                            if (cur.ParamValueBool) {
                                sOptValue = "checked";
                            }

                            //Set the label for the control
                            _addedHeight += (20 * 1);
                            sbData.Clear().Append("<input type='checkbox' name='[@ID]' id='[@ID]' class='dg-checkbox [@DependsClass]' [@DependsOn] [@DependsInverse] [@Value] />")
                                .SetAttributeValue("[@ID]", sID);

                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required] dg-label-checkbox'>[@CTRL] [@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td colspan='2' style='padding-left: [@Indent]px;'>[@LBL]</td></tr>");
                            sValue = Strings.StripColon(sValue);

                        } break;

                    case TaskUIParamTypes.Radio: {
                            //Set the label for the control
                            _addedHeight += (20 * 1);

                            sOptValue = cur.ParamName;
                            string _optchecked1 = "";
                            if (cur.ParamValueBool) {
                                _optchecked1 = "checked";
                            }

                            sbData.Clear().Append("<input type='radio' name='[@Name]' id='[@ID]' value='[@Value]' class='dg-checkbox [@DependsClass]' [@DependsOn] [@DependsInverse] [@Checked] />")
                                .SetAttributeValue("[@Name]", cur.tag)
                                .SetAttributeValue("[@Checked]", _optchecked1);

                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required] dg-label-checkbox'>[@CTRL] [@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td colspan='2' style='padding-left: [@Indent]px;'>[@LBL]</td></tr>");
                            sValue = Strings.StripColon(sValue);

                        } break;

                    case TaskUIParamTypes.MultipleChoiceList: {
                            HTMLFragment sbMultiPart = new HTMLFragment("<label id='[@LblID]' class='dg-label [@Required]' >" + Strings.StripColon(cur.Display) + "</label>");

                            _addedHeight += 20;

                            string[] selData = new string[0];
                            if (!String.IsNullOrEmpty(cur.tag)) {
                                selData = cur.tag.Replace(",,", "☠").Split(new char[] { ',' });
                            }
                            foreach (string selItem in selData) {
                                _addedHeight += 20;
                                string[] selOption = selItem.Replace(@"\=", "≡").Split(new char[] { '=' });
                                selOption[0] = selOption[0].Replace("☠", ",");
                                selOption[1] = selOption[1].Replace("≡", "=");

                                string _sOptChecked = cur.ParamValueString == selOption[1] ? "checked" : "";

                                string sMpValue = _sOptChecked;
                                string sInputName = sID;
                                string sMpID = sID + "_" + selOption[0];
                                string sMpLabelID = "lbl_" + sMpID;
                                string sMpLabel = pTask.TaskObject.Localize(selOption[0], Ops.Require);

                                sbData.Clear().Append("<input type='radio' name='[@NAME]' id='[@ID]' value='[@Value]' class='dg-radio [@DependsClass]' [@DependsOn] [@DependsInverse] [@Checked] />")
                                    .SetAttributeValue("[@Checked]", sMpValue)
                                    .SetAttributeValue("[@NAME]", sInputName)
                                    .SetAttributeValue("[@ID]", sMpID)
                                    .SetAttributeValue("[@Value]", selOption[1]);


                                sbLabel.Clear().Append("<br/><label for='[@ID]' id='[@LblID]' class='dg-label dg-label-checkbox'>[@CTRL] [@Label]</label>")
                                    .SetAttributeValue("[@ID]", sMpID)
                                    .SetAttributeValue("[@LBLID]", sMpLabelID)
                                    .SetElementValue("[@Label]", sMpLabel)
                                    .SetElementHtml("[@CTRL]", sbData);

                                sbMultiPart.Append(sbLabel.ToString());
                            }

                            sbBuilder
                                .Clear().Append("<tr><td colspan='2' style='padding-left: [@Indent]px;'>[@CONTENT]</td></tr>")
                                .SetElementHtml("[@CONTENT]", sbMultiPart);
                        } break;

                    case TaskUIParamTypes.Date: {
                            _addedHeight += 20;
                            sOptValue = helper.ParamValueFormatDate(cur.ParamValueDateTime);
                            sbData.Clear().Append("<input type='date' name='[@ID]' id='[@ID]' value='[@Value]' class='dg-control  dg-datebox [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='date' />")
                                .SetAttributeValue("[@ID]", sID);

                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");

                        } break;

                    case TaskUIParamTypes.Daterange: {
                            //we will double count this spacing but that is okay, it will make it taller for the contin buttons
                            _addedHeight += 40;

                            HTMLFragment sbMultiPart = new HTMLFragment(
@"
<table role='presentation' class='dg-layouttable'>
<tr><td>
<label for='[@ID]From' id='[@LblID]From' class='dg-label [@Required]'>[@Label]</label>
</td><td>
<input type='date' name='[@ID]From' id='[@ID]From' value='[@Value]' class='dg-control  dg-datebox [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='date' />")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@Value]", helper.ParamValueFormatDate(cur.ParamValueMultipleDateTime("From")))
                                .SetElementValue("[@Label]", pTask.TaskObject.Localize("From", Ops.Expected));

                            sbMultiPart.Append(@"
</td></tr><tr><td><label for='[@ID]To' id='[@LblID]To' class='dg-label [@Required]'>[@Label]</label>
</td><td>
<input type='date' name='[@ID]To' id='[@ID]To' value='[@Value]' class='dg-control  dg-datebox [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='date' /></td></tr></table>")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@Value]", helper.ParamValueFormatDate(cur.ParamValueMultipleDateTime("To")))
                                .SetElementValue("[@Label]", pTask.TaskObject.Localize("To", Ops.Expected));

                            sbData.Clear();
                            sbLabel.Clear();

                            sbBuilder
                                .Clear().Append("<tr><td colspan='2' style='padding-left: [@Indent]px;'>[@CONTENT]</td></tr>")
                                .SetElementHtml("[@CONTENT]", sbMultiPart);
                        } break;

                    case TaskUIParamTypes.ComboBox: {
                            sbData.Clear().Append("<select name='[@ID]' id='[@ID]' class='dg-select [@DependsClass]' [@DependsOn] [@DependsInverse] >");

                            var selData = new string[0];
                            if (!String.IsNullOrEmpty(cur.tag)) {
                                selData = cur.tag.Replace(",,", "☠").Split(new char[] { ',' });
                            }

                            foreach (string selItem in selData) {
                                var option = selItem.Replace("☠", ",");
                                var _sSelected = cur.ParamValueString == option ? "selected='selected'" : "";
                                sbData.Append("<option value='").AppendAttributeValue(option).Append("'").Append(_sSelected).Append(">").AppendElementValue(option).Append("</option>");
                            }
                            sbData.Append("</select>");

                            sbLabel.Clear().Append("<label for='[@ID]' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");

                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");

                        } break;

                    case TaskUIParamTypes.Lookup: {
                            _addedHeight += 20;
                            int lkVal = cur.ParamValueInt;
                            sOptValue = lkVal.ToString();

                            sbData.Clear().Append("<input type='text' id='[@ID]Text' value='[@Value]' class='dg-control [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='lkup' data-dg-typedata='[@LK_TYPE]' data-dg-valueid='[@ID]' />")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@LK_TYPE]", cur.tag.ToString());

                            sbLabel.Clear().Append("<label for='[@ID]Text' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");
                        } break;

                    case TaskUIParamTypes.FilterList: {
                            sOptValue = DG.DB.Utils.ControlBL.CoListDialog.XMLFilterToJSON(cur.ParamValueString);
                            _addedHeight += 20;
                            sbData.Clear().Append("<div id='[@ID]Container' class='dg-control [@DependsClass]' [@DependsOn] [@DependsInverse] data-dg-controltype='fListBtn' data-dg-typedata='[@DLG_TYPE]' value='[@Value]' data-dg-valueid='[@ID]' ></div>")
                                .SetAttributeValue("[@ID]", sID)
                                .SetAttributeValue("[@DLG_TYPE]", cur.tag.ToString());

                            sbLabel.Clear().Append("<label for='[@ID]Btn' id='[@LblID]' class='dg-label [@Required]'>[@Label]</label>");

                            //Set the actual control
                            sbBuilder.Clear().Append("<tr><td style='padding-left: [@Indent]px;'>[@LBL]</td><td>[@CTRL]</td></tr>");

                        } break;

                    default:
                        throw new NotSupportedException("Parameter type not supported.");
                }

                sbBuilder
                    .SetElementHtml("[@LBL]", sbLabel)
                    .SetElementHtml("[@CTRL]", sbData)
                    .SetAttributeValue("[@ID]", sID)
                    .SetAttributeValue("[@LblID]", sLabel)
                    .SetElementValue("[@Label]", sValue)
                    .SetAttributeValue("[@Value]", sOptValue)
                    .SetAttributeValue("[@Required]", cur.Required ? "dg-required" : "")
                    .SetAttributeValue("[@Indent]", (cur.Indentation * 20).ToString())
                    ;

                //Handle dependency setting here
                if (cur.DependencyIsSimple) {
                    var pParent = cur.ParentSetting;

                    HTMLFragment sbDependsInvert = new HTMLFragment(@"data-dg-dependson=""" + helper.GetParamKey(pParent) + @"""");
                    HTMLFragment sbInvert = new HTMLFragment(@"data-dg-dependsinverse=""" + (cur.DependencyIsInverse ? "true".ToLower() : "false") + @"""");

                    sbBuilder
                        .SetElementHtml("[@DependsOn]", sbDependsInvert)
                        .SetElementHtml("[@DependsInverse]", sbInvert)
                        .SetAttributeValue("[@DependsClass]", "dg-depends")
                        ;
                }
                else {
                    sbBuilder
                        .SetAttributeValue("[@DependsOn]", "")
                        .SetAttributeValue("[@DependsInverse]", "")
                        .SetAttributeValue("[@DependsClass]", "")
                        ;
                }

                requiredFound |= cur.Required;

                //We made it through the switch unscaved, lets peice it together and add it HTML to the page
                sbSectionData.Append(sbBuilder.ToString());
            }

            //if we have a existing section open, lets close it
            sbSectionData.Append("</table></td></tr></table></div>");
            _addedHeight = 0;

            //Setup the schedule stuff
            LoadScheduleTab(lstSections, sbScripts, pTask, helper);

            //Put everything in place
            foreach (var h in lstSections) {
                if (h.isHeaderSection)
                    sbCurrentSection.Append(h.sbSection.ToString());
            }

            if (lstSections.Count > 1) {
                sbCurrentSection.Append("<div id='tabs'><ul>");

                foreach (var h in lstSections) {
                    if (h.isTabSection)
                        sbCurrentSection.Append("<li><a href='#[@TabID]'>[@TabText]</a></li>")
                            .SetAttributeValue("[@TabID]", h.TabID)
                            .SetElementValue("[@TabText]", h.TabText + (h.HasRequired ? " *" : ""))
                        ;
                }
                sbCurrentSection.Append("</ul>");
            }

            foreach (var h in lstSections) {
                if (h.isTabSection)
                    sbCurrentSection.Append(h.sbSection.ToString());
            }

            if (lstSections.Count > 1) {
                sbCurrentSection.Append("</div><br/>");
                sbScripts.Insert(0, @"
DG.page.registerPostInitFunction('PostInitTabs', function(){
    $('#tabs').tabs({heightStyle: 'auto'});
});
");
            }

            foreach (var h in lstSections) {
                if (h.isFooterSection)
                    sbCurrentSection.Append(h.sbSection.ToString());
            }

            //Add the script content
            litHead.Text = (
                @"
<script type='text/javascript'>
try {
//-----BEGIN Custom-Task Generated Script ---------
[@Script]
//------END  Custom-Task Generated Script ---------
} catch (ex) {
    DG.page.error(ex);
}
</script>")
                .Replace("[@Script]", sbScripts.ToString());

            //FINALLY: Set the display
            sbCurrentSection.Append("<hr/>");
            litBody.Text = sbCurrentSection.ToString();

            //FINALLY: Set InfoText
            lblInfo.Text = pTask.TaskObject.Localize(pTask.TaskDescription, Ops.Require);

            Title = Title + " (" + pTask.TaskName + ")";

        }

        private void LoadScheduleTab(List<SectionData> lstSections, StringBuilder sbScripts, object oTask, object oHelper) {
            ConfigureTaskHelper helper = oHelper as ConfigureTaskHelper;
            CoVWTask pTask = oTask as CoVWTask;
            bool scheduleEnabled = true;
            if (pTask.TaskObject is ICustomSchedule) {
                scheduleEnabled = false;
            }

            sbScripts.Append(@"
function _disableScheduleTab(disable){    
    DG.page.tabSetVisible(DG.page.tabPanelGetTab('#divRecurrenceData'), !disable, false);
}
DG.page.registerPostInitFunction('PostInitScheduleTab-Default', function(){
    _disableScheduleTab(![@ScheduleEnabled]);
});");
            sbScripts.Replace("[@ScheduleEnabled]", scheduleEnabled ? "true" : "false");

            HTMLFragment sbCurrentSection = new HTMLFragment();

            SectionData sec1 = new SectionData();
            sec1.TabID = "divRecurrenceData";
            sec1.TabText = pTask.TaskObject.Localize("Schedule", Ops.Require);
            sec1.sbSection = sbCurrentSection;
            lstSections.Add(sec1);




            //From Schedule Definition form.
            sbCurrentSection.Append(@"
<div id='divRecurrenceData'>
    <fieldset class='dg-section-divider'>
        <legend>[@RecurrencePattern]</legend>
        <table role='presentation' class='dg-layouttable'>
            <tr>
                <td style='vertical-align: top;'>
                    <label for='optRecurrenceHourly'>
                        <input type='radio' name='optRecurrence' id='optRecurrenceHourly' value='HOURLY' [@CheckedHourly] />[@Hourly]</label><br />
                    <label for='optRecurrenceDaily'>
                        <input type='radio' name='optRecurrence' id='optRecurrenceDaily' value='DAILY' [@CheckedDaily] />[@Daily]</label><br />
                    <label for='optRecurrenceWeekly'>
                        <input type='radio' name='optRecurrence' id='optRecurrenceWeekly' value='WEEKLY' [@CheckedWeekly] />[@Weekly]</label><br />
                    <label for='optRecurrenceMonthly'>
                        <input type='radio' name='optRecurrence' id='optRecurrenceMonthly' value='MONTHLY' [@CheckedMonthly] />[@Monthly]</label><br />
                    <label for='optRecurrenceLastDayOfMonth'>
                        <input type='radio' name='optRecurrence' id='optRecurrenceEndOfMonth' value='LASTDAYOFMONTH' [@CheckedLastDayOfMonth] />[@LastDayOfMonth]</label><br />
                    <label for='optRecurrenceNone'>
                        <input type='radio' name='optRecurrence' id='optRecurrenceNone'  value='NONE'  [@CheckedNone]/>[@NoRecurrence]</label><br />
                </td>                
                <td>
                    <div id='divDays' style='visibility: [@DaysVis];' class='dg-depends' data-dg-dependson='optRecurrenceWeekly' data-dg-dependsvisibility='true' >
                        <table role='presentation' class='dg-layouttable dg-table-topalign'>
                            <tr>
                                <td><span id='spnRunOn'>[@RunOn]</span></td>
                                <td>
                                    <label for='chkDayMon'>
                                        <input type='checkbox' name='chkDay' id='chkDayMon' value='MON' [@CheckedMon] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Mon]</label><br />
                                    <label for='chkDayTues'>
                                        <input type='checkbox' name='chkDay' id='chkDayTues' value='TUES' [@CheckedTues] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Tues]</label><br />
                                    <label for='chkDayWed'>
                                        <input type='checkbox' name='chkDay' id='chkDayWed' value='WED' [@CheckedWed] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Wed]</label><br />
                                    <label for='chkDayThurs'>
                                        <input type='checkbox' name='chkDay' id='chkDayThurs' value='THURS' [@CheckedThurs] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Thurs]</label><br />
                                    <label for='chkDayFri'>
                                        <input type='checkbox' name='chkDay' id='chkDayFri' value='FRI' [@CheckedFri] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Fri]</label><br />
                                    <label for='chkDaySat'>
                                        <input type='checkbox' name='chkDay' id='chkDaySat' value='SAT' [@CheckedSat] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Sat]</label><br />
                                    <label for='chkDaySun'>
                                        <input type='checkbox' name='chkDay' id='chkDaySun' value='SUN' [@CheckedSun] class='dg-depends' data-dg-dependson='optRecurrenceWeekly' />[@Sun]</label><br />
                                </td>
                            </tr>
                        </table>
                    </div>
                </td>
            </tr>
        </table>
    </fieldset>
    <fieldset class='dg-section-divider dg-depends' id='divRecurrenceRange' data-dg-dependson='optRecurrenceNone' data-dg-dependsinverse='true' >
        <legend>[@RangeOfRecurrence]</legend>
        <table role='presentation' class='dg-layouttable dg-table-topalign'>
            <tr>
                <td>
                    <label for='dtpStart'>[@StartRecurrence]</label>
                </td>
                <td>
                        <input type='date' name='dtpStart' id='dtpStart' value='[@StartDate]' class='dg-control dg-datebox' data-dg-controltype='date' /><br />
                </td>
                </tr><tr>
                <td>
                    <label>[@EndRecurrence]</label>
                </td>                
                <td>
                    <table role='presentation' class='dg-layouttable dg-table-topalign'>
                    <tr><td colspan='2'>
                        <label for='optRecurrenceEndNone'><input type='radio' name='optRecurrenceEnd' id='optRecurrenceEndNone' value='NOEND' [@CheckedNoEnd] />[@NoEndDate]</label>
                    </td></tr>
                    <tr><td>
                        <label for='optRecurrenceEndAfter'><input type='radio' name='optRecurrenceEnd' id='optRecurrenceEndAfter' value='ENDAFTER' [@CheckedEndAfter] />[@EndAfter]</label>
                    </td><td>
                        <input type='number' name='calcExeMax' id='calcExeMax' value='[@ExeMax]' class='dg-control dg-depends' data-dg-controltype='calc' data-dg-typedata='INTEGER' data-dg-dependson='optRecurrenceEndAfter' />&nbsp;<label>[@Occurrences]</label>
                    </td></tr>
                    <tr><td>
                        <label for='optRecurrenceEndBy'><input type='radio' name='optRecurrenceEnd' id='optRecurrenceEndBy' value='ENDBY' [@CheckedEndBy] />[@EndBy]</label>
                    </td><td>
                        <input type='date' name='dtpEnd' id='dtpEnd' value='[@EndByDate]' class='dg-control dg-datebox dg-depends' data-dg-controltype='date' data-dg-dependson='optRecurrenceEndBy' />
                    </td></tr>
                    </table>
                    
                </td>
            </tr>
        </table>
    </fieldset>
    </div>
"
);
            string[] occurrence = Strings.MessageStringSplit(pTask.TaskObject.LocalizeMessage("EndAfterXOccurrences"));

            sbCurrentSection.SetElementValue("[@NoEndDate]", pTask.TaskObject.Localize("NoEnd", Ops.Require));
            sbCurrentSection.SetElementValue("[@EndAfter]", occurrence[0]);
            sbCurrentSection.SetElementValue("[@Occurrences]", occurrence.Length > 1 ? occurrence[1] : "");
            sbCurrentSection.SetElementValue("[@EndBy]", pTask.TaskObject.Localize("EndBy", Ops.Require));
            sbCurrentSection.SetElementValue("[@StartRecurrence]", pTask.TaskObject.Localize("StartRecurrence", Ops.Require));
            sbCurrentSection.SetElementValue("[@EndRecurrence]", pTask.TaskObject.Localize("EndRecurrence", Ops.Require));
            sbCurrentSection.SetElementValue("[@RangeOfRecurrence]", pTask.TaskObject.Localize("RangeOfRecurrence", Ops.Require));

            sbCurrentSection.SetElementValue("[@Mon]", pTask.TaskObject.Localize("DaysOfWeek_1", Ops.Require));
            sbCurrentSection.SetElementValue("[@Tues]", pTask.TaskObject.Localize("DaysOfWeek_2", Ops.Require));
            sbCurrentSection.SetElementValue("[@Wed]", pTask.TaskObject.Localize("DaysOfWeek_3", Ops.Require));
            sbCurrentSection.SetElementValue("[@Thurs]", pTask.TaskObject.Localize("DaysOfWeek_4", Ops.Require));
            sbCurrentSection.SetElementValue("[@Fri]", pTask.TaskObject.Localize("DaysOfWeek_5", Ops.Require));
            sbCurrentSection.SetElementValue("[@Sat]", pTask.TaskObject.Localize("DaysOfWeek_6", Ops.Require));
            sbCurrentSection.SetElementValue("[@Sun]", pTask.TaskObject.Localize("DaysOfWeek_0", Ops.Require));
            sbCurrentSection.SetElementValue("[@Hourly]", pTask.TaskObject.Localize("recurHourly", Ops.Require));
            sbCurrentSection.SetElementValue("[@Daily]", pTask.TaskObject.Localize("recurDaily", Ops.Require));
            sbCurrentSection.SetElementValue("[@Weekly]", pTask.TaskObject.Localize("recurWeekly", Ops.Require));
            sbCurrentSection.SetElementValue("[@Monthly]", pTask.TaskObject.Localize("recurMonthly", Ops.Require));
            sbCurrentSection.SetElementValue("[@LastDayOfMonth]", pTask.TaskObject.Localize("recurLastDayOfMonth", Ops.Require));
            sbCurrentSection.SetElementValue("[@NoRecurrence]", pTask.TaskObject.Localize("recurNone", Ops.Require));
            sbCurrentSection.SetElementValue("[@RunOn]", pTask.TaskObject.Localize("RunOn", Ops.Require));
            sbCurrentSection.SetElementValue("[@RecurrencePattern]", pTask.TaskObject.Localize("RecurrencePattern", Ops.Require));

            //From task load-stuff

            sbCurrentSection.SetAttributeValue("[@CheckedHourly]", pTask.Hours > 0 ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedDaily]", pTask.Days > 0 ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedWeekly]", pTask.Weeks > 0 ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedMonthly]", pTask.Months > 0 ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedLastDayOfMonth]", pTask.LastDayOfMonth > 0 ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedNone]", pTask.NoRecurrence ? "checked" : "");

            if (pTask.Weeks > 0) {
                sbCurrentSection.SetAttributeValue("[@DaysVis]", "visible");

                sbCurrentSection.SetAttributeValue("[@CheckedMon]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Mon) ? "checked" : "");
                sbCurrentSection.SetAttributeValue("[@CheckedTues]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Tues) ? "checked" : "");
                sbCurrentSection.SetAttributeValue("[@CheckedWed]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Wed) ? "checked" : "");
                sbCurrentSection.SetAttributeValue("[@CheckedThurs]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Thurs) ? "checked" : "");
                sbCurrentSection.SetAttributeValue("[@CheckedFri]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Fri) ? "checked" : "");
                sbCurrentSection.SetAttributeValue("[@CheckedSat]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Sat) ? "checked" : "");
                sbCurrentSection.SetAttributeValue("[@CheckedSun]", pTask.isDaySelected(CoVWTask.DaysOfWeek.Sun) ? "checked" : "");
            } else {
                sbCurrentSection.SetAttributeValue("[@DaysVis]", "hidden");

                sbCurrentSection.SetAttributeValue("[@CheckedMon]", "");
                sbCurrentSection.SetAttributeValue("[@CheckedTues]", "");
                sbCurrentSection.SetAttributeValue("[@CheckedWed]", "");
                sbCurrentSection.SetAttributeValue("[@CheckedThurs]", "");
                sbCurrentSection.SetAttributeValue("[@CheckedFri]", "");
                sbCurrentSection.SetAttributeValue("[@CheckedSat]", "");
                sbCurrentSection.SetAttributeValue("[@CheckedSun]", "");
            }

            sbCurrentSection.SetAttributeValue("[@StartDate]", helper.CoalesceDates(pTask.StartDate, General.GetServerDate()));
            sbCurrentSection.SetAttributeValue("[@EndByDate]", helper.CoalesceDates(pTask.EndDate, General.GetServerDate()));

            sbCurrentSection.SetAttributeValue("[@CheckedNoEnd]", pTask.NoEnd ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedEndAfter]", pTask.ExeMax > 0 ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@CheckedEndBy]", pTask.ExeMax <= 0 && !Basic.IsDateNull(pTask.EndDate) ? "checked" : "");
            sbCurrentSection.SetAttributeValue("[@ExeMax]", pTask.ExeMax.ToString());
        }

        private void PopulateTaskSchedule(object oTask) {

            CoVWTask pTask = oTask as CoVWTask;

            //Local variables to convert to store in the task
            DateTime dtStart = Consts.SQLSERVER_MIN_DATE;
            DateTime dtEnd_1 = Basic.DateNull;
            int iExeMax = 0;
            int iDays = 0;
            int iWeeks = 0;
            int iMonths = 0;
            int iHours = 0;
            int iMinutes = 0;
            int iSeconds = 0;
            int iBfDaysOfWeek = 0;
            int iLastDayOfMonthWeeks = 0;



            //Convert current local values over
            DateTime.TryParse(Request.Form["dtpStart"], out dtStart);
            dtStart = Basic.IsDateNull(dtStart) ? DateTime.Now.Date : dtStart;

            if (Request.Form["dtpStart"] != null) {
                //Now reconcile values between task and the resulting locals
                if (DateUtils.DateTruncate(pTask.StartDate, DateUtils.DatePart.Day) != dtStart) {
                    pTask.StartDate = dtStart;
                } else if (pTask.TaskFrequency.ToLower() != Request.Form["optRecurrence"].ToLower()) {
                    //Reset the Next Date value
                    pTask.NextDate = dtStart;
                }
            }


            if (Request.Form["optRecurrence"] != "NONE") {
                switch (Request.Form["optRecurrence"]) {
                    case "HOURLY":
                        iHours = 1;
                        break;
                    case "DAILY":
                        iDays = 1;
                        break;
                    case "WEEKLY":
                        iWeeks = 1;

                        if (Request.Form["chkDay"] != null) {
                            if (Request.Form["chkDay"].Contains("MON")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Monday);
                            }
                            if (Request.Form["chkDay"].Contains("TUES")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Tuesday);
                            }
                            if (Request.Form["chkDay"].Contains("WED")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Wednesday);
                            }
                            if (Request.Form["chkDay"].Contains("THURS")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Thursday);
                            }
                            if (Request.Form["chkDay"].Contains("FRI")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Friday);
                            }
                            if (Request.Form["chkDay"].Contains("SAT")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Saturday);
                            }
                            if (Request.Form["chkDay"].Contains("SUN")) {
                                iBfDaysOfWeek += (int)Math.Pow(2, (int)DayOfWeek.Sunday);
                            }
                        }

                        if (iBfDaysOfWeek > 0) {
                            //Reset the Next Date value to the soonest date that fits weekly / days selected
                            if (pTask.bfDaysOfWeek != iBfDaysOfWeek) {
                                DateTime next = dtStart;
                                while (!pTask.isDaySelected((CoVWTask.DaysOfWeek)next.DayOfWeek, iBfDaysOfWeek)) {
                                    next = next.AddDays(1);
                                }
                                pTask.NextDate = next;
                            }
                        } else {
                            throw new InformationalException(Strings.MessageStringGet(ME_NAME, "WeeklyScheduleRequiresDaySelection"));
                        }
                        break;
                    case "MONTHLY":
                        iMonths = 1;
                        break;
                    case "LASTDAYOFMONTH":
                        iLastDayOfMonthWeeks = 1;
                        pTask.NextDate = DateUtils.CalculateLastDayOfMonth(dtStart);
                        break;
                    case "NONE":
                        break;
                }

                if (Request.Form["optRecurrence"] != "NONE") {
                    switch (Request.Form["optRecurrenceEnd"]) {
                        case "ENDAFTER":
                            int.TryParse(Request.Form["calcExeMax_Value"], out iExeMax);

                            string tp = "";

                            if (iHours > 0)
                                tp = "h";
                            else if (iDays > 0)
                                tp = "d";
                            else if (iWeeks > 0)
                                tp = "ww";
                            else if (iMonths > 0)
                                tp = "m";
                            else if (iLastDayOfMonthWeeks > 0)
                                tp = "ldom";

                            if (!String.IsNullOrEmpty(tp)) {
                                //End by (# of True Calendar occurances)
                                dtEnd_1 = DateUtils.DateAdd(tp, iExeMax, dtStart);
                            } else {
                                dtEnd_1 = dtStart;
                            }
                            break;
                        case "ENDBY":
                            DateTime.TryParse(Request.Form["dtpEnd"], out dtEnd_1);
                            break;
                        default:
                            break;
                    }
                }
            } else {
                if (pTask.StartDate == Basic.DateNull) {
                    pTask.StartDate = Consts.SQLSERVER_MIN_DATE;
                }
                pTask.NextDate = Consts.SQLSERVER_MIN_DATE;
            }

            //FINALLY: Set the new Output Values
            pTask.ExeMax = iExeMax;
            pTask.Days = iDays;
            pTask.Weeks = iWeeks;
            pTask.Months = iMonths;
            pTask.Hours = iHours;
            pTask.Minutes = iMinutes;
            pTask.Seconds = iSeconds;
            pTask.bfDaysOfWeek = iBfDaysOfWeek;
            pTask.LastDayOfMonth = iLastDayOfMonthWeeks;
            pTask.EndDate = dtEnd_1;
        }

        public void PopulateTaskObject(object oTask) {
            CoVWTask pTask = oTask as CoVWTask;

            ConfigureTaskHelper helper = new ConfigureTaskHelper();
            string strRawParam;

            //Copy the information back from the UI
            string sSelVal = Request.Form["txtTaskName"];
            if (pTask.TaskName != sSelVal) {
                for (int i = 0; i < pTask.Settings.Count; i++) {
                    // Move any uploaded files along with the renamed task
                    if (pTask.Settings[i].Type == TaskUIParamTypes.File 
                    && !String.IsNullOrEmpty(pTask.Settings[i].ParamValueString)) {
                        EngineUtils.TaskFileMoveWithTask(pTask, sSelVal, pTask.Settings[i]);
                    }
                }
                pTask.TaskName = sSelVal;
            }

            pTask.AssignedEngine = Request.Form["selEngines"];
            pTask.AssignedUser = Request.Form["selUser"];
            pTask.Enabled = !String.IsNullOrEmpty(Request.Form["chkEnabled"]);

            //Schedule tab
            PopulateTaskSchedule(pTask);

            for (int i = 0; i < pTask.Settings.Count; i++) {
                CoVWTaskDetail cur = pTask.Settings[i];
                switch (cur.Type) {
                    case TaskUIParamTypes.Label:
                        break;

                    case TaskUIParamTypes.Fax:
                        strRawParam = Request.Form["optFax"];
                        if (strRawParam != null) {
                            FaxSoftwares fax = (FaxSoftwares)Enum.Parse(typeof(FaxSoftwares), strRawParam);

                            //Set Fax Pages
                            cur.ParamValueMultipleSet("FaxApplication", strRawParam);

                            if (fax == FaxSoftwares.WinFax) {
                                strRawParam = Request.Form["selWinFaxCovers"];
                                cur.ParamValueMultipleSet("CoverPage", strRawParam);
                            } else if (fax == FaxSoftwares.MSFax) {
                                strRawParam = Request.Form["selMSFaxCovers"];
                                cur.ParamValueMultipleSet("CoverPage", strRawParam);
                            } else
                                cur.ParamValueMultipleSet("CoverPage", "0"); //not set

                            //Set Winfax stuff
                            strRawParam = Request.Form["selWinFaxPrinter"];
                            cur.ParamValueMultipleSet("WinFax Printer", strRawParam);

                            strRawParam = Request.Form["txtVSIFileOutputPath"];
                            cur.ParamValueMultipleSet("VSIPath", strRawParam);

                            //Process Gold Fax stuff
                            strRawParam = Request.Form["txtGoldFaxKeywordFileExtension"];
                            //Validate input:
                            cur.ParamValueMultipleSet("GolfFaxExtension", global::TaskUtils.FieldValidation.GoldFaxExtensionValidate(strRawParam));


                            strRawParam = Request.Form["txtGoldFaxMonitoredFolder"];
                            cur.ParamValueMultipleSet("GoldFaxFMPath", strRawParam);

                            strRawParam = Request.Form["txtGoldFaxFileOutputPath"];
                            cur.ParamValueMultipleSet("GoldFaxOutputPath", strRawParam);
                        } else {
                            cur.ParamValueString = "";
                        }
                        break;

                    case TaskUIParamTypes.Daterange:
                        string _fromID = helper.GetParamKey(cur) + "From";
                        string _toID = helper.GetParamKey(cur) + "To";

                        strRawParam = Request.Form[_fromID];
                        cur.ParamValueMultipleSet("From", (DateTime)helper.ParamValueParseType(TaskUIParamTypes.Date, strRawParam));
                        strRawParam = Request.Form[_toID];
                        cur.ParamValueMultipleSet("To", (DateTime)helper.ParamValueParseType(TaskUIParamTypes.Date, strRawParam));
                        break;

                    case TaskUIParamTypes.Date:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueDateTime = (DateTime)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.TaskFilePath:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueString = (string)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.FilterList:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueString = (string)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Custom:
                        if (pTask.TaskObject is ITaskCustomize) {
                            ((ITaskCustomize)pTask.TaskObject).CaptureCustomParam(pTask, cur, helper, Request.Form);
                        } else {
                            throw new NotImplementedException("ITaskCustomize Not implemented; custom parameter type not supported.  Implement the interface to support this type.");
                        }
                        break;


                    case TaskUIParamTypes.File:
                        //The file content comes through Request.Files instead of the form values
                        HttpPostedFile postedFile = Request.Files[helper.GetParamKey(cur)];
                        if (postedFile != null) {
                            cur.UploadedFileHolder = postedFile;
                        }
                        break;

                    case TaskUIParamTypes.Radio:
                        strRawParam = Request.Form[cur.tag];
                        cur.ParamValueBool = strRawParam == cur.ParamName;
                        break;

                    case TaskUIParamTypes.YesNo:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueBool = (bool)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Currency:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueCurrency = (DG.DB.currency)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Double:
                    case TaskUIParamTypes.DoubleInt:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueDouble = (double)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Int:
                    case TaskUIParamTypes.Lookup:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueInt = (int)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Printer:
                    case TaskUIParamTypes.ComboBox:
                    case TaskUIParamTypes.MultipleChoiceList:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueString = (string)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Email:
                    case TaskUIParamTypes.Text:
                    case TaskUIParamTypes.MultiLineText:
                    case TaskUIParamTypes.Filename:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueString = (string)helper.ParamValueParseType(cur.Type, strRawParam);
                        break;

                    case TaskUIParamTypes.Password:
                        strRawParam = Request.Form[helper.GetParamKey(cur)];
                        cur.ParamValueString = helper.ParamValueParsePassword(strRawParam, cur.ParamValueString);
                        break;

                    default:
                        throw new NotSupportedException("Parameter type not supported.");
                }
            }
        }
    }
}
