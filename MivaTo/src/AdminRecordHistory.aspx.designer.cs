namespace MivaTo
{
    public partial class AdminRecordHistory
    {
        protected global::System.Web.UI.WebControls.XmlDataSource AdminRecordListData;
        protected global::MivaTo.ResidentHeader ResidentHeader1;
        protected global::System.Web.UI.WebControls.Panel pnlMain;
        protected global::System.Web.UI.WebControls.DropDownList ddlAdminRecordTypes;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.GridView gridView;
        protected global::System.Web.UI.WebControls.HiddenField hdnCurrentType;
        protected global::System.Web.UI.UpdateProgress UpdateProgressMain;
        protected global::ZenleZa.WebControls.UpdateProgressOverlayExtender UpdateProgressOverlayExtender1;
    }
}
