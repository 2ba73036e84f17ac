namespace MivaTo
{
    public partial class ResidentHeader
    {
        protected global::System.Web.UI.WebControls.XmlDataSource ResidentData;
        protected global::System.Web.UI.WebControls.FormView frmView;
    }
}
