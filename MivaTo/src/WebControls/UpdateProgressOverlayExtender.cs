using System;
using System.Web.UI;

namespace ZenleZa.WebControls
{
    /// <summary>
    /// Lays an UpdateProgress over another control: while the UpdateProgress shows during an
    /// asynchronous postback, its content covers the control named by ControlToOverlayID.
    /// </summary>
    public class UpdateProgressOverlayExtender : Control
    {
        private const string OVERLAY_SCRIPT =
            "if (!window['{2}']) {{ window['{2}'] = true;" +
            " Sys.WebForms.PageRequestManager.getInstance().add_beginRequest(function () {{" +
            " var progress = $get('{0}'), target = $get('{1}'); if (!progress || !target) return;" +
            " var bounds = Sys.UI.DomElement.getBounds(target), style = progress.style;" +
            " style.position = 'absolute'; style.zIndex = 1000;" +
            " style.left = bounds.x + 'px'; style.top = bounds.y + 'px';" +
            " style.width = bounds.width + 'px'; style.height = bounds.height + 'px'; }}); }}";

        /// <summary>
        /// The ID of the UpdateProgress whose content is the overlay.
        /// </summary>
        public string TargetControlID { get; set; }

        /// <summary>
        /// The ID of the control that the overlay covers.
        /// </summary>
        public string ControlToOverlayID { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            Control progress = this.NamingContainer.FindControl(this.TargetControlID);
            Control target = this.NamingContainer.FindControl(this.ControlToOverlayID);
            ScriptManager.RegisterStartupScript(
                this,
                typeof(UpdateProgressOverlayExtender),
                this.ClientID,
                string.Format(OVERLAY_SCRIPT, progress.ClientID, target.ClientID, this.ClientID),
                true);
        }
    }
}
