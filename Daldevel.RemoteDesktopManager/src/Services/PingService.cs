/*
 * Answers reachability and address questions by forwarding to the static PingManager. Only
 * ResolveHostIP adds logic of its own, turning the manager's result into text.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PingService : IPingService
    {
        public string LocalIP => PingManager.LocalIP;
        public string ServiceName => "PingService";
        public string GetHostName(string host, bool showErrorMessage)
        {
            return PingManager.GetHostName(host, showErrorMessage);
        }

        /// <summary>
        /// All reachability settings arrive as a single IsOnlineParameter object that is passed
        /// through unchanged.
        /// </summary>
        public bool IsOnline(IsOnlineParameter parameters)
        {
            return PingManager.IsOnline(parameters);
        }

        /// <summary>
        /// Returns the manager's string result for the given entry, host list and ping method, all
        /// forwarded unchanged.
        /// </summary>
        public string IsOnlineAlternateHostList(ConnectionEngine engine, Connection connection, IEnumerable<string> alternateHostList, PingConnectionMethod method)
        {
            return PingManager.IsOnlineAlternateHostList(engine, connection, alternateHostList, method);
        }

        public bool IsUrlOnline(string url)
        {
            return PingManager.IsUrlOnline(url);
        }
        public bool IsValidIP(string fromIp)
        {
            return PingManager.IsValidIP(fromIp);
        }

        /// <summary>
        /// Calls the manager with true as the second argument and converts the result to text. A
        /// null result becomes string.Empty rather than null, so callers can test for an empty
        /// string. Any other result is returned as its ToString text.
        /// </summary>
        public string ResolveHostIP(string host)
        {
            var ip = PingManager.ResolveHostIP(host, true);
            return ip == null ? string.Empty : ip.ToString();
        }

        public bool WakeUp(Connection connection)
        {
            return PingManager.WakeUp(connection);
        }
    }
}
