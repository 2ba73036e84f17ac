/*
 * Shows the DUR alerts for one order of a resident. On each load it binds DURAlertData to the
 * resident's physician-order data and then narrows it to the OrderID taken from the request
 * parameters. Viewing needs the CanViewOrders permission.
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
    public partial class DURDetail : ResidentRelatedPage
    {
        #region Event Handlers
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            XmlDataSourceHelper.SetDataSource(
                DURAlertData,
                ResidentID,
                MivaTo.Enums.DataType.PhysicianOrders);

            XmlDataSourceHelper.FilterDURAlertsByOrder(
                DURAlertData,
                Request.Params["OrderID"]);
        }
        protected override UserPermission PermissionRequired
        {
            get { return UserPermission.CanViewOrders; }
        }
        #endregion
    }
}
