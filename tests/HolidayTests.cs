/*
 * Logs in with a browser time-zone offset, opens the organisation-holiday page, and drives its
 * postbacks: year filter, paging, add form, edit and delete links, and cancel. Results are checked
 * in two places: the grid's label text, extracted by regex, and the OrganisationHoliday rows, read
 * through site.Sql, which joins columns with '|'. The offset is in minutes, UTC minus local time.
 * Display subtracts it and saving adds it, so an offset of 300 shows a midnight-UTC holiday five
 * hours earlier, on the previous day. Every test shares one site, so rows inserted by one test
 * stay for the next.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace eScheduler.Tests;

/// <summary>
/// The organisation-holiday page, opened after a login. Tests that change holidays use 2028,
/// which the seed leaves empty.
/// </summary>
public class HolidayTests : IClassFixture<SiteFixture>
{
    private const string PagePath = "/eScheduler/AddOrganisationHoliday.aspx";
    private readonly SiteFixture site;

    public HolidayTests(SiteFixture site) => this.site = site;

    /// <summary>Logs in with the browser's offset and opens the page.</summary>
    private (Browser, Page) Open(string user = "admin", string password = "Admin#2026", string offset = "0")
    {
        var browser = new Browser(site);
        Assert.Equal(HttpStatusCode.Found, browser.Login(user, password, confirm: "yes", offset: offset).Status);
        return (browser, browser.Get(PagePath));
    }

    /// <summary>
    /// Collects, in page order, the HTML-decoded text of each element whose id has "_label_N", one
    /// entry per grid row.
    /// </summary>
    private static List<string> Column(Page page, string label) =>
        Regex.Matches(page.Html, "_" + label + "_\\d+\">([^<]*)<").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();

    /// <summary>The grid row (ctlNN) that shows the holiday.</summary>
    private static string RowOf(Page page, string name) =>
        Regex.Match(page.Html, "gvHolidays_(ctl\\d+)_lblHolidayName_\\d+\">" + Regex.Escape(name) + "<").Groups[1].Value;

    /// <summary>
    /// Choosing a year is a postback whose event target is the drop-down itself.
    /// </summary>
    private static Page ShowYear(Browser browser, Page page, string year) =>
        browser.PostBack(page, new() { ["ddlYear"] = year }, eventTarget: "ddlYear");

    private static Page OpenForm(Browser browser, Page page) => browser.PostBack(page, new(), "btnAddTop");

    private static Page Save(Browser browser, Page form, string name, string date, string button = "btnSaveHoliday", params string[] centres)
    {
        var fields = new Dictionary<string, string> { ["txtHolidayName"] = name, ["txtHolidayDate"] = date };
        // Only a centre's last character is used: "1" posts chkServiceCenter$1 = SC01, and "12"
        // would post chkServiceCenter$2 = SC02.
        foreach (string centre in centres)
            fields["chkServiceCenter$" + centre[^1]] = "SC0" + centre[^1];
        return browser.PostBack(form, fields, button);
    }

    [Fact]
    public void List_ShowsTheCompanyHolidaysInTheUserTimeZone_PagedAndFilteredByYear()
    {
        // SC040 and SC04 share a prefix. The query wraps ServiceCenter in commas, so ",SC040,"
        // does not match "%,SC04,%" and each holiday shows only its own centre.
        site.Sql("INSERT INTO ServiceCenter VALUES ('SC040', 'C100', 'Harbour Depot'), ('SC04', 'C100', 'West Depot');" +
            "INSERT INTO OrganisationHoliday (CompanyID, HolidayName, HolidayDate, ServiceCenter) VALUES " +
            "('C100', 'Harbour Day', '2029-01-02 00:00:00', 'SC040'), ('C100', 'West Day', '2029-01-03 00:00:00', 'SC04');");
        var (browser, page) = Open(offset: "300");

        // The first grid page holds ten rows; the rest are reached through Page$2 below.
        Assert.Equal(10, Column(page, "lblHolidayName").Count);
        Assert.Equal("31/12/2025", Column(page, "lblHolidayDate")[0]);
        Assert.Equal("North Depot|South Depot|East Depot", Column(page, "lblServiceCenter")[0]);
        Assert.DoesNotContain("Founders Day", page.Html);
        Assert.Contains("<option value=\"2027\">2027</option>", page.Html);

        var second = browser.PostBack(page, new() { ["__EVENTARGUMENT"] = "Page$2" }, eventTarget: "gvHolidays");
        Assert.Equal("Christmas Day", Column(second, "lblHolidayName")[0]);

        var year = ShowYear(browser, page, "2027");
        // The year filter uses the stored UTC year while the dates are shown shifted back five
        // hours. That is why a holiday stored at midnight on the first day of 2027 appears as the
        // last day of the year before.
        Assert.Equal(["31/12/2026", "25/03/2027", "30/04/2027", "24/12/2027", "25/12/2027"], Column(year, "lblHolidayDate"));
        Assert.Equal(["Harbour Depot", "West Depot"], Column(ShowYear(browser, page, "2029"), "lblServiceCenter"));
    }

    [Fact]
    public void Add_SavesTheDateInUtc_RefusesTheSameDate_AndNeedsAName()
    {
        // An offset of -60 puts local time an hour ahead of UTC, so the entered midnight is stored
        // one hour earlier, on the previous day.
        var (browser, page) = Open(offset: "-60");
        var form = OpenForm(browser, page);

        var saved = Save(browser, form, "Test Add", "10/01/2028", centres: ["1", "2"]);
        Assert.Equal("Holiday added successfully.", saved.Text("lblMessage"));
        Assert.Contains("<option value=\"2028\">2028</option>", saved.Html);
        Assert.Equal("C100|2028-01-09 23:00:00|SC01,SC02", site.Sql("SELECT CompanyID, HolidayDate, ServiceCenter FROM OrganisationHoliday WHERE HolidayName = 'Test Add';"));

        // HolidayExists finds the first row on that date (no holiday is excluded on insert), so
        // Insert returns 0 and the page reports the duplicate.
        var again = Save(browser, form, "Test Add again", "10/01/2028", centres: ["1"]);
        Assert.Equal("A holiday already exists on this date.", again.Text("lblMessage"));

        var nameless = Save(browser, form, "", "11/01/2028", centres: ["1"]);
        Assert.Equal("*", nameless.Text("rfvHolidayName"));
        // The name pattern's space skips the first "Test Add" row, and the date prefix catches the
        // nameless entry, which would have been stored at 23:00 on the day before the entered
        // date.
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM OrganisationHoliday WHERE HolidayName LIKE 'Test Add %' OR HolidayDate LIKE '2028-01-1%';"));
    }

    [Fact]
    public void SaveAndAdd_SavesAndLeavesAnEmptyFormOpen()
    {
        var (browser, page) = Open();

        // Uses the default offset 0, so no shift applies; the save-and-add button saves centre
        // SC03 and then reopens the form.
        var next = Save(browser, OpenForm(browser, page), "Test Save and Add", "05/02/2028", "btnSaveAndAddTop", "3");

        Assert.Equal("SC03", site.Sql("SELECT ServiceCenter FROM OrganisationHoliday WHERE HolidayName = 'Test Save and Add';"));
        Assert.Equal("Holiday added successfully.", next.Text("lblMessage"));
        Assert.Matches("<input type=\"text\" maxlength=\"100\" name=\"txtHolidayName\"", next.Html);
        Assert.Contains("name=\"btnSaveHoliday\"", next.Html);
    }

    [Fact]
    public void Edit_FillsTheFormFromTheRow_AndSavesTheChange()
    {
        // Inserted at midnight UTC; with offset 0 the form shows the same day.
        site.Sql("INSERT INTO OrganisationHoliday (CompanyID, HolidayName, HolidayDate, ServiceCenter) VALUES ('C100', 'Test Edit', '2028-03-01 00:00:00', 'SC01,SC03');");
        var (browser, page) = Open();
        var year = ShowYear(browser, page, "2028");

        // The edit link's event target is built from the row's ctlNN naming-container id.
        var form = browser.PostBack(year, new(), eventTarget: "gvHolidays$" + RowOf(year, "Test Edit") + "$lnkEdit");
        Assert.Contains("value=\"Test Edit\"", form.Html);
        Assert.Contains("value=\"01/03/2028\"", form.Html);
        // The row's comma list SC01,SC03 becomes exactly those two checked boxes.
        Assert.Equal(["SC01", "SC03"], Regex.Matches(form.Html, "checked=\"checked\"[^>]*value=\"(SC\\d+)\"").Select(m => m.Groups[1].Value));

        var saved = Save(browser, form, "Test Edited", "02/03/2028", centres: ["2"]);
        Assert.Equal("Holiday updated successfully.", saved.Text("lblMessage"));
        Assert.Equal("2028-03-02 00:00:00|SC02", site.Sql("SELECT HolidayDate, ServiceCenter FROM OrganisationHoliday WHERE HolidayName = 'Test Edited';"));
    }

    [Fact]
    public void Edit_EnablesOnlyTheUsersOwnCentres()
    {
        // INSERT OR IGNORE keeps this from failing when another test has already added these
        // centres to the shared site.
        site.Sql("INSERT OR IGNORE INTO ServiceCenter VALUES ('SC040', 'C100', 'Harbour Depot'), ('SC04', 'C100', 'West Depot');" +
            "INSERT INTO UserServiceCenter VALUES ('jdoe', 'C100', 'SC040', 0);" +
            "INSERT INTO OrganisationHoliday (CompanyID, HolidayName, HolidayDate, ServiceCenter) VALUES ('C100', 'Test Edit West', '2028-06-01 00:00:00', 'SC04');");
        var (browser, page) = Open("jdoe", "Jdoe#2026");
        var year = ShowYear(browser, page, "2028");

        var form = browser.PostBack(year, new(), eventTarget: "gvHolidays$" + RowOf(year, "Test Edit West") + "$lnkEdit");
        // The disabled boxes are the centres jdoe is not mapped to. SC04 is among them even though
        // SC040 is jdoe's, so centre IDs are compared whole.
        Assert.Equal(["SC02", "SC03", "SC04"], Regex.Matches(form.Html, "disabled=\"disabled\"[^>]*value=\"(\\w+)\"").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void Delete_RemovesTheRow_AndCancelClosesTheFormUnsaved()
    {
        site.Sql("INSERT INTO OrganisationHoliday (CompanyID, HolidayName, HolidayDate, ServiceCenter) VALUES " +
            "('C100', 'Test Delete', '2028-04-01 00:00:00', 'SC01'), ('C100', 'Test Kept', '2028-04-02 00:00:00', 'SC01');");
        var (browser, page) = Open();
        var year = ShowYear(browser, page, "2028");

        var deleted = browser.PostBack(year, new(), eventTarget: "gvHolidays$" + RowOf(year, "Test Delete") + "$lnkDelete");
        Assert.DoesNotContain("Test Delete", deleted.Html);
        // After the delete, the grid keeps the chosen year selected.
        Assert.Contains("<option selected=\"selected\" value=\"2028\">2028</option>", deleted.Html);
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM OrganisationHoliday WHERE HolidayName = 'Test Delete';"));

        var form = OpenForm(browser, deleted);
        // Cancel discards the filled-in fields: nothing is saved, and the page returns to the
        // grid.
        var cancelled = browser.PostBack(form, new() { ["txtHolidayName"] = "Test Cancel", ["txtHolidayDate"] = "03/04/2028" }, "btnCancel");
        Assert.DoesNotContain("name=\"txtHolidayName\"", cancelled.Html);
        Assert.Contains("id=\"gvHolidays\"", cancelled.Html);
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM OrganisationHoliday WHERE HolidayName = 'Test Cancel';"));
    }

    [Fact]
    public void Rights_AViewerSeesTheListWithoutAddEditOrDelete()
    {
        var (_, admin) = Open();
        Assert.Contains("name=\"btnAddTop\"", admin.Html);
        Assert.Contains("$lnkEdit", admin.Html);
        Assert.Contains("$lnkDelete", admin.Html);

        // The planner can read the same ten rows, but the add button and the edit and delete links
        // are not rendered at all.
        var (_, viewer) = Open("planner", "Planner#2026");
        Assert.Equal(10, Column(viewer, "lblHolidayName").Count);
        Assert.DoesNotContain("name=\"btnAddTop\"", viewer.Html);
        Assert.DoesNotContain("$lnkEdit", viewer.Html);
        Assert.DoesNotContain("$lnkDelete", viewer.Html);
    }

    [Fact]
    public void WithoutASession_ThePageSendsTheBrowserToTheLogin()
    {
        // A browser with no login gets a page whose script closes the popup and sends it to the
        // login form with TimeOut=TRUE.
        var page = new Browser(site).Get(PagePath);

        Assert.Contains("CloseAdminPopupAfterSessionTimeout();", page.Html);
        Assert.Contains("\"../Admin/LoginForm.aspx?TimeOut=TRUE\"", page.Html);
    }
}
