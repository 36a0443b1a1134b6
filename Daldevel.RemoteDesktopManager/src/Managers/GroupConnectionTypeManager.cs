/*
 * Describes group entries and reaches their settings. Kind checks use the GroupType of the group
 * details. Every host, user name, domain and password accessor forwards to one shared
 * GroupTypeDescriptor, whose Name also labels the kinds. IsDuplicate compares group paths
 * case-insensitively.
 */
using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Groups keep a host and credentials of their own, as a session does; a database group also
    /// keeps a connection string.
    /// </summary>
    public static class GroupConnectionTypeManager
    {
        /// <summary>
        /// It is created once and shared by all calls, so its Name labels every group kind that
        /// Find builds.
        /// </summary>
        private static readonly GroupTypeDescriptor descriptor = new GroupTypeDescriptor();

        public static bool IsSupported(GroupDetails groupDetails)
        {
            return groupDetails != null && Enum.IsDefined(groupDetails.GroupType);
        }

        public static EntryKindDescriptor Find(GroupConnectionType groupType, string connectionSubType)
        {
            // An undefined group type gives null.
            return Enum.IsDefined(groupType) ? new EntryKindDescriptor(descriptor.Name, groupType.ToString(), connectionSubType) : null;
        }

        public static DataConnectionString GetConnectionString(ConnectionEngine engine, Connection connection)
        {
            // Any other group type gives null, even when a connection string is stored.
            return connection.GroupDetails.GroupType == GroupConnectionType.Database ? connection.GroupDetails.ConnectionString : null;
        }

        public static void SetConnectionString(Connection connection, DataConnectionString connectionString)
        {
            // A write to any other group type is ignored without error, and the stored value stays
            // as it was.
            if (connection.GroupDetails.GroupType == GroupConnectionType.Database)
            {
                connection.GroupDetails.ConnectionString = connectionString;
            }
        }

        /// <summary>
        /// Whether another group of the same path is in the engine (with global, or in its global
        /// repository).
        /// </summary>
        public static bool IsDuplicate(ConnectionEngine engine, Connection connection, bool global)
        {
            // Reading GlobalEngine creates and keeps an empty repository engine when none was set,
            // so the global check never fails for lack of one.
            var connections = global ? engine.Connections.Concat(engine.GlobalEngine.Connections) : engine.Connections;
            // The entry itself is skipped by ID, and paths match ignoring case. Groups
            // "Servers\Web" and "servers\web" with different IDs count as duplicates, while other
            // entry types never do.
            return connections.Any(c => c.ConnectionType == ConnectionType.Group && c.ID != connection.ID && string.Equals(c.Group, connection.Group, StringComparison.OrdinalIgnoreCase));
        }

        public static string GetHost(Connection connection)
        {
            // The accessors from here on forward to the shared descriptor, so it decides how host,
            // port, user name, domain and password are stored.
            return descriptor.GetHost(connection);
        }

        public static void SetHost(Connection connection, string host)
        {
            descriptor.SetHost(connection, host);
        }

        public static string GetHostWithPort(Connection connection)
        {
            return descriptor.GetHostWithPort(connection);
        }

        public static void SetHostWithPort(Connection connection, string host)
        {
            descriptor.SetHostWithPort(connection, host);
        }

        public static string GetHostUserName(Connection connection)
        {
            return descriptor.GetHostUserName(connection);
        }

        public static void SetHostUserName(Connection connection, string userName)
        {
            descriptor.SetHostUserName(connection, userName);
        }

        public static string GetHostDomain(Connection connection)
        {
            return descriptor.GetHostDomain(connection);
        }

        public static void SetHostDomain(Connection connection, string domain)
        {
            descriptor.SetHostDomain(connection, domain);
        }

        public static string GetHostPassword(Connection connection)
        {
            return descriptor.GetHostPassword(connection);
        }

        public static bool SetHostPassword(Connection connection, string password)
        {
            return descriptor.SetHostPassword(connection, password);
        }
    }
}
