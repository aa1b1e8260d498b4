/*
 * Handles a change of the document-type drop-down on a PostgreSQL-backed page. It shows the one
 * grid that matches the chosen type, resets several session keys, and looks up the current user,
 * that user's parent record and an organisation number. The three lookups run in order over one
 * open connection, the second reading the result of the first, and they leave what they find in
 * session state and in the local restricted flag. That flag and the status drop-down then pick one
 * of eight query sets, written into all three data sources, which take effect when the grids are
 * rebound at the end.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Npgsql;
using Microsoft.VisualBasic.CompilerServices;

public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Reads DropDownList1 for the grid to show, DropDownList2 for the organisation lookup and
    /// DropDownList3 for the status filter. Session["usverr"] should hold the user's login text; if
    /// no login9 row matches it, the restricted queries are chosen.
    /// </summary>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Session["nini"] is zeroed here and again after binding, so it reads 0 both while the
        // queries are built and once the handler returns.
        Session["nini"] = 0;

        // The three checks are independent ifs on distinct values, so at most one fires. A value
        // other than these three leaves every grid's visibility as it was before this handler ran.
        if (DropDownList1.SelectedValue == "Входящие")
        {
            GridView1.Visible = true;
            GridView2.Visible = false;
            GridView3.Visible = false;
        }
        if (DropDownList1.SelectedValue == "Исходящие")
        {
            GridView1.Visible = false;
            GridView2.Visible = true;
            GridView3.Visible = false;
        }
        if (DropDownList1.SelectedValue == "Внутренние")
        {
            GridView1.Visible = false;
            GridView2.Visible = false;
            GridView3.Visible = true;
        }

        // These three session keys return to fixed starting values on every type change, whichever
        // grid was shown before.
        Session["sese"] = "";
        Session["dese"] = 1;
        Session["serr"] = "";

        // Only Panel3 is left visible; the other three panels are hidden whatever state they were
        // in.
        Panel3.Visible = true;
        Panel4.Visible = false;
        Panel5.Visible = false;
        Panel6.Visible = false;

        decimal organisationNumber;
        string department;
        // If no login9 row matches the user, parentKey keeps this default text and is still passed as
        // @key to the second query.
        string parentKey = "не задан";
        // With no matching login9 row, restricted stays true, so the restricted queries filtered by pop1
        // to pop5 are used.
        bool restricted = true;

        // Organisation 1 is the fallback in Session["baas"]. It stays there only if the rekv
        // lookup below finds no row for DropDownList2's value.
        organisationNumber = 1;
        Session["baas"] = organisationNumber;

        // All three lookups share this connection in sequence. The first yields parentKey, which
        // feeds the second; the third depends on neither.
        var connString = GetConnectionStringByName("DefaultConnection");
        using (var conn = new NpgsqlConnection(connString))
        {
            NpgsqlCommand command = new NpgsqlCommand(@"SELECT parent, viv FROM login9 where text = @usverr;", conn);
            // Convert.ToString turns a missing session entry into an empty string, so a null
            // session value searches for text = '' instead of throwing.
            command.Parameters.AddWithValue("@usverr", Convert.ToString(Session["usverr"]));
            conn.Open();
            NpgsqlDataReader dr = command.ExecuteReader();

            // Output rows
            if (dr.HasRows)
            {
                // If several login9 rows share the same text, each pass overwrites the session
                // values and locals, so the last row read wins. A NULL parent or viv makes
                // GetString or GetBoolean throw.
                while (dr.Read())
                {
                    Console.WriteLine(dr.GetString(0) + "\t" + dr.GetBoolean(1));
                    // Session["aab"] receives the same parent key that parentKey carries into the
                    // second query.
                    Session["aab"] = dr.GetString(0);
                    parentKey = dr.GetString(0);
                    // viv chooses the query family below: false gives the organisation-only
                    // queries, true adds the match on pop1 to pop5.
                    restricted = dr.GetBoolean(1);
                    Session["vivas"] = dr.GetBoolean(1);
                }
            }
            else
            {
                Console.WriteLine("No rows found.");
            }
            // Each reader is closed before the next command executes, since one connection can
            // have only one open reader at a time.
            dr.Close();

            // Looks up the row whose key equals the user's parent and whose own parent is the
            // literal '0_'. Its text goes to Session["aad"], with the last matching row winning.
            // When nothing matches, Session["aad"] is not written and keeps any earlier value.
            command = new NpgsqlCommand("SELECT text, parent FROM login9 where key = @key and parent = '0_' ;", conn);
            command.Parameters.AddWithValue("@key", parentKey);

            dr = command.ExecuteReader();

            // Output rows
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    Console.WriteLine(dr.GetString(0) + "\t" + dr.GetString(1));
                    Session["aad"] = dr.GetString(0);
                    department = dr.GetString(0);
                }
            }
            else
            {
                Console.WriteLine("No rows found.");
            }
            dr.Close();
            // Maps the organisation name selected in DropDownList2 to its nn number, replacing the
            // fallback 1 in Session["baas"]. If several rows match, the last one read is kept.
            command = new NpgsqlCommand("SELECT nn FROM rekv where naim=@naim;", conn);
            command.Parameters.AddWithValue("@naim", DropDownList2.SelectedValue);


            dr = command.ExecuteReader();

            // Output rows
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    Console.WriteLine(dr.GetDecimal(0));
                    Session["baas"] = dr.GetDecimal(0);
                }
            }
            else
            {
                Console.WriteLine("No rows found.");
            }
            dr.Close();

            // The connection closes before any SelectCommand is set; the data sources open their
            // own connections when the grids bind.
            conn.Close();

            // DropDownList3 picks the status filter through four independent checks. A value that
            // matches none of them leaves the three SelectCommand strings untouched by this
            // handler.
            if (DropDownList3.SelectedValue == "Все")
            {
                // The two branches of each status differ only in the pop filter. vx rows sort by
                // nom, and ish and vnu rows by nomis, all descending.
                if (restricted == false)
                {
                    // An empty datt0 or dkk0 becomes 01.01.1900, and an empty nmestonah becomes 0,
                    // so the computed datt, dkk and nmm columns always have a value to sort on.
                    // For example, nmestonah '42' gives nmm 42 and '' gives 0.
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org=@bassa ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org=@bassa ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org=@bassa ORDER BY nomis DESC";
                }
                else
                {
                    // The restricted form keeps only rows where any of pop1 to pop5 equals @uusa
                    // or @adda, in addition to the organisation match on @bassa.
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                }
            }
            // Not-yet-executed rows are those whose completion text is empty: dsnk0 in vx, datisp0
            // in ish and vnu.
            if (DropDownList3.SelectedValue == "Не исполненные")
            {
                if (restricted == false)
                {
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0='' and org=@bassa ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0='' and org=@bassa ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0='' and org=@bassa ORDER BY nomis DESC";
                }
                else
                {
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0='' and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0='' and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0='' and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                }
            }
            // The control filter tests a boolean flag whose name differs by table: ktr in vx, kon
            // in ish and vnu.
            if (DropDownList3.SelectedValue == "На контроле")
            {
                if (restricted == false)
                {
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE ktr=true and org=@bassa ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE kon=true and org=@bassa ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE kon=true and org=@bassa ORDER BY nomis DESC";
                }
                else
                {
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE ktr=true and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE kon=true and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE kon=true and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                }
            }
            // The executed filter is the complement of the not-executed one on the same columns,
            // using <> '' instead of = ''. A NULL in dsnk0 or datisp0 matches neither filter,
            // because SQL comparisons with NULL are never true.
            if (DropDownList3.SelectedValue == "Исполненные")
            {
                if (restricted == false)
                {
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0<>'' and org=@bassa ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0<>'' and org=@bassa ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0<>'' and org=@bassa ORDER BY nomis DESC";
                }
                else
                {
                    SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0<>'' and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nom DESC";
                    SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0<>'' and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                    SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0<>'' and org=@bassa and (pop1=@uusa or pop2=@uusa or pop3=@uusa or pop4=@uusa or pop5=@uusa or pop1=@adda or pop2=@adda or pop3=@adda or pop4=@adda or pop5=@adda) ORDER BY nomis DESC";
                }
            }
        }
        // All three grids are rebound, hidden ones included, so each picks up the SelectCommand
        // just assigned.
        GridView1.DataBind();
        GridView2.DataBind();
        GridView3.DataBind();
        // The chosen type is kept in Session["jura0"] for later requests; nini and pepe are zeroed
        // only after binding has finished.
        Session["jura0"] = DropDownList1.SelectedValue;
        Session["nini"] = 0;
        Session["pepe"] = 0;
    }

}
