namespace EvdaTia.eAgentUI
{

	public partial class NewTask
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm frmNewTask;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnHelpText;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton btnOk;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton btnCancel;
	}
}
