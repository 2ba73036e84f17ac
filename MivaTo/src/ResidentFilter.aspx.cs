using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;

namespace MivaTo
{
    public partial class ResidentFilter : BaseTalveViaWebPage
    {
        #region Event Handlers
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            XmlDataSourceHelper.SetDataSource(ResidentIndexList,
                null,
                MivaTo.Enums.DataType.ResidentIndex);
            // The unit list is rebuilt on every load so that ddlUnits has items before ApplyFilter
            // reads it.
            FilterUnitList();

            // Applying filter does not work when using PostBack button, 
            // according to:
            //    http://forums.asp.net/p/1355174/2982440.aspx#2982440
            // Use hidden field to store the current filter and apply 
            // filter during Load event.

            if (hdnCurrentLetter.Value == string.Empty)
            {
                // An empty hidden field means no filter has been applied yet, so all residents are
                // shown.
                ApplyFilter("All");
            }
            else
            {
                // On postback, the stored letter is reapplied so the grid keeps the current
                // filter.
                if (IsPostBack)
                    ApplyFilter(hdnCurrentLetter.Value);
            }
        }

        #endregion

        #region DropDownList Event Handlers
        protected void ddlUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyFilter(hdnCurrentLetter.Value);
        }
        #endregion

        #region Button Event Handlers
        protected void lnkButton_Click(object sender, EventArgs e)
        {
            // The letter comes from the button's visible text, so lnkButtonAll passes "All".
            string letter = (sender as LinkButton).Text.Trim();
            ApplyFilter(letter);
        }
        #endregion

        #region Other Methods

        private void FilterUnitList()
        {
            XmlDataSourceHelper.SetDataSource(UnitDataList,
                null,
                MivaTo.Enums.DataType.UnitList);

            // Limits the unit list to the units of the user named in the session.
            XmlDataSourceHelper.FilterUnitListByUser(UnitDataList, Session["UserName"].ToString());
        }

        private void SetHighlightedLetter()
        {
            // Upper-casing lets "All" match "ALL" and lets lowercase letters match the button
            // names.
            string currentLetter = hdnCurrentLetter.Value.ToUpper();
            // The first of LinkButtons is named lnkButtonA,
            // and the last is named lnkButtonZ

            for (Int32 n = 'A'; n <= 'Z'; n++)
            {
                string letter = ((char)n).ToString();
                LinkButton button =
                    TalveViaContentPlaceHolder.FindControl(string.Format("lnkButton{0}", letter))
                    as LinkButton;

                if (letter == currentLetter)
                {
                    button.ForeColor = Color.Red;
                }
                else
                {
                    button.ForeColor = ColorTranslator.FromHtml("#336699");
                }
            }

            if (currentLetter == "ALL")
            {
                lnkButtonAll.ForeColor = Color.Red;
            }
            else
            {
                lnkButtonAll.ForeColor = ColorTranslator.FromHtml("#336699");
            }

            // Refreshes the letters panel so the new highlight reaches the browser.
            updatePanelLetters.Update();
        }

        private void ApplyFilter(string letter)
        {
            
            string unit = ddlUnits.SelectedValue;

            // There might be a case where the DataSource of ddlUnits
            // is assigned during the OnLoad event, hence forcing
            // a DataBind() to force the call of SelectedIndexChanged
            // event which then calls the ApplyFilter method
            if (unit == string.Empty)
            {
                if (ddlUnits.Items.Count == 0)
                    ddlUnits.DataBind();
                // With no selection, the first unit is used; if the list is still empty, the unit
                // stays empty.
                if (ddlUnits.Items.Count > 0)
                    unit = ddlUnits.Items[0].Value;
            }

            // The comparison ignores case; a null letter filters by unit only.
            if (letter.ToUpper() != "ALL")
            {
                XmlDataSourceHelper.FilterResidentIndexByFirstLetterOfLastNameAndUnit(
                    ResidentIndexList, 
                    letter, 
                    XmlDataSourceHelper.GetUnitFilter(this, unit));
            }
            else
            {
                XmlDataSourceHelper.FilterResidentIndexByFirstLetterOfLastNameAndUnit(
                    ResidentIndexList,
                    null,
                    XmlDataSourceHelper.GetUnitFilter(this, unit));
            }
            // The grid is bound before Rows.Count is read for the no-records panel.
            grdResidentList.DataBind();
            
            // Hide the label indicating that no records were found to be displayed
            pnlNoRecordsFound.CssClass = (grdResidentList.Rows.Count > 0)
                    ? "hidden" : "shown";

            // Keep track of the most recent filter
            hdnCurrentLetter.Value = letter;

            // This runs after hdnCurrentLetter is updated, because it reads that field.
            SetHighlightedLetter();
        }
        #endregion
    }
}
