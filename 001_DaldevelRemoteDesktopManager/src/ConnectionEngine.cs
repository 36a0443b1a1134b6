using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager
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
