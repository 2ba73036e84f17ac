/*
 * Page whose load immediately redirects to the login page and ends the current request, so nothing
 * else renders.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MivaTo {
	public class Default : Page {
		protected HtmlForm form1;

		protected override void OnLoad(EventArgs e) {
			Response.Redirect("Pages/Login.aspx", true);
		}
	}
}
