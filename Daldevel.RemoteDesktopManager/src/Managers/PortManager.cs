using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Picks local ports for forwarding and tunnels.
    /// </summary>
    public static class PortManager
    {
        private const int LastWellKnownPort = 1023;
        private const int LastRegisteredPort = 49151;

        /// <summary>
        /// A random port from fromValue to toValue (both included) that none of the exclusions
        /// covers, or -1 when none is left. The sessions' ports are the ports every opened session
        /// uses, whatever its engine: they all share this machine. With checkPortInUse, ports
        /// bound on this machine are skipped too.
        /// </summary>
        public static int RandomPort(ConnectionEngine engine, int fromValue, int toValue, bool excludeWellKnownPorts, bool excludeRegisteredPorts, bool excludeSessionsPorts, int[] excludedCustomPorts, bool checkPortInUse)
        {
            var excluded = new HashSet<int>(excludedCustomPorts ?? Array.Empty<int>());

            if (excludeSessionsPorts)
            {
                foreach (var watcher in OpenedConnectionManager.ConnectionWatchers)
                {
                    excluded.Add(ConnectionTypeManager.GetDynamicPort(watcher.Connection));
                }
            }

            var first = Math.Max(fromValue, 1);
            if (excludeWellKnownPorts)
            {
                first = Math.Max(first, LastWellKnownPort + 1);
            }

            var candidates = new List<int>();
            for (var port = first; port <= Math.Min(toValue, ushort.MaxValue); port++)
            {
                if ((excludeRegisteredPorts && port > LastWellKnownPort && port <= LastRegisteredPort) || excluded.Contains(port))
                {
                    continue;
                }

                candidates.Add(port);
            }

            while (candidates.Count > 0)
            {
                var index = Random.Shared.Next(candidates.Count);
                var candidate = candidates[index];
                if (!checkPortInUse || Daldevel.NativeHelper.NativeHelper.IsPortAvailable(candidate, "localhost"))
                {
                    return candidate;
                }

                candidates[index] = candidates[candidates.Count - 1];
                candidates.RemoveAt(candidates.Count - 1);
            }

            return -1;
        }
    }
}
