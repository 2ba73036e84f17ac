/*
 * Lists a resident's nursing instructions in a grid filtered by type from a drop-down. Both XML
 * sources load the same resident data, one for the grid and one for the type list. The chosen type
 * is kept in hdnCurrentType so each postback can reapply it in OnLoad before any event handler
 * runs. ApplyFilter does the filtering, binds the grid and updates that hidden value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Xml.XPath;

namespace MivaTo
{
    public partial class NursingInstructions : ResidentRelatedPage
    {
        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //Set up our XML data sources
            XmlDataSourceHelper.SetDataSource(
                NursingInstructionsData, 
                ResidentID, 
                Enums.DataType.NursingInstructions);
            XmlDataSourceHelper.SetDataSource(
                TypeListData,
                ResidentID,
                Enums.DataType.NursingInstructions);

            //Apply filter, on initial load it will have empty hdnCurrentType value
            if (hdnCurrentType.Value == string.Empty)
            {
                // On first load the hidden field is empty, so the grid shows all types and the
                // field becomes "All"; later postbacks take the branch below.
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
	        get { return UserPermission.CanViewNurseInstructions; }
        }

        protected string GetNursingInstructionsDetailUrl()
        {
            return string.Format(
                    "javascript:popUp('NursingInstructionsDetail.aspx?ResidentID={0}&NursingInstructionsID={1}', 750, 400)",
                    EncodeUrlParameter(Request.Params["ResidentID"]),
                    Eval("id"));
        }

        /// <summary>
        /// Returns a script expression: the detail page address with the encoded resident and the
        /// instruction id, joined with escape() of the question text.
        /// </summary>
        protected string GeneratePopUpURL()
        {
            string popUpTemplate = "'NursingInstructionsDetail.aspx?ResidentID={0}&NursingInstructionsID={1}&Description=' + escape('{2}')";
            return string.Format(
                popUpTemplate,
                EncodeUrlParameter(ResidentID),
                Eval("id"),
                EncodeScriptString(Eval("question")));
        }

        #region EventHandlers

        /// <summary>
        /// Runs after OnLoad has reapplied the previous type, so the grid is filtered and bound
        /// again with the new choice.
        /// </summary>
        protected void ddlNursingInstructionTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyFilter(ddlNursingInstructionTypes.SelectedValue);
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// "All" in any case clears the filter. An empty type selects the drop-down's first item,
        /// binding the list first if it has no items, and is then treated as ALL. If the list is
        /// still empty, the empty string goes on as the filter. The grid is rebound and the final
        /// type stored so the next postback repeats it.
        /// </summary>
        private void ApplyFilter(string type)
        {
            if (type.ToUpper() != "ALL")
            {
                if (type == string.Empty)
                {
                    if (ddlNursingInstructionTypes.Items.Count == 0)
                        ddlNursingInstructionTypes.DataBind();

                    if (ddlNursingInstructionTypes.Items.Count > 0)
                    {
                        ddlNursingInstructionTypes.SelectedIndex = 0;
                        type = "ALL";
                    }
                }
                
                if (type.ToUpper() != "ALL")
                    XmlDataSourceHelper.FilterNursingInstructionsByType(NursingInstructionsData, type);
                else
                    XmlDataSourceHelper.FilterNursingInstructionsByType(NursingInstructionsData, null);
            }
            else
            {
                XmlDataSourceHelper.FilterNursingInstructionsByType(NursingInstructionsData, null);
            }

            grdNursingInstructions.DataBind();
            hdnCurrentType.Value = type;
        }
        #endregion
    }
}
