/*
 * Reads and writes the user name and password held in an entry's PAM provider part, and describes
 * the provider's kind from its provider type.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A PAM provider keeps the account PAM uses on it in its provider part.
    /// </summary>
    public static class PamProviderTypeManager
    {
        /// <summary>
        /// Kind name in every descriptor Find builds, next to the provider type and the entry's
        /// subtype.
        /// </summary>
        private const string EntryName = "PAM provider";

        /// <summary>
        /// The kind of provider; null when it names none.
        /// </summary>
        public static EntryKindDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            var providerType = connection.PAMProvider.ProviderType;
            return string.IsNullOrEmpty(providerType) ? null : new EntryKindDescriptor(EntryName, providerType, connection.ConnectionSubType);
        }

        public static string GetHostUserName(ConnectionEngine engine, Connection connection)
        {
            // A null user name comes back as an empty text, so callers never get null.
            return connection.PAMProvider.UserName ?? string.Empty;
        }

        public static void SetHostUserName(ConnectionEngine engine, Connection connection, string userName)
        {
            connection.PAMProvider.UserName = userName;
        }

        public static string GetHostPassword(ConnectionEngine engine, Connection connection)
        {
            return connection.PAMProvider.Password ?? string.Empty;
        }

        public static bool SetHostPassword(ConnectionEngine engine, Connection connection, string password)
        {
            connection.PAMProvider.Password = password;
            // Always true: the value is stored as given, null included, with no check.
            return true;
        }
    }
}
