using System;
using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Writes the application's log lines to the trace listeners.
    /// </summary>
    public static class LogManager
    {
        public static void LogDebug(Exception ex)
        {
            Trace.WriteLine(ex.ToString(), "Debug");
        }
    }
}
