/*
 * Runs the admin login page. Page_Load picks the thread culture from the browser's first language,
 * falling back to en-US, then localizes the labels and reloads the application settings into
 * Application state. On first load it also fills the start-page list, checks the license, and may
 * validate the Windows identity automatically. The login button and that Windows path both go
 * through ValidateUser, which authenticates, asks before ending another live session, and then
 * fills Session, rights and auth cookies before redirecting. Fields such as htAppsetting,
 * dsLanguages and browserDetails are set by Page_Load and read by ValidateUser later in the same
 * request, so Page_Load must run first.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using System.DirectoryServices;
using System.Text;
using System.Diagnostics;
using MELNELIN.eInfra.Admin.DAL;
using MELNELIN.eInfra.Admin.SessionManager;
using MELNELIN.eService.eScheduler;
using MELNELIN.eService.eScheduler.DAL;
using System.Globalization;
using MELNELIN.eInfra.User.DAL;
using MELNELIN.eInfra.Common.Formula;
using System.Threading;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Collections.Generic;
using MELNELIN.eInfra.Common.DAL;
using System.Web.Services;
using MELNELIN.eInfra;
using LicManager;
using System.Linq;
using System.Data.SqlClient;
using System.Security.Principal;
using eInfra.Logging;

public partial class LoginForm : BasePage
{
    /// <summary>
    /// Runs on every request, postbacks included. Only the block guarded by IsPostBack is limited
    /// to the first load, so culture, labels, settings and script registration are rebuilt on each
    /// postback before btnLogin_Click runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Declares a local that hides the methodName field, so the field value that other methods
        // set is left untouched here.
        string methodName = className + ".Page_Load";
        try
        {
            // Used only for log entries. On a fresh session it is an empty string, because
            // Convert.ToString turns a null session value into "".
            currentUser = Convert.ToString(Session["CURRENT_USER"]);

            bool isEnabled = LogUtility.EnableLog;
            if (isEnabled)
            {
                // The methodInput field set here is reused by the catch block below, which
                // rebuilds it only when it is still empty.
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }

            // Takes the first Accept-Language entry, or null when the header is missing. An entry
            // that does not exactly equal a culture name ends in en-US further down.
            Language = (Request.UserLanguages ?? Enumerable.Empty<string>()).FirstOrDefault();
            // A "Y" value triggers the logout block below. Any other value, or a missing
            // parameter, leaves the session alone.
            string browserClosed = Request["BrowserClosed"] ?? string.Empty;
            //This Session State variable is used to refresh the menu in BasePage.
            //If the user has logged in from a different instance of application, 
            //then the menu which is saved in session of the previous instance would be loaded
            //and will not have the updated rights
            Session["MENU_RECREATED"] = true;

            // Browser capabilities are only read when the user agent is not empty; otherwise
            // browserDetails stays empty for the login and logout records.
            HttpBrowserCapabilities browser = HttpContext.Current.Request.Browser;
            string UserAgentDetails = Request.UserAgent;

            if (UserAgentDetails != null && UserAgentDetails != string.Empty)
            {
                // Any user agent containing "Edge" is stored raw behind a prefix. All others are
                // summarized from the capability object into one comma-separated string.
                if (UserAgentDetails.IndexOf("Edge") > -1)
                {
                    browserDetails = "Microsoft Edge : " + UserAgentDetails;
                }
                else
                {
                    browserDetails = "Name = " + browser.Browser + "," +
                        "Type = " + browser.Type + "," +
                        "Version = " + browser.Version + "," +
                        "Major Version = " + browser.MajorVersion + "," +
                        "Minor Version = " + browser.MinorVersion + "," +
                        "Platform = " + browser.Platform + "," +
                        "Is Beta = " + browser.Beta + "," +
                        "Is Crawler = " + browser.Crawler + "," +
                        "Is AOL = " + browser.AOL + "," +
                        "Is Win16 = " + browser.Win16 + "," +
                        "Is Win32 = " + browser.Win32 + "," +
                        "Supports Frames = " + browser.Frames + "," +
                        "Supports Tables = " + browser.Tables + "," +
                        "Supports Cookies = " + browser.Cookies + "," +
                        "Supports VBScript = " + browser.VBScript + "," +
                        "Supports JavaScript = " + "," +
                            Convert.ToString(browser.EcmaScriptVersion) + "," +
                        "Supports Java Applets = " +
                            browser.JavaApplets + "," +
                        "Supports ActiveX Controls = " +
                            browser.ActiveXControls + "," +
                        "Supports JavaScript Version = " +
                            browser["JavaScriptVersion"];
                }
            }

            // Records a logout and tears down the session and cookies. There is no return
            // afterwards, so the rest of Page_Load still runs and renders a fresh login form.
            if (browserClosed == "Y")
            {
                UserSession objUS = new UserSession();
                if (Session["CURRENT_USER"] != null && Session["CookieHash"] != null)
                {
                    // A logout row is written only while the stored session for this user and
                    // cookie hash still exists. CookieHash is put in Session by ValidateUser at
                    // login.
                    bool isExist = objUS.IsSessionExist(Session["CURRENT_USER"].ToString(), Convert.ToInt32(Session["CookieHash"]));
                    if (isExist)
                    {
                        // The flag 0 marks a logout, where ValidateUser passes 1 for a login.
                        // Session["UserName"] holds the membership ProviderUserKey string, not the
                        // typed login name.
                        objUS.InsertLoginLogoutDetails(Convert.ToString(Session["UserName"]), 0, Convert.ToInt32(Session["CookieHash"]), Request.ServerVariables["REMOTE_ADDR"], "BrowserClosed", Convert.ToString(Session["HostName"]), browserDetails);
                    }
                }
                // These keys are cleared before Abandon because an abandoned session stays
                // readable until the end of the current request; clearing them keeps the later
                // code in this request from seeing the old user.
                Session["CURRENT_USER"] = null;
                Session["PRINCIPAL_OBJECT"] = null;
                Session["ACTIVE_BRANCH_NAME"] = null;
                // Removing a cookie from the request collection only changes what the server sees
                // for the rest of this request.
                Request.Cookies.Remove("authCookie");
                Session.Abandon();
                Session.Contents.RemoveAll();
                // Clear drops every cookie added to this response so far. The session id cookie is
                // then removed by name as well.
                Response.Cookies.Clear();
                Response.Cookies.Remove("ASP.NET_SessionId");
            }
            // Example: with "fr", the neutral culture matches at the next step and
            // CreateSpecificCulture yields fr-FR. That culture is kept only if the languages table
            // has a row whose CultureCode is "fr-FR"; otherwise en-US is used.
            if (Language != null && Language != string.Empty)
            {
                // string.Equals is ordinal and case-sensitive, so "en-us" does not match the
                // culture named "en-US" and falls to en-US through the else branch.
                var culture = from c in CultureInfo.GetCultures(CultureTypes.AllCultures) where c.Name.Equals(Language) select c;
                if (culture.FirstOrDefault() != null)
                {
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(Language);
                    BasePageDataManager objBasePage = new BasePageDataManager();
                    // dsLanguages is kept in a field so that ValidateUser can later map the
                    // profile culture to a language code. When the language check fails it stays
                    // as the empty DataSet from its initializer.
                    dsLanguages = objBasePage.GetAllLanguages();

                    // If the query returns no table at all, no branch below runs and the browser
                    // culture set just above stays in effect.
                    if (dsLanguages.Tables.Count > 0)
                    {
                        if (dsLanguages.Tables[0].Rows.Count > 0)
                        {
                            dtLanguages = dsLanguages.Tables[0];
                            // This compares against CurrentCulture.Name, which is the specific
                            // name such as "fr-FR", not the raw header value.
                            var select = from lang in dtLanguages.AsEnumerable()
                                         where lang.Field<string>("CultureCode") == Thread.CurrentThread.CurrentCulture.Name
                                         select lang.Field<string>("CultureCode");

                            if (Convert.ToString(select.FirstOrDefault()) != null && Convert.ToString(select.FirstOrDefault()) != "")
                                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(Language);
                            else
                                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
                        }
                        else
                            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
                    }
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
                }
            }
            else
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            }
            // A missing ApplicationVersion setting makes Trim throw, and the catch below logs the
            // exception and rethrows it.
            lblApplicationVersion.Text = "Version " + ConfigurationManager.AppSettings["ApplicationVersion"].Trim();

            // These resource lookups use the culture chosen above, so they must stay after the
            // culture selection.
            lblUserName.InnerText = HttpContext.GetGlobalResourceObject("_Default", "_UserName_", Thread.CurrentThread.CurrentCulture) as string;
            lblPassword.InnerText = HttpContext.GetGlobalResourceObject("_Default", "_Password_", Thread.CurrentThread.CurrentCulture) as string;
            lblUserStartIn.InnerText = HttpContext.GetGlobalResourceObject("_Default", "_startin_", Thread.CurrentThread.CurrentCulture) as string;
            lnkbtnForgotpassword.Text = HttpContext.GetGlobalResourceObject("_Default", "_ForgotPassword_", Thread.CurrentThread.CurrentCulture) as string;
            btnLogin.Text = HttpContext.GetGlobalResourceObject("_Default", "_login_", Thread.CurrentThread.CurrentCulture) as string;
            Page.Header.Title = HttpContext.GetGlobalResourceObject("_Default", "_eSchedulerlogin_", Thread.CurrentThread.CurrentCulture) as string;

            // The settings are re-read from the store on every request and replace the
            // application-wide copy that all users share. htAppsetting then points at that same
            // Hashtable.
            ApplicationSettings objApplicationSettings = new ApplicationSettings();
            HttpContext.Current.Application["AppSettings"] = objApplicationSettings.GetApplicationSettings();
            htAppsetting = (Hashtable)HttpContext.Current.Application["AppSettings"];
            // Format is read later by ValidateUser when it formats the last-login time. A missing
            // DateFormat key throws here.
            Format = htAppsetting["DateFormat"].ToString();

            // The value is compared to "1" only after ToLower. In this mode the username label
            // changes and the forgot-password link is hidden.
            if (htAppsetting["EnableADAuthentication"] != null && htAppsetting["EnableADAuthentication"].ToString().ToLower() == "1")
            {
                lblUserName.InnerText = HttpContext.GetGlobalResourceObject("_Default", "_ADUsernameLogin", Thread.CurrentThread.CurrentCulture) as string;
                lnkbtnForgotpassword.Visible = false;
            }

            // Must come after htAppsetting is assigned, because SetJavascriptMessages reads the AD
            // settings from it.
            SetJavascriptMessages();
            AuthenticationSection authSection = (AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication");
            // The name of the Windows identity the request thread runs under, not the typed
            // username.
            string UserIdentity = WindowsIdentity.GetCurrent().Name;
            int intSlashPosition = UserIdentity.IndexOf("\\");
            if (intSlashPosition > 0)
            {
                UserIdentity = UserIdentity.Remove(0, intSlashPosition + 1);
            }
            // The Windows auto-login below passes this empty password into ValidateUser.
            string Password = "";

            Membership.ApplicationName = eInfraConstants.APPLICATION_NAME;

            // The button disables itself in the browser and then posts back through script, so a
            // double click sends only one login.
            btnLogin.Attributes.Add("onclick", "javascript:" + btnLogin.ClientID + ".disabled=true;" +
                Page.ClientScript.GetPostBackEventReference(btnLogin, ""));

            // Runs only on the first GET. On postbacks the button handler does the login work
            // instead.
            if (!Page.IsPostBack)
            {
                txtUserId.Focus();

                FillPageList();

                // The license is checked only when ApplicationLicense equals "lic", ignoring case.
                // Without that setting, login is never blocked by licensing.
                if (htAppsetting["ApplicationLicense"] != null && htAppsetting["ApplicationLicense"].ToString().ToLower() == "lic")
                {
                    objLicenseBO = GetLicenseInfo();
                    if (objLicenseBO != null)
                    {
                        Application["LICENSE"] = objLicenseBO;
                    }
                    // A missing license disables the button and the start-page list, then returns
                    // before any auto-login or timeout message.
                    if (objLicenseBO == null)
                    {
                        string msg = GetGlobalResourceObject("_Default", "_InvalidLicenseInfo_") as string;
                        Page.ClientScript.RegisterClientScriptBlock(GetType(), "Reload", "<script>alert('" + msg + "')</script>");
                        btnLogin.Enabled = false;
                        ddlStartInPage.Enabled = false;
                        return;
                    }

                    if (objLicenseBO.LICENCE_TYPE == LicenceType.Trial)
                    {
                        // DateTime.Parse reads START_DATE with the thread culture chosen above.
                        // Example: with VALID_DAYS "30", the trial counts as expired once the
                        // current time passes 30 days after the start date.
                        if (DateTime.Parse(objLicenseBO.START_DATE).AddDays(Int32.Parse(objLicenseBO.VALID_DAYS)) < DateTime.Now)
                        {
                            string ExpirtyMsg = GetGlobalResourceObject("_Default", "_TrialPeriodExpired_") as string;
                            Page.ClientScript.RegisterClientScriptBlock(GetType(), "Reload", "<script>alert('" + ExpirtyMsg + "')</script>");
                            btnLogin.Enabled = false;
                            ddlStartInPage.Enabled = false;
                            return;
                        }
                    }
                }

                // In Windows authentication mode, the process identity is logged in directly when
                // a membership user with that name exists. A locked-out user is unlocked first.
                if (authSection.Mode.ToString() == "Windows")
                {
                    MembershipUser user = System.Web.Security.Membership.GetUser(UserIdentity);
                    if (user != null)
                    {
                        if (user.IsLockedOut)
                            user.UnlockUser();
                        // This runs the full ValidateUser path with an empty password. On success
                        // it redirects during the first page load.
                        ValidateUser(UserIdentity, Password);
                    }
                }
                else
                {
                    loginAuthentication = false;
                }

                // Shows the timeout notice only for the exact, case-sensitive value "TRUE".
                if (Request.QueryString["TimeOut"] != null)
                    if (Request.QueryString["TimeOut"].Equals("TRUE"))
                    {
                        lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_SessionTimeOutLoginAgain_") as string;
                        imgstatusicon.Visible = true;
                    }
                Session["MENU_RECREATED"] = true;
            }

            // A non-empty DomainName setting overwrites the localized username label with fixed
            // English text.
            if (AppSettings["DomainName"] != null && AppSettings["DomainName"].ToLower() != string.Empty)
            {
                lblUserName.InnerText = "Domain Logon Name:";
            }

            if (isEnabled)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
        }
        catch (Exception ex)
        {
            // Every handler in this class follows the same pattern: log the method name, the
            // input, the message and the serialized exception, then rethrow so the error is not
            // swallowed.
            if (LogUtility.EnableExceptionLog)
            {
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - Username:" + currentUser + Environment.NewLine;
                }
                string stackTrace = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), stackTrace);
            }
            throw;
        }
    }

    #region Event Handlers

    /// <summary>
    /// Gets the valid user and logs in
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // methodName is a field shared by all methods. ValidateUser overwrites it, so an exception
        // logged here after that call carries ValidateUser's name.
        methodName = className + ".btnLogin_Click";
        try
        {
            currentUser = Convert.ToString(Session["CURRENT_USER"]);

            bool isEnabled = LogUtility.EnableLog;
            if (isEnabled)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            // Disabled on the server for the rest of this request. Every failure return in
            // ValidateUser turns it back on, while success redirects instead.
            btnLogin.Enabled = false;
            string userid = txtUserId.Text.Trim();
            // This is Application state, so the reset applies to the whole application, not just
            // this user.
            Application["IsKilled"] = null;

            // Both values are trimmed here, but the AD branch of ValidateUser reads
            // txtPassword.Text again without trimming.
            ValidateUser(userid, txtPassword.Text.Trim());
            // Only the confirm to end the other session posts the password again
            if (Page.ClientScript.IsStartupScriptRegistered(GetType(), "confirm"))
                txtPassword.Attributes.Add("value", txtPassword.Text.Trim());

            if (isEnabled)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }

        }
        catch (Exception ex)
        {
            if (LogUtility.EnableExceptionLog)
            {
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - Username:" + currentUser + Environment.NewLine;
                }
                string stackTrace = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), stackTrace);
            }
            throw;
        }
    }
    #endregion

    #region User Defined Functions

    /// <summary>
    /// Checks if the user name and password is correct or not.
    /// </summary>
    /// <param name="userid"></param>
    /// <param name="password"></param>
    public void ValidateUser(string userid, string password)
    {
        // Order of work: pick the authentication mode and check credentials, handle an existing
        // session, then issue cookies and rights. After that it records the login, loads the
        // company and service-center context, checks admin start pages, and redirects. Most
        // failures set lblStatusMessage, show the icon, re-enable the button and return.
        methodName = className + ".ValidateUser";
        try
        {
            currentUser = Convert.ToString(Session["CURRENT_USER"]);

            bool isValid = false;

            // Set before any check, so it stays "TRUE" even when this login fails.
            Session["IS_ALIVE"] = "TRUE";
            UserSession userSession = new UserSession();
            // The "msa" account bypasses membership. It is valid only when the password equals the
            // MSAPassword setting and EnableMSA is "true". Evaluation is left to right, so
            // EnableMSA is read only after both earlier parts match.
            if (userid == "msa" && password == ConfigurationManager.AppSettings["MSAPassword"] && ConfigurationManager.AppSettings["EnableMSA"].ToLower() == "true")
            {
                isValid = true;
            }
            else if (userid == "msa")
            {
                isValid = false;
                lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_LoginUnsuccessfull_") as string;
                imgstatusicon.Visible = true;
                btnLogin.Enabled = true;
                return;
            }
            else
            {
                Membership.ApplicationName = eInfraConstants.APPLICATION_NAME;
                MembershipUser user = null;
                // In AD mode with principal names, the typed name is first looked up in profile
                // data and replaced by the stored UserName. If no row is found, user stays null
                // and the invalid-username message follows.
                if (userid != "msa" && htAppsetting["EnableADAuthentication"].ToString().ToLower() == "1" && Convert.ToString(htAppsetting["UsePrincipleName"]) == "true")
                {
                    UserManager objUserManager = new UserManager();
                    DataSet dsProfilePrincipleName = objUserManager.GetAspNetProfilePrincipleName(userid);
                    if (dsProfilePrincipleName != null && dsProfilePrincipleName.Tables.Count > 0 && dsProfilePrincipleName.Tables[0].Rows.Count > 0)
                    {
                        userid = Convert.ToString(dsProfilePrincipleName.Tables[0].Rows[0]["UserName"]);
                        user = Membership.GetUser(userid);
                    }
                }
                else
                {
                    // The stored UserName replaces the typed name, so the session keys and the
                    // cookie set later use the stored spelling.
                    user = Membership.GetUser(userid);
                    if (user != null)
                        userid = user.UserName;
                }


                if (user != null)
                {
                    // A locked-out account is unlocked before its password is checked, so lockouts
                    // never block login here.
                    if (user.IsLockedOut)
                        user.UnlockUser();

                    // In AD mode, only LDAP decides. If LDAPPath is missing or empty, isValid
                    // stays false and the generic failure message is shown.
                    if (htAppsetting["EnableADAuthentication"] != null && htAppsetting["EnableADAuthentication"].ToString().ToLower() == "1")
                    {
                        if (htAppsetting["LDAPPath"] != null && htAppsetting["LDAPPath"].ToString() != string.Empty)
                        {
                            try
                            {
                                string passwordAD = txtPassword.Text;
                                // Binds with the typed name and the untrimmed password. The LDAP
                                // path is trimmed of '/' at both ends.
                                DirectoryEntry objDirectoryEntry = new DirectoryEntry(htAppsetting["LDAPPath"].ToString().Trim('/'), txtUserId.Text, passwordAD);
                                objDirectoryEntry.AuthenticationType = AuthenticationTypes.Secure;

                                DirectorySearcher objDirectorySearcher = new DirectorySearcher(objDirectoryEntry);
                                if (Convert.ToString(htAppsetting["UsePrincipleName"]) == "true")
                                {
                                    // The typed name is escaped before it goes into the filter, so
                                    // characters such as '*' or ')' cannot change the filter's
                                    // structure.
                                    string domain = "(|(userPrincipalName=" + EscapeLdapFilterValue(txtUserId.Text) + "))";
                                    objDirectorySearcher.Filter = "(&(objectClass=user)(objectCategory=person)" + domain + "(!(userAccountControl:1.2.840.113556.1.4.803:=2)))";
                                }
                                else
                                {
                                    // Without principal names, the filter names no user. Success
                                    // then rests on the bind working and on finding any person
                                    // entry that passes the userAccountControl test.
                                    objDirectorySearcher.Filter = "(&(objectClass=user)(objectCategory=person)(!(userAccountControl:1.2.840.113556.1.4.803:=2)))";
                                }

                                // An empty password never reaches FindOne and counts as a failure.
                                // FindOne is where the bound credentials are actually used.
                                SearchResult objADUser = passwordAD == string.Empty ? null : objDirectorySearcher.FindOne();
                                if (objADUser != null)
                                {
                                    isValid = true;
                                }
                                else
                                {
                                    isValid = false;
                                    lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_LoginUnSuccessFull_") as string;
                                }
                            }
                            catch (Exception)
                            {
                                isValid = false;
                                lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_LoginUnSuccessFull_") as string;
                            }
                        }

                    }
                    else if (AppSettings["DomainName"] != null)
                    {
                        if (AppSettings["DomainName"].ToLower() == string.Empty)
                        {
                            isValid = Membership.ValidateUser(user.UserName, password);
                        }
                        else
                        {
                            // Reads Session["ACTIVE_APP_NAME"], which this class sets only after a
                            // successful login. If it is null, ToString throws and the outer catch
                            // logs and rethrows.
                            UserManager objUserManager = new UserManager(Session["ACTIVE_APP_NAME"].ToString(), eInfraConstants.CONNECTION_STRING);
                            isValid = objUserManager.DomainUserAuth(userid, password, AppSettings["DomainName"]);
                        }
                    }

                }
                else
                {
                    isValid = false;
                    lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_Invalidusername_") as string;
                    imgstatusicon.Visible = true;
                    btnLogin.Enabled = true;
                    return;
                }
            }
            if (isValid == true)
            {
                // The profile is loaded under the resolved userid. It is null-checked only for the
                // confirm message and the page size; later reads such as UICulture, Theme and
                // EmployeeId assume it exists.
                ProfileCommon UserProfile = Profile.GetProfile(userid);
                String confirmValue = String.Empty;
                ApplicationManager objDBLayer = new ApplicationManager();
                UserSession objSM = new UserSession();

                // Waits a fixed second after every successful credential check, before the
                // existing-session lookup.
                Thread.Sleep(1000);

                // Two-pass flow for a user who already has a live session. The first pass
                // registers a confirm dialog and returns. Choosing OK sets hdnConfirmYesNo to
                // "yes" and clicks login again, and on that pass the other session is killed.
                if (objSM.IsSessionExist(userid))
                {
                    if (hdnConfirmYesNo.Value == "yes")
                    {
                        // hostName still holds its initializer "NA", since nothing in this class
                        // assigns it.
                        objSM.KillSession(userid, Request.ServerVariables["REMOTE_ADDR"], hostName);
                    }
                    else
                    {
                        /* get the user profile each time to change the language the labels */
                        UserProfile = Profile.GetProfile(userid);
                        if (UserProfile != null)
                        {
                            // The message is formatted in the profile's culture with the typed
                            // name, and single quotes are escaped so the JavaScript string literal
                            // stays closed.
                            confirmValue = string.Format(HttpContext.GetGlobalResourceObject("_Default", "_ConfirmMsg_", CultureInfo.CreateSpecificCulture(UserProfile.UICulture)) as string, txtUserId.Text.Trim().Replace("'", "\\'"));
                        }
                        else
                        {
                            confirmValue = string.Format(HttpContext.GetGlobalResourceObject("_Default", "_ConfirmMsg_") as string, txtUserId.Text.Trim().Replace("'", "\\'"));
                        }
                        Page.ClientScript.RegisterStartupScript(GetType(), "confirm", "if (confirm('"
                            + confirmValue + "')){$(\"#" + hdnConfirmYesNo.ClientID +
                              "\").val('yes');$(\"#" + btnLogin.ClientID + "\").click();}", true);
                        // The onclick now re-enables the button before posting, so the scripted
                        // click from the confirm dialog is not blocked by the earlier
                        // self-disabling handler.
                        btnLogin.Attributes.Add("onclick", "javascript:" + btnLogin.ClientID + ".disabled=false;" + Page.ClientScript.GetPostBackEventReference(btnLogin, ""));

                        btnLogin.Enabled = true;  /* changed the enable property to normal as kill session functionality is not triggered,otherwise,the login button is disabled calling the javascript click event */
                        return;
                    }
                }
                // PAGESIZE takes the personal value only when IsAutorizedToPersonalization is
                // exactly "Yes"; otherwise the TotalSO application setting is used. A null
                // PageSize leaves PAGESIZE unset.
                if (UserProfile != null)
                {
                    if (UserProfile.PageSize != null)
                    {
                        if (UserProfile.IsAutorizedToPersonalization == "Yes")
                        {
                            Session["PAGESIZE"] = UserProfile.PageSize;
                        }
                        else
                        {
                            Session["PAGESIZE"] = ((Hashtable)HttpContext.Current.Application["AppSettings"])["TotalSO"];
                        }
                    }
                }
                // LOGGEDIN_USER keeps the typed text, while CURRENT_USER later receives the
                // resolved userid. The two can differ in spelling or form.
                Session["LOGGEDIN_USER"] = txtUserId.Text.Trim();
                Session["ACTIVE_APP_NAME"] = eInfraConstants.APPLICATION_NAME;
                string roles = null;
                // The config account always gets "Admin". Other users get only their first role,
                // and a user with no roles gets null.
                if (userid == "msa" && password == ConfigurationManager.AppSettings["MSAPassword"])
                {
                    roles = "Admin";
                }
                else
                {
                    Roles.ApplicationName = eInfraConstants.APPLICATION_NAME;
                    if (Roles.GetRolesForUser(userid).Length > 0)
                        roles = Roles.GetRolesForUser(userid)[0];

                }
                // Must come before the admin-page check below, which reads the rights stored in
                // Session by this call.
                GetUsersRights(roles);
                Response.Cookies.Remove("authCookie");

                // SetAuthCookie issues the standard forms cookie. A second cookie, "authCookie",
                // carries a separate ticket with the role in its user data, a 20-minute lifetime
                // and no persistence.
                FormsAuthentication.Initialize();
                FormsAuthentication.SetAuthCookie(userid, false);
                FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, userid, DateTime.Now,
                    DateTime.Now.AddMinutes(20), false, roles);

                //Encrypt the ticket.
                string encTicket = FormsAuthentication.Encrypt(ticket);

                //Create a cookie, and then add the encrypted ticket to the cookie as data.
                HttpCookie authCookie = new HttpCookie("authCookie", encTicket);

                //Add the cookie to the outgoing cookies collection.
                Response.Cookies.Add(authCookie);

                // The hash of this cookie object, not of its content. It ties the session to the
                // login record and is the key the browser-closed logout checks.
                int cookieHash = authCookie.GetHashCode();
                Session["CookieHash"] = cookieHash;
                string ip = Request.ServerVariables["REMOTE_ADDR"];
                string host = hostName;

                Session["HostName"] = host;
                Session["IP"] = ip;
                ApplicationManager objApp = new ApplicationManager();

                // Skipped for the config account, which has no membership record. So it gets no
                // UserName, email, login record or last-login value.
                if (userid != "msa")
                {
                    MembershipUser Userinfo = Membership.GetUser(userid);

                    Session["UserName"] = Userinfo.ProviderUserKey.ToString();
                    Session["USER_EMAIL"] = Userinfo.Email;
                    // The flag 1 marks a login. The browser-closed path writes the matching 0
                    // record using the same cookie hash.
                    userSession.InsertLoginLogoutDetails(
                                Userinfo.ProviderUserKey.ToString(),
                                1,
                                cookieHash,
                                ip,
                                "Login",
                                host,
                                browserDetails
                                );

                    Session["USER_TIMEZONE_OFFSET"] = hdnDate.Value;
                    // The first row's LoginEndTime is shifted to the user's local time and
                    // formatted using the DateFormat setting read in Page_Load. With no rows the
                    // value is an empty string; with no table it is left unset.
                    DataSet dsLastLogin = userSession.GetLastLoginDateForAD(Userinfo.ProviderUserKey.ToString(), cookieHash);
                    if (dsLastLogin.Tables.Count > 0)
                    {
                        if (dsLastLogin.Tables[0].Rows.Count > 0)
                        {
                            DateTime LastLoginDate = Convert.ToDateTime(dsLastLogin.Tables[0].Rows[0]["LoginEndTime"]);
                            DateTime RetLastLoginDate = UserTimeZone.ToLocalTime(LastLoginDate);
                            Session["USER_LAST_LOGIN"] = RetLastLoginDate.ToString(objHelper.ToStringInSeconds(Format, true));
                        }
                        else
                        {
                            Session["USER_LAST_LOGIN"] = "";
                        }
                    }
                }

                // ReturnUrl only selects the first branch; its value is not used. Example: the
                // default selection leads to
                // "../eScheduler/NewResourceAllocationCalendar_ByOrder.aspx", and index 0 leads to
                // the admin page.
                string strPage = string.Empty;

                if (Request.QueryString["ReturnUrl"] != null)
                {
                    strPage = "../" + ddlStartInPage.SelectedValue;
                }
                else if (ddlStartInPage.SelectedIndex != 0)
                {
                    strPage = "../" + ddlStartInPage.SelectedValue;
                }
                else
                {
                    strPage = "../Admin/AdminPage.aspx";
                }

                // This is the principal of the incoming request; the cookies issued above only
                // take effect on later requests.
                Session["PRINCIPAL_OBJECT"] = HttpContext.Current.User;
                Session["CURRENT_USER"] = userid;
                // The culture comes from the profile. The config account is then forced to en-US
                // with the English language label.
                Session["CURR_USER_CULTURE"] = UserProfile.UICulture;
                if (userid == "msa")
                {
                    Session["CURR_USER_CULTURE"] = "en-US";
                    Session["Language"] = GetGlobalResourceObject("_Default", "_en_") as string;
                }
                // A placeholder that both branches below replace with the profile's EmployeeId. It
                // stays only when the config branch finds no company rows.
                Session["CURRENT_EmployeeID"] = "msa";
                // Normal users take this branch. The second condition also sends any user whose
                // password equals the MSAPassword setting to the else branch.
                if (userid != "msa" && password != ConfigurationManager.AppSettings["MSAPassword"])
                {
                    // Maps the profile culture to MapLanguageCode, falling back to the English
                    // label. If the table exists but has no rows, Session["Language"] is not set
                    // at all.
                    if (dsLanguages.Tables.Count > 0)
                    {
                        if (dsLanguages.Tables[0].Rows.Count > 0)
                        {
                            dtLanguages = dsLanguages.Tables[0];
                            var select = from lang in dtLanguages.AsEnumerable()
                                         where lang.Field<string>("CultureCode") == UserProfile.UICulture
                                         select lang.Field<string>("MapLanguageCode");

                            if (Convert.ToString(select.FirstOrDefault()) != null && Convert.ToString(select.FirstOrDefault()) != "")
                                Session["Language"] = Convert.ToString(select.FirstOrDefault());
                            else
                                Session["Language"] = GetGlobalResourceObject("_Default", "_en_") as string;
                        }
                    }
                    else
                        Session["Language"] = GetGlobalResourceObject("_Default", "_en_") as string;


                    // USER_UICULTURE is set only for the codes "1" to "5". Any other culture value
                    // leaves it as it was.
                    if (!UserProfile.UICulture.Equals(null) && !UserProfile.UICulture.Equals(""))
                    {

                        if (UserProfile.UICulture.ToLower().Equals("1"))
                        {
                            Session["USER_UICULTURE"] = "1";
                        }
                        else if (UserProfile.UICulture.ToLower().Equals("2"))
                        {
                            Session["USER_UICULTURE"] = "2";
                        }
                        else if (UserProfile.UICulture.ToLower().Equals("3"))
                        {
                            Session["USER_UICULTURE"] = "3";
                        }
                        else if (UserProfile.UICulture.ToLower().Equals("4"))
                        {
                            Session["USER_UICULTURE"] = "4";
                        }
                        else if (UserProfile.UICulture.ToLower().Equals("5"))
                        {
                            Session["USER_UICULTURE"] = "5";
                        }
                    }


                    string strCompany = null;
                    string strServiceCenter = null;
                    string DefaultCompany = string.Empty, DefaultServicecenter = string.Empty;
                    DataSet dsServiceCenterByUserandCompany = null;
                    Dictionary<string, string> ServiceCenterList = new Dictionary<string, string>();
                    DataSet dsCompany = objApplicationSettings.GetCompanyandServiceCenterByUser(userid, "");
                    // Requires the first row to name both a default company and a default service
                    // center. This check runs after the cookies, rights and login record above
                    // have been written.
                    if (dsCompany != null && dsCompany.Tables[0].Rows.Count > 0 && dsCompany.Tables.Count > 0 && Convert.ToString(dsCompany.Tables[0].Rows[0]["Default Company"]) != null && Convert.ToString(dsCompany.Tables[0].Rows[0]["Default Company"]) != string.Empty && Convert.ToString(dsCompany.Tables[0].Rows[0]["Default Service Center"]) != null && Convert.ToString(dsCompany.Tables[0].Rows[0]["Default Service Center"]) != string.Empty)
                    {

                        // Example: rows for companies A and B give strCompany "A,B,". Their
                        // defaults come from the last row. A repeated Company value makes
                        // Dictionary.Add throw, which the outer catch logs and rethrows.
                        foreach (DataRow dr in dsCompany.Tables[0].Rows)
                        {
                            strCompany += dr["Company"].ToString() + ",";
                            strServiceCenter += dr["Service Center"].ToString();
                            ServiceCenterList.Add(dr["Company"].ToString(), dr["Service Center"].ToString());
                            DefaultCompany = dr["Default Company"].ToString();
                            DefaultServicecenter = dr["Default Service Center"].ToString();
                        }
                    }
                    else
                    {
                        isValid = false;
                        lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_CompanyServiceCenterNotMap_") as string;
                        imgstatusicon.Visible = true;
                        btnLogin.Enabled = true;
                        return;
                    }


                    // Example: a row with "S1,S2" becomes "'S1','S2'". If several rows come back,
                    // the last one wins; with no rows, both session keys stay unset.
                    dsServiceCenterByUserandCompany = objApplicationSettings.GetServiceCenterByUserandCompany(userid, DefaultCompany);
                    foreach (DataRow dr in dsServiceCenterByUserandCompany.Tables[0].Rows)
                    {
                        string Values = string.Empty;
                        string[] SCArray = dr["Service Center"].ToString().Split(',');
                        foreach (String SC in SCArray)
                        {
                            Values = Values + "'" + SC + "',";
                        }
                        Session["SelectedServiceCenterList"] = Values.Remove(Values.Length - 1);
                        Session["userAllSCList"] = Values.Remove(Values.Length - 1);
                    }

                    if (!string.IsNullOrEmpty(UserProfile.Theme))
                    {
                        Session["USER_UITHEME"] = UserProfile.Theme;
                    }
                    // Because of the trailing comma, "A,B," splits into A, B and a final empty
                    // entry, so CompanyList ends with an empty string.
                    String[] strCompanyArray = strCompany.Split(',');
                    Session["CompanyList"] = strCompanyArray;
                    Session["CURRENT_COMPANY_ID"] = DefaultCompany;
                    Session["CURRENT_SERVICE_CENTER"] = Session["ACTIVE_BRANCH_NAME"] = DefaultServicecenter;
                    Session["CURRENT_EmployeeID"] = UserProfile.EmployeeId;
                }
                else
                {
                    // This is the config-account path. Companies and service centers are looked up
                    // under the fixed user name "eScheduler", and the culture and theme get
                    // default values.
                    DataSet dsCompany = null;
                    string strCompany = string.Empty;
                    string strServiceCenter = string.Empty;
                    string DefaultCompany = string.Empty, DefaultServicecenter = string.Empty;
                    Dictionary<string, string> ServiceCenterList = new Dictionary<string, string>();
                    dsCompany = objApplicationSettings.GetCompanyandServiceCenterByUser("eScheduler", "");
                    // If no company rows come back, the account is sent to the settings page
                    // instead of its start page, and no company context is set.
                    if (dsCompany != null && dsCompany.Tables[0].Rows.Count > 0)
                    {
                        if (dsCompany != null && dsCompany.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in dsCompany.Tables[0].Rows)
                            {
                                ServiceCenterList = new Dictionary<string, string>();
                                strCompany += dr["Company"].ToString() + ",";
                                strServiceCenter += dr["Service Center"].ToString();
                                ServiceCenterList.Add(strCompany, strServiceCenter);
                                DefaultCompany = dr["Default Company"].ToString();
                                DefaultServicecenter = dr["Default Service Center"].ToString();
                            }
                        }
                        DataSet dsServiceCenterByUserandCompany = objApplicationSettings.GetServiceCenterByUserandCompany("eScheduler", DefaultCompany);
                        foreach (DataRow dr in dsServiceCenterByUserandCompany.Tables[0].Rows)
                        {
                            string Values = string.Empty;
                            // Overwritten on each row, then replaced by the default service center
                            // after the loop.
                            Session["ACTIVE_BRANCH_NAME"] = dr["Service Center"].ToString();
                            string[] SCArray = dr["Service Center"].ToString().Split(',');


                            foreach (String SC in SCArray)
                            {
                                Values = Values + "'" + SC + "',";
                            }
                            Session["SelectedServiceCenterList"] = Values.Remove(Values.Length - 1);
                            Session["userAllSCList"] = Values.Remove(Values.Length - 1);
                        }
                        String[] strCompanyArray = strCompany.Split(',');
                        Session["CompanyList"] = strCompanyArray;
                        Session["CURRENT_COMPANY_ID"] = DefaultCompany;
                        Session["ACTIVE_BRANCH_NAME"] = DefaultServicecenter;
                        Session["CURRENT_SERVICE_CENTER"] = DefaultServicecenter;
                        Session["CURRENT_EmployeeID"] = UserProfile.EmployeeId;
                        Session["USER_UICULTURE"] = "1";
                        Session["USER_UITHEME"] = eInfraConstants.DEFAULT_THEME;

                    }
                    else
                    {
                        strPage = "../Admin/ManageAppSettings.aspx";
                    }
                }

                Session["SESSION_IS_ALIVE"] = "TRUE";
                // The labor rate unit is loaded only when a company was chosen above.
                if (Session["CURRENT_COMPANY_ID"] != null)
                {
                    ServiceOrderSegmentManager objBase = new ServiceOrderSegmentManager();
                    Session["LaborRateTimeUnit"] = objBase.GetLaborRateTimeUnit(Session["CURRENT_COMPANY_ID"].ToString());
                }
                // Two time zone names from the posted hidden field are replaced with localized
                // text in the profile culture. Any other value is stored as posted.
                if (hdnTimeZoneDate.Value == "Indian Standard Time")
                {
                    Session["USER_TIMEZONE"] = HttpContext.GetGlobalResourceObject("_Default", "_IndianStdTime_", new CultureInfo(UserProfile.UICulture)) as string;
                }
                else if (hdnTimeZoneDate.Value == "Japan Standard Time")
                {
                    Session["USER_TIMEZONE"] = HttpContext.GetGlobalResourceObject("_Default", "_JapanStdTime_", new CultureInfo(UserProfile.UICulture)) as string;
                }
                else
                {
                    Session["USER_TIMEZONE"] = hdnTimeZoneDate.Value;
                }
                Session["USER_TIMEZONE_OFFSET"] = hdnDate.Value;
                Session["USER_FULL_NAME"] = UserProfile.UserName;
                if (isValid)
                {
                    bool AuthenticationFailure = false;/* for EScheduler Admin login cannot be used */
                    string strAppPermission = string.Empty;
                    // Maps the selected start page's text to a permission code. Only when a code
                    // results are the user's rights scanned.
                    switch (ddlStartInPage.SelectedItem.Text)
                    {
                        case "ManageAppSetting":
                            strAppPermission = "applicationsettings";
                            break;
                        case "RoleCreation":
                            strAppPermission = "manageuserrole";
                            break;
                        case "UserManagement":
                            strAppPermission = "usermanagement";
                            break;
                        case "ViewErrorDetails":
                            strAppPermission = "errorlog";
                            break;
                    }
                    AccessRightsEntity[] AccArr = AccessRightsForCurrentUser();
                    if (AccArr != null && strAppPermission != "")
                    {
                        // Viewing any one of the four admin menus is enough to block this login,
                        // whichever of them was selected.
                        foreach (AccessRightsEntity acc in AccArr)
                        {
                            if (acc.Menu == "applicationsettings" && acc.View == true)
                                AuthenticationFailure = true;
                            if (acc.Menu == "manageuserrole" && acc.View == true)
                                AuthenticationFailure = true;
                            if (acc.Menu == "usermanagement" && acc.View == true)
                                AuthenticationFailure = true;
                            if (acc.Menu == "errorlog" && acc.View == true)
                                AuthenticationFailure = true;
                        }
                    }
                    // Returns after the cookies and session values are already set, but without
                    // redirecting.
                    if (AuthenticationFailure == true)
                    {
                        isValid = false;
                        lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_ContactYourAdmin_") as string;
                        imgstatusicon.Visible = true;
                        btnLogin.Enabled = true;
                        return;
                    }
                }
                Session["CURR_USER_ERPDATALANG"] = (!string.IsNullOrEmpty(UserProfile.ErpDataLang) ? UserProfile.ErpDataLang : eInfraConstants.DEFAULT_DATA_LANGUAGE);

                // endResponse is false, so the rest of the page lifecycle still runs and no
                // ThreadAbortException is raised.
                Response.Redirect(strPage, false);

            }
            else
            {
                lblStatusMessage.Text = GetGlobalResourceObject("_Default", "_LoginUnsuccessfull_") as string;
                imgstatusicon.Visible = true;
                btnLogin.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            if (LogUtility.EnableExceptionLog)
            {
                if (methodInput == string.Empty)
                {
                    // userid in this message may already be the resolved name rather than the
                    // typed one.
                    methodInput = "Parameters - Username: " + currentUser + " userid: " +
                        userid + Environment.NewLine;
                }
                string stackTrace = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), stackTrace);
            }
            throw;
        }
    }

    /// <summary>
    /// Escapes the characters that have a meaning in an LDAP search filter.
    /// </summary>
    /// <param name="value"></param>
    private static string EscapeLdapFilterValue(string value)
    {
        // Null and empty are returned unchanged. Example: "a*(b)" becomes "a\2a\28b\29". All other
        // characters pass through as they are.
        if (string.IsNullOrEmpty(value))
            return value;
        StringBuilder escaped = new StringBuilder();
        foreach (char ch in value)
        {
            switch (ch)
            {
                case '\\': escaped.Append("\\5c"); break;
                case '*': escaped.Append("\\2a"); break;
                case '(': escaped.Append("\\28"); break;
                case ')': escaped.Append("\\29"); break;
                case '\0': escaped.Append("\\00"); break;
                default: escaped.Append(ch); break;
            }
        }
        return escaped.ToString();
    }

    /// <summary>
    /// Gets the pagelist for the drop down
    /// </summary>
    public void FillPageList()
    {
        // Rebuilds the start-page list. The item Values are paths from the application root, and
        // ValidateUser adds "../" because this page sits under Admin.
        methodName = className + ".FillPageList";
        try
        {
            currentUser = Convert.ToString(Session["CURRENT_USER"]);

            bool isEnabled = LogUtility.EnableLog;
            if (isEnabled)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            // Clearing first keeps repeated calls from adding duplicate items.
            if (ddlStartInPage.Items.Count > 0)
            {
                ddlStartInPage.Items.Clear();
            }

            // Admin page
            ListItem objAdminPage = new ListItem();
            objAdminPage.Text = "AdminPage";
            objAdminPage.Value = "Admin/AdminPage.aspx";
            ddlStartInPage.Items.Add(objAdminPage);

            // Resource allocation calendar, selected by default
            ListItem objResourceAllocationCalendar = new ListItem("NewResourceAllocationCalendar_ByOrder",
                "eScheduler/NewResourceAllocationCalendar_ByOrder.aspx");
            // Marked as selected, so SelectedIndex is 1 unless the user picks the admin page.
            objResourceAllocationCalendar.Selected = true;
            ddlStartInPage.Items.Add(objResourceAllocationCalendar);
            if (isEnabled)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
        }
        catch (Exception ex)
        {
            if (LogUtility.EnableExceptionLog)
            {
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - Username:" + currentUser + Environment.NewLine;
                }
                string stackTrace = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), stackTrace);
            }
            throw;
        }
    }
    /// <summary>
    /// Registers the user name and password labels as javascript variables for this page.
    /// </summary>
    public void SetJavascriptMessages()
    {
        // Writes two global JavaScript variables holding the username and password label texts.
        // Both are built from htAppsetting, so Page_Load must load the settings before calling
        // this.
        StringBuilder strJs = new StringBuilder();

        string keyValue = "smaoruserprinciple";
        string labelValue;
        // AD mode with principal names asks for a name with domain. AD mode without them uses the
        // AD login label. All other modes use the plain username label.
        if (htAppsetting["EnableADAuthentication"] != null && htAppsetting["EnableADAuthentication"].ToString().ToLower() == "1")
        {
            if (Convert.ToString(htAppsetting["UsePrincipleName"]) == "true")
                labelValue = GetGlobalResourceObject("_Default", "_UserNameWithDomain_") as string;
            else
                labelValue = GetGlobalResourceObject("_Default", "_ADUsernameLogin") as string;
        }
        else
        {
            labelValue = GetGlobalResourceObject("_Default", "_UserName_") as string;
        }
        strJs.Append(keyValue + "=\"" + labelValue + "\";");

        keyValue = "password";
        labelValue = GetGlobalResourceObject("_Default", "_Password_") as string;
        strJs.Append(keyValue + "=\"" + labelValue + "\";");
        // The "InitVar" key registers the block once per page type, so a second call in the same
        // request adds nothing.
        Page.ClientScript.RegisterClientScriptBlock(GetType(), "InitVar",
             "<script>" + strJs.ToString() + ";" + "</script>");
    }

    /// <summary>
    /// Gets the User rights globally for the page that the user has access to
    /// </summary>
    /// <param name="roleName"></param>
    private void GetUsersRights(string roleName)
    {

        // Turns the role's rows into access entries and stores them in Session["AccessRights"].
        // When there are no rows, null is stored, replacing any earlier rights.
        methodName = className + ".GetUsersRights";
        try
        {
            currentUser = Convert.ToString(Session["CURRENT_USER"]);

            bool isEnabled = LogUtility.EnableLog;
            if (isEnabled)
            {
                methodInput = "Parameters - Username: " + currentUser + " roleName: " + roleName + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            UserRolesDataManager aUserRolesManager =
                new UserRolesDataManager(eInfraConstants.APPLICATION_NAME);

            DataSet UserRights = aUserRolesManager.GetAccessRightsByRole(roleName);
            AccessRightsEntity[] objAccessRightsArr = null;

            // Example: three rows give an array of three entries in row order. A DBNull in a flag
            // column makes Convert.ToBoolean throw.
            if (UserRights != null && UserRights.Tables.Count > 0 && UserRights.Tables[0].Rows.Count > 0)
            {
                objAccessRightsArr = new AccessRightsEntity[UserRights.Tables[0].Rows.Count];
                int i = 0;

                foreach (DataRow dr in UserRights.Tables[0].Rows)
                {
                    objAccessRightsArr[i] = new AccessRightsEntity();
                    objAccessRightsArr[i].Menu = dr["MenuCode"].ToString();
                    objAccessRightsArr[i].View = Convert.ToBoolean(dr["View"]);
                    objAccessRightsArr[i].New = Convert.ToBoolean(dr["New"]);
                    objAccessRightsArr[i].Edit = Convert.ToBoolean(dr["Edit"]);
                    objAccessRightsArr[i].Delete = Convert.ToBoolean(dr["Delete"]);

                    i++;
                }
            }
            Session["AccessRights"] = objAccessRightsArr;
            if (isEnabled)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
        }
        catch (Exception ex)
        {
            if (LogUtility.EnableExceptionLog)
            {
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - Username: " + currentUser + " roleName: " + roleName + Environment.NewLine;
                }
                string stackTrace = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), stackTrace);
            }
            throw;
        }
    }
    /// <summary>
    /// A static page method that client script can call to log a browser error. Nothing is written
    /// when exception logging is off.
    /// </summary>
    [WebMethod]
    public static void GetJavascriptError(string message, string source, string lineno, string colno)
    {
        if (LogUtility.EnableExceptionLog)
        {
            // The script source is logged as the method name, and the line and column go into the
            // stack-trace slot.
            string methodName = source;
            string currentUser = HttpContext.Current != null ? Convert.ToString(HttpContext.Current.Session["CURRENT_USER"]) : string.Empty;
            string methodInput = "Parameters - Username:" + currentUser + Environment.NewLine;
            string stackTrace = "";
            LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_EXCEPTION, LoggingConstants.SOURCE_JAVASCRIPT, methodInput, "", message, "lineno: " + lineno + " colno: " + colno, stackTrace);
        }


    }
    #endregion

    #region Member Variables
    /// <summary>
    /// Replaced in Page_Load by the shared application Hashtable, so writing through it would
    /// affect every user.
    /// </summary>
    Hashtable htAppsetting = new Hashtable();
    /// <summary>
    /// Used only to build the format string for the last-login time.
    /// </summary>
    eService.eScheduler.Helper objHelper = new eService.eScheduler.Helper();
    /// <summary>
    /// Left empty when Page_Load skips the language lookup. ValidateUser then sees zero tables and
    /// stores the English language label.
    /// </summary>
    DataSet dsLanguages = new DataSet();
    DataTable dtLanguages = new DataTable();
    /// <summary>
    /// Filled from the user agent in Page_Load and written into the login and logout records.
    /// </summary>
    string browserDetails = string.Empty;
    /// <summary>
    /// Never reassigned in this class, so sessions and kill requests always record "NA".
    /// </summary>
    string hostName = "NA";
    string Language = string.Empty;
    string Format = string.Empty;
    string strBWAutomationClassName = string.Empty;
    /// <summary>
    /// The logging fields below are shared by all methods, so a nested call overwrites methodName
    /// and methodInput for its caller.
    /// </summary>
    string className = "LoginForm";
    string source = "Web";
    string methodName = string.Empty;
    string methodInput = string.Empty;
    string currentUser = string.Empty;
    /// <summary>
    /// Used by ValidateUser for the company and service-center lookups.
    /// </summary>
    ApplicationSettings objApplicationSettings = new ApplicationSettings();
    /// <summary>
    /// Set only when licensing is on. When the check passes it is also stored in Application state.
    /// </summary>
    LicenceBO objLicenseBO;
    bool loginAuthentication;
    #endregion
}
