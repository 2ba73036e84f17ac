namespace MivaTo
{
    public partial class PhysicianOrderDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmOrderData;
        protected global::System.Web.UI.WebControls.XmlDataSource OrderData;
        protected global::MivaTo.ResidentHeader ResidentHeader1;
        protected global::System.Web.UI.WebControls.DetailsView dvOrderData;
    }
}
