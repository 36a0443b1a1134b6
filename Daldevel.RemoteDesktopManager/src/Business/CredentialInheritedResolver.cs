/*
 * Resolves an entry's credentials from a group entry of the same group, handing that group to the
 * base resolver to read.
 */
using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials of the group the entry is in.
    /// </summary>
    public class CredentialInheritedResolver : CredentialResolver
    {
        public CredentialInheritedResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            // The entry itself is skipped and group names match ignoring case; the first match
            // wins, and with none the base resolver leaves the values unset and asks for
            // credentials.
            return Engine.Connections.FirstOrDefault(c => c.ConnectionType == ConnectionType.Group && c != connection
                && string.Equals(c.Group, connection.Group, StringComparison.OrdinalIgnoreCase));
        }
    }
}
