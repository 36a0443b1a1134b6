/*
 * Declares the service that keeps track of open sessions as ConnectionWatcher objects. Watchers
 * are added with AddOpenedConnection, found by ID or by ID and connection type, focused, closed
 * through an engine and listed as OpenedConnection records. It also keeps the last connection
 * opened until ClearLastOpenConnection is called, and answers whether a connection is open or may
 * be opened more than once.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IOpenedConnectionService
    {
        ConnectionWatcher[] ConnectionWatchers { get; }
        bool IsCurrent { get; }
        Connection LastOpenConnection { get; }
        OpenedConnection[] OpenedConnections { get; }
        string ServiceName { get; }
        void AddOpenedConnection(ConnectionWatcher connectionWatcher);
        bool AllowMultipleConnection(Connection connection);
        void ClearLastOpenConnection();
        void Close(ConnectionEngine engine, Guid connectionId);
        ConnectionWatcher Find(Guid id);
        ConnectionWatcher FindByConnectionType(Guid connectionID, ConnectionType connectionType);
        bool Focus(Guid id, ConnectionType connectionType, string groupName);
        OpenedConnection[] GetOpenedConnections(ConnectionEngine engine);
        bool IsOpened(ConnectionEngine engine, Connection connection, bool checkForConnectionType = false);
        void UpdateConnectionInfo(Connection connection);
        void UpdateOpenedConnections();
    }
}
