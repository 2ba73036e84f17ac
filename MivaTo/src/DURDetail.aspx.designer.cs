namespace MivaTo
{
    public partial class DURDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::MivaTo.ResidentHeader ResidentHeader1;
        protected global::System.Web.UI.WebControls.XmlDataSource DURAlertData;
        protected global::System.Web.UI.WebControls.FormView frmViewMedication;
        protected global::System.Web.UI.WebControls.GridView grdViewDURAlerts;
    }
}
