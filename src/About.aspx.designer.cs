//------------------------------------------------------------------------------
// The controls of About.aspx, as fields of the page class About.
//------------------------------------------------------------------------------

public partial class About
{
    protected global::System.Web.UI.WebControls.Label vers;
}
