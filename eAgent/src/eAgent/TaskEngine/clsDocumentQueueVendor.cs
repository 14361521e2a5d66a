/*
 * Task type that sends vendor documents through the document queue by delegating execution and
 * save handling to clsDocumentQueue. PostLoadParams maps a legacy bit-flag DocTypes value onto the
 * PurchaseOrder boolean setting. RenderCustomParam draws one radio button for each send method
 * (Print, Email, Fax, Export). It also emits a script that shows the settings tab matching the
 * chosen method, hides the others, and enables or disables the Subject, Message, eInfoURL and
 * eInfoUsersOnly controls. CaptureCustomParam reads the checked radio's value back from the posted
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Environment;
using DG.Utils.Obsolete;
using DG.DB;
using DG.Utils;
using DG.Utils.Validation;
using System.Collections.Specialized;
using static eAgent.TaskEngine.HtmlUtils;
using eAgent.AgentInterfaceLib;

namespace eAgent.TaskEngine
{
    public class clsDocumentQueueVendor : TaskBaseCustom
    {
        private const string ME_NAME = "clsDocumentQueueVendor";
        private string _sTaskTypeName = "[Auto send vendor documents]";
        private string _sTaskCategoryName = "DecreasingCosts";

        public clsDocumentQueueVendor()
        {
            Localize();
        }

        private void Localize()
        {
            // Both fields are replaced from string resources when the object is constructed.
            _sTaskTypeName = DG.Resources.Strings.StringGet(ME_NAME, ME_NAME);
            _sTaskCategoryName = DG.Resources.Strings.StringGet(ME_NAME, _sTaskCategoryName);
        }

        public override string TaskTypeName {
            get {
                return _sTaskTypeName;
            }
        }

        public override string TaskCategoryName {
            get {
                return _sTaskCategoryName;
            }
        }

        public override void OnExecute(CoVWTask task)
        {
            clsDocumentQueue _DocQ = new clsDocumentQueue();
            // All execution is delegated, with a new clsDocumentQueue created on each run.
            _DocQ.OnExecuteByBaseType(task, 2);

        }

        public override bool PostLoadParams(CoVWTask task) {
            // Any exception during the conversion is swallowed and the method still returns true,
            // so loading never fails here.
            try {
                if (task.Settings.ParamExists("DocTypes")) {
                    int iOldDocTypes = task.Settings["DocTypes"].ParamValueInt;
                    // Tests the PurchaseOrder bit in the old DocTypes value: any nonzero result of
                    // the AND sets the setting named after the enum member to true, otherwise
                    // false. That setting must already exist under the enum's name.
                    task.Settings[TaskConsts.DOCQ_TYPE_BF.PurchaseOrder.ToString()].ParamValueBool = (iOldDocTypes & ((int)TaskConsts.DOCQ_TYPE_BF.PurchaseOrder)) > 0;
                }
            } catch { }

            return true;
        }

        public override bool PreSaveParams(CoVWTask task)
        {
            // Save-time handling is shared with the general document queue task through a fresh
            // instance.
            return new clsDocumentQueue().PreSaveParams(task);
        }

        public override int RenderCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, HtmlUtils.HTMLFragment fragHTML, System.Text.StringBuilder sbScript)
        {
            fragHTML.Append("<label id='[@LblID]' class='dg-label' >").AppendElementValue(param.Display).Append("</label>");

            // Each entry is "key=value". The key supplies the ID suffix, the localized label and
            // the dictionary key, and the value is written to the radio and compared with the
            // saved setting. The script below looks up all four keys, so removing one makes the
            // later dctMethodIds lookup throw.
            string[] sMethods = {
                 "Print=Print"
                ,"Email=Email"
                ,"Fax=Fax"
                ,"Export=Export"
            };

            // All radios share this name, so the browser lets only one be checked and posts only
            // its value.
            string sParamID1 = helper.GetParamKey(param);
            string sName = sParamID1;
            Dictionary<string, string> dctMethodIds = new Dictionary<string, string>();

            foreach (string sMethod in sMethods) {
                string[] sMethArr = sMethod.Split('=');
                // If the saved value matches no method, no radio is checked and none of the
                // script's branches runs.
                string sChecked = param.ParamValueString == sMethArr[1] ? "checked" : "";
                // For a param key "k", the Email radio gets ID "k_Email" and its label ID
                // "lbl_k_Email".
                string sParamID = sParamID1 + "_" + sMethArr[0];
                string sLabelID = "lbl_" + sParamID;
                string sLabel = task.TaskObject.Localize(sMethArr[0], DG.Resources.Ops.NOHTML);

                // Dictionary.Add throws on a repeated key, so method names must be unique.
                dctMethodIds.Add(sMethArr[0], sParamID);

                HtmlUtils.HTMLFragment frag = new HtmlUtils.HTMLFragment("<input type='radio' name='[@NAME]' id='[@ID]' value='[@Value]' class='SendMethod dg-radio [@DependsClass]' [@DependsOn] [@DependsInverse] [@Checked] />")
                    .SetAttributeValue("[@Checked]", sChecked)
                    .SetAttributeValue("[@NAME]", sName)
                    .SetAttributeValue("[@ID]", sParamID)
                    .SetAttributeValue("[@Value]", sMethArr[1]);
                HtmlUtils.HTMLFragment fragLabel = new HtmlUtils.HTMLFragment("<label for='[@ID]' id='[@LblID]' class='dg-label dg-label-checkbox'>[@CTRL] [@Label]</label>")
                    .SetAttributeValue("[@ID]", sParamID)
                    .SetAttributeValue("[@LBLID]", sLabelID)
                    .SetElementValue("[@Label]", sLabel)
                    .SetElementHtml("[@CTRL]", frag);

                // The radio sits inside its label through the [@CTRL] slot, so clicking the text
                // also selects the radio.
                fragHTML.Append(fragLabel.ToString());

            }

            // script
            Dictionary<string, string> dctDepends = new Dictionary<string, string>();
            // Holds the client IDs of the controls the script enables or disables. Each setting
            // named here must exist in the task.
            dctDepends.Add("Subject", helper.GetParamKey(task.Settings["Subject"]));
            dctDepends.Add("Message", helper.GetParamKey(task.Settings["Message"]));
            dctDepends.Add("eInfoURL", helper.GetParamKey(task.Settings["eInfoURL"]));
            dctDepends.Add("eInfoUsersOnly", helper.GetParamKey(task.Settings["eInfoUsersOnly"]));

            // Print, Email and Fax each hide the other two tabs, OR together the hide calls'
            // return values, and pass the result as the third argument when showing their own tab.
            // Export hides all three tabs. The registered post-init function rebinds the handler
            // to every .SendMethod click and also runs it once at startup, so the page opens in a
            // state that matches the saved choice.
            sbScript.Append(@"
function _setSendMethodState(){
    var bSelected = false;
    if( $('#[@optPrint]').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), true, bSelected);

        $('#[@Subject]').prop('disabled', true);
        $('#[@Message]').prop('disabled', true);
        $('#[@eInfoURL]').prop('disabled', true);
        $('#[@eInfoUsersOnly]').prop('disabled', true);

    } else if( $('#[@optEmail]').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), true, bSelected);

        $('#[@Subject]').prop('disabled', false);
        $('#[@Message]').prop('disabled', false);
        $('#[@eInfoURL]').prop('disabled', false);
        $('#[@eInfoUsersOnly]').prop('disabled', false);

    } else if( $('#[@optFax]').prop('checked') ){
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), false) || bSelected;
        bSelected = DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false) || bSelected;
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), true, bSelected);

        $('#[@Subject]').prop('disabled', false);
        $('#[@Message]').prop('disabled', false);
        $('#[@eInfoURL]').prop('disabled', true);
        $('#[@eInfoUsersOnly]').prop('disabled', true);

    } else if( $('#[@optExport]').prop('checked') ){
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextPrintTab]'), false);
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextEmailTab]'), false);
        DG.page.tabSetVisible(DG.page.tabFindByTitle('[@TextFaxTab]'), false);

        $('#[@Subject]').prop('disabled', true);
        $('#[@Message]').prop('disabled', true);
        $('#[@eInfoURL]').prop('disabled', true);
        $('#[@eInfoUsersOnly]').prop('disabled', true);
    }    
}
DG.page.registerPostInitFunction('PostInitSendMethod', function(){
    $('.SendMethod').on('click', function(){
        _setSendMethodState();
    });
    _setSendMethodState();
});
");
            // Replace works on the whole StringBuilder, so these tokens are substituted anywhere
            // in sbScript, including script appended before this call.
            sbScript
                .Replace("[@optPrint]", dctMethodIds["Print"])
                .Replace("[@optEmail]", dctMethodIds["Email"])
                .Replace("[@optFax]", dctMethodIds["Fax"])
                .Replace("[@optExport]", dctMethodIds["Export"]);

            // The script finds tabs by title, so these localized strings must match the displayed
            // tab titles. They are filtered for use inside single-quoted JavaScript strings.
            sbScript
                .Replace("[@TextPrintTab]", HtmlUtils.FilterJavascriptValue(task.TaskObject.Localize("PrintSettings", DG.Resources.Ops.NOHTML), "'"))
                .Replace("[@TextEmailTab]", HtmlUtils.FilterJavascriptValue(task.TaskObject.Localize("EmailSettings", DG.Resources.Ops.NOHTML), "'"))
                .Replace("[@TextFaxTab]", HtmlUtils.FilterJavascriptValue(task.TaskObject.Localize("FaxSettings", DG.Resources.Ops.NOHTML), "'"));
            sbScript
                .Replace("[@Subject]", dctDepends["Subject"])
                .Replace("[@Message]", dctDepends["Message"])
                .Replace("[@eInfoURL]", dctDepends["eInfoURL"])
                .Replace("[@eInfoUsersOnly]", dctDepends["eInfoUsersOnly"]);

            return (int)HTMLRENDER.BASEDEF;
        }

        public override void CaptureCustomParam(CoVWTask task, CoVWTaskDetail param, IParamHelper helper, NameValueCollection Form)
        {
            // The form posts the value of the checked radio under the shared name, for example
            // "Fax", and that value becomes the stored setting.
            param.ParamValueString = helper.ParamValueParseString(Form[helper.GetParamKey(param)]);
        }
    }
}
