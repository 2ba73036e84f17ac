/*
 * Shows one order's administration history for a resident, as a grid of records plus a details
 * view for the record a user picks. OnLoad binds two XML sources to the same resident data. The
 * grid's source is narrowed to the order named by OriginatingOrderID, while the detail source is
 * filtered so it shows nothing until a row is chosen. The binding helpers compute each row's
 * status text, label class and command argument. gridView_RowCommand then uses that argument to
 * filter the detail source, show the details view and shade the chosen row.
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
    public partial class AdminRecordDetails : ResidentRelatedPage
    {
        #region Constants
        /// <summary>
        /// Column of the grid that holds the lnkButtonStatus link. Row lookup reads each row's cell
        /// at this index, so it must follow the markup's column order.
        /// </summary>
        private const int SELECT_COLUMN_INDEX = 3;
        private const int DOCUMENT_IMAGE_COLUMN_INDEX = 4;
        #endregion

        #region Overridden Methods

        protected override void OnLoad(EventArgs e)
        {
            // Runs the permission check first; a failed check redirects before any data source is
            // set up.
            base.OnLoad(e);
            //Set up our XML data sources
            XmlDataSourceHelper.SetDataSource(
                AdminHistoryDataDetail,
                ResidentID,
                Enums.DataType.AdminHistory);
            //need to set datasource twice because the filtering for the details view 
            //will return a single element instead of a list
            //also doing this to keep the details list sorted correctly
            XmlDataSourceHelper.SetDataSource(
                AdminHistoryData,
                ResidentID,
                Enums.DataType.AdminHistory);

            XmlDataSourceHelper.FilterAdminHistoryByOrder(
                AdminHistoryData,
                Request.Params["OriginatingOrderID"]);

            //This ensures the details view is blank even after a Postback
            XmlDataSourceHelper.FilterAdminHistoryByResident(
                AdminHistoryDataDetail,
                "-1"); 
        }
        #endregion

        protected override UserPermission PermissionRequired
        {
	        get { return UserPermission.CanViewAdminRecord; }
        }

        #region Helper Methods

        /// <summary>
        /// Builds the page heading from the Description and Schedule query values, HTML-encoding
        /// both. Only an empty Schedule gives "(No Schedule)"; a missing one is null, takes the
        /// first branch and renders as "Description ()".
        /// </summary>
        protected string GetDescription()
        {
            string schedule = Request.Params["Schedule"];
            if (schedule != string.Empty)
            {
                return string.Format(
                    "{0} ({1})",
                    HttpUtility.HtmlEncode(Request.Params["Description"]),
                    HttpUtility.HtmlEncode(schedule));
            }
            else
            {
                return string.Format(
                    "{0} (No Schedule)",
                    HttpUtility.HtmlEncode(Request.Params["Description"]));
            }
        }

        /// <summary>
        /// True only for records documented as Standard or Correction, compared without regard to
        /// case; this is the same test GetDetailsClickCommandArg uses to return a non-empty
        /// argument.
        /// </summary>
        protected bool GetAdminStatusButtonVisible()
        {
            string status = Eval("administrationStatus").ToString().ToUpper();
            return (status == "STANDARD" || status == "CORRECTION");
        }

        /// <summary>
        /// Any status other than NOT DOCUMENTED is returned unchanged; otherwise the record's
        /// window is compared with the current time. PRN items are "Past Due" once their window end
        /// has passed and blank before that. For scheduled items with a window from 08:00 to 10:00,
        /// a time of 09:00 gives "Due", 11:00 gives "Past Due" and 07:00 gives "Due In Future".
        /// With no end, any time after the start gives "Due".
        /// </summary>
        protected string GetAdminStatusText()
        {
            string administrationStatus = Eval("administrationStatus").ToString();
            string type = Eval("type").ToString();
            if (administrationStatus.ToUpper() == "NOT DOCUMENTED")
            {
                DateTime windowStartOn = Convert.ToDateTime(Eval("windowStartOn"));

                // windowEndOn stays null when the field is missing or empty, and the checks below
                // treat that as a window with no end.
                DateTime? windowEndOn = null;
                if (Eval("windowEndOn") != null
                    && Eval("windowEndOn").ToString() != string.Empty)
                {
                    windowEndOn = Convert.ToDateTime(Eval("windowEndOn"));
                }

                

                DateTime now = DateTime.Now;
                if (type == "PRN")
                {
                    if (windowEndOn.HasValue && windowEndOn.Value < now)
                    {
                        return "Past Due";
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else //All other types are scheduled components
                {
                    if (windowStartOn < now)
                    {
                        if (!windowEndOn.HasValue || windowEndOn.Value > now)
                        {
                            return "Due"; 
                        }

                    }

                    if (windowEndOn.HasValue && windowEndOn.Value < now)
                    {
                        return "Past Due";
                    }

                    return "Due In Future";
                }
            }
            else
            {
                return administrationStatus;
            }

        }

        /// <summary>
        /// Maps the computed status text to a CSS class. The match is case-sensitive, so a stored
        /// status returned as "STANDARD" falls to the empty default rather than "label".
        /// </summary>
        protected string GetAdminStatusCssClassForLabel()
        {
            string statusText = GetAdminStatusText();
            switch (statusText)
            {
                case "Due":
                case "Past Due":
                    return "labelAlert";
                case "Standard":
                case "Correction":
                    return "label";
                default:
                    return "";

            }
        }

        /// <summary>
        /// Returns the record id only for Standard or Correction records and an empty string for
        /// all others. gridView_RowCommand treats the empty argument as a request to hide the
        /// details view.
        /// </summary>
        protected string GetDetailsClickCommandArg()
        {
            string status = Eval("administrationStatus").ToString().ToUpper();
            if (status == "STANDARD" || status == "CORRECTION")
            {
                return Eval("id").ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region EventHandlers
        protected void gridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DetailsClick")
            {
                string historyID = e.CommandArgument.ToString();
                // An empty argument comes from a row that is not Standard or Correction, so the
                // details view is hidden instead of filtered.
                if (historyID == string.Empty)
                {
                    detailsView.Visible = false;
                }
                else
                {
                    XmlDataSourceHelper.FilterAdminHistoryDetail(
                        AdminHistoryDataDetail,
                        historyID);
                    detailsView.Visible = true;

                    HighlightTheAppropriateRow(historyID);
                }
            }
        }


        #endregion

        #region Highlight Row Methods
        /// <summary>
        /// Returns the first row whose lnkButtonStatus link carries the given command argument, or
        /// null when no row matches.
        /// </summary>
        private GridViewRow FindRowForAdminHistoryRecordID(string id)
        {
            foreach (GridViewRow row in gridView.Rows)
            {
                TableCell cell = row.Cells[SELECT_COLUMN_INDEX];
                LinkButton b = cell.FindControl("lnkButtonStatus") as LinkButton;
                if (b.CommandArgument == id)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Paints the matching row light gray and every other row white. When no row matches,
        /// selectedRow is null and all rows end up white.
        /// </summary>
        private void HighlightTheAppropriateRow(string id)
        {
            Style selectedStyle = new Style();
            selectedStyle.BackColor = System.Drawing.Color.LightGray;

            Style nonselectedStyle = new Style();
            nonselectedStyle.BackColor = System.Drawing.Color.White;

            GridViewRow selectedRow = FindRowForAdminHistoryRecordID(id);

            foreach (GridViewRow row in gridView.Rows)
            {
                if (row != selectedRow)
                {
                    row.ApplyStyle(nonselectedStyle);
                }
                else
                {
                    row.ApplyStyle(selectedStyle);
                }
            }
        }
        #endregion
    }
}
