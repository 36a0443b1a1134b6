using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Facts about the running program and the computer it runs on.
    /// </summary>
    public static class SystemManager
    {
        public static Version AssemblyVersion => typeof(SystemManager).Assembly.GetName().Version;

        /// <summary>
        /// The working set of the process, in megabytes.
        /// </summary>
        public static long CurrentMemoryUsage
        {
            get
            {
                using (Process process = Process.GetCurrentProcess())
                {
                    return process.WorkingSet64 / (1024 * 1024);
                }
            }
        }

        /// <summary>
        /// True when the program runs from a debug build, as it does on a developer's computer.
        /// </summary>
        public static bool IsDevelopmentComputer => typeof(SystemManager).Assembly.GetCustomAttributes<DebuggableAttribute>().Any(attribute => attribute.IsJITOptimizerDisabled);
    }
}
