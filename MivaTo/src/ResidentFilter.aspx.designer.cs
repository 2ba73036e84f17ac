namespace MivaTo
{
    public partial class ResidentFilter
    {
        protected global::System.Web.UI.WebControls.Panel pnlMain;
        protected global::System.Web.UI.WebControls.XmlDataSource UnitDataList;
        protected global::System.Web.UI.WebControls.XmlDataSource ResidentIndexList;
        protected global::System.Web.UI.UpdatePanel updatePanelLetters;
        protected global::System.Web.UI.WebControls.DropDownList ddlUnits;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonA;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonB;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonC;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonD;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonE;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonF;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonG;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonH;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonI;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonJ;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonK;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonL;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonM;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonN;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonO;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonP;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonQ;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonR;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonS;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonT;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonU;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonV;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonW;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonX;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonY;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonZ;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonAll;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Panel pnlNoRecordsFound;
        protected global::System.Web.UI.WebControls.Label lblNoRecordsFound;
        protected global::System.Web.UI.WebControls.GridView grdResidentList;
        protected global::System.Web.UI.WebControls.HiddenField hdnCurrentLetter;
        protected global::System.Web.UI.UpdateProgress UpdateProgressMain;
        protected global::ZenleZa.WebControls.UpdateProgressOverlayExtender UpdateProgressOverlayExtender1;
    }
}
