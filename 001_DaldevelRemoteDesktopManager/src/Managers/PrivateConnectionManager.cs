using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Common;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's private vault (the engine beside a data source's own, ConnectionEngine.PrivateEngine).
    /// </summary>
    public static class PrivateConnectionManager
    {
        /// <summary>
        /// The private vault last refreshed.
        /// </summary>
        public static ConnectionEngine Engine { get; private set; }

        /// <summary>
        /// Whether the private vault held is the one of the current data source.
        /// </summary>
        public static bool IsCurrent => Engine != null && Engine == EngineCurrencyManager.DataSourceEngine?.PrivateEngine;

        /// <summary>
        /// The first entry of the private vault with the name searched for (without case) and one
        /// of the types asked for; null when there is no private vault or no such entry.
        /// </summary>
        public static PrivateSearchStringResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameter)
        {
            var connection = engine?.PrivateEngine?.Connections.FirstOrDefault(c =>
                string.Equals(c.Name, parameter.SearchString, StringComparison.OrdinalIgnoreCase)
                && (parameter.ConnectionTypes == null || parameter.ConnectionTypes.Contains(c.ConnectionType)));

            return connection == null ? null : new PrivateSearchStringResult { Connection = connection };
        }

        /// <summary>
        /// Reads the private vault of the engine's data source anew and holds it.
        /// </summary>
        public static void Refresh(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            Engine = engine.PrivateEngine;
            Engine?.DataSource.Load();
        }
    }
}
