/*
 * Runs the directory login tests against a site whose LDAPPath points at a local directory server
 * that runs as a node process. The fixture starts that process once per test class and kills it on
 * dispose. Each test sets EnableADAuthentication and UsePrincipleName in ApplicationSettings, logs
 * in through a Browser, and checks the outcome. Success shows as a 302 Found plus the UserKey of
 * the newest 'Login' row in LoginDetails; failure shows as a 200 OK carrying the status label's
 * message.
 */
using System.Diagnostics;
using System.Net;
using Xunit;

namespace eScheduler.Tests;

/// <summary>
/// The site with the directory stand-in (stubs/ldap) at its LDAPPath and the DomainName appSetting set.
/// Each test sets EnableADAuthentication and UsePrincipleName as it needs them.
/// </summary>
public class DirectorySite : SiteFixture
{
    /// <summary>
    /// The field is static because the lambda given to the base constructor cannot reach instance
    /// members; Dispose then kills the same process.
    /// </summary>
    private static Process directory;

    public DirectorySite() : base(site =>
    {
        int port = FreePort();
        directory = Process.Start(new ProcessStartInfo("node", $"{Path.Combine(Repository, "stubs", "ldap", "server.js")} {port}") { RedirectStandardOutput = true });
        // Blocks until the server writes its first line of output, so the settings below are
        // written after the server has started producing output.
        directory.StandardOutput.ReadLine();
        // DomainUserAuth reads this row and trims any '/' from its ends before binding.
        site.Sql($"UPDATE ApplicationSettings SET SettingValue = 'LDAP://127.0.0.1:{port}/DC=escheduler,DC=local' WHERE SettingKey = 'LDAPPath';");
        site.SetAppSetting("DomainName", "escheduler.local");
    }) { }

    /// <summary>
    /// Both values go straight into the SQL text, so callers pass only fixed literals such as "1"
    /// or "false".
    /// </summary>
    public void Settings(string enableAD, string usePrincipleName) =>
        Sql($"UPDATE ApplicationSettings SET SettingValue = '{enableAD}' WHERE SettingKey = 'EnableADAuthentication';" +
            $"UPDATE ApplicationSettings SET SettingValue = '{usePrincipleName}' WHERE SettingKey = 'UsePrincipleName';");

    public override void Dispose()
    {
        directory.Kill();
        base.Dispose();
    }
}

public class DirectoryLoginTests : IClassFixture<DirectorySite>
{
    private const string JdoeKey = "eef8565b-fbfc-4328-8410-aeb78b24f221";
    private const string DirectoryPassword = "Directory#2026";
    private readonly DirectorySite site;

    public DirectoryLoginTests(DirectorySite site) => this.site = site;

    /// <summary>
    /// Takes the newest login row by LoginID; its UserKey is the membership key (Users.pId), which
    /// is what JdoeKey holds.
    /// </summary>
    private string LastLoginKey() => site.Sql("SELECT UserKey FROM LoginDetails WHERE Action = 'Login' ORDER BY LoginID DESC LIMIT 1;");

    [Fact]
    public void AdLogin_LabelsTheField_AndTheDirectoryPasswordDecides()
    {
        site.Settings("1", "false");
        var first = new Browser(site).Get("/Admin/LoginForm.aspx");
        Assert.Equal("AD User Name", first.Text("lblUserName"));
        Assert.DoesNotContain("lnkbtnForgotpassword", first.Html);

        var page = new Browser(site).Login("jdoe", DirectoryPassword, confirm: "yes");
        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.Equal(JdoeKey, LastLoginKey());

        // The password jdoe uses in HolidayTests is refused here, so with directory login on, only
        // the directory password decides.
        var wrong = new Browser(site).Login("jdoe", "Jdoe#2026", confirm: "yes");
        Assert.Equal(HttpStatusCode.OK, wrong.Status);
        Assert.Equal("Login unsuccessful. Please check your user name and password.", wrong.Text("lblStatusMessage"));
    }

    [Fact]
    public void AdLogin_RefusesADisabledDirectoryAccount()
    {
        site.Settings("1", "false");

        // The password is right, yet the login fails with the same generic message the
        // wrong-password case gives.
        var page = new Browser(site).Login("planner", DirectoryPassword, confirm: "yes");

        Assert.Equal(HttpStatusCode.OK, page.Status);
        Assert.Equal("Login unsuccessful. Please check your user name and password.", page.Text("lblStatusMessage"));
    }

    [Fact]
    public void PrincipalName_FindsTheUserThroughTheProfile()
    {
        site.Settings("1", "true");
        Assert.Contains("smaoruserprinciple=\"User Name (user@domain)\"", new Browser(site).Get("/Admin/LoginForm.aspx").Html);
        // Clears earlier logins so LastLoginKey can only return the row this login writes.
        site.Sql("DELETE FROM LoginDetails;");

        // The user@domain name is matched case-insensitively against each profile's PrincipleName
        // value, which is deserialised from base64.
        var page = new Browser(site).Login("jdoe@escheduler.local", DirectoryPassword, confirm: "yes");

        Assert.Equal(HttpStatusCode.Found, page.Status);
        Assert.Equal(JdoeKey, LastLoginKey());
    }

    [Fact]
    public void DomainLogin_ChecksThePasswordAgainstTheDirectory()
    {
        // With directory login off, the field label changes, but the password is still checked
        // against the directory.
        site.Settings("0", "false");
        var browser = new Browser(site);

        var wrong = browser.Login("jdoe", "Jdoe#2026", confirm: "yes");
        Assert.Equal("Domain Logon Name:", wrong.Text("lblUserName"));
        Assert.Equal("Login unsuccessful. Please check your user name and password.", wrong.Text("lblStatusMessage"));

        // Posts back on the same browser from the failed page, also choosing the start page.
        var page = browser.PostBack(wrong, new() { ["txtUserId"] = "jdoe", ["txtPassword"] = DirectoryPassword, ["hdnConfirmYesNo"] = "yes",
            ["ddlStartInPage"] = "eScheduler/NewResourceAllocationCalendar_ByOrder.aspx" }, "btnLogin");
        Assert.Equal(HttpStatusCode.Found, page.Status);
    }
}
