/*
 * Rebuilds the page's document lists when an organisation is picked in DropDownList2. The handler
 * resets some session values, then makes three sequential queries on one connection. It reads the
 * signed-in user's login9 row, then the login9 row keyed by that row's parent, then the rekv
 * number for the chosen item, copying the results into session and locals. With the connection
 * closed, it picks one of eight SELECT texts for each of three data sources. The choice depends on
 * DropDownList3's value and the user's flag from login9. The handler then rebinds the three grids
 * and records the chosen organisation in session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Npgsql;

public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Runs on every selection change of DropDownList2, so each session value below is overwritten
    /// on each change rather than accumulated. Session["baas"] ends as the rekv number of the
    /// chosen item when one exists, and 1 otherwise.
    /// </summary>
    protected void DropDownList2_SelectedIndexChanged(object sender, EventArgs e)
    {
        // These four session keys are reset to fixed values before any query runs, so they hold
        // these values even if a later query throws.
        Session["pepe"] = 0;
        Session["serr"] = "";
        Session["sese"] = "";
        Session["dese"] = 1;
        decimal organisationNumber;
        string department;
        // If the user has no login9 row, this placeholder stays in parentKey and is sent as @key
        // to the second query. That query then matches only a row whose key is literally this
        // text.
        string parentKey="не задан";
        // restricted starts true, so a user with no login9 row gets the department-restricted queries
        // rather than the whole organisation.
        bool restricted = true;

        // Default organisation number written to session before the rekv lookup, so
        // Session["baas"] is 1 when the third query finds no row, e.g. when nothing matches the
        // selected item.
        organisationNumber = decimal.One;
        Session["baas"] = organisationNumber;

        // One connection serves all three queries; the using block disposes it even if a query or
        // a reader call throws partway through.
        using (var connection = new NpgsqlConnection(GetConnectionStringByName("DefaultConnection")))
        {
           
            // The same command object is reused for all three queries by swapping CommandText and
            // parameters, so the order of the blocks below matters.
            using (var comand = new NpgsqlCommand("SELECT parent, viv FROM login9 where text = @text;", connection))
            {
                // Convert.ToString turns a missing session value (null) into an empty string, so
                // the query then looks for a login9 row whose text is empty instead of failing on
                // a null parameter.
                comand.Parameters.AddWithValue("@text", Convert.ToString(Session["usverr"]));
                
                // The connection is opened only after the first command is fully prepared, and it
                // stays open across all three readers.
                connection.Open();

                // Each reader must be closed before the next ExecuteReader on the same connection,
                // because a connection carries one open reader at a time.
                using (NpgsqlDataReader reader = comand.ExecuteReader())
                {
                    // выводим данные
                    if (reader.HasRows)
                    {
                        // If several login9 rows share the same text, the loop overwrites the
                        // values on each row, so the last row read wins for parentKey, restricted
                        // and both session keys.
                        while (reader.Read()) // построчно считываем данные
                        {
                            // Console output only; nothing in the page uses it.
                            Console.WriteLine((reader.GetString(0) + "\t" + reader.GetBoolean(1)));
                            Session["aab"] = reader.GetString(0);
                            parentKey = reader.GetString(0);
                            // Column viv is read as a boolean, and it decides between the
                            // organisation-wide and the pop-filtered queries further down.
                            // Example: viv true keeps restricted true, so the queries with the
                            // @uusa/@adda clause are chosen.
                            restricted = reader.GetBoolean(1);
                            Session["vivas"] = reader.GetBoolean(1);
                        }
                    }
                    else
                    {
                        Console.WriteLine("No rows found.");
                    }
                    // Explicit close before the command is reused; the using block would also
                    // dispose the reader, but only at its end.
                    reader.Close();

                }
                // Only login9 rows whose parent is the literal '0_' match, so a parentKey pointing
                // at a deeper row returns nothing and Session["aad"] keeps its earlier value.
                comand.CommandText = "SELECT text, parent FROM login9 where key = @key and parent = '0_' ;";
                // Clearing removes the @text parameter from the first query so that only @key is
                // bound to the new text.
                comand.Parameters.Clear();
                // parentKey holds the parent value read from the first query, so the second query looks
                // up the login9 row whose key equals it and whose parent is '0_'.
                comand.Parameters.AddWithValue("@key", parentKey);

                using (NpgsqlDataReader reader = comand.ExecuteReader())
                {
                    // выводим данные
                    if (reader.HasRows)
                    {
                        // As with the first query, several matching rows leave the last one's text
                        // in Session["aad"] and department.
                        while (reader.Read()) // построчно считываем данные
                        {
                            Console.WriteLine((reader.GetString(0) + "\t" + reader.GetString(1)));
                            Session["aad"] = reader.GetString(0);
                            // department gets the same text that was just stored in
                            // Session["aad"].
                            department = reader.GetString(0);


                        }
                    }
                    else
                    {
                        Console.WriteLine("No rows found.");
                    }
                    // Closing here frees the connection for the rekv query that follows on the
                    // same command.
                    reader.Close();

                }

                // Looks up the number for the item chosen in DropDownList2 by matching its value
                // against rekv.naim.
                comand.CommandText = "SELECT nn FROM rekv where naim=@naim;";
                // Drops @key so that only @naim is bound to this query.
                comand.Parameters.Clear();
                // The ?? guard passes an empty string instead of null if SelectedValue ever yields
                // null.
                comand.Parameters.AddWithValue("@naim", DropDownList2.SelectedValue ?? "");
                using (NpgsqlDataReader reader = comand.ExecuteReader())
                {
                    // выводим данные
                    if (reader.HasRows)
                    {
                        // Several rekv rows with the same naim leave the last nn in
                        // Session["baas"]. No row leaves the value 1 set before the connection was
                        // opened.
                        while (reader.Read()) // построчно считываем данные
                        {
                            Console.WriteLine(reader.GetDecimal(0));
                            Session["baas"] = reader.GetDecimal(0);
                        }
                    }
                    else
                    {
                        Console.WriteLine("No rows found.");
                    }
                    reader.Close();

                }

                // The reader results have all been copied into locals and the session by this
                // point, so the SQL branches below depend only on restricted and the status list.
                connection.Close();
            }
        }

        // The four DropDownList3 checks are separate ifs, but each compares the same value against
        // a different literal, so at most one branch runs. For any other value, none runs and each
        // data source keeps its current SelectCommand. Every branch replaces only the command
        // text. @bassa, @uusa and @adda are not assigned in this method.
        if(DropDownList3.SelectedValue=="Все")
        {
            // restricted false shows every document of the organisation. restricted true adds a filter so only
            // rows where one of pop1 to pop5 equals @uusa or @adda are returned.
            if (restricted == false)
            {

                // The computed columns turn empty text into fixed values so the grids can sort and
                // show them. datt becomes 01.01.1900 when datt0 is empty, and '15.03.2020'
                // otherwise becomes the date 15 March 2020. nmm becomes 0 for an empty nmestonah,
                // and '42' otherwise becomes 42 (up to ten digits). Rows of vx are ordered newest
                // nom first.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa ORDER BY nom DESC";

                // Same pattern for table ish, with dsk computed from dsk0 and ordering by nomis
                // instead of nom.
                SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa ORDER BY nomis DESC";

                // Same pattern for table vnu, with the same columns and ordering as ish.
                SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa ORDER BY nomis DESC";
            }

            else
            {

                // Identical to the unrestricted vx query plus the parenthesised clause. A row
                // passes if any of pop1 to pop5 equals @uusa or @adda, so a row naming the user in
                // pop3 alone is returned.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";

                SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
            }
        }
        // This status keeps rows whose completion field is still empty. For vx that field is
        // dsnk0; for ish and vnu it is datisp0.
        if (DropDownList3.SelectedValue == "Не исполненные")
        {
            if (restricted == false)
            {
                // dsnk0='' keeps vx rows with no value in dsnk0; a row whose dsnk0 holds any text,
                // even one space, is excluded.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0='' and org= @bassa ORDER BY nom DESC";

                // For ish and vnu the same emptiness test uses datisp0 instead of dsnk0.
                SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0='' and org= @bassa ORDER BY nomis DESC";

                SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0='' and org= @bassa ORDER BY nomis DESC";
            }

            else
            {
                // Adds the same pop1 to pop5 clause as the other restricted queries to the
                // empty-dsnk0 condition.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0='' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";

                SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0='' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0='' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
            }
        }
        // This status filters on a boolean flag, ktr for vx and kon for ish and vnu, instead of on
        // an empty text field.
        if (DropDownList3.SelectedValue == "На контроле")
        {
            if (restricted == false)
            {
                // ktr=TRUE excludes rows where ktr is false or NULL.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE ktr=TRUE and org= @bassa ORDER BY nom DESC";

                // ish and vnu use kon as their flag column instead of ktr.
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
        // The exact opposite of the empty-field status: dsnk0<>'' and datisp0<>'' keep only rows
        // whose completion field holds text. Rows where that field is NULL match neither status,
        // because both comparisons with NULL are not true.
        if (DropDownList3.SelectedValue == "Исполненные")
        {
            if (restricted == false)
            {
                // Same vx query as the unrestricted ones above except for the dsnk0<>'' condition.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0<>'' and org= @bassa ORDER BY nom DESC";

                SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0<>'' and org= @bassa ORDER BY nomis DESC";

                SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0<>'' and org= @bassa ORDER BY nomis DESC";
            }

            else
            {
                // Restricted form of the filled-dsnk0 query, with the same pop1 to pop5 clause as
                // the other restricted branches.
                SqlDataSource1.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vx WHERE dsnk0<>'' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC";

                SqlDataSource2.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM ish WHERE datisp0<>'' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";

                SqlDataSource3.SelectCommand = "SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  nmestonah='' THEN to_number('0', '9999999999') ELSE to_number(nmestonah, '9999999999') END) AS nmm FROM vnu WHERE datisp0<>'' and org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC";
            }
        }
      


        // DataBind runs the SelectCommand chosen above, so each grid shows rows for the new
        // organisation and status. Binding before the text is set would show the previous query's
        // rows.
        GridView1.DataBind();
        GridView2.DataBind();
        GridView3.DataBind();
        // Set only after all three grids are bound, so an exception in a query or bind leaves this
        // key and Session["orgaa"] at their earlier values.
        Session["organ"] = "Yes";
        // Stores the raw selected text, while Session["baas"] holds the rekv number looked up from
        // it.
        Session["orgaa"] = DropDownList2.SelectedValue;
    }



}
