/*
 * On every load, postbacks included, puts one fixed Russian-language caption into the vers label;
 * nothing else on the page is set here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Web.SessionState;


public partial class About : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        vers.Text = "Регистрация документов организации 4.5 версия MS SQL (Web клиент)";
    }
}
