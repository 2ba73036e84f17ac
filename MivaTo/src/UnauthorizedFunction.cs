/*
 * Page that, after base loading, removes the resident header control when the request has no
 * ResidentID parameter.
 */
using System;

namespace MivaTo {
	public class UnauthorizedFunction : BaseTalveViaWebPage {
		protected ResidentHeader ResidentHeader;

		protected override void OnLoad(EventArgs e) {
			// call the base function
			base.OnLoad(e);

			// conditional stuff
			if (Request.Params["ResidentID"] == null) {
				TalveViaContentPlaceHolder.Controls.Remove(
					TalveViaContentPlaceHolder.FindControl("ResidentHeader"));
			}
		}
	}
}
