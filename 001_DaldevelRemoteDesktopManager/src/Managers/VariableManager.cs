using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Puts an entry's values in place of the variables ($NAME$, $HOST$ ...) in a text.
    /// </summary>
    public static class VariableManager
    {
        /// <summary>
        /// A value that holds variables itself is replaced again, up to a few levels deep.
        /// </summary>
        private const int MaximumLevel = 3;

        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection, int level)
        {
            if (string.IsNullOrEmpty(value) || connection == null || !value.Contains('$'))
            {
                return value;
            }

            var result = value
                .Replace("$NAME$", connection.Name ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("$HOST$", connection.Url ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("$PORT$", connection.HostPort > 0 ? connection.HostPort.ToString() : string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("$USERNAME$", connection.UserName ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("$DOMAIN$", connection.Domain ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("$GROUP$", connection.Group ?? string.Empty, StringComparison.OrdinalIgnoreCase);

            if (result != value && result.Contains('$') && level < MaximumLevel)
            {
                return ReplaceVariables(engine, result, connection, level + 1);
            }

            return result;
        }
    }
}
