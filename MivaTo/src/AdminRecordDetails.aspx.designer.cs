namespace MivaTo
{
    public partial class AdminRecordDetails
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;

        protected global::MivaTo.ResidentHeader ResidentHeader1;

        protected global::System.Web.UI.WebControls.XmlDataSource AdminHistoryData;

        protected global::System.Web.UI.WebControls.XmlDataSource AdminHistoryDataDetail;

        protected global::System.Web.UI.WebControls.GridView gridView;

        protected global::System.Web.UI.WebControls.DetailsView detailsView;
    }
}
