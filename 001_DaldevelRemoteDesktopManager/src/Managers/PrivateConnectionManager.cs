using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class PrivateConnectionManager
    {
        /// <summary>
        /// The first entry of the private vault with the name searched for (without case) and one
        /// of the types asked for; null when there is no private vault or no such entry.
        /// </summary>
        public static PrivateVaultSearchResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameter)
        {
            var connection = engine?.PrivateEngine?.Connections.FirstOrDefault(c =>
                string.Equals(c.Name, parameter.SearchString, StringComparison.OrdinalIgnoreCase)
                && (parameter.ConnectionTypes == null || parameter.ConnectionTypes.Contains(c.ConnectionType)));

            return connection == null ? null : new PrivateVaultSearchResult { Connection = connection };
        }
    }
}
