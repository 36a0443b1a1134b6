namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Network settings of the running program.
    /// </summary>
    public static class NetworkHelper
    {
        /// <summary>
        /// Whether the data source goes offline when the computer's network changes.
        /// </summary>
        public static bool GoOfflineOnNetworkChange { get; set; }
    }
}
