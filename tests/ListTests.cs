/*
 * Checks what the grids of Default.aspx list, through Browser against the live site and database.
 * Each test stores rows under a new organisation, so only its own rows can show. It then posts
 * list changes and searches, reading one grid column in shown order. Most tests sign in as an
 * unrestricted user; the last two sign in as a user whose rows are narrowed by name.
 */
using System.Threading.Tasks;
using Xunit;

// The lists of Default.aspx: organisation, document type, status and search, and the rights that
// login9 gives.
public class ListTests
{
    [Fact]
    public async Task AboutShowsTheVersionText()
    {
        // A new Browser has no session, so the page needs no sign-in.
        var html = await new Browser().Get("About.aspx");
        Assert.Contains("Регистрация документов организации 4.5 версия MS SQL (Web клиент)", html);
    }

    [Fact]
    public async Task ChoosingAnOrganisationListsItsIncomingDocumentsHighestNumberFirst()
    {
        // The other organisation's row 8 must stay out. The order 9, 7, 5 is by number, not by
        // insertion order.
        decimal org = Db.Organisation(out string naim), other = Db.Organisation(out _);
        Db.Run("INSERT INTO vx (nom, org) VALUES (5, $1), (9, $1), (7, $1), (8, $2)", org, other);

        var browser = await Browser.ShowWholeOrganisation(naim);

        Assert.Equal(new[] { "9", "7", "5" }, browser.Column("GridView1", "nom"));
    }

    [Fact]
    public async Task EachDocumentTypeShowsItsOwnGridWithItsOwnTablesRows()
    {
        decimal org = Db.Organisation(out string naim);
        Db.Run("INSERT INTO vx (nom, org) VALUES (1, $1)", org);
        Db.Run("INSERT INTO ish (nomis, org) VALUES (2, $1)", org);
        Db.Run("INSERT INTO vnu (nomis, org) VALUES (3, $1)", org);
        var browser = await Browser.ShowWholeOrganisation(naim);

        await browser.Raise("DropDownList1", "Исходящие");
        // The previous type's grid gives no rows, whether it is absent or empty.
        Assert.Empty(browser.Column("GridView1", "nom"));
        Assert.Equal(new[] { "2" }, browser.Column("GridView2", "nomis"));

        await browser.Raise("DropDownList1", "Внутренние");
        Assert.Empty(browser.Column("GridView2", "nomis"));
        Assert.Equal(new[] { "3" }, browser.Column("GridView3", "nomis"));
    }

    [Fact]
    public async Task EachStatusKeepsTheRightRowsInEachTable()
    {
        // 1 is open, 2 is done, 3 is open and under control.
        decimal org = Db.Organisation(out string naim);
        // vx keeps the done date and control flag in dsnk0 and ktr, while ish and vnu use datisp0
        // and kon. An empty date counts as not done.
        Db.Run("INSERT INTO vx (nom, org, dsnk0, ktr) VALUES (1, $1, '', false), (2, $1, '01.02.2024', false), (3, $1, '', true)", org);
        foreach (var table in new[] { "ish", "vnu" })
            Db.Run("INSERT INTO " + table + " (nomis, org, datisp0, kon) VALUES (1, $1, '', false), (2, $1, '01.02.2024', false), (3, $1, '', true)", org);
        var browser = await Browser.ShowWholeOrganisation(naim);

        foreach (var (type, grid, key) in new[] { ("Входящие", "GridView1", "nom"), ("Исходящие", "GridView2", "nomis"), ("Внутренние", "GridView3", "nomis") })
        {
            await browser.Raise("DropDownList1", type);
            await browser.Raise("DropDownList3", "Не исполненные");
            // An open row under control still counts as not done, so 3 and 1 both show.
            Assert.Equal(new[] { "3", "1" }, browser.Column(grid, key));
            await browser.Raise("DropDownList3", "На контроле");
            Assert.Equal(new[] { "3" }, browser.Column(grid, key));
            await browser.Raise("DropDownList3", "Исполненные");
            Assert.Equal(new[] { "2" }, browser.Column(grid, key));
            await browser.Raise("DropDownList3", "Все");
            Assert.Equal(new[] { "3", "2", "1" }, browser.Column(grid, key));
        }
    }

    [Fact]
    public async Task SearchFindsAWordAfterCleaningAndAnEmptyBoxListsTheWholeOrganisation()
    {
        decimal org = Db.Organisation(out string naim);
        Db.Run("INSERT INTO vx (nom, org, tema) VALUES (1, $1, 'квартальный отчёт'), (2, $1, 'приказ')", org);
        var browser = await Browser.ShowWholeOrganisation(naim);

        // The padding, the word select and the apostrophe must not block the match, so "отчёт"
        // finds row 1's "квартальный отчёт".
        await browser.Search("  select от'чёт ");
        Assert.Equal(new[] { "1" }, browser.Column("GridView1", "nom"));

        // An empty box returns the whole organisation, highest first.
        await browser.Search("");
        Assert.Equal(new[] { "2", "1" }, browser.Column("GridView1", "nom"));
    }

    [Fact]
    public async Task ARestrictedUserSeesOnlyDocumentsNamingTheUserOrTheDepartmentInListAndSearch()
    {
        // viv true makes this user restricted. Row 1 names the user in pop3 and row 2 names the
        // department in pop5. Row 3 names someone else and row 4 no one; only rows 1 and 2 are
        // expected.
        string user = Db.Unique("clerk"), department = Db.Unique("Отдел ");
        Db.User(user, true, department);
        decimal org = Db.Organisation(out string naim);
        Db.Run("INSERT INTO vx (nom, org, tema, pop3, pop5, pop1) VALUES (1, $1, 'приказ', $2, '', ''), " +
               "(2, $1, 'приказ', '', $3, ''), (3, $1, 'приказ', '', '', 'другой'), (4, $1, 'приказ', '', '', '')", org, user, department);
        // Signing in directly keeps the login9 row created above, rather than the unrestricted
        // user that ShowWholeOrganisation would make.
        var browser = await Browser.SignIn(user);

        await browser.Raise("DropDownList2", naim);
        Assert.Equal(new[] { "2", "1" }, browser.Column("GridView1", "nom"));

        await browser.Search("приказ");
        Assert.Equal(new[] { "2", "1" }, browser.Column("GridView1", "nom"));
    }

    [Fact]
    public async Task ANameWithNoLogin9RowGetsTheRestrictedListInSearchToo()
    {
        // No Db.User call, so this name has no login9 row. It is still expected to get the
        // narrowed list, matched here through pop2.
        string user = Db.Unique("nobody");
        decimal org = Db.Organisation(out string naim);
        Db.Run("INSERT INTO vx (nom, org, tema, pop2) VALUES (1, $1, 'приказ', $2), (2, $1, 'приказ', '')", org, user);
        var browser = await Browser.SignIn(user);

        await browser.Raise("DropDownList2", naim);
        Assert.Equal(new[] { "1" }, browser.Column("GridView1", "nom"));

        await browser.Search("приказ");
        Assert.Equal(new[] { "1" }, browser.Column("GridView1", "nom"));
    }
}
