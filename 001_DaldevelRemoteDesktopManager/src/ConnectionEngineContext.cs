namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the data source of an engine offers.
    /// </summary>
    public class ConnectionEngineContext
    {
        private readonly ConnectionEngine engine;

        public ConnectionEngineContext(ConnectionEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// Whether the data source has a user vault (a private vault) beside its entries.
        /// </summary>
        public bool IsUserVaultSupported => engine.PrivateEngine != null;
    }
}
