/*
 * Fills the session with the facility name, the signed-in user's display name and the user's
 * permission flags, read from the site and user XML files. LoadSessionData stores site info before
 * user info. The user lookup needs Session["UserName"] to be set already.
 */
using System;
using System.Web;
using System.Xml;
using System.Web.UI;
using DomainModel.Core.Common;

namespace MivaTo {
    internal class SessionLoader {
        private Page m_page;

        public SessionLoader(Page page) {
            this.m_page = page;
        }

        public void LoadSessionData() {
            LoadSiteInfo(this.m_page);
            LoadUserInformation(this.m_page);
        }

        /// <summary>
        /// If the user has no record, no friendly name is stored, but permissions are still
        /// written, as None.
        /// </summary>
        private void LoadUserInformation(Page page) {
            XmlNode node = XmlDataSourceHelper.GetUsersNode(page);
            if (node != null) {
                Name name = BLToolkit.Reflection.TypeAccessor<Name>.CreateInstanceEx();
                name.LastName = node.Attributes["lastName"].Value;
                name.FirstName = node.Attributes["firstName"].Value;
                // middleName is optional and becomes empty when absent, while lastName and
                // firstName must exist.
                name.MiddleName = node.Attributes["middleName"] != null ? node.Attributes["middleName"].Value : string.Empty;
                page.Session["UserFriendlyName"] = name;
            }
            page.Session["UserPermissions"] = this.BuildUserPermissions(node);
        }

        private void LoadSiteInfo(Page page) {
            page.Session["FacilityName"] = XmlDataSourceHelper.GetFacilityName(page.MapPath("~"));
        }

        /// <summary>
        /// Each flag attribute must be present and parse as a boolean. For example, canViewOrders
        /// and canCreateForms set to "true" with the others "false" gives CanViewOrders |
        /// CanCreateForms, value 9.
        /// </summary>
        private UserPermission BuildUserPermissions(XmlNode userNode) {
            UserPermission returnValue = UserPermission.None;
            if (userNode == null) { return returnValue; }
            if (Convert.ToBoolean(userNode.Attributes["canViewOrders"].Value)) { returnValue |= UserPermission.CanViewOrders; }
            if (Convert.ToBoolean(userNode.Attributes["canViewAdminRecord"].Value)) { returnValue |= UserPermission.CanViewAdminRecord; }
            if (Convert.ToBoolean(userNode.Attributes["canViewNurseInstructions"].Value)) { returnValue |= UserPermission.CanViewNurseInstructions; }
            if (Convert.ToBoolean(userNode.Attributes["canCreateForms"].Value)) { returnValue |= UserPermission.CanCreateForms; }
            return returnValue;
        }
    }
}
