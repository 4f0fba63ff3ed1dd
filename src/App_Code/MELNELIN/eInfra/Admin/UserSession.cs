using System;
using System.Data;
using MELNELIN.eInfra.Common.DAL;

namespace MELNELIN.eInfra.Admin.SessionManager
{
    /// <summary>
    /// The users' login sessions in LoginDetails. A row holds the membership user key (Users.pId);
    /// it is open (IsActive = 1) from the login until a logout or a kill closes it. Times are UTC.
    /// </summary>
    public class UserSession
    {
        private const string UserKeyByName = "(SELECT pId FROM Users WHERE Username = @p0 AND ApplicationName = '" + eInfraConstants.APPLICATION_NAME + "')";

        /// <summary>
        /// A login (isActive 1) opens a row; a logout (isActive 0) closes the user's open rows with its action.
        /// </summary>
        public void InsertLoginLogoutDetails(string userKey, int isActive, int cookieHash, string ipAddress, string action, string hostName, string browserDetails)
        {
            if (isActive == 1)
            {
                DataHelper.ExecuteNonQuery("INSERT INTO LoginDetails (UserKey, CookieHash, IPAddress, HostName, Action, BrowserDetails, LoginStartTime, IsActive) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, 1)", userKey, cookieHash, ipAddress, hostName, action, browserDetails, Now());
            }
            else
            {
                DataHelper.ExecuteNonQuery("UPDATE LoginDetails SET IsActive = 0, Action = @p1, LoginEndTime = @p2 WHERE UserKey = @p0 AND IsActive = 1",
                    userKey, action, Now());
            }
        }

        public bool IsSessionExist(string userName)
        {
            return Convert.ToInt32(DataHelper.ExecuteScalar("SELECT COUNT(*) FROM LoginDetails WHERE IsActive = 1 AND UserKey = " + UserKeyByName, userName)) > 0;
        }

        public bool IsSessionExist(string userName, int cookieHash)
        {
            return Convert.ToInt32(DataHelper.ExecuteScalar("SELECT COUNT(*) FROM LoginDetails WHERE IsActive = 1 AND CookieHash = @p1 AND UserKey = " + UserKeyByName,
                userName, cookieHash)) > 0;
        }

        /// <summary>
        /// Closes the user's open sessions, as asked from the given address and host.
        /// </summary>
        public void KillSession(string userName, string ipAddress, string hostName)
        {
            DataHelper.ExecuteNonQuery("UPDATE LoginDetails SET IsActive = 0, Action = 'Killed from ' || @p1 || ' (' || @p2 || ')', LoginEndTime = @p3 " +
                "WHERE IsActive = 1 AND UserKey = " + UserKeyByName, userName, ipAddress, hostName, Now());
        }

        /// <summary>
        /// LoginEndTime of the user's other, ended sessions, newest first.
        /// </summary>
        public DataSet GetLastLoginDateForAD(string userKey, int cookieHash)
        {
            return DataHelper.GetDataSet("SELECT LoginEndTime FROM LoginDetails WHERE UserKey = @p0 AND CookieHash <> @p1 AND LoginEndTime IS NOT NULL " +
                "ORDER BY LoginEndTime DESC", userKey, cookieHash);
        }

        private static string Now()
        {
            return DataHelper.ToDatabaseDate(DateTime.UtcNow);
        }
    }
}
