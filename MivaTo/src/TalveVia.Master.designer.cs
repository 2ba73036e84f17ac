namespace MivaTo
{
    public partial class TalveVia
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.LinkButton lnkResidents;

        protected global::System.Web.UI.WebControls.LinkButton lnkReports;

        protected global::System.Web.UI.WebControls.LinkButton lnkDebug;

        protected global::System.Web.UI.WebControls.Label lblUserAndFacility;

        protected global::System.Web.UI.WebControls.LinkButton lnkLogOut;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder TalveViaContent;
    }
}
