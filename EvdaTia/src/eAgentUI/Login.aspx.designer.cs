namespace EvdaTia.eAgentUI
{
    public partial class Login
    {
        protected System.Web.UI.HtmlControls.HtmlForm frmLogin;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblUserID;
        protected System.Web.UI.WebControls.TextBox txtUserID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblPassword;
        protected System.Web.UI.WebControls.TextBox txtPassword;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblServer;
        protected System.Web.UI.WebControls.DropDownList ddlServer;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblCompany;
        protected System.Web.UI.WebControls.TextBox txtCompany;
        protected System.Web.UI.WebControls.Button btnOk;
        protected System.Web.UI.WebControls.Literal litError;
        protected System.Web.UI.WebControls.Literal litInfo;
    }
}
