/*
 * Master page that shows the user's name and facility from session, and chooses the forms link
 * target by the user's permission flags.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MivaTo
{
    public partial class TalveVia : System.Web.UI.MasterPage
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Expects a Name object in session under UserFriendlyName, since its fields are read
            // without a check.
            DomainModel.Core.Common.Name name = Session["UserFriendlyName"] as DomainModel.Core.Common.Name;
            lblUserAndFacility.Text = string.Format(
                "{0} {1}, {2}", 
                name.FirstName, 
                name.LastName, 
                Session["FacilityName"]);

            lnkReports.DataBind();
            lnkDebug.Visible = false; //Disable Debug Console        
        }

        protected string GetFormsPostBackURL()
        {
            // Users lacking CanCreateForms are sent to UnauthorizedFunction.aspx instead of the
            // forms page.
            if (CheckUserPermission(UserPermission.CanCreateForms))
                return "Forms.aspx";
            else
                return "UnauthorizedFunction.aspx";
        }

        private bool CheckUserPermission(UserPermission permission)
        {
            // Unlike the page base class, this cast needs UserPermissions to already be in
            // session.
            UserPermission usersPermissions = (UserPermission)Session["UserPermissions"];
            return (usersPermissions & permission) == permission;
        }
    }
}
