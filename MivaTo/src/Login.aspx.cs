/*
 * Signs a user in against user records held in XML and starts the session. OnLoad handles the
 * Expired and LogOut query flags and picks the logo. lnkLogin_Click runs ValidatePassword. On
 * success it stores a fresh token and the user name, runs SessionLoader, then redirects to the
 * resident list at letter A.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Xml;
using DomainModel.BusinessLogic.TalveViaUser;
using System.Security.Cryptography;


namespace MivaTo
{
    public partial class Login : System.Web.UI.Page
    {
        #region Private Class

        private enum PasswordValidationStatus { LoginSuccess, LoginFailure, UserNotFound }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            // Session timeout is counted in minutes, so 720 is twelve hours.
            Session.Timeout = 720;
            base.OnLoad(e);

            if (Request.Params["Expired"] != null)
            {
                lblStatus.Text = "Session Expired";
            }
            else if (Request.Params["LogOut"] != null)
            {
                // Logging out abandons the session and reloads Login.aspx without the LogOut flag,
                // so the next load shows the plain form.
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }

            if (Request.Params["FunnyHat"] != null)
            {
                imgLogoMain.ImageUrl = "../Images/ImageLoginMainFunny.png";
            }
            else
            {
                imgLogoMain.ImageUrl = "../Images/ImageLoginMain.jpg";
            }
        }

        protected void lnkLogin_Click(object sender, EventArgs args)
        {
            // An unknown user and a wrong password produce the same message, and both fields are
            // cleared.
            PasswordValidationStatus status = ValidatePassword();
            if (status == PasswordValidationStatus.LoginSuccess)
            {
                // UserName is stored before SessionLoader runs, so it is already in session while
                // loading happens.
                Session["Token"] = Guid.NewGuid();
                Session["UserName"] = txtUserName.Text;

                new SessionLoader(this).LoadSessionData();

                Response.Redirect("ResidentFilter.aspx?Letter=A");
            }
            else
            {
                lblStatus.Text = "User Name or Password is incorrect, please try again.";
                txtUserName.Text = string.Empty;
                txtPassword.Text = string.Empty;
                lblStatus.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// A missing user node gives UserNotFound. Otherwise the stored hashedPassword attribute
        /// and the entered text go to PasswordValidator, whose result selects success or failure.
        /// </summary>
        private PasswordValidationStatus ValidatePassword()
        {
            XmlNode userNode = XmlDataSourceHelper.GetUsersNode(this, txtUserName.Text);
            if (userNode == null)
            {
                return PasswordValidationStatus.UserNotFound;
            }
            string userHashedPassword = userNode.Attributes["hashedPassword"].Value;

            return PasswordValidator.IsPasswordValid(userHashedPassword, txtPassword.Text) 
                ? PasswordValidationStatus.LoginSuccess 
                : PasswordValidationStatus.LoginFailure;
        }
    }
}
