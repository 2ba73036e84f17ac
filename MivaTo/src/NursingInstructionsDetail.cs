using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MivaTo.Enums;

namespace MivaTo {
	public class NursingInstructionsDetail : ResidentRelatedPage {    
		protected HtmlForm frmNursingInstructionData;
		protected XmlDataSource NursingInstructionData;
		protected ResidentHeader ResidentHeader1;
		protected GridView grdNursingInstructionData;

		protected override void OnLoad(EventArgs e) {
			// call the base method first.  This is done throughout the code.
			base.OnLoad(e);

			// Bind all of this resident's nursing instructions first, since the filter below can
			// only narrow an existing source.
			XmlDataSourceHelper.SetDataSource(this.NursingInstructionData, 
				this.ResidentID,
				DataType.NursingInstructions);

			// narrow down the data source to the single
			// id requested and display using the GridView.
			XmlDataSourceHelper.FilterNursingInstructionsByID(this.NursingInstructionData, 
				Request.Params["NursingInstructionsID"]);
		}

		/// <summary>
		/// The permission flag this page demands of the current user.
		/// </summary>
		protected override UserPermission PermissionRequired { 
			get { return UserPermission.CanViewNurseInstructions; } 
		}

		/// <summary>
		/// Null when the request has no Description parameter.
		/// </summary>
		protected string GetDescription() { 
			return Request.Params["Description"];
		}
	}
}
