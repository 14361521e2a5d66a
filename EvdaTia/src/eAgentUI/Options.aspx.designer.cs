namespace EvdaTia.eAgentUI
{

	public partial class Options
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm frmOptions;
		protected global::System.Web.UI.HtmlControls.HtmlAnchor tabEmailSettings;
		protected global::System.Web.UI.HtmlControls.HtmlAnchor tabEngineSettings;
		protected global::System.Web.UI.HtmlControls.HtmlAnchor tabActivityLogSettings;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnEmailHelpText;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lgEmail;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSMTPServer;
		protected global::System.Web.UI.HtmlControls.HtmlInputText txtSMTPServer;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSMTPPort;
		protected global::System.Web.UI.HtmlControls.HtmlInputText calcSMTPPort;
		protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkSSL;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSSLText;
		protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkAuth;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblAuthText;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSMTPUserName;
		protected global::System.Web.UI.HtmlControls.HtmlInputText txtSMTPUserName;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSMTPPassword;
		protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtSMTPPassword;
		protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkSMTPSPA;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSMTPSPAText;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSenderAddress;
		protected global::System.Web.UI.HtmlControls.HtmlInputText txtSenderAddress;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton btnTest;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton btnOk;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnEngineHelpText;
		protected global::System.Web.UI.HtmlControls.HtmlInputButton btnCancel;
	}
}
