using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The engine's global repository, the user's role in the engine's repositories, and the
    /// synchronizer entries each holds.
    /// </summary>
    public partial class ConnectionEngine
    {
        private ConnectionEngine emptyUserEngine;
        private ConnectionEngine globalEngine;

        /// <summary>
        /// The engine of the data source's global repository; an empty one unless another is set.
        /// </summary>
        public ConnectionEngine GlobalEngine
        {
            get => globalEngine ??= NewRepositoryEngine();
            set => globalEngine = value;
        }

        public string RepositoryID { get; set; }

        public SecurityRole Role { get; set; } = new SecurityRole();

        public bool IsAdminOrVaultOwner => Role.IsAdministrator;

        public DataSourceSettings DataSourceSettings => DataSource.Settings;

        /// <summary>
        /// The synchronizer entries of this repository.
        /// </summary>
        public Connection[] Sync => Connections.Where(c => c.ConnectionType == ConnectionType.Synchronizer).ToArray();

        public List<Connection> FindSubConnections(Connection connection)
        {
            var id = connection.ID.ToString();
            return Connections.Where(c => string.Equals(c.ParentID, id, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private ConnectionEngine NewRepositoryEngine()
        {
            return new ConnectionEngine(new BaseConnectionDataSource { ID = DataSource.ID, Settings = DataSource.Settings }) { Role = Role };
        }
    }
}
