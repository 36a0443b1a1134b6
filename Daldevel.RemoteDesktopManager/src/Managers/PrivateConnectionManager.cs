using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Common;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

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

        /// <summary>
        /// Lets the user choose one of the entries and returns its ID; null on cancel. IDs that
        /// name no entry are left out; with privateVaultOnly, so are those outside the private
        /// vault. With autoSelectSingle a single entry is taken without asking.
        /// </summary>
        public static string SelectConnectionFromList(ConnectionEngine engine, List<string> connectionIDs, bool autoSelectSingle, bool privateVaultOnly)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            ConnectionEngine source = privateVaultOnly ? engine.PrivateEngine : engine;
            Connection[] connections = connectionIDs.Select(id => source?.FindConnectionEx(id).Item2).Where(c => c != null).ToArray();
            if (autoSelectSingle && connections.Length == 1)
            {
                return connections[0].ID.ToString();
            }

            return UIService.ShowSelectConnection(MsgResources.SelectAnEntry, connections)?.ID.ToString();
        }
    }
}
