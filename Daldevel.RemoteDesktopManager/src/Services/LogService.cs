using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The log, as the business layer hands it to the libraries that use it.
    /// </summary>
    public class LogService
    {
        public void LogDebug(Exception ex)
        {
            LogManager.LogDebug(ex);
        }
    }
}
