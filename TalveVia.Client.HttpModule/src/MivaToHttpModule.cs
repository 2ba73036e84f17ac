using System;
using System.Web;
namespace TalveVia.Client.HttpModule
{

    public class MivaToHttpModule : IHttpModule
    {
      
        #region IHttpModule Members
        
        public void Dispose()

        {
        }

        public void Init(HttpApplication context)
        {           
            context.AcquireRequestState += new EventHandler(context_AcquireRequestState);
        } 
        #endregion
        
        void context_AcquireRequestState(object sender, EventArgs e)
        {           
            HttpApplication httpApp
                = sender as HttpApplication;

            if (!DocumentTypeNeedsChecking(httpApp.Context.Request.Url))
            {
                // If not aspx page , exit 
                return;
            }

            CheckValidSession(httpApp);
        }
        

        private void CheckValidSession(HttpApplication httpApp)
        {
            string page = VirtualPathUtility.GetFileName(httpApp.Context.Request.FilePath) ?? string.Empty;
            page = page.ToUpperInvariant();
            if (page.EndsWith("LOGIN.ASPX", StringComparison.Ordinal) || page.EndsWith("DEFAULT.ASPX", StringComparison.Ordinal))
            {
                //Don't do anything if the page is Login.aspx or Default.aspx, whether or not the
                //session is new: Mono keeps a session that holds nothing, so it is new only once.
                return;
            }

            //Check if a new session id was generated.
            if (httpApp.Session.IsNewSession)
            {
                string cookie = httpApp.Request.Headers["Cookie"];
                if (cookie != null && cookie.ToUpper().IndexOf("ASP.NET_SESSIONID") >= 0)
                {
                    //Not a First Request to Login.Redirect to login page with expired message
                    httpApp.Response.Redirect("~/Pages/Login.aspx?Expired=true");
                    httpApp.Response.End();
                    return;
                }
                else
                {
                    //First Request to Login.Redirect to login page 
                    httpApp.Response.Redirect("~/Pages/Login.aspx");
                    httpApp.Response.End();
                    return;
                }

            }
            else
            {
                //find out if your session variable is null;
                if (httpApp.Session == null || httpApp.Session["UserName"] == null ||
                    httpApp.Session["UserName"].ToString() == string.Empty)
                {
                    //redirect to your login page;

                    httpApp.Response.Redirect("~/Pages/Login.aspx");
                    httpApp.Response.End();
                }
            }
        }

        private bool DocumentTypeNeedsChecking(Uri uri)
        {
            string type = uri.Segments[uri.Segments.Length - 1];

            if (type.IndexOf(".aspx", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            return false;
        }
    }
}
