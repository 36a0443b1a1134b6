using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The host of an entry whose host is not a literal value: a text with variables, worked out
    /// from the entry when it is resolved.
    /// </summary>
    public static class HostTypeManager
    {
        /// <summary>
        /// The host, with its variables replaced when resolving, and whether it was resolved.
        /// </summary>
        public static (string, bool) GetHost(ConnectionEngine engine, Connection connection, bool resolve)
        {
            if (!resolve)
            {
                return (connection.Url ?? string.Empty, false);
            }

            return (VariableManager.ReplaceVariables(engine, connection.Url, connection, 0) ?? string.Empty, true);
        }

        /// <summary>
        /// Puts the resolved host on the entry, which from then on holds a literal value.
        /// </summary>
        public static void PrepareHost(ConnectionEngine engine, Connection connection)
        {
            connection.Url = GetHost(engine, connection, true).Item1;
            connection.HostSourceMode = HostSourceMode.Value;
        }
    }
}
