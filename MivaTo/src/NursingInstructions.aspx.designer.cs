namespace MivaTo
{
    public partial class NursingInstructions
    {
        protected global::MivaTo.ResidentHeader ResidentHeader1;

        protected global::System.Web.UI.WebControls.XmlDataSource NursingInstructionsData;

        protected global::System.Web.UI.WebControls.XmlDataSource TypeListData;

        protected global::System.Web.UI.WebControls.Panel pnlMain;

        protected global::System.Web.UI.WebControls.DropDownList ddlNursingInstructionTypes;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.GridView grdNursingInstructions;

        protected global::System.Web.UI.WebControls.HiddenField hdnCurrentType;

        protected global::System.Web.UI.UpdateProgress UpdateProgressMain;

        protected global::ZenleZa.WebControls.UpdateProgressOverlayExtender UpdateProgressOverlayExtender1;
    }
}
