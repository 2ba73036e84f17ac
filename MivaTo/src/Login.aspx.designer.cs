namespace MivaTo
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.Image imgLogoMain;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.TextBox txtPassword;

        protected global::System.Web.UI.WebControls.LinkButton lnkLogin;

        protected global::System.Web.UI.WebControls.Label lblStatus;
    }
}
