namespace MivaTo
{
    public partial class PhysicianOrders
    {
        protected global::MivaTo.ResidentHeader ResidentHeader1;

        protected global::System.Web.UI.WebControls.Panel pnlMain;

        protected global::System.Web.UI.WebControls.XmlDataSource OrderListData;

        protected global::System.Web.UI.WebControls.XmlDataSource TypeListData;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrderTypes;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.GridView grdViewOrders;

        protected global::System.Web.UI.WebControls.HiddenField hdnCurrentType;

        protected global::System.Web.UI.UpdateProgress UpdateProgressMain;

        protected global::ZenleZa.WebControls.UpdateProgressOverlayExtender UpdateProgressOverlayExtender1;
    }
}
