/*
 * Provides the page base classes. BaseTalveViaWebPage checks a session permission on load and
 * turns off response caching. ResidentRelatedPage adds the ResidentID query value and encoders for
 * values placed in javascript: links, and OrderRelatedPage adds binding helpers for order rows.
 * Each page states its need by overriding PermissionRequired, which CheckUserPermission compares
 * with the flag set stored in session under UserPermissions. The Eval-based helpers are for
 * binding expressions, where a current data item exists.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;

namespace MivaTo
{
    /// <summary>
    /// Base page for the Web Application.
    /// </summary>
    public class BaseTalveViaWebPage : System.Web.UI.Page
    {
        #region Properties
        /// <summary>
        /// Pages that don't override this require nothing, and CheckUserPermission lets them
        /// through at once.
        /// </summary>
        protected virtual UserPermission PermissionRequired 
        {
            get { return UserPermission.None; }
        }

        /// <summary>
        /// Reaches the content placeholder through the master page: Controls[0] is taken to be the
        /// master, which holds the MainForm form and the TalveViaContent placeholder.
        /// </summary>
        protected Control TalveViaContentPlaceHolder
        {
            get 
            {
                return Controls[0].FindControl("MainForm").FindControl("TalveViaContent");
            }
        }
        #endregion
        #region Overridden Methods

        protected override void OnLoad(EventArgs e)
        {
            // Derived pages call base.OnLoad first, so this check runs before their own loading.
            // Response.Redirect with one argument ends the response, so the rest of their OnLoad
            // does not run when the check fails.
            base.OnLoad(e);
            if (!CheckUserPermission(PermissionRequired))
                Response.Redirect("Unauthorized.aspx");
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            Response.CacheControl = "no-cache";
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(0));
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetValidUntilExpires(false);
            Response.Cache.SetNoStore();


            Response.AppendHeader("Pragma", "no-cache");
            Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Shared RowDataBound handler that gives each body cell the gridViewCell class and each
        /// header cell gridViewHeaderCell. Any class already set is left in place.
        /// </summary>
        protected void gridView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            foreach (TableCell cell in e.Row.Cells)
            {
                if (!(cell is DataControlFieldHeaderCell))
                {
                    if (cell.Attributes["class"] == null)
                        cell.Attributes["class"] = "gridViewCell";
                }
                else
                {
                    if (cell.Attributes["class"] == null)
                        cell.Attributes["class"] = "gridViewHeaderCell";
                }
            }
        }

        /// <summary>
        /// Formats the bound item's date field; the overload handles the empty case.
        /// </summary>
        protected string GetFormattedDate()
        {
            return GetFormattedDate(Eval("date").ToString());
        }

        /// <summary>
        /// An empty string gives an empty string. Anything else is parsed with the current culture
        /// and shown as month/day/four-digit year.
        /// </summary>
        protected string GetFormattedDate(string date)
        {
            if (date != string.Empty)
                return Convert.ToDateTime(date).ToString("MM/dd/yyyy");

            return string.Empty;
        }

        protected string GetFormattedDateTime()
        {
            return GetFormattedDateTime(Eval("date").ToString());
        }

        /// <summary>
        /// Works like GetFormattedDate but adds a 12-hour time after the date, so a value at 14:30
        /// shows 02:30 PM.
        /// </summary>
        protected string GetFormattedDateTime(string dateTime)
        {
            if (dateTime != string.Empty)
                return Convert.ToDateTime(dateTime).ToString("MM/dd/yyyy hh:mm tt");

            return string.Empty;
        }
        #endregion

        /// <summary>
        /// None always passes. Otherwise the session flags must contain every bit of the requested
        /// permission, with None used when the session holds no flags. A user holding only one of
        /// two requested bits fails.
        /// </summary>
        internal bool CheckUserPermission(UserPermission permission)
        {
            if (permission == UserPermission.None)
                return true;

            UserPermission usersPermissions = (UserPermission)(Session["UserPermissions"] ?? UserPermission.None);
            return (usersPermissions & permission) == permission;
        }
    }

    /// <summary>
    /// Base Class for page with a residentID Querystring parameter
    /// </summary>
    public class ResidentRelatedPage: BaseTalveViaWebPage
    {
        #region Properties
        public string ResidentID
        {
            get { return Request.Params["ResidentID"]; }
        }
        #endregion

        /// <summary>
        /// Encodes a value for a single-quoted string in a javascript: link in an HTML attribute: the
        /// browser decodes the attribute, then the link's %XX escapes, then the script's string.
        /// </summary>
        protected static string EncodeScriptString(object value)
        {
            // Order matters. The value is first escaped for the script string. Then each % becomes
            // %25 so the link's percent-decoding restores it: 50% becomes 50%25 and decodes back
            // to 50%. Attribute encoding is outermost because the browser undoes it first.
            return HttpUtility.HtmlAttributeEncode(
                HttpUtility.JavaScriptStringEncode(Convert.ToString(value)).Replace("%", "%25"));
        }

        /// <summary>
        /// Null becomes empty. The value is URL-encoded before the script encoding, so after the
        /// link's own decoding a &amp; in it still reads %26 and stays inside its query parameter.
        /// </summary>
        protected static string EncodeUrlParameter(string value)
        {
            if (value == null)
                return string.Empty;

            return EncodeScriptString(HttpUtility.UrlEncode(value));
        }
    }

    /// <summary>
    /// Base class for pages that are related to orders.
    /// </summary>
    public class OrderRelatedPage : ResidentRelatedPage
    {
        /// <summary>
        /// Returns HTML markup. For medication rows the SIG text follows the description under a
        /// label; for rehabilitation clarification rows the intensity does. The type test ignores
        /// case, and other types return the description alone.
        /// </summary>
        protected string GenerateDescription()
        {
            string description = Eval("description").ToString();
            string type = Eval("type").ToString();
            if (type.ToUpper() == "MEDICATION")
            {
                return string.Format(
                        "<div>{0}</div><span class=\"sigLabel\">SIG:&nbsp;</span>{1}",
                        description,
                        Eval("sig")
                     );
            }
            else if (type.ToUpper() == "REHABILITATION CLARIFICATION")
            {
                return string.Format(
                        "<div>{0}</div><span class=\"intensityLabel\">Intensity:&nbsp;</span>{1}",
                        description,
                        Eval("intensity")
                     );
            }
            else
            {
                return description;
            }
        }

        /// <summary>
        /// Returns a script expression, not a URL: a quoted page address joined with escape() of
        /// the description, for use in a popup call. Resident and order type go through
        /// EncodeUrlParameter. The description goes through EncodeScriptString so it stays inside
        /// the single quotes.
        /// </summary>
        protected string GenerateOrderDetailPopUpURL()
        {
            string popUpTemplate = "'PhysicianOrderDetail.aspx?ResidentID={0}&OrderType={1}&OrderID={2}&Description=' + escape('{3}')";
            return string.Format(
                popUpTemplate,
                EncodeUrlParameter(ResidentID),
                EncodeUrlParameter(Eval("type").ToString()),
                Eval("id"),
                EncodeScriptString(Eval("description")));
        }

        #region Order Hold Related

        /// <summary>
        /// Picks the icon for the row's hold state; each call evaluates the state again against the
        /// current time.
        /// </summary>
        protected string GetHoldStatusImage()
        {
            OrderHoldTimeFrame timeFrame = GetOrderHoldTimeFrame();
            if (timeFrame == OrderHoldTimeFrame.Current)
            {
                return "IconOrderHeldCurrent.gif";
            }
            else if (timeFrame == OrderHoldTimeFrame.Future)
            {
                return "IconOrderHeldFuture.gif";
            }

            return "IconNone.gif";
        }

        protected string GetHoldStatusAltText()
        {
            OrderHoldTimeFrame timeFrame = GetOrderHoldTimeFrame();
            if (timeFrame == OrderHoldTimeFrame.Current)
            {
                return "Held";
            }
            else if (timeFrame == OrderHoldTimeFrame.Future)
            {
                return "Future Hold";
            }

            return string.Empty;
        }

        /// <summary>
        /// An empty start means no hold. Otherwise, take a hold from 09:00 to 17:00: 12:00 gives
        /// Current, 08:00 gives Future, and 18:00 gives NotOnHold, since a finished hold counts as
        /// not held.
        /// </summary>
        private OrderHoldTimeFrame GetOrderHoldTimeFrame()
        {
            string startDateString = Eval("holdStartDateTime").ToString();
            string endDateString = Eval("holdEndDateTime").ToString();
            OrderHoldTimeFrame timeframe = OrderHoldTimeFrame.NotOnHold;
            
            if (startDateString != string.Empty)
            {
                DateTime now = DateTime.Now;
                DateTime startDate = Convert.ToDateTime(startDateString);
                DateTime endDate = Convert.ToDateTime(endDateString);

                if (now > startDate && now < endDate)
                {
                    timeframe = OrderHoldTimeFrame.Current;
                }
                else if (now < startDate)
                {
                    timeframe = OrderHoldTimeFrame.Future;
                }
            }

            return timeframe;
        }
        private enum OrderHoldTimeFrame { Current, Future, NotOnHold }

        #endregion
    }
}
