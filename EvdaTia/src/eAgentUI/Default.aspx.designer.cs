namespace EvdaTia.eAgentUI
{

	public partial class Default
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnNew;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnRun;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnDelete;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnRefresh;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnOptions;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnClose;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnSuspend;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnHelp;
	}
}
