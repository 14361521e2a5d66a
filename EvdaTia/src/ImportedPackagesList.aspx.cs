/*
 * Backs the page that lists imported system update packages. A first load sets the localized
 * labels and grid column headers and refreshes the package-list cache through DGService. The grid
 * then fetches its rows through async requests handled in OnAsyncAction. Those requests read or
 * change the shared package list in SharedResources.AppVersionList inside a using block, so the
 * resource is released after each pass. A delete refreshes the cache both before and after
 * removing files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using DG.Resources;
using DG.Utils.Net.JalviVio;
using DG.Utils.Threading;

namespace EvdaTia
{
    public class ImportedPackagesList : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Carries the localized column headers to client script as one '~:~'-separated string.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden colNames;

        protected Label lblInfo;

        protected Button  btnImport;
        protected Button  btnClose;

        /// <summary>
        /// Only the first request fills the UI; postbacks skip it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                LoadUI();
        }

        private void LoadUI()
        {
            Localize();

            // Refresh the cache for the web services based on the information from the proxys
            DGService.PackageListRefresh();
        }

        //--------------------------------------------------------------------------------------------
        // OnAsyncAction
        //--------------------------------------------------------------------------------------------
        protected override void OnAsyncAction(System.Collections.Specialized.NameValueCollection col)
        {
            // Requests are routed first by the control name in c, then by the action in async; any
            // other combination does nothing.
            switch (col["c"])
            {
                case "lstPackages":
                    switch (col["async"])
                    {
                        case "delete":
                            {
                                string version = col["p"];

                                // Only a version value containing an underscore is acted on; other
                                // values are ignored.
                                if(!string.IsNullOrEmpty(version) && version.Contains("_"))
                                {
                                    // need to get an updated list. 
                                    DGService.PackageListRefresh();
                                    // updated records whether any package folder was removed, and
                                    // is passed to the refresh after the loop.
                                    bool updated = false;
                                    using (QueuedResourceManager<List<SharedResources.PackageInfo>> lst = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
                                    {
                                        // Every entry whose ReleaseNumber equals the version has
                                        // its folder deleted recursively, if that folder exists.
                                        foreach (SharedResources.PackageInfo p in lst.Object)
                                        {
                                            if (p.ReleaseNumber == version)
                                            {
                                                if(Directory.Exists(p.FilePath))
                                                {
                                                    Directory.Delete(p.FilePath,true);
                                                    updated = true;
                                                }
                                            }
                                        }
                                    }
                                //send async updated so it knows to refresh!
                                DGService.PackageListRefresh(updated);
                                }
                                // The delete action writes no response of its own.
                                break;
                            }
                        case "load":
                            {
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    string res = "";
                                    using (QueuedResourceManager<List<SharedResources.PackageInfo>> lst = QueuedResourceManager<List<SharedResources.PackageInfo>>.Create(SharedResources.AppVersionList))
                                    {
                                        List<SharedResources.PackageInfo> glst = lst.Object;
                                        // app_avail turns true at the first Available or Installed
                                        // entry in list order; after that, any Available entry is
                                        // shown as New with no action. For example, [Available
                                        // 5_2, Available 5_3] gives 5_2 an Install action and 5_3
                                        // the status New, and [Installed 5_1, Available 5_2]
                                        // leaves 5_2 as New.
                                        bool app_avail = false;

                                        foreach (SharedResources.PackageInfo p in glst)
                                        {
                                            // Different actions for each status (available, installed, downloaded)
                                            string actionsstate = " ";
                                            switch (p.enmStatus)
                                            {
                                                // on disk
                                                case SharedResources.PackageInfo.PackageStatus.Downloaded:
                                                    // Downloaded packages get a localized Download
                                                    // action label.
                                                    p.Actions = Strings.StringGet(ME_NAME, "Download", DG.Resources.Ops.capitalize);
                                                    break;
                                                // available for download
                                                case SharedResources.PackageInfo.PackageStatus.Available:
                                                    // render next attempt to install not installed, to support older version installs
                                                    // and not throw us into a forever installing.
                                                    if (!app_avail)
                                                    {
                                                        p.Actions = Strings.StringGet(ME_NAME, "Install", DG.Resources.Ops.capitalize);
                                                        app_avail = true;
                                                    }
                                                    else
                                                    {
                                                        // This changes the status on the shared list's
                                                        // objects themselves, not only in the response.
                                                        p.enmStatus = SharedResources.PackageInfo.PackageStatus.New;
                                                    }
                                                    break;
                                                // installed (at which point we want to hide deploy icon
                                                // and show the check icon because the fact that the user would
                                                // be working with a currently running version implies that it is the
                                                // currently selected update for this environment
                                                case SharedResources.PackageInfo.PackageStatus.Installed:
                                                    app_avail = true;
                                                    // Installed, New and any other status get a
                                                    // single-space action string.
                                                    p.Actions = actionsstate;
                                                    break;
                                                case SharedResources.PackageInfo.PackageStatus.New:
                                                    p.Actions = actionsstate;
                                                    break;
                                                default:
                                                    p.Actions = actionsstate;
                                                    break;
                                            }
                                        }

                                        // Serializes only these five properties, in the same order
                                        // as the headers built in Localize.
                                        res = JSON.JSONResponse(glst, new string[] { "ReleaseNumber", "Description", "AppliesTo", "Status", "Actions" });
                                    }
                                    // Written after the using block, so the shared list is
                                    // released before the response ends the request.
                                    WriteJSONResponse(res);
                                }
                                break;
                            }
                    }
                    break;
            }
        }

        //--------------------------------------------------------------------------------------------
        // Localize
        //--------------------------------------------------------------------------------------------
        private void Localize()
        {
            this.Title			= Strings.StringGet(ME_NAME, "ImportedPackagesList");
            lblInfo.Text		= Strings.MessageStringGet( ME_NAME, "TheListShowsSystemUpdatePackagesYouHaveImported");
            btnImport.Text		= Strings.StringGet(ME_NAME, "Import", DG.Resources.Ops.capitalize);
            btnClose.Text		= Strings.StringGet(ME_NAME, "Close", DG.Resources.Ops.capitalize);

            string[] colsn = new string[]
            { 
                    Strings.StringGet(ME_NAME, "ReleaseNumber",	DG.Resources.Ops.capitalize),
					Strings.StringGet(ME_NAME, "Description",	DG.Resources.Ops.capitalize),
					Strings.StringGet(ME_NAME, "AppliesTo",		DG.Resources.Ops.capitalize),
					Strings.StringGet(ME_NAME, "Status",		DG.Resources.Ops.capitalize),
					Strings.StringGet(ME_NAME, "Actions",		DG.Resources.Ops.capitalize)
            };
            // The headers are joined with '~:~' so the client can split them back into the five
            // columns.
            colNames.Value = string.Join("~:~", colsn);

        }


    }
}
