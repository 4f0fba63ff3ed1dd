/*
 * Runs SQL against the connection string named by eInfraConstants.CONNECTION_STRING, using the
 * ADO.NET provider factory picked by its ProviderName. Each public call opens its own connection,
 * builds a command with the values bound as @p0, @p1 and so on, runs it, and disposes both before
 * it returns. No state is kept between calls.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace MELNELIN.eInfra.Common.DAL
{
    /// <summary>
    /// Runs parameterised statements against the eInfra connection string.
    /// The values are bound in order as @p0, @p1, ...
    /// </summary>
    public static class DataHelper
    {
        public static DataSet GetDataSet(string sql, params object[] values)
        {
            // Open returns the factory so that the data adapter comes from the same provider as
            // the connection.
            DbProviderFactory factory;
            using (DbConnection connection = Open(out factory))
            using (DbCommand command = CreateCommand(connection, sql, values))
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = command;
                DataSet result = new DataSet();
                // Fill loads every row into memory, so callers read Tables[0] for a single SELECT.
                adapter.Fill(result);
                return result;
            }
        }

        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            DbProviderFactory factory;
            using (DbConnection connection = Open(out factory))
            using (DbCommand command = CreateCommand(connection, sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string sql, params object[] values)
        {
            DbProviderFactory factory;
            using (DbConnection connection = Open(out factory))
            using (DbCommand command = CreateCommand(connection, sql, values))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A date as the database keeps it: yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public static string ToDatabaseDate(DateTime date)
        {
            // The invariant culture keeps this format fixed whatever the thread culture is, and no
            // time-zone conversion is done here.
            return date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static DbConnection Open(out DbProviderFactory factory)
        {
            // If there is no entry under this name, settings is null and the next line throws.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[eInfraConstants.CONNECTION_STRING];
            factory = DbProviderFactories.GetFactory(settings.ProviderName);
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            return connection;
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                // The name follows the value's position, so values[2] binds @p2; a statement that
                // repeats a name, as @p0 in GetCompanyandServiceCenterByUser, needs the value only
                // once.
                parameter.ParameterName = "@p" + i;
                // A null argument is sent as SQL NULL.
                parameter.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
