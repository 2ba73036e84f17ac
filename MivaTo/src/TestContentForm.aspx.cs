/*
 * Button1_Click blocks the request thread for three seconds and then writes "Clicked" and the
 * server time into Label1. Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Threading;

namespace MivaTo
{
    public partial class TestContentForm : BaseTalveViaWebPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // simulates a long processing blocking process
            Thread.Sleep(3 * 1000);
            // DateTime.Now is server local time, formatted with the current culture.
            Label1.Text = "Clicked " + DateTime.Now.ToString();
        }
    }
}
