using System;
using System.Reflection;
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

        /// <summary>
        /// A copy of the entry with the variables of all its texts replaced by the entry's values; the
        /// entry itself is left as it was.
        /// </summary>
        public static Connection ApplyVariables(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            var copy = connection.Copy();
            ApplyVariables(engine, copy, connection);
            return copy;
        }

        /// <summary>
        /// Replaces the variables in the settable texts of value and of the entry's parts it holds.
        /// </summary>
        private static void ApplyVariables(ConnectionEngine engine, object value, Connection connection)
        {
            foreach (var property in value.GetType().GetProperties())
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                var current = property.GetValue(value);

                if (current is string text)
                {
                    property.SetValue(value, ReplaceVariables(engine, text, connection, 0));
                }
                else if (current != null && property.PropertyType.IsClass && property.PropertyType.Assembly == typeof(Connection).Assembly)
                {
                    ApplyVariables(engine, current, connection);
                }
            }
        }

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
