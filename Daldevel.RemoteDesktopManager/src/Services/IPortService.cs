/*
 * Declares port checks: whether a port is in use, and a random port, 10000 to 65535 by default,
 * with exclusion options.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IPortService
    {
        string ServiceName { get; }
        bool IsPortInUse(int port);
        int RandomPort(ConnectionEngine engine, int fromValue = 10000, int toValue = 65535, bool excludeWellKnownPorts = true, bool excludeRegisteredPorts = true, bool excludeSessionsPorts = true, int[] excludedCustomPorts = null, bool checkPortInUse = false);
    }
}
