/*
 * Shows a resident's demographics header, with optional navigation links to the resident's other
 * pages. OnLoad binds ResidentData to the ResidentID request parameter whenever the control is
 * visible, then either marks the link for the current page as active or hides the whole links
 * section, depending on ShowLinks. The markup calls the URL methods while frmView binds; each one,
 * apart from the demographics link, checks a permission on the hosting page and otherwise sends
 * the user to the unauthorized page. GetResidentLastUpdated reports the newest write time among
 * the resident's stored files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MivaTo
{
    public partial class ResidentHeader : System.Web.UI.UserControl
    {
        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A hidden header skips data binding and link handling completely.
            if (Visible)
            {
                XmlDataSourceHelper.SetDataSource(
                    ResidentData,
                    Request.Params["ResidentID"],
                    MivaTo.Enums.DataType.Demographics);

                if (m_showLinks)
                {
                    HighlightLinkButton();
                }
                else
                {
                    // Expects frmView to have produced residentDataTable containing linksSection;
                    // if either is missing, FindControl returns null and this line throws.
                    WebControl residentDataTable = frmView.FindControl("residentDataTable") as WebControl;
                    residentDataTable.FindControl("linksSection").Visible = false;
                }
            }
        }

        /// <summary>
        /// The request's ResidentID is resolved to a full path, and that path has to lie strictly
        /// below the residents root. Example: "../x" resolves outside the root and an empty ID
        /// resolves to the root itself; both throw ArgumentException before any directory is read.
        /// </summary>
        protected string GetResidentLastUpdated()
        {
            string residentsRoot = System.IO.Path.GetFullPath(
                MapPath("~/EncryptedData/Residents/")).TrimEnd('\\', '/')
                + System.IO.Path.DirectorySeparatorChar;
            string residentFolder = System.IO.Path.GetFullPath(MapPath(
                "~/EncryptedData/Residents/" + Request.Params["ResidentID"] + "/"));
            string residentFolderWithSeparator = residentFolder.TrimEnd('\\', '/')
                + System.IO.Path.DirectorySeparatorChar;
            if (residentFolderWithSeparator.Length <= residentsRoot.Length ||
                !residentFolderWithSeparator.StartsWith(residentsRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid resident identifier.");
            }
            // Searches subfolders too, so a file at any depth can set the result.
            // Directory.GetFiles throws if the folder does not exist.
            string[] residentFiles = System.IO.Directory.GetFiles(
                residentFolder,
                "*.*",
                System.IO.SearchOption.AllDirectories);

            List<DateTime> lastUpdatedList = new List<DateTime>();
            foreach (string file in residentFiles)
            {
                lastUpdatedList.Add(
                    System.IO.File.GetLastWriteTime(file));
            }
            // An ascending sort puts the latest write time last. An empty folder leaves the list
            // empty, and indexing at -1 throws. The output uses a 12-hour clock with AM/PM.
            lastUpdatedList.Sort();

            return lastUpdatedList[lastUpdatedList.Count - 1].ToString("MM/dd/yyyy hh:mm tt");
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Defaults to true. It has to be set before OnLoad, for example in markup, to hide the
        /// links section.
        /// </summary>
        public bool ShowLinks
        {
            get
            {
                return m_showLinks;
            }

            set
            {
                m_showLinks = value;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Null when the hosting page is not a BaseTalveViaWebPage. The permission-checking URL
        /// methods dereference it.
        /// </summary>
        private BaseTalveViaWebPage BasePage
        {
            get
            {
                return this.Page as BaseTalveViaWebPage;
            }
        }

        private bool m_showLinks = true;

        /// <summary>
        /// Takes the text after "Pages/" in each button's PostBackUrl and marks the button active
        /// if the current request URL contains that text, ignoring case. Example:
        /// "../../Pages/PhysicianOrders.aspx?ResidentID=7" gives
        /// "PhysicianOrders.aspx?ResidentID=7", so the query string also has to match. PostBackUrl
        /// must already be bound when this runs.
        /// </summary>
        private void HighlightLinkButton()
        {
            LinkButton[] linkButtons = new LinkButton[]
                {
                    frmView.FindControl("lnkButtonDemographics") as LinkButton,
                    frmView.FindControl("lnkButtonPhysicianOrders") as LinkButton,
                    frmView.FindControl("lnkButtonAdminRecordHistory") as LinkButton,
                    frmView.FindControl("lnkButtonRehabTreatmentRecordHistory") as LinkButton,
                    frmView.FindControl("lnkButtonNursingInstructions") as LinkButton                    
                };

            int index;
            string pageName;
            foreach (LinkButton linkButton in linkButtons)
            {
                index = linkButton.PostBackUrl.IndexOf("Pages");
                pageName = linkButton.PostBackUrl.Substring(index + "Pages".Length + 1);
                if (Request.Url.AbsoluteUri.ToUpper().Contains(pageName.ToUpper()))
                {
                    linkButton.CssClass = "activeSection";
                }
                else
                {
                    linkButton.CssClass = "inactiveSection";
                }
            }
        }

        #endregion

        #region Link URL Generation

        protected string GetResidentDemographicsPostBackURL()
        {
            return "../../Pages/ResidentDemographics.aspx?ResidentID=" + Eval("residentID");
        }

        /// <summary>
        /// Eval reads residentID from frmView's current item, so these methods only work while it
        /// binds. A user without CanViewOrders gets the unauthorized page, which carries the same
        /// resident.
        /// </summary>
        protected string GetPhysicianOrdersPostBackURL()
        {
            if (BasePage.CheckUserPermission(UserPermission.CanViewOrders))
            {
                return "../../Pages/PhysicianOrders.aspx?ResidentID=" + Eval("residentID");
            }
            else
            {
                return "../../Pages/UnauthorizedFunction.aspx?ResidentID=" + Eval("residentID");
            }
        }

        protected string GetAdminRecordHistoryPostBackURL()
        {
            if (BasePage.CheckUserPermission(UserPermission.CanViewAdminRecord))
            {
                return "../../Pages/AdminRecordHistory.aspx?ResidentID=" + Eval("residentID");
            }
            else
            {
                return "../../Pages/UnauthorizedFunction.aspx?ResidentID=" + Eval("residentID");
            }
        }

        /// <summary>
        /// The rehabilitation history link is gated by CanViewAdminRecord, the same permission as
        /// the admin record link.
        /// </summary>
        protected string GetRehabTreatmentHistoryPostBackURL()
        {
            if (BasePage.CheckUserPermission(UserPermission.CanViewAdminRecord))
            {
                return "../../Pages/RehabTreatmentHistory.aspx?ResidentID=" + Eval("residentID");
            }
            else
            {
                return "../../Pages/UnauthorizedFunction.aspx?ResidentID=" + Eval("residentID");
            }
        }

        protected string GetNursingInstructionsPostBackURL()
        {
            if (BasePage.CheckUserPermission(UserPermission.CanViewNurseInstructions))
            {
                return "../../Pages/NursingInstructions.aspx?ResidentID=" + Eval("residentID");
            }
            else
            {
                return "../../Pages/UnauthorizedFunction.aspx?ResidentID=" + Eval("residentID");
            }
        }

        /// <summary>
        /// Passes the application root's physical path, which the helper uses to find the facility
        /// name.
        /// </summary>
        protected string GetFacilityName()
        {
            return XmlDataSourceHelper.GetFacilityName(MapPath("~/"));
        }

        #endregion
    }
}
