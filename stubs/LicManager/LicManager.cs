// Stand-in for the licence server's client library (LicManager.dll). It is not the real licence
// reader: it stands for a licence server that always refuses, so every read answers "no licence" (null).
// Built into src/bin/LicManager.dll by build.sh.
namespace LicManager
{
    public enum LicenceType
    {
        Trial,
        Full
    }

    /// <summary>
    /// A licence as the licence server grants it.
    /// </summary>
    public class LicenceBO
    {
        public LicenceType LICENCE_TYPE { get; set; }
        public string START_DATE { get; set; }
        public string VALID_DAYS { get; set; }
    }

    /// <summary>
    /// Asks the licence server for the application's licence.
    /// </summary>
    public static class LicenceReader
    {
        /// <summary>
        /// The licence of the application, or null when the server grants none. This stand-in always refuses.
        /// </summary>
        public static LicenceBO GetLicence(string applicationName)
        {
            return null;
        }
    }
}
