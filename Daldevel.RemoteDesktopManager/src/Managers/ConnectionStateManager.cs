using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Keeps the state of the entries shown up to date with their data source.
    /// </summary>
    public static class ConnectionStateManager
    {
        /// <summary>
        /// Run by the heartbeat at the interval of the options: reads the entries of the data
        /// source again, without redrawing, while the application isn't locked.
        /// </summary>
        public static void TickAutoRefresh()
        {
            ConnectionEngine engine = EngineCurrencyManager.DataSourceEngine;
            if (engine?.DataSource != null && !LockManager.IsLocked)
            {
                ActionService.RefreshConnections(engine, mode: RefreshConnectionsMode.Silent);
            }
        }
    }
}
