using System;

namespace MELNELIN.eInfra.Common.Formula
{
    /// <summary>
    /// The browser's time zone, as the minutes that getTimezoneOffset() gives (UTC minus local time).
    /// </summary>
    public class UserTimeZone
    {
        private readonly int offsetMinutes;

        public UserTimeZone(string offsetMinutes)
        {
            int.TryParse(offsetMinutes, out this.offsetMinutes);
        }

        public DateTime ToLocalTime(DateTime universalTime)
        {
            return universalTime.AddMinutes(-offsetMinutes);
        }

        public DateTime ToUniversalTime(DateTime localTime)
        {
            return localTime.AddMinutes(offsetMinutes);
        }
    }
}
