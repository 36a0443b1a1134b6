namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The application's lock: a locked application is logged off its data source until the user
    /// unlocks it.
    /// </summary>
    public static class LockManager
    {
        public static bool IsLocked { get; set; }

        /// <summary>
        /// Locks the application and logs the engine's data source off.
        /// </summary>
        public static void DisconnectDataSource(ConnectionEngine engine, AutoDisconnectState state)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            IsLocked = true;
            if (engine.DataSource != null && engine.DataSource.IsLogged)
            {
                engine.DataSource.Logoff();
            }
        }
    }
}
