using System;
using System.Configuration;
using System.Linq;
using MELNELIN.eInfra.Common.DAL;

namespace eInfra.Logging
{
    /// <summary>
    /// The messages and sources written to the LogDetails table.
    /// </summary>
    public static class LoggingConstants
    {
        /// <summary>
        /// These texts are stored in the Message and Source columns exactly as written.
        /// </summary>
        public const string MSG_METHOD_START = "Method Start";
        public const string MSG_METHOD_END = "Method End";
        public const string MSG_METHOD_EXCEPTION = "Exception";
        public const string SOURCE_JAVASCRIPT = "Javascript";
        public const string CALL_FROM_AD = "AD";
    }

    /// <summary>
    /// Writes trace and exception rows to the LogDetails table, as the appSettings
    /// EnableLog, EnableExceptionLog and TraceLogUsers allow.
    /// </summary>
    public static class LogUtility
    {
        public static bool EnableLog
        {
            // Only "true", in any case, turns logging on; a missing key means off.
            get { return IsOn("EnableLog"); }
        }

        public static bool EnableExceptionLog
        {
            get { return IsOn("EnableExceptionLog"); }
        }

        /// <summary>
        /// True when the user is traced: TraceLogUsers is empty or absent (every user) or names the user.
        /// </summary>
        public static bool GetUserForTraceLog(string userName, string callFrom)
        {
            string traceLogUsers = (ConfigurationManager.AppSettings["TraceLogUsers"] ?? string.Empty).Trim();
            // Names are trimmed and compared ignoring case, so "ops1, Ops2" traces "ops2" but not
            // "ops".
            return traceLogUsers == string.Empty
                || traceLogUsers.Split(',').Any(user => user.Trim().Equals(userName, StringComparison.OrdinalIgnoreCase));
        }

        public static void AddLogDetails(string userName, string methodName, string message, string source, string methodInput,
            string methodOutput, string exceptionMessage, string stackTrace, string exceptionDetails)
        {
            // datetime('now') is SQLite's current time in UTC. @p0 to @p8 bind the arguments in
            // order, so columns and arguments must be reordered together.
            DataHelper.ExecuteNonQuery("INSERT INTO LogDetails (LogDate, UserName, MethodName, Message, Source, MethodInput, MethodOutput, " +
                "ExceptionMessage, StackTrace, ExceptionDetails) VALUES (datetime('now'), @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                userName, methodName, message, source, methodInput, methodOutput, exceptionMessage, stackTrace, exceptionDetails);
        }

        /// <summary>
        /// The whole exception, inner exceptions included, as text.
        /// </summary>
        public static string GetSerializedData(Exception ex)
        {
            return ex.ToString();
        }

        private static bool IsOn(string key)
        {
            return string.Equals(ConfigurationManager.AppSettings[key], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
