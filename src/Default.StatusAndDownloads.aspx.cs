/*
 * Filters three document grids by status for the signed-in user, and serves a stored binary file
 * for the row the user picked. Changing the status list reads the user's login9 row, the row it
 * points to, and the organization number from rekv. It keeps these in session and then rewrites
 * the SelectCommand of three SqlDataSources over vx, ish and vnu before rebinding the grids.
 * Picking a grid row stores that row's key in Session["nfnf"]. The three download handlers read
 * that key, so a row should be chosen before any download is asked for.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.VisualBasic;
using Npgsql;


public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Runs three lookups on one connection, each closed before the next, and then picks one of
    /// eight query variants: four status texts, each in a full or a restricted form. The status
    /// texts are "Все", "Не исполненные", "На контроле" and "Исполненные". Any other selected value
    /// leaves every SelectCommand as it was for this request, but the grids are still rebound.
    /// </summary>
    protected void DropDownList3_SelectedIndexChanged(object sender, EventArgs e)
    {
        decimal organisationNumber;
        string department;
        String parentKey = "не задан";
        bool restricted = true;
        organisationNumber = 1;
        // Resets the organization number to 1. The rekv lookup below overwrites it, so 1 survives
        // only when DropDownList2's value has no rekv row.
        Session["baas"] = organisationNumber;
        Session["serr"] = "";


        // GetConnectionStringByName returns null when the configuration has no "DefaultConnection"
        // entry.
        using (NpgsqlConnection conn = new NpgsqlConnection(GetConnectionStringByName("DefaultConnection")))
        {
            NpgsqlCommand cmd = new NpgsqlCommand("SELECT parent, viv FROM login9 where text = @text;", conn);
            // If Session["usverr"] is absent, Convert.ToString(null) gives an empty string, so the
            // lookup runs with text = ''.
            cmd.Parameters.AddWithValue("text", Convert.ToString(Session["usverr"]));

            conn.Open();


            NpgsqlDataReader dr = cmd.ExecuteReader();
            if (dr.HasRows)
            {
                // With several matching rows each pass overwrites the same values, so the last row
                // read decides parentKey and restricted. GetString and GetBoolean throw if parent
                // or viv is NULL in the row.
                while (dr.Read())
                {

                    Console.WriteLine(dr.GetString(0) + "\t" + (dr.GetBoolean(1)));

                    Session["aab"] = dr.GetString(0);
                    parentKey = dr.GetString(0);
                    restricted = dr.GetBoolean(1);

                    Session["vivas"] = dr.GetBoolean(1);
                   
                }
            }
            else
            {

                Console.WriteLine("No rows found.");

            }

            // Npgsql allows only one open reader per connection, so each reader is closed before
            // the next ExecuteReader on conn.
            dr.Close();

            // The parent value read above is used as the key here. When no login row was found,
            // parentKey still holds "не задан" and this lookup matches on that text.
            NpgsqlCommand cmdr = new NpgsqlCommand("SELECT text, parent FROM login9 where key = @key and parent = '0_' ;" , conn);
            cmdr.Parameters.AddWithValue("key", parentKey);

            NpgsqlDataReader rr = cmdr.ExecuteReader();
            if (rr.HasRows)
            {
                // If several rows match, Session["aad"] ends up holding the text of the last one
                // read.
                while (rr.Read())
                {

                    Console.WriteLine(rr.GetString(0) + "\t" + rr.GetString(1));

                    Session["aad"] = rr.GetString(0);
                    department = rr.GetString(0);

                }
            }
            else
            {

                Console.WriteLine("No rows found.");

            }

            rr.Close();

            NpgsqlCommand cmdn = new NpgsqlCommand("SELECT nn FROM rekv where naim=@naim;", conn);
            // The organization is looked up by the display name selected in DropDownList2, so the
            // match depends on that text being exactly equal to rekv.naim.
            cmdn.Parameters.AddWithValue("naim", DropDownList2.SelectedValue);

            NpgsqlDataReader rn = cmdn.ExecuteReader();
            if (rn.HasRows == true)
            {
                while (rn.Read())
                {

                    Console.WriteLine(rn.GetDecimal(0));
                    // Overwrites the default of 1. If naim is not unique, the last nn read wins.
                    Session["baas"] = rn.GetDecimal(0);

                }
            }
            else
            {

                Console.WriteLine("No rows found.");

            }
            rn.Close();

                conn.Close();

        }

                // These four checks are separate ifs and not else-ifs. Because the status texts
                // differ, at most one of them matches.
                if (DropDownList3.SelectedValue == "Все")
                {

                    if (restricted == false)
                    {

                        // A false viv flag lists every document of the selected organization; a
                        // true flag, or no matching login row, leaves restricted at true and uses the
                        // narrower queries below. Empty date text becomes 01.01.1900 and empty
                        // nmestonah becomes 0, because to_date and to_number cannot parse an empty
                        // string. With these defaults the derived datt, dkk and nmm columns can
                        // always be sorted.
                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa ORDER BY nomis DESC";
                    }
                    else
                    {

                        // The restricted form keeps a row only if one of pop1 to pop5 equals @uusa
                        // or @adda, which makes ten comparisons. The parentheses are needed
                        // because AND binds tighter than OR. Without them the org filter would
                        // apply only to the first comparison. Neither parameter is added in this
                        // method; each data source supplies them from its own parameter
                        // collection.
                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                    }

                }


                // "Not done" means an empty dsnk0 for vx and an empty datisp0 for ish and vnu.
                // These are empty-string tests, so a row whose column is NULL matches neither this
                // filter nor the <>'' filter under "Исполненные".
                if (DropDownList3.SelectedValue == "Не исполненные")
                {

                    if (restricted == false)
                    {

                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0='' and org= @bassa ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0='' and org= @bassa ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0='' and org= @bassa ORDER BY nomis DESC";
                    }
                    else
                    {

                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0='' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0='' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0='' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                    }

                }

                // vx marks control with ktr and the other two tables with kon. A FALSE or NULL
                // flag keeps the row out of this list.
                if (DropDownList3.SelectedValue == "На контроле")
                {

                    if (restricted == false)
                    {

                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE ktr=TRUE and org= @bassa ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE kon=TRUE and org= @bassa ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE kon=TRUE and org= @bassa ORDER BY nomis DESC";
                    }
                    else
                    {

                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE ktr=TRUE and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE kon=TRUE and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE kon=TRUE and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                    }

                }


                // The exact opposite of the "Не исполненные" tests for non-NULL values: any
                // non-empty completion text counts as done.
                if (DropDownList3.SelectedValue == "Исполненные")
                {

                    if (restricted == false)
                    {

                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0<>'' and org= @bassa ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0<>'' and org= @bassa ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0<>'' and org= @bassa ORDER BY nomis DESC";
                    }
                    else
                    {

                        SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0<>'' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";
                        SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0<>'' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
                        SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0<>'' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                    }

                }

            // Rebinding now makes each grid run the SelectCommand just assigned in this request,
            // so the display follows the new filter at once.
            GridView1.DataBind();
            GridView2.DataBind();
            GridView3.DataBind();


            // Stores the chosen status text in session alongside the other values this handler
            // stores.
            Session["filter"] = DropDownList3.SelectedValue;


        
    }

    /// <summary>
    /// Static helper used by every handler here. It returns null and does not throw when no entry
    /// with that name exists.
    /// </summary>
    static string GetConnectionStringByName(string name)
    {
        // Assume failure.
        string returnValue = null;

        // Look for the name in the connectionStrings section.
        ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];

        // If found, return the connection string.
        if (settings != null)
            returnValue = settings.ConnectionString;

        return returnValue;
    }


    /// <summary>
    /// SelectedDataKey holds the key of the row just picked. It is stored as an object and later
    /// passed through Convert.ToDecimal, so the key must be numeric text or a number.
    /// </summary>
    protected void GridView_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Shared by the three grids: the picked row's key (nom or nomis) is the document number
        // that the download handlers match to dopn.
        Session["nfnf"] = ((GridView)sender).SelectedDataKey.Value;
    }

    /// <summary>
    /// Sends the file stored in fotvx for the document number in Session["nfnf"]. If no grid row
    /// was picked, that value is null and Convert.ToDecimal turns it into 0, so the lookup uses
    /// dopn = 0. If nothing matches, or every match has NULL data, the response is left alone and
    /// the page renders as usual.
    /// </summary>
    protected void SaveFileFSFile(object sender, EventArgs e)
    {

        // Set before any lookup, so it is 1 after this handler even when no file is sent.
        Session["nunu"] = 1;

            using (NpgsqlConnection conn = new NpgsqlConnection(GetConnectionStringByName("DefaultConnection")))
            {



                NpgsqlCommand cmda = new NpgsqlCommand("SELECT fstream FROM nast;", conn);

                conn.Open();
                string fileName;

                NpgsqlDataReader dra = cmda.ExecuteReader();
                if (dra.HasRows)
                {
                    while (dra.Read())
                    {

                        Console.WriteLine(dra.GetBoolean(0));

                    }
                }
                else
                {

                    Console.WriteLine("No rows found.");

                }

            // The reader must be closed before the next command runs on the same connection.
            dra.Close();



            NpgsqlCommand cmd = new NpgsqlCommand("SELECT foto0, put FROM fotvx where dopn = @dopn;", conn);
            cmd.Parameters.AddWithValue("dopn", Convert.ToDecimal(Session["nfnf"]));

            NpgsqlDataReader dr = cmd.ExecuteReader();
            if (dr.HasRows)
            {
                // Rows are tried in order. The first one with non-NULL data is streamed, and
                // Response.End stops the handler there, so any later matching rows are never
                // reached.
                while (dr.Read())
                {


                    // put is read before the NULL check so the name can be logged for an
                    // unavailable file. GetString throws if put itself is NULL.
                    fileName = dr.GetString(1);

                    if (dr.IsDBNull(0))
                    {

                        System.Console.WriteLine("{0} is unavailable.", fileName);

                    }
                    else
                    {

                        int rpos = Strings.InStrRev(Strings.Trim(fileName), ".", -1, CompareMethod.Binary);
                        String extension = Strings.Right(Strings.Trim(fileName), Strings.Len(Strings.Trim(fileName)) - rpos);

                            // Clearing first drops any page markup already buffered, so the reply
                            // holds only the file bytes.
                            Response.Clear();
                            Response.Buffer = true;
                            Response.ContentType = "application/octet-stream";
                            // The quoted filename serves clients that read only the plain
                            // parameter. filename* carries the name as percent-encoded UTF-8, so
                            // non-ASCII names keep their letters. For example, "отчёт 1.pdf"
                            // becomes a run of %XX bytes, with %20 for the space. A double quote
                            // inside put is not escaped in the plain form.
                            Response.AddHeader("content-disposition",
                             "attachment;filename=\"" + fileName + "\";filename*=UTF-8''" + Uri.EscapeDataString(fileName));
                            Response.Charset = "";
                            Response.Cache.SetCacheability(HttpCacheability.NoCache);
                            // foto0 must come back as a byte array, as Npgsql returns for bytea.
                            // Any other type makes this cast throw InvalidCastException.
                            Response.BinaryWrite((Byte[])dr.GetValue(0));
                            // In ASP.NET, Response.End aborts the request thread after flushing.
                            // The dr.Close and conn.Close below do not run on this path, but the
                            // using block still disposes the connection as the abort unwinds.
                            Response.End();


                       }
                    

                }
            }
            else
            {

                // No row matched the key, so nothing is written to the response and the postback
                // finishes normally.
                System.Console.WriteLine("No records returned.");

            }

            dr.Close();

                conn.Close();

        }



    }

    /// <summary>
    /// Follows the same steps and session use as SaveFileFSFile. The only difference is that the
    /// file is read from fotis, so a file is sent only if that table holds data for the key in
    /// Session["nfnf"].
    /// </summary>
    protected void SaveFileFS1File(object sender, EventArgs e)
    {

        Session["nunu"] = 1;

            using (NpgsqlConnection conn = new NpgsqlConnection(GetConnectionStringByName("DefaultConnection")))
            {

                NpgsqlCommand cmda = new NpgsqlCommand("SELECT fstream FROM nast;", conn);

                conn.Open();
                string fileName;

                NpgsqlDataReader dra = cmda.ExecuteReader();
                if (dra.HasRows)
                {
                    while (dra.Read())
                    {

                        Console.WriteLine(dra.GetBoolean(0));

                    }
                }
                else
                {

                    Console.WriteLine("No rows found.");

                }

                dra.Close();

            // Looks up the same dopn value as the other handlers, but in fotis. Which grid's key
            // is in Session["nfnf"] depends on the row the user last picked.
            NpgsqlCommand cmd = new NpgsqlCommand("SELECT foto0, put FROM fotis where dopn = @dopn;", conn);
            cmd.Parameters.AddWithValue("dopn", Convert.ToDecimal(Session["nfnf"]));

            NpgsqlDataReader dr = cmd.ExecuteReader();
            if (dr.HasRows)
            {
                while (dr.Read())
                {


                    fileName = dr.GetString(1);

                    if (dr.IsDBNull(0))
                    {

                        System.Console.WriteLine("{0} is unavailable.", fileName);

                    }
                    else
                    {

                        int rpos = Strings.InStrRev(Strings.Trim(fileName), ".", -1, CompareMethod.Binary);
                        String extension = Strings.Right(Strings.Trim(fileName), Strings.Len(Strings.Trim(fileName)) - rpos);

                        Response.Clear();
                        Response.Buffer = true;
                        Response.ContentType = "application/octet-stream";
                        Response.AddHeader("content-disposition",
                         "attachment;filename=\"" + fileName + "\";filename*=UTF-8''" + Uri.EscapeDataString(fileName));
                        Response.Charset = "";
                        Response.Cache.SetCacheability(HttpCacheability.NoCache);
                        // As in the other handlers, foto0 must be a byte array, or the cast
                        // throws.
                        Response.BinaryWrite((Byte[])dr.GetValue(0));
                        Response.End();


                    }


                }
            }
            else
            {

                System.Console.WriteLine("No records returned.");

            }

            dr.Close();

                conn.Close();

        }



    }

    /// <summary>
    /// Follows the same steps again but reads fotvnu. The first matching row with non-NULL foto0 is
    /// streamed as an attachment, and the request then ends.
    /// </summary>
    protected void SaveFileFS2File(object sender, EventArgs e)
    {

        Session["nunu"] = 1;

            using (NpgsqlConnection conn = new NpgsqlConnection(GetConnectionStringByName("DefaultConnection")))
            {

                NpgsqlCommand cmda = new NpgsqlCommand("SELECT fstream FROM nast;", conn);

                conn.Open();
                string fileName;

                 NpgsqlDataReader dra = cmda.ExecuteReader();
                 if (dra.HasRows)
                 {
                     while (dra.Read())
                     {

                         Console.WriteLine(dra.GetBoolean(0));

                     }
                 }
                 else
                 {

                     Console.WriteLine("No rows found.");

                 }

                 dra.Close();


                 // If Session["nfnf"] is null, Convert.ToDecimal gives 0, so this looks up dopn =
                 // 0.
                 NpgsqlCommand cmd = new NpgsqlCommand("SELECT foto0, put FROM fotvnu where dopn = @dopn;", conn);
                 cmd.Parameters.AddWithValue("dopn", Convert.ToDecimal(Session["nfnf"]));

                 NpgsqlDataReader dr = cmd.ExecuteReader();
                 if (dr.HasRows)
                 {
                    while (dr.Read())
                    {

                    // The file name comes from put. It is used untrimmed in the header even though
                    // the trimmed form is used just below.
                    fileName = dr.GetString(1);


                    if (dr.IsDBNull(0))
                     {

                        System.Console.WriteLine("{0} is unavailable.", fileName);

                    }
                     else
                     {

                         int rpos = Strings.InStrRev(Strings.Trim(fileName), ".", -1, CompareMethod.Binary);
                         String extension = Strings.Right(Strings.Trim(fileName), Strings.Len(Strings.Trim(fileName)) - rpos);

                            Response.Clear();
                            Response.Buffer = true;
                            Response.ContentType = "application/octet-stream";
                            Response.AddHeader("content-disposition",
                             "attachment;filename=\"" + fileName + "\";filename*=UTF-8''" + Uri.EscapeDataString(fileName));
                            Response.Charset = "";
                            Response.Cache.SetCacheability(HttpCacheability.NoCache);
                            Response.BinaryWrite((Byte[])dr.GetValue(0));
                            // Ends the request after the bytes are sent. The closes below run only
                            // when nothing was sent.
                            Response.End();

                         }


                    }

                 }
                 else
                 {

                    System.Console.WriteLine("No records returned.");

                 }

                 dr.Close();

                 conn.Close();

        }



    }
}
