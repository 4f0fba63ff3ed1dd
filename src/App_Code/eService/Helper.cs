namespace eService.eScheduler
{
    /// <summary>
    /// Builds the date and time format strings from the application's date format.
    /// </summary>
    public class Helper
    {
        public string ToString(string format, bool withTime)
        {
            return withTime ? format + " HH:mm" : format;
        }

        public string ToStringInSeconds(string format, bool withTime)
        {
            return withTime ? format + " HH:mm:ss" : format;
        }
    }
}
