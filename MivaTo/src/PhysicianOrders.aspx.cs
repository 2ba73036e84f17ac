/*
 * Lists a resident's physician orders in a grid filtered by order type, keeping the chosen type in
 * hdnCurrentType. OnLoad reapplies the stored type on each postback.
 * ddlOrderTypes_SelectedIndexChanged then applies a new selection, and ApplyFilter filters,
 * rebinds and records it. It also builds each row's DUR alert link.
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
    public partial class PhysicianOrders : OrderRelatedPage 
    {
        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //Set up our XML data sources
            XmlDataSourceHelper.SetDataSource(
                OrderListData,
                ResidentID,
                Enums.DataType.PhysicianOrders);
            XmlDataSourceHelper.SetDataSource(
                TypeListData,
                ResidentID,
                Enums.DataType.PhysicianOrders);

            //Apply filter, on initial load it will have empty 
            //hdnCurrentType.Value
            if (hdnCurrentType.Value == string.Empty)
            {
                ApplyFilter("All");
            }
            else if (IsPostBack) //During AJAX async postback
            {
                ApplyFilter(hdnCurrentType.Value);
            }
        }
        #endregion

        protected override UserPermission PermissionRequired
        {
            get { return UserPermission.CanViewOrders; }
        }
        
        /// <summary>
        /// No link is made when the alert is empty or starts with "NO" in any case, as in "None".
        /// Otherwise returns an anchor that calls popUp for DURDetail.aspx with this order, passing
        /// 700 and 330. It wraps an icon named from durSeverity, so a severity of High gives
        /// IconDurHigh.gif, with the alert text as alt text.
        /// </summary>
        protected string GenerateDurAlertAnchor()
        {
            string alertSeverity = Eval("alert").ToString();
            string anchorString = string.Empty;
                
            if (alertSeverity == string.Empty)
            {
                return string.Empty;
            }
            else if (alertSeverity.ToUpper().Substring(0, 2) == "NO")
            {
                return string.Empty;
            }
            else
            {
                anchorString = string.Format(
                            "<a href=\"javascript:popUp('DURDetail.aspx?ResidentID={0}&OrderID={1}', 700, 330)\">",
                            EncodeUrlParameter(Request.Params["ResidentID"]),
                            Eval("id").ToString());
                anchorString += string.Format(
                    "<img src=\"../Images/IconDur{0}.gif\" alt=\"{1}\" style=\"border:0px\"/></a>",
                    Eval("durSeverity").ToString(),
                    Eval("alert").ToString());

                return anchorString;
            }
        }

        #region EventHandlers

        /// <summary>
        /// OnLoad has already filtered by the previous type; this filters again with the new
        /// selection and rebinds.
        /// </summary>
        protected void ddlOrderTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyFilter(ddlOrderTypes.SelectedValue);
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// "All" in any case clears the filter. An empty type selects the drop-down's first item,
        /// binding the list first if it has no items, and is then treated as ALL. If the list is
        /// still empty, the empty string goes on as the filter. The grid is rebound and the final
        /// type stored for the next postback.
        /// </summary>
        private void ApplyFilter(string type)
        {
            if (type.ToUpper() != "ALL")
            {
                if (type == string.Empty)
                {
                    if (ddlOrderTypes.Items.Count == 0)
                        ddlOrderTypes.DataBind();

                    if (ddlOrderTypes.Items.Count > 0)
                    {
                        ddlOrderTypes.SelectedIndex = 0;
                        type = "ALL";
                    }
                }
                
                if (type.ToUpper() != "ALL")
                    XmlDataSourceHelper.FilterOrdersByType(OrderListData, type);
                else
                    XmlDataSourceHelper.FilterOrdersByType(OrderListData, null);
            }
            else
            {
                XmlDataSourceHelper.FilterOrdersByType(OrderListData, null);
            }

            grdViewOrders.DataBind();
            hdnCurrentType.Value = type;
        }
        #endregion
    }
}
