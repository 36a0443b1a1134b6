/*
 * Declares the network checks used for entries: resolving host names and IPs, testing whether a
 * host, a URL or one of an entry's alternate hosts answers, validating an IP, and waking a
 * machine.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IPingService
    {
        string LocalIP { get; }
        string ServiceName { get; }
        string GetHostName(string host, bool showErrorMessage);
        bool IsOnline(IsOnlineParameter parameters);
        string IsOnlineAlternateHostList(ConnectionEngine engine, Connection connection, IEnumerable<string> alternateHostList, PingConnectionMethod method);
        bool IsUrlOnline(string url);
        bool IsValidIP(string fromIp);
        string ResolveHostIP(string host);
        bool WakeUp(Connection connection);
    }
}
