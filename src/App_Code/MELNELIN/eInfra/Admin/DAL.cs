using System.Collections;
using System.Data;
using MELNELIN.eInfra.Common.DAL;

namespace MELNELIN.eInfra.Admin.DAL
{
    /// <summary>
    /// The application settings and the companies and service centres mapped to a user.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Every row of ApplicationSettings, SettingKey to SettingValue.
        /// </summary>
        public Hashtable GetApplicationSettings()
        {
            Hashtable settings = new Hashtable();
            foreach (DataRow row in DataHelper.GetDataSet("SELECT SettingKey, SettingValue FROM ApplicationSettings").Tables[0].Rows)
            {
                settings[row["SettingKey"]] = row["SettingValue"];
            }
            return settings;
        }

        /// <summary>
        /// A row per company of the user (all companies when company is empty): "Company", "Service Center"
        /// (comma list), and the user's "Default Company" and "Default Service Center".
        /// </summary>
        public DataSet GetCompanyandServiceCenterByUser(string userName, string company)
        {
            return DataHelper.GetDataSet(
                "SELECT us.CompanyID AS \"Company\", group_concat(us.ServiceCenterID, ',') AS \"Service Center\", " +
                "IFNULL((SELECT CompanyID FROM UserServiceCenter WHERE UserName = @p0 AND IsDefault = 1), '') AS \"Default Company\", " +
                "IFNULL((SELECT ServiceCenterID FROM UserServiceCenter WHERE UserName = @p0 AND IsDefault = 1), '') AS \"Default Service Center\" " +
                "FROM UserServiceCenter us WHERE us.UserName = @p0 AND (@p1 = '' OR us.CompanyID = @p1) " +
                "GROUP BY us.CompanyID ORDER BY us.CompanyID", userName, company);
        }

        /// <summary>
        /// The user's service centres of one company, as a comma list in "Service Center".
        /// </summary>
        public DataSet GetServiceCenterByUserandCompany(string userName, string company)
        {
            return DataHelper.GetDataSet(
                "SELECT group_concat(ServiceCenterID, ',') AS \"Service Center\" FROM UserServiceCenter " +
                "WHERE UserName = @p0 AND CompanyID = @p1 GROUP BY CompanyID", userName, company);
        }
    }

    /// <summary>
    /// What a role may do on one menu.
    /// </summary>
    public class AccessRightsEntity
    {
        public string Menu { get; set; }
        public bool View { get; set; }
        public bool New { get; set; }
        public bool Edit { get; set; }
        public bool Delete { get; set; }
    }

    /// <summary>
    /// The access rights of the application's roles.
    /// </summary>
    public class UserRolesDataManager
    {
        /// <summary>
        /// The database holds the one application, so its name selects nothing more.
        /// </summary>
        public UserRolesDataManager(string applicationName)
        {
        }

        /// <summary>
        /// MenuCode, View, New, Edit and Delete of each menu of the role.
        /// </summary>
        public DataSet GetAccessRightsByRole(string roleName)
        {
            return DataHelper.GetDataSet("SELECT MenuCode, \"View\", \"New\", \"Edit\", \"Delete\" FROM AccessRights WHERE RoleName = @p0", roleName);
        }
    }

    /// <summary>
    /// The application's data layer; the login creates it and calls nothing on it.
    /// </summary>
    public class ApplicationManager
    {
    }
}
