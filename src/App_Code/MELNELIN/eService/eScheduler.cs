using System;
using System.Data;
using System.Linq;
using MELNELIN.eInfra.Common.DAL;

namespace MELNELIN.eService.eScheduler
{
    /// <summary>
    /// Company and service-centre data used by the scheduling pages.
    /// </summary>
    public class ServiceOrderSegmentManager
    {
        /// <summary>
        /// The unit (Hours, Minutes) in which the company's labour rates are given.
        /// </summary>
        public string GetLaborRateTimeUnit(string companyID)
        {
            return Convert.ToString(DataHelper.ExecuteScalar("SELECT LaborRateTimeUnit FROM Company WHERE CompanyID = @p0", companyID));
        }

        /// <summary>
        /// ServiceCenterID and ServiceCenterDesc of the company's service centres named in a quoted list ('SC01','SC02').
        /// </summary>
        public DataSet GetAllBranchNamesForUser(string companyID, string serviceCenterList)
        {
            object[] values = new object[] { companyID }
                .Concat(serviceCenterList.Split(',').Select(id => id.Trim().Trim('\'')))
                .ToArray();
            string names = string.Join(", ", Enumerable.Range(1, values.Length - 1).Select(i => "@p" + i));
            return DataHelper.GetDataSet("SELECT ServiceCenterID, ServiceCenterDesc FROM ServiceCenter WHERE CompanyID = @p0 " +
                "AND ServiceCenterID IN (" + names + ") ORDER BY ServiceCenterID", values);
        }
    }

    /// <summary>
    /// A company's holidays. HolidayDate is kept in UTC; ServiceCenter is a comma list of service-centre IDs.
    /// </summary>
    public class OrganisationHolidayBO
    {
        private const string SelectHolidays = "SELECT HolidayID, CompanyID, HolidayName, HolidayDate, ServiceCenter, " +
            "strftime('%Y', HolidayDate) AS HolidayYear FROM OrganisationHoliday WHERE CompanyID = @p0 ";

        public DataSet GetOrganisationHolidays(string companyID)
        {
            return GetOrganisationHolidays(companyID, 0, string.Empty);
        }

        /// <summary>
        /// The company's holidays of one year (0: every year) on one service centre ("": all), by date.
        /// </summary>
        public DataSet GetOrganisationHolidays(string companyID, int year, string serviceCenter)
        {
            return DataHelper.GetDataSet(SelectHolidays + "AND (@p1 = 0 OR HolidayYear = CAST(@p1 AS TEXT)) " +
                "AND (@p2 = '' OR ',' || ServiceCenter || ',' LIKE '%,' || @p2 || ',%') ORDER BY HolidayDate",
                companyID, year, serviceCenter);
        }

        /// <summary>
        /// Adds the holiday: 1, or 0 when the company already has a holiday on that date.
        /// </summary>
        public int Insert(string companyID, string holidayName, DateTime holidayDate, string serviceCenter)
        {
            if (HolidayExists(companyID, holidayDate, 0))
                return 0;
            return DataHelper.ExecuteNonQuery("INSERT INTO OrganisationHoliday (CompanyID, HolidayName, HolidayDate, ServiceCenter) " +
                "VALUES (@p0, @p1, @p2, @p3)", companyID, holidayName, DataHelper.ToDatabaseDate(holidayDate), serviceCenter);
        }

        /// <summary>
        /// Changes the holiday: 1, or 0 when another holiday of the company is on that date.
        /// </summary>
        public int Update(string companyID, int holidayID, string holidayName, DateTime holidayDate, string serviceCenter)
        {
            if (HolidayExists(companyID, holidayDate, holidayID))
                return 0;
            return DataHelper.ExecuteNonQuery("UPDATE OrganisationHoliday SET HolidayName = @p2, HolidayDate = @p3, ServiceCenter = @p4 " +
                "WHERE CompanyID = @p0 AND HolidayID = @p1", companyID, holidayID, holidayName, DataHelper.ToDatabaseDate(holidayDate), serviceCenter);
        }

        public void DeleteHoliday(string companyID, int holidayID)
        {
            DataHelper.ExecuteNonQuery("DELETE FROM OrganisationHoliday WHERE CompanyID = @p0 AND HolidayID = @p1", companyID, holidayID);
        }

        private static bool HolidayExists(string companyID, DateTime holidayDate, int exceptHolidayID)
        {
            return Convert.ToInt32(DataHelper.ExecuteScalar("SELECT COUNT(*) FROM OrganisationHoliday WHERE CompanyID = @p0 " +
                "AND HolidayDate = @p1 AND HolidayID <> @p2", companyID, DataHelper.ToDatabaseDate(holidayDate), exceptHolidayID)) > 0;
        }
    }
}

namespace MELNELIN.eService.eScheduler.DAL
{
    /// <summary>
    /// Data read by every page.
    /// </summary>
    public class BasePageDataManager
    {
        /// <summary>
        /// CultureCode and MapLanguageCode of the languages the application speaks.
        /// </summary>
        public DataSet GetAllLanguages()
        {
            return DataHelper.GetDataSet("SELECT CultureCode, MapLanguageCode FROM Languages");
        }
    }
}
