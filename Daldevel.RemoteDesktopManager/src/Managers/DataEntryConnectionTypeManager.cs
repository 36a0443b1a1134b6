/*
 * Reads a data entry's host, port and credentials from its data entry part and describes its
 * kinds. GetHostWithPort builds on GetHost and GetHostPort, and each string getter turns a missing
 * value into an empty string.
 */
using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Data entries keep their host, port and credentials in their data entry part.
    /// </summary>
    public static class DataEntryConnectionTypeManager
    {
        private const string EntryName = "Data entry";

        /// <summary>
        /// Supported when the entry has kinds and this program knows each of them.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, DataEntryConnection dataEntry)
        {
            // A null or empty list of kinds is unsupported, and a single undefined value among
            // several kinds makes the whole entry unsupported.
            return dataEntry?.ConnectionTypeInfos != null && dataEntry.ConnectionTypeInfos.Length > 0
                && dataEntry.ConnectionTypeInfos.All(info => Enum.IsDefined(info.DataEntryConnectionType));
        }

        public static EntryKindDescriptor Find(ConnectionEngine engine, DataEntryConnectionType connectionType, string connectionSubType)
        {
            // An undefined enum value gives null instead of a descriptor named after it.
            return Enum.IsDefined(connectionType) ? new EntryKindDescriptor(EntryName, connectionType.ToString(), connectionSubType) : null;
        }

        /// <summary>
        /// The host, with the entry's variables replaced.
        /// </summary>
        public static string GetHost(ConnectionEngine engine, Connection connection)
        {
            // A null result from variable replacement becomes an empty string.
            return VariableManager.ReplaceVariables(engine, connection.DataEntry.Host, connection, 0) ?? string.Empty;
        }

        public static string GetHostWithPort(ConnectionEngine engine, Connection connection)
        {
            var host = GetHost(engine, connection);
            var port = GetHostPort(connection);
            // The port is added only to a non-empty host, and only when it is positive. Host "srv"
            // with port 8080 gives "srv:8080"; with port 0 it gives just "srv".
            return string.IsNullOrEmpty(host) || port <= 0 ? host : $"{host}:{port}";
        }

        public static int GetHostPort(Connection connection)
        {
            return connection.DataEntry.Port;
        }

        public static string GetHostUserName(Connection connection)
        {
            return connection.DataEntry.UserName ?? string.Empty;
        }

        public static string GetHostDomain(Connection connection)
        {
            return connection.DataEntry.Domain ?? string.Empty;
        }

        public static string GetHostPassword(Connection connection)
        {
            return connection.DataEntry.Password ?? string.Empty;
        }
    }
}
