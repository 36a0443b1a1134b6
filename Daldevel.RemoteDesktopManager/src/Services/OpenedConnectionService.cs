/*
 * Gives callers the application's record of opened connections by forwarding each member to the
 * static OpenedConnectionManager. The properties are re-read from the manager on every access, so
 * ConnectionWatchers, OpenedConnections and LastOpenConnection show the manager's state at the
 * moment of the call. No list is cached here.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class OpenedConnectionService : IOpenedConnectionService
    {
        public ConnectionWatcher[] ConnectionWatchers => OpenedConnectionManager.ConnectionWatchers;
        public bool IsCurrent => OpenedConnectionManager.IsCurrent;
        public Connection LastOpenConnection => OpenedConnectionManager.LastOpenConnection;
        public OpenedConnection[] OpenedConnections => OpenedConnectionManager.OpenedConnections;
        public string ServiceName => "OpenedConnectionService";
        public void AddOpenedConnection(ConnectionWatcher connectionWatcher)
        {
            OpenedConnectionManager.AddOpenedConnection(connectionWatcher);
        }

        public bool AllowMultipleConnection(Connection connection)
        {
            return OpenedConnectionManager.AllowMultipleConnection(connection);
        }

        /// <summary>
        /// Only forwards the call, so a later read of LastOpenConnection shows whatever the manager
        /// then holds.
        /// </summary>
        public void ClearLastOpenConnection()
        {
            OpenedConnectionManager.ClearLastOpenConnection();
        }

        /// <summary>
        /// Close and IsOpened take the engine as well as the connection, while Find and
        /// FindByConnectionType need only an ID. How the engine is used is left to the manager.
        /// </summary>
        public void Close(ConnectionEngine engine, Guid connectionId)
        {
            OpenedConnectionManager.Close(engine, connectionId);
        }
        public ConnectionWatcher Find(Guid id)
        {
            return OpenedConnectionManager.Find(id);
        }

        /// <summary>
        /// Passes the connection type to the manager alongside the ID, so the lookup is narrowed by
        /// both values rather than by ID alone.
        /// </summary>
        public ConnectionWatcher FindByConnectionType(Guid connectionID, ConnectionType connectionType)
        {
            return OpenedConnectionManager.FindByConnectionType(connectionID, connectionType);
        }

        /// <summary>
        /// The manager's bool result is returned as is, and groupName is forwarded unchanged.
        /// </summary>
        public bool Focus(Guid id, ConnectionType connectionType, string groupName)
        {
            return OpenedConnectionManager.Focus(id, connectionType, groupName);
        }

        public OpenedConnection[] GetOpenedConnections(ConnectionEngine engine)
        {
            return OpenedConnectionManager.GetOpenedConnections(engine);
        }

        /// <summary>
        /// checkForConnectionType defaults to false, so a caller that omits it passes false to the
        /// manager.
        /// </summary>
        public bool IsOpened(ConnectionEngine engine, Connection connection, bool checkForConnectionType = false)
        {
            return OpenedConnectionManager.IsOpened(engine, connection, checkForConnectionType);
        }
        public void UpdateConnectionInfo(Connection connection)
        {
            OpenedConnectionManager.UpdateConnectionInfo(connection);
        }

        public void UpdateOpenedConnections()
        {
            OpenedConnectionManager.UpdateOpenedConnections();
        }
    }
}
