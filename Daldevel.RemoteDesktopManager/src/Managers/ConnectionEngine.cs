using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Works on the entries of one data source. It keeps its own descriptor and connector cache
    /// (Descriptor), and may have the user's private vault beside it (PrivateEngine).
    /// </summary>
    public partial class ConnectionEngine : IConnectionEngine
    {
        public ConnectionEngine(BaseConnectionDataSource dataSource)
        {
            DataSource = dataSource;
            DataSource.Engine = this;
        }

        public BaseConnectionDataSource DataSource { get; }

        public ConnectionEngineDescriptor Descriptor { get; } = new ConnectionEngineDescriptor();

        /// <summary>
        /// The engine of the user's private vault, if the data source has one.
        /// </summary>
        public ConnectionEngine PrivateEngine { get; set; }

        public Connection[] Connections => DataSource.Connections;

        /// <summary>
        /// The credential entries (credentials and SSH keys) of this engine.
        /// </summary>
        public Connection[] Credentials => Connections.Where(c => c.ConnectionType == ConnectionType.Credential || c.ConnectionType == ConnectionType.SSHKey).ToArray();

        /// <summary>
        /// What the data source of this engine supports.
        /// </summary>
        public ConnectionEngineContext Context => new ConnectionEngineContext(this);

        /// <summary>
        /// The engine of the data source's shared entries, which is the engine of the data source.
        /// </summary>
        public ConnectionEngine SharedEngine => this;

        /// <summary>
        /// The engine of the user's own vault: the private vault; an empty one when the data source
        /// has none.
        /// </summary>
        public ConnectionEngine UserEngine => PrivateEngine ?? (emptyUserEngine ??= NewRepositoryEngine());

        public ConnectionSecurity Security { get; } = new ConnectionSecurity();

        /// <summary>
        /// Finds an entry by its ID in this engine, then in the private vault, and hands back the
        /// engine that holds it. When neither holds it, the connection is null.
        /// </summary>
        public (ConnectionEngine, Connection) FindConnectionEx(string connectionId)
        {
            if (!Guid.TryParse(connectionId, out var id))
            {
                return (this, null);
            }

            var connection = Connections.FirstOrDefault(c => c.ID == id);

            if (connection == null && PrivateEngine != null)
            {
                return PrivateEngine.FindConnectionEx(connectionId);
            }

            return (this, connection);
        }
    }
}
