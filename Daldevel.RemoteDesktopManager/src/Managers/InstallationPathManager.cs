using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The places where the programs that entries open may be installed, known to every kind.
    /// </summary>
    public static class InstallationPathManager
    {
        private static readonly List<InstallationPathInfo> globalInstallationPaths = new List<InstallationPathInfo>();

        public static InstallationPathInfo[] GlobalInstallationPaths => globalInstallationPaths.ToArray();

        /// <summary>
        /// Adds the paths not known yet.
        /// </summary>
        public static void RegisterGlobalInstallationPaths(IEnumerable<InstallationPathInfo> installationPaths)
        {
            foreach (var installationPath in installationPaths)
            {
                if (!globalInstallationPaths.Any(p => string.Equals(p.Path, installationPath.Path, StringComparison.Ordinal)))
                {
                    globalInstallationPaths.Add(installationPath);
                }
            }
        }
    }
}
