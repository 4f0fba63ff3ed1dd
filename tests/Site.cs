/*
 * Copies the site's src folder to a temp folder, rebuilds its SQLite database from the bundled SQL
 * script, lets a subclass edit the copy, and then runs start.sh on free loopback ports until the
 * login page answers 200. Sql sends statements to sqlite3 for direct checks on the database.
 * Browser wraps an HttpClient that keeps cookies and ignores redirects, and turns every response
 * into a Page record. PostBack sends a Page's hidden fields back, which carries the WebForms view
 * state from one request to the next. The assembly attribute runs the tests one at a time.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eScheduler.Tests;

/// <summary>
/// A copy of the site with a fresh database, served by start.sh on free ports until disposed.
/// Subclasses may change the copy (settings, web.config) before it starts.
/// </summary>
public class SiteFixture : IDisposable
{
    public string Root { get; }
    public string BaseUrl { get; }
    /// <summary>
    /// Killed together with its whole process tree in Dispose.
    /// </summary>
    private readonly Process server;

    /// <summary>
    /// The base fixture needs no changes to the copy before it starts.
    /// </summary>
    public SiteFixture() : this(null) { }

    /// <summary>The repository's root folder.</summary>
    public static string Repository
    {
        get
        {
            string folder = AppContext.BaseDirectory;
            // Walks up from the test binaries. If no ancestor has start.sh, folder becomes null at
            // the root and Path.Combine throws.
            while (!File.Exists(Path.Combine(folder, "start.sh")))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }
    }

    protected SiteFixture(Action<SiteFixture> prepare)
    {
        string repo = Repository;
        // The GUID gives every fixture its own folder, so copies never collide.
        Root = Path.Combine(Path.GetTempPath(), "escheduler-" + Guid.NewGuid().ToString("N"));
        CopyDirectory(Path.Combine(repo, "src"), Root);
        // Any database copied from src is removed, so the script builds the schema from nothing;
        // sqlite3 creates the missing file when it opens it.
        File.Delete(Path.Combine(Root, "App_Data", "eScheduler.db"));
        Sql(File.ReadAllText(Path.Combine(Root, "App_Data", "eScheduler.sql")));
        // Runs after the copy and the database exist but before the server starts, so edits made
        // here are in place when the site loads.
        prepare?.Invoke(this);

        BaseUrl = "http://127.0.0.1:" + FreePort();
        var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["SITE"] = Root;
        start.Environment["PORT"] = new Uri(BaseUrl).Port.ToString();
        // A second free port, passed to start.sh as FCGI_PORT.
        start.Environment["FCGI_PORT"] = FreePort().ToString();
        server = Process.Start(start);
        // Reading both redirected streams in the background keeps the pipes drained, so the server
        // is not blocked writing output.
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();

        var browser = new Browser(this);
        // Polls every 500 ms. A refused connection throws HttpRequestException, which is ignored
        // while the server starts, and any status other than 200 keeps waiting. After three
        // minutes the constructor gives up.
        for (var waited = Stopwatch.StartNew(); ; Thread.Sleep(500))
        {
            try
            {
                if (browser.Get("/Admin/LoginForm.aspx").Status == HttpStatusCode.OK)
                    break;
            }
            catch (HttpRequestException) { }
            if (waited.Elapsed > TimeSpan.FromMinutes(3))
                throw new TimeoutException("the site did not start");
        }
    }

    /// <summary>Runs SQL on this copy's database and returns what sqlite3 prints.</summary>
    public string Sql(string sql)
    {
        // The path is quoted for spaces; the SQL goes in on stdin, so a script with many
        // statements works.
        var run = new ProcessStartInfo("sqlite3", "\"" + Path.Combine(Root, "App_Data", "eScheduler.db") + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var process = Process.Start(run);
        process.StandardInput.Write(sql);
        // Closing stdin lets sqlite3 finish. Reading stdout before WaitForExit avoids a stall on a
        // full pipe. Stderr is not redirected, so SQL errors do not appear in the returned string.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // Trim drops the trailing newline; rows are separated by newlines and columns by '|'.
        return output.Trim();
    }

    /// <summary>Changes an appSetting of this copy's web.config.</summary>
    public void SetAppSetting(string key, string value)
    {
        string path = Path.Combine(Root, "web.config");
        // Replaces everything from key="K" value=" up to the next quote. "${1}" keeps a value such
        // as "5" from turning the reference into $15. If the key is absent, the file stays the
        // same.
        File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), "(key=\"" + key + "\" value=\")[^\"]*", "${1}" + value));
    }

    public virtual void Dispose()
    {
        // Kills the whole tree, because start.sh's children would outlive bash, and then deletes
        // the copy.
        server.Kill(entireProcessTree: true);
        server.WaitForExit();
        Directory.Delete(Root, true);
    }

    protected static int FreePort()
    {
        // Port 0 lets the OS choose a free port; the listener is stopped so that the server can
        // bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static void CopyDirectory(string from, string to)
    {
        foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        // Creates the target even when src has no subfolders.
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(from, to));
    }
}

/// <summary>A page as the site answered it.</summary>
public record Page(HttpStatusCode Status, string Html, string Location, string Path, string SetCookies)
{
    /// <summary>The page's hidden fields (view state, event validation, ...), to post back.</summary>
    public Dictionary<string, string> HiddenFields()
    {
        var fields = new Dictionary<string, string>();
        // Takes every input whose tag contains type="hidden", wherever the attribute appears in
        // the tag.
        foreach (Match input in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
        {
            var name = Regex.Match(input.Value, "name=\"([^\"]+)\"");
            var value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
            // Inputs without a name are skipped. A missing value gives "", because a failed
            // match's group value is empty. A repeated name keeps the last value.
            if (name.Success)
                fields[name.Groups[1].Value] = WebUtility.HtmlDecode(value.Groups[1].Value);
        }
        return fields;
    }

    /// <summary>The text of the element with this id.</summary>
    public string Text(string id)
    {
        // Captures the text up to the first '<' after the tag. The result is "" when the element
        // starts with a child tag, and null when the id is missing.
        var match = Regex.Match(Html, "id=\"" + id + "\"[^>]*>([^<]*)<");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }
}

/// <summary>A browser session: keeps cookies, does not follow redirects.</summary>
public class Browser
{
    private readonly SiteFixture site;
    private readonly HttpClient http;

    public Browser(SiteFixture site)
    {
        this.site = site;
        // Every Browser has its own CookieContainer, so two Browsers are two separate sessions.
        http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
        http.DefaultRequestHeaders.AcceptLanguage.ParseAdd("en-US");
    }

    public Page Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, site.BaseUrl + path));

    /// <summary>Posts the page back with its hidden fields and these fields; a button is posted by its name.</summary>
    public Page PostBack(Page page, Dictionary<string, string> fields, string button = null, string eventTarget = null)
    {
        // Starts from the page's hidden fields; a caller's field with the same name overrides it.
        var form = page.HiddenFields();
        foreach (var field in fields)
            form[field.Key] = field.Value;
        // WebForms recognises a clicked submit button by its name in the form data; the value does
        // not matter.
        if (button != null)
            form[button] = "x";
        if (eventTarget != null)
            form["__EVENTTARGET"] = eventTarget;
        // Posts back to the path the page was served from.
        return Send(new HttpRequestMessage(HttpMethod.Post, site.BaseUrl + page.Path) { Content = new FormUrlEncodedContent(form) });
    }

    /// <summary>Calls a page method (Page.aspx/Method) with a JSON body.</summary>
    public Page PageMethod(string path, string json) => Send(new HttpRequestMessage(HttpMethod.Post, site.BaseUrl + path)
    { Content = new StringContent(json, Encoding.UTF8, "application/json") });

    /// <summary>Posts the login form; offset is the browser's getTimezoneOffset().</summary>
    public Page Login(string user, string password, string startIn = "eScheduler/NewResourceAllocationCalendar_ByOrder.aspx",
        string confirm = "", string offset = "0")
    {
        // Fetches the form first to get fresh view state. hdnDate and hdnTimeZoneDate stand in for
        // what the page's script would fill in, and an empty confirm means no answer has been
        // given yet.
        var page = Get("/Admin/LoginForm.aspx");
        return PostBack(page, new()
        {
            ["txtUserId"] = user, ["txtPassword"] = password, ["ddlStartInPage"] = startIn,
            ["hdnDate"] = offset, ["hdnTimeZoneDate"] = "Coordinated Universal Time", ["hdnConfirmYesNo"] = confirm
        }, "btnLogin");
    }

    public Page Send(HttpRequestMessage request)
    {
        using var response = http.Send(request);
        // Location is null when the header is absent; every Set-Cookie header is joined with "; ".
        return new Page(response.StatusCode, response.Content.ReadAsStringAsync().Result, response.Headers.Location?.OriginalString,
            request.RequestUri.AbsolutePath, string.Join("; ", response.Headers.TryGetValues("Set-Cookie", out var cookies) ? cookies : []));
    }
}
