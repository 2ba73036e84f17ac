namespace MivaTo
{
    public partial class RehabTreatmentDetails
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;

        protected global::MivaTo.ResidentHeader ResidentHeader1;

        protected global::System.Web.UI.WebControls.XmlDataSource RehabTreatmentData;

        protected global::System.Web.UI.WebControls.XmlDataSource RehabTreatmentDataDetail;

        protected global::System.Web.UI.WebControls.GridView gridView;

        protected global::System.Web.UI.WebControls.DetailsView detailsView;
    }
}
