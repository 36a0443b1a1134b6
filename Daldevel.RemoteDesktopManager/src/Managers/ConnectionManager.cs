using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ConnectionManager
    {
        /// <summary>
        /// The settings of the data source in use; none when no data source is open.
        /// </summary>
        public static DataSourceSettings DataSourceSettings => EngineCurrencyManager.DataSourceEngine?.DataSource.Settings;

        /// <summary>
        /// The data source in use; none when no data source is open.
        /// </summary>
        public static Business.DataSources.BaseConnectionDataSource DataSource => EngineCurrencyManager.DataSourceEngine?.DataSource;

        /// <summary>
        /// Saves the entry to the engine's data source (added, or in place of the entry of the
        /// same ID), in the engine's repository.
        /// </summary>
        public static void SaveConnection(ConnectionEngine engine, Connection connection, bool preventExecuteAfterSave = false, bool ignoreSyncUserHost = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            connection.RepositoryID = engine.RepositoryID;
            engine.DataSource.SaveConnection(connection);
        }

        /// <summary>
        /// The bare host name of an entry's host: without scheme, user, port or path.
        /// </summary>
        public static string ExtractHostName(ConnectionEngine engine, Connection connection)
        {
            var host = ConnectionTypeManager.GetHost(engine, connection);

            var schemeEnd = host.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
            {
                host = host.Substring(schemeEnd + 3);
            }

            host = host.Substring(host.LastIndexOf('@') + 1);

            var end = host.IndexOfAny(new[] { '/', ':' });
            return end >= 0 ? host.Substring(0, end) : host;
        }
    }
}
