using Daldevel.RemoteDesktopManager.Managers;
namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the data source of an engine supports.
    /// </summary>
    public class ConnectionEngineContext
    {
        private readonly ConnectionEngine engine;

        public ConnectionEngineContext(ConnectionEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// True when the data source has a vault of the user's own beside the shared one.
        /// </summary>
        public bool IsUserVaultSupported => engine.PrivateEngine != null;
    }
}
