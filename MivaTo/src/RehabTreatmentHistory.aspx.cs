/*
 * Lists a resident's rehabilitation treatments from the physician-orders data, behind the
 * admin-record viewing permission.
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
    public partial class RehabTreatmentHistory : OrderRelatedPage
    {
        protected override void OnLoad(EventArgs e)
        {
            // The permission check runs here, before any data is bound.
            base.OnLoad(e);
            //Set up our XML data sources
            XmlDataSourceHelper.SetDataSource(
                RehabTreatmentListData,
                ResidentID,
                Enums.DataType.PhysicianOrders);
        }

        protected override UserPermission PermissionRequired
        {
            get { return UserPermission.CanViewAdminRecord; }
        }
    }
}
