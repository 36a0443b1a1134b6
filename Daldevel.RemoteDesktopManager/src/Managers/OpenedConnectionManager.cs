using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The opened sessions, one watcher each. A watcher leaves the list when it raises Closed.
    /// OpenedConnections is the list as UpdateOpenedConnections last took it; IsCurrent tells
    /// whether a session opened, closed or changed since.
    /// </summary>
    public static class OpenedConnectionManager
    {
        private static readonly List<ConnectionWatcher> watchers = new List<ConnectionWatcher>();
        private static OpenedConnection[] openedConnections = Array.Empty<OpenedConnection>();

        public static ConnectionWatcher[] ConnectionWatchers
        {
            get
            {
                lock (watchers)
                {
                    return watchers.ToArray();
                }
            }
        }

        public static bool IsCurrent { get; private set; } = true;

        public static Connection LastOpenConnection { get; private set; }

        public static OpenedConnection[] OpenedConnections => openedConnections;

        public static void AddOpenedConnection(ConnectionWatcher connectionWatcher)
        {
            lock (watchers)
            {
                if (watchers.Contains(connectionWatcher))
                {
                    return;
                }

                watchers.Add(connectionWatcher);
                IsCurrent = false;
            }

            connectionWatcher.Closed += OnWatcherClosed;
            LastOpenConnection = connectionWatcher.Connection;
        }

        /// <summary>
        /// Whether the entry may be opened again while a session of it is open, as its setting says.
        /// </summary>
        public static bool AllowMultipleConnection(Connection connection)
        {
            return connection != null && connection.AllowMultipleConnection;
        }

        public static void ClearLastOpenConnection()
        {
            LastOpenConnection = null;
        }

        /// <summary>
        /// Closes every session of the entry that the engine opened (any engine's when null).
        /// </summary>
        public static void Close(ConnectionEngine engine, Guid connectionId)
        {
            foreach (var watcher in ConnectionWatchers.Where(watcher => IsOf(watcher, engine, connectionId)))
            {
                watcher.Close();
            }
        }

        public static ConnectionWatcher Find(Guid id)
        {
            return ConnectionWatchers.FirstOrDefault(watcher => watcher.Connection.ID == id);
        }

        public static ConnectionWatcher FindByConnectionType(Guid connectionID, ConnectionType connectionType)
        {
            return ConnectionWatchers.FirstOrDefault(watcher => watcher.Connection.ID == connectionID && watcher.ConnectionType == connectionType);
        }

        /// <summary>
        /// False when no session of the entry is open as that type.
        /// </summary>
        public static bool Focus(Guid id, ConnectionType connectionType, string groupName)
        {
            var watcher = FindByConnectionType(id, connectionType);
            return watcher != null && watcher.Focus(groupName);
        }

        /// <summary>
        /// The sessions the engine opened, as they are now.
        /// </summary>
        public static OpenedConnection[] GetOpenedConnections(ConnectionEngine engine)
        {
            return ConnectionWatchers.Where(watcher => engine == null || watcher.Engine == engine).Select(ToOpenedConnection).ToArray();
        }

        /// <summary>
        /// Whether the engine has a session of the entry open; with checkForConnectionType, one
        /// opened as the entry's current type.
        /// </summary>
        public static bool IsOpened(ConnectionEngine engine, Connection connection, bool checkForConnectionType = false)
        {
            return connection != null && ConnectionWatchers.Any(watcher => IsOf(watcher, engine, connection.ID)
                && (!checkForConnectionType || watcher.ConnectionType == connection.ConnectionType));
        }

        /// <summary>
        /// Hands the saved entry to its open sessions, so they show its new name and settings.
        /// </summary>
        public static void UpdateConnectionInfo(Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            foreach (var watcher in ConnectionWatchers.Where(watcher => watcher.Connection.ID == connection.ID))
            {
                watcher.Connection = connection;
                IsCurrent = false;
            }

            if (LastOpenConnection?.ID == connection.ID)
            {
                LastOpenConnection = connection;
            }
        }

        public static void UpdateOpenedConnections()
        {
            lock (watchers)
            {
                watchers.RemoveAll(watcher => watcher.IsClosed);
                openedConnections = watchers.Select(ToOpenedConnection).ToArray();
                IsCurrent = true;
            }
        }

        private static bool IsOf(ConnectionWatcher watcher, ConnectionEngine engine, Guid connectionId)
        {
            return watcher.Connection.ID == connectionId && (engine == null || watcher.Engine == engine);
        }

        private static void OnWatcherClosed(object sender, EventArgs e)
        {
            var watcher = (ConnectionWatcher)sender;
            watcher.Closed -= OnWatcherClosed;

            lock (watchers)
            {
                watchers.Remove(watcher);
                IsCurrent = false;
            }
        }

        private static OpenedConnection ToOpenedConnection(ConnectionWatcher watcher)
        {
            return new OpenedConnection
            {
                ConnectionID = watcher.Connection.ID,
                ConnectionName = watcher.Connection.Name,
                ConnectionType = watcher.ConnectionType,
                GroupName = watcher.GroupName,
                OpenedDate = watcher.OpenedDate
            };
        }
    }
}
