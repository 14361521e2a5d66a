/*
 * Shows server information when the page loads, choosing what to reveal by whether the request
 * comes from the local machine.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DG.DB;
using DG.Data.Core;
using DG.Environment;
using DG.Resources;
using DG.UI;
using DG.EA.EARS;
using DG.Exceptions;
using DG.Utils.Net.JalviVio;
using DG;

namespace EvdaTia
{
    public partial class Default : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Localize();
        }

        private void Localize()
        {
            // Encoding happens first so the status text cannot be read as markup; only after that
            // are newlines swapped for <br/> tags, so those tags survive.
            if (this.Request.IsLocal)
                this.litInfo.Text = this.Server.HtmlEncode(DGService.ServerStatusInfo()).Replace("\n", "<br/>");
            else
                this.litInfo.Text = @"<!-- <ForeignRequest /> -->Server ready...";
        }
    }
}
