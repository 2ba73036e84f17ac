namespace MivaTo
{
    public partial class TestContentForm
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.UpdateProgress UpdateProgressMain;
        protected global::ZenleZa.WebControls.UpdateProgressOverlayExtender UpdateProgressOverlayExtender1;
    }
}
