using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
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
