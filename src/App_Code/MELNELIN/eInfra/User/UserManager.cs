using System;
using System.Data;
using System.DirectoryServices;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using MELNELIN.eInfra.Admin.DAL;
using MELNELIN.eInfra.Common.DAL;

namespace MELNELIN.eInfra.User.DAL
{
    /// <summary>
    /// Finds users by their profile's principal name and checks domain passwords against the directory.
    /// </summary>
    public class UserManager
    {
        private readonly string applicationName;

        public UserManager() : this(eInfraConstants.APPLICATION_NAME, eInfraConstants.CONNECTION_STRING)
        {
        }

        /// <summary>
        /// The data is always read through the eInfra connection string.
        /// </summary>
        public UserManager(string applicationName, string connectionStringName)
        {
            this.applicationName = applicationName;
        }

        /// <summary>
        /// "UserName" of the users whose profile property PrincipleName equals the given name.
        /// </summary>
        public DataSet GetAspNetProfilePrincipleName(string principleName)
        {
            // ValueString is serialised, so the query fetches every PrincipleName row of the
            // application and the match is made in memory below.
            DataSet profiles = DataHelper.GetDataSet("SELECT p.Username AS UserName, d.ValueString FROM ProfileData d " +
                "JOIN Profiles p ON p.pId = d.Profile WHERE d.Name = 'PrincipleName' AND p.ApplicationName = @p0", applicationName);
            DataTable users = profiles.Tables[0];
            // Select() returns a separate array of rows, so removing rows from the table inside
            // this loop does not disturb the enumeration.
            foreach (DataRow row in users.Select())
            {
                // Case is ignored. A DBNull value reads as null and keeps the row only when
                // principleName is null too.
                if (!string.Equals(ReadProfileString(row["ValueString"]), principleName, StringComparison.OrdinalIgnoreCase))
                    users.Rows.Remove(row);
            }
            users.Columns.Remove("ValueString");
            return profiles;
        }

        /// <summary>
        /// True when the directory at the LDAPPath setting accepts user@domain with the password.
        /// An empty password is refused: the directory would take it as an unauthenticated bind.
        /// </summary>
        public bool DomainUserAuth(string userName, string password, string domainName)
        {
            if (string.IsNullOrEmpty(password))
                return false;
            string ldapPath = Convert.ToString(new ApplicationSettings().GetApplicationSettings()["LDAPPath"]).Trim('/');
            try
            {
                using (DirectoryEntry entry = new DirectoryEntry(ldapPath, userName + "@" + domainName, password))
                {
                    // A DirectoryEntry does not bind when it is created. RefreshCache forces the
                    // bind, so the credentials are checked here.
                    entry.RefreshCache();
                    return true;
                }
            }
            catch (Exception)
            {
                // Wrong credentials, an unreachable server and a bad path all end here and read as
                // false.
                return false;
            }
        }

        /// <summary>
        /// A profile string is stored as base64 of its binary serialisation.
        /// </summary>
        private static string ReadProfileString(object valueString)
        {
            if (valueString == DBNull.Value)
                return null;
            // Text that is not valid base64 throws FormatException out of the lookup.
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String((string)valueString)))
            {
                return new BinaryFormatter().Deserialize(stream) as string;
            }
        }
    }
}
