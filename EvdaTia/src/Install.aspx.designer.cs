namespace EvdaTia
{
    public partial class Install
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Literal litInstall;
    }
}
