/*
 * Drives the login page of a running copy of the site through Browser, then checks the returned
 * HTML and the rows written to LoginDetails and LogDetails through SiteFixture.Sql. LoginTests
 * shares one SiteFixture for the whole class, so rows from earlier tests stay in its database.
 * MsaAndTraceSite starts its own copy with edited web.config settings, and MsaAndTraceLoginTests
 * runs against that copy.
 */
using System.Net;
using Xunit;

namespace eScheduler.Tests;

public class LoginTests : IClassFixture<SiteFixture>
{
    /// <summary>
    /// UserKey that the admin user's LoginDetails rows carry in the seeded database; queries filter
    /// on it to find admin's sessions.
    /// </summary>
    private const string AdminKey = "e6016ef2-b038-4964-81f8-746b1b364c16";
    private readonly SiteFixture site;

    public LoginTests(SiteFixture site)
    {
        this.site = site;
        // xUnit builds a new instance for every test while the fixture stays shared, so this runs
        // before each test. Without it, a session left active by an earlier test would make the
        // next admin login return the already-logged-in confirmation instead of a redirect.
        site.Sql("UPDATE LoginDetails SET IsActive = 0;");
    }

    [Fact]
    public void FirstVisit_ShowsTheEnglishFormAndRefusesWithoutALicence()
    {
        // A new Browser has no cookies, so this is a first visit.
        var browser = new Browser(site);
        var page = browser.Get("/Admin/LoginForm.aspx");

        Assert.Contains("eScheduler Login", page.Html);
        Assert.Equal("User Name", page.Text("lblUserName"));
        Assert.Equal("Version 1.0.0", page.Text("lblApplicationVersion"));
        Assert.Contains("<option value=\"Admin/AdminPage.aspx\">AdminPage</option>", page.Html);
        Assert.Contains("<option selected=\"selected\" value=\"eScheduler/NewResourceAllocationCalendar_ByOrder.aspx\">", page.Html);
        // The fresh copy's licence check fails, so the page shows an alert and renders the login
        // button disabled.
        Assert.Contains("alert('The licence information is invalid.", page.Html);
        Assert.Matches("<input type=\"submit\" name=\"btnLogin\"[^>]*disabled=\"disabled\"", page.Html);
    }

    [Fact]
    public void UnknownBrowserLanguage_FallsBackToEnglish()
    {
        var browser = new Browser(site);
        // Send is used instead of Get so that this one request can carry a German Accept-Language;
        // the label must still come back in English.
        var page = browser.Send(new HttpRequestMessage(HttpMethod.Get, site.BaseUrl + "/Admin/LoginForm.aspx")
        { Headers = { { "Accept-Language", "de-DE" } } });

        Assert.Equal(HttpStatusCode.OK, page.Status);
        Assert.Equal("Password", page.Text("lblPassword"));
    }

    [Fact]
    public void Admin_LogsIn_ToTheChosenStartPageWithCookiesAndALoginRow()
    {
        var page = new Browser(site).Login("admin", "Admin#2026");

        // Browser does not follow redirects, so a 302 and its Location show where a successful
        // login sends the user.
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.EndsWith("/eScheduler/NewResourceAllocationCalendar_ByOrder.aspx", page.Location);
        Assert.Contains("authCookie=", page.SetCookies);
        Assert.Contains(".MONOAUTH=", page.SetCookies);
        // sqlite3 prints the columns of a row joined by '|', so "Login|1" means the newest admin
        // row is an active Login row.
        Assert.Equal("Login|1", site.Sql($"SELECT Action, IsActive FROM LoginDetails WHERE UserKey = '{AdminKey}' ORDER BY LoginID DESC LIMIT 1;"));

        // A second user with a different start page shows that the redirect follows the chosen
        // dropdown value.
        var planner = new Browser(site).Login("planner", "Planner#2026", startIn: "Admin/AdminPage.aspx");
        Assert.EndsWith("/Admin/AdminPage.aspx", planner.Location);
    }

    [Theory]
    [InlineData("admin", "wrong", "Login unsuccessful. Please check your user name and password.")]
    [InlineData("nobody", "Admin#2026", "Invalid user name.")]
    [InlineData("msa", "msa", "Login unsuccessful. Please check your user name and password.")]
    [InlineData("nomap", "Planner#2026", "No company or service center is mapped to this user. Please contact your administrator.")]
    public void Refusals_ShowTheirMessageAndStayOnThePage(string user, string password, string message)
    {
        // Creates 'nomap' with the planner's application name and password, so the planner's
        // password gets past the password check. OR IGNORE lets every theory case run the insert
        // again.
        site.Sql("INSERT OR IGNORE INTO Users (pId, Username, ApplicationName, Password, IsApproved, LastActivityDate, LastPasswordChangedDate, CreationDate, IsLockedOut) " +
            "SELECT 'a1b2c3d4-0000-4000-8000-000000000001', 'nomap', ApplicationName, Password, 1, CreationDate, CreationDate, CreationDate, 0 FROM Users WHERE Username = 'planner';");

        var page = new Browser(site).Login(user, password);

        Assert.Equal(HttpStatusCode.OK, page.Status);
        Assert.Equal(message, page.Text("lblStatusMessage"));
        // After a refusal the password box must come back empty; compare the confirmation case
        // below, where it is refilled.
        Assert.DoesNotMatch("name=\"txtPassword\"[^>]*value=", page.Html);
    }

    [Fact]
    public void SecondLogin_AsksToEndTheOpenSession_ThenEndsIt()
    {
        new Browser(site).Login("admin", "Admin#2026");
        // Keeps the first session's id so that the test can check later that this exact row was
        // closed.
        string first = site.Sql($"SELECT MAX(LoginID) FROM LoginDetails WHERE UserKey = '{AdminKey}';");

        var browser = new Browser(site);
        // A separate Browser with its own cookies logs in as the same user while the first session
        // is still active.
        var asked = browser.Login("admin", "Admin#2026");
        Assert.Equal(HttpStatusCode.OK, asked.Status);
        Assert.Contains("confirm('User admin is already logged in.", asked.Html);
        // The password is written back into the form so the confirming post-back can send it
        // again.
        Assert.Contains("id=\"txtPassword\" value=\"Admin#2026\"", asked.Html);

        // The view state comes from the asked page's hidden fields; hdnConfirmYesNo="yes"
        // overrides the hidden field's value and answers the confirm.
        var confirmed = browser.PostBack(asked, new() { ["txtUserId"] = "admin", ["txtPassword"] = "Admin#2026", ["hdnConfirmYesNo"] = "yes",
            ["ddlStartInPage"] = "eScheduler/NewResourceAllocationCalendar_ByOrder.aspx" }, "btnLogin");
        Assert.Equal(HttpStatusCode.Found, confirmed.Status);
        Assert.Equal("0", site.Sql($"SELECT IsActive FROM LoginDetails WHERE LoginID = {first};"));
        // Exactly one admin session stays active, the new one.
        Assert.Equal("1", site.Sql($"SELECT COUNT(*) FROM LoginDetails WHERE UserKey = '{AdminKey}' AND IsActive = 1;"));
    }

    [Fact]
    public void BrowserClosed_RecordsTheLogoutAndEndsTheSession()
    {
        var browser = new Browser(site);
        browser.Login("planner", "Planner#2026");

        // Same Browser, so the request carries the session cookies from the login above.
        browser.Get("/Admin/LoginForm.aspx?BrowserClosed=Y");

        Assert.Equal("BrowserClosed|0", site.Sql("SELECT Action, IsActive FROM LoginDetails ORDER BY LoginID DESC LIMIT 1;"));
        // sqlite3 prints NULL as an empty string, so a non-empty value means an end time was
        // stored.
        Assert.NotEqual("", site.Sql("SELECT LoginEndTime FROM LoginDetails ORDER BY LoginID DESC LIMIT 1;"));
        // With the session ended, an inner page returns only the script that closes popups after a
        // timeout.
        Assert.Contains("CloseAdminPopupAfterSessionTimeout();", browser.Get("/eScheduler/AddOrganisationHoliday.aspx").Html);
    }

    [Fact]
    public void JavascriptError_IsLogged()
    {
        // The page method takes every value as a JSON string, line and column numbers included.
        var answer = new Browser(site).PageMethod("/Admin/LoginForm.aspx/GetJavascriptError",
            "{\"message\":\"x is not defined\",\"source\":\"LoginForm.aspx\",\"lineno\":\"12\",\"colno\":\"5\"}");

        Assert.Equal(HttpStatusCode.OK, answer.Status);
        // The five columns joined by '|': the method name is the source file, and the line and
        // column end up in StackTrace.
        Assert.Equal("LoginForm.aspx|Exception|Javascript|x is not defined|lineno: 12 colno: 5",
            site.Sql("SELECT MethodName, Message, Source, ExceptionMessage, StackTrace FROM LogDetails WHERE Source = 'Javascript';"));
    }
}

/// <summary>The site with EnableMSA and EnableLog on, an msa password of its own and no TraceLogUsers setting.</summary>
public class MsaAndTraceSite : SiteFixture
{
    /// <summary>
    /// The prepare callback runs after the database is built and before the server starts, so the
    /// server reads these settings at startup.
    /// </summary>
    public MsaAndTraceSite() : base(site =>
    {
        site.SetAppSetting("EnableMSA", "true"); site.SetAppSetting("MSAPassword", "Msa#2026"); site.SetAppSetting("EnableLog", "true");
        string config = Path.Combine(site.Root, "web.config");
        // Removes the element instead of setting it, because SetAppSetting can only change a
        // value. If the text does not match exactly, Replace leaves the file unchanged and raises
        // no error.
        File.WriteAllText(config, File.ReadAllText(config).Replace("<add key=\"TraceLogUsers\" value=\"\" />", ""));
    }) { }
}

public class MsaAndTraceLoginTests : IClassFixture<MsaAndTraceSite>
{
    private readonly MsaAndTraceSite site;

    public MsaAndTraceLoginTests(MsaAndTraceSite site) => this.site = site;

    [Fact]
    public void Msa_LogsInThroughTheESchedulerMappings_AndTheMethodsAreTraced()
    {
        var browser = new Browser(site);
        var page = browser.Login("msa", "Msa#2026");

        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.EndsWith("/eScheduler/NewResourceAllocationCalendar_ByOrder.aspx", page.Location);
        // This copy's LoginDetails starts empty and is never cleared here, so a count of zero
        // means the msa login wrote no session row.
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM LoginDetails;"));
        Assert.Equal(HttpStatusCode.OK, browser.Get("/eScheduler/AddOrganisationHoliday.aspx").Status);
        // One line per log row, in insertion order, so every Contains check below searches the
        // whole trace.
        string traced = site.Sql("SELECT MethodName || ' ' || Message FROM LogDetails ORDER BY LogID;");
        Assert.Contains("LoginForm.btnLogin_Click Method Start", traced);
        Assert.Contains("LoginForm.GetUsersRights Method End", traced);
        foreach (string method in new[] { "Page_Load", "GetServiceCenters", "ApplyCultureSpecificNames" })
            Assert.Contains("AddOrganisationHoliday." + method + " Method End", traced);
    }
}
