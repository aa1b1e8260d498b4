/*
 * Drives the download buttons of Default.aspx through Browser against the live site and database.
 * Each test stores documents and their file rows under a new organisation, shows one document
 * type, selects a row and posts the button beside the grid. A response with Content-Disposition is
 * a file; one without is the page again.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

// Picking a document in a grid and pressing the button beside it sends the document's stored file.
public class DownloadTests
{
    static async Task<Browser> ShowOrganisation(string naim, string type)
    {
        var browser = await Browser.ShowWholeOrganisation(naim);
        await browser.Raise("DropDownList1", type);
        return browser;
    }

    /// <summary>
    /// The argument is the row's position among the data rows, found by the number's text; with 9
    /// and 7 shown, picking 7 sends Select$1.
    /// </summary>
    static Task Pick(Browser browser, string grid, string key, decimal number) =>
        browser.Raise(grid, argument: "Select$" + browser.Column(grid, key).IndexOf(number.ToString()));

    [Theory]
    [InlineData("Входящие", "vx", "nom", "fotvx", "GridView1", "Button2")]
    [InlineData("Исходящие", "ish", "nomis", "fotis", "GridView2", "Button3")]
    [InlineData("Внутренние", "vnu", "nomis", "fotvnu", "GridView3", "Button4")]
    public async Task ThePickedDocumentsStoredFileIsSent(string type, string table, string key, string files, string grid, string button)
    {
        decimal org = Db.Organisation(out string naim), first = Db.Number(), second = Db.Number();
        Db.Run($"INSERT INTO {table} ({key}, org) VALUES ($1, $3), ($2, $3)", first, second, org);
        Db.Run($"INSERT INTO {files} (dopn, foto0, put) VALUES ($1, $3, 'first.pdf'), ($2, $4, 'second.bin')",
            first, second, new byte[] { 1, 2, 3 }, new byte[] { 0, 255, 10, 13 });
        var browser = await ShowOrganisation(naim, type);

        // Only the chosen type's button is rendered.
        Assert.Equal(new[] { button }, new[] { "Button2", "Button3", "Button4" }.Where(b => browser.Html.Contains($"name=\"{b}\"")));
        await Pick(browser, grid, key, second);
        var response = await browser.Post("Default.aspx", (button, "Скачать файл"));

        Assert.Matches(@"^attachment; ?filename=""second\.bin""; ?filename\*=UTF-8''second\.bin$", Browser.Disposition(response));
        // The bytes include 0, 255 and CR LF, which any text handling would change.
        Assert.Equal(new byte[] { 0, 255, 10, 13 }, await response.Content.ReadAsByteArrayAsync());
        // Post keeps Html unchanged for a file, so this reads the page from the pick.
        Assert.Equal(2, browser.Column(grid, key).Count);
    }

    [Fact]
    public async Task ADocumentWithoutItsFileSendsNothingAndThePageStays()
    {
        decimal org = Db.Organisation(out string naim), noRow = Db.Number(), noContent = Db.Number();
        Db.Run("INSERT INTO vx (nom, org) VALUES ($1, $3), ($2, $3)", noRow, noContent, org);
        Db.Run("INSERT INTO fotvx (dopn, foto0, put) VALUES ($1, NULL, 'empty.pdf')", noContent);
        var browser = await ShowOrganisation(naim, "Входящие");

        foreach (var number in new[] { noRow, noContent })
        {
            await Pick(browser, "GridView1", "nom", number);
            var response = await browser.Post("Default.aspx", ("Button2", "Скачать файл"));

            // Neither a missing fotvx row nor a NULL foto0 yields a file, and the page comes back
            // still listing both.
            Assert.Null(Browser.Disposition(response));
            Assert.Equal(new[] { noRow, noContent }.OrderDescending().Select(n => n.ToString()), browser.Column("GridView1", "nom"));
        }
    }
}
