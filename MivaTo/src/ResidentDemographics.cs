using System;
using System.Web.UI.WebControls;
using MivaTo.Enums;

namespace MivaTo {
	public class ResidentDemographics : BaseTalveViaWebPage {
		protected ResidentHeader ResidentHeader1;
		protected XmlDataSource ResidentData;
		protected FormView frmDemo;

		/// <summary>
		/// ResidentID is taken from the request as is; if absent, both the data source and the
		/// session entry get null.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			// call the base function
			base.OnLoad(e);

			// wire up the data source
			XmlDataSourceHelper.SetDataSource(this.ResidentData, 
				Request.Params["ResidentID"],
				DataType.Demographics);

			// set the resident id type in the session so the header control can use it
			Session["currentResidentID"] = Request.Params["ResidentID"];
		}
	}
}
