namespace MELNELIN.eInfra
{
    /// <summary>
    /// Names shared by the whole application.
    /// </summary>
    public static class eInfraConstants
    {
        public const string APPLICATION_NAME = "eScheduler";
        public const string CONNECTION_STRING = "eInfraConnectionString";
        public const string DEFAULT_THEME = "Default";
        public const string DEFAULT_DATA_LANGUAGE = "en";
    }
}
