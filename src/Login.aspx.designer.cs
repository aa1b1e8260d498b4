//------------------------------------------------------------------------------
// The controls of Login.aspx, as fields of the page class Login.
//------------------------------------------------------------------------------

public partial class Login
{
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.Button Button1;
}
