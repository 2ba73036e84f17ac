/*
 * Lists a resident's administration records from the physician-order data, filtered by record
 * type. OnLoad binds the data source to the resident on every request and then reapplies the type
 * kept in a hidden field, because that field is what carries the chosen filter from one postback
 * to the next. Grid rows call GeneratePopUpURL while they bind to build a script expression that
 * opens a details page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MivaTo.Enums;

namespace MivaTo
{
    public partial class AdminRecordHistory : OrderRelatedPage
    {
        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            XmlDataSourceHelper.SetDataSource(
                AdminRecordListData, 
                ResidentID,
                MivaTo.Enums.DataType.PhysicianOrders);

            // Applying filter does not work when using PostBack button, 
            // according to:
            //    http://forums.asp.net/p/1355174/2982440.aspx#2982440
            // Use hidden field to store the current filter and apply 
            // filter during Load event.

            if (hdnCurrentType.Value == string.Empty)
            {
                // On the first request the hidden field is empty, so "All" is applied, and
                // ApplyFilter stores "All" in the field for later postbacks.
                ApplyFilter("All");
            }
            else 
            {
                // Only postbacks reapply the stored type. A new dropdown selection is applied
                // after Load by the change handler, which binds the grid a second time.
                if (IsPostBack)
                    ApplyFilter(hdnCurrentType.Value);
            }
        }

        protected override UserPermission PermissionRequired
        {
            get { return UserPermission.CanViewAdminRecord; }
        }

        #endregion

        #region DropDownList Event Handlers

        protected void ddlAdminRecordTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyFilter(ddlAdminRecordTypes.SelectedValue);
        }

        #endregion 

        #region Other methods

        /// <summary>
        /// Uses Eval, so it only works while a grid row is being bound. Example: "Rehabilitation
        /// Clarification" upper-cases to a listed value and gives "RehabTreatmentDetails";
        /// "Medication" gives "AdminRecordDetails".
        /// </summary>
        protected string GenerateDetailsPageLink()
        {
            string orderType = this.Eval("type").ToString();
            if (orderType.ToUpper() == "REHABILITATION CLARIFICATION" || orderType.ToUpper() == "REHABILITATION")
            {
                return "RehabTreatmentDetails";
            }
            else
            {
                return "AdminRecordDetails";
            }
        }

        /// <summary>
        /// The result is a JavaScript expression, not a finished URL: quoted pieces joined with
        /// escape() calls that run in the browser on the description and schedule.
        /// </summary>
        protected string GeneratePopUpURL()
        {
            string popUpTemplate =
                "'{0}.aspx?ResidentID={1}&OrderType={2}&OriginatingOrderID={3}&Description=' + escape('{4}') + '&Schedule=' + escape('{5}')";

            return string.Format(
                popUpTemplate,
                GenerateDetailsPageLink(),
                EncodeUrlParameter(ResidentID),
                EncodeUrlParameter(Eval("type").ToString()),
                Eval("originatingOrderID"),
                EncodeScriptString(Eval("description")),
                EncodeScriptString(Eval("schedule")));
        }

        /// <summary>
        /// Filter, bind and store run in this order, so the grid shows the new type and the next
        /// postback's OnLoad reapplies the same one.
        /// </summary>
        private void ApplyFilter(string type)
        {
            XmlDataSourceHelper.FilterAdminRecordsByType(AdminRecordListData, type);
            gridView.DataBind();
            hdnCurrentType.Value = type;
        }

        #endregion
    }
}
