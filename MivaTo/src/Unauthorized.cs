/*
 * Declares a page holding a form and an exception type that carries no message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace MivaTo {
	public class Unauthorized : BaseTalveViaWebPage {
		protected HtmlForm form1;
	}

	public class UnauthorizedAccessException : Exception {
		public UnauthorizedAccessException() : base() { }
	}
}
