/*
 * Lets the user search three document tables, vx, ish and vnu, across the page's three
 * SqlDataSource controls. SearchBase cleans the text from TextBox1, stores it in Session["serr"]
 * and rewrites all three SELECT commands, picking the narrower form when Restricted is true.
 * Page_PreRender then saves those commands in ViewState, and Page_Load puts them back on each
 * postback, so later requests keep querying with what the last search chose. The download buttons
 * follow the visibility of their grids.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Holds the cleaned query only while SearchBase runs; a new page object is built for each
    /// request, so nothing in it survives a postback.
    /// </summary>
    string searchtext;
    // The rights flag that the list handlers read from login9.viv into Session["vivas"]; never
    // stored (no login9 row) counts as true, as in the handlers.
    bool Restricted { get { return Session["vivas"] == null || (bool)Session["vivas"]; } }

    /// <summary>
    /// Runs before any control event, so on a postback the saved commands are already in place
    /// before SearchBase may replace them; on the first postback they are the ones stored by the
    /// first render.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Under Mono a grid that has never been bound binds twice inside its first DataBind and
        // then fails to read its data keys, so the hidden grids are bound on the first visit too.
        if (!IsPostBack)
        {
            GridView2.DataBind();
            GridView3.DataBind();
        }
        else
        {
            // Mono's GridView binds again when a row is picked; the queries that the handlers
            // chose are kept with the page (Page_PreRender), so that this binding lists the same
            // rows.
            SqlDataSource1.SelectCommand = (string)ViewState["select1"];
            SqlDataSource2.SelectCommand = (string)ViewState["select2"];
            SqlDataSource3.SelectCommand = (string)ViewState["select3"];
        }
    }

    /// <summary>
    /// Runs after the event handlers, so the ViewState copies hold whatever SearchBase last chose,
    /// or the commands from the markup if no search has been made yet.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        // On the first visit this stores the commands from the page markup, which Page_Load then
        // restores on the first postback.
        ViewState["select1"] = SqlDataSource1.SelectCommand;
        ViewState["select2"] = SqlDataSource2.SelectCommand;
        ViewState["select3"] = SqlDataSource3.SelectCommand;
        // Each download button reads its own table, so it shows only with its own grid.
        Button2.Visible = GridView1.Visible;
        Button3.Visible = GridView2.Visible;
        Button4.Visible = GridView3.Visible;
    }

    /// <summary>
    /// Works in three steps: clean the text, keep it in the session, then replace all three SELECT
    /// commands; it sets no parameter values and calls no DataBind itself.
    /// </summary>
    protected void SearchBase(object sender, EventArgs e)
    {
        // Each Replace is ordinal and case-sensitive and runs on the result of the one before, so
        // only the spellings listed are removed; for example '  50% «act» ' trims to '50% «act»'
        // and ends as '50 act'.
        searchtext = TextBox1.Text.Trim();
        searchtext = searchtext.Replace("'", "");
        searchtext = searchtext.Replace("»", "");
        searchtext = searchtext.Replace("«", "");
        // Pairs are removed left to right in one pass, so 'a---b' becomes 'a-b' rather than 'ab'.
        searchtext = searchtext.Replace("--", "");
        searchtext = searchtext.Replace("%", "");
        searchtext = searchtext.Replace("*", "");
        searchtext = searchtext.Replace(" from", "");
        searchtext = searchtext.Replace(" FROM", "");
        searchtext = searchtext.Replace("select ", "");
        searchtext = searchtext.Replace("SELECT ", "");
        searchtext = searchtext.Replace("update ", "");
        searchtext = searchtext.Replace("UPDATE ", "");
        searchtext = searchtext.Replace("drop ", "");
        searchtext = searchtext.Replace("DROP ", "");
        // Stored even when empty; the queries below never read searchtext and refer to the search
        // only through @serch.
        Session["serr"] = searchtext;

        // When Restricted is false the search covers the whole organisation (org = @bassa). Otherwise
        // it also keeps only rows where one of pop1..pop5 equals @uusa or @adda.
        if (Restricted == false)
        {
            // Adds three computed columns to each vx row: datt and dkk parse the DD.MM.YYYY texts
            // datt0 and dkk0, with '' mapped to the fixed 1900 date, and nmm turns nmestonah into
            // a number, '' giving 0 and '42' giving 42. A non-empty text that does not fit its
            // format makes the conversion, and so the whole query, fail. A row matches when @serch
            // occurs as a substring of any listed column; position of an empty @serch is 1, so
            // then every row of @bassa with a non-null searched column is listed. Highest nom
            // comes first.
            SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa and (position(@serch in nmestonah)>0 or position(@serch in datt0)>0 or position(@serch in nosit)>0 or position(@serch in tip)>0 or position(@serch in otpr)>0 or position(@serch in datish0)>0 or position(@serch in pol)>0 or position(@serch in tema)>0 or position(@serch in dresol0)>0 or position(@serch in nashin)>0 or position(@serch in nashdat0)>0 or position(@serch in dsnk0)>0 or position(@serch in mestonah)>0 or position(@serch in dop1)>0 or position(@serch in dop2)>0 or position(@serch in dop3)>0 or position(@serch in dop4)>0 or position(@serch in dop5)>0 or position(@serch in dop6)>0 or position(@serch in dkk0)>0 or position(@serch in otmet)>0) ORDER BY nom DESC";
            // Same pattern for ish, with dsk in place of dkk and its own set of searched columns;
            // rows come highest nomis first.
            SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa and (position(@serch in nmestonah)>0 or position(@serch in blank)>0 or position(@serch in datt0)>0 or position(@serch in nosit)>0 or position(@serch in tip)>0 or position(@serch in otprav)>0 or position(@serch in vxnom)>0 or position(@serch in pol)>0 or position(@serch in tema)>0 or position(@serch in ispol)>0 or position(@serch in dvxo0)>0 or position(@serch in datisp0)>0 or position(@serch in namdok)>0 or position(@serch in mestonah)>0 or position(@serch in dop1)>0 or position(@serch in dop2)>0 or position(@serch in dop3)>0 or position(@serch in dop4)>0 or position(@serch in dop5)>0 or position(@serch in dop6)>0 or position(@serch in dsk0)>0 or position(@serch in nvxpol)>0 or position(@serch in dpol0)>0 or position(@serch in doppol1)>0 or position(@serch in doppol2)>0 or position(@serch in doppol3)>0 or position(@serch in doppol4)>0) ORDER BY nomis DESC";
            // Same for vnu; its searched columns differ again, among them dapo0 and poluch.
            SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa and (position(@serch in nmestonah)>0 or position(@serch in datt0)>0 or position(@serch in nosit)>0 or position(@serch in tip)>0 or position(@serch in otprav)>0 or position(@serch in vxnom)>0 or position(@serch in pol)>0 or position(@serch in tema)>0 or position(@serch in ispol)>0 or position(@serch in dsk0)>0 or position(@serch in datisp0)>0 or position(@serch in dapo0)>0 or position(@serch in mestonah)>0 or position(@serch in dop1)>0 or position(@serch in dop2)>0 or position(@serch in dop3)>0 or position(@serch in dop4)>0 or position(@serch in dop5)>0 or position(@serch in dop6)>0 or position(@serch in poluch)>0) ORDER BY nomis DESC";           
        }
        else
        {
            // The same three queries with one more condition: a row stays only if any of pop1 to
            // pop5 equals @uusa or @adda; a NULL pop column matches neither.
            SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa and (position(@serch in nmestonah)>0 or position(@serch in datt0)>0 or position(@serch in nosit)>0 or position(@serch in tip)>0 or position(@serch in otpr)>0 or position(@serch in datish0)>0 or position(@serch in pol)>0 or position(@serch in tema)>0 or position(@serch in dresol0)>0 or position(@serch in nashin)>0 or position(@serch in nashdat0)>0 or position(@serch in dsnk0)>0 or position(@serch in mestonah)>0 or position(@serch in dop1)>0 or position(@serch in dop2)>0 or position(@serch in dop3)>0 or position(@serch in dop4)>0 or position(@serch in dop5)>0 or position(@serch in dop6)>0 or position(@serch in dkk0)>0 or position(@serch in otmet)>0) and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";
            // Identical to the unrestricted ish query apart from the added pop condition.
            SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa and (position(@serch in nmestonah)>0 or position(@serch in blank)>0 or position(@serch in datt0)>0 or position(@serch in nosit)>0 or position(@serch in tip)>0 or position(@serch in otprav)>0 or position(@serch in vxnom)>0 or position(@serch in pol)>0 or position(@serch in tema)>0 or position(@serch in ispol)>0 or position(@serch in dvxo0)>0 or position(@serch in datisp0)>0 or position(@serch in namdok)>0 or position(@serch in mestonah)>0 or position(@serch in dop1)>0 or position(@serch in dop2)>0 or position(@serch in dop3)>0 or position(@serch in dop4)>0 or position(@serch in dop5)>0 or position(@serch in dop6)>0 or position(@serch in dsk0)>0 or position(@serch in nvxpol)>0 or position(@serch in dpol0)>0 or position(@serch in doppol1)>0 or position(@serch in doppol2)>0 or position(@serch in doppol3)>0 or position(@serch in doppol4)>0) and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
            SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa and (position(@serch in nmestonah)>0 or position(@serch in datt0)>0 or position(@serch in nosit)>0 or position(@serch in tip)>0 or position(@serch in otprav)>0 or position(@serch in vxnom)>0 or position(@serch in pol)>0 or position(@serch in tema)>0 or position(@serch in ispol)>0 or position(@serch in dsk0)>0 or position(@serch in datisp0)>0 or position(@serch in dapo0)>0 or position(@serch in mestonah)>0 or position(@serch in dop1)>0 or position(@serch in dop2)>0 or position(@serch in dop3)>0 or position(@serch in dop4)>0 or position(@serch in dop5)>0 or position(@serch in dop6)>0 or position(@serch in poluch)>0) and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
        }
        
    }
}
