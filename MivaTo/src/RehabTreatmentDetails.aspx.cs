/*
 * Shows the treatment history for one rehabilitation order: a grid of sessions and a details view
 * for a chosen one. Each row's command argument packs the record id and whether it was a
 * no-therapy session. On DetailsClick, gridView_RowCommand unpacks it, filters the detail source
 * to that record, sets which detail fields show, reveals the view and shades the row. Field
 * visibility comes from two small state classes read by reflection. Row shading finds rows by
 * unpacking the same argument from each row's button.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MivaTo
{
    public partial class RehabTreatmentDetails : OrderRelatedPage
    {
        #region Constants
        /// <summary>
        /// Column of the grid holding the lnkButtonDetails image button; it must match the markup's
        /// column order.
        /// </summary>
        private const int SELECT_COLUMN_INDEX = 5;
        #endregion

        /// <summary>
        /// Handles the Load event of the Page control.
        /// 
        /// It sets up the appropriate XML data sources for the resident,
        /// performs initial filtering of the XML page data sources, and it
        /// initializes the state for the details view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //Set up our XML data sources
            XmlDataSourceHelper.SetDataSource(
                RehabTreatmentData,
                ResidentID,
                Enums.DataType.RehabTreatmentHistory);
            // The detail source gets the whole history here and is narrowed to one record only
            // when a row is clicked.
            XmlDataSourceHelper.SetDataSource(
                RehabTreatmentDataDetail,
                ResidentID,
                Enums.DataType.RehabTreatmentHistory);

            //Filter on the RehabOrderID, passed as the OriginatingOrderID
            XmlDataSourceHelper.FilterRehabTreatmentHistoryByOrder(
                RehabTreatmentData, 
                Request.Params["OriginatingOrderID"]);
        }

        protected override UserPermission PermissionRequired
        {
            get { return UserPermission.CanViewOrders; }
        }

        #region Helper Methods
        /// <summary>
        /// HTML-encodes the Description query value for the heading; a missing value gives null,
        /// which renders as nothing.
        /// </summary>
        protected string GetDescription()
        {
            return HttpUtility.HtmlEncode(Request.Params["Description"]);
        }

        protected string GetDetailsClickCommandArg()
        {
            return Eval("id").ToString();
        }

        /// <summary>
        /// Joins the formatted date with the session value in parentheses, as in "date (session)".
        /// </summary>
        protected string GetFormattedDateAndSession()
        {
            return string.Format(
                "{0} ({1})",
                GetFormattedDate(),
                Eval("session"));
        }

        /// <summary>
        /// Packs the id and a no-therapy flag into one string. The flag is true when the treatment
        /// reads "NO THERAPY" in any case, so id 17 with treatment "No Therapy" gives "17,True".
        /// </summary>
        protected object GetCommandArgument()
        {
            return new CommandArgument(
                    Eval("id").ToString(),
                    Eval("treatment").ToString().ToUpper() == "NO THERAPY").ToString();
        }

        #endregion

        #region EventHandlers

        protected void gridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "DetailsClick")
            {
                // Parsing relies on the argument built by GetCommandArgument. The id must contain
                // no comma, since the first comma ends it.
                CommandArgument commandArgument = CommandArgument.FromString(e.CommandArgument.ToString());
                XmlDataSourceHelper.FilterRehabTreatmentHistory(
                    RehabTreatmentDataDetail,
                    commandArgument.ID);

                ConfigureDetailsUI(commandArgument.IsNoTherapy);
                detailsView.Visible = true;

                HighlightTheAppropriateRow(commandArgument.ID);
            }
        }

        #endregion

        #region Treatment Record Row Selection Highlighting Methods

        /// <summary>
        /// Returns the first row whose details button argument unpacks to the given id, or null
        /// when none does.
        /// </summary>
        private GridViewRow FindRowForRehabTreatmentRecordID(string id)
        {
            foreach (GridViewRow row in gridView.Rows)
            {
                TableCell cell = row.Cells[SELECT_COLUMN_INDEX];
                ImageButton btn = cell.FindControl("lnkButtonDetails") as ImageButton;
                CommandArgument recordInfo = CommandArgument.FromString(btn.CommandArgument);
                if (recordInfo.ID == id) 
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Paints the matching row light gray and every other row white. With no match, selectedRow
        /// is null and all rows end up white.
        /// </summary>
        private void HighlightTheAppropriateRow(string id)
        {
            Style selectedStyle = new Style();
            selectedStyle.BackColor = System.Drawing.Color.LightGray;

            Style nonselectedStyle = new Style();
            nonselectedStyle.BackColor = System.Drawing.Color.White;

            GridViewRow selectedRow = FindRowForRehabTreatmentRecordID(id);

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

        #region Details View Style/UI Methods
        /// <summary>
        /// Chooses the field set for a no-therapy record or for a regular treatment.
        /// </summary>
        private void ConfigureDetailsUI(bool isNoTherapy)
        {
            ApplyUIVisibility(isNoTherapy ? (UIVisibleState)new NoTherapyVisibleState() : new DefaultRehabTreatmentVisibleState());
        }

        /// <summary>
        /// Each public property of the state, inherited ones included, is matched to a DetailsView
        /// bound field whose DataField has the same name, ignoring case. That field's Visible is
        /// set to the property's value, and properties with no matching field are skipped. A
        /// property takes effect only while its name matches a DataField.
        /// </summary>
        private void ApplyUIVisibility(UIVisibleState visibleState)
        {
            System.Reflection.PropertyInfo[] properties = visibleState.GetType().GetProperties();
            DetailsView detailsView = (DetailsView)frmMain.FindControl("detailsView");
            foreach (System.Reflection.PropertyInfo propertyInfo in properties)
            {
                for (int i = 0; i < detailsView.Fields.Count; i++)
                {
                    if ((detailsView.Fields[i] as BoundField).DataField.ToLower() == propertyInfo.Name.ToLower())
                    {
                        detailsView.Fields[i].Visible =
                            (bool)propertyInfo.GetValue(visibleState, null);
                        break;
                    }
                }
            }
        }

        #region Private UI State Classes

        /// <summary>
        /// Therapist, TreatmentOn and Session are visible in every state; each subclass decides the
        /// other seven fields.
        /// </summary>
        private abstract class UIVisibleState
        {
            public bool Therapist
            {
                get { return true; }
            }

            public bool TreatmentOn
            {
                get { return true; }
            }

            public bool Session
            {
                get { return true; }
            }

            public abstract bool Discipline { get; }

            public abstract bool Procedure { get; }

            public abstract bool Modifiers { get; }

            public abstract bool EnteredOn { get; }

            public abstract bool Minutes { get; }

            public abstract bool Reason { get; }

            public abstract bool Comments { get; }
        }

        /// <summary>
        /// For a regular treatment, procedure, modifiers, minutes and entry time are shown, while
        /// discipline, reason and comments are hidden.
        /// </summary>
        private class DefaultRehabTreatmentVisibleState : UIVisibleState
        {
            public override bool Comments
            {
                get { return false; }
            }

            public override bool Discipline
            {
                get { return false; }
            }

            public override bool EnteredOn
            {
                get { return true; }
            }

            public override bool Minutes
            {
                get { return true; }
            }

            public override bool Modifiers
            {
                get { return true; }
            }

            public override bool Procedure
            {
                get { return true; }
            }

            public override bool Reason
            {
                get { return false; }
            }
        }

        /// <summary>
        /// For a no-therapy record, discipline, reason, comments and entry time are shown, while
        /// procedure, modifiers and minutes are hidden.
        /// </summary>
        private class NoTherapyVisibleState : UIVisibleState
        {
            public override bool Comments
            {
                get { return true; }
            }

            public override bool Discipline
            {
                get { return true; }
            }

            public override bool EnteredOn
            {
                get { return true; }
            }

            public override bool Minutes
            {
                get { return false; }
            }

            public override bool Modifiers
            {
                get { return false; }
            }

            public override bool Procedure
            {
                get { return false; }
            }

            public override bool Reason
            {
                get { return true; }
            }
        }
        #endregion
        #endregion

        #region Inner Class

        /// <summary>
        /// Carries the id and no-therapy flag through a row's command argument string. ToString
        /// writes the flag as True or False, which FromString reads back with Convert.ToBoolean.
        /// </summary>
        private class CommandArgument
        {
            private string m_id;
            private bool m_isNoTherapy;

            public CommandArgument(string id, bool isNoTherapy)
            {
                m_id = id;
                m_isNoTherapy = isNoTherapy;
            }

            public string ID
            {
                get { return m_id; }
            }

            public bool IsNoTherapy
            {
                get { return m_isNoTherapy; }
            }

            public override string ToString()
            {
                return string.Format("{0},{1}", m_id, m_isNoTherapy);
            }

            /// <summary>
            /// Splits on commas, so "17,True" gives id 17 and true. A string without a comma throws
            /// when the second part is read.
            /// </summary>
            public static CommandArgument FromString(string valueString)
            {
                string[] values = valueString.Split(new char[] { ',' });

                string id = values[0];
                bool isNoTherapy = Convert.ToBoolean(values[1]);

                return new CommandArgument(id, isNoTherapy);
            }
        }


        #endregion

    }
}
