using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Threading;
using LicManager;
using MELNELIN.eInfra;
using MELNELIN.eInfra.Admin.DAL;
using MELNELIN.eInfra.Common.Formula;

/// <summary>
/// The base of every page: the user's access rights, culture and time zone from the session,
/// the appSettings, and the application's licence.
/// </summary>
public class BasePage : System.Web.UI.Page
{
    public NameValueCollection AppSettings
    {
        get { return ConfigurationManager.AppSettings; }
    }

    /// <summary>
    /// The browser's time zone, from the offset posted at login.
    /// </summary>
    public UserTimeZone UserTimeZone
    {
        get { return new UserTimeZone(Convert.ToString(Session["USER_TIMEZONE_OFFSET"])); }
    }

    public AccessRightsEntity[] AccessRightsForCurrentUser()
    {
        return Session["AccessRights"] as AccessRightsEntity[];
    }

    /// <summary>
    /// The user's culture, else the culture of the request.
    /// </summary>
    public string GetCulture()
    {
        return Session["CURR_USER_CULTURE"] != null ? Session["CURR_USER_CULTURE"].ToString() : Thread.CurrentThread.CurrentCulture.Name;
    }

    /// <summary>
    /// The application's licence from the licence server, or null when there is none.
    /// </summary>
    public LicenceBO GetLicenseInfo()
    {
        return LicenceReader.GetLicence(eInfraConstants.APPLICATION_NAME);
    }
}
