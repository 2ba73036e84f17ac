namespace MivaTo
{
    public partial class RehabTreatmentHistory
    {
        protected global::System.Web.UI.WebControls.XmlDataSource RehabTreatmentListData;

        protected global::MivaTo.ResidentHeader ResidentHeader1;

        protected global::System.Web.UI.WebControls.Panel pnlMain;

        protected global::System.Web.UI.WebControls.GridView gridView;
    }
}
