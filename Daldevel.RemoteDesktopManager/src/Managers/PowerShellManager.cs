using System;
using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Tells whether the business layer is loaded by PowerShell rather than by the program.
    /// </summary>
    public static class PowerShellManager
    {
        public static bool IsPowerShell
        {
            get
            {
                using (Process process = Process.GetCurrentProcess())
                {
                    return string.Equals(process.ProcessName, "pwsh", StringComparison.OrdinalIgnoreCase) || string.Equals(process.ProcessName, "powershell", StringComparison.OrdinalIgnoreCase);
                }
            }
        }
    }
}
