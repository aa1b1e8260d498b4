// A stand-in for the organisation's sign-in, which is not part of this site: it checks no
// password and takes the typed name as the signed-in user.
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class Login : System.Web.UI.Page
{
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The lists match this name against login9.text.
        Session["usverr"] = TextBox1.Text;
        Response.Redirect("Default.aspx");
    }
}
