using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Npgsql;
using Xunit;

// What a browser does with the site's Web Forms pages: it keeps the session cookie and posts each
// form back with the hidden fields and the values of the lists that the page sent.
public class Browser
{
    static readonly Uri Site = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Site };
    public string Html { get; private set; }

    public static async Task<Browser> SignIn(string name)
    {
        var browser = new Browser();
        await browser.Get("Login.aspx");
        await browser.Post("Login.aspx", ("TextBox1", name), ("Button1", "Войти"));
        return browser;
    }

    // Signed in as a new user whose login9.viv is false, with the organisation chosen.
    public static async Task<Browser> ShowWholeOrganisation(string naim)
    {
        string user = Db.Unique("boss");
        Db.User(user, false, Db.Unique("Отдел "));
        var browser = await SignIn(user);
        await browser.Raise("DropDownList2", naim);
        return browser;
    }

    public async Task<string> Get(string path) => Html = await client.GetStringAsync(path);

    // Posts the current page's form with the given values; a page that comes back becomes the
    // current one, a file does not.
    public async Task<HttpResponseMessage> Post(string path, params (string Name, string Value)[] values)
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input type=\"(?:hidden|text)\"[^>]*>"))
            form[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? "";
        foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Value, "<option[^>]*>").Select(o => o.Value).ToList();
            var chosen = options.FirstOrDefault(o => o.Contains("selected=")) ?? options.FirstOrDefault();
            form[select.Groups[1].Value] = chosen == null ? "" : Attribute(chosen, "value");
        }
        foreach (var (name, value) in values)
            form[name] = value;
        var response = await client.PostAsync(path, new FormUrlEncodedContent(form));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        if (Disposition(response) == null)
            Html = await response.Content.ReadAsStringAsync();
        return response;
    }

    public static string Disposition(HttpResponseMessage response) =>
        response.Content.Headers.TryGetValues("Content-Disposition", out var values) ? string.Join(",", values) : null;

    // A postback raised by a list's change or a grid's link, as the page's __doPostBack does.
    public Task<HttpResponseMessage> Raise(string control, string value = "", string argument = "") =>
        value == "" ? Post("Default.aspx", ("__EVENTTARGET", control), ("__EVENTARGUMENT", argument))
                    : Post("Default.aspx", ("__EVENTTARGET", control), (control, value));

    public Task<HttpResponseMessage> Search(string text) => Post("Default.aspx", ("TextBox1", text), ("Button1", "Найти"));

    // The values of one column of a grid, row by row as shown; empty when the grid shows no rows.
    public List<string> Column(string grid, string column)
    {
        var table = Regex.Match(Html, "<table[^>]*id=\"" + grid + "\".*?</table>", RegexOptions.Singleline);
        var rows = Regex.Matches(table.Value, "<tr.*?</tr>", RegexOptions.Singleline)
            .Select(row => Regex.Matches(row.Value, "<t[hd][^>]*>(.*?)</t[hd]>", RegexOptions.Singleline)
                .Select(cell => WebUtility.HtmlDecode(cell.Groups[1].Value).Trim()).ToList()).ToList();
        if (rows.Count == 0)
            return new List<string>();
        int index = rows[0].IndexOf(column);
        return rows.Skip(1).Select(row => row[index]).ToList();
    }

    static string Attribute(string tag, string name)
    {
        var match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }
}

// The site's own database, reached with the connection string of src/Web.config, for the rows
// that each test inserts under names and numbers of its own.
public static class Db
{
    static readonly string ConnectionString = XDocument.Load(FindWebConfig()).Descendants("add")
        .First(a => (string)a.Attribute("name") == "DefaultConnection").Attribute("connectionString").Value;
    static readonly Random random = new Random();

    public static void Run(string sql, params object[] values)
    {
        using var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        foreach (var value in values)
            command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
        command.ExecuteNonQuery();
    }

    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

    public static decimal Number()
    {
        lock (random) return random.Next(1000, int.MaxValue);
    }

    // A new organisation in rekv; returns its number, and its name through naim.
    public static decimal Organisation(out string naim)
    {
        decimal nn = Number();
        naim = Unique("Орг ");
        Run("INSERT INTO rekv (nn, naim) VALUES ($1, $2)", nn, naim);
        return nn;
    }

    // A user in login9 under a department row (parent '0_') whose text is the department's name.
    public static void User(string name, bool viv, string department)
    {
        string key = Unique("dep");
        Run("INSERT INTO login9 (key, text, parent, viv) VALUES ($1, $2, '0_', false), ($3, $4, $1, $5)",
            key, department, Unique("u"), name, viv);
    }

    static string FindWebConfig()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "Web.config")))
            dir = dir.Parent;
        return Path.Combine(dir.FullName, "src", "Web.config");
    }
}
