/*
 * Answers port questions. IsPortInUse checks localhost directly through NativeHelper, while
 * RandomPort forwards its range and exclusion settings to the static PortManager.
 */
using Daldevel.NativeHelper;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PortService : IPortService
    {
        public string ServiceName => "PortService";

        public bool IsPortInUse(int port)
        {
            // Inverts NativeHelper's availability answer, so true here means the port is not
            // available on localhost.
            return !Daldevel.NativeHelper.NativeHelper.IsPortAvailable(port, "localhost");
        }

        /// <summary>
        /// With the defaults, the range is 10000 to 65535, all three exclusion groups are on, there
        /// are no custom exclusions (null) and no in-use check. Every argument is forwarded
        /// unchanged.
        /// </summary>
        public int RandomPort(ConnectionEngine engine, int fromValue = 10000, int toValue = 65535, bool excludeWellKnownPorts = true, bool excludeRegisteredPorts = true, bool excludeSessionsPorts = true, int[] excludedCustomPorts = null, bool checkPortInUse = false)
        {
            return PortManager.RandomPort(engine, fromValue, toValue, excludeWellKnownPorts, excludeRegisteredPorts, excludeSessionsPorts, excludedCustomPorts, checkPortInUse);
        }
    }
}
